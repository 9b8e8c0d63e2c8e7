/*
 * Collects replacement text for six parts (drum_black, drum_cyan, drum_magenta, drum_yellow, waste
 * and belt) and serializes it into a JSON string by hand. Callers use the public Set...Replacement
 * methods. Each one first calls a private Create... helper that marks has_parts, makes sure parts
 * and the matching PartDetail exist, and sets that part's has_ flag. The setter then stores the
 * sanitized value. CreateString reads those flags back in a fixed order to decide which parts to
 * write, so a part appears in the output only once its has_ flag is set, as the setters do.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;


namespace Quaberel.DataCollectionIntelligence.Manufacturers.Json
{
    public class JsonPartRoot
    {
        /// <summary>
        /// The constructor creates this, and each Create helper creates it again if a caller has
        /// set it to null, so the setters can dereference it without a check.
        /// </summary>
        public JsonParts? parts { get; set; }
        /// <summary>
        /// Stays false until any setter runs, and CreateString returns an empty string while it is
        /// false.
        /// </summary>
        public bool has_parts { get; set; }

        /// <summary>
        /// Starts with an empty parts container but no part flagged, so a fresh instance serializes
        /// to an empty string rather than to an empty parts object.
        /// </summary>
        public JsonPartRoot()
        {
            this.parts = new JsonParts();
            this.has_parts = false;
        }
        /// <summary>
        /// Repeated calls keep the existing drum_black detail and its stored replacement instead of
        /// replacing them, and the other five Create helpers follow the same pattern for their own
        /// part.
        /// </summary>
        private void CreateDrumBlack()
        {
            // Set before the null check, so a parts container that was reset to null still yields
            // output once it is rebuilt below.
            this.has_parts = true;

            if (this.parts == null)
            {
                this.parts = new JsonParts();
            }

            this.parts.has_drum_black = true;
            if (this.parts.drum_black == null)
            {
                this.parts.drum_black = new PartDetail();
            }
        }
        private void CreateDrumCyan()
        {
            this.has_parts = true;

            if (this.parts == null)
            {
                this.parts = new JsonParts();
            }

            this.parts.has_drum_cyan = true;
            if (this.parts.drum_cyan == null)
            {
                this.parts.drum_cyan = new PartDetail();
            }
        }
        private void CreateDrumMagenta()
        {
            this.has_parts = true;

            if (this.parts == null)
            {
                this.parts = new JsonParts();
            }
           
            this.parts.has_drum_magenta = true;
            if (this.parts.drum_magenta == null)
            {
                this.parts.drum_magenta = new PartDetail();
            }
        }
        private void CreateDrumYellow()
        {
            this.has_parts = true;

            if (this.parts == null)
            {
                this.parts = new JsonParts();
            }

            this.parts.has_drum_yellow = true;
            if (this.parts.drum_yellow == null)
            {
                this.parts.drum_yellow = new PartDetail();
            }
        }
        private void CreateWaste()
        {
            this.has_parts = true;

            if (this.parts == null)
            {
                this.parts = new JsonParts();
            }

            this.parts.has_waste = true;
            if (this.parts.waste == null)
            {
                this.parts.waste = new PartDetail();
            }
        }
        private void CreateBelt()
        {
            this.has_parts = true;

            if (this.parts == null)
            {
                this.parts = new JsonParts();
            }

            this.parts.has_belt = true;
            if (this.parts.belt == null)
            {
                this.parts.belt = new PartDetail();
            }
        }
        /// <summary>
        /// Overwrites any earlier replacement for this part. The value passes through
        /// StringHelper.SanitizeString before it is stored, and CreateString places the stored text
        /// between quotes with no further processing. The other five setters work the same way for
        /// their own part.
        /// </summary>
        public void SetDrumBlackReplacement(string replacement)
        {
            this.CreateDrumBlack();
            this.parts.drum_black.has_replacement = true;
            this.parts.drum_black.replacement = StringHelper.SanitizeString(replacement);
        }
        public void SetDrumCyanReplacement(string replacement)
        {
            this.CreateDrumCyan();
            this.parts.drum_cyan.has_replacement = true;
            this.parts.drum_cyan.replacement = StringHelper.SanitizeString(replacement);
        }
        public void SetDrumMagentaReplacement(string replacement)
        {
            this.CreateDrumMagenta();
            this.parts.drum_magenta.has_replacement = true;
            this.parts.drum_magenta.replacement = StringHelper.SanitizeString(replacement);
        }
        public void SetDrumYellowReplacement(string replacement)
        {
            this.CreateDrumYellow();
            this.parts.drum_yellow.has_replacement = true;
            this.parts.drum_yellow.replacement = StringHelper.SanitizeString(replacement);
        }
        public void SetWasteReplacement(string replacement)
        {
            this.CreateWaste();
            this.parts.waste.has_replacement = true;
            this.parts.waste.replacement = StringHelper.SanitizeString(replacement);
        }

        public void SetBeltReplacement(string replacement)
        {
            this.CreateBelt();
            this.parts.belt.has_replacement = true;
            this.parts.belt.replacement = StringHelper.SanitizeString(replacement);
        }


        #region Create json strings
        /// <summary>
        /// Returns the inner members of one part object, without braces. When has_replacement is
        /// false it returns an empty string, so the caller writes an empty object such as
        /// "belt":{}.
        /// </summary>
        private string BuildJson(PartDetail part)
        {
            string returnStr = "";
            bool firstFlag = false;
            if (part.has_replacement)
            {
                if (firstFlag)
                {
                    returnStr += ",";
                }
                returnStr += "\"replacement\":\"" + part.replacement + "\"";
                firstFlag = true;
            }

            return returnStr;
        }

        /// <summary>
        /// Example: after SetWasteReplacement and SetBeltReplacement store the sanitized values A
        /// and B, the result is {"parts":{"waste":{"replacement":"A"},"belt":{"replacement":"B"}}}.
        /// If no setter was called, the result is an empty string.
        /// </summary>
        public string CreateString()
        {

            string jsonStr = "";
            if (this.has_parts)
            {
                // Becomes true after the first part is written, so every later part gets a leading
                // comma and the first one does not.
                bool firstFlag = false;
                jsonStr += "{\"parts\":{";
                // Parts are written in this fixed order whatever order the setters were called in,
                // so the same set of parts always gives the same string.
                if (this.parts.has_drum_black)
                {
                    if (firstFlag)
                    {
                        jsonStr += ",";
                    }
                    // Each part key opens an object whose body comes from BuildJson, and the
                    // object is closed right after that body.
                    jsonStr += "\"drum_black\":{";
                    jsonStr += this.BuildJson(this.parts.drum_black);
                    jsonStr += "}";
                    firstFlag = true;
                }
                if (this.parts.has_drum_cyan)
                {
                    if (firstFlag)
                    {
                        jsonStr += ",";
                    }
                    jsonStr += "\"drum_cyan\":{";
                    jsonStr += this.BuildJson(this.parts.drum_cyan);
                    jsonStr += "}";
                    firstFlag = true;
                }
                if (this.parts.has_drum_magenta)
                {
                    if (firstFlag)
                    {
                        jsonStr += ",";
                    }
                    jsonStr += "\"drum_magenta\":{";
                    jsonStr += this.BuildJson(this.parts.drum_magenta);
                    jsonStr += "}";
                    firstFlag = true;
                }
                if (this.parts.has_drum_yellow)
                {
                    if (firstFlag)
                    {
                        jsonStr += ",";
                    }
                    jsonStr += "\"drum_yellow\":{";
                    jsonStr += this.BuildJson(this.parts.drum_yellow);
                    jsonStr += "}";
                    firstFlag = true;
                }
                if (this.parts.has_waste)
                {
                    if (firstFlag)
                    {
                        jsonStr += ",";
                    }
                    jsonStr += "\"waste\":{";
                    jsonStr += this.BuildJson(this.parts.waste);
                    jsonStr += "}";
                    firstFlag = true;
                }
                if (this.parts.has_belt)
                {
                    if (firstFlag)
                    {
                        jsonStr += ",";
                    }
                    jsonStr += "\"belt\":{";
                    jsonStr += this.BuildJson(this.parts.belt);
                    jsonStr += "}";
                    firstFlag = true;
                }

                // Closes the parts object and then the outer object opened before the part checks.
                jsonStr += "}}";
            }
           
            return jsonStr;
        }

        #endregion
    }

}
