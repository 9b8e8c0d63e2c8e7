/*
 * Maps a technical-alerts JSON document for Newtonsoft.Json. JsonAlerts holds the schema type, a
 * schema version and the "technical_alerts" array, and each array entry binds to a JsonAlert whose
 * key names come from the AlertField constants. JsonHeader binds only the two schema keys, so the
 * same text can be read for its type and version without binding the alert array.
 */
using Newtonsoft.Json;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Json
{
    /// <summary>
    /// Key names shared by the JsonProperty attributes below; renaming a constant changes the JSON
    /// key that is read and written.
    /// </summary>
    internal class AlertField
    {
        public const string TrackedAlertsIndex = "tracked_alerts_index";
        public const string TrackedAlertsSeverity = "tracked_alerts_severity";
        public const string TrackedAlertsTrainingLevel = "tracked_alerts_training_level";
        public const string TrackedAlertsGroup = "tracked_alerts_group";
        public const string TrackedAlertsGroupIndex = "tracked_alerts_group_index";
        public const string TrackedAlertsLocation = "tracked_alerts_location";
        public const string TrackedAlertsCode = "tracked_alerts_code";
        public const string TrackedAlertsDescription = "tracked_alerts_description";
        public const string TrackedAlertsTime = "tracked_alerts_time";
    }

    [Serializable]
    public class JsonAlert
    {
        /// <summary>
        /// Every field starts at null, so after deserialization a null means the key was absent or
        /// held null in the JSON.
        /// </summary>
        public JsonAlert()
        {
            AlertsIndex = null;
            AlertsSeverity = null;
            AlertsTrainingLevel = null;
            AlertsGroup = null;
            AlertsGroupIndex = null;
            AlertsLocation = null;
            AlertsCode = null;
            AlertsDescription = null;
            AlertsTime = null;
        }

        /// <summary>
        /// The only numeric field, so a value under this key that cannot convert to an integer
        /// makes the read fail rather than giving a string.
        /// </summary>
        [JsonProperty(AlertField.TrackedAlertsIndex)]
        public int? AlertsIndex { get; set; }

        [JsonProperty(AlertField.TrackedAlertsSeverity)]
        public string AlertsSeverity { get; set; }

        [JsonProperty(AlertField.TrackedAlertsTrainingLevel)]
        public string AlertsTrainingLevel { get; set; }

        [JsonProperty(AlertField.TrackedAlertsGroup)]
        public string AlertsGroup { get; set; }

        [JsonProperty(AlertField.TrackedAlertsGroupIndex)]
        public string AlertsGroupIndex { get; set; }

        [JsonProperty(AlertField.TrackedAlertsLocation)]
        public string AlertsLocation { get; set; }

        [JsonProperty(AlertField.TrackedAlertsCode)]
        public string AlertsCode { get; set; }

        [JsonProperty(AlertField.TrackedAlertsDescription)]
        public string AlertsDescription { get; set; }

        [JsonProperty(AlertField.TrackedAlertsTime)]
        public string AlertsTime { get; set; }
    }

    [Serializable]
    public class JsonAlerts
    {
        [JsonProperty("schema_type")]
        public string SchemaType { get; set; }

        /// <summary>
        /// Defaults to "1.0" for a newly built object; a document that carries its own version
        /// overwrites it when read.
        /// </summary>
        [JsonProperty("schema_version")]
        public string SchemaVersion { get; set; } = "1.0";

        /// <summary>
        /// Starts empty rather than null, so alerts can be added at once and an object with no
        /// alerts serializes as an empty array.
        /// </summary>
        [JsonProperty("technical_alerts")]
        public List<JsonAlert> Alerts { get; set; } = [];
    }

    [Serializable]
    public class JsonHeader
    {
        [JsonProperty("schema_type")]
        public string SchemaType { get; set; }

        [JsonProperty("schema_version")]
        public string SchemaVersion { get; set; }
    }
}
