using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace SignalRChat.Utils
{
    /// <summary>
    /// Wrappers over Json.NET with default settings.
    /// </summary>
    public class JsonUtil
    {
        public static string toString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T toObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
        /// <summary>
        /// Nested objects and arrays come back as Json.NET token values, not as dictionaries.
        /// </summary>
        public static Dictionary<string, object> toDictionary(string json)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
        }
    }
}
