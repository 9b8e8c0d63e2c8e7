/*
 * Collects a printer's identity, counters, supply levels, alerts and parts over SNMP through an
 * IApi, and writes them into the AuditInfo passed in, for vendors reported as Generic. Parse
 * stamps the manufacturer, returns at once for discovery, then fills identity fields and runs
 * further sections chosen by the Task value. Counter sections add up several OIDs, and an
 * advanced-meters step combines those sums into derived totals whose origin names the formula
 * used. GetSupply finds which table row holds each toner colour, turns capacity and level into
 * percentages through GetSupplyLevelGeneric, and fills jsonSupplyRoot, which Parse serialises
 * last.
 */
using System;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.PrintMib;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Per-device handler state: the caller assigns ipIndex, TTrace and withFullTrace before
    /// calling Parse. jsonSupplyRoot is created once with the instance, and no method in this class
    /// resets it, so reusing one instance lets earlier supply entries stay in it.
    /// </summary>
    public class Generic
    {
        /// <summary>
        /// Used only as the first bracketed tag of each trace line, so log lines from one device
        /// can be grouped. It stays -1 unless the caller assigns it.
        /// </summary>
        public int ipIndex = -1;

        /// <summary>
        /// Dereferenced here only when withFullTrace is true. GetSupply also passes it to
        /// SuppliesParser whatever the trace flag is.
        /// </summary>
        public AppTrace TTrace;
        public bool withFullTrace;

        /// <summary>
        /// Receives the out status of the GetOidNumber overloads that report one.
        /// GetSupplyLevelGeneric reads it to stop early on NotResponding, and Parse clears it
        /// before the supply section, so it only ever holds the status of the most recent such
        /// read.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Second tag in every trace line written by this class, after ipIndex.
        /// </summary>
        private string logManufacturer = "Generic";

        /// <summary>
        /// Written to by GetSupplyLevelGeneric (raw toner figures when capacity exceeds 100) and by
        /// SuppliesMapper in GetSupply. Parse turns it into a string only when its has_supplies
        /// flag is set.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Constant 50, the same for every instance.
        /// </summary>
        public int Priority
        {
            get { return 50; }
        }

        /// <summary>
        /// Upper-cased runtime type name, so a subclass reports its own class name. For this class
        /// the result is GENERIC.
        /// </summary>
        public string Name
        {
            get { return this.GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// Case-insensitive comparison of Vendor with "Generic"; obj is not consulted. A null
        /// Vendor throws NullReferenceException at the ToUpper call.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            if (Vendor.ToUpper() == "Generic".ToUpper())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills printerinfo in place for the given task. The order of sections matters. The model
        /// read must come before the firmware and counter branches that test PrinterModel.
        /// ColorSupport must be settled before the supply and meter code reads it. The per-kind
        /// counters must be summed before the advanced-meters block combines them.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string objname, AuditInfo printerinfo)
        {
            // Each trace message has the form [ipIndex] - [manufacturer] - [step], optionally
            // followed by values. The message is formatted only when withFullTrace is set.
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start")); }

            Task task = itask;
            int model530 = 0;

            string lmanufacturer = "GENERIC";

            // Manufacturer and identification function are stamped as static values before any
            // SNMP read, so a discovery run reports them as well.
            printerinfo.PrinterManufacturer.value = "Generic";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Generic";

            // Discovery needs only the identity stamped above, so it returns before any device
            // query.
            if (task == Task.Discovery)
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End")); }
                return;
            }



            if (objname.Contains(".18334."))
            { model530 = 1; }
            // GetPrinterModel receives printerinfo and the manufacturer tag and sets the model on
            // the record itself; any return value is not used here.
            string oid_printermodel = "1.3.6.1.2.1.25.3.2.1.3.1";
            string str_path = "";
            api.GetPrinterModel(oid_printermodel, str_path, printerinfo, lmanufacturer);

            // Manufacturer was set to Generic above, so this exit is taken only if GetPrinterModel
            // has also emptied the manufacturer while leaving the model empty. Either value being
            // null would throw on Length.
            if ((printerinfo.PrinterManufacturer.value.Length == 0) && (printerinfo.PrinterModel.value.Length == 0))
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End")); }
                return;
            }

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value)); }


            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial")); }
            // The serial number is fetched regardless of any existing value and replaces it. When
            // the result is empty, an identical second read is made as a single retry.
            string str_model = "";
            string oid_serialnumber = "1.3.6.1.2.1.43.5.1.1.17.1";

            printerinfo.PrinterSerialNumber = api.GetSerialNumber(str_model, oid_serialnumber, lmanufacturer);            
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(str_model, oid_serialnumber, lmanufacturer);
            }

             if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value)); }

            #region MacAddress
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress")); }
            // The MAC address is also overwritten regardless of any existing value; the lookup
            // uses the IP already stored in printerinfo.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value)); }
            #endregion

            #region PrinterName
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName")); }
            // From here on, most identity fields are queried only when still null or empty. A
            // value already present in printerinfo is kept, and no request is made for it.
            if (String.IsNullOrEmpty(printerinfo.PrinterName.value))
            {
                string oid_printername = "1.3.6.1.4.1.18334.1.1.2.1.5.7.1.1.1.12.1";
                printerinfo.PrinterName = api.GetPrinterName(oid_printername, "", "", "");
            }

             if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value)); }
            #endregion

            #region InstallDate
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate")); }

            // GetInstallDate writes InstallDate into printerinfo directly. The empty string is
            // passed through as the only other argument.
            string str_installdate = "";
            api.GetInstallDate(str_installdate, printerinfo);

             if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value)); }

            #endregion

            #region Part number
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number")); }

            // Part number is requested only when PrinterModelNumber is null or empty; the result
            // replaces the whole field object.
            if (String.IsNullOrEmpty(printerinfo.PrinterModelNumber.value))
            {
                string str_path2 = "";
                printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(str_path2);
            }

             if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value)); }

            #endregion

            #region Firmware
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware")); }

            // Firmware is read from row .1 by default. Two pairs of model names move the last
            // index to .9 or .6. Both sides are upper-cased, so case differences do not matter.
            // For example, a reported model "generic c335-0i" matches the second pair and the
            // firmware is read from index .6.
            if (String.IsNullOrEmpty(printerinfo.FirmwareVersion.value))
            {
                string oid_firmwareversion = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1";
                string str_printerpath = "";

                if (printerinfo.PrinterModel.value.ToUpper() == "Generic 36C-0i".ToUpper() || printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-0i".ToUpper())
                {
                    oid_firmwareversion = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.9";
                }
                if (printerinfo.PrinterModel.value.ToUpper() == "Generic C332-0i".ToUpper() || printerinfo.PrinterModel.value.ToUpper() == "Generic C335-0i".ToUpper())
                {
                    oid_firmwareversion = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.6";
                }

                printerinfo.FirmwareVersion = api.GetFirmwareVersion(oid_firmwareversion, "", str_printerpath, "");
            }

             if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value)); }

            #endregion

            #region Location
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location")); }

            // Location is fetched only when empty; the second argument is passed as an empty
            // string.
            if (String.IsNullOrEmpty(printerinfo.PrinterLocation.value))
            {
                string oid_printerlocation = "1.3.6.1.2.1.1.6.0";
                printerinfo.PrinterLocation = api.GetPrinterLocation(oid_printerlocation, "");
            }

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value)); }

            #endregion

            #region Contact
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact")); }

            // Contact is fetched only when empty. The OID held in the local named
            // oid_printerlocation is the contact OID, together with an empty path.
            if (String.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                string oid_printerlocation = "1.3.6.1.2.1.1.4.0";
                string oid_printerpath = "";

                printerinfo.PrinterContact = api.GetPrinterContact(oid_printerlocation, oid_printerpath);
            }

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value)); }

            #endregion

            #region  Define device parameters

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer")); }


            // Network support is recorded as a static Yes for each device that reaches this point
            // past the early exits.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

            // The DeviceType, LargeSupport and ColorSupport values traced next are whatever
            // printerinfo holds after this call. Later sections test DeviceType against "Mfp",
            // LargeSupport against "Yes" or "No", and ColorSupport against "Yes", with exact,
            // case-sensitive comparisons.
            DefineDeviceParameters(api, printerinfo);

             if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value)); }

            #endregion

            #region Laser

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser")); }

            // Laser support is looked up only when still empty, from three OIDs plus the record
            // itself, so the API can consult other fields already filled in.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                string modelOid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string printerOid = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string scannerOid = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(modelOid, printerOid, scannerOid, printerinfo);
            }

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value)); }

            #endregion
            #region Duplex
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex")); }

            // Duplex support is requested only when empty; the call takes no OID from this class.
            if (String.IsNullOrEmpty(printerinfo.DuplexSupport.value))
            {
                printerinfo.DuplexSupport = api.GetDuplexSupport();
            }

             if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value)); }
            #endregion

            #region Color
            // Colour support is resolved only for the meter, supply and full tasks, the sections
            // that test it. For other tasks, or when it is already set, it keeps its previous
            // value.
            if ((task == Task.Meters) || (task == Task.Supply) || (task == Task.Full))
            {
                if (String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color")); }
                    string scaninfo = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string printerInfo = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(scaninfo, printerInfo, printerinfo);
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value)); }
                }
            }
            #endregion

            #region Alerts

            // Alert and front panel texts are read from their OIDs and stored as field values.
            // Then a separate JSON alert list, built by PrintMibAlertParser, is stored in
            // JsonAlerts. The null arguments are passed through unchanged.
            if ((task == Task.Alert) || (task == Task.Full))
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel")); }

                string oid_alert = "1.3.6.1.2.1.43.18.1.1.8.1";
                string oid_panel = "1.3.6.1.2.1.43.16.5.1.2.1.1";

                printerinfo.Alert = api.GetPrinterAlert(oid_alert, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(oid_panel, null);

                PrintMibAlertParser printMibAlertParser = new PrintMibAlertParser(api);
                //Json list
                string JsonAlert = printMibAlertParser.BuildJsonAlertString(api, null);
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts",JsonAlert)); }
                printerinfo.JsonAlerts = JsonAlert;
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value)); }
            }
            #endregion

            #region "Supply"
            // snmpStatus is cleared before the supply reads. GetSupplyLevelGeneric clears it again
            // on each call.
            if ((task == Task.Supply) || (task == Task.Full))
            {
                snmpStatus = SnmpStatus.None;

                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply")); }

                GetSupply(api, printerinfo);

                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value)); }
            }
            #endregion

            #region 'Meters
                // Unlike the other counters, this engine count read sits outside any task check,
                // so it runs for every task that gets past the early exits. The advanced-meters
                // block depends on its value.
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount")); }

                string oid_enginecount_530 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0";
                string oid_enginecount_30 = "1.3.6.1.2.1.43.10.2.1.4.1.1";

                // The first OID is tried, with one retry when the result is 0. Then the second OID
                // is tried with its own retry, and the origin is switched to it. For example, if
                // both first reads return 0 and the fallback returns 12345, EngineCount is 12345
                // and its origin names oid_enginecount_30.
                printerinfo.EngineCount.value = api.GetOidNumber(oid_enginecount_530, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { oid_enginecount_530 });
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(oid_enginecount_530, 0, out snmpStatus);
                }

                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(oid_enginecount_30, 0, out snmpStatus);
                    printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { oid_enginecount_30 });
                    if (printerinfo.EngineCount.value == 0)
                    {
                        printerinfo.EngineCount.value = api.GetOidNumber(oid_enginecount_30, 0, out snmpStatus);
                    }
                }

                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value)); }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalMono")); }

                string oid_totalmono = "";
                // The mono total is read with one retry on 0. The advanced-meters block below may
                // replace it with a value derived from EngineCount or from the per-kind sums.
                printerinfo.TotalMono.value = api.GetOidNumber(oid_totalmono, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { oid_totalmono });
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(oid_totalmono, 0, out snmpStatus);
                }

                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalMono", printerinfo.TotalMono.value)); }
            }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalColor")); }

                string oid_totalcolor = "";
                // Like the mono total, this value can be overwritten later by the sum of print and
                // copy colour counters.
                printerinfo.TotalColor.value = api.GetOidNumber(oid_totalcolor, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { oid_totalcolor });
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(oid_totalcolor, 0, out snmpStatus);
                }

                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalColor", printerinfo.TotalColor.value)); }
            }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintMono")); }

                // Counters in this and the following blocks accumulate with +=. Each positive read
                // is added and its OID appended to the origin list; zero or negative results are
                // skipped. TotalPrintMono is not reset first, so it starts from whatever
                // printerinfo already held.
                string oid_printmono530 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                string oid_printmono3045 = "";
                int result = 0;

                result = api.GetOidNumber(oid_printmono530);
                if (result > 0)
                {
                    printerinfo.TotalPrintMono.value += result;
                    printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, oid_printmono530);
                }

                // Only the model 45C-5 adds a second mono print counter. For example, reads of
                // 1200 and 300 on a record starting at 0 give TotalPrintMono 1500, with both OIDs
                // listed in its origin.
                if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-5".ToUpper())
                {
                    oid_printmono3045 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";  //45-5
                    result = api.GetOidNumber(oid_printmono3045);
                    if (result > 0)
                    {
                        printerinfo.TotalPrintMono.value += result;
                        printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, oid_printmono3045);
                    }
                }
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrintMono", printerinfo.TotalPrintMono.value)); }
            }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                // For colour devices, colour prints are reset to 0 and summed from three counters.
                // On devices without colour, TotalPrintColor keeps its previous value.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.TotalPrintColor.value = 0;

                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintColor")); }

                    string oid_printcolorc2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                    string oid_printcolorc3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.2";
                    string oid_printcolorc4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2";

                    // On 45C-5, the middle colour OID is blanked. That same OID (row .3.2) was
                    // already added to the mono print total above, so it is not counted twice.
                    if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-5".ToUpper())
                    {
                        oid_printcolorc3 = "";
                    }

                    int result = 0;
                    result = api.GetOidNumber(oid_printcolorc2);
                    if (result > 0)
                    {
                        printerinfo.TotalPrintColor.value += result;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oid_printcolorc2);
                    }
                    result = api.GetOidNumber(oid_printcolorc3);
                    if (result > 0)
                    {
                        printerinfo.TotalPrintColor.value += result;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oid_printcolorc3);
                    }
                    result = api.GetOidNumber(oid_printcolorc4);
                    if (result > 0)
                    {
                        printerinfo.TotalPrintColor.value += result;
                        printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oid_printcolorc4);
                    }
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrintColor", printerinfo.TotalPrintColor.value)); }
                }
            }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                // Copy counters are collected only for devices typed "Mfp". TotalCopyMono is not
                // reset first, so it builds on any earlier value.
                if (printerinfo.DeviceType.value == "Mfp")
                {
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyMono")); }

                    string oid_copymono530 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                    string oid_copymono3045 = "";
                    int result = 0;

                    result = api.GetOidNumber(oid_copymono530);
                    if (result > 0)
                    {
                        printerinfo.TotalCopyMono.value += result;
                        printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, oid_copymono530);
                    }

                    // On 45C-5, row .3.1 is added to mono copies. The colour copy block below
                    // blanks the same OID for that model.
                    if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-5".ToUpper())
                    {
                        oid_copymono3045 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";  //45-5
                        result = api.GetOidNumber(oid_copymono3045);
                        if (result > 0)
                        {
                            printerinfo.TotalCopyMono.value += result;
                            printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, oid_copymono3045);
                        }
                    }
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyMono", printerinfo.TotalCopyMono.value)); }
                }
            }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                // The reset happens before the Mfp and colour check, so a printer-only or mono
                // device reports 0 colour copies.
                printerinfo.TotalCopyColor.value = 0;
                if ((printerinfo.DeviceType.value == "Mfp") && (printerinfo.ColorSupport.value == "Yes"))
                {
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyColor")); }
                    string oid_copycolorc2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1";
                    string oid_copycolorc3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";
                    string oid_copycolorc4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1";

                    if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-5".ToUpper())
                    {
                        oid_copycolorc3 = "";
                    }

                    int result = 0;
                    result = api.GetOidNumber(oid_copycolorc2);
                    if (result > 0)
                    {
                        printerinfo.TotalCopyColor.value += result;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, oid_copycolorc2);
                    }
                    result = api.GetOidNumber(oid_copycolorc3);
                    if (result > 0)
                    {
                        printerinfo.TotalCopyColor.value += result;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, oid_copycolorc3);
                    }
                    result = api.GetOidNumber(oid_copycolorc4);
                    if (result > 0)
                    {
                        printerinfo.TotalCopyColor.value += result;
                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, oid_copycolorc4);
                    }

                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyColor", printerinfo.TotalCopyColor.value)); }
                }
            }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                // Fax and scan totals are reset first, so non-Mfp devices report zero. For an Mfp,
                // fax adds four counters and scan adds two, each only when positive. For example,
                // fax reads of 10, 0, 5 and 0 give TotalFax 15.
                printerinfo.TotalFax.value = 0;
                printerinfo.TotalScan.value = 0;
                if (printerinfo.DeviceType.value == "Mfp")
                {
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Fax/Scan")); }
                    string oid_faxmono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1";
                    string oid_faxcolor = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.2";
                    string oid_faxc2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1";
                    string oid_faxc4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.2";
                    string oid_scanmono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.1";
                    string oid_scancolor = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.5.2";
                    int result = 0;

                    result = api.GetOidNumber(oid_faxmono);
                    if (result > 0)
                    {
                        printerinfo.TotalFax.value += result;
                        printerinfo.TotalFax.origin = Origin.AddSnmpOrigin(printerinfo.TotalFax.origin, oid_faxmono);
                    }
                    result = api.GetOidNumber(oid_faxcolor);
                    if (result > 0)
                    {
                        printerinfo.TotalFax.value += result;
                        printerinfo.TotalFax.origin = Origin.AddSnmpOrigin(printerinfo.TotalFax.origin, oid_faxcolor);
                    }
                    result = api.GetOidNumber(oid_faxc2);
                    if (result > 0)
                    {
                        printerinfo.TotalFax.value += result;
                        printerinfo.TotalFax.origin = Origin.AddSnmpOrigin(printerinfo.TotalFax.origin, oid_faxc2);
                    }
                    result = api.GetOidNumber(oid_faxc4);
                    if (result > 0)
                    {
                        printerinfo.TotalFax.value += result;
                        printerinfo.TotalFax.origin = Origin.AddSnmpOrigin(printerinfo.TotalFax.origin, oid_faxc4);
                    }
                    result = api.GetOidNumber(oid_scanmono);
                    if (result > 0)
                    {
                        printerinfo.TotalScan.value += result;
                        printerinfo.TotalScan.origin = Origin.AddSnmpOrigin(printerinfo.TotalScan.origin, oid_scanmono);
                    }
                    result = api.GetOidNumber(oid_scancolor);
                    if (result > 0)
                    {
                        printerinfo.TotalScan.value += result;
                        printerinfo.TotalScan.origin = Origin.AddSnmpOrigin(printerinfo.TotalScan.origin, oid_scancolor);
                    }
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Fax/Scan", printerinfo.TotalFax.value, printerinfo.TotalScan.value)); }
                }
            }

            if ((task == Task.Meters) || (task == Task.Full))
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Advanced meters", "Start")); }

                // Duplex count is read with one retry on 0; its origin always names this OID, even
                // when both reads return 0.
                string oid_TotalDuplex = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";
                printerinfo.TotalDuplex.value = api.GetOidNumber(oid_TotalDuplex);
                printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { oid_TotalDuplex });
                if (printerinfo.TotalDuplex.value == 0)
                {
                    printerinfo.TotalDuplex.value = api.GetOidNumber(oid_TotalDuplex);
                }

                // Simplex is derived only when EngineCount exceeds TotalDuplex. For example, 10000
                // engine and 3000 duplex give TotalSimplex 7000. Otherwise TotalSimplex keeps its
                // previous value.
                if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                {
                    printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                    printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                }

                // The large-format OIDs start empty and are filled only for the combinations
                // chosen below. The four large counters are zeroed, so devices on the No branch,
                // or with any other LargeSupport value, report 0 large pages.
                string oid_printmonoc2 = "";
                string oid_printmonoc3 = "";
                string oid_printcolourc2 = "";
                string oid_printcolourc4 = "";
                string oid_copymonoc2 = "";
                string oid_copymonoc3 = "";
                string oid_copycolourc2 = "";
                string oid_copycolourc3 = "";
                string oid_copycolourc4 = "";
                printerinfo.PrintMonoLarge.value = 0;
                printerinfo.PrintColorLarge.value = 0;
                printerinfo.CopyMonoLarge.value = 0;
                printerinfo.CopyColorLarge.value = 0;

                // Without large-format support, all print and copy is normal size, so the normal
                // figures copy the totals. For example, print mono 1500 and print colour 400 give
                // NormalPrint 1900 and TotalPrint 1900. NormalMono also adds TotalFax.
                if (printerinfo.LargeSupport.value == "No")
                {
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                        printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                    }
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    if (printerinfo.DeviceType.value == "Mfp")
                    {
                        printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                        printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                        if ((printerinfo.ColorSupport.value == "Yes"))
                        {
                            printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                            printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                        }
                        printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                        printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");
                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    }
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                        printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");
                    }
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                    }
                    // Mono is derived as whatever engine count is not colour, with no lower bound
                    // applied. For example, EngineCount 5000 with colour print 400 and colour copy
                    // 100 gives TotalColor 500 and TotalMono 4500.
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                }

                // With large-format support, OIDs are chosen by device type and colour support:
                // copy OIDs only for Mfp, colour OIDs only for colour devices. Any OID left empty
                // is still passed to GetOidNumber, and only a positive result is counted.
                if (printerinfo.LargeSupport.value == "Yes")
                {
                    oid_printmonoc2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    if (printerinfo.DeviceType.value == "Mfp") { oid_copymonoc2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1"; }
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        oid_printcolourc2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2";
                        oid_printcolourc4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2";
                        if (printerinfo.DeviceType.value == "Mfp")
                        {
                            oid_copycolourc2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1";
                            oid_copycolourc3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1";
                            oid_copycolourc4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1";
                        }
                    }
                    // On 45C-5, the .3 row counts as large mono print and copy, so the colour copy
                    // .3 OID is cleared, matching the normal-size counter handling above.
                    if (printerinfo.PrinterModel.value.ToUpper() == "Generic 45C-5".ToUpper())
                    {
                        oid_printmonoc3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.2";
                        oid_copymonoc3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1";
                        oid_copycolourc3 = "";
                    }

                    int result = 0;
                    result = api.GetOidNumber(oid_printmonoc2);
                    if (result > 0)
                    {
                        printerinfo.PrintMonoLarge.value += result;
                        printerinfo.PrintMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintMonoLarge.origin, oid_printmonoc2);
                    }
                    result = api.GetOidNumber(oid_printmonoc3);
                    if (result > 0)
                    {
                        printerinfo.PrintMonoLarge.value += result;
                        printerinfo.PrintMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintMonoLarge.origin, oid_printmonoc3);
                    }
                    result = api.GetOidNumber(oid_printcolourc2);
                    if (result > 0)
                    {
                        printerinfo.PrintColorLarge.value += result;
                        printerinfo.PrintColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintColorLarge.origin, oid_printcolourc2);
                    }
                    result = api.GetOidNumber(oid_printcolourc4);
                    if (result > 0)
                    {
                        printerinfo.PrintColorLarge.value += result;
                        printerinfo.PrintColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.PrintColorLarge.origin, oid_printcolourc4);
                    }
                    result = api.GetOidNumber(oid_copymonoc2);
                    if (result > 0)
                    {
                        printerinfo.CopyMonoLarge.value += result;
                        printerinfo.CopyMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyMonoLarge.origin, oid_copymonoc2);
                    }
                    result = api.GetOidNumber(oid_copymonoc3);
                    if (result > 0)
                    {
                        printerinfo.CopyMonoLarge.value += result;
                        printerinfo.CopyMonoLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyMonoLarge.origin, oid_copymonoc3);
                    }
                    result = api.GetOidNumber(oid_copycolourc2);
                    if (result > 0)
                    {
                        printerinfo.CopyColorLarge.value += result;
                        printerinfo.CopyColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyColorLarge.origin, oid_copycolourc2);
                    }
                    result = api.GetOidNumber(oid_copycolourc3);
                    if (result > 0)
                    {
                        printerinfo.CopyColorLarge.value += result;
                        printerinfo.CopyColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyColorLarge.origin, oid_copycolourc3);
                    }
                    result = api.GetOidNumber(oid_copycolourc4);
                    if (result > 0)
                    {
                        printerinfo.CopyColorLarge.value += result;
                        printerinfo.CopyColorLarge.origin = Origin.AddSnmpOrigin(printerinfo.CopyColorLarge.origin, oid_copycolourc4);
                    }

                    // The large-format sums combine the four large counters. For example, print
                    // mono 50, print colour 20, copy mono 10 and copy colour 5 give LargePrint 70,
                    // LargeCopy 15, LargeMono 60, LargeColor 25 and TotalLarge 85. TotalMono is
                    // again EngineCount minus TotalColor.
                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintMonoLarge");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");
                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge");
                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");
                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
                    printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                    printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                    printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                }

                // This is a fallback when the branches above leave TotalColor at exactly 0, for
                // example when LargeSupport is neither Yes nor No. It is rebuilt from print and
                // copy colour, but only when at least one of them is positive.
                if (printerinfo.TotalColor.value == 0)
                {
                    if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0)
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                    }
                }
                // This is a fallback when TotalMono is still exactly 0. Fax is included here, so
                // print mono 1500, copy mono 200 and fax 30 give 1730. If both print and copy mono
                // are 0, the total stays 0 even when fax is positive.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                    }
                }
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Advanced meters", "End")); }
            }

            #endregion

            #region Parts

            if ((task == Task.Parts) || (task == Task.Full))
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before")); }

                // GetPartsInformation works on printerinfo directly, using the three supply-table
                // column prefixes that GetSupply also uses: description, capacity and level.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");

                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After")); }
            }

            #endregion

            // Supplies are serialised after every other section, so the string includes entries
            // written by both GetSupplyLevelGeneric and SuppliesMapper. The JSON text is stored in
            // the XmlSupplies field.
            if ((task == Task.Supply) || (task == Task.Full))
            {
                    if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                    {
                         TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                    }
                }
            }

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End")); }
        }


        /// <summary>
        /// Finds which of the four table rows holds each toner colour, then reads capacity and
        /// level for each colour. The first pass reads the colorant OIDs at indexes 1 to 4. When
        /// row 1 comes back empty, a flag is set, and each empty row is re-read from the
        /// description column at the same index. SupplyPart's colour checks classify the text of
        /// each row.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start")); }
            
            bool isLexmark = false;

            string MaxOidCAnon = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string MaxOidMAnon = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string MaxOidYAnon = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string MaxOidKAnon = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            string CurOidCAnon = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string CurOidMAnon = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string CurOidYAnon = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string CurOidKAnon = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            string slOidMaxB = "";
            string slOidCurB = "";
            string slOidMaxC = "";
            string slOidCurC = "";
            string slOidMaxM = "";
            string slOidCurM = "";
            string slOidMaxY = "";
            string slOidCurY = "";

            //read first oids
            string pathCMax = api.GetOid(CurOidCAnon);
            string pathMMax = api.GetOid(CurOidMAnon);
            string pathYMax = api.GetOid(CurOidYAnon);
            string pathKMax = api.GetOid(CurOidKAnon);

            // Only an empty row 1 sets the fallback flag. If row 1 answers but row 2 is empty, row
            // 2 stays empty and matches no colour.
            if (pathCMax == "")
            {
                pathCMax = api.GetOid(MaxOidCAnon);
                isLexmark = true;
            }
            if (pathMMax == "")
            {
                if (isLexmark)
                {
                    pathMMax = api.GetOid(MaxOidMAnon);
                }
            }
            if (pathYMax == "")
            {
                if (isLexmark)
                {
                    pathYMax = api.GetOid(MaxOidYAnon);
                }
            }
            if (pathKMax == "")
            {
                if (isLexmark)
                {
                    pathKMax = api.GetOid(MaxOidKAnon);
                }
            }

            ////////////Official ////////////
            // k c m y 3dj

            // k
            if (SupplyPart.BlackCheck(pathCMax))
            {
                // Rows are tested in order 1 to 4, and each match overwrites earlier ones, so when
                // two rows pass the same colour check, the higher row wins. A match on row n
                // selects column .8 (used as capacity) and column .9 (used as level) at index
                // .1.n.
                slOidMaxB = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                slOidCurB = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.CyanCheck(pathCMax))
            {
                slOidMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                slOidCurC = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.MagentaCheck(pathCMax))
            {
                slOidMaxM = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                slOidCurM = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            if (SupplyPart.YellowCheck(pathCMax))
            {
                slOidMaxY = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                slOidCurY = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }


            //c
            if (SupplyPart.BlackCheck(pathMMax))
            {
                // The second row fills whichever colours its text matches, replacing any row-1
                // assignment for that colour.
                slOidMaxB = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                slOidCurB = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.CyanCheck(pathMMax))
            {
                slOidMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                slOidCurC = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.MagentaCheck(pathMMax))
            {
                slOidMaxM = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                slOidCurM = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            if (SupplyPart.YellowCheck(pathMMax))
            {
                slOidMaxY = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                slOidCurY = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }


            //m
            if (SupplyPart.BlackCheck(pathYMax))
            {
                // The third row, with the same overwrite rule.
                slOidMaxB = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                slOidCurB = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.CyanCheck(pathYMax))
            {
                slOidMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                slOidCurC = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.MagentaCheck(pathYMax))
            {
                slOidMaxM = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                slOidCurM = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            if (SupplyPart.YellowCheck(pathYMax))
            {
                slOidMaxY = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                slOidCurY = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            //y
            if (SupplyPart.BlackCheck(pathKMax))
            {
                // The fourth row has the last word for any colour it matches.
                slOidMaxB = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                slOidCurB = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (SupplyPart.CyanCheck(pathKMax))
            {
                slOidMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                slOidCurC = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (SupplyPart.MagentaCheck(pathKMax))
            {
                slOidMaxM = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                slOidCurM = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            if (SupplyPart.YellowCheck(pathKMax))
            {
                slOidMaxY = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                slOidCurY = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            //3dj - jumps to k - make black check at the end
            if (slOidMaxB == "" && slOidCurB == "" && pathCMax.ToUpper().Contains("TONER"))
            {
                // When no row matched black but row 1's text contains TONER in any case, row 1 is
                // taken as black. This runs last, so a real black match takes precedence. For
                // example, row 1 "Toner Cartridge" that no colour check accepts becomes black.
                slOidMaxB = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                slOidCurB = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            ////////////FiOfficial ////////////

            printerinfo.Black.value = GetSupplyLevelGeneric(api, slOidMaxB, slOidCurB, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            // Origin is recorded as "level/capacity" OIDs only when the result is 0 or more; a
            // negative result keeps the previous origin. Black is read even on mono devices, and
            // when no row matched, empty OIDs are passed.
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { slOidCurB + "/" + slOidMaxB });
            }
            // Cyan, magenta and yellow are read only when ColorSupport is exactly "Yes". Otherwise
            // those three fields are left untouched.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelGeneric(api, slOidMaxC, slOidCurC, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] { slOidCurC + "/" + slOidMaxC });
                }
 
                printerinfo.Magenta.value = GetSupplyLevelGeneric(api, slOidMaxM, slOidCurM, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] { slOidCurM + "/" + slOidMaxM });
                }
    
                printerinfo.Yellow.value = GetSupplyLevelGeneric(api, slOidMaxY, slOidCurY, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] { slOidCurY + "/" + slOidMaxY });
                }
            }

            // Separately from the per-colour reads, SuppliesParser matches supply rows by keyword
            // using the description, capacity and level column prefixes; the eight null arguments
            // are passed as given. SuppliesMapper then adds the found items to the same
            // jsonSupplyRoot that holds the toner levels.
            SuppliesParser supplies = new SuppliesParser(TTrace, api);
            List<SupplyItem> items = supplies.GetSuppliesByKeywordMatching(
                printerinfo,            
                "1.3.6.1.2.1.43.11.1.1.6",
                "1.3.6.1.2.1.43.11.1.1.8",
                "1.3.6.1.2.1.43.11.1.1.9",

                null,
                null,
                null,
                null,

                null,
                null,
                null,
                null
            );

            SuppliesMapper sm = new SuppliesMapper();
            sm.MapToJsonSupply(items, jsonSupplyRoot);

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End")); }
        }


        /// <summary>
        /// Returns the remaining percentage, 100 × level / capacity with integer division. It
        /// returns defaultValue when capacity is not positive, a reading is negative, or the device
        /// stops responding. For example, capacity 8000 and level 2000 give 25. The model argument
        /// is not read here.
        /// </summary>
        private int GetSupplyLevelGeneric(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "Start")); }

            snmpStatus = SnmpStatus.None;

            int slLevel = defaultValue;
            int slMax = 0;
            int slCur = 0;

            snmpStatus = SnmpStatus.None;
            // Each read is retried once when its result equals defaultValue, so a failed first
            // read costs two requests.
            slMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (slMax == defaultValue)
            {
                slMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }

            // A NotResponding status after the retry ends the call at once with defaultValue, and
            // the level is not read.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "End 1")); }
                return slLevel;
            }

            if (slMax > 0)
            {
                slCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (slCur == defaultValue)
                {
                    slCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }

                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                    { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "End 2")); }
                    return slLevel;
                }

                // Integer division truncates, so capacity 3 and level 2 give 66. A level above
                // capacity gives more than 100: capacity 500 and level 600 give 120.
                slLevel = (100 * slCur) / slMax;

                // The slCur check is needed because truncation can hide a negative reading. For
                // example, level -3 with capacity 8000 gives (100 × -3) / 8000 = 0, and only the
                // slCur < 0 test turns that into defaultValue.
                if (slLevel < 0 || slCur < 0)
                {
                    slLevel = defaultValue;
                }
                else if (slMax > 100)
                {
                    // Only capacities above 100 are written to jsonSupplyRoot, as raw capacity,
                    // level and percent strings. Capacity 100 with level 40 returns 40 but adds no
                    // entry. tonerType picks the setter, and a name other than the four colours
                    // writes nothing.
                    if (tonerType == "black")
                    {
                        jsonSupplyRoot.SetBlackTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                    }
                    if (tonerType == "cyan")
                    {
                        jsonSupplyRoot.SetCyanTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                    }
                    if (tonerType == "magenta")
                    {
                        jsonSupplyRoot.SetMagentaTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                    }
                    if (tonerType == "yellow")
                    {
                        jsonSupplyRoot.SetYellowTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                    }
                }

                // A computed 100 triggers a full re-read of capacity and level and a new
                // calculation, with the same retry, negative and JSON rules. NotResponding is not
                // checked on this second pass.
                if (slLevel == 100)
                {
                    slMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus); 
                    if (slMax == defaultValue)
                    {
                        slMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }

                    if (slMax > 0)
                    {
                        slCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (slCur == defaultValue)
                        {
                            slCur = api.GetOidNumber(curOid, defaultValue, out snmpStatus); 
                        }

                        slLevel = (100 * slCur) / slMax;

                        if (slLevel < 0 || slCur < 0)
                        {
                            slLevel = defaultValue;
                        }
                        else if (slMax > 100)
                        {
                            if (tonerType == "black")
                            {
                                jsonSupplyRoot.SetBlackTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                            }
                            if (tonerType == "cyan")
                            {
                                jsonSupplyRoot.SetCyanTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                            }
                            if (tonerType == "magenta")
                            {
                                jsonSupplyRoot.SetMagentaTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                            }
                            if (tonerType == "yellow")
                            {
                                jsonSupplyRoot.SetYellowTonelLevel(slMax.ToString(), slCur.ToString(), slLevel.ToString());
                            }
                        }
                    }
                    else
                    {
                        // On the re-read, a capacity that is not positive makes the result
                        // defaultValue instead of the earlier 100.
                        slLevel = defaultValue;
                    }
                }
            }
            else
            {
                // A first capacity of zero or less means no percentage can be formed, so
                // defaultValue is returned.
                slLevel = defaultValue;
            }

            if (withFullTrace)
            { TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelOce", "End")); }

            return slLevel;
        }

        /// <summary>
        /// Parse calls this right after NetworkSupport is set, before the sections that branch on
        /// DeviceType, LargeSupport and ColorSupport. Those sections see printerinfo exactly as
        /// this method leaves it.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
        }
    }
}
