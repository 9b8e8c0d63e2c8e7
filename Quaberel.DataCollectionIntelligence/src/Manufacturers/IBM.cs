/*
 * Identifies devices whose vendor string begins with "IBM" and fills an AuditInfo record in place
 * from SNMP reads made through IApi. Parse always stamps the manufacturer fields and stops there
 * for Task.Discovery. For other tasks it reads the identity fields, then runs blocks chosen by the
 * task for laser, duplex and color detection, alerts, supplies, page counters and parts. GetSupply
 * finds which supply table index holds each toner and has GetSupplyLevelIBM turn max and current
 * readings into percentages. Those readings, and the supply list built by SuppliesMapper, go into
 * the shared jsonSupplyRoot field, which Parse serializes into XmlSupplies after GetSupply has
 * run. The snmpStatus field is also shared: each GetOidNumber call that takes it overwrites it,
 * and only GetSupplyLevelIBM reads it.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using System;
using System.Collections.Generic;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Keeps per-instance state (trace settings, last SNMP status, accumulated supply data), so one
    /// instance carries values from one Parse call into the next.
    /// </summary>
    public class IBM
    {

        /// <summary>
        /// Only used as the first field of every trace message; it stays -1 unless the caller
        /// assigns it.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Dereferenced by every log call, so it must be assigned before any call made while
        /// withFullTrace is true; GetSupply also passes it to SuppliesParser whatever the flag
        /// says.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Gates every TTrace.Log call in this class; with the default false nothing is logged and
        /// TTrace is used only by SuppliesParser.
        /// </summary>
        public bool withFullTrace = false;
        /// <summary>
        /// Receives the status of each GetOidNumber call made with an out argument; Parse writes it
        /// but never tests it, and GetSupplyLevelIBM checks it for NotResponding after its first
        /// max and cur reads.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Second field of every trace message, so lines from this handler can be told apart from
        /// others in a shared log.
        /// </summary>
        private string logManufacturer = "IBM";
        /// <summary>
        /// Created once with the instance and not replaced by any method here: GetSupplyLevelIBM
        /// and SuppliesMapper write into it, and Parse serializes it, so data set in an earlier
        /// Parse call on the same instance is still present in later ones.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        public int Priority
        {
            get
            {
                return 1300;
            }
        }

        public string Name
        {
            get
            {
                // Uses the runtime type rather than a literal, so this class reports "IBM" while a
                // derived class would report its own upper-cased type name.
                string instance = GetType().Name;
                return instance.ToUpper();
            }
        }

        public bool IsHandler(string Vendor, string obj)
        {
            // Case-insensitive prefix test on Vendor only; obj is ignored. For example "ibm 4000"
            // matches but "Printer IBM" does not. A null Vendor throws before the test.
            return Vendor.ToUpper().StartsWith("IBM");
        }

        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            // Fills printerinfo in place and returns nothing; vendor and obj are not read. Each
            // later block runs only for the tasks it names, with Task.Full enabling all of them.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));
            }

            // The task is copied once and every block below tests this copy; the manufacturer
            // literal is passed to the model and serial reads.
            Task currentTask = itask;
            string manufacturer = "IBM";

            // Workaround para evitar fallha nos parsers que não custumizaram os valores do
            // printerinfo.PrinterManufacturer e printerinfo.NetworkSupport
            // e Colocando o valor do Manufacturer de forma SET e estatica
            printerinfo.PrinterManufacturer.value = "IBM";
            // Static origin marks these values as set by this handler and not read from the
            // device, so they are written before the Discovery exit and are present for every
            // task.
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();

            // Colocando o valor do IdentificationFunction de forma SET
            printerinfo.IdentificationFunction = "IBM";

            // Discovery returns after only the manufacturer and identification fields are set; no
            // SNMP request is made in this method for that task.
            if (currentTask == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End"));
                }
                return;
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model"));
            }

            string oidModel = "1.3.6.1.4.1.641.2.1.2.1.2.1";
            string oidModelNumber = "1.3.6.1.4.1.641.2.1.2.1.3.1";
            // GetPrinterModel writes its results into printerinfo itself; both model OIDs sit
            // under the same vendor branch that the serial and meter counters below use.
            api.GetPrinterModel(oidModel, oidModelNumber, printerinfo, manufacturer);


            // PrinterManufacturer.value was set to a non-empty literal above, so this exit is
            // taken only if GetPrinterModel, which receives printerinfo, leaves both it and the
            // model empty. Both values must be non-null here, or Length throws.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
                }
                return;
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));
            }
            // The serial number is replaced wholesale by the returned object and read at most
            // twice: a second identical request is sent only when the first gives an empty value.
            string oidSerial = "1.3.6.1.4.1.641.2.1.2.1.6.1";
            string oidSerial1 = "";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidSerial, oidSerial1, manufacturer);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                //Fazendo a consulta novamente para tentar se o Printer não respondeu na primeira consulta
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidSerial, oidSerial1, manufacturer);
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress"));
            }
            // The MAC address is looked up for the device's own Ip; the meaning of the true flag
            // is decided by the IApi implementation.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));
            }
            string printerName = "1.3.6.1.2.1.1.5.0";
            // Name and location below are the only identity fields read from standard system OIDs;
            // the unused alternative arguments are passed as empty strings.
            printerinfo.PrinterName = api.GetPrinterName(printerName, "", "", "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));
            }
            string oidDate = "";
            // GetInstallDate stores its result in printerinfo.InstallDate directly, which is why
            // the trace line reads that field rather than a return value.
            api.GetInstallDate(oidDate, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));
            }
            string oidModelNumberFable = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oidModelNumberFable);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
            }



            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));
            }
            string firmware = "";
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmware, "", "", "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));
            }
            string oidLocation = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(oidLocation, "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
            }


            // Contact is requested only when printerinfo has none yet, so a value already present
            // is kept; IsNullOrEmpty treats null and "" alike.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));
                }
                string oidContact = "1.3.6.1.2.1.1.4.0";
                string oidContact1 = "";
                printerinfo.PrinterContact = api.GetPrinterContact(oidContact, oidContact1);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));
            }


            // NetworkSupport is set statically because the device is being reached over the
            // network; DefineDeviceParameters runs next, and the trace after it shows whatever
            // DeviceType, LargeSupport and ColorSupport printerinfo holds at that point.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
            }


            //Definindo se a impressora é laser
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));
                }
                // Laser detection runs only when LaserSupport is empty, so a static value set
                // earlier is kept and traced as "(static)". The three OIDs and printerinfo go to
                // GetLaserSupport to decide.
                string deviceTypeOid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string keyword = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string color = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(deviceTypeOid, keyword, color, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value));
                }
            }
            else if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
            }



            //Definindo se o Duplex esta habilitado
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex"));
            }
            // Duplex is read for every non-discovery task and the call takes no OIDs, so the
            // lookup is entirely up to the IApi implementation.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
            }


            //Definindo se a impressora é color
            if (currentTask == Task.Meters || currentTask == Task.Supply || currentTask == Task.Full)
            {
                // Must run before GetSupply and the meter blocks, because they read ColorSupport
                // == "Yes" to decide whether to read cyan, magenta, yellow and the color counters.
                // Alert and Parts tasks skip this detection.
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));
                    }
                    string deviceTypeOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string color = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(deviceTypeOid, color, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value));
                    }
                }
                else if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value));
                }
            }


            //Recuperando informaçoes de Alert/FrontPanel
            if (currentTask == Task.Alert || currentTask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));
                }
                // Alert and FrontPanel are each read from a single table OID, with null as the
                // second argument of both calls.
                string alertOid = "1.3.6.1.2.1.43.18.1.1.8.1";
                string frontPanelOid = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(alertOid, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(frontPanelOid, null);

                //Processando o Alert para caso necessario tenhamos uma informacao jsonAlert
                PrintMibAlertParser parser = new PrintMibAlertParser(api);
                // The parser is built with api and also receives it again in BuildJsonAlertString;
                // its string is stored on printerinfo unchanged, including when it is empty.
                string jsonAlerts = parser.BuildJsonAlertString(api, null);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", jsonAlerts));
                }
                printerinfo.JsonAlerts = jsonAlerts;

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
                }
            }


            //Recuperando informacoes de Supply
            if (currentTask == Task.Supply || currentTask == Task.Full)
            {
                // Reset before the supply step so a NotResponding left by an earlier read is not
                // confused with this step's result.
                snmpStatus = SnmpStatus.None;
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));
                }
                // Fills Black, and Cyan/Magenta/Yellow on color devices, and loads jsonSupplyRoot,
                // which the XmlSupplies step at the end of Parse serializes.
                GetSupply(api, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
                }
            }


            //Recuperando informacoes de EngineCounts
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount"));
            }
            // EngineCount runs for every non-discovery task because the mono and color totals
            // below are derived from it. A result of 0 counts as no answer, so a real zero count
            // makes all four reads happen.
            string engineCountOid = "";
            string deviceTypeOid2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            snmpStatus = SnmpStatus.None;
            // Origin is recorded with the first OID right away and replaced only if the fallback
            // OID is used below.
            printerinfo.EngineCount.value = api.GetOidNumber(engineCountOid, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[1] { engineCountOid });
            // One identical retry of the first OID when it returned 0.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(engineCountOid, 0, out snmpStatus);
            }
            // Fallback to the second OID, again with one retry; its origin is kept even if both
            // fallback reads also return 0.
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(deviceTypeOid2, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[1] { deviceTypeOid2 });
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(deviceTypeOid2, 0, out snmpStatus);
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value));
            }


            //Recuperando informacoes de TotalMono
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalMono"));
                }
                // Mono and color totals each come from their own vendor counter, retried once on
                // 0, before any derivation is attempted.
                string totalMonoOid = "1.3.6.1.4.1.641.2.1.5.2.0";
                printerinfo.TotalMono.value = api.GetOidNumber(totalMonoOid, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[1] { totalMonoOid });
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(totalMonoOid, 0, out snmpStatus);
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalMono", printerinfo.TotalMono.value));
                }
            }


            //Recuperando informacoes de TotalColor
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalColor"));
                }
                string totalColorOid = "1.3.6.1.4.1.641.2.1.5.3.0";
                printerinfo.TotalColor.value = api.GetOidNumber(totalColorOid, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[1] { totalColorOid });
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(totalColorOid, 0, out snmpStatus);
                }

                // When no mono counter was read, mono is derived. A color counter equal to the
                // engine count is taken as the whole count and moved into mono: engine 5000 and
                // color 5000 give mono 5000 and color 0. Note that all-zero inputs also take this
                // branch.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalColor.value == printerinfo.EngineCount.value)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                        printerinfo.TotalColor.value = 0;
                    }
                    else
                    {
                        // Otherwise mono is the remainder: engine 5000 and color 1200 give mono
                        // 3800.
                        printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                    }
                }
                // Color is then derived the other way: engine 5000 and mono 3800 give 1200. No
                // clamp is applied, so engine 1000 with mono 1200 gives -200.
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCountTotalMono");
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalColor", printerinfo.TotalColor.value));
                }
            }


            //Recuperando informacoes de TotalPrintMono
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                // Print counters are sums of two reads whose origin lists both OIDs; the whole sum
                // is retried once if it is 0.
                string oidZero = "";
                string deviceTypeOidC = "";
                string deviceTypeOidM = "";
                printerinfo.TotalPrintMono.value = api.GetOidNumber(oidZero);
                printerinfo.TotalPrintMono.value += api.GetOidNumber(deviceTypeOidC);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(new string[2] { oidZero, deviceTypeOidC });

                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(oidZero);
                    printerinfo.TotalPrintMono.value += api.GetOidNumber(deviceTypeOidC);
                }

                // Reset to 0 first so that a device without "Yes" in ColorSupport reports zero
                // color prints instead of a value left in printerinfo.
                printerinfo.TotalPrintColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(deviceTypeOidM);
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new string[1] { deviceTypeOidM });
                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(deviceTypeOidM);
                    }
                }
            }


            //Recuperando informacoes de CopyMono/CopyColor
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyMono/CopyColor"));
                }
                // Copy mono is the sum of one OID pair and copy color the sum of another; each is
                // retried once as a whole when the sum is 0, and color is read only for color
                // devices.
                string deviceTypeOidC = "1.3.6.1.4.1.641.2.1.5.7.0";
                string deviceTypeOidM = "";
                string deviceTypeOidM2 = "1.3.6.1.4.1.641.2.1.5.8.0";
                string deviceTypeOidM3 = "";

                printerinfo.TotalCopyMono.value = api.GetOidNumber(deviceTypeOidC);
                printerinfo.TotalCopyMono.value += api.GetOidNumber(deviceTypeOidM);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new string[2] { deviceTypeOidC, deviceTypeOidM });
                if (printerinfo.TotalCopyMono.value == 0)
                {
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(deviceTypeOidC);
                    printerinfo.TotalCopyMono.value += api.GetOidNumber(deviceTypeOidM);
                }

                // As with print color, a zero is set first so the "No" case ends with 0 color
                // copies.
                printerinfo.TotalCopyColor.value = 0;
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(deviceTypeOidM2);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(deviceTypeOidM3);
                    printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new string[2] { deviceTypeOidM2, deviceTypeOidM3 });
                    if (printerinfo.TotalCopyColor.value == 0)
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(deviceTypeOidM2);
                        printerinfo.TotalCopyColor.value += api.GetOidNumber(deviceTypeOidM3);
                    }
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "CopyMono/CopyColor", printerinfo.TotalCopyMono.value, printerinfo.TotalCopyColor.value));
                }
            }


            //Recuperando informacoes de TotalColor
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                // Second fallback when the counters above left color at 0: color is rebuilt from
                // print plus copy color, and mono is overwritten from the engine count even if it
                // was already non-zero. For example print color 300, copy color 200 and engine
                // 5000 give color 500 and mono 4500.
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
                // Mono is rebuilt from print plus copy mono only when it is still 0 after every
                // earlier step.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                    }
                }
            }


            //Recuperando informacoes de TotalFax
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                // Fax is read once with no retry and no zero check.
                string deviceTypeOid5 = "";
                printerinfo.TotalFax.value = api.GetOidNumber(deviceTypeOid5);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(new string[1] { deviceTypeOid5 });
            }


            //Recuperando informacoes de Scan
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Scan"));
                }
                // Scan is the sum of two vendor counters read once each, with no retry on 0.
                string deviceTypeOid6 = "1.3.6.1.4.1.641.2.1.5.11.0";
                string deviceTypeOid7 = "1.3.6.1.4.1.641.2.1.5.13.0";
                printerinfo.TotalScan.value = api.GetOidNumber(deviceTypeOid6);
                printerinfo.TotalScan.value += api.GetOidNumber(deviceTypeOid7);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new string[2] { deviceTypeOid6, deviceTypeOid7 });
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Scan", printerinfo.TotalScan.value));
                }
            }


            //Recuperando informacoes de DeviceType
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                // Device type is read only when no earlier step or caller has set it.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));
                    }
                    string deviceTypeOid = "1.3.6.1.2.1.25.3.2.1";
                    string deviceTypeOid1 = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";

                    printerinfo.DeviceType = api.GetDeviceType(deviceTypeOid, deviceTypeOid1, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                    }
                }
            }



            //Identificando se a impressora é color pelo supplies
            if (currentTask == Task.Meters || currentTask == Task.Supply || currentTask == Task.Full)
            {
                //Utilizando as informaçoes dos Supplies para identificar se a impressora é cor
                if (currentTask == Task.Supply || currentTask == Task.Full)
                {
                    // Any positive cyan, magenta or yellow level promotes ColorSupport to "Yes".
                    // GetSupply reads those levels only when ColorSupport was already "Yes", so
                    // when it is "No" or empty they are values printerinfo held before Parse.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        // The promotion comes after the meter blocks have tested ColorSupport, so
                        // a device promoted here keeps TotalPrintColor and TotalCopyColor at 0 for
                        // this call.
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }

                //Utilizando as informaçoes de TotalColor para identificar se a impressora é cor
                if (printerinfo.TotalColor.value > 0)
                {
                    // A positive color total, whether read or derived, also promotes ColorSupport,
                    // and this one applies to Meters as well as Supply and Full.
                    if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }


            //Identificando informaçoes calculadas de Total
            if (currentTask == Task.Meters || currentTask == Task.Full)
            {
                // Totals are filled only when they are still 0, so a non-zero TotalPrint or
                // TotalCopy already in printerinfo is kept rather than replaced by the sum.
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


            //Recuperando informacoes de Parts
            if (currentTask == Task.Parts || currentTask == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));
                }
                // Parts use the same three supply table column prefixes that GetSupply passes to
                // SuppliesParser, here narrowed to the first sub-index.
                api.GetPartsInformation(printerinfo
                    , "1.3.6.1.2.1.43.11.1.1.6.1"
                    , "1.3.6.1.2.1.43.11.1.1.8.1"
                    , "1.3.6.1.2.1.43.11.1.1.9.1"
                    );
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
                }
            }


            //Colocando informaçoes do JSon do Supply
            if (currentTask == Task.Supply || currentTask == Task.Full)
            {
                // Serialization depends on has_supplies, which reflects everything written into
                // jsonSupplyRoot by this instance, including earlier calls.
                if (jsonSupplyRoot.has_supplies)
                {
                    // XmlSupplies receives whatever string CreateString builds; it is traced only
                    // when that string is non-empty.
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
            }

        }

        /// <summary>
        /// Reads the first four supply descriptions, decides which index holds each toner color,
        /// and fills Black and, for color devices, Cyan, Magenta and Yellow via GetSupplyLevelIBM.
        /// It then builds the full supply list by keyword matching and maps it into jsonSupplyRoot.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
            }

            // Set to true when the first description from the first table is empty; from then on,
            // empty entries at indexes 2 to 4 are re-read from the second table.
            bool printermib = false;

            //Oids para percorer a tabela quando não existe a PRINTERMIB_SUPPLIES_MIB
            string BlackTonerMaxsnmpOid0 = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            // Fallback description OIDs, indexes 1 to 4 of the same table whose max and current
            // columns are used for the levels below.
            string BlackTonerMaxsnmpOid1 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string BlackTonerMaxsnmpOid2 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string BlackTonerMaxsnmpOid3 = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            //Oids que tenho que percorrer na tabela quando existir PRINTER_SUPPLIES_MIB
            string blackMaxsnmpOid = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            // Primary description OIDs, indexes 1 to 4, read first for every device.
            string blackMaxsnmpOid1 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string blackMaxsnmpOid2 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string blackMaxsnmpOid3 = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            #region MAC_FUJI Variables

            //MAC_FUJI Variables
            string BlackTonerMaxsnmpOid = "";
            string CyanTonerMaxsnmpOid = "";
            string MagentaTonerMaxsnmpOid = "";
            string YellowTonerMaxsnmpOid = "";

            string BlackTonerCursnmpOid = "";
            string CyanTonerCursnmpOid = "";
            string MagentaTonerCursnmpOid = "";
            string YellowTonerCursnmpOid = "";
            #endregion

            //Recuperando se a impressora suporta printer supplies mib
            string supplyMax = api.GetOid(blackMaxsnmpOid);
            // All four primary descriptions are requested before any fallback decision, so up to
            // eight GetOid calls can be made here.
            string supplyMaxzero = api.GetOid(blackMaxsnmpOid1);
            string supplyMaxone = api.GetOid(blackMaxsnmpOid2);
            string supplyMaxtwo = api.GetOid(blackMaxsnmpOid3);

            // The fallback is decided by the first entry alone: if index 1 answers but index 3 is
            // empty, index 3 is not re-read and stays "".
            if (supplyMax == "")
            {
                supplyMax = api.GetOid(BlackTonerMaxsnmpOid0);
                printermib = true;
            }
            // Each remaining entry is re-read only when both it is empty and the fallback was
            // chosen by the first entry.
            if (supplyMaxzero == "")
            {
                if (printermib)
                {
                    supplyMaxzero = api.GetOid(BlackTonerMaxsnmpOid1);
                }
            }
            if (supplyMaxone == "")
            {
                if (printermib)
                {
                    supplyMaxone = api.GetOid(BlackTonerMaxsnmpOid2);
                }
            }
            if (supplyMaxtwo == "")
            {
                if (printermib)
                {
                    supplyMaxtwo = api.GetOid(BlackTonerMaxsnmpOid3);
                }
            }

            //Definindo os OIDs em que os Toners estão neste modelo de impressora
            if (SupplyPart.BlackCheck(supplyMax) == true)
            {
                // Each description index n maps to the max OID ending .8.1.n and the current OID
                // ending .9.1.n of the same table, whichever table the description came from.
                BlackTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                BlackTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.CyanCheck(supplyMax) == true)
            {
                CyanTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                CyanTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.MagentaCheck(supplyMax) == true)
            {
                MagentaTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                MagentaTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.YellowCheck(supplyMax) == true)
            {
                YellowTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                YellowTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            // Checks run in index order and later matches overwrite earlier ones: if indexes 1 and
            // 3 both pass BlackCheck, black uses index 3. A description that passes several checks
            // assigns that index to each of those colors.
            if (SupplyPart.BlackCheck(supplyMaxzero) == true)
            {
                BlackTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                BlackTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.CyanCheck(supplyMaxzero) == true)
            {
                CyanTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                CyanTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.MagentaCheck(supplyMaxzero) == true)
            {
                MagentaTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                MagentaTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.YellowCheck(supplyMaxzero) == true)
            {
                YellowTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                YellowTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.BlackCheck(supplyMaxone) == true)
            {
                BlackTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                BlackTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.CyanCheck(supplyMaxone) == true)
            {
                CyanTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                CyanTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.MagentaCheck(supplyMaxone) == true)
            {
                MagentaTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                MagentaTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.YellowCheck(supplyMaxone) == true)
            {
                YellowTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                YellowTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            // Last index checked, so its matches override all earlier ones.
            if (SupplyPart.BlackCheck(supplyMaxtwo) == true)
            {
                BlackTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                BlackTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.CyanCheck(supplyMaxtwo) == true)
            {
                CyanTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                CyanTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.MagentaCheck(supplyMaxtwo) == true)
            {
                MagentaTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                MagentaTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.YellowCheck(supplyMaxtwo) == true)
            {
                YellowTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                YellowTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            //Por enquanto na MAC_FUJI estou adotando a regra que não esta aparecendo a descricao nas Supply indicadas
            //é o Toner Black :(
            if (BlackTonerMaxsnmpOid == "" && BlackTonerCursnmpOid == "")
            {
                // When no description passed BlackCheck, index 1 is taken as black if its
                // description contains "TONER" in any case; for example "Toner Cartridge" matches.
                if (supplyMax.ToUpper().Contains("TONER"))
                {
                    BlackTonerMaxsnmpOid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    BlackTonerCursnmpOid = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }
            }

            //Recuperando informacoes de black
            printerinfo.Black.value = GetSupplyLevelIBM(api, BlackTonerMaxsnmpOid, BlackTonerCursnmpOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            // Black is read for every device. Its origin, written as "current/max", is set only
            // when the level is at least 0, so a negative default leaves the previous origin in
            // place.
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[1] { BlackTonerCursnmpOid + "/" + BlackTonerMaxsnmpOid });
            }


            //Recuperando informacoes de color
            if (printerinfo.ColorSupport.value == "Yes")
            {
                //Cyan
                printerinfo.Cyan.value = GetSupplyLevelIBM(api, CyanTonerMaxsnmpOid, CyanTonerCursnmpOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                // Color levels are read only when ColorSupport is "Yes"; otherwise Cyan, Magenta
                // and Yellow keep their incoming values and origins.
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[1] { CyanTonerCursnmpOid + "/" + CyanTonerMaxsnmpOid });
                }

                //Magenta
                printerinfo.Magenta.value = GetSupplyLevelIBM(api, MagentaTonerMaxsnmpOid, MagentaTonerCursnmpOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[1] { MagentaTonerCursnmpOid + "/" + MagentaTonerMaxsnmpOid });
                }

                //Yellow
                printerinfo.Yellow.value = GetSupplyLevelIBM(api, YellowTonerMaxsnmpOid, YellowTonerCursnmpOid, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[1] { YellowTonerCursnmpOid + "/" + YellowTonerMaxsnmpOid });
                }
            }




            //Construir tabela de Supplies aqui.....
            SuppliesParser suppliesParser = new SuppliesParser(TTrace, api);
            // Independently of the per-color levels above, the supply list is built from the
            // description, max and current column prefixes of the table, with printerinfo
            // available to the parser.
            List<Models.PrinterItems.SupplyItem> SupplyArray = suppliesParser.GetSuppliesByKeywordMatching(printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9");

            // The mapper writes into the same jsonSupplyRoot that GetSupplyLevelIBM has already
            // filled for this call.
            SuppliesMapper suppliesMapper = new SuppliesMapper();
            suppliesMapper.MapToJsonSupply(SupplyArray, jsonSupplyRoot);


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
            }
        }

        /// <summary>
        /// Returns a percentage from a max and a current reading, or defaultValue when the device
        /// does not respond, max is not positive, or the result is negative. When max exceeds 100,
        /// it also records max, cur and level as strings on jsonSupplyRoot under the entry matching
        /// tonerType.
        /// </summary>
        private int GetSupplyLevelIBM(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelIBM", "Start"));
            }

            snmpStatus = SnmpStatus.None;

            //Definindo os valores defaults
            int level = defaultValue;
            // The level starts as defaultValue, so every early return and rejected reading yields
            // that value.
            int max = 0;
            int cur = 0;

            //Recuperando o valor de totais e correntes
            snmpStatus = SnmpStatus.None;
            // A reading equal to defaultValue is treated as a failed read and retried once, so a
            // device whose true value equals defaultValue is always queried twice.
            max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (max == defaultValue)
            {
                max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // Only the status of the last max read is checked; NotResponding ends the method with
            // defaultValue.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelIBM", "End 1"));
                }
                return level;
            }


            // Current level is read only when max is positive, since it is used as a divisor; max
            // of 0 or less goes to the final else and returns defaultValue.
            if (max > 0)
            {
                // Same retry rule as max: one repeat when the value equals defaultValue.
                cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (cur == defaultValue)
                {
                    cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                // A non-responding device on the last current read returns defaultValue and skips
                // the calculation.
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelIBM", "End 2"));
                    }
                    return level;
                }


                //Calculando o percentual
                level = (100 * cur) / max;


                // With max positive, a negative level comes from a negative cur, and either gives
                // defaultValue. For example max 2000 and cur 750 give 75000 / 2000 = 37 by integer
                // division. Nothing caps the result, so cur 300 over max 200 gives 150. Because
                // 100 * cur is int arithmetic, cur above 21474836 exceeds the int range.
                if (level < 0 || cur < 0)
                {
                    level = defaultValue;
                }
                else if (max > 100)
                {
                    // Only values above 100 are recorded; exactly one tonerType string matches and
                    // an unknown string records nothing.
                    if (tonerType == "black")
                    {
                        jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                    }
                    if (tonerType == "cyan")
                    {
                        jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                    }
                    if (tonerType == "magenta")
                    {
                        jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                    }
                    if (tonerType == "yellow")
                    {
                        jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                    }
                }

                // A result of exactly 100 triggers one full re-read of max and cur and a
                // recalculation, with the same retry and recording rules but without the
                // NotResponding checks.
                if (level == 100)
                {
                    //Algumas impressoras a primeira pergunta falha então estamos executando novamente
                    max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    // Retry on the re-read, using the same defaultValue rule as the first read.
                    if (max == defaultValue)
                    {
                        max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }

                    //Calculando novamente o percentual
                    if (max > 0)
                    {
                        // If the re-read max is still positive, the current level is re-read the
                        // same way before recalculating.
                        cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (cur == defaultValue)
                        {
                            cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }


                        //Calculando o percentual
                        level = (100 * cur) / max;

                        if (level < 0 || cur < 0)
                        {
                            level = defaultValue;
                        }
                        else if (max > 100)
                        {
                            if (tonerType == "black")
                            {
                                jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                            }
                            if (tonerType == "cyan")
                            {
                                jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                            }
                            if (tonerType == "magenta")
                            {
                                jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                            }
                            if (tonerType == "yellow")
                            {
                                jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), level.ToString());
                            }
                        }
                    }
                    else
                    {
                        level = defaultValue;
                    }
                }

            }
            else
            {
                // Reached when the first max read is not positive, including when it is
                // defaultValue and defaultValue is 0 or less.
                level = defaultValue;
            }

            // Exit trace for the normal path; the two early returns log "End 1" and "End 2"
            // instead.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelIBM", "End"));
            }
            //Retornando o valor do level encontrado
            return level;
        }

        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
        }

    }
}
