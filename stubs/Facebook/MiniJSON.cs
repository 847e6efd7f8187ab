// Replacement for Facebook.MiniJSON: JSON to and from Dictionary<string,object>/List<object>, done by Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, integers long, other numbers double; text that is not JSON gives null.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return ToPlain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);

        private static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray a: return a.Select(ToPlain).ToList();
                case JValue v: return v.Value;
                default: return null;
            }
        }
    }
}
