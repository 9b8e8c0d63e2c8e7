/*
 * Holds shared string constants: Yes/No flags, device type codes, and paper size, color and
 * printer type flags that reuse the Yes and No values.
 */
namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class Const
    {
        public const string Yes = "Yes";
        public const string No = "No";
        
        //Device Type
        public const string Prn = "Prn";
        public const string Mfp = "Mfp";
        public const string Cpr = "Cpr";
        public const string Fax = "Fax";
        public const string Scn = "Scn";
        /// <summary>
        /// P3d holds "3dp", with the digit first, so match on the value, not the constant name.
        /// </summary>
        public const string P3d = "3dp";
        public const string Plt = "Plt";
        public const string Lbp = "Lbp";

        //Paper Size
        public const string A4 = Const.No;
        /// <summary>
        /// A3, Color and Laser all equal "Yes", so these flags cannot be told apart by value alone.
        /// </summary>
        public const string A3 = Const.Yes;

        public const string Empty = "";

        //Color Type
        public const string Mono = Const.No;
        public const string Color = Const.Yes;

        //Printer Type
        public const string Laser = Const.Yes;
        public const string Other = Const.No;
    }
}
