/*
 * Turns the vendor's device status code into front-panel text on AuditInfo. For the error state,
 * it also builds an alert from five error OIDs through the shared error converter. The constructor
 * fixes the IApi, AuditInfo and converter. GetFrontPanelMessage is the entry point, and it calls
 * GetPrinterAlert only for code 5.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Pantum;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG
{
    internal class PrinterMessageSetter
    {
        private readonly IApi api;
        private readonly AuditInfo printerInfo;
        private readonly PantumErrorConverter pantumErrorConverter;

        public PrinterMessageSetter(IApi api, AuditInfo printerInfo, PantumErrorConverter pantumErrorConverter)
        {
            this.api = api;
            this.printerInfo = printerInfo;
            this.pantumErrorConverter = pantumErrorConverter;
        }

        public void GetFrontPanelMessage()
        {
            var deviceStatusOid = "1.3.6.1.4.1.40093.1.1.3.9"; // read-only
            var frontPanelCode = api.GetOidNumber(deviceStatusOid, 0, out SnmpStatus status);
            // 0 is the fallback, but it only reaches the switch when the OID exists. Otherwise
            // FrontPanel and its origin are left as they were.
            if (status != SnmpStatus.ExistOid) return;

            // The origin is set before the switch, so even an unrecognized code records where its
            // empty text came from.
            printerInfo.FrontPanel.origin = Origin.SetSnmpOrigin(deviceStatusOid);
            
            switch (frontPanelCode)
            {
                case 0:
                    printerInfo.FrontPanel.value = "Initialization"; break;
                case 1:
                    printerInfo.FrontPanel.value = "Sleep"; break;
                case 2:
                    printerInfo.FrontPanel.value = "Preheat"; break;
                case 3:
                    printerInfo.FrontPanel.value = "Standby"; break;
                case 4:
                    printerInfo.FrontPanel.value = "In print"; break;
                case 5:
                    printerInfo.FrontPanel.value = "Error";
                    // Alert is written only for the error state; other codes leave any earlier
                    // alert in place.
                    printerInfo.Alert.value = GetPrinterAlert();
                    break;
                case 6:
                    printerInfo.FrontPanel.value = "Cancel the job"; break;
                case 7:
                    printerInfo.FrontPanel.value = "Processing"; break;
                // Codes outside 0 to 7 clear the front-panel text.
                default:
                    printerInfo.FrontPanel.value = string.Empty; break;
            }
        }

        public string GetPrinterAlert()
        {
            var binPaperShortagesOid = "1.3.6.1.4.1.40093.1.1.3.15.4"; // read-only
            var coverOpenNoticeOid = "1.3.6.1.4.1.40093.1.1.3.15.5"; // read-only
            var wrongPaperSizeOid = "1.3.6.1.4.1.40093.1.1.3.15.8"; // read-only
            var paperJamsOid = "1.3.6.1.4.1.40093.1.1.3.15.3"; // read-only
            var systemErrorsOid = "1.3.6.1.4.1.40093.1.1.3.15.1"; // read-only

            var paperSize = api.GetOidNumber(wrongPaperSizeOid);
            var binPaperShortage = api.GetOidNumber(binPaperShortagesOid);
            var coverOpen = api.GetOidNumber(coverOpenNoticeOid);
            var paperJam = api.GetOidNumber(paperJamsOid);
            var unknownError = api.GetOidNumber(systemErrorsOid);

            // The arguments follow ConvertError's parameter order, not the order in which the OIDs
            // are declared, so any reordering must match that method.
            var message = pantumErrorConverter.ConvertError(paperSize, binPaperShortage, coverOpen, paperJam, unknownError);

            return message;
        }
    }
}
