/*
 * Collects the string keys and values used to label printer data: vendor schema type names, a
 * schema version, top-level section keys, Zebra and Sharp coverage field names, and a device
 * settings key. CalculationMethodType holds the only logic here. It turns a vendor-specific
 * integer into one of four calculation method strings. Each vendor mapping has its own numbering
 * and its own fallback for codes it does not recognize.
 */
namespace Quaberel.DataCollectionIntelligence.Functions
{
    /// <summary>
    /// Lowercase vendor names used as schema type values, plus "generic". Some names join two words
    /// with a space ("fuji xerox", "konica minolta", "triumph adler"), so comparisons must keep
    /// that space.
    /// </summary>
    public class SchemaTypeField
    {
        public const string Brother = "brother";
        public const string Canon = "canon";
        public const string Dell = "dell";
        public const string Develop = "develop";
        public const string Epson = "epson";
        public const string FujiXerox = "fuji xerox";
        public const string HP = "hp";
        public const string KonicaMinolta = "konica minolta";
        public const string Jalrovik = "jalrovik";
        public const string Lexmark = "lexmark";
        public const string Oce = "oce";
        public const string Oki = "oki";
        public const string Olivetti = "olivetti";
        public const string Ricoh = "ricoh";
        public const string Riso = "riso";
        public const string Sato = "sato";
        public const string Samsung = "samsung";
        public const string Sharp = "sharp";
        public const string Toshiba = "toshiba";
        public const string TriumphDdler = "triumph adler";
        public const string Xerox = "xerox";
        public const string Zebra = "zebra";
        public const string Pantum = "pantum";
        public const string FujiFilm = "fujifilm";
        public const string Katun = "katun";
        public const string Generic = "generic";
    }

    /// <summary>
    /// Only one schema version value, "1.0", is defined.
    /// </summary>
    public class SchemaVersionField
    {
        public const string Version10 = "1.0";
    }

    /// <summary>
    /// Key names for a payload: schema type and version, then the data, alerts, coverage and device
    /// settings sections. The Alerts constant holds "technical_alerts", not "alerts".
    /// </summary>
    public class PrinterDataField
    {
        public const string SchemaType = "schema_type";
        public const string SchemaVersion = "schema_version";

        public const string Data = "data";
        public const string Alerts = "technical_alerts";
        public const string Coverage = "coverage";
        public const string DeviceSettings = "device_settings";
    }

    /// <summary>
    /// Zebra field keys, grouped by prefix: general info, status, settings, odometer, print head
    /// resolution, supply tables for media rolls, ribbon cartridges and media cartridges, and
    /// tracked alerts. Each supply group has a Table key plus per-column keys that share the
    /// table's prefix.
    /// </summary>
    public class ZebraField
    {
        public const string GeneralName = "general_name";
        public const string GeneralLinkOsVersion = "linkos_firmware_version";
        public const string DeviceConfigurationNumber = "device_configuration_number";

        public const string PrinterStatus = "printer_status";

        public const string SettingsMediaType = "settings_media_type";
        public const string SettingsPrintMethod = "settings_print_method";

        /// <summary>
        /// The odometer values carry no odometer_ prefix, unlike their constant names.
        /// </summary>
        public const string OdometerTotalLabelCount = "total_label_count";
        public const string OdometerNetRibbonUse = "net_ribbon_use";
        public const string OdometerNetMediaUse = "net_media_use";

        /// <summary>
        /// Resolution is kept under two keys, one per inch and one per millimetre.
        /// </summary>
        public const string HeadDotsPerInch = "head_dots_per_inch";
        public const string HeadDotsPerMm = "head_dots_per_mm";

        public const string SuppliesMediaRollTable = "supplies_media_roll";
        public const string SuppliesMediaRollIndex = "supplies_media_roll_index";
        public const string SuppliesMediaRollLoaded = "supplies_media_roll_loaded";
        public const string SuppliesMediaRollPart = "supplies_media_roll_part";
        public const string SuppliesMediaRollSerial = "supplies_media_roll_serial";
        public const string SuppliesMediaRollLength = "supplies_media_roll_length";
        public const string SuppliesMediaRollWidth = "supplies_media_roll_width";
        public const string SuppliesMediaRollSpeed = "supplies_media_roll_speed";
        public const string SuppliesMediaRollDarkness = "supplies_media_roll_darkness";
        public const string SuppliesMediaRollTotalLabelCount = "supplies_media_roll_total_label_count";
        public const string SuppliesMediaRollLabelsRemain = "supplies_media_roll_labels_remain";

        public const string SuppliesRibbonCartTable = "supplies_ribbon_cart";
        public const string SuppliesRibbonCartIndex = "supplies_ribbon_cart_index";
        public const string SuppliesRibbonCartCounter = "supplies_ribbon_cart_counter";
        public const string SuppliesRibbonCartPart = "supplies_ribbon_cart_part";
        public const string SuppliesRibbonCartSerial = "supplies_ribbon_cart_serial";
        public const string SuppliesRibbonCartType = "supplies_ribbon_cart_type";
        public const string SuppliesRibbonCartLength = "supplies_ribbon_cart_length";
        public const string SuppliesRibbonCartWidth = "supplies_ribbon_cart_width";
        public const string SuppliesRibbonCartInitial = "supplies_ribbon_cart_initial";
        public const string SuppliesRibbonCartRemain = "supplies_ribbon_cart_remain";

        public const string SuppliesMediaCartTable = "supplies_media_cart";
        public const string SuppliesMediaCartIndex = "supplies_media_cart_index";
        public const string SuppliesMediaCartCounter = "supplies_media_cart_counter";
        public const string SuppliesMediaCartPart = "supplies_media_cart_part";
        public const string SuppliesMediaCartSerial = "supplies_media_cart_serial";
        public const string SuppliesMediaCartLength = "supplies_media_cart_length";
        public const string SuppliesMediaCartWidth = "supplies_media_cart_width";
        public const string SuppliesMediaCartSpeed = "supplies_media_cart_speed";
        public const string SuppliesMediaCartDarkness = "supplies_media_cart_darkness";
        public const string SuppliesMediaCartTotalLabelCount = "supplies_media_cart_total_label_count";
        /// <summary>
        /// The stored value is "supplies_media_cart_label_initial", with singular "label", while
        /// its neighbor uses "labels_remain". Lookups must use these exact strings.
        /// </summary>
        public const string SuppliesMediaCartLabelsInitial = "supplies_media_cart_label_initial";
        public const string SuppliesMediaCartLabelsRemain = "supplies_media_cart_labels_remain";

        public const string TrackedAlertsIndex = "tracked_alerts_index";
        public const string TrackedAlertsSeverity = "tracked_alerts_severity";
        public const string TrackedAlertsTrainingLevel = "tracked_alerts_training_level";
        public const string TrackedAlertsGroup = "tracked_alerts_group";
        public const string TrackedAlertsCode = "tracked_alerts_code";
        public const string TrackedAlertsTime = "tracked_alerts_time";
    }

    /// <summary>
    /// Sharp coverage keys form a 3 x 4 grid: low, middle and high bands, each for mono, full
    /// color, two color and one color. The Hig prefix in constant names maps to "high" in the
    /// values.
    /// </summary>
    public class SharpCoverage
    {
        public const string LowCoverageMono = "low_coverage_mono";
        public const string LowCoverageFullColor = "low_coverage_full_color";
        public const string LowCoverageTwoColor = "low_coverage_two_color";
        public const string LowCoverageOneColor = "low_coverage_one_color";

        public const string MidCoverageMono = "middle_coverage_mono";
        public const string MidCoverageFullColor = "middle_coverage_full_color";
        public const string MidCoverageTwoColor = "middle_coverage_two_color";
        public const string MidCoverageOneColor = "middle_coverage_one_color";

        public const string HigCoverageMono = "high_coverage_mono";
        public const string HigCoverageFullColor = "high_coverage_full_color";
        public const string HigCoverageTwoColor = "high_coverage_two_color";
        public const string HigCoverageOneColor = "high_coverage_one_color";
    }

    /// <summary>
    /// Holds the single device settings key, "calculation_method".
    /// </summary>
    public class DeviceSettingsField 
    {
        public const string CalculationMethod = "calculation_method";
    }

    /// <summary>
    /// Four calculation method strings plus per-vendor converters from a raw integer. TypeUnknow
    /// holds "unknown".
    /// </summary>
    public class CalculationMethodType
    {
        public const string TypeUnknow = "unknown";
        public const string TypeA4only = "a4only";
        public const string TypeSimple = "1a3=1a4";
        public const string TypeDouble = "1a3=2a4";

        /// <summary>
        /// Maps 0, 1 and 2 to "a4only", "1a3=1a4" and "1a3=2a4". Any other value, such as -1 or 3,
        /// gives "unknown".
        /// </summary>
        public static string GetKMCalculationMethod(int calcMethod)
        {
            if (calcMethod == 0)
                return CalculationMethodType.TypeA4only;

            if (calcMethod == 1)
                return CalculationMethodType.TypeSimple;

            if (calcMethod == 2)
                return CalculationMethodType.TypeDouble;
            
            return CalculationMethodType.TypeUnknow;
        }

        /// <summary>
        /// Maps 0 to "1a3=1a4" and 4 to "1a3=2a4". Every other value, including 1, 2 and 3, falls
        /// back to "a4only", so this mapping never returns "unknown".
        /// </summary>
        public static string GetXeroxCalculationMethod(int calcMethod)
        {
            if (calcMethod == 0)
                return CalculationMethodType.TypeSimple;

            if (calcMethod == 4)
                return CalculationMethodType.TypeDouble;
            
            return CalculationMethodType.TypeA4only;
        }

        /// <summary>
        /// Only 1 maps to "1a3=2a4". Every other value, such as 0 or 2, gives "1a3=1a4", so neither
        /// "a4only" nor "unknown" is ever returned.
        /// </summary>
        public static string GetEpsonCalculationMethod(int calcMethod)
        {
            if (calcMethod == 1)
                return CalculationMethodType.TypeDouble;
            
            return CalculationMethodType.TypeSimple;
        }
    }
}
