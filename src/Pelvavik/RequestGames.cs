/*
 * Defines Newtonsoft.Json shapes for a request body: a top-level "games" array whose entries carry
 * a "type" string and a "sections" array of id/version pairs.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pelvavik
{
    public class RequestGames
    {
        [JsonProperty("games")]
        public List<RequestGameInfo> games;
        
        /// <summary>
        /// Starting with an empty list means serializing a fresh instance writes "games": [] rather
        /// than null.
        /// </summary>
        public RequestGames()
        {
            games = new List<RequestGameInfo>();
        }
    }

    public class RequestGameInfo
    {
        [JsonProperty("type")]
        public string GameType;
        [JsonProperty("sections")]
        public List<RequestSection> Sections;
        
        public RequestGameInfo()
        {
            Sections = new List<RequestSection>();
        }
    }

    [JsonObject("sections")]
    public class RequestSections
    {
        [JsonProperty("sections")]
        public List<RequestSections> sections;
        
        public RequestSections()
        {
            sections = new List<RequestSections>();
        }
    }

    public class RequestSection
    {
        [JsonProperty("id")]
        public int Id;
        /// <summary>
        /// A missing "version" leaves this int at 0 after deserialization.
        /// </summary>
        [JsonProperty("version")]
        public int Version;
    }

    public enum enGameChannel
    {
        AC=0,
        /// <summary>
        /// Official takes the implicit value 1, following AC.
        /// </summary>
        Official,
    }
}
