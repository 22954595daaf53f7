using System;
using Newtonsoft.Json;

namespace Pelvavik
{
    /// <summary>
    /// One section (season) of a game: the levels file at Url holds Count levels.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContractAttribute]
    public class ResponseSection
    {
        [JsonProperty("id")]
        [ProtoBuf.ProtoMember(1, Name = "id")]
        public int Id;
        [JsonProperty("name")]
        [ProtoBuf.ProtoMember(2, Name = "name")]
        public string Name;
        [JsonProperty("url")]
        [ProtoBuf.ProtoMember(3, Name = "url")]
        public string Url;
        [JsonProperty("count")]
        [ProtoBuf.ProtoMember(4, Name = "count")]
        public int Count;
        [JsonProperty("difficulty")]
        [ProtoBuf.ProtoMember(5, Name = "difficulty")]
        public string difficulty;
        [JsonProperty("needUnlock")]
        [ProtoBuf.ProtoMember(6, Name = "needUnlock")]
        public bool NeedUnlock;
        [JsonProperty("unlockCoins")]
        [ProtoBuf.ProtoMember(7, Name = "unlockCoins")]
        public int UnlockCoins;
        [JsonProperty("extend")]
        [ProtoBuf.ProtoMember(8, Name = "extend")]
        public bool Extend;

        public bool IsExtend()
        {
            return Extend;
        }

        /// <summary>
        /// Section names are kept in English; analytics and level tags use this.
        /// </summary>
        public string GetEnName()
        {
            return Name;
        }
    }
}
