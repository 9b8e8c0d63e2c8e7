/*
 * Identifies printers whose vendor string marks them as GG and fills an AuditInfo record over SNMP
 * according to the requested task. Parse always stamps the manufacturer, stops there for
 * discovery, and otherwise collects general information before choosing a model family from the
 * model prefix. That family is kept in the deviceModel field, which the capability, supply, part
 * and counter steps read later in the same call, so GetSupply and SetParts depend on Parse having
 * set it first. Each task flag turns on only its own groups of setters, and Full turns on all of
 * them.
 */
using System;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Pantum;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public class GG
    {
        /// <summary>
        /// Trace sink for WriteLog; it is also handed to SuppliesParser and PantumOmApiClient.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Index shown at the front of every log line; stays -1 unless the caller sets it.
        /// </summary>
        public int IpIndex { get; set; } = -1;
        public bool WithFullTrace { get; set; }
        private readonly string logManufacturer = "G&G";
        public int Priority => 2600;
        public string Name => GetType().Name.ToUpper();

        /// <summary>
        /// Model family picked in Parse from the model prefix, then used to branch in capabilities,
        /// supplies, parts and counters.
        /// </summary>
        private DeviceModels deviceModel;

        /// <summary>
        /// Both sides are upper-cased, so the match ignores case. The second prefix catches device
        /// ID strings that begin with "MFG:" rather than with "GG".
        /// </summary>
        public bool IsHandler(string vendor, string obj)
        {
            return vendor.ToUpper().StartsWith("GG") || vendor.ToUpper().StartsWith("MFG:GG IMAGE;".ToUpper());
        }
        public void Parse(IApi api, Task task, string vendor, string obj, AuditInfo printerinfo)
        {
            WriteLog("Parse Start");
            // The manufacturer is set before the discovery return, so even a discovery pass
            // reports the vendor.
            SetVendor(printerinfo, out var vendorName);
            if (task == Task.Discovery)
            {
                WriteLog("Discovery Parse End");
                return;
            }
            var generalInformationSetter = new GeneralInformationSetter();
            generalInformationSetter.SetPrinterModel(api, printerinfo, vendorName);
            // If the setter leaves both manufacturer and model empty, no further OIDs are queried
            // and the record keeps only what is filled so far.
            if (string.IsNullOrEmpty(printerinfo.PrinterManufacturer.value) && string.IsNullOrEmpty(printerinfo.PrinterModel.value)) return;
            generalInformationSetter.SetSerialNumber(api, printerinfo, vendorName);
            generalInformationSetter.SetMacAddress(api,printerinfo);
            generalInformationSetter.SetHostname(api, printerinfo);
            generalInformationSetter.SetModelNumber(api, printerinfo);
            generalInformationSetter.SetFirmware(api, printerinfo);
            generalInformationSetter.SetLocation(api, printerinfo);
            generalInformationSetter.SetAdministratorContact(api, printerinfo);
            // The GM3310 prefix is checked first; a model matching neither prefix sets no family
            // here.
            if (ModelMatcher.ModelStartsWith(printerinfo, "GM3310"))
            {
                deviceModel = DeviceModels.GM3310Models;
            }
            else if (ModelMatcher.ModelStartsWith(printerinfo, "GP3300"))
            {
                deviceModel = DeviceModels.GP3300Models;
            }
            var deviceCapabilitiesSetter = new DeviceCapabilitiesSetter(api, printerinfo);
            deviceCapabilitiesSetter.SetNetworkSupport();
            deviceCapabilitiesSetter.SetPrintTechnologie();
            deviceCapabilitiesSetter.SetTypology(deviceModel);
            deviceCapabilitiesSetter.SetDuplexSupport(deviceModel);
            // SetParts later reads ColorSupport, which is filled for Meters, Supply, Parts and Full.
            if (task is Task.Meters or Task.Supply or Task.Parts or Task.Full) deviceCapabilitiesSetter.SetColorSupport(deviceModel);
            if (task is Task.Meters or Task.Full) deviceCapabilitiesSetter.SetFormat(deviceModel);
            if (task is Task.Alert or Task.Full)
            {
                // GG front-panel messages are translated with the Pantum error converter.
                PantumErrorConverter pantumErrorConverter = new PantumErrorConverter();
                var printerMessageSetter = new PrinterMessageSetter(api,printerinfo, pantumErrorConverter);
                printerMessageSetter.GetFrontPanelMessage();
            }
            if (task is Task.Supply or Task.Full) GetSupply(api, printerinfo);
            if(task is Task.Parts or Task.Full) SetParts(api, printerinfo);
            if (task is Task.Meters or Task.Full)
            {
                // Maps OM API option names to the AuditInfo counters they fill. Several names
                // point at the same field, for example the five copy-size counters all target
                // NormalCopy and the four flatbed and ADF counts target TotalScan. How repeated
                // targets are combined is left to PantumOmApiClient.
                Dictionary<string, Info_Int> neededOptionValuesDictionary = new();
                if (deviceModel == DeviceModels.GM3310Models)
                {
                    neededOptionValuesDictionary = new Dictionary<string, Info_Int>
                    {
                        { "copyTotalCnt", printerinfo.TotalCopyMono },
                        { "copyCntA5", printerinfo.NormalCopy },
                        { "copyCntA4", printerinfo.NormalCopy },
                        { "copyCntLegal", printerinfo.NormalCopy },
                        { "copyCntB5", printerinfo.NormalCopy },
                        { "copyCntOther", printerinfo.NormalCopy },
                        { "printAutoDuplex", printerinfo.TotalDuplex },
                        { "flatbedCopyNum", printerinfo.TotalScan },
                        { "flatbedHostNum", printerinfo.TotalScan },
                        { "ADFCopyNum", printerinfo.TotalScan },
                        { "ADFHostNum", printerinfo.TotalScan }
                    };
                }
                // Only GM3310 fills the map, so other families skip the OM API call entirely.
                if (neededOptionValuesDictionary.Count > 0)
                {
                    var pantumOmApiClient = new PantumOmApiClient(TTrace, WithFullTrace);
                    pantumOmApiClient.GetDataFromOmApi(api, neededOptionValuesDictionary);
                }
                // Runs after the OM API call, so these setters see any counters it has already
                // filled.
                var deviceCounterSetter = new DeviceCounterSetter(api, printerinfo);
                deviceCounterSetter.SetEngineCount(deviceModel);
                deviceCounterSetter.SetMonoTotal(deviceModel);
                deviceCounterSetter.SetMonoTotalPrint();
                deviceCounterSetter.SetPrintDetailCounters();
                deviceCounterSetter.SetCopyDetailCounters();
            }
        }
        public void GetSupply(IApi api, AuditInfo printerInfo)
        {
            // Printer MIB columns for marker supply maximum capacity and current level, under
            // device index 1; they feed the single black level below.
            string supplyCapacityOid = "1.3.6.1.2.1.43.11.1.1.8.1";
            string supplyLevelOid = "1.3.6.1.2.1.43.11.1.1.9.1";
            var suppliesParser = new SuppliesParser(TTrace, api);
            // Supply rows are found by matching the description column (.6) against the keyword
            // list, with capacity (.8) and level (.9) read for each match.
            var allSupplyItemsFromSnmp = suppliesParser.GetSuppliesByKeywordMatching(printerInfo,
                "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9",
                new[] { "Carride" });
            var jsonSupplyRoot = new JsonSupplyRoot();
            var suppliesMapper = new SuppliesMapper();
            suppliesMapper.MapToJsonSupply(allSupplyItemsFromSnmp,jsonSupplyRoot);
            // GP3300 adds supplies from GG private OIDs into the same JSON root, after the
            // standard MIB entries.
            if (deviceModel == DeviceModels.GP3300Models)
            {
                var ggSuppliesParser = new GgSuppliesParser(api);
                var allSuppliesFromGgPrivateOids = ggSuppliesParser.GetSuppliesInfoFromGgPrivateOids(printerInfo);
                suppliesMapper.MapToJsonSupply(allSuppliesFromGgPrivateOids, jsonSupplyRoot);
            }
            BuildJsonSuppliesString(printerInfo, jsonSupplyRoot);
            // The black level is read separately from the supply JSON, using the two fixed OIDs.
            SetPrinterInfoSuppliesLevel(api, printerInfo, supplyCapacityOid, supplyLevelOid);
        }
        private void WriteLog(string log)
        {
            if (WithFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{IpIndex}] - [{logManufacturer}] - [{log}]");
            }
        }
        private void WriteLogWithSerializedJson(string log, string serializedJson)
        {
            if (WithFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{IpIndex}] - [{logManufacturer}] - [{log}] - [{serializedJson}]");
            }
        }

        private static void SetVendor(AuditInfo printerInfo, out string vendorName)
        {
            vendorName = "GG";
            printerInfo.PrinterManufacturer.value = "G&G";
            printerInfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerInfo.IdentificationFunction = "GG";
        }
        private void SetPrinterInfoSuppliesLevel(IApi api, AuditInfo printerInfo, string supplyCapacityOid, string supplyLevelOid)
        {
            // Both reads default to -1, which the guard below treats as missing.
            var supplyCapacity = api.GetOidNumber(supplyCapacityOid, -1, out var supplyCapacityStatus);
            var supplyLevel = api.GetOidNumber(supplyLevelOid, -1, out var supplyLevelSnmpStatus);
            // Needs both OIDs present, a positive capacity and a level of at least 0. This
            // excludes negative Printer MIB level codes and prevents division by zero.
            if (supplyCapacityStatus != SnmpStatus.ExistOid || supplyCapacity <= 0 || supplyLevelSnmpStatus != SnmpStatus.ExistOid ||
                supplyLevel <= -1) return;
            // A capacity of 100 means the level is already a percentage. Other capacities are
            // scaled: capacity 3000 with level 1200 gives round(0.4 * 100) = 40. Capacity 100 with
            // level 150 fails the level check and goes to the scaling branch, giving 150.
            if (supplyCapacity == 100 && supplyLevel <= 100)
            {
                printerInfo.Black.value = supplyLevel;
                printerInfo.Black.origin = Origin.SetSnmpOrigin(new[] { supplyLevelOid });
            }
            else
            {
                printerInfo.Black.value = (int)Math.Round((double)supplyLevel / supplyCapacity * 100);
                printerInfo.Black.origin = Origin.SetCalcOrigin($"({supplyLevelOid} / {supplyCapacityOid}) * 100");
            }
        }

        private void BuildJsonSuppliesString(AuditInfo printerinfo, JsonSupplyRoot jsonSupplyRoot)
        {
            // With no supplies collected, XmlSupplies keeps its previous value rather than being
            // cleared.
            if (!jsonSupplyRoot.has_supplies) return;
            printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
            if (WithFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                WriteLogWithSerializedJson("Supplies", printerinfo.XmlSupplies);
        }
        private void SetParts(IApi api, AuditInfo printerInfo)
        {
            // The black drum is read only when ColorSupport is "No", which Parse sets before
            // calling here.
            if (printerInfo.ColorSupport.value == "No")
            {
                string oid;
                // GP3300 uses its own private drum OID. Every other family, including one that
                // never matched a prefix, uses the shared OID.
                if (deviceModel == DeviceModels.GP3300Models)
                {
                    oid = "1.3.6.1.4.1.40093.10.1.5.3.1.2";
                }
                else
                {
                    oid = "1.3.6.1.4.1.40093.8.1.4";
                }
                int drumLife = api.GetOidNumber(oid, -1, out SnmpStatus status);
                // A drum life of 0 is accepted; only a missing OID or the -1 default is skipped.
                if (status == SnmpStatus.ExistOid && drumLife > -1)
                {
                    printerInfo.PartDrumBlack.value = drumLife;
                    printerInfo.PartDrumBlack.origin = Origin.SetSnmpOrigin(new[] { oid });
                }
            }
        }
    }
}
