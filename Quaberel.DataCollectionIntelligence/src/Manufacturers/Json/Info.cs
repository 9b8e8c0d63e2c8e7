/*
 * Newtonsoft.Json contracts for a device-info document: JsonInfo binds the schema type and version
 * and the "device_settings" object, DeviceSettings binds its "calculation_method" key, and
 * JsonField lists the same key names as constants.
 */
using Newtonsoft.Json;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Json
{
    public class DeviceSettings
    {
        public DeviceSettings()
        {
            CalculationMethod = string.Empty;
        }

        [JsonProperty("calculation_method")]
        public string CalculationMethod { get; set; }
    }

    public class JsonInfo
    {
        public JsonInfo()
        {
            SchemaType = string.Empty;
            SchemaVersion = string.Empty;
        }

        [JsonProperty("schema_type")]
        public string SchemaType { get; set; }

        [JsonProperty("schema_version")]
        public string SchemaVersion { get; set; }

        /// <summary>
        /// Declared dynamic rather than DeviceSettings, so the token under this key is kept as read
        /// and its members are looked up at run time.
        /// </summary>
        [JsonProperty("device_settings")]
        public dynamic Data { get; set; }
    }

    internal class JsonField
    {
        public const string SchemaType = "schema_type";
        public const string SchemaVersion = "schema_version";
        public const string DeviceSettings = "device_settings";
        public const string CalculationMethod = "calculation_method";
    }
}
