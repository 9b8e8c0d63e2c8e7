using Quaberel.DataCollectionIntelligence.Functions;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Manufacturer class for HP
    /// </summary>
    public partial class HP
    {
        /// <summary>
        /// Class variables
        /// </summary>
        public AppTrace TTrace;
        public bool withFullTrace = false; //SHOULD SET false by default

        /// <summary>
        /// Priority of the manufacturer handler
        /// </summary>
        public int Priority
        {
            // Fixed value, the same for every instance.
            get { return 1900; }
        }

        /// <summary>
        /// Name of class
        /// </summary>
        /// <returns>string name</returns>
        public string Name
        {
            // Upper-cased type name, so this class reports "HP".
            get { return GetType().Name.ToUpper(); }
        }

        private bool stopCollecte = false;//SHOULD SET false by default

        /// <summary>
        /// To whether the manufacturer acts or not
        /// </summary>
        /// <param name="Vendor">Vendor of device</param>
        /// <param name="obj">System object identifier of device</param>
        /// <returns>bool true/false</returns>
        public bool IsHandler(string Vendor, string obj)
        {
            // Matches a vendor name starting with "HP" in any case, or an object identifier under
            // the HP enterprise prefix. A null argument throws, and a name such as "HPE" also
            // matches.
            return Vendor.ToUpper().StartsWith("HP") || obj.StartsWith("1.3.6.1.4.1.11.2.3.9.1");
        }
    }
}
