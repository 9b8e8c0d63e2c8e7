/*
 * Builds small JSON fragments by hand and deserializes JSON with Json.NET, swallowing errors. The
 * JsonFormat overloads emit one "key":value pair with a trailing comma by default. Callers can
 * chain them and pass addComa false for the last pair.
 */
using Newtonsoft.Json;

namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class JsonHelper
    {
        /// <summary>
        /// Quotes value as a string, or writes null when it is null. Neither entry nor value is
        /// escaped, so both must be free of quotes and backslashes for the output to stay valid
        /// JSON. JsonFormat("name", "abc") gives "name":"abc",.
        /// </summary>
        public static string JsonFormat(string entry, string value, bool addComa = true)
        {
            string jsonContent = "";
            if (value == null)
            {
                jsonContent = string.Format("\"{0}\":null", entry);
            }
            else
            {
                jsonContent = string.Format("\"{0}\":\"{1}\"", entry, value);
            }

            if (addComa)
            {
                jsonContent += ",";
            }
            return jsonContent;
        }

        /// <summary>
        /// Integer form, written unquoted with a space after the colon. JsonFormat("count", 5,
        /// false) gives "count": 5, and a null value gives "count": null.
        /// </summary>
        public static string JsonFormat(string entry, int? value, bool addComa = true)
        {
            string jsonContent = "";
            if (!value.HasValue)
            {
                jsonContent = string.Format("\"{0}\": null", entry);
            }
            else
            {
                jsonContent = string.Format("\"{0}\": {1}", entry, value.Value);
            }
            
            if (addComa)
            {
                jsonContent += ",";
            }
            return jsonContent;
        }

        /// <summary>
        /// Deserializes data as JSON into T, and JSON nulls leave the target member at its
        /// constructor value. Any failure, including malformed JSON, returns default(T), which is
        /// null for reference types.
        /// </summary>
        public static T DecryptMessage<T>(string data)
        {
            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings();
                settings.Formatting = Newtonsoft.Json.Formatting.None;
                settings.NullValueHandling = NullValueHandling.Ignore;
                return JsonConvert.DeserializeObject<T>(data, settings);
            }
            catch
            {
            }
            return default(T);
        }
    }
}
