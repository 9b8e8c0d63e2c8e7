/*
 * Holds a label printer's schema type and version, bound to the JSON keys schema_type and
 * schema_version; the constructor sets both to empty strings, not null.
 */
using System;
using Newtonsoft.Json;

namespace Quaberel.DataCollectionIntelligence.Models
{
    [Serializable()]
    public class LabelPrinter
    {
        [JsonProperty("schema_type")]
        public string? SchemaType { get; set; }

        [JsonProperty("schema_version")]
        public string? SchemaVersion { get; set; }

        public LabelPrinter()
        {
            SchemaType = "";
            SchemaVersion = "";
        }
    }
}
