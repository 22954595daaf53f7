/*
 * Data contracts for the level config reply, readable from JSON by the JsonProperty names and from
 * protobuf by the ProtoMember numbers: ResponseData carries the code, message and a ResponseGames,
 * which holds a version and a list of ResponseGameInfo entries, each with its sections and lookup
 * helpers over them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UObject = UnityEngine.Object;
using UnityEngine;

namespace Pelvavik
{
    /// <summary>
    /// Json数据结构
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContractAttribute]
    public class ResponseData : ICloneable
    {
        [JsonProperty("code")]
        [ProtoBuf.ProtoMember(1, Name = "code")]
        public int Code;
        [JsonProperty("msg")]
        [ProtoBuf.ProtoMember(2, Name = "msg")]
        public string Msg;
        [JsonProperty("data")]
        [ProtoBuf.ProtoMember(3, Name = "data")]
        public ResponseGames Games;

        /// <summary>
        /// With these defaults a reply lacking a code reads as -1 and fails the 200 check in
        /// PatchManager, and Games stays non-null when the data key is absent.
        /// </summary>
        public ResponseData()
        {
            this.Code = -1;
            this.Games = new ResponseGames();
        }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the same Games object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    [Serializable]
    [ProtoBuf.ProtoContractAttribute]
    public class ResponseGames : ICloneable
    {
        /// <summary>
        /// These protobuf field numbers define the layout of level config files saved through
        /// ProtobufHelper, so changing them changes how previously saved files read back.
        /// </summary>
        [JsonProperty("games")]
        [ProtoBuf.ProtoMember(1, Name = "games")]
        public List<ResponseGameInfo> games;
        [JsonProperty("version")]
        [ProtoBuf.ProtoMember(2, Name = "version")]
        public int Version;

        public ResponseGames()
        {
            Version = 0;
            games = new List<ResponseGameInfo>();
        }

        /// <summary>
        /// 获取备份用的字符串
        /// </summary>
        /// <returns></returns>
        public string GetJsonString()
        {
            return JsonHelper.SerializeObject(this);
        }

        /// <summary>
        /// Shallow copy; the games list is shared with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// 游戏信息
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContractAttribute]
    public class ResponseGameInfo
    {
        [JsonProperty("type")]
        [ProtoBuf.ProtoMember(1, Name = "type")]
        public string GameType;

        [JsonProperty("name")]
        [ProtoBuf.ProtoMember(2, Name = "name")]
        public string Name;
        [JsonProperty("names")]
        [ProtoBuf.ProtoMember(3, Name = "names")]
        public Dictionary<string, string> Names;
        [JsonProperty("sections")]
        [ProtoBuf.ProtoMember(4, Name = "sections")]
        public List<ResponseSection> Sections;

        public ResponseGameInfo()
        {
            Sections = new List<ResponseSection>();
        }

        /// <summary>
        /// Enum.Parse throws when GameType is null or not a GameType name; IsValidGameType is the
        /// non-throwing check.
        /// </summary>
        [JsonIgnore]
        [ProtoBuf.ProtoIgnoreAttribute]
        public GameType EGameType
        {
            get
            {
                return (GameType)Enum.Parse(typeof(GameType), GameType);
            }
        }

        /// <summary>
        /// 检查本地是否有这个玩法
        /// </summary>
        /// <returns></returns>
        public bool IsValidGameType()
        {
            // A parse failure returns false without logging; a parsed type that
            // GlobalGameController rejects is logged, then false.
            try
            {
                GameType gameType = (GameType)Enum.Parse(typeof(GameType), GameType);
                if (GlobalGameController.IsValid(gameType))
                {
                    return true;
                }
                else
                {
                    LogUtil.LogError(string.Format("the gameType [{0}] is not client config", GameType));
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetName()
        {
            return Names.TryGet(MonoSingleton<LanguagesManager>.Instance.GetLanguageType(MonoSingleton<LanguagesManager>.Instance.LanguageType).ToString(), Name);
        }

        public ResponseSection GetSection(int sectionId)
        {
            return Sections.Find(s => s.Id == sectionId);
        }

        /// <summary>
        /// True only for level 0 of the first section in the list; a section not in the list gives
        /// index -1 and false.
        /// </summary>
        public bool IsGuideLevel(ResponseSection section, int levelId)
        {
            return Sections.IndexOf(section) == 0 && levelId == 0;
        }

        public bool IsFirstSection(ResponseSection section)
        {
            return Sections.IndexOf(section) == 0;
        }

        public int IndexOfSection(ResponseSection section)
        {
            return Sections.IndexOf(section);
        }

        /// <summary>
        /// Splits sections into extended and regular sets; each section lands in exactly one of the
        /// two results.
        /// </summary>
        public List<ResponseSection> GetSections(bool isExtend)
        {
            return Sections.FindAll(s => s.IsExtend() == isExtend);
        }

        public override string ToString()
        {
            return string.Format("Type={0},Name={1}", GameType, Name);
        }
    }
}
