/*
 * Builds an AuditInfo record for one printer vendor over SNMP. IsHandler decides from the vendor
 * string whether this class applies, and Parse then fills identity, capability, alert, meter,
 * supply and parts fields according to the requested Task. Parse runs its steps in a fixed order
 * because later steps read what earlier ones wrote: ColorSupport picks which counter identifiers
 * are read, GetEngineCount must come before the mono/colour splits that subtract from EngineCount,
 * and the toner levels from GetSupply feed the colour recheck. GetSupply, GetSupplyLevelPantum and
 * the cartridge fill methods all write into the jsonSupplyRoot held by the instance, which Parse
 * turns into XmlSupplies. Every read that takes an out status overwrites the shared snmpStatus
 * field, so it only reflects the latest such call.
 */
using System;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Pantum;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// An instance carries its trace settings, log index and supply JSON between calls.
    /// jsonSupplyRoot is created with the instance and is never reassigned anywhere in this class,
    /// so whatever a Parse call leaves in it is still there for the next Parse call on the same
    /// object.
    /// </summary>
    public class Pantum
    {
        /// <summary>
        /// Every log call in this class is guarded by withFullTrace. The same trace object and flag
        /// are also handed to the OM API client and to the supplies parser, whatever the flag's
        /// value.
        /// </summary>
        public AppTrace TTrace;

        public bool withFullTrace;

        /// <summary>
        /// Holds the status of the most recent SNMP read that reports one. Parse resets it to None
        /// before the supply step, and GetSupplyLevelPantum resets it before its own reads so that
        /// its NotResponding checks see only its own calls.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;

        /// <summary>
        /// Tag placed in brackets in every trace line, right after the ipIndex.
        /// </summary>
        private string logManufacturer = "Pantum";

        /// <summary>
        /// Collects cartridge part numbers, serials, capacities and raw toner levels from the
        /// supply helpers and from SuppliesMapper; Parse serialises it only when has_supplies is
        /// set.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Turns the five alert register values read in GetPrinterAlert into the text stored in
        /// printerinfo.Alert.
        /// </summary>
        private PantumErrorConverter pantumErrorConverter = new PantumErrorConverter();

        /// <summary>
        /// Printed first in each trace line; it stays -1 until the caller assigns it.
        /// </summary>
        public int ipIndex = -1;

        /// <summary>
        /// Copy of the Task passed to Parse. It is stored before any other step, so every later
        /// branch tests the current request rather than the one from an earlier call.
        /// </summary>
        private Task task;

        public int Priority => 2500;

        /// <summary>
        /// Upper-cased runtime type name, so a subclass would report its own name rather than this
        /// class's.
        /// </summary>
        public string Name => GetType().Name.ToUpper();

        /// <summary>
        /// Matches when the upper-cased vendor string starts with either the plain vendor prefix or
        /// the upper-cased "MFG:" device-id prefix. obj is not used, and a null vendor throws
        /// because ToUpper is called on it.
        /// </summary>
        public bool IsHandler(string vendor, string obj)
        {
            return vendor.ToUpper().StartsWith("PANTUM") || vendor.ToUpper().StartsWith("MFG:Pantum;".ToUpper());
        }
        
        /// <summary>
        /// Fills printerinfo in place. For Task.Discovery only the static manufacturer fields are
        /// written; other tasks go on through identity and then through each section whose task
        /// guard matches. Meters and Full read counters, Supply and Full read supplies, Alert and
        /// Full read the front panel and alert table, and Parts and Full read drum data.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            if(this.withFullTrace)
                this.TTrace.Log(TTraceLevel.INFO, $"[{this.ipIndex}] - [{this.logManufacturer}] - [{"Parse Start"}]");
               
            
            this.task = itask;
            string manufacturer = "PANTUM";
            // Manufacturer and IdentificationFunction are written with a static origin before the
            // Discovery check, so even a discovery pass records which handler claimed the device.
            printerinfo.PrinterManufacturer.value = "Pantum";
            printerinfo.PrinterManufacturer.origin= Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Pantum";

            // Discovery ends here, before any device-specific SNMP query is sent.
            if (task == Task.Discovery)
            {
                if(this.withFullTrace)
                    this.TTrace.Log(TTraceLevel.INFO, $"[{this.ipIndex}] - [{this.logManufacturer}] - [{"Discovery Parse End"}]");
                return;
            }

            
            
            //
            // Get Printer Model
            //
            string oid_model = "1.3.6.1.4.1.40093.1.1.1.10";
            string defaultValue = "";
            // GetPrinterModel writes the model into printerinfo itself. Every later ModelMatcher
            // test in Parse, GetSupply, DefineDeviceParameters and GetPartsInformation reads that
            // value, so all model-specific branches depend on this read.
            api.GetPrinterModel(oid_model, defaultValue, printerinfo, manufacturer);
            // Abandons the rest of the parse, leaving all later fields untouched, only when both
            // the manufacturer and the model value are empty after the model read.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
                return;
            
            //
            // Get Serial Number
            //
            string oid_serial = "1.3.6.1.4.1.40093.1.1.1.5";
            string defaultvalue = "";
            printerinfo.PrinterSerialNumber =
                api.GetSerialNumber(oid_serial, defaultvalue, manufacturer);
            // An empty serial triggers exactly one more identical request; a second empty answer
            // is kept as it is.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid_serial, defaultvalue, manufacturer);

            string oid_macAddress = "1.3.6.1.4.1.40093.1.1.2.6";
            // The MAC is stored as the raw string GetOid returns, with no reformatting, and its
            // origin names the identifier it was read from.
            printerinfo.MacAddress.value = api.GetOid(oid_macAddress);
            printerinfo.MacAddress.origin = Origin.SetSnmpOrigin(oid_macAddress);

            //
            // Get Printer name
            //
            string oidmopria_name = "1.3.6.1.2.1.1.5.0";
            string oidpantum_name = "1.3.6.1.4.1.40093.1.1.1.10";
            // Two candidate identifiers are passed, the standard system name first and the vendor
            // identifier second, with empty defaults; the choice between them is made inside
            // GetPrinterName.
            printerinfo.PrinterName = api.GetPrinterName(oidmopria_name, oidpantum_name, "", "");

            //
            // Install date
            //
            string oid_FirmwareDate = "";
            api.GetInstallDate(oid_FirmwareDate, printerinfo);

            //
            // Product number
            //
            string oidmopria_ModelNumber = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oidmopria_ModelNumber);

            //
            // Firmware
            //
            string oidpantum_FirmwareVersion = "1.3.6.1.4.1.40093.1.1.1.3";
            printerinfo.FirmwareVersion =
                api.GetFirmwareVersion(oidpantum_FirmwareVersion, "", "", "");

            //
            // Get Printer Location 
            //
            string oidGeneric_Location = "1.3.6.1.2.1.1.6.0";
            string oidManufacturer_Location = "";
            printerinfo.PrinterLocation = api.GetPrinterLocation(oidGeneric_Location, oidManufacturer_Location);
            // A location reported as the literal "unknown" is cleared to an empty string, so later
            // code treats it the same as no value.
            if (printerinfo.PrinterLocation.value == "unknown")
                printerinfo.PrinterLocation.value = String.Empty;

            //
            // get Printer Contact
            //
            if (String.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                string oidGeneric_Contact = "1.3.6.1.2.1.1.4.0";
                string oidManufacturer_Contact = "";
                printerinfo.PrinterContact =
                    api.GetPrinterContact(oidGeneric_Contact, oidManufacturer_Contact);
                if (printerinfo.PrinterContact.value == "unknown")
                    printerinfo.PrinterContact.value = String.Empty;
            }
            
            
            //
            // NetworkSupport
            //
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            // Must run before the LaserSupport step. For the model in its mono-MFP list it sets
            // LaserSupport to Yes, and that makes the empty check below skip the SNMP query.
            DefineDeviceParameters(api, printerinfo);

            //
            // LaserSupport 
            //
            if (String.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                string oidmopria_LaserSupport =  "";
                string oidpantum_LaserSupport = "1.3.6.1.2.1.43.11.1.1.5.1";
                string oidsupply_LaserSupport = "";
                printerinfo.LaserSupport =
                    api.GetLaserSupport(oidmopria_LaserSupport, oidpantum_LaserSupport, oidsupply_LaserSupport,
                        printerinfo);
            }

            
            // Models in this list get DuplexSupport Yes with a static origin; any other model asks
            // GetDuplexSupport instead.
            string[] modelColor = ["M7100DW", "BM5100ADW", "CM1100", "BM5100FDW", "BP5100DW"];
            if (ModelMatcher.ModelStartsWith(printerinfo, modelColor))
            {
                printerinfo.DuplexSupport.value = "Yes";
                printerinfo.DuplexSupport.origin = Origin.SetStaticOrigin();
            }
            else
                //
                // DuplexSupport 
                //
                printerinfo.DuplexSupport = api.GetDuplexSupport();
            
            //
            // Color Support
            //
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                string oidmopria_ColorSupport = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                string oidpantum_ColorSupport = "";
                if (String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    printerinfo.ColorSupport =
                        api.GetColorSupport(oidmopria_ColorSupport, oidpantum_ColorSupport, printerinfo);
            }

            //
            // LargeSupport
            //
            if (task == Task.Meters || task == Task.Full)
            {
                // Only an exactly empty LargeSupport is considered here, so a null value does not
                // pass this test. The two listed models get No with a static origin, and any other
                // model keeps whatever it had before.
                if (printerinfo.LargeSupport.value == String.Empty)
                {
                    string[] modelLarge = ["M7100DW", "BM5100ADW"];
                    if (ModelMatcher.ModelStartsWith(printerinfo, modelLarge))
                    {
                        printerinfo.LargeSupport.value = "No";
                        printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                    }
                }
            }

        
            // Alert and Full tasks read the vendor front-panel state first, then build a JSON
            // string from the alert table with PrintMibAlertParser and store it in JsonAlerts.
            if (task == Task.Alert || task == Task.Full)
            {
                //
                // FrontPanel
                //
                GetFrontPanel(api, printerinfo);

                //
                // Check AlertTable PrintMib
                //
                PrintMibAlertParser printMibAlertParser = new PrintMibAlertParser(api);
                string jsonAlertResult = printMibAlertParser.BuildJsonAlertString(api);
                if(this.withFullTrace)
                    this.TTrace.Log(TTraceLevel.INFO, $"[{this.ipIndex}] - [{this.logManufacturer}] - [{"Json alerts"}] - [{jsonAlertResult}]");
                printerinfo.JsonAlerts = jsonAlertResult;
            }
            
            //
            // Start Utilization
            //
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Maps OM API keys to the counters they feed, and several keys can share one
                // counter: with the multifunction models, for example, all six print size keys
                // target TotalNormal. Only the first model branch that matches fills the map. A
                // model that matches none leaves it empty, and then no client is created.
                Dictionary<string, Info_Int> keyValuePairs = new Dictionary<string, Info_Int>();

                if (ModelMatcher.ModelStartsWith(printerinfo, "CM1100"))
                {
                    keyValuePairs.Add("omTonerRemainBlue", printerinfo.Cyan);
                    keyValuePairs.Add("omTonerRemainRed", printerinfo.Magenta);
                    keyValuePairs.Add("omTonerRemainYellow", printerinfo.Yellow);
                    keyValuePairs.Add("omTonerRemain", printerinfo.Black);
                }
                else if (ModelMatcher.ModelStartsWith(printerinfo, ["BM5100ADW","BM5100FDW","M7100DW"])) 
                {
                    keyValuePairs.Add("copyTotalCnt", printerinfo.TotalCopyMono);
                    keyValuePairs.Add("copyCntA5", printerinfo.NormalCopy);
                    keyValuePairs.Add("copyCntA4", printerinfo.NormalCopy);
                    keyValuePairs.Add("copyCntLegal", printerinfo.NormalCopy);
                    keyValuePairs.Add("copyCntB5", printerinfo.NormalCopy);
                    keyValuePairs.Add("copyCntOther", printerinfo.NormalCopy);
                    keyValuePairs.Add("printAutoDuplex", printerinfo.TotalDuplex);
                    keyValuePairs.Add("printCntA5", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntA4", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntLegal", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntB5", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntB6", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntOther", printerinfo.TotalNormal);
                    
                    keyValuePairs.Add("flatbedCopyNum", printerinfo.TotalScan);
                    keyValuePairs.Add("flatbedHostNum", printerinfo.TotalScan);
                    keyValuePairs.Add("ADFCopyNum", printerinfo.TotalScan);
                    keyValuePairs.Add("ADFHostNum", printerinfo.TotalScan);
                }
                else if (ModelMatcher.ModelStartsWith(printerinfo, ["BP5100DW"])) 
                {
                    keyValuePairs.Add("printAutoDuplex", printerinfo.TotalDuplex);
                    keyValuePairs.Add("printCntA5", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntA4", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntLegal", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntB5", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntB6", printerinfo.TotalNormal);
                    keyValuePairs.Add("printCntOther", printerinfo.TotalNormal);
                }

                if (keyValuePairs.Count > 0)
                {
                    // A new client is created for each Parse call and gets the same trace settings
                    // as this instance.
                    PantumOmApiClient pantumOmApiClient = new PantumOmApiClient(TTrace, withFullTrace);
                    
                    // Runs once the model-specific map is complete. The copy, fax and scan steps
                    // further down query SNMP only when their counter is zero or below, so they
                    // never replace a positive count.
                    pantumOmApiClient.GetDataFromOmApi(api, keyValuePairs);
                }
            }
                
            //
            // Supply
            //
            if (task == Task.Supply || task == Task.Full)
            {
                // Clears the status left by earlier reads before the first supply pass.
                snmpStatus = SnmpStatus.None;
                GetSupply(api, printerinfo);
                
                if (printerinfo.ColorSupport.value == "Yes") // Color printer, need 4 color positive counter
                {
                    // A colour device whose four levels are all 0 or all 100 gets one more full
                    // GetSupply pass; mixed levels such as 100, 80, 100, 100 are kept as they are.
                    // GetSupply writes only the Black level, so the repeat re-reads black and adds
                    // to the same jsonSupplyRoot.
                    if ((printerinfo.Black.value == 0 && printerinfo.Cyan.value == 0 && printerinfo.Magenta.value == 0 && printerinfo.Yellow.value == 0)
                        || (printerinfo.Black.value == 100 && printerinfo.Cyan.value == 100 && printerinfo.Magenta.value == 100 && printerinfo.Yellow.value == 100))
                    {
                        GetSupply(api, printerinfo);
                    }
                }
                else if (printerinfo.Black.value == 0 || printerinfo.Black.value == 100)
                {
                    GetSupply(api, printerinfo);
                }

                // XmlSupplies is rebuilt only when some supply was recorded. When jsonSupplyRoot
                // holds none, any earlier XmlSupplies value is left in place.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if(this.withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                        this.TTrace.Log(TTraceLevel.INFO, $"[{this.ipIndex}] - [{this.logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
                }
            }
            
            //Utilization
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {

                //
                // Check ColorSupport again
                //
                if (task == Task.Supply || task == Task.Full)
                {
                    // Any positive cyan, magenta or yellow level raises a missing or No
                    // ColorSupport to Yes with a calculated origin, while an existing Yes keeps
                    // its origin. It runs before the counter steps, so their identifier choice and
                    // colour branches see the corrected value.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }

                // A positive TotalColor already present does the same. This part also runs for
                // meter tasks, where the supply-based recheck above is skipped.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }
            
            //
            // EngineCount mandatory for count calculation
            //
            GetEngineCount(api, printerinfo);
            
            //
            // Total Black
            //
            if (task == Task.Meters || task == Task.Full)
            {
                // On mono devices this is the same identifier GetEngineCount reads, so TotalMono
                // starts out equal to EngineCount. Colour devices read a separate mono counter
                // instead. A zero result is retried once with the same identifier, and the origin
                // names whichever identifier was chosen.
                string oid_totalmono = "1.3.6.1.4.1.40093.1.1.3.12";
                if (printerinfo.ColorSupport.value == "Yes")
                    oid_totalmono = "1.3.6.1.4.1.40093.1.1.3.13.19";
                
                printerinfo.TotalMono.value = api.GetOidNumber(oid_totalmono, 0, out snmpStatus);
                printerinfo.TotalMono.origin =Origin.SetSnmpOrigin(oid_totalmono);

                if (printerinfo.TotalMono.value == 0)
                    printerinfo.TotalMono.value = api.GetOidNumber(oid_totalmono, 0, out snmpStatus);
            }

            if (task == Task.Meters || task == Task.Full)
            {
                //
                // Total Color if need Color support
                // 
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    string oid_totalcolor = "1.3.6.1.4.1.40093.1.1.3.13.20";
                    printerinfo.TotalColor.value =  api.GetOidNumber(oid_totalcolor, 0, out snmpStatus);
                    printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(oid_totalcolor);

                    if (printerinfo.TotalColor.value == 0)
                        printerinfo.TotalColor.value = api.GetOidNumber(oid_totalcolor, 0, out snmpStatus);


                    // Example of the split: EngineCount 1000 and TotalColor 300 give TotalMono
                    // 700. When TotalColor equals EngineCount, say both are 500, the whole count
                    // is treated as mono, giving TotalMono 500 and TotalColor 0.
                    if (printerinfo.TotalMono.value == 0)
                    {
                        // color device have no mono counter
                        if (printerinfo.TotalColor.value == printerinfo.EngineCount.value) 
                        {
                            printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                            printerinfo.TotalColor.value = 0;
                        }
                        else
                        {
                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }

                    // Also reached after that move, where it gives 500 - 500 = 0 again. With
                    // EngineCount 1000 and an SNMP TotalMono of 700 it yields TotalColor 300.
                    if (printerinfo.TotalColor.value == 0)// last chance
                    {
                        printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                    }
                }
            }
            
            //
            // Total Print Mono
            //
            if (task == Task.Meters || task == Task.Full)
            {
                string oid_totalprintmono = "1.3.6.1.4.1.40093.1.1.3.12";
                string oid_totalprintmono1 = "";
                if (printerinfo.ColorSupport.value == "Yes")
                    oid_totalprintmono = "";

                // The result is the sum of the reads of both identifiers, and the origin lists
                // both of them.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(oid_totalprintmono);
                printerinfo.TotalPrintMono.value += api.GetOidNumber(oid_totalprintmono1);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(oid_totalprintmono, oid_totalprintmono1);
            }


            if (task == Task.Meters || task == Task.Full)
            {
                //
                // Total Print Color if need Color support
                //
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    string oid_totalprintcolor = "";
                    // TotalPrintColor is reset to 0 before the read, so any value set by an
                    // earlier step is replaced.
                    printerinfo.TotalPrintColor.value = 0;
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(oid_totalprintcolor);
                        printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(oid_totalprintcolor);
                    }
                }
            }
            

            //
            // Total Copy Black
            //
            if (task == Task.Meters || task == Task.Full)
            {
                // Copy mono counters are read only when they are not already positive, for example
                // after the OM API step above; the two reads are added together.
                if (printerinfo.TotalCopyMono.value <= 0)
                {
                    string oid_totalcopymono = "";
                    string oid_totalcopymono1 = "";
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_totalcopymono);
                    printerinfo.TotalCopyMono.value += api.GetOidNumber(oid_totalcopymono1);

                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(oid_totalcopymono, oid_totalcopymono1);
                }
            }
            //
            // Total Copy Color if need Color support
            //
            if (task == Task.Meters || task == Task.Full)
            {
                string oid_totalcopycolor = "";
                string oid_totalcopycolor1 = "";
                // Colour copies follow the same rule: two reads summed, and only when the current
                // value is zero or below.
                if (printerinfo.TotalCopyColor.value <= 0)
                {
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(oid_totalcopycolor);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(oid_totalcopycolor1);

                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(oid_totalcopycolor, oid_totalcopycolor1);
                }

                //
                // Total Color if need Color support
                // 
                if (task == Task.Meters || task == Task.Full)
                {
                    // With no colour total yet, a positive print or copy colour count sets
                    // TotalColor to their sum and recomputes TotalMono from EngineCount. For
                    // example, print 120, copy 30 and EngineCount 1000 give TotalColor 150 and
                    // TotalMono 850.
                    if (printerinfo.TotalColor.value == 0)
                    {
                        if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0)
                        {
                            printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                            printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");

                            printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }

                    // Only if TotalMono is still zero at this point does it become TotalPrintMono
                    // plus TotalCopyMono.
                    if (printerinfo.TotalMono.value == 0)
                    {
                        if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                        {
                            printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                            printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                        }
                    }

                    string[] modelNormalAndLarge = ["BM5100ADW","BM5100FDW","M7100DW"];
                    // For the listed models the copy count is added to EngineCount, TotalMono and
                    // TotalNormal, and each origin is extended; EngineCount 2000 with
                    // TotalCopyMono 150 becomes 2150. This comes after every derivation that reads
                    // EngineCount, so those derivations used the value without copies.
                    if (ModelMatcher.ModelStartsWith(printerinfo, modelNormalAndLarge))
                    {
                        printerinfo.EngineCount.value += printerinfo.TotalCopyMono.value;
                        printerinfo.EngineCount.origin=Origin.AddOrigin(printerinfo.EngineCount.origin,"TotalCopyMono");
                        
                        printerinfo.TotalMono.value += printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin=Origin.AddOrigin(printerinfo.TotalMono.origin,"TotalCopyMono");
                        
                        printerinfo.TotalNormal.value += printerinfo.TotalCopyMono.value;
                        printerinfo.TotalNormal.origin =Origin.AddOrigin(printerinfo.TotalNormal.origin,"TotalCopyMono");
                    }
                    
                    //
                    // Total Fax by pcl and manufacturer support
                    //
                    if (printerinfo.TotalFax.value <= 0)
                    {
                        string oid_totalfax = "";
                        printerinfo.TotalFax.value = api.GetOidNumber(oid_totalfax);
                        printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oid_totalfax);
                    }
                    
                    //
                    // Total Scan
                    //
                    if (printerinfo.TotalScan.value <= 0)
                    {
                        string oid_totalscan = "";
                        string oid_totalscan1 = "";
                        string oid_totalscan2 = "";
                        printerinfo.TotalScan.value = api.GetOidNumber(oid_totalscan);
                        printerinfo.TotalScan.value += api.GetOidNumber(oid_totalscan1);
                        printerinfo.TotalScan.value += api.GetOidNumber(oid_totalscan2);

                        printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(oid_totalscan, oid_totalscan1, oid_totalscan2);
                    }
                    
                    //
                    // PrintNormalSimplexMono 
                    //
                    string oid_PrintNormalSimplexMono = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9";
                    string oid_PrintNormalDuplexMono = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3";
                    string oid_PrintNormalSimplexColor = "";
                    string oid_PrintNormalDuplexColor = "";

                    string oid_PrintAll = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1";
                    
                    // PrintNormalSimplexMono receives the sum of the simplex and duplex reads;
                    // PrintNormalDuplexMono itself is not written here.
                    printerinfo.PrintNormalSimplexMono.value = api.GetOidNumber(oid_PrintNormalSimplexMono);
                    printerinfo.PrintNormalSimplexMono.value += api.GetOidNumber(oid_PrintNormalDuplexMono);
                    printerinfo.PrintNormalSimplexMono.origin =
                        Origin.SetSnmpOrigin(oid_PrintNormalSimplexMono, oid_PrintNormalDuplexMono);
                    
                    printerinfo.PrintNormalSimplexColor.value = api.GetOidNumber(oid_PrintNormalSimplexColor);
                    printerinfo.PrintNormalSimplexColor.value += api.GetOidNumber(oid_PrintNormalDuplexColor);
                    printerinfo.PrintNormalSimplexColor.origin =
                        Origin.SetSnmpOrigin(oid_PrintNormalSimplexColor, oid_PrintNormalDuplexColor);
                    
                    // GetNextOidNumber reads the first value after the table prefix, and this is
                    // treated as the overall print count. If it exceeds the normal count, the
                    // difference becomes the large-format count, so 1200 against 1000 gives
                    // PrintLargeSimplexMono 200. An equal or lower value leaves the large count
                    // unchanged.
                    int intPrintAll = api.GetNextOidNumber(oid_PrintAll);
                    if (intPrintAll > printerinfo.PrintNormalSimplexMono.value)
                    {
                        printerinfo.PrintLargeSimplexMono.value =
                            intPrintAll - printerinfo.PrintNormalSimplexMono.value;
                        printerinfo.PrintLargeSimplexMono.origin =
                            Origin.SetCalcOrigin(oid_PrintAll + "-PrintNormalSimplexMono");
                    }

                    // Each of the four print and copy totals that is still 0 is rebuilt as the sum
                    // of its four size and side counters, using whatever those hold at this point.
                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        printerinfo.TotalPrintMono.value = printerinfo.PrintNormalSimplexMono.value +
                                                           printerinfo.PrintNormalDuplexMono.value +
                                                           printerinfo.PrintLargeSimplexMono.value +
                                                           printerinfo.PrintLargeDuplexMono.value;
                        printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin(
                            "PrintNormalSimplexMono+PrintNormalDuplexMono+PrintLargeSimplexMono+PrintLargeDuplexMono");
                    }

                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        printerinfo.TotalPrintColor.value = printerinfo.PrintNormalSimplexColor.value +
                                                            printerinfo.PrintNormalDuplexColor.value +
                                                            printerinfo.PrintLargeSimplexColor.value +
                                                            printerinfo.PrintLargeDuplexColor.value;
                        printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin(
                            "PrintNormalSimplexColor+PrintNormalDuplexColor+PrintLargeSimplexColor+PrintLargeDuplexColor");
                    }


                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = printerinfo.CopyNormalSimplexMono.value +
                                                          printerinfo.CopyNormalDuplexMono.value +
                                                          printerinfo.CopyLargeSimplexMono.value +
                                                          printerinfo.CopyLargeDuplexMono.value;
                        printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin(
                            "CopyNormalSimplexMono+CopyNormalDuplexMono+CopyLargeSimplexMono+CopyLargeDuplexMono");
                    }

                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = printerinfo.CopyNormalSimplexColor.value +
                                                           printerinfo.CopyNormalDuplexColor.value +
                                                           printerinfo.CopyLargeSimplexColor.value +
                                                           printerinfo.CopyLargeDuplexColor.value;
                        printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin(
                            "CopyNormalSimplexColor+CopyNormalDuplexColor+CopyLargeSimplexColor+CopyLargeDuplexColor");
                    }
                }
            }


            if (task == Task.Meters || task == Task.Full)
            {
                //
                // Device type  (Printer or Multifunction)
                // 
                string oidmopria_DeviceType = "1.3.6.1.2.1.25.3.2.1";
                string oidpantum_DeviceType = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                // The device type is only queried while it is still null or empty, using the
                // standard identifier first and the vendor one second.
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                    printerinfo.DeviceType = api.GetDeviceType(oidmopria_DeviceType, oidpantum_DeviceType, printerinfo);
            }
            
            
            if (task == Task.Meters || task == Task.Full)
            {
                // TotalPrint and TotalCopy are computed only when they are zero, so a value set
                // elsewhere is kept. For example, TotalPrintMono 900 and TotalPrintColor 100 give
                // TotalPrint 1000.
                if (printerinfo.TotalPrint.value == 0)
                {
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                }

                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                }
            }

            // Parts are read last, after ColorSupport has its final value, because
            // GetPartsInformation branches on it.
            if (task == Task.Parts || task == Task.Full)
            {
                GetPartsInformation(api, printerinfo);
            }
        }


        /// <summary>
        /// Reads the vendor engine counter and retries once on 0. If both reads give 0, it falls
        /// back to a second identifier, also retried once, and the origin then names that
        /// identifier. A device that answers 0 to all four reads ends with EngineCount 0.
        /// </summary>
        public void GetEngineCount(IApi api, AuditInfo printerinfo)
        {
            string oid_totalengine = "1.3.6.1.4.1.40093.1.1.3.12";
            printerinfo.EngineCount.value = api.GetOidNumber(oid_totalengine, 0, out snmpStatus);
            printerinfo.EngineCount.origin =Origin. SetSnmpOrigin(oid_totalengine);
            
            if (printerinfo.EngineCount.value == 0)
                printerinfo.EngineCount.value =  api.GetOidNumber(oid_totalengine, 0, out snmpStatus);

            if (printerinfo.EngineCount.value == 0)
            {
                //
                // Total Engine 
                // 
                string oid_totalengine1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                printerinfo.EngineCount.value = api.GetOidNumber(oid_totalengine1, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oid_totalengine1);

                if (printerinfo.EngineCount.value == 0)
                    printerinfo.EngineCount.value = api.GetOidNumber(oid_totalengine1, 0, out snmpStatus);
            }
        }
        

        /// <summary>
        /// Get printer supply information
        /// </summary>
        /// <param name="api"></param>
        /// <param name="printerinfo"></param>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            // The black supply identifiers default to standard supply table entries for index 1.
            // The model lists below swap some of them for vendor identifiers, and only the second
            // list also sets colour capacity identifiers.
            string oidmopria_BlackPartNumber =   "1.3.6.1.2.1.43.11.1.1.6.1";
            string oidmopria_BlackSerial =       "";
            string oidmopria_BlackTonerMax =     "1.3.6.1.2.1.43.11.1.1.8.1";
            string oidmopria_BlackTonerLeft =    "1.3.6.1.2.1.43.11.1.1.9.1";
            string oidmopria_BlackColorant =     "1.3.6.1.2.1.43.12.1.1.4.1";
            
            //if jsonparser does not find color capacity then lets fill it manually
            string YellowCapacityOid = "";
            string CyanCapacityOid = "";
            string MagentaCapacityOid = "";

            #region Models With Low Counting and differ Supply Oids

            string[] modelWisePantum = ["M7100DW"];
            // For this model the part number, serial and remaining level come from vendor
            // identifiers, while the maximum stays the standard one.
            if (ModelMatcher.ModelStartsWith(printerinfo, modelWisePantum))
            {
                oidmopria_BlackPartNumber = "1.3.6.1.4.1.40093.10.1.5.2.1.5.4";
                oidmopria_BlackSerial = "1.3.6.1.4.1.40093.10.1.5.2.1.6.4";
                oidmopria_BlackTonerLeft = "1.3.6.1.4.1.40093.1.1.3.13.2"; 
            }
            
            // Tested after the previous list, so its identifiers would win if a model matched
            // both. It reads all black values from vendor counters, clears the serial identifier
            // and supplies capacity identifiers for the three colours.
            if (ModelMatcher.ModelStartsWith(printerinfo, "CM1100"))
            {
                oidmopria_BlackPartNumber = "1.3.6.1.4.1.40093.1.1.3.13.5";
                oidmopria_BlackTonerMax = "1.3.6.1.4.1.40093.1.1.3.13.10";
                oidmopria_BlackSerial = "";
                oidmopria_BlackTonerLeft = "1.3.6.1.4.1.40093.1.1.3.13.2";
                
                YellowCapacityOid = "1.3.6.1.4.1.40093.1.1.3.13.11";
                CyanCapacityOid = "1.3.6.1.4.1.40093.1.1.3.13.12";
                MagentaCapacityOid = "1.3.6.1.4.1.40093.1.1.3.13.13";
                
            }
            #endregion

            // Black cartridge data is gathered only when SupplyPart.BlackCheck accepts the
            // colorant string. Otherwise Black keeps its previous value and no black entries are
            // added to the JSON.
            string blackColorant = api.GetOid(oidmopria_BlackColorant);
            if (Functions.SupplyPart.BlackCheck(blackColorant))
            {
                FillBlackCartridgeJson(api, oidmopria_BlackPartNumber, oidmopria_BlackSerial, oidmopria_BlackTonerMax);
                printerinfo.Black.value =
                    GetSupplyLevelPantum(api, oidmopria_BlackTonerMax, oidmopria_BlackTonerLeft,
                        printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
                // The origin is set only when the level is zero or more; a negative result leaves
                // the earlier origin in place.
                if (printerinfo.Black.value >= 0)
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(oidmopria_BlackTonerLeft + "/" + oidmopria_BlackTonerMax);
            }

            // Colour capacities are read only for models that filled in an identifier above; an
            // empty string skips the read.
            if (YellowCapacityOid != "")
                FillColorCartridgeJson(api, "yellow", YellowCapacityOid);

            if (CyanCapacityOid != "")
                FillColorCartridgeJson(api, "cyan", CyanCapacityOid);

            if (MagentaCapacityOid != "")
                FillColorCartridgeJson(api, "magenta", MagentaCapacityOid);

            // Regardless of the black branch, the parser matches entries from the three supply
            // table prefixes by keyword, and the mapper merges them into jsonSupplyRoot, so a
            // repeated GetSupply call maps them again.
            SuppliesParser suppliesParser = new SuppliesParser(TTrace,api);
            
            List<SupplyItem> suppliesItems = suppliesParser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9", null, null, null, null, null, null, null, null);

            SuppliesMapper supplyMapper = new SuppliesMapper();
            
            supplyMapper.MapToJsonSupply(suppliesItems, jsonSupplyRoot);
        }

        /// <summary>
        /// Define printer defice type 
        /// </summary> 
        /// <param name="api"></param>
        /// <param name="printerinfo"></param>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            // A model in this list is declared an MFP with two DefinePrinter flags and also gets
            // LaserSupport Yes with a static origin; Parse relies on that to skip the LaserSupport
            // query.
            string[] modelMonoMfp = ["CM1100"];
            if (ModelMatcher.ModelStartsWith(printerinfo, modelMonoMfp))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                printerinfo.LaserSupport.value = "Yes";
                printerinfo.LaserSupport.origin = Origin.SetStaticOrigin();
            }

            // The lists are checked independently, so a model that appears in several of them gets
            // several DefinePrinter calls, each applied after the previous one.
            string[] modelMonoLaser = ["M7100DW", "BM5100ADW", "BM5100FDW"];
            if (ModelMatcher.ModelStartsWith(printerinfo, modelMonoLaser))
                api.DefinePrinter(printerinfo, "Mfp", "No");

            // DefinePrinter has no fax or scanner trait, so for these lists it changes nothing.
            string[] modelHasFax = ["M7100DW", "BM5100ADW", "BM5100FDW", "BP5100DW"];
            if (ModelMatcher.ModelStartsWith(printerinfo, modelHasFax))
                api.DefinePrinter(printerinfo);
            
            string[] modelHasScanner = ["M7100DW", "BM5100ADW", "BM5100FDW", "BP5100DW"];
            if (ModelMatcher.ModelStartsWith(printerinfo, modelHasScanner))
                api.DefinePrinter(printerinfo);
        }
        
        /// <summary>
        /// Returns supply values for pantum printers
        /// </summary>
        private int GetSupplyLevelPantum(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {

            snmpStatus = SnmpStatus.None;
            int percent_left = defaultValue;

            int max_value = 0;
            int cur_value = 0;

            max_value = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (max_value == defaultValue)
                max_value = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (snmpStatus == SnmpStatus.NotResponding)
                return percent_left;

            if (max_value > 0)
            {
                cur_value = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (cur_value == defaultValue)
                    cur_value = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (snmpStatus == SnmpStatus.NotResponding)
                    return percent_left;

                percent_left = (100 * cur_value) / max_value;
                if (percent_left < 0 || cur_value < 0)
                    percent_left = defaultValue;
                else
                {
                    // Raw values are recorded in the JSON only when the maximum is above 100, so a
                    // maximum of 100 or less returns a percent but stores nothing. tonerType must
                    // be one of the four lower-case names, and any other name records nothing.
                    if (max_value > 100)
                    {
                        if( tonerType == "black")
                            jsonSupplyRoot.SetBlackTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                        if( tonerType == "cyan")
                            jsonSupplyRoot.SetCyanTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                        if( tonerType == "magenta")
                            jsonSupplyRoot.SetMagentaTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                        if( tonerType == "yellow")
                            jsonSupplyRoot.SetYellowTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                    }
                }
                // A result of exactly 100 triggers a full re-read of both values. In this second
                // pass a non-positive maximum yields defaultValue, and unlike the first pass it
                // does not return early on NotResponding.
                if (percent_left == 100) // second attempt
                {
                    max_value = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (max_value == defaultValue)
                        max_value = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (max_value > 0)
                    {
                        cur_value = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (cur_value == defaultValue)
                            cur_value = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        percent_left = (100 * cur_value) / max_value;
                        if (percent_left < 0 || cur_value < 0)
                            percent_left = defaultValue;
                        else
                        {
                            if (max_value > 100)
                            {
                                if( tonerType == "black")
                                    jsonSupplyRoot.SetBlackTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                                if( tonerType == "cyan")
                                    jsonSupplyRoot.SetCyanTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                                if( tonerType == "magenta")
                                    jsonSupplyRoot.SetMagentaTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                                if( tonerType == "yellow")
                                    jsonSupplyRoot.SetYellowTonelLevel(max_value.ToString(), cur_value.ToString(), percent_left.ToString());
                            }
                        }
                    }
                    else percent_left = defaultValue;
                }
            }
            return percent_left;
        }
        
        /// <summary>
        /// Part number and serial are always read with "" as the default and stored, even when the
        /// serial identifier is empty. Capacity is read only when an identifier is given, and
        /// GetSupply always passes the maximum-level identifier here.
        /// </summary>
        public void FillBlackCartridgeJson(IApi api, string partNumberOid, string serialOid,string capacityOid = "")
        {
            string part_number = api.GetOid(partNumberOid,"", out snmpStatus);
            string serial = api.GetOid(serialOid,"", out snmpStatus);
            
            jsonSupplyRoot.SetBlackPartNumber(part_number);
            jsonSupplyRoot.SetBlackSerial(serial);
            
            if (capacityOid != "")
            {
                string capacity = api.GetOid(capacityOid,"", out snmpStatus);
                jsonSupplyRoot.SetBlackCapacity(capacity);
            }
        }
        
        /// <summary>
        /// Only yellow, cyan and magenta are recognised; any other colour name still reads the
        /// identifier but stores nothing.
        /// </summary>
        public void FillColorCartridgeJson(IApi api, string color, string capacityOid)
        {
            string supplyCapacity = api.GetOid(capacityOid, "", out snmpStatus);
            switch (color)
            {
                case "yellow":
                    jsonSupplyRoot.SetYellowCapacity(supplyCapacity);
                    break;
                case "cyan":
                    jsonSupplyRoot.SetCyanCapacity(supplyCapacity);
                    break;
                case "magenta":
                    jsonSupplyRoot.SetMagentaCapacity(supplyCapacity);
                    break;
            }
        }
        //
        // Get Parts Drum Black
        // 
        public void GetPartsInformation(IApi api, AuditInfo printerinfo)
        {
            if (printerinfo.ColorSupport.value == "No")
            {
                string oid_DrumLife = string.Empty;

                #region Models that has seperate OIDS

                string[] modelDrumLife = ["M7100DW"];
                if (ModelMatcher.ModelStartsWith(printerinfo, modelDrumLife))
                    oid_DrumLife = "1.3.6.1.4.1.40093.10.1.5.3.1.2";
                
                
                string[] modelLikeBP5100DW = ["BM5100ADW", "BM5100FDW","BP5100DW"];
                if (ModelMatcher.ModelStartsWith(printerinfo, modelLikeBP5100DW))
                    oid_DrumLife = "1.3.6.1.4.1.40093.8.1.4";

                #endregion
                
                int default_Value = -1;
                Info_Int info_Int = new Info_Int(default_Value);

                info_Int.value = api.GetOidNumber(oid_DrumLife, default_Value, out snmpStatus);
                info_Int.origin = Origin.SetSnmpOrigin(oid_DrumLife);
                
                printerinfo.PartDrumBlack = info_Int;
                return;
            }

            // The same vendor identifier is passed for all three arguments.
            api.GetPartsInformation(printerinfo, "1.3.6.1.4.1.40093.10.1.5.3.1.2", "1.3.6.1.4.1.40093.10.1.5.3.1.2", "1.3.6.1.4.1.40093.10.1.5.3.1.2");
            //
            // Get Parts Drum Color
            //
            if (printerinfo.ColorSupport.value == "Yes")
            {
                string oid_DrumWastColor = "1.3.6.1.4.1.40093.1.1.3.13.14";
                // The colour waste reading is stored in the PartWastBlack field.
                printerinfo.PartWastBlack.value = api.GetOidNumber(oid_DrumWastColor);
                printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(oid_DrumWastColor);
            }

        }

        
        // Get Front panel 
        public void GetFrontPanel(IApi api, AuditInfo printerinfo)
        {
            string frontPanel_oid = "1.3.6.1.4.1.40093.1.1.3.9";
            int intframepanel = api.GetOidNumber(frontPanel_oid);
            printerinfo.FrontPanel.origin =Origin.SetSnmpOrigin(frontPanel_oid);
            printerinfo.Alert.value = string.Empty;
            
        
            #region mapping states 

            switch (intframepanel)
            {
                case 0:
                    printerinfo.FrontPanel.value = "Initialization";
                    break;
                case 1:
                    printerinfo.FrontPanel.value = "Sleep";
                    break;
                case 2:
                    printerinfo.FrontPanel.value = "Preheat";
                    break;
                case 3:
                    printerinfo.FrontPanel.value = "Standby";
                    break;
                case 4:
                    printerinfo.FrontPanel.value = "In print";
                    break;
                case 5:
                    printerinfo.FrontPanel.value = "Error";
                    printerinfo.Alert.value = GetPrinterAlert(api, printerinfo);
                    break;
                case 6:
                    printerinfo.FrontPanel.value = "Cancel the job";
                    break;
                case 7:
                    printerinfo.FrontPanel.value = "Processing";
                    break;
                default:
                    printerinfo.FrontPanel.value = String.Empty;
                    break;
            }

            #endregion
        }

        /// <summary>
        /// Reads five vendor status registers, each with a default of 0 and each overwriting
        /// snmpStatus, and passes them to the converter in the order card, warning, error, system,
        /// supply. Within this class it is called only for front-panel state 5.
        /// </summary>
        public string GetPrinterAlert(IApi api, AuditInfo printerinfo)
        {
            string warning_oid = "1.3.6.1.4.1.40093.1.1.3.15.4";
            string error_oid = "1.3.6.1.4.1.40093.1.1.3.15.5";
            string card_oid = "1.3.6.1.4.1.40093.1.1.3.15.8";
            string system_oid = "1.3.6.1.4.1.40093.1.1.3.15.3";
            string supply_oid = "1.3.6.1.4.1.40093.1.1.3.15.1";
            
            int card =  api.GetOidNumber(card_oid, 0, out snmpStatus); 
            int warning = api.GetOidNumber(warning_oid, 0, out snmpStatus);
            int error = api.GetOidNumber(error_oid, 0, out snmpStatus);
            int system = api.GetOidNumber(system_oid, 0, out snmpStatus);
            int supply =  api.GetOidNumber(supply_oid, 0, out snmpStatus);
            
            return pantumErrorConverter.ConvertError(card, warning, error, system, supply);
        }
    }
}
