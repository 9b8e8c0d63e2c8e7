/*
 * Reads identity, firmware, meter, supply-level and alert data from Xerox and Fuji Xerox devices,
 * mostly over SNMP with two HTTP page scrapes, and writes the results into the AuditInfo passed to
 * Parse. Parse runs its sections in a fixed order because later sections read what earlier ones
 * stored, and the Task value decides which sections run. GetSupply, GetSupplyLevelXerox and
 * GetSupplyInformation fill the colour levels and feed the jsonSupplyRoot field, which Parse
 * serialises into XmlSupplies at the end. The fields snmpStatus and jsonSupplyRoot are state
 * shared between these methods, and withFullTrace gates every trace line and HTML dump.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Xerox;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;

/*
 * 
 * PRIORITY = 2100
 * ISHANDLER
 * PARSE
 * NAME
 * 
 */

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Holds per-device handler state. TTrace is dereferenced by each log call, so it has to be set
    /// before Parse whenever withFullTrace is true. jsonSupplyRoot is created once with the
    /// instance and no method here resets it, so supply entries stored during one Parse call are
    /// still in the object if the same instance parses again.
    /// </summary>
    public class Xerox
    {
        /// <summary>
        /// Folder for the raw HTML dumps written by GetXerox and TryGetFujiXeroxFrontPanelStatus.
        /// It is the directory of the running assembly with any trailing backslash trimmed, then
        /// \Traces, so a directory that ends in a backslash does not produce a doubled separator.
        /// Files are written there only when withFullTrace is true.
        /// </summary>
        private string pathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        /// <summary>
        /// Device index printed as the first bracketed value of each trace line; it stays -1 until
        /// set and is used for nothing else in this class.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Receives the status out-parameter of GetOidNumber. Only GetSupplyLevelXerox inspects it,
        /// returning early on NotResponding; Parse and GetSupplyLevelXerox reset it to None before
        /// their reads.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        public AppTrace TTrace;
        /// <summary>
        /// Master switch for tracing: while false, no TTrace call is made and no HTML dump file is
        /// written.
        /// </summary>
        public bool withFullTrace = false;
        /// <summary>
        /// Label printed second in each trace line so lines from this handler can be told apart
        /// from other handlers.
        /// </summary>
        private string logManufacturer = "Xerox";
        /// <summary>
        /// Collects per-colour capacity, level and percentage text, part numbers and install dates
        /// during the supply reads; Parse turns it into printerinfo.XmlSupplies only for Supply or
        /// Full tasks and only when has_supplies is set.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Fixed value 2100, the same number written in the header block above the namespace.
        /// </summary>
        public int Priority
        {
            get { return 2100; }
        }

        public string Name
        {
            // Upper-cased runtime type name, so this class reports XEROX; a subclass would report
            // its own name instead.
            get { return GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// Is the handler for this brand?
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            // Claims the device when the vendor text starts with XEROX or FUJI in any letter case,
            // or when obj starts with the 1.3.6.1.4.1.253. prefix whatever the vendor says. For
            // example a vendor of 'Fuji Xerox DocuPrint' matches through the FUJI test. The obj
            // test is plain text matching, and the trailing dot in the prefix keeps an OID such as
            // 1.3.6.1.4.1.2530 from matching.
            return Vendor.ToUpper().StartsWith(("XEROX")) == true || Vendor.ToUpper().StartsWith("FUJI") == true || obj.StartsWith("1.3.6.1.4.1.253.");
        }

        /// <summary>
        /// Fills printerinfo section by section: manufacturer, model, serial, MAC, name, install
        /// date, part number, firmware, location, contact, device flags, laser, duplex and
        /// calculation method, then colour, alerts, supplies and meters as the task allows.
        /// Discovery stops after the manufacturer; Color runs for Meters, Supply and Full; alerts
        /// for Alert and Full; supplies for Supply and Full; meter totals for Meters and Full;
        /// parts for Parts and Full. The SNMP label walk and the EngineCount read run for every
        /// task past Discovery, Alert and Parts included, and an empty manufacturer and model ends
        /// the call early.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));

            //============================================
            //Initial parameters
            Task task = itask;
            // Scratch number for single extra counters that are only added into a total after a
            // check, such as the second colour print counter or the fax simplex and duplex counts.
            int x;
            // Fiery variant taken from the vendor text: 0 none, 1 SW1.1, 2 SW2.0, 3 SW1.0, 4
            // SW1.2_SP2. A non-zero mode writes a fixed firmware string, and that non-empty value
            // keeps the SNMP firmware search further down from running.
            int mode = 0;
            // Brand text handed to GetPrinterModel and GetSerialNumber; it is switched to FUJI
            // XEROX when the vendor starts with FUJI.
            string brand = "XEROX";
            //
            string oid = "";
            string oid_name = "";
            string oid_value = "";
            //============================================

            //============================================
            printerinfo.PrinterManufacturer.value = "Xerox";
            // Values stored here are usually paired with an Origin: SetStaticOrigin for values
            // chosen in code, SetSnmpOrigin with the OID read, SetCalcOrigin with the formula text
            // and SetHtmlOrigin with the page path.
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Xerox";
            //============================================

            //============================================
            if (task == Task.Discovery == true)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End"));

                // Discovery ends here with only the manufacturer and IdentificationFunction set;
                // this class makes no SNMP or HTTP read for that task.
                return;
            }
            //============================================

            //**************************************************************************
            if (vendor.ToUpper().Contains("FIERY"))
            {
                // The tags are tested in this order and the first hit wins, so a vendor text
                // carrying several tags gets the lowest mode number; for example '... Fiery ...
                // SW2.0' sets mode 2, which later yields the firmware text FIERY SW2.0.
                if (vendor.ToUpper().Contains("SW1.1"))
                    mode = 1;
                else if (vendor.ToUpper().Contains("SW2.0"))
                    mode = 2;
                else if (vendor.ToUpper().Contains("SW1.0"))
                    mode = 3;
                else if (vendor.ToUpper().Contains("SW1.2_SP2"))
                    mode = 4;
            }
            //**************************************************************************

            //**************************************************************************
            if (vendor.ToUpper().StartsWith("FUJI"))
            {
                // Fuji devices get their own brand text and manufacturer value. Because the
                // manufacturer then reads Fuji Xerox, the calculation-method section later in
                // Parse, which compares it with XEROX, does not apply to them.
                brand = "FUJI XEROX";
                printerinfo.PrinterManufacturer.value = "Fuji Xerox";
                printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            }

            //**************************************************************************

            //============================================
            //Model
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model"));

            // Default model lookup pair for GetPrinterModel; the Fuji branch may replace oid alone
            // or both values.
            oid = "1.3.6.1.2.1.25.3.2.1.3.1";
            oid_value = "1.3.6.1.4.1.128.2.1.3.1.2.0";
            if (vendor.ToUpper().StartsWith("FUJI"))
            {
                //*******************************************
                //GetPrinterModel : 1.3.6.1.4.1.297.1.1.3.1.2
                //*******************************************
                if (obj.StartsWith("1.3.6.1.4.1.297.") && api.ExistOid("1.3.6.1.4.1.297.1.1.3.1.2.0"))
                {
                    // Used only when obj lies under the 1.3.6.1.4.1.297. prefix and ExistOid
                    // reports this instance.
                    oid = "1.3.6.1.4.1.297.1.1.3.1.2.0";
                }
                //*******************************************
                //Office Printers
                //*******************************************
                if (obj.StartsWith("1.3.6.1.4.1.297.") && api.ExistExactOid("1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1"))
                {
                    // This test runs after the previous one, so when both hold this pair wins: oid
                    // becomes the .2.1 instance next to the checked .3.1 instance, and the checked
                    // instance itself becomes oid_value.
                    oid = "1.3.6.1.4.1.2699.1.2.1.2.1.1.2.1";
                    oid_value = "1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1";
                }
            }
            // GetPrinterModel writes its result into printerinfo.PrinterModel, which every later
            // model test in this class reads.
            api.GetPrinterModel(oid, oid_value, printerinfo, brand);
            //**************************************************************************
            if (printerinfo.PrinterModel.value.StartsWith("R)") == true)
            {
                // Removes a leading 'R)' and the spaces around it, e.g. 'R) WorkCentre 5855'
                // becomes 'WorkCentre 5855', so the StartsWith model lists below can match it.
                printerinfo.PrinterModel.value = printerinfo.PrinterModel.value.Remove(0, 2).Trim();
            }

            //**************************************************************************
            if (printerinfo.PrinterManufacturer.value.Length == 0 &&
                printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));

                // With neither manufacturer nor model the device is left unidentified and nothing
                // more is read, not even meters or supplies.
                return;
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
            //============================================

            //============================================
            //Serial
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));

            // Serial lookup pair: the private OID first and oid_value as the second candidate,
            // both handed to GetSerialNumber along with brand.
            oid = "1.3.6.1.4.1.253.8.53.3.2.1.3.1";
            oid_value = "1.3.6.1.2.1.43.5.1.1.17.1";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid, oid_value, brand);
            //===================================
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oid, oid_value, brand);

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
            //============================================

            //============================================
            //MacAddress
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress"));

            string[] modelToMatch = new string[] { "C315 Color MFP" };
            // Only models starting with 'C315 Color MFP' pass true and the device IP to
            // GetMacAddress; every other model passes false and null.
            if (ModelMatcher.ModelStartsWith(printerinfo, modelToMatch))
            {
                printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            }
            else
            {
                printerinfo.MacAddress = api.GetMacAddress(false, null);
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
            //============================================

            //============================================
            //PrinterName
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));

            // Name lookup defaults: a private OID with oid_value as the second candidate. The
            // model checks below run in sequence, so a later match overrides an earlier one.
            oid = "1.3.6.1.4.1.253.8.53.3.2.1.2.1";
            oid_value = "1.3.6.1.2.1.1.5.0";
            if (printerinfo.PrinterModel.value.ToUpper().Contains("WORKCENTRE"))
            {
                // A WorkCentre containing 7530 gets an empty primary OID, leaving oid_value as the
                // only non-empty candidate; 7545, 7845 and 7855 get a different private OID
                // instead.
                if (printerinfo.PrinterModel.value.ToUpper().Contains("7530"))
                    oid = "";

                if (ModelMatcher.ModelContains(printerinfo, new string[] { "7545", "7845", "7855" }))
                    oid = "1.3.6.1.4.1.253.8.64.4.2.1.7.7.22410000";
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AltaLink".ToUpper()))
            {
                // AltaLink models containing C8055 get an empty primary OID, and those containing
                // B8055 get their own private OID.
                if (printerinfo.PrinterModel.value.ToUpper().Contains("C8055"))
                    oid = "";

                if (ModelMatcher.ModelContains(printerinfo, new string[] { "B8055" }))
                    oid = "1.3.6.1.4.1.253.8.64.4.2.1.7.7.80620000";
            }
            if (ModelMatcher.ModelStartsWith(printerinfo, "VERSALINK"))
            {
                // VersaLink C605 clears the primary OID; B400, C405 and C505 get a private OID and
                // an empty oid_value, so no second candidate is left for them.
                if (ModelMatcher.ModelContains(printerinfo, "C605"))
                    oid = "";

                if (ModelMatcher.ModelContains(printerinfo, new string[] { "B400", "C405", "C505" }))
                {
                    oid = "1.3.6.1.4.1.253.8.64.4.2.1.7.10.22410000";
                    oid_value = "";
                }
            }
            // Any model starting with one of these names ends up with 1.3.6.1.2.1.43.5.1.1.16.1 as
            // primary OID whatever the checks above chose, because this assignment comes last;
            // oid_value is left as set above.
            var modelsToMatch = new string[] {
                "AltaLink C8045",
                "AltaLink C8130",
                "AltaLink C8135",
                "AltaLink C8145",
                "AltaLink C8155",
                "AltaLink C8170",
                //
                "Phaser 3330",
                //
                "Versant 80 Press with EFI Fiery",
                //
                "WorkCentre 3335",
                "WorkCentre 3655X",
                "VersaLink C415",
                "WorkCentre 5855",
                "WorkCentre 5955"
            };
            if (ModelMatcher.ModelStartsWith(printerinfo, modelsToMatch))
                oid = "1.3.6.1.2.1.43.5.1.1.16.1";

            printerinfo.PrinterName = api.GetPrinterName(oid, oid_value, "", "");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
            //============================================

            //============================================
            //InstallDate
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));

            oid = "1.3.6.1.4.1.253.8.53.3.2.1.8.1";
            // GetInstallDate writes into printerinfo itself; only this one private OID is
            // supplied.
            api.GetInstallDate(oid, printerinfo);

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
            //============================================

            //============================================
            //PartNumber
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));

            oid = "";
            // An empty OID is passed, so no model-specific part-number OID is supplied for these
            // devices and GetPrinterModelNumber works from that.
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oid);

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
            //============================================

            //============================================
            //Firmware
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));

            // Firmware lookups: oid and oid_name are only used by the last fallback call in this
            // section, while oid_value is a prefix ending in a dot to which the loop appends 1
            // through 5.
            oid = "1.3.6.1.2.1.25.6.3.1.2.4";
            oid_name = "1.3.6.1.2.1.25.3.2.1.3.1";
            oid_value = "1.3.6.1.2.1.25.6.3.1.2.";
            //
            Info_String prep_oid_value = new Info_String();
            //
            switch (mode)
            {
                // A Fiery mode writes a fixed firmware text first; that non-empty value makes the
                // whole SNMP search further down be skipped.
                case 1:
                    printerinfo.FirmwareVersion.value = "FIERY SW1.1";
                    printerinfo.FirmwareVersion.origin = Origin.SetStaticOrigin();
                    break;
                case 2:
                    printerinfo.FirmwareVersion.value = "FIERY SW2.0";
                    printerinfo.FirmwareVersion.origin = Origin.SetStaticOrigin();
                    break;
                case 3:
                    printerinfo.FirmwareVersion.value = "FIERY SW1.0";
                    printerinfo.FirmwareVersion.origin = Origin.SetStaticOrigin();
                    break;
                case 4:
                    printerinfo.FirmwareVersion.value = "FIERY SW1.2 SP2";
                    printerinfo.FirmwareVersion.origin = Origin.SetStaticOrigin();
                    break;
            }
            //========================
            //PrimeLink
            //========================
            if (printerinfo.PrinterModel.value.ToUpper().Contains("PrimeLink".ToUpper()))
            {
                // PrimeLink models take firmware from the 1.3.6.1.2.1.1.1.0 text: whatever follows
                // the first 'System' in any case, up to the next comma. Without a comma after it
                // nothing is stored and the generic search below runs instead.
                prep_oid_value = api.GetFirmwareVersion("1.3.6.1.2.1.1.1.0", "", "", "");
                if (prep_oid_value.value.ToUpper().Contains("System".ToUpper()))
                {
                    // IndexOf ignores case and 6 is the length of 'System', so the cut starts
                    // right after the word; e.g. '... System 2.1.0, Build 7' leaves ' 2.1.0, Build
                    // 7', and the comma cut below gives ' 2.1.0'.
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("System", StringComparison.OrdinalIgnoreCase) + 6);
                    if (prep_oid_value.value.Contains(","))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                        printerinfo.FirmwareVersion.value = prep_oid_value.value;
                        printerinfo.FirmwareVersion.origin = Origin.SetSnmpOrigin("1.3.6.1.2.1.1.1.0");
                    }
                }
            }
            //========================
            if (string.IsNullOrEmpty(printerinfo.FirmwareVersion.value))
            {
                // Reads the entries at oid_value plus 1 to 5 and stops at the first whose text
                // contains 'Xerox System Software' or 'Operating System Firmware' in any case.
                // Each non-matching entry is blanked before the next round, so when none of the
                // five matches the loop ends with an empty value and the fallbacks below take
                // over.
                for (var i = 1; i < 6; i++)
                {
                    prep_oid_value = api.GetFirmwareVersion(oid_value + i.ToString(), "", "", "");
                    if (prep_oid_value.value.ToUpper().Contains("Xerox System Software".ToUpper()) == true ||
                        prep_oid_value.value.ToUpper().Contains("Operating System Firmware".ToUpper()) == true)
                        break;

                    prep_oid_value.value = "";
                    prep_oid_value.origin = Origin.ResetOrigine();
                }

                //========================
                if (prep_oid_value.value == "")
                {
                    // Second fallback: read the 1.3.6.1.2.1.1.1.0 text and cut it three times in
                    // turn, after 'System Software', after 'System', then after 'version'. Each
                    // cut works on what the previous one left, and ok records whether any cut
                    // ended at a comma with text remaining.
                    bool ok = false;
                    //
                    prep_oid_value = api.GetFirmwareVersion("1.3.6.1.2.1.1.1.0", "", "", "");

                    //*************************************
                    if (prep_oid_value.value.ToUpper().Contains("System Software".ToUpper()))
                    {
                        // 15 is the length of 'System Software'. Example: 'Xerox WorkCentre,
                        // System Software 1.2.3, Net 4.5' becomes ' 1.2.3, Net 4.5', then ' 1.2.3'
                        // at the comma, then '1.2.3' after removing 'Version' and trimming;
                        // neither later test finds its word in '1.2.3', so that result stands.
                        prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("System Software", StringComparison.OrdinalIgnoreCase) + 15);
                        if (prep_oid_value.value.Contains(","))
                        {
                            prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                            prep_oid_value.value = prep_oid_value.value.Replace("Version", "");
                            prep_oid_value.value = prep_oid_value.value.Trim();
                            if (prep_oid_value.value.Length > 0)
                                ok = true;
                        }
                    }

                    // Applies when only 'System' appears, or when the text left by the first cut
                    // still contains it; 6 skips the word itself.
                    if (prep_oid_value.value.ToUpper().Contains("System".ToUpper()))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("System", StringComparison.OrdinalIgnoreCase) + 6);
                        if (prep_oid_value.value.Contains(","))
                        {
                            prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                            prep_oid_value.value = prep_oid_value.value.Replace("Version", "");
                            prep_oid_value.value = prep_oid_value.value.Trim();
                            if (prep_oid_value.value.Length > 0)
                                ok = true;
                        }
                    }

                    // Last cut after 'version' in any case, 7 being its length; e.g. 'Controller
                    // version 3.0, ROM 1' becomes ' 3.0' at the comma and '3.0' after trimming.
                    if (prep_oid_value.value.ToUpper().Contains("version".ToUpper()))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("version", StringComparison.OrdinalIgnoreCase) + 7);
                        if (prep_oid_value.value.Contains(","))
                        {
                            prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                            prep_oid_value.value = prep_oid_value.value.Trim();
                            if (prep_oid_value.value.Length > 0)
                                ok = true;
                        }
                    }
                    //*************************************
                    if (ok == false)
                    {
                        // No cut succeeded, so the scratch value and any firmware already on
                        // printerinfo are both cleared, which sends the code into the
                        // model-specific fallback below.
                        prep_oid_value.value = "";
                        prep_oid_value.origin = Origin.ResetOrigine();
                        printerinfo.FirmwareVersion.value = "";
                        printerinfo.FirmwareVersion.origin = Origin.ResetOrigine();
                    }
                }
                //========================
                if (prep_oid_value.value == "")
                {
                    // Model-specific last resort once every text search failed: WorkCentre models
                    // choose one of three OIDs by name and clear oid_name; all other models keep
                    // the defaults set at the start of the section unless the list below matches.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WORKCENTRE"))
                    {
                        if (printerinfo.PrinterModel.value.ToUpper().Contains("PRO"))
                        {
                            oid = "1.3.6.1.2.1.25.6.3.1.2.2";
                            oid_name = "";
                        }
                        else if (printerinfo.PrinterModel.value.ToUpper().Contains("PRINTER") ||
                                 printerinfo.PrinterModel.value.ToUpper().Contains("3210") ||
                                 printerinfo.PrinterModel.value.ToUpper().Contains("3220") ||
                                 printerinfo.PrinterModel.value.ToUpper().Contains("3225") ||
                                 printerinfo.PrinterModel.value.ToUpper().Contains("3315") ||
                                 printerinfo.PrinterModel.value.ToUpper().Contains("3325") ||
                                 printerinfo.PrinterModel.value.ToUpper().Contains("3550") ||
                                 printerinfo.PrinterModel.value.ToUpper().Contains("4150"))
                        {
                            // WorkCentre names containing PRINTER or one of the listed numbers use
                            // this private OID; WorkCentre models matching neither branch above
                            // use the .3.10 OID in the else branch.
                            oid = "1.3.6.1.4.1.236.11.5.1.1.1.2.0";
                            oid_name = "";
                        }
                        else
                        {
                            oid = "1.3.6.1.2.1.25.3.2.1.3.10";
                            oid_name = "";
                        }
                    }
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] {
                        "Phaser 3250",
                        "Phaser 3300MFP",
                        "Phaser 3330",
                        "WorkCentre 3325",
                        "WorkCentre 3335"
                    }))
                    {
                        // These Phaser and WorkCentre models read the 1.3.6.1.2.1.1.1.0 text
                        // instead. The check runs after the WorkCentre block, so WorkCentre 3325
                        // and 3335 end up here even though that block matched them first.
                        oid = "1.3.6.1.2.1.1.1.0";
                        oid_name = "";
                    }

                    // oid is the primary OID and oid_name the extra name OID, both from the
                    // defaults or the overrides above; the returned text is trimmed further by the
                    // model-specific cuts below.
                    prep_oid_value = api.GetFirmwareVersion(oid, "", oid_name, "");

                    //========================
                }
                else
                {
                    // A text found by the search above is reduced by removing these words,
                    // case-sensitively; e.g. 'Xerox System Software 1.2.3' turns into '   1.2.3',
                    // and the space removal at the end of the section then gives '1.2.3'.
                    prep_oid_value.value = prep_oid_value.value.Replace("Xerox", "");
                    prep_oid_value.value = prep_oid_value.value.Replace("WorkCentre", "");
                    prep_oid_value.value = prep_oid_value.value.Replace("Operating", "");
                    prep_oid_value.value = prep_oid_value.value.Replace("System", "");
                    prep_oid_value.value = prep_oid_value.value.Replace("Software", "");
                    prep_oid_value.value = prep_oid_value.value.Replace("Firmware", "");
                    prep_oid_value.value = prep_oid_value.value.Replace("OS", "");
                    prep_oid_value.value = prep_oid_value.value.Replace(";", "");
                }

                //***************************
                //Phaser 3320
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] {
                    "Phaser 3320"
                }) && prep_oid_value.value.Contains("Sys SW Version Phaser3320_V"))
                {
                    //Sys SW Version Phaser3320_V_1.3.9
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("Sys SW Version Phaser3320_V") + 27);
                    // The text after the 27-character 'Sys SW Version Phaser3320_V' marker is cut
                    // at the first comma and then at the first space.
                    if (prep_oid_value.value.Contains(","))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                    }
                    if (prep_oid_value.value.Contains(" "))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(' '));
                    }
                }
                //WorkCentre 3325
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] {
                    "WorkCentre 3325"
                }) && prep_oid_value.value.Contains("Sys SW Version WC3325_V"))
                {
                    //Sys SW Version WC3325_V_1.2.8-100.100.412
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("Sys SW Version WC3325_V") + 23);
                    // Same cuts for WorkCentre 3325, after the 23-character 'Sys SW Version
                    // WC3325_V' marker.
                    if (prep_oid_value.value.Contains(","))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                    }
                    if (prep_oid_value.value.Contains(" "))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(' '));
                    }
                }
                //Phaser 3330/WorkCentre 3335
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] {
                    "Phaser 3330",
                    "WorkCentre 3335"
                }) && prep_oid_value.value.Contains("SS "))
                {
                    //SS 101.312.151.21000
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("SS") + 3);
                    // 3 skips 'SS' and the following space: 'SS 101.312.151.21000' yields
                    // '101.312.151.21000', which is cut at a comma when one follows.
                    if (prep_oid_value.value.Contains(","))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                    }
                }
                //***************************
                if (prep_oid_value.value.Contains("OS "))
                {
                    // The four branches are tried in order and only the first matching one
                    // applies: text after 'OS ', after 'OS', after 'Xerox,' or after ' v '. Only
                    // Phaser 3250 and 3300MFP cut the 'OS ' result further, at ';' and at a space.
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("OS ") + 3);
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] {
                        "Phaser 3250",
                        "Phaser 3300MFP"
                    }))
                    {
                        if (prep_oid_value.value.Contains(";"))
                        {
                            prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(';'));
                        }
                        if (prep_oid_value.value.Contains(" "))
                        {
                            prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(' '));
                        }
                    }
                }
                else if (prep_oid_value.value.Contains("OS"))
                {
                    // 'OS' without a following space: the text after it up to the first comma.
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("OS") + 2);
                    //
                    if (prep_oid_value.value.Contains(","))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                    }
                }
                else if (prep_oid_value.value.Contains("Xerox,"))
                {
                    // 6 is the length of 'Xerox,', so the version is the next comma-separated
                    // field.
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf("Xerox,") + 6);
                    if (prep_oid_value.value.Contains(","))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf(','));
                    }
                }
                else if (prep_oid_value.value.Contains(" v "))
                {
                    // ' v ' marker, cut at the first hyphen: 'Engine v 2.1-33' gives '2.1'.
                    prep_oid_value.value = prep_oid_value.value.Substring(prep_oid_value.value.IndexOf(" v ") + 3);
                    if (prep_oid_value.value.Contains("-"))
                    {
                        prep_oid_value.value = prep_oid_value.value.Substring(0, prep_oid_value.value.IndexOf('-'));
                    }
                }

                // The whole Info_String, including the origin of the call that produced it,
                // replaces FirmwareVersion; all spaces are then stripped, which removes the gaps
                // left by the word removals above.
                printerinfo.FirmwareVersion = prep_oid_value;

                printerinfo.FirmwareVersion.value = printerinfo.FirmwareVersion.value.Replace(" ", "");
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
            //============================================

            //============================================
            //Location
            //============================================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));

            oid = "1.3.6.1.2.1.1.6.0";
            // Location comes from one fixed OID with no second candidate.
            printerinfo.PrinterLocation = api.GetPrinterLocation(oid, "");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
            //============================================

            //============================================
            //Contact
            //============================================
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));

                // Contact is read only when nothing has filled it yet; oid_value is cleared so no
                // second candidate is passed.
                oid = "1.3.6.1.2.1.1.4.0";
                oid_value = "";
                printerinfo.PrinterContact = api.GetPrinterContact(oid, oid_value);

                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
            }
            //============================================
            //Define printer: Type, Large, Color...
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));

            // Every device handled here is marked network-capable with a static origin.
            // DefineDeviceParameters may then set DeviceType, LargeSupport and ColorSupport for
            // listed models, which is why the later Color and DeviceType steps only run while
            // those fields are still empty.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
            //============================================

            //============================================
            //Laser
            //============================================
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));

                // Laser support is looked up only when nothing set it earlier; the laser OID is
                // passed together with the cyan and yellow supply OIDs and printerinfo.
                string laserSupportOid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string tonerCyanOid = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string tonerYellowOid = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(laserSupportOid, tonerCyanOid, tonerYellowOid, printerinfo);

                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value));
            }
            else
                if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
            //============================================

            //============================================
            //Duplex support
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex"));

            // Duplex support is left to GetDuplexSupport alone; no OID is supplied from here.
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
            //============================================

            //============================================
            //Calculation method
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Calculation method"));

            // Only large-format devices whose manufacturer reads Xerox in any case qualify; a Fuji
            // device, whose manufacturer reads Fuji Xerox, never does.
            if (printerinfo.LargeSupport.value == "Yes" && printerinfo.PrinterManufacturer.value.ToUpper() == ("Xerox").ToUpper())
            {
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("Altalink").ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith(("Versalink").ToUpper()) ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith(("ConnectKey").ToUpper()))
                {
                    oid = "1.3.6.1.4.1.253.8.74.6.2.1.7.32.101.570.1";
                    // The exact OID must exist and hold a value above -1, the default handed to
                    // GetOidNumber, before settings are written.
                    if (api.ExistExactOid(oid))
                    {
                        int number = api.GetOidNumber(oid, -1);
                        if (number > -1)
                        {
                            //===========================
                            string printerSettings = "";
                            // Builds the settings JSON by concatenation: an outer object with
                            // schema_type xerox and schema_version 1.0, followed by a
                            // device_settings object holding the calculation method that
                            // CalculationMethodType maps from the read number. PrinterSettings
                            // keeps its earlier value when any condition above fails.
                            printerSettings = printerSettings + "{";
                            //
                            printerSettings = printerSettings + JsonHelper.JsonFormat("schema_type", "xerox", true);
                            printerSettings = printerSettings + JsonHelper.JsonFormat("schema_version", "1.0", true);
                            //
                            printerSettings = printerSettings + "\"device_settings\":{";
                            printerSettings = printerSettings + JsonHelper.JsonFormat("calculation_method", CalculationMethodType.GetXeroxCalculationMethod(number), false);
                            printerSettings = printerSettings + "}";
                            //
                            printerSettings = printerSettings + "}";
                            printerinfo.PrinterSettings = printerSettings;
                        }
                    }
                }
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Calculation method", printerinfo.PrinterSettings));
            //============================================

            //============================================
            //Color support
            if (task == Task.Meters ||
                task == Task.Supply ||
                task == Task.Full)
            {
                // Colour support is looked up only for these tasks and only while still empty,
                // since DefineDeviceParameters may already have filled it.
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));

                    string colorSupportOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string tonerYellowOid = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    // Passes the colour OID and the yellow supply OID; several meter and supply
                    // reads later in this class only run when ColorSupport is Yes.
                    printerinfo.ColorSupport = api.GetColorSupport(colorSupportOid, tonerYellowOid, printerinfo);

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value));
                }
                else
                    if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value));
            }
            //============================================

            //============================================
            //Printer alert/front panel
            if (task == Task.Alert ||
                task == Task.Full)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));

                oid = "1.3.6.1.2.1.43.18.1.1.8.1";
                // The alert text is read for both tasks; the front panel then comes either from
                // the Fuji HTML page or from SNMP.
                printerinfo.Alert = api.GetPrinterAlert(oid);

                // Because of the && order, only Docuprint and Docucentre models call
                // TryGetFujiXeroxFrontPanelStatus; the SNMP front panel and JSON alerts in the
                // else branch are used when the model differs or the page gives no status.
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "Docuprint", "Docucentre" }) &&
                    TryGetFujiXeroxFrontPanelStatus(api, printerinfo))
                {
                    //good
                }
                else
                {
                    oid = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                    printerinfo.FrontPanel = api.GetPrinterFrontPanel(oid);

                    //===============================================
                    var printMibAlertParser = new PrintMib.Services.PrintMibAlertParser(api);
                    // The alert parser builds a JSON alert list that is stored in JsonAlerts; on
                    // the HTML path JsonAlerts is not set here.
                    var jsonAlertString = printMibAlertParser.BuildJsonAlertString(api);
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", jsonAlertString));
                    //
                    printerinfo.JsonAlerts = jsonAlertString;
                }
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
            }
            //============================================

            //============================================
            //Supplies
            if (task == Task.Supply ||
                task == Task.Full)
            {
                // Resets the shared status before the supply reads, since GetSupplyLevelXerox
                // inspects it.
                snmpStatus = SnmpStatus.None;
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));

                GetSupply(api, printerinfo);
                //
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
            }
            //============================================

            //============================================
            //Meters
            string oid_meter_1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            //
            string oid_total_mono = "";
            // Meter OIDs start empty. The SNMP walk below fills some from their labels, the
            // fallback block after it fills the main totals, and several others, such as the
            // sheet, large and per-side counters, are read even while still empty.
            string oid_total_color = "";
            string oid_total_print_mono = "";
            string oid_total_print_mono_arr_1 = "";
            string oid_total_print_mono_arr_2 = "";
            string oid_total_print_color = "";
            string oid_total_print_color_arr_1 = "";
            //
            string oid_total_copy_mono = "";
            string oid_total_copy_mono_arr_1 = "";
            string oid_total_copy_mono_arr_2 = "";
            //
            string oid_total_copy_color = "";
            //
            string oid_total_fax = "";
            string oid_total_fax_arr_1 = "";
            string oid_total_fax_arr_2 = "";
            //
            string oid_total_scan_arr_1 = "";
            string oid_total_scan_arr_2 = "";
            string oid_total_scan_arr_3 = "";
            string oid_total_scan_arr_4 = "";
            string oid_total_scan_arr_5 = "";
            string oid_total_scan_arr_6 = "";
            //
            string oid_print_simplex_mono_arr_1 = "";
            string oid_print_simplex_mono_arr_2 = "";
            string oid_print_simplex_mono_arr_3 = "";
            //
            string oid_large = "";
            string oid_large_mono = "";
            string oid_large_color = "";
            string oid_print_simplex = "";
            string oid_print_simplex_mono = "";
            string oid_print_simplex_color = "";
            string oid_print_duplex = "";
            string oid_print_duplex_mono = "";
            string oid_print_duplex_color = "";
            string oid_copy_simplex = "";
            string oid_copy_simplex_mono = "";
            string oid_copy_simplex_color = "";
            string oid_copy_duplex = "";
            string oid_copy_duplex_mono = "";
            string oid_copy_duplex_color = "";
            string oid_print_mono_large = "";
            string oid_print_color_large = "";
            string oid_copy_mono_large = "";
            string oid_copy_color_large = "";
            string oid_fax_simplex = "";
            string oid_fax_duplex = "";
            //
            string oid_sum_impressions = "";
            string oid_sum_duplex = "";
            string oid_sum_sheets = "";

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", "Start"));
            //
            try
            {
                // The walk lists label text under oid_parse_tmp; the counter for each label sits
                // at the same suffix under oid_exact_tmp, so swapping the prefix turns a label OID
                // into its counter OID. Example: a 'Total Impressions' label at ...13.2.1.8.1.20.1
                // maps to ...13.2.1.6.1.20.1, which is also the fixed fallback used when no such
                // label is found.
                string oid_parse_tmp = "1.3.6.1.4.1.253.8.53.13.2.1.8";
                string oid_exact_tmp = "1.3.6.1.4.1.253.8.53.13.2.1.6";
                //
                IpAddress ip = new IpAddress(printerinfo.Ip);
                // A separate UDP target using the device IP and the api's port, timeout and retry
                // count, because this walk sends its own GetNext requests through api.Request.
                UdpTarget target = new UdpTarget((System.Net.IPAddress)ip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                Oid rootStartOid = new Oid(oid_parse_tmp);
                Oid rootNextOid = (Oid)rootStartOid.Clone();
                // One GetNext PDU is reused: each round clears its binding list and asks for the
                // successor of the last OID returned.
                Pdu pdu = new Pdu(PduType.GetNext);
                //
                while (rootNextOid != null)
                {
                    //============================
                    if (pdu.RequestId != 0)
                    {
                        // A non-zero request id is bumped before each reuse so consecutive
                        // requests do not carry the same id; a zero id is left unchanged.
                        pdu.RequestId += 1;
                    }
                    //============================
                    pdu.VbList.Clear();
                    pdu.VbList.Add(rootNextOid);
                    //============================
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", rootNextOid.ToString()));
                    //============================
                    SnmpPacket result = api.Request(target, pdu);
                    // The walk stops on no reply, an error status, a reply without exactly one
                    // binding, or a NoSuchInstance, NoSuchObject or EndOfMibView value.
                    if (result == null)
                    {
                        rootNextOid = null;
                        break;
                    }
                    //============================
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        rootNextOid = null;
                        break;
                    }
                    //============================
                    if (result.Pdu.VbList.Count != 1)
                    {
                        rootNextOid = null;
                        break;
                    }
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        rootNextOid = null;
                        break;
                    }
                    //============================
                    foreach (Vb v in result.Pdu.VbList)
                    {
                        // Only bindings inside the label subtree are used; the first OID outside
                        // it sets rootNextOid to null and ends the walk. A label can set several
                        // OIDs because each test below is separate.
                        if (rootStartOid.IsRootOf(v.Oid))
                        {
                            //Total impression count
                            //----------------------------
                            if (oid_sum_impressions == "")
                            {
                                // Impression total: the first label equal to 'Total Impressions'
                                // or ending in 'Total Printed Images'; later matches are ignored
                                // thanks to the empty check.
                                if (v.Value.ToString() == "Total Impressions" ||
                                    v.Value.ToString().EndsWith("Total Printed Images"))
                                {
                                    oid_sum_impressions = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                                }
                            }
                            //----------------------------
                            //Levels
                            //----------------------------
                            if (oid_print_simplex_mono_arr_3 == "" &&
                                v.Value.ToString().ToLower().Contains("level 1"))
                            {
                                // Level labels are matched case-insensitively by substring and
                                // mapped crosswise: 'level 1' fills arr_3, 'level 2' fills arr_1
                                // and 'level 3' fills arr_2, which are read later into
                                // XeroxLevel1, XeroxLevel2 and XeroxLevel3 in that order. Only the
                                // first hit for each is kept.
                                oid_print_simplex_mono_arr_3 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (oid_print_simplex_mono_arr_1 == "" &&
                                v.Value.ToString().ToLower().Contains("level 2"))
                            {
                                oid_print_simplex_mono_arr_1 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (oid_print_simplex_mono_arr_2 == "" &&
                                v.Value.ToString().ToLower().Contains("level 3"))
                            {
                                oid_print_simplex_mono_arr_2 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //----------------------------
                            if (oid_total_mono == "" &
                                (v.Value.ToString() == "Black Impressions" ||
                                v.Value.ToString().Contains("blackAndWhiteCount - meter")))
                            {
                                // Black and colour totals accept either an exact label or one
                                // containing the '... - meter' text; the first match wins.
                                oid_total_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (oid_total_color == "" &
                                (v.Value.ToString() == "Color Impressions" ||
                                 v.Value.ToString().Contains("fullColorCount - meter")))
                            {
                                oid_total_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (oid_total_print_mono == "" &
                                (v.Value.ToString() == "Black Printed Impressions" ||
                                 v.Value.ToString().EndsWith("Total Marked Print Images")))
                            {
                                oid_total_print_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (oid_total_print_color == "" && v.Value.ToString() == "Color Printed Impressions")
                            {
                                oid_total_print_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }

                            if (oid_total_print_color_arr_1 == "" && v.Value.ToString().Contains("limitedVisibleColorCount - meter"))
                            {
                                oid_total_print_color_arr_1 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }

                            //----------------------------
                            if (oid_total_copy_mono == "")
                            {
                                if (v.Value.ToString() == "Black Copied Impressions" ||
                                    v.Value.ToString().EndsWith("Total Marked Copy Images"))
                                {
                                    oid_total_copy_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                                }
                            }

                            if (oid_total_copy_color == "" && v.Value.ToString() == "Color Copied Impressions")
                            {
                                oid_total_copy_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //----------------------------
                            if (v.Value.ToString() == "Black Faxed Impressions" ||
                                v.Value.ToString() == "Internet Fax Impressions" ||
                                v.Value.ToString() == "Fax Impressions" ||
                                v.Value.ToString().EndsWith("Total Marked Fax Images"))
                            {
                                // Unlike the totals above, the fax and scan tests have no empty
                                // check, so the last matching label in walk order sets the OID.
                                oid_total_fax = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //----------------------------
                            if (v.Value.ToString() == "Black Network Images Sent" ||
                                v.Value.ToString() == "Network Scanning Images Sent")
                            {
                                // Scan slots 1 to 5 are filled from separate labels and later
                                // summed into TotalScan; slot 5 only takes 'Scanned Images
                                // Stored'.
                                oid_total_scan_arr_1 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Black E-mail Images Sent" ||
                                v.Value.ToString().EndsWith("Total Successful Image Transfers to Email") ||
                                v.Value.ToString() == "E-mail Images Sent")
                            {
                                oid_total_scan_arr_2 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Black Internet Fax Images Sent" ||
                                v.Value.ToString().EndsWith("Total Successful Internet Fax Image Transfers to Network"))
                            {
                                oid_total_scan_arr_3 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Black Fax Images Sent" ||
                                v.Value.ToString().EndsWith("Total Successful Fax Image Transfers"))
                            {
                                oid_total_scan_arr_4 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Scanned Images Stored")
                            {
                                oid_total_scan_arr_5 = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //----------------------------
                            if (v.Value.ToString() == "Large Impressions")
                            {
                                // Large, sheet, 2-sided, copy and fax sheet counters need an exact
                                // label match and also keep the last match found.
                                oid_large = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Black Large Impressions")
                            {
                                oid_large_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Color Large Impressions")
                            {
                                oid_large_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Printed Sheets")
                            {
                                oid_print_simplex = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Printed 2 Sided Sheets")
                            {
                                oid_print_duplex = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Black Printed Sheets")
                            {
                                oid_print_simplex_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Black Printed 2 Sided Sheets")
                            {
                                oid_print_duplex_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Color Printed Sheets")
                            {
                                oid_print_simplex_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Color Printed 2 Sided Sheets")
                            {
                                oid_print_duplex_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Copied Sheets")
                            {
                                oid_copy_simplex = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Copied 2 Sided Sheets")
                            {
                                oid_copy_duplex = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Black Copied Sheets")
                            {
                                oid_copy_simplex_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Black Copied 2 Sided Sheets")
                            {
                                oid_copy_duplex_mono = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Embedded Fax Sheets")
                            {
                                oid_fax_simplex = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Embedded Fax 2 Sided Sheets")
                            {
                                oid_fax_duplex = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Color Copied Sheets")
                            {
                                oid_copy_simplex_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Color Copied 2 Sided Sheets")
                            {
                                oid_copy_duplex_color = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Black Printed Large Sheets")
                            {
                                oid_print_mono_large = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Color Printed Large Sheets")
                            {
                                oid_print_color_large = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Black Copied Large Sheets")
                            {
                                oid_copy_mono_large = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "Color Copied Large Sheets")
                            {
                                oid_copy_color_large = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            if (v.Value.ToString() == "Sheets")
                            {
                                oid_sum_sheets = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            if (v.Value.ToString() == "2 Sided Sheets")
                            {
                                oid_sum_duplex = v.Oid.ToString().Replace(oid_parse_tmp, oid_exact_tmp);
                            }
                            //
                            rootNextOid = v.Oid;
                        }
                        else
                            rootNextOid = null;
                    }
                }
                target.Close();
            }
            catch (Exception e)
            {
                // An exception during the walk is only traced; OIDs found up to that point are
                // kept and the fallbacks below fill the gaps.
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", e.Message));
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", "End"));
            //
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Query Meters", "Start"));

            // Fallback for the impression total: models containing 4510 use
            // 1.3.6.1.2.1.43.10.2.1.4.1.1, the same OID held in oid_meter_1, and every other model
            // uses the private counter at suffix .1.20.1.
            if (oid_sum_impressions == "")
            {
                //x4510
                if (printerinfo.PrinterModel.value.Contains("4510"))
                {
                    oid_sum_impressions = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                }
                else
                {
                    oid_sum_impressions = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.1";
                }
            }
            if (oid_total_mono == "")
            {
                oid_total_mono = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34";
            }
            if (oid_total_color == "")
            {
                oid_total_color = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33";
            }
            if (oid_total_print_mono == "")
            {
                // Print totals that the walk did not find get fixed private OIDs, and only then
                // are the arr_1 alternatives set; so an oid_total_print_color_arr_1 taken from a
                // 'limitedVisibleColorCount' label is replaced whenever the main colour print
                // label was missing.
                oid_total_print_mono = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.7";
                oid_total_print_mono_arr_1 = "1.3.6.1.4.1.253.8.53.13.2.1.6.101.20.2";
            }
            if (oid_total_print_color == "")
            {
                oid_total_print_color = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.29";
                oid_total_print_color_arr_1 = "1.3.6.1.4.1.253.8.53.13.2.1.6.101.20.1";
            }
            if (oid_total_copy_mono == "")
            {
                // Copy mono gets a main OID and two alternatives, tried later as main, then arr_2
                // for devices without a colour total or arr_1 otherwise. When the walk found the
                // copy label, both alternatives stay empty.
                oid_total_copy_mono = "1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.3";
                oid_total_copy_mono_arr_1 = "1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.3";
                oid_total_copy_mono_arr_2 = "1.3.6.1.4.1.253.8.53.13.2.1.6.103.20.3";
            }
            if (oid_total_copy_color == "")
            {
                // Colour copy gets a single fixed fallback with no alternatives.
                oid_total_copy_color = "1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.25";
            }
            if (oid_total_fax == "")
            {
                // Fax gets a main OID and two alternatives, read later in the order main, arr_2,
                // arr_1.
                oid_total_fax = "1.3.6.1.4.1.253.8.53.13.2.1.6.10.20.14";
                oid_total_fax_arr_1 = "1.3.6.1.4.1.253.8.53.13.2.1.6.11.20.14";
                oid_total_fax_arr_2 = "1.3.6.1.4.1.253.8.53.13.2.1.6.104.20.14";
            }
            if (oid_total_scan_arr_1 == "")
            {
                // Only the first scan slot gets a fallback; the other slots stay empty unless the
                // walk filled them, and empty slots other than the first are skipped when summing.
                oid_total_scan_arr_1 = "1.3.6.1.4.1.253.8.53.13.2.1.6.9.20.11";
            }
            //====================================================
            snmpStatus = SnmpStatus.None;
            // The origin is set on the first read; a zero result is read once more, and when the
            // value is still zero or negative the same is tried with oid_meter_1, whose origin
            // then replaces the first one.
            printerinfo.EngineCount.value = api.GetOidNumber(oid_sum_impressions, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oid_sum_impressions);
            //
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(oid_sum_impressions, 0, out snmpStatus);
            }
            //
            if (printerinfo.EngineCount.value <= 0)
            {
                // For 4510 models oid_meter_1 is the same OID as the primary, so this fallback
                // reads the same counter again.
                printerinfo.EngineCount.value = api.GetOidNumber(oid_meter_1, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(oid_meter_1);
                //
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(oid_meter_1, 0, out snmpStatus);
                }
            }
            //============================================
            if (task == Task.Meters ||
                task == Task.Full)
            {
                //============================================
                //NumTotalMono
                if (!printerinfo.PrinterModel.value.Contains("Phaser") || !printerinfo.PrinterModel.value.Contains("DT"))
                {
                    // This block is skipped only for models containing both 'Phaser' and 'DT'; for
                    // all others the mono and colour totals are read, each read once more on zero.
                    printerinfo.TotalMono.value = api.GetOidNumber(oid_total_mono, 0, out snmpStatus);
                    printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(oid_total_mono);
                    if (printerinfo.TotalMono.value == 0)
                    {
                        printerinfo.TotalMono.value = api.GetOidNumber(oid_total_mono, 0, out snmpStatus);
                    }

                    //============================================
                    //NumTotalColor
                    printerinfo.TotalColor.value = api.GetOidNumber(oid_total_color, 0, out snmpStatus);
                    printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(oid_total_color);
                    if (printerinfo.TotalColor.value == 0)
                    {
                        printerinfo.TotalColor.value = api.GetOidNumber(oid_total_color, 0, out snmpStatus);
                    }
                }
                //============================================
                if (printerinfo.TotalMono.value == 0)
                {
                    // With no mono total, a colour total equal to the engine count is moved to
                    // mono: EngineCount 5000 and TotalColor 5000 give TotalMono 5000 and
                    // TotalColor 0. Otherwise mono is the difference: 5000 and 1200 give 3800.
                    // With all three at zero the first case applies and both stay zero.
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
                //============================================
                if (printerinfo.TotalColor.value == 0 && printerinfo.ColorSupport.value == "Yes")
                {
                    // A colour device with no colour total gets EngineCount minus TotalMono, e.g.
                    // 5000 minus 3800 gives 1200. When TotalMono was just derived as EngineCount
                    // minus a zero colour total, this yields zero again.
                    printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                }
                //============================================
                //Total Simplex
                printerinfo.TotalSimplex.value = api.GetOidNumber(oid_sum_sheets);
                // Sheet and 2-sided sheet counters come only from the walk; when their labels were
                // not found the OID is empty and no fallback is set.
                printerinfo.TotalSimplex.origin = Origin.SetSnmpOrigin(oid_sum_sheets);
                //Total Duplex
                printerinfo.TotalDuplex.value = api.GetOidNumber(oid_sum_duplex);
                printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(oid_sum_duplex);
                //============================================
                //Print Mono
                printerinfo.TotalPrintMono.value = api.GetOidNumber(oid_total_print_mono);
                // Print mono is read and retried on zero, then for 'WorkCentre M20i' tried at
                // arr_1, then at arr_2; each alternative that is tried also replaces the origin.
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(oid_total_print_mono);
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(oid_total_print_mono);
                }
                //************************
                if (printerinfo.PrinterModel.value.Contains("WorkCentre M20i") && printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(oid_total_print_mono_arr_1);
                    printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(oid_total_print_mono_arr_1);
                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        printerinfo.TotalPrintMono.value = api.GetOidNumber(oid_total_print_mono_arr_1);
                    }
                }
                //************************
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(oid_total_print_mono_arr_2);
                    printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(oid_total_print_mono_arr_2);
                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        printerinfo.TotalPrintMono.value = api.GetOidNumber(oid_total_print_mono_arr_2);
                    }
                }
                //
                //Print Color
                printerinfo.TotalPrintColor.value = api.GetOidNumber(oid_total_print_color);
                // The colour print total is read twice on zero before any addition.
                printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(oid_total_print_color);
                if (printerinfo.TotalPrintColor.value == 0)
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(oid_total_print_color);
                }
                if (oid_total_print_color_arr_1 != "" && printerinfo.ColorSupport.value == "Yes")
                {
                    // The second colour print counter is added to the main one on colour devices
                    // when it is positive; e.g. 800 plus 150 gives 950, and the origin then lists
                    // both OIDs.
                    x = api.GetOidNumber(oid_total_print_color_arr_1);
                    if (x > 0)
                    {
                        printerinfo.TotalPrintColor.value += x;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oid_total_print_color_arr_1);
                    }
                }
                //============================================
                //
                //Copy Mono
                if (printerinfo.TotalColor.value == 0)
                {
                    // The copy mono path depends on the colour total computed above: with
                    // TotalColor 0 the fallback is arr_2, otherwise arr_1, each after the main OID
                    // has been tried twice.
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(oid_total_copy_mono);
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono);
                    }
                    //
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono_arr_2);
                        printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(oid_total_copy_mono_arr_2);
                        if (printerinfo.TotalCopyMono.value == 0)
                        {
                            printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono_arr_2);
                        }
                    }
                }
                else
                {
                    // Colour devices: main OID twice, then arr_1 twice.
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(oid_total_copy_mono);
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono);
                    }
                    //
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono_arr_1);
                        printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(oid_total_copy_mono_arr_1);
                        if (printerinfo.TotalCopyMono.value == 0)
                        {
                            printerinfo.TotalCopyMono.value = api.GetOidNumber(oid_total_copy_mono_arr_1);
                        }
                    }
                }
                //Copy Color
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    // Colour copies are read only when ColorSupport is Yes; otherwise
                    // TotalCopyColor keeps its earlier value.
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(oid_total_copy_color);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(oid_total_copy_color);
                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(oid_total_copy_color);
                    }
                }
                //============================================
                //
                //Print Mono Large
                printerinfo.PrintMonoLarge.value = api.GetOidNumber(oid_print_mono_large);
                // Large-format and per-side counters are read straight from walk OIDs, once each
                // and with no retry on zero.
                printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(oid_print_mono_large);
                //Print Color Large
                printerinfo.PrintColorLarge.value = api.GetOidNumber(oid_print_color_large);
                printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(oid_print_color_large);
                //
                //Copy Mono Large
                printerinfo.CopyMonoLarge.value = api.GetOidNumber(oid_copy_mono_large);
                printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(oid_copy_mono_large);
                //Copy Color Large
                printerinfo.CopyColorLarge.value = api.GetOidNumber(oid_copy_color_large);
                printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(oid_copy_color_large);
                //
                //Total Large
                printerinfo.TotalLarge.value = api.GetOidNumber(oid_large);
                printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(oid_large);
                //Large Mono
                printerinfo.LargeMono.value = api.GetOidNumber(oid_large_mono);
                printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(oid_large_mono);
                //Large Color
                printerinfo.LargeColor.value = api.GetOidNumber(oid_large_color);
                printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(oid_large_color);
                //
                //Print Simplex Mono
                printerinfo.PrintSimplexMono.value = api.GetOidNumber(oid_print_simplex_mono);
                printerinfo.PrintSimplexMono.origin = Origin.SetSnmpOrigin(oid_print_simplex_mono);
                //Print Duplex Mono
                printerinfo.PrintDuplexMono.value = api.GetOidNumber(oid_print_duplex_mono);
                printerinfo.PrintDuplexMono.origin = Origin.SetSnmpOrigin(oid_print_duplex_mono);
                //Copy Simplex Mono
                printerinfo.CopySimplexMono.value = api.GetOidNumber(oid_copy_simplex_mono);
                printerinfo.CopySimplexMono.origin = Origin.SetSnmpOrigin(oid_copy_simplex_mono);
                //Copy Duplex Mono
                printerinfo.CopyDuplexMono.value = api.GetOidNumber(oid_copy_duplex_mono);
                printerinfo.CopyDuplexMono.origin = Origin.SetSnmpOrigin(oid_copy_duplex_mono);
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    //Print Simplex Color
                    printerinfo.PrintSimplexColor.value = api.GetOidNumber(oid_print_simplex_color);
                    // Colour per-side counters are read only for colour devices; on mono devices
                    // these fields keep whatever they held.
                    printerinfo.PrintSimplexColor.origin = Origin.SetSnmpOrigin(oid_print_simplex_color);
                    //Print Duplex Color
                    printerinfo.PrintDuplexColor.value = api.GetOidNumber(oid_print_duplex_color);
                    printerinfo.PrintDuplexColor.origin = Origin.SetSnmpOrigin(oid_print_duplex_color);
                    //Copy Simplex Color
                    printerinfo.CopySimplexColor.value = api.GetOidNumber(oid_copy_simplex_color);
                    printerinfo.CopySimplexColor.origin = Origin.SetSnmpOrigin(oid_copy_simplex_color);
                    //Copy Duplex Color
                    printerinfo.CopyDuplexColor.value = api.GetOidNumber(oid_copy_duplex_color);
                    printerinfo.CopyDuplexColor.origin = Origin.SetSnmpOrigin(oid_copy_duplex_color);
                }
                //
                //Simplex Print
                printerinfo.SimplexPrint.value = api.GetOidNumber(oid_print_simplex);
                // Whole-device simplex and duplex print and copy counters; a zero result is
                // rebuilt from its mono and colour parts below.
                printerinfo.SimplexPrint.origin = Origin.SetSnmpOrigin(oid_print_simplex);
                //Duplex Print
                printerinfo.DuplexPrint.value = api.GetOidNumber(oid_print_duplex);
                printerinfo.DuplexPrint.origin = Origin.SetSnmpOrigin(oid_print_duplex);
                //Simplex Copy
                printerinfo.SimplexCopy.value = api.GetOidNumber(oid_copy_simplex);
                printerinfo.SimplexCopy.origin = Origin.SetSnmpOrigin(oid_copy_simplex);
                //Duplex Copy
                printerinfo.DuplexCopy.value = api.GetOidNumber(oid_copy_duplex);
                printerinfo.DuplexCopy.origin = Origin.SetSnmpOrigin(oid_copy_duplex);
                //============================================
                //
                //Total Simplex
                if (printerinfo.SimplexPrint.value == 0)
                {
                    // Each side total that read zero is rebuilt from its mono and colour parts;
                    // e.g. PrintSimplexMono 300 and PrintSimplexColor 200 give SimplexPrint 500.
                    // The large totals are written only when their parts sum above zero, so
                    // otherwise they keep their earlier value and origin.
                    printerinfo.SimplexPrint.value = printerinfo.PrintSimplexMono.value + printerinfo.PrintSimplexColor.value;
                    printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("PrintSimplexMono+PrintSimplexColor");
                }
                //Total Duplex
                if (printerinfo.DuplexPrint.value == 0)
                {
                    printerinfo.DuplexPrint.value = printerinfo.PrintDuplexMono.value + printerinfo.PrintDuplexColor.value;
                    printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("PrintDuplexMono+PrintDuplexColor");
                }
                //Total Large
                if (printerinfo.LargePrint.value == 0 &&
                    (printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value) > 0)
                {
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");
                }
                //Total Simplex
                if (printerinfo.SimplexCopy.value == 0)
                {
                    printerinfo.SimplexCopy.value = printerinfo.CopySimplexMono.value + printerinfo.CopySimplexColor.value;
                    printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("CopySimplexMono+CopySimplexColor");
                }
                //Total Duplex
                if (printerinfo.DuplexCopy.value == 0)
                {
                    printerinfo.DuplexCopy.value = printerinfo.CopyDuplexMono.value + printerinfo.CopyDuplexColor.value;
                    printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("CopyDuplexMono+CopyDuplexColor");
                }
                //Total Large
                if (printerinfo.LargeCopy.value == 0 &&
                    (printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value) > 0)
                {
                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");
                }
                //============================================
                //============================================
                //update values to new parameters
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("VersaLink".ToUpper()))
                {
                    //Total Simplex MONO
                    if (printerinfo.SimplexMono.value == 0)
                    {
                        // VersaLink models also get combined side totals. Mono simplex adds the
                        // fax simplex counter read here; e.g. print 300, copy 100 and fax 20 give
                        // 420. Each field is filled only while still zero.
                        x = api.GetOidNumber(oid_fax_simplex);
                        printerinfo.SimplexMono.value = printerinfo.PrintSimplexMono.value + printerinfo.CopySimplexMono.value + x;
                        printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("PrintSimplexMono+CopySimplexMono+faxMonoSimplexValue");
                    }
                    //Total Simplex
                    if (printerinfo.TotalSimplex.value == 0)
                    {
                        // TotalSimplex falls back to print plus copy simplex when the sheet
                        // counter gave zero.
                        printerinfo.TotalSimplex.value = printerinfo.SimplexPrint.value + printerinfo.SimplexCopy.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexPrint+SimplexCopy");
                    }
                    //Total Duplex MONO
                    if (printerinfo.DuplexMono.value == 0)
                    {
                        // Duplex mono adds the fax duplex counter the same way as simplex.
                        x = api.GetOidNumber(oid_fax_duplex);
                        printerinfo.DuplexMono.value = printerinfo.PrintDuplexMono.value + printerinfo.CopyDuplexMono.value + x;
                        printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("PrintDuplexMono+CopyDuplexMono+faxMonoDuplexValue");
                    }
                    //Total Duplex
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = printerinfo.DuplexPrint.value + printerinfo.DuplexCopy.value;
                        printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexPrint+DuplexCopy");
                    }
                    //Total COLOR
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        //Total Simplex
                        if (printerinfo.SimplexColor.value == 0)
                        {
                            // Colour side totals combine print and copy only, with no fax term.
                            printerinfo.SimplexColor.value = printerinfo.PrintSimplexColor.value + printerinfo.CopySimplexColor.value;
                            printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("PrintSimplexColor+CopySimplexColor");
                        }
                        //Total Duplex
                        if (printerinfo.DuplexColor.value == 0)
                        {
                            printerinfo.DuplexColor.value = printerinfo.PrintDuplexColor.value + printerinfo.CopyDuplexColor.value;
                            printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("PrintDuplexColor+CopyDuplexColor");
                        }
                    }
                    //Print
                    if (printerinfo.TotalPrint.value == 0)
                    {
                        // Print and copy totals are summed here for VersaLink; the same sums run
                        // again for every model later in Parse, where they only act on fields
                        // still zero.
                        printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    }
                    //Copy
                    if (printerinfo.TotalCopy.value == 0)
                    {
                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    }
                }
                //
                printerinfo.TotalFax.value = api.GetOidNumber(oid_total_fax);
                // Fax total tries the main OID, then arr_2, then arr_1, each only while the value
                // is zero; the origin follows the last OID actually read.
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oid_total_fax);
                if (printerinfo.TotalFax.value == 0)
                {
                    printerinfo.TotalFax.value = api.GetOidNumber(oid_total_fax_arr_2);
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oid_total_fax_arr_2);
                }
                if (printerinfo.TotalFax.value == 0)
                {
                    printerinfo.TotalFax.value = api.GetOidNumber(oid_total_fax_arr_1);
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(oid_total_fax_arr_1);
                }
                //=========================================
                //
                if (printerinfo.TotalColor.value == 0)
                {
                    if (printerinfo.TotalPrintColor.value > 0 ||
                        printerinfo.TotalCopyColor.value > 0)
                    {
                        // With no colour total yet, positive print or copy colour counts rebuild
                        // it and mono becomes the remainder: EngineCount 10000, print colour 2000
                        // and copy colour 500 give TotalColor 2500 and TotalMono 7500.
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                        //
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 ||
                        printerinfo.TotalCopyMono.value > 0)
                    {
                        // A mono total still at zero is rebuilt from print and copy mono when
                        // either is positive.
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                    }
                }
                //=========================================
                var modelsFilter = new string[] {
                    "ApeosPort",
                    "VersaLink B405",
                    "VersaLink C405"
                };
                // For ApeosPort and VersaLink B405/C405, slots 1 to 4 and 6 are cleared so only
                // slot 5 and the always-read slot 1 remain in the scan sum.
                if (ModelMatcher.ModelStartsWith(printerinfo, modelsFilter))
                {
                    oid_total_scan_arr_1 = "";
                    oid_total_scan_arr_2 = "";
                    oid_total_scan_arr_3 = "";
                    oid_total_scan_arr_4 = "";
                    oid_total_scan_arr_6 = "";
                }
                //=========================================
                int tempVal = 0;
                printerinfo.TotalScan.value = 0;
                // The scan total is the sum of the non-negative slot readings; slot 1 is read
                // unconditionally and the others only when they hold an OID. Example: slots 1, 2
                // and 5 reading 40, -1 and 12 give 52.
                tempVal = api.GetOidNumber(oid_total_scan_arr_1);
                if (tempVal >= 0)
                    printerinfo.TotalScan.value += tempVal;
                if (oid_total_scan_arr_2 != "")
                {
                    tempVal = api.GetOidNumber(oid_total_scan_arr_2);
                    if (tempVal >= 0)
                        printerinfo.TotalScan.value += tempVal;
                }
                if (oid_total_scan_arr_3 != "")
                {
                    tempVal = api.GetOidNumber(oid_total_scan_arr_3);
                    if (tempVal >= 0)
                        printerinfo.TotalScan.value += tempVal;
                }
                if (oid_total_scan_arr_4 != "")
                {
                    tempVal = api.GetOidNumber(oid_total_scan_arr_4);
                    if (tempVal >= 0)
                        printerinfo.TotalScan.value += tempVal;
                }
                if (oid_total_scan_arr_5 != "")
                {
                    tempVal = api.GetOidNumber(oid_total_scan_arr_5);
                    if (tempVal >= 0)
                        printerinfo.TotalScan.value += tempVal;
                }
                if (oid_total_scan_arr_6 != "")
                {
                    tempVal = api.GetOidNumber(oid_total_scan_arr_6);
                    if (tempVal >= 0)
                        printerinfo.TotalScan.value += tempVal;
                }
                // The origin lists all six slot OIDs, empty ones included.
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(oid_total_scan_arr_1, oid_total_scan_arr_2, oid_total_scan_arr_3, oid_total_scan_arr_4, oid_total_scan_arr_5, oid_total_scan_arr_6);
                //
                if (printerinfo.TotalScan.value < 0)
                    printerinfo.TotalScan.value = 0;
                //=========================================
                //Xerox Meters
                if (oid_print_simplex_mono_arr_3 != "")
                {
                    // The three level counters are read only when the walk found their labels; see
                    // the crosswise mapping in the walk.
                    printerinfo.XeroxLevel1.value = api.GetOidNumber(oid_print_simplex_mono_arr_3);
                    printerinfo.XeroxLevel1.origin = Origin.SetSnmpOrigin(oid_print_simplex_mono_arr_3);
                }
                if (oid_print_simplex_mono_arr_1 != "")
                {
                    printerinfo.XeroxLevel2.value = api.GetOidNumber(oid_print_simplex_mono_arr_1);
                    printerinfo.XeroxLevel2.origin = Origin.SetSnmpOrigin(oid_print_simplex_mono_arr_1);
                }
                if (oid_print_simplex_mono_arr_2 != "")
                {
                    printerinfo.XeroxLevel3.value = api.GetOidNumber(oid_print_simplex_mono_arr_2);
                    printerinfo.XeroxLevel3.origin = Origin.SetSnmpOrigin(oid_print_simplex_mono_arr_2);
                }
                //=========================================
            } //if (task == Task.Meters || task == Task.Full)

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Query Meters", "End"));

            //============================================
            if (task == Task.Meters ||
            task == Task.Full)
            {
                //============================================
                //DeviceType [UNKNOWN\FAXES\PRINTERS\COPIERS\MFP]
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));

                    oid = "1.3.6.1.2.1.25.3.2.1";
                    oid_value = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    // Device type is read only when DefineDeviceParameters and earlier steps left
                    // it empty; a table root and a second private OID go to GetDeviceType together
                    // with printerinfo.
                    printerinfo.DeviceType = api.GetDeviceType(oid, oid_value, printerinfo);

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                }
            }
            //============================================
            if (task == Task.Meters ||
            task == Task.Full)
            {
                // Phaser models still without a mono total after every SNMP fallback get their
                // totals from the usage report page; GetXerox overwrites both mono and colour when
                // it finds report data.
                if (printerinfo.PrinterModel.value.Contains("Phaser") && printerinfo.TotalMono.value == 0)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetXerox", "Before"));

                    GetXerox(api, printerinfo);

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetXerox", "End"));
                }
            }
            //============================================
            if (task == Task.Supply ||
                task == Task.Meters ||
                task == Task.Full)
            {
                if ( task == Task.Supply ||
                     task == Task.Full )
                {
                    // For Supply and Full, any positive cyan, magenta or yellow level upgrades an
                    // empty or No colour flag to Yes. This runs after the supply and meter reads,
                    // so those reads still saw the old flag.
                    if (printerinfo.Cyan.value > 0 ||
                        printerinfo.Magenta.value > 0 ||
                        printerinfo.Yellow.value > 0 )
                    {
                        if (printerinfo.ColorSupport.value == "No" ||
                            string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }
                // A positive colour total upgrades the flag in the same way, for Meters tasks as
                // well.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" ||
                        string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }
            //============================================
            if (task == Task.Meters ||
            task == Task.Full)
            {
                //Total Print
                if (printerinfo.TotalPrint.value == 0)
                {
                    // Print and copy totals fall back to the mono plus colour sums when still
                    // zero.
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                }
                //Total Copy
                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                }
            }
            //
            //============================================
            if (task == Task.Parts ||
                task == Task.Full)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));

                // Parts are read from the supply description, capacity and value columns, for
                // Parts and Full only.
                api.GetPartsInformation(printerinfo,
                    "1.3.6.1.2.1.43.11.1.1.6.1",  //Description
                    "1.3.6.1.2.1.43.11.1.1.8.1",  //Capacity
                    "1.3.6.1.2.1.43.11.1.1.9.1"); //Value

                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
            }
            //============================================

            //============================================
            if (task == Task.Meters ||
                task == Task.Full)
            {
                // These model prefixes set applyCalcArray for Meters and Full; this class only
                // ever sets the flag to true, never back to false.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("AltaLink C8055").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("AltaLink C8155").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("WorkCentre 7845").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("ColorQube 9201").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("ColorQube 9202").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("ColorQube 9203").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("ColorQube 9301").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("ColorQube 9302").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("ColorQube 9303").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("VersaLink C405").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("VersaLink C505").ToUpper()))
                    printerinfo.applyCalcArray = true;

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("VersaLink C605").ToUpper()))
                    printerinfo.applyCalcArray = true;
            }
            //============================================

            //============================================
            //Finally
            //============================================
            if (task == Task.Supply ||
                task == Task.Full)
            {
                // XmlSupplies is produced only when has_supplies is set on the shared
                // jsonSupplyRoot, which GetSupply and its helpers fill.
                if (jsonSupplyRoot.has_supplies)
                {
                    // CreateString serialises everything jsonSupplyRoot has collected, including
                    // entries from earlier Parse calls on the same instance.
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                }
            }
            //
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
        }

        /// <summary>
        /// Fills the black, cyan, magenta and yellow levels by one of two paths, then runs the
        /// keyword supply parser on every call. Listed models walk the supply description table
        /// through GetSupplyInformation; all others probe four fixed table indexes. Keyword results
        /// and install dates are merged into jsonSupplyRoot.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));

            // Supply description OIDs for indexes 1 to 4; the oid_basex OIDs below are probed
            // first unless index 1 already looks like a supply.
            string oid_base = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string oid_base2 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string oid_base3 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string oid_base4 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
            //
            string oid_basex1 = "1.3.6.1.2.1.43.12.1.1.4.1.1"; //OID may contain colorant name, but does not contain level values
            string oid_basex2 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string oid_basex3 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string oid_basex4 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            //
            string oid_max = "";
            string oid_max_cya = "";
            string oid_max_mag = "";
            string oid_max_ye = "";
            string oid_value = "";
            string oid_value_cya = "";
            string oid_value_mag = "";
            string oid_value_ye = "";
            string strBasex1 = "";
            string strBasex2 = "";
            string strBasex3 = "";
            string strBasex4 = "";
            string strBuff = "";
            bool found;
            string[] modelsToMatch;

            modelsToMatch = new string[] {
                "ApeosPort-V C55",
                "Color 550",
                "Color 560",
                "Color 570",
                "Color EX C60",
                "Color EX C70",
                "Color C60",
                "Color C70",
                "PrimeLink C9065",
                "EX C9065/C9070",
                "EX C9265/C9275/C9281",
                "Versalink B415",
                "Versant 80",
                "Versant 180",
                "Versant 280" };

            // Models starting with one of these names take the walking path, which finds each
            // colour wherever it sits in the table.
            if (ModelMatcher.ModelStartsWith(printerinfo, modelsToMatch))
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyInformation", "Before"));

                // The three roots are the description, capacity and value columns, the same roots
                // Parse passes to GetPartsInformation.
                GetSupplyInformation(api, printerinfo,
                    "1.3.6.1.2.1.43.11.1.1.6.1",
                    "1.3.6.1.2.1.43.11.1.1.8.1",
                    "1.3.6.1.2.1.43.11.1.1.9.1");

                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyInformation", "After"));
            }
            else
            {
                //=====================================================
                strBuff = "";
                found = false;
                // Index 1 counts as a supply description when it mentions ink, cartridge or toner
                // and names a colour; then all four probes switch to the description OIDs.
                strBuff = api.GetOid(oid_base);
                if (strBuff.ToUpper().Contains("INK") ||
                    strBuff.ToUpper().Contains("CARTRIDGE") ||
                    strBuff.ToUpper().Contains("TONER"))
                {
                    if (SupplyPart.BlackCheck(strBuff) ||
                        SupplyPart.CyanCheck(strBuff) ||
                        SupplyPart.MagentaCheck(strBuff) ||
                        SupplyPart.YellowCheck(strBuff))
                    {
                        found = true;
                    }
                }
                if (found == true)
                {
                    oid_basex1 = oid_base;
                    oid_basex2 = oid_base2;
                    oid_basex3 = oid_base3;
                    oid_basex4 = oid_base4;
                }
                //=========================
                strBasex1 = api.GetOid(oid_basex1);
                strBasex2 = api.GetOid(oid_basex2);
                strBasex3 = api.GetOid(oid_basex3);
                strBasex4 = api.GetOid(oid_basex4);
                // A probe that returned empty text falls back to the description OID of the same
                // index.
                if (strBasex1 == "")
                    strBasex1 = api.GetOid(oid_base);
                if (strBasex2 == "")
                    strBasex2 = api.GetOid(oid_base2);
                if (strBasex3 == "")
                    strBasex3 = api.GetOid(oid_base3);
                if (strBasex4 == "")
                    strBasex4 = api.GetOid(oid_base4);
                //
                if (SupplyPart.BlackCheck(strBasex1) == true)
                {
                    // Each of the four texts is checked for every colour and the capacity and
                    // level OIDs of that index are taken; later indexes override earlier ones, so
                    // a colour named at both index 1 and 3 uses index 3.
                    oid_max = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    oid_value = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (SupplyPart.CyanCheck(strBasex1) == true)
                {
                    oid_max_cya = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    oid_value_cya = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (SupplyPart.MagentaCheck(strBasex1) == true)
                {
                    oid_max_mag = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    oid_value_mag = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                if (SupplyPart.YellowCheck(strBasex1) == true)
                {
                    oid_max_ye = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    oid_value_ye = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
                //
                if (SupplyPart.BlackCheck(strBasex2) == true)
                {
                    oid_max = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    oid_value = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                if (SupplyPart.CyanCheck(strBasex2) == true)
                {
                    oid_max_cya = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    oid_value_cya = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                if (SupplyPart.MagentaCheck(strBasex2) == true)
                {
                    oid_max_mag = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    oid_value_mag = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                if (SupplyPart.YellowCheck(strBasex2) == true)
                {
                    oid_max_ye = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                    oid_value_ye = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                }
                //
                if (SupplyPart.BlackCheck(strBasex3) == true)
                {
                    oid_max = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    oid_value = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                if (SupplyPart.CyanCheck(strBasex3) == true)
                {
                    oid_max_cya = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    oid_value_cya = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                if (SupplyPart.MagentaCheck(strBasex3) == true)
                {
                    oid_max_mag = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    oid_value_mag = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                if (SupplyPart.YellowCheck(strBasex3) == true)
                {
                    oid_max_ye = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                    oid_value_ye = "1.3.6.1.2.1.43.11.1.1.9.1.3";
                }
                //
                if (SupplyPart.BlackCheck(strBasex4) == true)
                {
                    oid_max = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    oid_value = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                if (SupplyPart.CyanCheck(strBasex4) == true)
                {
                    oid_max_cya = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    oid_value_cya = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                if (SupplyPart.MagentaCheck(strBasex4) == true)
                {
                    oid_max_mag = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    oid_value_mag = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                if (SupplyPart.YellowCheck(strBasex4) == true)
                {
                    oid_max_ye = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                    oid_value_ye = "1.3.6.1.2.1.43.11.1.1.9.1.4";
                }
                //
                if (oid_max == "" &&
                    oid_value == "")
                {
                    // When no text named black, the first of index 1 or 2 mentioning toner or ink
                    // is used as black.
                    if (strBasex1.ToUpper().Contains("TONER") ||
                        strBasex1.ToUpper().Contains("INK"))
                    {
                        oid_max = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                        oid_value = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                    }
                    else if (strBasex2.ToUpper().Contains("TONER") ||
                             strBasex2.ToUpper().Contains("INK"))
                    {
                        oid_max = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                        oid_value = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                    }
                }
                //================
                printerinfo.Black.value = GetSupplyLevelXerox(api, oid_max, oid_value, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
                // GetSupplyLevelXerox returns a percentage or the default; the origin records
                // level OID and capacity OID and is set only for values of zero or more.
                if (printerinfo.Black.value >= 0)
                {
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(oid_value+"/"+ oid_max);
                    //=============================
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "Phaser 3635MFP" }))
                    {
                        // Phaser 3635MFP: the black part number is whatever follows 'P/N ' in the
                        // index 1 description; e.g. 'Black Toner P/N ABC123' gives 'ABC123'.
                        string oid_tmp = "1.3.6.1.2.1.43.11.1.1.6.1.1";
                        string strTemp = api.GetOid(oid_tmp);
                        if (strTemp.Contains("P/N"))
                        {
                            string strPN = strTemp.Substring(strTemp.IndexOf("P/N ") + 4);
                            if (string.IsNullOrEmpty(strPN) == false)
                            {
                                jsonSupplyRoot.SetBlackPartNumber(strPN);
                            }
                        }
                    }
                    //=============================
                }
                // Colour levels are read only when ColorSupport is already Yes at this point in
                // Parse.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.Cyan.value = GetSupplyLevelXerox(api, oid_max_cya, oid_value_cya, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                    if (printerinfo.Cyan.value >= 0)
                    {
                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(oid_value_cya + "/" + oid_max_cya);
                    }
                    printerinfo.Magenta.value = GetSupplyLevelXerox(api, oid_max_mag, oid_value_mag, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                    if (printerinfo.Magenta.value >= 0)
                    {
                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(oid_value_mag + "/" + oid_max_mag);
                    }
                    printerinfo.Yellow.value = GetSupplyLevelXerox(api, oid_max_ye, oid_value_ye, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                    if (printerinfo.Yellow.value >= 0)
                    {
                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(oid_value_ye + "/" + oid_max_ye);
                    }
                }
            }
            //--------------------------------
            SuppliesParser parser = new SuppliesParser(TTrace, api);
            // The Xerox-specific parser is used only for install dates, after the generic keyword
            // parser has run.
            var parser2 = new XeroxSuppliesParser(TTrace, api);
            //
            List<SupplyItem> supplyList;
            // The keyword parser reads the description, capacity and level columns; it gets the
            // single-tag arrays (K), (M), (C) and (Y) and the 'Reorder Number ' text in their
            // slots, with null in the remaining ones.
            supplyList = parser.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9"
                            , new string[] { "(K)" },
                              new string[] { "(M)" },
                              new string[] { "(C)" },
                              new string[] { "(Y)" },
                              null,
                              null,
                              new string[] { "Reorder Number " },
                              null);
            //--------------------------------
            SuppliesMapper suppliesMapper = new SuppliesMapper();
            // The parsed items are mapped into jsonSupplyRoot and install dates are added, so this
            // part runs even when the level paths above found nothing.
            suppliesMapper.MapToJsonSupply(supplyList, jsonSupplyRoot);
            //--------------------------------
            parser2.ParseInstallDate(printerinfo, jsonSupplyRoot);
            //--------------------------------
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
        }

        /// <summary>
        /// Returns a supply level as a percentage of capacity, or defaultValue when the device does
        /// not answer, the capacity is not positive or the level is negative. Levels with a
        /// capacity above 100 are also stored with raw numbers in jsonSupplyRoot under the colour
        /// named by tonerType. A result of exactly 100 is read again before it is accepted.
        /// </summary>
        private int GetSupplyLevelXerox(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelXerox", "Start"));
            
            snmpStatus = SnmpStatus.None;
            int defv = defaultValue;
            int max = 0;
            //
            int cur = 0;
            // Level first; a result equal to the default is read once more.
            cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            if (cur == defaultValue)
            {
                 cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            }
            // A non-responding device returns the default without reading capacity.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelXerox", "End 1"));
                
                return defv;
            }
           
            // The sentinel -3 returns 100 straight away, with no capacity read and nothing stored
            // in jsonSupplyRoot.
            if (cur == -3)
            {
                defv = 100;
            }
            else
            {
                // Capacity is read with the same retry on default, and a non-responding device
                // again returns the default.
                max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                if (max == defaultValue)
                {
                    max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                }

                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelXerox", "End 2"));

                    return defv;
                }
                 
                if (max > 0)
                {
                    // Integer percentage rounding down: level 450 of capacity 900 gives 50, and
                    // level 899 gives 99. A negative level or result falls back to the default.
                    defv = (100 * cur) / max;

                    if (defv < 0 || cur < 0)
                    {
                        defv = defaultValue;
                    }
                    else if (max > 100)
                    {
                        // Capacities above 100 store capacity, level and percentage text for the
                        // named colour; with a capacity of 100 or below nothing is stored.
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                        }
                    }
                    //full level: read both values again
                    if (defv == 100)
                    {
                        // A computed 100 triggers a full re-read of capacity and level, and the
                        // second result replaces the first, jsonSupplyRoot entry included; a
                        // non-positive capacity on the re-read yields the default.
                        max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                        if (max == defaultValue)
                        {
                            max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                        }
                        if (max > 0)
                        {
                            cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                            if (cur == defaultValue)
                            {
                                cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                            }
                            defv = (100 * cur) / max;

                            if (defv < 0 || cur < 0)
                            {
                                defv = defaultValue;
                            }
                            else if (max > 100)
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                                }
                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                                }
                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                                }
                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), defv.ToString());
                                }
                            }
                        }
                        else
                        {
                            defv = defaultValue;
                        }
                    }
                }
                else
                {
                    // A capacity of zero or below gives the default.
                    defv = defaultValue;
                }
            }
            
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelXerox", "End"));
            
            return defv;
        }

        /// <summary>
        /// Walks the supply description column from originalOID and, for each description
        /// containing TONER that names a colour, derives that colour's capacity and level OIDs by
        /// swapping the column prefix. It then computes black on every call, and cyan, yellow and
        /// magenta only for colour devices, writing percentages straight into printerinfo.
        /// </summary>
        private void GetSupplyInformation(IApi api, AuditInfo printerinfo, string originalOID, string maxOID, string valueOID)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyInformation", "Start"));


            string valBlack = "";
            string valCyan = "";
            string valYel = "";
            string valMagenta = "";

            string strBlack = "";
            string strCyan = "";
            string strYel = "";
            string strMagenta = "";

            //==========================
            string oidRootMax = maxOID;
            // Column roots: descriptions are walked under oidRootName, and the same suffix under
            // oidRootMax is the capacity and under oidRootVal the level.
            string oidRootVal = valueOID;
            string oidRootName = originalOID;
            //
            try
            {
                //====================
                IpAddress ip = new IpAddress(printerinfo.Ip);
                UdpTarget target = new UdpTarget((System.Net.IPAddress)ip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                Oid rootStartOid = new Oid(oidRootName);
                Oid rootNextOid = (Oid)rootStartOid.Clone();
                // Same GetNext loop, request id handling and stop conditions as the meter walk in
                // Parse.
                Pdu pdu = new Pdu(PduType.GetNext);
                //
                while (rootNextOid != null)
                {
                    //============================
                    if (pdu.RequestId != 0)
                    {
                        pdu.RequestId += 1;
                    }
                    //============================
                    pdu.VbList.Clear();
                    pdu.VbList.Add(rootNextOid);
                    //============================
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyInformation", rootNextOid.ToString()));
                    //============================
                    SnmpPacket result = api.Request(target, pdu);
                    if (result == null)
                    {
                        rootNextOid = null;
                        break;
                    }
                    //============================
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        rootNextOid = null;
                        break;
                    }
                    //============================
                    if (result.Pdu.VbList.Count != 1)
                    {
                        rootNextOid = null;
                        break;
                    }
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        rootNextOid = null;
                        break;
                    }
                    //============================
                    foreach (Vb v in result.Pdu.VbList)
                    {
                        if (rootStartOid.IsRootOf(v.Oid))
                        {
                            if (v.Value.ToString().ToUpper().Contains("TONER"))
                            {
                                if (SupplyPart.BlackCheck(v.Value.ToString()))
                                {
                                    if (strBlack.Length == 0)
                                    {
                                        // Only the first match per colour is kept. Example: 'Cyan
                                        // Toner' at ...43.11.1.1.6.1.3 gives capacity ...8.1.3 in
                                        // strCyan and level ...9.1.3 in valCyan. A description
                                        // that passes more than one colour check fills each of
                                        // those colours.
                                        strBlack = v.Oid.ToString().Replace(oidRootName, oidRootMax);
                                        valBlack = v.Oid.ToString().Replace(oidRootName, oidRootVal);
                                    }
                                }

                                if (SupplyPart.MagentaCheck(v.Value.ToString()))
                                {
                                    if (strMagenta.Length == 0)
                                    {
                                        strMagenta = v.Oid.ToString().Replace(oidRootName, oidRootMax);
                                        valMagenta = v.Oid.ToString().Replace(oidRootName, oidRootVal);
                                    }
                                }

                                if (SupplyPart.YellowCheck(v.Value.ToString()))
                                {
                                    if (strYel.Length == 0)
                                    {
                                        strYel = v.Oid.ToString().Replace(oidRootName, oidRootMax);
                                        valYel = v.Oid.ToString().Replace(oidRootName, oidRootVal);
                                    }
                                }

                                if (SupplyPart.CyanCheck(v.Value.ToString()))
                                {
                                    if (strCyan.Length == 0)
                                    {
                                        strCyan = v.Oid.ToString().Replace(oidRootName, oidRootMax);
                                        valCyan = v.Oid.ToString().Replace(oidRootName, oidRootVal);
                                    }
                                }
                            } //(v.Value.ToString().ToUpper().Contains("TONER"))
                            //
                            rootNextOid = v.Oid;
                        }
                        else
                            rootNextOid = null;
                    }
                }
                target.Close();
            }
            catch (Exception e)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyInformation", e.Message));
            }
            // The intMaxVal variables hold the level read from the val OIDs, and intVal holds the
            // capacity read from the str OIDs.
            int intMaxValBlack = 0;
            int intMaxValCyan = 0;
            int intMaxValMagenta = 0;
            int intMaxValYellow = 0;
            int intVal = 0;
            //=======================================================
            //Black
            intMaxValBlack = api.GetOidNumber(valBlack);
            // A level of -3 gives 100 and skips the capacity read.
            if (intMaxValBlack == -3)
            {
                printerinfo.Black.value = 100;
                printerinfo.Black.origin = Origin.SetSnmpOrigin(valBlack);
            }
            else
            {
                intVal = api.GetOidNumber(strBlack);
                if (intVal > 0)
                {
                    // The percentage is level times 100 over capacity, in integer division: 450 of
                    // 900 gives 50. The origin is built from the two read numbers rather than from
                    // the OIDs. A negative result falls back to the default, and capacities above
                    // 100 also go into jsonSupplyRoot as capacity, level and percentage.
                    printerinfo.Black.value = (100 * intMaxValBlack) / intVal;
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(intMaxValBlack.ToString()+"/"+ intVal.ToString());
                    if (printerinfo.Black.value < 0)
                    {
                        printerinfo.Black.value = printerinfo.defaultValue;
                        printerinfo.Black.origin = Origin.ResetOrigine();
                    }
                    else if (intVal > 100)
                    {
                        jsonSupplyRoot.SetBlackTonelLevel(intVal.ToString(), intMaxValBlack.ToString(), printerinfo.Black.value.ToString());
                    }
                }
                else
                {
                    // A capacity of zero or below leaves the default with a reset origin.
                    printerinfo.Black.value = printerinfo.defaultValue;
                    printerinfo.Black.origin = Origin.ResetOrigine();
                }
            }
            //Cyan
            if (printerinfo.ColorSupport.value == "Yes")
            {
                // Colour levels follow the black pattern and are computed only when ColorSupport
                // is Yes; yellow is handled before magenta.
                intMaxValCyan = api.GetOidNumber(valCyan);
                if (intMaxValCyan == -3)
                {
                    printerinfo.Cyan.value = 100;
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(valCyan);
                }
                else
                {
                    intVal = api.GetOidNumber(strCyan);
                    if (intVal > 0)
                    {
                        printerinfo.Cyan.value = (100 * intMaxValCyan) / intVal;
                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(intMaxValCyan.ToString() + "/" + intVal.ToString());
                        //
                        if (printerinfo.Cyan.value < 0)
                        {
                            printerinfo.Cyan.value = printerinfo.defaultValue;
                            printerinfo.Cyan.origin = Origin.ResetOrigine();
                        }
                        else if (intVal > 100)
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(intVal.ToString(), intMaxValCyan.ToString(), printerinfo.Cyan.value.ToString());
                        }
                    }
                    else
                    {
                        printerinfo.Cyan.value = printerinfo.defaultValue;
                        printerinfo.Cyan.origin = Origin.ResetOrigine();
                    }
                }
                //Yellow
                intMaxValYellow = api.GetOidNumber(valYel);
                if (intMaxValYellow == -3)
                {
                    printerinfo.Yellow.value = 100;
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(valYel);
                }
                else
                {
                    intVal = api.GetOidNumber(strYel);
                    if (intVal > 0)
                    {
                        printerinfo.Yellow.value = (100 * intMaxValYellow) / intVal;
                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(intMaxValYellow.ToString() + "/" + intVal.ToString());
                        //
                        if (printerinfo.Yellow.value < 0)
                        {
                            printerinfo.Yellow.value = printerinfo.defaultValue;
                            printerinfo.Yellow.origin = Origin.ResetOrigine();
                        }
                        else if (intVal > 100)
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(intVal.ToString(), intMaxValYellow.ToString(), printerinfo.Yellow.value.ToString());
                        }
                    }
                    else
                    {
                        printerinfo.Yellow.value = printerinfo.defaultValue;
                        printerinfo.Yellow.origin = Origin.ResetOrigine();
                    }
                }
                //Magenta
                intMaxValMagenta = api.GetOidNumber(valMagenta);
                if (intMaxValMagenta == -3)
                {
                    printerinfo.Magenta.value = 100;
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(valMagenta);
                }
                else
                {
                    intVal = api.GetOidNumber(strMagenta);
                    if (intVal > 0)
                    {
                        printerinfo.Magenta.value = (100 * intMaxValMagenta) / intVal;
                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(intMaxValMagenta.ToString() + "/" + intVal.ToString());
                        //
                        if (printerinfo.Magenta.value < 0)
                        {
                            printerinfo.Magenta.value = printerinfo.defaultValue;
                            printerinfo.Magenta.origin = Origin.ResetOrigine();
                        }
                        else if (intVal > 100)
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(intVal.ToString(), intMaxValMagenta.ToString(), printerinfo.Magenta.value.ToString());
                        }
                    }
                    else
                    {
                        printerinfo.Magenta.value = printerinfo.defaultValue;
                        printerinfo.Magenta.origin = Origin.ResetOrigine();
                    }
                }
            }
            //
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyInformation", "End"));
        }

        /// <summary>
        /// Fetches the usage report page over HTTP, strips its markup and takes the colour and
        /// black-and-white counts from the text between the ' 131 ' and ' 132 ' markers, replacing
        /// TotalColor and TotalMono with an HTML origin. With withFullTrace the raw page is saved
        /// under pathLogFiles with the IP and a timestamp in the file name.
        /// </summary>
        private void GetXerox(IApi api, AuditInfo auditinfo)
        {
            //=============================
            string html_uri = "";
            //
            html_uri = "/view_usage_profile_report";
            if (string.IsNullOrEmpty(html_uri))
                return;
            //=============================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetXerox", "Start"));
            //=============================
            string xerox_mono = "0";
            // Counts start as the text '0'. When ' 131 ' is present but 'Color:' is not, data
            // still holds the text after the marker, so both totals are then written as zero.
            string xerox_color = "0";
            string xerox_blank = "0";
            //====================
            string _res = api.GetHTTPURI("", html_uri, 65001);
            //====================
            if (withFullTrace)
                System.IO.File.WriteAllText(pathLogFiles + "\\Xerox-" + auditinfo.Ip.ToString() + "-HTTP-GetXerox-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", _res == null ? "" : _res);
            //====================
            if (_res == null)
                return;

            //====================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetXerox", Environment.NewLine + _res));
            //
            string theoutput = api.StripHTML(_res);
            //====================
            string data = "";
            // The text must contain ' 131 ' and after it 'Color:'; from 'Color:' on it is cut at '
            // 132 ' and at the first carriage return, and tabs become spaces.
            if (theoutput.Contains(" 131 "))
            {
                data = theoutput.Substring(theoutput.IndexOf(" 131 "));
                if (data.Contains("Color:"))
                {
                    data = data.Substring(data.IndexOf("Color:"));
                    if (data.Contains(" 132 "))
                    {
                        data = data.Substring(0, data.IndexOf(" 132 "));
                    }
                    if (data.Contains("\r"))
                    {
                        data = data.Substring(0, data.IndexOf('\r'));
                    }
                    //
                    data = data.Replace('\t', ' ');
                    //
                    string[] strings = data.Split(',');
                    // Fields are comma separated and fixed offsets skip each label, the offsets 15
                    // and 7 also covering the space after each comma: 'Color: 120, Black & White:
                    // 340, Blank: 5' splits into 'Color: 120', ' Black & White: 340' and ' Blank:
                    // 5', yielding ' 120' and ' 340', whose leading spaces Convert.ToInt32
                    // accepts.
                    for (int i = 0; i < strings.Length; i++)
                    {
                        if (strings[i].ToLower().Contains("color:"))
                        {
                            xerox_color = strings[i].Substring(6);
                        }
                        if (strings[i].ToLower().Contains("black & white:"))
                        {
                            xerox_mono = strings[i].Substring(15);
                        }
                        if (strings[i].ToLower().Contains("blank:"))
                        {
                            xerox_blank = strings[i].Substring(7);
                        }
                    }
                }
            }
            //=============================
            try
            {
                // If the marker is missing, nothing is written and the existing totals are kept.
                if (data.Length > 0)
                {
                    // Colour is written before mono, so a conversion failure on the mono text
                    // leaves the new colour value in place; the failure is only traced.
                    auditinfo.TotalColor.value = Convert.ToInt32(xerox_color);
                    auditinfo.TotalColor.origin = Origin.SetHtmlOrigin(html_uri);
                    auditinfo.TotalMono.value = Convert.ToInt32(xerox_mono);
                    auditinfo.TotalMono.origin = Origin.SetHtmlOrigin(html_uri);
                }
            }
            catch (Exception e)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetXerox", e.Message));
            }
            //=============================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetXerox", "End"));
        }

        /// <summary>
        /// Reads the Fuji status page, takes the fourth comma-separated field of its 'var spcs='
        /// line as front panel text, and reports whether FrontPanel is non-empty afterwards. It
        /// returns false when the page cannot be fetched, and with withFullTrace saves the raw page
        /// under pathLogFiles.
        /// </summary>
        private bool TryGetFujiXeroxFrontPanelStatus(IApi api, AuditInfo auditinfo)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetXerox", "Start"));
            //=============================
            string html_uri = "/stgen.htm";
            //====================
            string _res = api.GetHTTPURI("", html_uri, 65001);
            //====================
            if (withFullTrace)
                System.IO.File.WriteAllText(pathLogFiles + "\\FujiXerox-" + auditinfo.Ip.ToString() + "-HTTP-GetFujiXeroxAlerts-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", _res == null ? "" : _res);
            //
            if (_res == null)
                return false;
            //====================
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetFujiXeroxAlerts", Environment.NewLine + _res));
            //====================
            if (_res.ToUpper().Contains("charset=Shift_JIS".ToUpper()))
            {
                // The first fetch uses code page 65001; a page declaring charset=Shift_JIS is
                // fetched again with code page 932 so its text decodes in that encoding.
                _res = api.GetHTTPURI("", html_uri, 932);
            }
            //===========================
            //Get spcs variable
            if (_res.Contains("var spcs="))
            {
                // 9 is the length of 'var spcs=', and the value runs to the next newline minus one
                // character. Example: 'var spcs=1,2,3,Ready;' followed by a newline gives
                // '1,2,3,Ready', whose fourth field 'Ready' is stored.
                int pos = _res.IndexOf("var spcs=") + 9;
                int pos1 = _res.IndexOf("\n", pos);
                //
                var spcs = _res.Substring(pos, pos1 - pos - 1);
                //===========================
                string[] index1 = spcs.Split(',');
                if (index1.Length >= 4)
                {
                    // Fewer than four fields leaves FrontPanel as it was.
                    auditinfo.FrontPanel.value = index1[3];
                    auditinfo.FrontPanel.origin = Origin.SetHtmlOrigin("/stgen.htm");
                }
            }
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetFujiXeroxAlerts", "End"));
            // Only the field is tested, so a FrontPanel value set before this call also counts as
            // success.
            return string.IsNullOrEmpty(auditinfo.FrontPanel.value) == false;
        }

        /// <summary>
        /// Sets the device type and two Yes/No flags through api.DefinePrinter for listed model
        /// prefixes; the first list that matches wins and the method returns. The fourth argument
        /// is No only for mono_printers and mono_mfp and Yes for all other lists. Models in no list
        /// are left to the later detection steps in Parse.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            string[] printers_plus_scanner = new string[] { "VersaLink C405", "VersaLink C415", "VersaLink C505", "VersaLink C605" };
            string[] tricolor_printers_plus_scanner = new string[] { "Versant 80" };
            string[] printers = new string[] { "VersaLink C400", "VersaLink C500", "VersaLink C600" };
            string[] mfp_with_single_couleur = new string[] { "ApeosPort-VII C22", "ApeosPort-V C55", "AltaLink C8055", "AltaLink C8055", "AltaLink C8130", "AltaLink C8135", "AltaLink C8145", "AltaLink C8155", "AltaLink C8170", "Color 550", "Color 560", "Color 570", "Color EX C60", "Color EX C70", "Color C60", "Color C70", "WorkCentre 7845", "WorkCentre 7855", "ColorQube 9201", "ColorQube 9202", "ColorQube 9203", "ColorQube 9301", "ColorQube 9302", "ColorQube 9303", "PrimeLink C9065" , "EX C9065/C9070" , "VersaLink C7020", "VersaLink C7025", "VersaLink C7030", "VersaLink C7130" };
            string[] mono_printers = new string[] { "VersaLink B405" };
            string[] mono_mfp = new string[] { "VersaLink B7030", "VersaLink B7125", "VersaLink B7130", "VersaLink B7135", "WorkCentre 5855" };
            //
            if (ModelMatcher.ModelStartsWith(printerinfo, printers_plus_scanner))
            {
                // Order matters where prefixes overlap: a VersaLink C405 stops here before the
                // later lists are consulted.
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            //
            if (ModelMatcher.ModelStartsWith(printerinfo, tricolor_printers_plus_scanner))
            {
                // The 'Versant 80' prefix also matches longer names such as 'Versant 80 Press with
                // EFI Fiery'.
                api.DefinePrinter(printerinfo, "Prn", "Yes", "Yes");
                return;
            }
            //
            if (ModelMatcher.ModelStartsWith(printerinfo, printers))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            //
            if (ModelMatcher.ModelStartsWith(printerinfo, mfp_with_single_couleur))
            {
                // The longest list; every entry gets type Mfp with both flags Yes.
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            //
            if (ModelMatcher.ModelStartsWith(printerinfo, mono_printers))
            {
                // VersaLink B405 gets type Mfp with both flags No.
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            //
            if (ModelMatcher.ModelStartsWith(printerinfo, mono_mfp))
            {
                // These models get Yes for the third argument and No for the fourth.
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                //
                return;
            }
        }
    }
}
