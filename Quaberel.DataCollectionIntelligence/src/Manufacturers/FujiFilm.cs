/*
 * Identifies FujiFilm devices from the SNMP vendor string and fills an AuditInfo record by reading
 * SNMP values through IApi and passing them to shared setter and parser helpers. Parse always
 * records the vendor, stops early for discovery, and then fills identity, static capabilities and
 * the printer charset before running the alert, supply, parts and meter sections that the task
 * selects. The task, charset and jsonSupplyRoot fields carry state between those steps. Capability
 * corrections run after supplies and counters, because they only upgrade ColorSupport or
 * LargeSupport from data those sections read.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Counters;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Parts;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Text;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public class FujiFilm
    {
        /// <summary>
        /// Compared with the number read from the language OID in Parse. Only this value assigns
        /// charset. Any other code leaves the field as it was, so on a new instance the supplies
        /// and parts parsers get a null charset.
        /// </summary>
        private const int JAPANESE_LANGUAGE_CODE = 102;

        #region Properties

        /// <summary>
        /// Used only when withFullTrace is true, so it may stay unset while tracing is off.
        /// </summary>
        public AppTrace TTrace;
        public bool withFullTrace = false;
        private SnmpStatus snmpStatus = SnmpStatus.None;
        private string logManufacturer = "FujiFilm";
        public int Priority => 2050;
        /// <summary>
        /// The runtime type name upper-cased, giving "FUJIFILM" for this class.
        /// </summary>
        public string Name => GetType().Name.ToUpper();

        /// <summary>
        /// Created once per instance and not reset by GetSupply. The FujiFilm supplies parser and
        /// the keyword-matching mapper both write into it before it is serialized.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Assigned at the start of Parse and read again by SetColorSupport to decide whether the
        /// SNMP fallback runs.
        /// </summary>
        private Task task;

        #endregion

        #region Helpers

        private readonly GeneralInformationSetter generalInformationSetter = new GeneralInformationSetter();
        private readonly StaticDeviceParametersSetter staticDeviceParametersSetter = new StaticDeviceParametersSetter();
        private readonly CounterCalculator counterCalculator = new CounterCalculator();
        private readonly StandardBillingCounterParser standardBillingCounterParser = new StandardBillingCounterParser();
        private readonly StandardUsageCounterParser standardUsageCounterParser = new StandardUsageCounterParser();
        private readonly Services.Manufacturers.FujiFilm.SuppliesParser fujiFilmSuppliesParser = new Services.Manufacturers.FujiFilm.SuppliesParser();
        private readonly PartsParser partsParser = new PartsParser();
        private readonly FrontPanelIndexConverter frontPanelIndexConverter = new FrontPanelIndexConverter();
        private readonly LanguageHelper languageHelper = new LanguageHelper();

        private Encoding charset;

        #endregion

        /// <summary>
        /// Appears in every trace line so that logs from different devices can be told apart. It
        /// defaults to -1.
        /// </summary>
        public int ipIndex = -1;

        #region Methods

        /// <summary>
        /// The match ignores case because the vendor string is upper-cased first. For example
        /// "Fujifilm Business Innovation" becomes "FUJIFILM BUSINESS INNOVATION" and matches the
        /// first prefix. "MFG:FujiFilm;..." matches the second prefix after both sides are
        /// upper-cased.
        /// </summary>
        public bool IsHandler(string vendor, string obj)
        {
            return vendor.ToUpper().StartsWith("FUJIFILM")
                   || vendor.ToUpper().StartsWith("MFG:FujiFilm;".ToUpper());
        }

        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            WriteLog("Parse Start");

            task = itask;

            // Runs before the discovery exit, so even a discovery pass records the manufacturer,
            // origin and identification function.
            SetVendor(printerinfo, out var vendorName);

            if (task == Task.Discovery)
            {
                WriteLog("Discovery Parse End");

                return;
            }

            // The fixed vendorName from SetVendor is passed to the model lookup here and to the
            // serial-number lookup below.
            generalInformationSetter.SetPrinterModel(api, printerinfo, vendorName);

            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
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

            // As format information could be ready by other manufacturers tooling (Xerox support),
            // it's condition is added here, to avoid loosing information
            if (string.IsNullOrEmpty(printerinfo.LargeSupport?.value))
            {
                generalInformationSetter.SetLargeSupport(api, printerinfo);
            }

            // SetColorSupport reads the task field, so this block must stay after task is
            // assigned.
            SetTypology(api, printerinfo);
            SetLaserSupport(api, printerinfo);
            SetColorSupport(api, printerinfo);
            SetDuplexSupport(api, printerinfo);

            var languageOid = "1.3.6.1.2.1.43.5.1.1.2.1"; // This OID is used for retrieving language used by printer
            // Only the Japanese code changes behaviour. Any other result keeps the current
            // charset.
            int languageCode = api.GetOidNumber(languageOid);

            if (languageCode == JAPANESE_LANGUAGE_CODE)
            {
                charset = languageHelper.getCharacterSetFromMibCode(languageCode);
            }

            if (task == Task.Alert || task == Task.Full)
            {
                SetPrinterAlert(api, printerinfo);
                GetFrontPanel(api, printerinfo);

                var alertParser = new PrintMibAlertParser(api);

                // The parser is built from api, and the call receives api again plus a null second
                // argument. Its JSON result is stored on the record whether or not tracing is on.
                var serializedPrinterAlerts = alertParser.BuildJsonAlertString(api, null);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [Json alerts] - [{serializedPrinterAlerts}]");
                }

                printerinfo.JsonAlerts = serializedPrinterAlerts;
            }

            if (task == Task.Supply || task == Task.Full)
            {
                GetSupply(api, printerinfo);
                // Must follow GetSupply, because it reads the Cyan, Magenta and Yellow levels that
                // the supply parsing fills.
                CorrectColorSupportFromSupplies(printerinfo);
            }


            if (task == Task.Parts || task == Task.Full)
            {
                // charset is null unless the printer reported the Japanese language code on this
                // or an earlier parse.
                partsParser.SetParts(api, printerinfo, charset);
            }

            if (task == Task.Meters || task == Task.Full)
            {
                standardBillingCounterParser.SetBillingCounters(api, printerinfo);

                standardUsageCounterParser.SetMainCounters(api, printerinfo);
                standardUsageCounterParser.SetPrintCounters(api, printerinfo);
                standardUsageCounterParser.SetCopyCounters(api, printerinfo);
                standardUsageCounterParser.SetDuplexCounters(api, printerinfo);
                standardUsageCounterParser.SetScanCounters(api, printerinfo);

                // Runs after all counter parsers, because it derives totals from their values. The
                // two corrections after it depend on TotalColor and LargeColor as they stand once
                // parsing and derivation are done.
                SetComputedCounters(printerinfo);
                CorrectColorSupportFromCounters(printerinfo);
                CorrectFormatSupportFromCounters(printerinfo);
            }
        }

        private void WriteLog(string log)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{log}]");
        }

        private void WriteLogWithSerializedJson(string log, string serializedJson)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{log}] - [{serializedJson}]");
        }

        #region Setters

        /// <summary>
        /// vendorName is the upper-case term handed to the model and serial lookups. The record
        /// itself stores the mixed-case "FujiFilm" with a static origin.
        /// </summary>
        private static void SetVendor(AuditInfo printerinfo, out string vendorName)
        {
            // NAME
            vendorName = "FUJIFILM"; // PC term. 
            printerinfo.PrinterManufacturer.value = "FujiFilm";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "FujiFilm";
        }

        private void SetLaserSupport(IApi api, AuditInfo printerinfo)
        {
            var desc = "1.3.6.1.2.1.43.11.1.1.5.1.1";
            var unit_desc = "1.3.6.1.2.1.43.11.1.1.5.1.2";
            // Passes the two marker-supply OIDs and an empty third argument. Whatever the api
            // returns replaces LaserSupport completely.
            printerinfo.LaserSupport = api.GetLaserSupport(desc, unit_desc, "", printerinfo);
        }

        /// <summary>
        /// The api's own duplex detection is only a fallback for when the static setter leaves
        /// DuplexSupport empty.
        /// </summary>
        private void SetDuplexSupport(IApi api, AuditInfo printerinfo)
        {
            staticDeviceParametersSetter.SetDuplexSupport(api, printerinfo);

            if (string.IsNullOrEmpty(printerinfo.DuplexSupport.value))
            {
                printerinfo.DuplexSupport = api.GetDuplexSupport();
            }
        }

        /// <summary>
        /// The SNMP colour fallback runs only for Meters, Supply or Full. For Alert or Parts tasks
        /// ColorSupport keeps whatever the static setter produced, which may be empty.
        /// </summary>
        private void SetColorSupport(IApi api, AuditInfo printerinfo)
        {
            staticDeviceParametersSetter.SetColorSupport(api, printerinfo);

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                var colorSupportOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";

                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    printerinfo.ColorSupport = api.GetColorSupport(colorSupportOid, "", printerinfo);
            }
        }

        #endregion

        /// <summary>
        /// Two passes feed the same jsonSupplyRoot: the FujiFilm-specific parser first, then
        /// keyword matching over the standard Printer-MIB supply description, maximum capacity and
        /// level columns. The matched supplies are also mapped onto the record. XmlSupplies is
        /// written only when has_supplies is set, so otherwise it keeps its previous value.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            fujiFilmSuppliesParser.SetSupplies(api, printerinfo, jsonSupplyRoot, charset);

            var suppliesByKeywordMatchingParser = new Services.SuppliesParser(TTrace, api);
            var suppliesByKeywordMatching = suppliesByKeywordMatchingParser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9");

            var suppliesMapper = new SuppliesMapper();
            suppliesMapper.MapToJsonSupply(suppliesByKeywordMatching, jsonSupplyRoot);
            suppliesMapper.MapToPrinterInfo(suppliesByKeywordMatching, printerinfo);

            if (jsonSupplyRoot.has_supplies)
            {
                printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

                if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                {
                    WriteLogWithSerializedJson("Supplies", printerinfo.XmlSupplies);
                }
            }
        }


        /// <summary>
        /// EngineCount is rebuilt only when it is zero or negative. For example TotalColor 1200
        /// plus TotalMono 3400 gives 4600. If both are 0 the value stays 0, but the origin still
        /// changes to calculated.
        /// </summary>
        private void SetComputedCounters(AuditInfo printerinfo)
        {
            if (printerinfo.EngineCount.value <= 0)
            {
                printerinfo.EngineCount.value = printerinfo.TotalColor.value + printerinfo.TotalMono.value;
                printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalColor+TotalMono");
            }

            // The large-copy total is combined only for MFP devices with large support. The large
            // print counter below needs large support alone.
            if (printerinfo.DeviceType.value == "Mfp" && printerinfo.LargeSupport.value == "Yes")
            {
                counterCalculator.SetTotalCounterByColorAdd(
                    printerinfo
                    , printerinfo.CopyMonoLarge, printerinfo.LargeCopy, printerinfo.CopyColorLarge,
                    "CopyMonoLarge + CopyColorLarge");
            }

            if (printerinfo.LargeSupport.value == "Yes")
            {
                counterCalculator.SetPrintCounterByCopySub(
                    printerinfo
                    , printerinfo.PrintMonoLarge, printerinfo.LargeMono, printerinfo.CopyMonoLarge,
                    "LargeMono - CopyMonoLarge");
            }

            // TotalFax copies both the value and the origin of TotalFaxMono, so it reports the
            // same source.
            printerinfo.TotalFax.value = printerinfo.TotalFaxMono.value;
            printerinfo.TotalFax.origin = printerinfo.TotalFaxMono.origin;


            counterCalculator.SetTotalCounterByColorAdd(
                    printerinfo
                    , printerinfo.TotalPrintMono, printerinfo.TotalPrint, printerinfo.TotalPrintColor,
                    "TotalPrintMono+TotalPrintColor");

            counterCalculator.SetTotalCounterByColorAdd(
                    printerinfo
                    , printerinfo.TotalCopyMono, printerinfo.TotalCopy, printerinfo.TotalCopyColor,
                    "TotalCopyMono+TotalCopyColor");
        }

        /// <summary>
        /// The raw number read from the OID is turned into the stored front-panel value by the
        /// converter, and the origin records that single OID.
        /// </summary>
        public void GetFrontPanel(IApi api, AuditInfo printerinfo)
        {
            var frontPanelOid = "1.3.6.1.2.1.25.3.2.1.5.140";
            int panelValue = api.GetOidNumber(frontPanelOid);

            printerinfo.FrontPanel.value = frontPanelIndexConverter.ConvertIndex(panelValue);
            printerinfo.FrontPanel.origin = Origin.SetSnmpOrigin(new[] { frontPanelOid });
        }

        public void SetPrinterAlert(IApi api, AuditInfo printerinfo)
        {
            var alertOid = "1.3.6.1.2.1.43.18.1.1.8.1.1";
            // Reads one alert OID as a string. This is separate from the JSON alert list that
            // Parse builds afterwards.
            printerinfo.Alert.value = api.GetOid(alertOid);
            printerinfo.Alert.origin = Origin.SetSnmpOrigin(new[] { alertOid });
        }

        /// <summary>
        /// The api lookup on the device table OID is used only when the static setter leaves
        /// DeviceType empty.
        /// </summary>
        private void SetTypology(IApi api, AuditInfo printerinfo)
        {
            staticDeviceParametersSetter.SetTypology(api, printerinfo);

            if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
            {
                var deviceTypeOid = "1.3.6.1.2.1.25.3.2.1";
                printerinfo.DeviceType = api.GetDeviceType(deviceTypeOid, "", printerinfo);
            }

        }

        /// <summary>
        /// Only upgrades ColorSupport, never downgrades it. For example Cyan at 40 with
        /// ColorSupport "No" becomes "Yes" with origin supply_color, while an existing "Yes" is
        /// left as it is.
        /// </summary>
        private void CorrectColorSupportFromSupplies(AuditInfo printerinfo)
        {
            if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport.value = "Yes";
                    printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                }
        }

        /// <summary>
        /// Same upgrade-only rule, triggered by any positive TotalColor and recorded with origin
        /// total_color.
        /// </summary>
        private void CorrectColorSupportFromCounters(AuditInfo printerinfo)
        {
            if (printerinfo.TotalColor.value > 0)
                if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport.value = "Yes";
                    printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                }
        }

        /// <summary>
        /// Sets LargeSupport to "Yes" when the LargeColor counter is positive. This runs after
        /// SetComputedCounters, so the large-format calculations there do not see this change
        /// during the same pass.
        /// </summary>
        private void CorrectFormatSupportFromCounters(AuditInfo printerinfo)
        {
            if (printerinfo.LargeColor.value <= 0)
                return;

            if (printerinfo.LargeSupport.value == "Yes")
                return;

            printerinfo.LargeSupport.value = "Yes";
            printerinfo.LargeSupport.origin = Origin.SetCalcOrigin("LargeColor");
        }

        #endregion
    }
}
