/*
 * Classifies SNMP part descriptions by case-sensitive substring tests on English words and a few
 * Japanese strings, so PartsParser can decide whether a row is a part and which AuditInfo field it
 * feeds. Every method expects a non-null description.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Parts
{
    public class PartLabelInterpreter
    {
        public bool IsPartDescription(string description)
        {
            // Toner rows are excluded unless they are waste containers. Example: "Black Toner
            // Cartridge" gives false, while "Waste Toner Container" and "Drum Cartridge" give
            // true; the Japanese checks apply the same rule to labels without the English words.
            return (!description.Contains("Toner") || description.Contains("Waste")) && (!description.Contains("トナ") || description.Contains("回収ボトル"));
        }

        public bool IsWasteTonerContainer(string description)
        {
            return description.Contains("Waste") || description.Contains("回収ボトル");
        }

        public bool IsDeveloper(string description)
        {
            return description.Contains("Developer");
        }

        public bool IsDrum(string description)
        {
            return description.Contains("Drum") || description.Contains("ドラム");
        }

        public bool IsTransfer(string description)
        {
            return description.Contains("Transfer");
        }

        public bool IsTransferBelt(string description)
        {
            // A belt cleaner is kept out of the belt, so "Transfer Belt Cleaner" gives false.
            return description.Contains("Transfer") && description.Contains("Belt") && !description.Contains("Cleaner");
        }

        public bool IsTransferKit(string description)
        {
            return description.Contains("Transfer") && description.Contains("Module");
        }

        public bool IsTransferRoller(string description)
        {
            return description.Contains("Transfer") && description.Contains("Roller");
        }

        public bool IsFusingKit(string description)
        {
            return description.Contains("Fusing") && description.Contains("Unit");
        }

        public bool IsCleaningUnit(string description)
        {
            return description.Contains("Cleaning") && description.Contains("Unit");
        }

        public bool IsStapleUnit(string description)
        {
            // The whole description must equal this text exactly; any added text gives false.
            return description.Equals("Staple Cartridge");
        }
    }
}
