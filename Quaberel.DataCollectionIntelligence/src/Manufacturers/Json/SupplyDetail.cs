/*
 * Data holders for supply readings. SupplyDetail keeps one supply's values as strings together
 * with three has_ flags, and JsonSupplies holds an optional SupplyDetail for black, cyan, magenta
 * and yellow, each paired with its own has_ flag.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers.Json
{
    public class SupplyDetail
    {
        public string description { get; set; }
        public string part_number { get; set; }
        public string serial { get; set; }
        public string first { get; set; }
        public string last { get; set; }
        public string capacity { get; set; }
        public string pages_remaining { get; set; }
        public string pages_printed { get; set; }
        public string pages_remaining_symbol { get; set; }
        public string replacement { get; set; }
        public string level_remaining { get; set; }
        public bool has_full_data { get; set; }
        public bool has_replacement { get; set; }
        public bool has_supply_data { get; set; }

        /// <summary>
        /// The string fields are left null, and only the three flags get explicit false values,
        /// which match their defaults.
        /// </summary>
        public SupplyDetail()
        {
            this.has_full_data = false;
            this.has_replacement = false;
            this.has_supply_data = false;
        }
    }

    public class JsonSupplies
    {
        public SupplyDetail black { get; set; }
        public SupplyDetail cyan { get; set; }
        public SupplyDetail magenta { get; set; }
        public SupplyDetail yellow { get; set; }
        public bool has_black { get; set; }
        public bool has_cyan { get; set; }
        public bool has_magenta { get; set; }
        public bool has_yellow { get; set; }
        /// <summary>
        /// Each colour slot begins null with its flag false, so a caller must create a SupplyDetail
        /// before writing to a slot and must set the matching has_ flag itself. Nothing in these
        /// types keeps a slot and its flag in step.
        /// </summary>
        public JsonSupplies()
        {
            this.black = null;
            this.cyan = null;
            this.magenta = null;
            this.yellow = null;

            this.has_black = false;
            this.has_cyan = false;
            this.has_magenta = false;
            this.has_yellow = false;
        }
    }
}
