/*
 * Holds per-part state for drums in four colours, the waste container and the belt. Each part has
 * a PartDetail with a replacement string and flag, plus its own has_ flag, and the snake_case
 * property names are the JSON keys that Newtonsoft uses by default.
 */
using Newtonsoft.Json;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Json
{
    public class PartDetail
    {
        public PartDetail()
        {
            replacement = "";
            has_replacement = false;
        }

        public string replacement { get; set; }
        public bool has_replacement { get; set; }
    }

    public class JsonParts
    {
        /// <summary>
        /// Every detail object is created and every has_ flag starts true, so a part missing from
        /// the input counts as present with no replacement.
        /// </summary>
        public JsonParts()
        {
            drum_black = new PartDetail();
            drum_cyan = new PartDetail();
            drum_magenta = new PartDetail();
            drum_yellow = new PartDetail();
            waste = new PartDetail();
            belt = new PartDetail();
            has_drum_black = true;
            has_drum_cyan = true;
            has_drum_magenta = true;
            has_drum_yellow = true;
            has_waste = true;
            has_belt = true;
        }

        public PartDetail drum_black { get; set; }
        public PartDetail drum_cyan { get; set; }
        public PartDetail drum_magenta { get; set; }
        public PartDetail drum_yellow { get; set; }
        public PartDetail waste { get; set; }
        public PartDetail belt { get; set; }
        public bool has_drum_black { get; set; }
        public bool has_drum_cyan { get; set; }
        public bool has_drum_magenta { get; set; }
        public bool has_drum_yellow { get; set; }
        public bool has_waste { get; set; }
        public bool has_belt { get; set; }
    }
}
