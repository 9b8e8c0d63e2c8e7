/*
 * Handles printers that report a Katun vendor string and fills an AuditInfo record from SNMP
 * through the api. Parse always stamps the manufacturer as Katun. A Discovery task stops right
 * there; every other task first collects identity data and static device parameters. The stored
 * task then chooses the later stages: alerts, supplies, parts and meters, with Full running all
 * four. Each stage ends with corrections that can only raise color or large-format support. The
 * supply JSON root is one object per instance, shared by both supply parsers, and trace lines are
 * written only when withFullTrace is true.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Counters;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Katun;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Katun.Parts;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public class Katun
    {
        public int Priority => 2060;
        public string Name => GetType().Name.ToUpper();

        /// <summary>
        /// Written as the first bracketed field of every trace line, so log entries can be matched
        /// to a device; it stays -1 unless the caller sets it.
        /// </summary>
        public int ipIndex = -1;
        public AppTrace? TTrace = null;
        public bool withFullTrace;
        
        private Task task;
        private SnmpStatus snmpStatus = SnmpStatus.None;
        private string logManufacturer = "Katun";
        /// <summary>
        /// Created once per handler instance and never recreated, so every GetSupply call on the
        /// same instance writes into this same root.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();
        
        private readonly GeneralInformationSetter generalInformationSetter = new();
        private readonly StaticDeviceParametersSetter staticDeviceParametersSetter = new();
        private readonly CounterCalculator counterCalculator = new();
        private readonly StandardBillingCounterParser standardBillingCounterParser = new();
        private readonly StandardUsageCounterParser standardUsageCounterParser = new();
        private readonly Services.Manufacturers.FujiFilm.SuppliesParser fujiFilmSuppliesParser = new();
        private readonly PartsParser partsParser = new();
        private readonly StapleParser stapleParser = new();
        private readonly FrontPanelIndexConverter frontPanelIndexConverter = new();

        /// <summary>
        /// Both sides are upper-cased, so the match ignores case: "Katun Corp" becomes "KATUN CORP"
        /// and matches the first test, and "mfg:katun;..." matches the second. The obj argument is
        /// not used.
        /// </summary>
        public bool IsHandler(string vendor, string obj) => vendor.ToUpper().StartsWith("KATUN") || vendor.ToUpper().StartsWith("MFG:Katun;".ToUpper());

        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            WriteLog("Parse Start");

            // Kept in a field because SetColorSupport reads it later to decide whether an SNMP
            // colorant lookup is worth doing.
            task = itask;

            // Runs before the Discovery return, so even a discovery pass records Katun as the
            // manufacturer and identification function.
            SetVendor(printerinfo, out var vendorName);

            if (task == Task.Discovery)
            {
                WriteLog("Discovery Parse End");

                return;
            }

            generalInformationSetter.SetPrinterModel(api, printerinfo, vendorName);
            
            // Both values must be empty to stop here. SetVendor has just set the manufacturer to
            // "Katun", so this return can happen only if SetPrinterModel has cleared it.
            if (printerinfo.PrinterManufacturer.value.Length == 0 &&
                printerinfo.PrinterModel.value.Length == 0)
            {
                return;
            }
            
            generalInformationSetter.SetSerialNumber(api, printerinfo, vendorName);
            generalInformationSetter.SetMacAddress(api, printerinfo);
            generalInformationSetter.SetHostname(api, printerinfo);
            generalInformationSetter.SetInstallationDate(api, printerinfo);
            generalInformationSetter.SetModelNumber(api, printerinfo);
            generalInformationSetter.SetFirmware(api, printerinfo);
            generalInformationSetter.SetAdministratorContact(api, printerinfo);
            generalInformationSetter.SetLocation(api, printerinfo);
            
            staticDeviceParametersSetter.SetNetworkSupport(printerinfo);
            staticDeviceParametersSetter.SetFormat(api, printerinfo);
            
            // Typology, laser, color and duplex support are set here for every non-discovery task,
            // before any counter work that may later correct color or format support.
            SetTypology(api, printerinfo);
            SetLaserSupport(api, printerinfo);
            SetColorSupport(api, printerinfo);
            SetDuplexSupport(api, printerinfo);

            if (task == Task.Alert || task == Task.Full)
            {
                SetPrinterAlert(api, printerinfo);
                GetFrontPanel(api, printerinfo);

                var printMibAlertParser = new PrintMibAlertParser(api);
                // The alert JSON is built from the Printer MIB by a fresh parser and is stored
                // even when tracing is off; tracing only echoes it.
                var alerts = printMibAlertParser.BuildJsonAlertString(api, null);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex,
                        this.logManufacturer, "Json alerts", alerts), new object[0]);
                }

                printerinfo.JsonAlerts = alerts;
            }

            if (task == Task.Supply || task == Task.Full)
            {
                GetSupply(api, printerinfo);
                // Runs after GetSupply, so it sees the Cyan, Magenta and Yellow values as supply
                // parsing left them.
                CorrectColorSupportFromSupplies(printerinfo);
            }

            if (task == Task.Parts || task == Task.Full)
            {
                partsParser.SetParts(api, printerinfo);
                stapleParser.SetParts(api, printerinfo);
            }

            if (task == Task.Meters || task == Task.Full)
            {
                standardBillingCounterParser.SetBillingCounters(api, printerinfo);
                standardUsageCounterParser.SetMainCounters(api, printerinfo);
                standardUsageCounterParser.SetPrintCounters(api, printerinfo);
                standardUsageCounterParser.SetCopyCounters(api, printerinfo);
                standardUsageCounterParser.SetDuplexCounters(api, printerinfo);
                standardUsageCounterParser.SetScanCounters(api, printerinfo);
                
                // The computed totals combine values written by the parsers above, so they must
                // follow them. The two corrections run last, so the computations above use the
                // large-format flag as it stood before CorrectFormatSupportFromCounters.
                SetComputedCounters(printerinfo);
                CorrectColorSupportFromCounters(printerinfo);
                CorrectFormatSupportFromCounters(printerinfo);
            }
        }
        
        private void WriteLog(string log)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", this.ipIndex, this.logManufacturer, (object) log), new object[0]);
            }
        }

        private void WriteLogWithSerializedJson(string log, string serializedJson)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, (object) log, (object) serializedJson), new object[0]);
            }
        }
        
        private static void SetVendor(AuditInfo printerinfo, out string vendorName)
        {
            // The upper-case form goes to the general-information setters, while the stored
            // manufacturer keeps the mixed-case "Katun" and gets a static origin.
            vendorName = "KATUN";
            printerinfo.PrinterManufacturer.value = "Katun";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Katun";
        }

        private void SetLaserSupport(IApi api, AuditInfo printerinfo)
        {
            // Printer MIB supplies-type column (prtMarkerSuppliesType) for the first two supply
            // rows of device 1; both OIDs are handed to the api together.
            var laserSupportOid = "1.3.6.1.2.1.43.11.1.1.5.1.1";
            var laserSupportSNMPVersion = "1.3.6.1.2.1.43.11.1.1.5.1.2";
            
            printerinfo.LaserSupport = api.GetLaserSupport(laserSupportOid, laserSupportSNMPVersion, "", printerinfo);
        }

        private void SetDuplexSupport(IApi api, AuditInfo printerinfo)
        {
            // The shared setter is tried first; the api's generic duplex query is used only when
            // it leaves the value null or empty.
            staticDeviceParametersSetter.SetDuplexSupport(api, printerinfo);
            
            if (string.IsNullOrEmpty(printerinfo.DuplexSupport.value))
            {
                printerinfo.DuplexSupport = api.GetDuplexSupport();
            }
        }

        private void SetColorSupport(IApi api, AuditInfo printerinfo)
        {
            staticDeviceParametersSetter.SetColorSupport(api, printerinfo);
            
            // The Printer MIB process-colorants lookup runs only for Meters, Supply and Full, and
            // only if the shared setter found nothing. Alert and Parts tasks keep whatever the
            // static setter produced.
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                var colorSupportSNMPVersionOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";

                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport = api.GetColorSupport(colorSupportSNMPVersionOid, "", printerinfo);
                }
            }
        }
        
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            // The FujiFilm parser fills the shared root first. The keyword matcher then reads the
            // supply description, max-capacity and level columns of the Printer MIB supplies
            // table, and its results are mapped into the same root.
            fujiFilmSuppliesParser.SetSupplies(api, printerinfo, jsonSupplyRoot, null);
            
            var suppliesparser = new Services.SuppliesParser(TTrace, api);
            
            var supplies = suppliesparser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6",
                "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9", null, null, null, null, null, null, null, null);
            
            SuppliesMapper suppliesMapper = new SuppliesMapper();
            suppliesMapper.MapToJsonSupply(supplies, jsonSupplyRoot);

            // When the root reports no supplies, XmlSupplies is left as it was rather than
            // cleared.
            if (jsonSupplyRoot.has_supplies)
            {
                printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

                if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                {
                    WriteLogWithSerializedJson("Supplies", printerinfo.XmlSupplies);
                }
            }
        }

        private void SetComputedCounters(AuditInfo printerinfo)
        {
            // Large copy totals are derived only for devices typed "Mfp" that already have
            // LargeSupport "Yes". LargeCopy is passed as the total, with the mono and color large
            // copy counters as its parts.
            if (printerinfo.DeviceType.value == "Mfp" && printerinfo.LargeSupport.value == "Yes")
            {
                counterCalculator.SetTotalCounterByColorAdd(printerinfo, printerinfo.CopyMonoLarge, printerinfo.LargeCopy, printerinfo.CopyColorLarge, "CopyMonoLarge + CopyColorLarge");
            }

            if (printerinfo.LargeSupport.value == "Yes")
            {
                // Large print mono is derived from total large mono minus large mono copies, as
                // the formula label records. This too needs LargeSupport "Yes".
                counterCalculator.SetPrintCounterByCopySub(printerinfo, printerinfo.PrintMonoLarge, printerinfo.LargeMono, printerinfo.CopyMonoLarge, "LargeMono - CopyMonoLarge");
            }
            
            // The fax total is copied straight from the mono fax counter, origin included, so it
            // reflects mono fax only.
            printerinfo.TotalFax.value = printerinfo.TotalFaxMono.value;
            printerinfo.TotalFax.origin = printerinfo.TotalFaxMono.origin;
            
            counterCalculator.SetTotalCounterByColorAdd(printerinfo, printerinfo.TotalPrintMono, printerinfo.TotalPrint, printerinfo.TotalPrintColor, "TotalPrintMono+TotalPrintColor");
            counterCalculator.SetTotalCounterByColorAdd(printerinfo, printerinfo.TotalCopyMono, printerinfo.TotalCopy, printerinfo.TotalCopyColor, "TotalCopyMono+TotalCopyColor");
        }

        public void GetFrontPanel(IApi api, AuditInfo printerinfo)
        {
            var frontPanelOid = "1.3.6.1.2.1.25.3.2.1.5.140";
            // The raw number read from the Host Resources device-status OID at index 140 is mapped
            // to the stored value by the converter. The origin records that OID.
            var frontPanelIndex = api.GetOidNumber(frontPanelOid);
            printerinfo.FrontPanel.value = frontPanelIndexConverter.ConvertIndex(frontPanelIndex);
            printerinfo.FrontPanel.origin = Origin.SetSnmpOrigin(frontPanelOid);
        }

        public void SetPrinterAlert(IApi api, AuditInfo printerinfo)
        {
            var alertOids = "1.3.6.1.2.1.43.18.1.1.8.1";
            printerinfo.Alert = api.GetPrinterAlert(alertOids, null);
        }

        private void SetTypology(IApi api, AuditInfo printerinfo)
        {
            staticDeviceParametersSetter.SetTypology(api, printerinfo);

            var deviceTypeOid = "1.3.6.1.2.1.25.3.2.1";
            
            // The Host Resources device-table lookup is a fallback, used only when the shared
            // setter leaves DeviceType empty.
            if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
            {
                printerinfo.DeviceType = api.GetDeviceType(deviceTypeOid, "", printerinfo);
            }
        }

        private void CorrectColorSupportFromSupplies(AuditInfo printerinfo)
        {
            // Any positive cyan, magenta or yellow value turns "No" or empty into "Yes" with a
            // calculated origin. An existing "Yes" or any other value is left alone, so this never
            // downgrades support.
            if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
            {
                if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport.value = "Yes";
                    printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                }
            }
        }

        private void CorrectColorSupportFromCounters(AuditInfo printerinfo)
        {
            // Same upgrade-only rule, driven by a positive total color counter. For example,
            // TotalColor 15 with ColorSupport "No" becomes "Yes" with origin total_color.
            if (printerinfo.TotalColor.value > 0)
            {
                if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport.value = "Yes";
                    printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                }
            }
        }

        private void CorrectFormatSupportFromCounters(AuditInfo printerinfo)
        {
            if( printerinfo.LargeColor.value > 0 ){
                // Returning early keeps the existing origin when large support is already "Yes".
                // Otherwise a positive LargeColor count sets it to "Yes" with a LargeColor
                // calculated origin.
                if( printerinfo.LargeSupport.value == "Yes" ) {
                    return;
                }
                printerinfo.LargeSupport.value = "Yes";
                printerinfo.LargeSupport.origin = Origin.SetCalcOrigin("LargeColor");
            }
        }
    }
}
