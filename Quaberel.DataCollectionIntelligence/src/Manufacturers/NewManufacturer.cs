/*
 * Reads a printer's identity, capabilities, alerts, supply levels, page counters and parts codes
 * over SNMP through an IApi, and writes every result into the AuditInfo passed by reference. Each
 * value is tagged with an Origin that records whether it was set statically, read from named OIDs,
 * or calculated from other fields. Parse is the entry point, and its Task argument decides which
 * sections run. Supply reading goes through GetSupplyFullNEW, which matches supply descriptions in
 * slots one to four to colors and then calls GetSupplyLevelNEW for each color. Those two methods
 * share the snmpStatus and jsonSupplyRoot fields. Many counters are derived from values filled by
 * earlier sections, so the order of the sections in Parse matters.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Holds per-instance state that lives across calls. jsonSupplyRoot is created once with the
    /// object and is not reset here, so toner data written by one Parse call stays until a later
    /// call overwrites it.
    /// </summary>
    public class NewManufacturer
    {
        /// <summary>
        /// Passed to SuppliesParser during supply reading. Nothing in this class assigns it, so it
        /// carries whatever value the caller set.
        /// </summary>
        public AppTrace TTrace;
        public bool withFullTrace;
        /// <summary>
        /// Status of the most recent SNMP read that reports one. GetSupplyLevelNEW checks it for
        /// NotResponding, and the counter reads in Parse overwrite it through their out argument.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Receives raw max and current toner figures from GetSupplyLevelNEW, and the
        /// keyword-matched supplies from SuppliesMapper.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new();
        private Task task;
        /// <summary>
        /// Fills printerinfo in stages: identity, capabilities, alerts, supplies, counters, derived
        /// totals, device type, color detection, and parts. A section runs only when task is Full
        /// or one of the task values listed in its condition.
        /// </summary>
        public void Parse(IApi api, ref AuditInfo printerinfo, Task _task, string vendor, string obj)
        {
            task = _task;
            // Passed to the model and serial-number reads so the returned strings are decoded with
            // this code page.
            string CodePage = "XXX";
            // These static values are written before the Discovery check, so even a Discovery run
            // leaves them set.
            printerinfo.PrinterManufacturer.value = "Xxx";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Xxx";
            
            // Discovery runs stop here. Nothing is read from the device for that task.
            if (task==Task.Discovery)
            {
                //This is for Bulk command request only, for this bulk request, let's not parse anything
                return;
            }
            
            //*** GENERAL PARAMETERS
            string manufacturer_oidname = "";
            string model_oidname = "";
            // Writes manufacturer and model directly into printerinfo instead of returning them.
            api.GetPrinterModel(manufacturer_oidname, model_oidname, printerinfo, CodePage);

            // The manufacturer was set to a non-empty value above, so this early return happens
            // only when GetPrinterModel replaced it with an empty string and also left the model
            // empty. In that case no other field is read.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                return;
            }

            string serial_oidname = "";
            string serial_backupoid = "";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(serial_oidname, serial_backupoid, CodePage);
            // An empty serial number gets exactly one more attempt with the same OIDs. A second
            // empty result is kept as is.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(serial_oidname, serial_backupoid, CodePage);
            }
            
            // Passes the device IP stored in printerinfo along with the true flag.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);

            string name_oidname = "";
            string name_backupoid = "";
            printerinfo.PrinterName = api.GetPrinterName(name_oidname, name_backupoid);

            string installdate_oidname = "";
            // Like GetPrinterModel, this call writes its result into printerinfo itself.
            api.GetInstallDate(installdate_oidname, printerinfo);

            string modelnumber_oidname = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(modelnumber_oidname);

            string firmware_oidname = "";
            // The three trailing firmware arguments are passed as empty strings.
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmware_oidname, "", "", "");

            string location_oidname = "";
            string location_backupoid = "";
            printerinfo.PrinterLocation = api.GetPrinterLocation(location_oidname,location_backupoid);

            // The contact is read only when no earlier step has already filled it.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                string contact_oidname = "1.3.6.1.2.1.1.4.0";
                string contact_backupoid = "";
                printerinfo.PrinterContact =
                    api.GetPrinterContact(contact_oidname, contact_backupoid);
            }

            // Network support is always reported as Yes with a static origin, whatever the device
            // answers.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);

            // Laser support is queried only when empty. It checks three OIDs, and printerinfo is
            // passed so the call can use values already collected.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                string LaserPCL_oidname = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string LaserPostcript_oidname = "1.3.6.1.2.1.43.11.1.1.5.1.1"; //(Post version)
                string LaserPrinter_oidname = "1.3.6.1.2.1.43.11.1.1.5.1.2"; //(Printer version)
                printerinfo.LaserSupport = api.GetLaserSupport(LaserPCL_oidname, LaserPostcript_oidname,
                    LaserPrinter_oidname, printerinfo);
            }
            
            // Duplex support is read with no OIDs from this class.
            printerinfo.DuplexSupport = api.GetDuplexSupport();

            // Color support is needed by the supply section, which reads cyan, magenta and yellow
            // only when ColorSupport is "Yes". That is why it is determined here for Supply as
            // well as for Meters.
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                string CodePCL_oidname = "1.3.6.1.2.1.43.10.2.1.6.1.1"; // (PCL) //case is "PCLXLJCLCOLOR" and "COLOR"
                string CodePrinter_oidname = "1.3.6.1.2.1.43.11.1.1.5.1.2"; //(Printer Language)

                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    printerinfo.ColorSupport = api.GetColorSupport(CodePCL_oidname, CodePrinter_oidname, printerinfo);
                }
            }


            //*** ADVANCED PARAMETERS
            if (task == Task.Alert || task == Task.Full)
            {
                // Alert codes and front-panel text are read from two OIDs, with null as the second
                // argument to each call.
                string alertcode_oidname = "1.3.6.1.2.1.43.18.1.1.8.1";
                string alertdescr_oidname = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(alertcode_oidname, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(alertdescr_oidname, null);
            }
            
            //*** READ SUPPLY
            if (task == Task.Supply || task == Task.Full)
            {
                // Resets the shared status before supply reading, because GetSupplyLevelNEW
                // decides by it whether to give up.
                snmpStatus = SnmpStatus.None;
                // The supply read is repeated once when the levels look suspicious. For a color
                // device that means all four colors at 0, or all four at 100. For any other device
                // it means black at 0 or 100. For example, a mono device reporting black 100 is
                // read a second time, and the second result replaces the first.
                GetSupplyFullNEW(api, ref printerinfo);
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    if ((printerinfo.Black.value == 0 && printerinfo.Cyan.value == 0 && printerinfo.Magenta.value == 0 &&
                         printerinfo.Yellow.value == 0) ||
                        (printerinfo.Black.value == 100 && printerinfo.Cyan.value == 100 &&
                         printerinfo.Magenta.value == 100 && printerinfo.Yellow.value == 100))
                    {
                        GetSupplyFullNEW(api, ref printerinfo);
                    }
                }
                else
                {
                    if (printerinfo.Black.value == 0 || printerinfo.Black.value == 100)
                    {
                        GetSupplyFullNEW(api, ref printerinfo);
                    }
                }
            }
            
            //*** COUNTERS
            string engine_oidname = "";
            // Engine count falls back in four steps: the primary OID, the primary again if the
            // result is 0, then the backup OID, then the backup again. Each step happens only
            // while the value is still 0. Once the backup is tried, the origin names the backup
            // OID even if it also returns 0.
            string engine_backup_oidname = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            printerinfo.EngineCount.value = api.GetOidNumber(engine_oidname, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engine_oidname);
            if (printerinfo.EngineCount.value == 0)
            {
                 printerinfo.EngineCount.value = api.GetOidNumber(engine_oidname, 0, out snmpStatus);
            }
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engine_backup_oidname, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engine_backup_oidname);
                if (printerinfo.EngineCount.value == 0)
                {
                     printerinfo.EngineCount.value = api.GetOidNumber(engine_backup_oidname, 0, out snmpStatus);
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                string mono_oidname = "";
                // A zero mono total is read once more before the calculations below use it.
                printerinfo.TotalMono.value = api.GetOidNumber(mono_oidname, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(mono_oidname);
                if (printerinfo.TotalMono.value == 0)
                {
                     printerinfo.TotalMono.value = api.GetOidNumber(mono_oidname, 0, out snmpStatus);
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                string color_oidname = "";
                // Same single retry as for mono, before TotalColor feeds the calculations that
                // follow.
                printerinfo.TotalColor.value = api.GetOidNumber(color_oidname, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(color_oidname);
                if (printerinfo.TotalColor.value == 0)
                {
                     printerinfo.TotalColor.value = api.GetOidNumber(color_oidname, 0, out snmpStatus);
                }

                //CALCULATION MANAGEMENT
                if (printerinfo.TotalMono.value == 0)
                {
                    // When TotalMono is 0 and TotalColor equals EngineCount, the whole count is
                    // treated as mono. For example, engine 5000 and color 5000 become mono 5000
                    // and color 0. This branch is also taken when both values are 0.
                    if (printerinfo.TotalColor.value == printerinfo.EngineCount.value)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                        printerinfo.TotalColor.value = 0;
                    }
                    else
                    {
                        // Mono is the engine count minus the color count. For example, engine 5000
                        // minus color 1200 gives mono 3800. The result is not clamped, so a color
                        // count above the engine count gives a negative mono.
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }

                // A zero color count is rebuilt as engine minus mono. For example, engine 5000
                // with mono 3800 gives color 1200. After the equal-count branch above, this gives
                // 5000 - 5000 = 0.
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                }
            }
            
            //  ****** TOTAL MONOCHROMATIC ******
            if (task == Task.Meters || task == Task.Full)
            {
                string printmono_oidname = "";
                string printmonomin_oidname = "";
                // Two OIDs are added together, using the GetOidNumber overload without a default
                // or status.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(printmono_oidname);
                printerinfo.TotalPrintMono.value += api.GetOidNumber(printmonomin_oidname);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(printmono_oidname, printmonomin_oidname);
            }

            //  ****** TOTAL PRINT COLOR ******
            if (task == Task.Meters || task == Task.Full)
            {
                string dplx_incolor_oidname = "";
                // Starts at 0, so a device without color support reports 0 color prints instead of
                // any earlier value.
                printerinfo.TotalPrintColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(dplx_incolor_oidname);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(dplx_incolor_oidname);
                }
            }

            //  ******* TOTAL COPY MONOCHROMATIC *******
            if (task == Task.Meters || task == Task.Full)
            {
                string copymono_oidname = "";
                string copymonomin_oidname = "";
                printerinfo.TotalCopyMono.value = api.GetOidNumber(copymono_oidname);
                printerinfo.TotalCopyMono.value += api.GetOidNumber(copymonomin_oidname);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(copymono_oidname, copymonomin_oidname);
            }

            //  ******* TOTAL COPY COLOR *******
            if (task == Task.Meters || task == Task.Full)
            {
                string copyincolor_oidname = "";
                string copymaxincolor_oidname = "";
                // Reset to 0 and then built up as the sum of two reads.
                printerinfo.TotalCopyColor.value = 0;
                printerinfo.TotalCopyColor.value += api.GetOidNumber(copyincolor_oidname);
                printerinfo.TotalCopyColor.value += api.GetOidNumber(copymaxincolor_oidname);
                printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(copyincolor_oidname, copymaxincolor_oidname);
            }


            //   ************* COLOR AND DOUBLE SIDE CALCULATIONS ************
            if (task == Task.Meters || task == Task.Full)
            {
                // If color is still 0 but the print or copy color counters are positive,
                // TotalColor becomes their sum and mono is recomputed from the engine count. For
                // example, engine 5000 with print color 300 and copy color 200 gives color 500 and
                // mono 4500. This overwrites any mono value set earlier.
                if (printerinfo.TotalColor.value == 0)
                {
                    if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value +
                                                       printerinfo.TotalCopyColor.value;
                        printerinfo.TotalColor.origin =
                            Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }

                if (printerinfo.TotalMono.value == 0)
                {
                    // Mono is rebuilt from print plus copy mono only when it is still 0 and at
                    // least one of them is positive.
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value +
                                                      printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");

                    }
                }
            }

            //  ************* FAX, TOTAL SCAN *************
            if (task == Task.Meters || task == Task.Full)
            {
                string fax_oidname = "";
                string scan_sumMono_and_sumColor = "";
                string scan_SDA = "";
                string scan_SDA_oidname = "";

                printerinfo.TotalFax.value = api.GetOidNumber(fax_oidname);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(fax_oidname);
                
                // The scan total is the sum of three reads, and all three OIDs are recorded in its
                // origin.
                printerinfo.TotalScan.value = api.GetOidNumber(scan_sumMono_and_sumColor);
                printerinfo.TotalScan.value += api.GetOidNumber(scan_SDA);
                printerinfo.TotalScan.value += api.GetOidNumber(scan_SDA_oidname);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(scan_sumMono_and_sumColor, scan_SDA, scan_SDA_oidname);
            }

            //  *********************** MORE PRINTER IMPLEMENTATIONS ************************
            if (task == Task.Meters || task == Task.Full)
            {
                //******* PRINT NORMAL SIMPLEX *******
                string printnormalsimply_oidname = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9";
                string printnormalsimply_colorprints_oidname = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3";
                string printnormalsimply_colorprints_ix6200_oidname = "";
                string printnormalsimply_colorprints_mx410_oidname = "";
                string large_oidname = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1";
                // Normal simplex mono is the sum of two OIDs. Its value is also the baseline for
                // the large-format split below.
                printerinfo.PrintNormalSimplexMono.value = api.GetOidNumber(printnormalsimply_oidname);
                printerinfo.PrintNormalSimplexMono.value += api.GetOidNumber(printnormalsimply_colorprints_oidname);
                printerinfo.PrintNormalSimplexMono.origin = Origin.SetSnmpOrigin(printnormalsimply_oidname, printnormalsimply_colorprints_oidname);
                
                printerinfo.PrintNormalSimplexColor.value =
                    api.GetOidNumber(printnormalsimply_colorprints_ix6200_oidname);
                printerinfo.PrintNormalSimplexColor.value +=
                    api.GetOidNumber(printnormalsimply_colorprints_mx410_oidname);
                printerinfo.PrintNormalSimplexColor.origin = Origin.SetSnmpOrigin(printnormalsimply_colorprints_ix6200_oidname, printnormalsimply_colorprints_mx410_oidname);
                
                //******* PRINT LARGE SIMPLEX *******
                int large_value_from_snmp=api.GetNextOidNumber(large_oidname);
                // The large simplex count is whatever that value exceeds the normal count by. For
                // example, 9000 against 7000 gives 2000. When it is not larger,
                // PrintLargeSimplexMono keeps its previous value and origin.
                if (large_value_from_snmp > printerinfo.PrintNormalSimplexMono.value)
                {
                    printerinfo.PrintLargeSimplexMono.value = large_value_from_snmp - printerinfo.PrintNormalSimplexMono.value;
                    printerinfo.PrintLargeSimplexMono.origin = Origin.SetCalcOrigin(large_oidname+"-PrintNormalSimplexMono");
                }

                //*** CALCULATED TOTALS
                if(printerinfo.TotalPrintMono.value==0)
                {
                    // Used only when no direct print-mono reading exists. The duplex and
                    // large-duplex fields are not set in this method, so they add whatever
                    // printerinfo already holds.
                    printerinfo.TotalPrintMono.value = printerinfo.PrintNormalSimplexMono.value
                                                       + printerinfo.PrintNormalDuplexMono.value
                                                       + printerinfo.PrintLargeSimplexMono.value
                                                       + printerinfo.PrintLargeDuplexMono.value;
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintNormalDuplexMono+PrintLargeSimplexMono+PrintLargeDuplexMono");
                }

                if (printerinfo.TotalPrintColor.value == 0)
                {
                    printerinfo.TotalPrintColor.value = printerinfo.PrintNormalSimplexColor.value +
                                                        printerinfo.PrintNormalDuplexColor.value +
                                                        printerinfo.PrintLargeSimplexColor.value +
                                                        printerinfo.PrintLargeDuplexColor.value;
                    printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintNormalSimplexColor+PrintNormalDuplexColor+PrintLargeSimplexColor+PrintLargeDuplexColor");
                }

                //*** CALCULATED TOTALS
                if (printerinfo.TotalCopyMono.value == 0)
                {
                    // The same fallback for copies. None of the copy component fields are set in
                    // this method, so this sum depends entirely on values already present in
                    // printerinfo.
                    printerinfo.TotalCopyMono.value = printerinfo.CopyNormalSimplexMono.value +
                                                      printerinfo.CopyNormalDuplexMono.value +
                                                      printerinfo.CopyLargeSimplexMono.value +
                                                      printerinfo.CopyLargeDuplexMono.value;
                    printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("CopyNormalSimplexMono+CopyNormalDuplexMono+CopyLargeSimplexMono+CopyLargeDuplexMono");
                }

                if (printerinfo.TotalCopyColor.value == 0)
                {
                    printerinfo.TotalCopyColor.value = printerinfo.CopyNormalSimplexColor.value +
                                                       printerinfo.CopyNormalDuplexColor.value +
                                                       printerinfo.CopyLargeSimplexColor.value +
                                                       printerinfo.CopyLargeDuplexColor.value;
                    printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyNormalSimplexColor+CopyNormalDuplexColor+CopyLargeSimplexColor+CopyLargeDuplexColor");
                }

            }

            //******* PRINTER TYPE ******* 
            if (task == Task.Meters || task == Task.Full)
            {
                string department_workgroup = "1.3.6.1.2.1.25.3.2.1";
                string department_cat = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                // The device type is looked up only when it is empty. printerinfo is passed along
                // with the two OIDs.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    printerinfo.DeviceType = api.GetDeviceType(department_workgroup, department_cat, printerinfo);
                }
            }

            //MONO OR COLOR
            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Color support is only ever upgraded to Yes, never downgraded. Evidence is either
                // a positive cyan, magenta or yellow level (for supply tasks) or a positive color
                // counter. The origin records which evidence was used.
                if (task == Task.Supply || task == Task.Full)
                {
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }

                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }


            //  ********* TOTAL PRINTS *********
            if (task == Task.Meters || task == Task.Full)
            {
                // Print and copy totals are filled from their mono and color parts only when
                // nothing earlier set them.
                if (printerinfo.TotalPrint.value == 0)
                {
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                }

                //  ********* TOTAL COPIES *********
                if (printerinfo.TotalCopy.value == 0)
                {
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

                }
            }

            //*** PARTS CODES ***
            if (task == Task.Parts || task == Task.Full)
            {
                // Parts data is read with the same three table prefixes that the supply parser
                // uses for descriptions, max values and levels.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
            }
        }

        //****************** SupplyFull ******************
        private void GetSupplyFullNEW(IApi api, ref AuditInfo printerinfo)
        {
            // Set only when the slot 1 description read fails. It enables the fallback reads for
            // slots two to four.
            bool UseBackupOids = false;
            string supply_val_oidname = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string supply_val_oidname1 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string supply_val_oidname2 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string supply_val_oidname3 = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            string supply_max_oidname = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string supply_max_oidname1 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string supply_max_oidname2 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string supply_max_oidname3 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
            
            string blackmax_oidname = "";
            string cyanmax_oidname = "";
            string magentamax_oidname = "";
            string yellowmax_oidname = "";
            string blacklevel_oidname = "";
            string cyanlevel_oidname = "";
            string magentalevel_oidname = "";
            string yellowlevel_oidname = "";
            
            // Reads the description strings used to identify which color occupies slots one to
            // four.
            string supplydescr1 = api.GetOid(supply_max_oidname);
            string supplydescr2 = api.GetOid(supply_max_oidname1);
            string supplydescr3 = api.GetOid(supply_max_oidname2);
            string supplydescr4 = api.GetOid(supply_max_oidname3);
            
            // If slot 1 returns an empty string, its description is read from the val table
            // instead, and fallback is switched on for the other slots. When slot 1 succeeds, an
            // empty slot 3, for example, stays empty.
            if (supplydescr1 == "")
            {
                supplydescr1 = api.GetOid(supply_val_oidname); //Try the same OID for supply but with the Val value.
                UseBackupOids = true;
            }

            if (supplydescr2 == "")
            {
                if (UseBackupOids)
                    supplydescr2 = api.GetOid(supply_val_oidname1);
            }

            if (supplydescr3 == "")
            {
                if (UseBackupOids)
                    supplydescr3 = api.GetOid(supply_val_oidname2);
            }

            if (supplydescr4 == "")
            {
                if (UseBackupOids)
                    supplydescr4 = api.GetOid(supply_val_oidname3);
            }

            //************ Major lines: BLACK/YELLOW/MAGENTA/CYAN color lines ************
            if (SupplyPart.BlackCheck(supplydescr1))
            {
                // The checks run slot by slot from 1 to 4. If two slots match the same color, the
                // later slot's max and level OIDs win. A slot can also match several colors if
                // more than one check accepts its description.
                blackmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                blacklevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.CyanCheck(supplydescr1))
            {
                cyanmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                cyanlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.MagentaCheck(supplydescr1))
            {
                magentamax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                magentalevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.YellowCheck(supplydescr1))
            {
                yellowmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                yellowlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.BlackCheck(supplydescr2))
            {
                blackmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                blacklevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.CyanCheck(supplydescr2))
            {
                cyanmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                cyanlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.MagentaCheck(supplydescr2))
            {
                magentamax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                magentalevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.YellowCheck(supplydescr2))
            {
                yellowmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                yellowlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.BlackCheck(supplydescr3))
            {
                blackmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                blacklevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.CyanCheck(supplydescr3))
            {
                cyanmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                cyanlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.MagentaCheck(supplydescr3))
            {
                magentamax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                magentalevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.YellowCheck(supplydescr3))
            {
                yellowmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                yellowlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.BlackCheck(supplydescr4))
            {
                blackmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                blacklevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (SupplyPart.CyanCheck(supplydescr4))
            {
                cyanmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                cyanlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (SupplyPart.MagentaCheck(supplydescr4))
            {
                magentamax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                magentalevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (SupplyPart.YellowCheck(supplydescr4))
            {
                yellowmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                yellowlevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            //*** Black toner: Check new formulation shorter toner
            if (blackmax_oidname == "" && blacklevel_oidname == "" && supplydescr1.ToUpper().Contains("TONER"))
            {
                // When no slot was recognized as black, a slot 1 description containing "TONER" in
                // any letter case is taken as the black supply.
                blackmax_oidname = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                blacklevel_oidname = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            //*******************  BLACK SUPPLY ******************
            printerinfo.Black.value = GetSupplyLevelNEW(api, blackmax_oidname, blacklevel_oidname, printerinfo.PrinterModel.value, printerinfo.defaultValue,
                tonerType:"black");
            // The level is stored even when it is negative. Only a value of 0 or more gets an
            // origin naming the level and max OIDs. Black is always read, while the other three
            // colors are read only when ColorSupport is "Yes".
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(blacklevel_oidname + "/" + blackmax_oidname);
            }

            //*******************  CYAN SUPPLY ******************
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelNEW(api, cyanmax_oidname, cyanlevel_oidname, printerinfo.PrinterModel.value, printerinfo.defaultValue,
                    tonerType:"cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(cyanlevel_oidname + "/" + cyanmax_oidname);
                }
            }

            //*******************  MAGENTA SUPPLY ******************
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Magenta.value = GetSupplyLevelNEW(api, magentamax_oidname, magentalevel_oidname, printerinfo.PrinterModel.value, printerinfo.defaultValue,
                    tonerType:"magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(magentalevel_oidname + "/" + magentamax_oidname);
                }
            }

            //******************* YELLOW SUPPLY ******************
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Yellow.value = GetSupplyLevelNEW(api, yellowmax_oidname, yellowlevel_oidname, printerinfo.PrinterModel.value, printerinfo.defaultValue,
                    tonerType:"yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(yellowlevel_oidname + "/" + yellowmax_oidname);
                }
            }

            // ***** NEW WAY TO DO IT *****
            SuppliesParser xp=new SuppliesParser(this.TTrace,api);
            // Runs on every call, including the repeat reads from Parse. It matches supplies by
            // keyword across the description, max and level tables, independently of the per-color
            // OIDs chosen above.
            var suppliesFromParser = xp.GetSuppliesByKeywordMatching(printerinfo, "1.3.6.1.2.1.43.11.1.1.6",
                "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9");
            
            SuppliesMapper mapper = new SuppliesMapper();
            // Copies the parsed supplies into the same jsonSupplyRoot that GetSupplyLevelNEW
            // writes toner figures into.
            mapper.MapToJsonSupply(suppliesFromParser, this.jsonSupplyRoot);
        }
        
        //******* Get TAG SNMP SUPPLY LEVEL *******
        private int GetSupplyLevelNEW(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            // Returns the level as a percentage of max, or defaultValue when the device does not
            // respond, max is not positive, or the result is negative. For toner records with max
            // above 100, it also stores the raw figures in jsonSupplyRoot.
            snmpStatus = SnmpStatus.None;
            int outvalue = defaultValue; //By default
            int max = 0, cur = 0;

            snmpStatus = SnmpStatus.None;
            // A result equal to defaultValue is taken as a failed read and tried once more.
            max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (max == defaultValue)
            {
                max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }

            // Stops with defaultValue as soon as the max read reports NotResponding, so no level
            // read is attempted.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                
                return outvalue;
            }

            // A max of zero or less goes to the else branch at the end and returns defaultValue,
            // which also keeps the division below from dividing by zero.
            if (max > 0)
            {
                cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (cur == defaultValue)
                {
                    cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }

                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    return outvalue;
                }

                // Integer percentage, truncated and not clamped. For example, cur 3500 with max
                // 7000 gives 50, cur 7100 with max 7000 gives 101, and cur 1 with max 7000 gives
                // 0.
                outvalue = (100 * cur) / max;
                // A negative current value, or a negative percentage, is replaced by defaultValue.
                if (outvalue < 0 || cur < 0)
                {
                    outvalue = defaultValue;
                }
                else
                {
                    // Raw figures go into jsonSupplyRoot only when max is above 100. The tonerType
                    // string picks the setter, and a type other than the four listed records
                    // nothing.
                    if (max > 100)
                    {
                        //***** COLORS *****
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                        }

                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                        }

                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                        }

                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                        }
                    }
                }

                //Try again in case io, searchz for Max value
                if (outvalue == 100)
                {
                    // Repeats the max and current reads once, with the same single retry on
                    // defaultValue, and recomputes the percentage. A max of zero or less this time
                    // gives defaultValue.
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

                        // Same percentage and negative check as the first pass. Here snmpStatus is
                        // not checked before the division.
                        outvalue = (100 * cur) / max;
                        if (outvalue < 0 || cur < 0)
                        {
                            outvalue = defaultValue;
                        }
                        else
                        {
                            if (max > 100)
                            {
                                //***** COLORS *****
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                                }

                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                                }

                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                                }

                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), outvalue.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        outvalue = defaultValue;
                    }
                }
            }
            else
            {
                // Reached when the first max read returned zero or a negative number.
                outvalue = defaultValue;
            }

            return outvalue;
        }
        
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
        }
    }
}
