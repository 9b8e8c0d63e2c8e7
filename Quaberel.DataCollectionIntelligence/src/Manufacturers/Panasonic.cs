/*
 * Collects identity, capability, alert, supply and meter data from a printer over SNMP into an
 * AuditInfo record, with the requested Task deciding which parts run. Parse is the entry point. It
 * always stamps the manufacturer and stops there for Discovery. For any other task it reads the
 * identity fields, then runs task-gated sections for color, alerts, supplies, engine count,
 * meters, device type and parts. GetSupply works out which standard Printer-MIB supply row holds
 * each toner and asks GetSupplyLevelPanasonic for percentages. That call also fills the
 * instance-level jsonSupplyRoot, which Parse serializes at the end. The snmpStatus field is
 * overwritten by numeric reads and is inspected only inside GetSupplyLevelPanasonic.
 */
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;

using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Handler whose state lives on the instance: the trace settings and the supply JSON
    /// accumulator. That state is carried between Parse and GetSupply. ipIndex, TTrace and
    /// withFullTrace are public and are read by every trace line, so they should hold their final
    /// values before Parse runs.
    /// </summary>
    public class Panasonic
    {        
        /// <summary>
        /// Used only as a prefix in trace messages to tell devices apart; left at the default it
        /// prints as [-1].
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Dereferenced whenever withFullTrace is true. It is also handed to SuppliesParser in
        /// GetSupply whatever withFullTrace says, so it should be assigned before a supply read.
        /// </summary>
        public AppTrace TTrace;
        /// <summary>
        /// Gates every TTrace.Log call in this class, including the error trace in the meters walk;
        /// when false, nothing is logged.
        /// </summary>
        public Boolean withFullTrace = false;
        /// <summary>
        /// Receives the status from each GetOidNumber call that has an out parameter, so it always
        /// reflects the last such read. Parse resets it before the supply and engine-count reads,
        /// and GetSupplyLevelPanasonic checks it for NotResponding.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Fixed tag placed in the second bracket of every trace line.
        /// </summary>
        private string logManufacturer = "Panasonic";

        //Use per supply JSON
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        /// <summary>
        /// Constant returned for every device; nothing in this class reads it.
        /// </summary>
        public int Priority { get { return 1500; } }

        /// <summary>
        /// Derived from the runtime type, so this class yields "PANASONIC" and a subclass would
        /// yield its own upper-cased name.
        /// </summary>
        public string Name { get { return this.GetType().Name.ToUpper(); } }

        /// <summary>
        /// Case-insensitive prefix test on the vendor string: "Panasonic Corp" and "PANASONIC"
        /// match, "KX Panasonic" does not. A null Vendor throws on ToUpper.
        /// </summary>
        public bool IsHandler(string Vendor, string obj)
        {
            return Vendor.ToUpper().StartsWith("PANASONIC");            
        }

        /// <summary>
        /// Fills printerinfo in place, in a fixed order where later sections depend on earlier
        /// ones. The color check runs before GetSupply, so color toner levels are read only when
        /// ColorSupport is already "Yes". The meters section fills TotalColor before the second
        /// color inference uses it. Discovery returns after the manufacturer fields. Every other
        /// task reads the identity block, and the task then chooses among the remaining sections,
        /// with Full running all of them.
        /// </summary>
        public void Parse
        (
            IApi api,
            Task itask,
            string vendor,
            string obj,            
            AuditInfo printerinfo
        )
        {            
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");

            // Local copy of the task; every section gate below compares against it.
            Task varTask = itask;
            string enterprise = "PANASONIC";

            //Mandatory
            printerinfo.PrinterManufacturer.value = "Panasonic";
            // Set before the Discovery return, so even a discovery pass records the vendor with a
            // static origin.
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Panasonic";

            //Only model
            if (varTask == Task.Discovery)
            {
                // Discovery needs only the manufacturer fields, so no request is sent to the
                // device on this path.
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                return;
            }

            //Model
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
            var strOidModel = "1.3.6.1.2.1.25.3.2.1.3.1";
            // Standard Host Resources MIB device description for device 1. The call's return value
            // is not used; the model is read back from printerinfo on the next lines.
            api.GetPrinterModel(strOidModel, "", printerinfo, enterprise);
            // Parsing ends early only when both manufacturer and model are empty after the model
            // lookup. Either one alone is enough to continue.
            if (((printerinfo.PrinterManufacturer.value.Length == 0) && (printerinfo.PrinterModel.value.Length == 0)))
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
                return;
            }
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");

            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
            // The first OID is the standard Printer-MIB serial number for device 1; the second is
            // a vendor-tree OID handed to the same call as an alternative.
            var strOidSerialNumber1 = "1.3.6.1.2.1.43.5.1.1.17.1";
            var strOidSerialNumber2 = "1.3.6.1.4.1.258.405.1.1.1.5.0";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(strOidSerialNumber1, strOidSerialNumber2, enterprise);
            // An empty serial triggers exactly one more identical request, so a single empty reply
            // does not leave the field blank.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(strOidSerialNumber1, strOidSerialNumber2, enterprise);
            }
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");

            //MAC address supported with this method only
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
            // The MAC address is fetched by the printer's IP rather than by an OID.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");

            //Name
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
            // sysName.0 from the standard SNMP system group.
            string snmpOidName = "1.3.6.1.2.1.1.5.0";
            printerinfo.PrinterName = api.GetPrinterName(snmpOidName, "", "","");
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");


            //Installation date
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
            string strOidInstallDate = ""; //no supported
            api.GetInstallDate(strOidInstallDate, printerinfo);
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");

            //Model Number
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
            //Not implemented
            string strOidPartNumber = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(strOidPartNumber);
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");

            //Firmware
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
            string strOidFirmware = "";
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(strOidFirmware,"", "", "");
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");

            //Location  && Contact
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
            // sysLocation.0 from the standard system group. Location is always re-read, while
            // contact is read only when it is still empty.
            var strOidLocation = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(strOidLocation,"");
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");
                // sysContact.0, reached only when PrinterContact was empty, so a contact set
                // before Parse is kept.
                var snmpOidContact = "1.3.6.1.2.1.1.4.0";
                var blockOid = "";
                printerinfo.PrinterContact = api.GetPrinterContact(snmpOidContact, blockOid);
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
            }

            //Define printer
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
            // Recorded as a static value, not read from the device.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");

            //Laser
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
                // Standard Printer-MIB marker technology for marker 1, plus the supply-type
                // entries for supplies 1 and 2 as extra inputs to the API's laser test. This runs
                // only when LaserSupport is still empty.
                string snmpOid1 = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string snmpBlock11 = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string snmpBlock12 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(snmpOid1, snmpBlock11, snmpBlock12, printerinfo);
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");
            }
            else
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser (static)"}] - [{printerinfo.LaserSupport.value}]");
            }

            //Duplex
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");

            //Supplies - Color
            if (varTask == Task.Meters || varTask == Task.Supply || varTask == Task.Full)
            {
                // Runs for Meters, Supply and Full, and only when ColorSupport is empty. It must
                // come before the supply section because GetSupply reads color toner only when the
                // value is "Yes".
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}]");
                    // Standard process-colorant count for marker 1, with the supply-type entry for
                    // supply 2 as a second input.
                    string snmpOid1 = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string snmpBlock1 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(snmpOid1, snmpBlock1, printerinfo);
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}] - [{printerinfo.ColorSupport.value}]");
                }
                else
                {
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color (static)"}] - [{printerinfo.ColorSupport.value}]");
                }
            }

            //Alert - Front panel
            if (varTask == Task.Alert || varTask == Task.Full)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
                var snmpAlertsOid = "1.3.6.1.2.1.43.18.1.1.8.1";
                var snmpFrontPanelOid = "1.3.6.1.2.1.43.16.5.1.2.1.1"; //DisplayS
                // Standard Printer-MIB alert descriptions and console display text for device 1.
                printerinfo.Alert = api.GetPrinterAlert(snmpAlertsOid, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(snmpFrontPanelOid, null);

                // The parser builds a separate JSON list of alerts from the same API. The string
                // is stored as returned and, with tracing on, logged in full.
                var printMibParser = new PrintMibAlertParser(api);
                string sJsonAlerts = printMibParser.BuildJsonAlertString(api,null);
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{sJsonAlerts}]");
                printerinfo.JsonAlerts = sJsonAlerts;


                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
            }


            //Supplies
            if (varTask == Task.Supply || varTask == Task.Full)
            {
                snmpStatus = SnmpStatus.None;
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}]");
                // Fills Black and, for color devices, Cyan, Magenta and Yellow. It also adds
                // entries to jsonSupplyRoot for the JSON step at the end of Parse.
                GetSupply(api, printerinfo);
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}] - [{printerinfo.Black.value}] - [{printerinfo.Cyan.value}] - [{printerinfo.Magenta.value}] - [{printerinfo.Yellow.value}]");
            }

            //Count Engine
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}]");
            // Engine count runs for every non-discovery task. The first OID is tried twice, then
            // the standard marker life count for marker 1 is tried twice. Zero counts as no
            // answer, so a device that reports 0 is queried four times and still ends at 0.
            var strOidEngineCount1 = "";
            var strOidEngineCount2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
            snmpStatus = SnmpStatus.None;
            printerinfo.EngineCount.value = api.GetOidNumber(strOidEngineCount1, 0,out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(strOidEngineCount1);
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(strOidEngineCount1, 0, out snmpStatus);
            }
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(strOidEngineCount2, 0, out snmpStatus);
                // The fallback origin replaces the first one, so the recorded origin names the
                // last OID tried.
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(strOidEngineCount2);
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(strOidEngineCount2, 0, out snmpStatus);                    
                }
            }
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}] - [{printerinfo.EngineCount.value}]");

            //Meters
            if (varTask == Task.Meters || varTask == Task.Full)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{"Start"}]");
                // Each meter OID starts empty and is filled only if the walk below finds a row
                // with the matching label. The reads after the walk use these strings as they
                // stand.
                string strMeterOid_TotalCountMono = "", strMeterOid_TotalCount4Color = "", strMeterOid_TotalCount1Color = "",
                    strMeterOid_TotalCount2Color = "", strMeterOid_CopyCountMono = "",
                    strMeterOid_CopyCount1Color = "", strMeterOid_CopyCount2Color = "", strMeterOid_CopyCount4Color = "",
                    strMeterOid_PrintCountMono = "", strMeterOid_PrintCount1Color = "", strMeterOid_PrintCount2Color = "",
                    strMeterOid_PrintCount4Color = "", strMeterOid_FaxCount = "", strMeterOid_ScanCount = "",
                    strMeterOid_BlackPageCount = "", strMeterOid_CyanPageCount = "", strMeterOid_MagentaPageCount = "",
                    strMeterOid_YellowPageCount = "";
                // Any exception in the walk is caught and traced. The counter reads below still
                // run with whatever OIDs were found before it was thrown.
                try
                {
                    IpAddress ipAddr = new IpAddress(printerinfo.Ip);
                    // Dedicated UDP target for the walk, built from the API's port, timeout and
                    // retry settings.
                    UdpTarget target = new UdpTarget((System.Net.IPAddress)ipAddr, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                    // Column 5 of this vendor table holds a text label for each counter, and the
                    // counter value sits in column 7 under the same row index. The walk starts at
                    // the column 5 root.
                    Oid oidName_1 = new Oid("1.3.6.1.4.1.258.402.1.4.2.1.5");
                    // The cursor is kept apart from oidName_1, which stays fixed as the root that
                    // IsRootOf tests against.
                    Oid oidComparer = (Oid)oidName_1.Clone();

                    // One GetNext PDU is reused for every step; its variable list is cleared and
                    // refilled with the current cursor each time.
                    Pdu pdu = new Pdu(CSnmp.PduType.GetNext);
                    // The loop ends once the cursor is null. Each stop condition below sets it: no
                    // reply, a non-zero error status, a reply not holding exactly one binding, a
                    // NoSuchInstance, NoSuchObject or EndOfMibView value, or a returned OID
                    // outside column 5.
                    while (oidComparer != null)
                    {
                        if (pdu.RequestId != 0)
                        {
                            pdu.RequestId += 1;
                        }
                        pdu.VbList.Clear();
                        pdu.VbList.Add(oidComparer);
                        if(withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{oidComparer.ToString()}]");
                        var snmpPacket = api.Request(target, pdu);
                        if (snmpPacket == null)
                        {
                            oidComparer = null;
                            break;
                        }
                        else
                        {
                            if (snmpPacket.Pdu.ErrorStatus != 0)
                            {
                                oidComparer = null;
                                break;
                            }
                            else
                            {
                                if (snmpPacket.Pdu.VbList.Count != 1)
                                {
                                    oidComparer = null;
                                    break;
                                }
                                else
                                {
                                    if (snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) || snmpPacket.Pdu.VbList[0].Value.GetType() ==
                                        typeof(CSnmp.NoSuchObject) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                                    {
                                        oidComparer = null;
                                        break;
                                    }
                                    else
                                    {
                                        foreach (Vb varBind in snmpPacket.Pdu.VbList)
                                        {
                                            // GetNext returns the next OID in the agent's order,
                                            // so the first answer outside column 5 means the
                                            // column is exhausted.
                                            if (oidName_1.IsRootOf(varBind.Oid))
                                            {
                                                // Labels must match exactly, including case and
                                                // spacing. The row OID is turned into its counter
                                                // OID by text replacement: a label at
                                                // ...402.1.4.2.1.5.3 gives ...402.1.4.2.1.7.3. If a
                                                // label appears in two rows, the later row wins.
                                                if (varBind.Value.ToString() == "Total Count B/W") strMeterOid_TotalCountMono = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Total Count 4C") strMeterOid_TotalCount4Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Total Count 1C") strMeterOid_TotalCount1Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Total Count 2C") strMeterOid_TotalCount2Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Total Count B/W") strMeterOid_TotalCountMono = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Copy Print Count B/W") strMeterOid_CopyCountMono = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Copy Print Count 1C") strMeterOid_CopyCount1Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Copy Print Count 2C") strMeterOid_CopyCount2Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Copy Print Count 4C") strMeterOid_CopyCount4Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "PC Print Count B/W") strMeterOid_PrintCountMono = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "PC Print Count 1C") strMeterOid_PrintCount1Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "PC Print Count 2C") strMeterOid_PrintCount2Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "PC Print Count 4C") strMeterOid_PrintCount4Color = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Fax Print Count") strMeterOid_FaxCount = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "PC Scan Count") strMeterOid_ScanCount = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                // These four image-area labels feed QuantityBlack
                                                // through QuantityYellow below, where each value is
                                                // divided by 100.
                                                if (varBind.Value.ToString() == "Black Image Area (Avg.)") strMeterOid_BlackPageCount = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Cyan Image Area (Avg.)") strMeterOid_CyanPageCount = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Magenta Image Area (Avg.)") strMeterOid_MagentaPageCount = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                if (varBind.Value.ToString() == "Yellow Image Area (Avg.)") strMeterOid_YellowPageCount = varBind.Oid.ToString().Replace("1.3.6.1.4.1.258.402.1.4.2.1.5", "1.3.6.1.4.1.258.402.1.4.2.1.7");
                                                // Moving the cursor to the returned OID makes the
                                                // next GetNext ask for the row after it.
                                                oidComparer = varBind.Oid;
                                            }
                                            else
                                            {
                                                oidComparer = null;
                                            }
                                        }
                                    }
                                }

                            }

                        }
                    }
                    target.Close();
                }
                catch (Exception ex)
                {
                    if (withFullTrace) TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{ex.Message}]");
                }

                // Each mono total is read, then read once more if the first answer is 0.
                printerinfo.TotalMono.value = 0;
                printerinfo.TotalMono.value = api.GetOidNumber(strMeterOid_TotalCountMono);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(strMeterOid_TotalCountMono);
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(strMeterOid_TotalCountMono);
                }

                printerinfo.TotalColor.value = 0;
                // The color total adds the 4C, 1C and 2C counters, for example 1200 + 30 + 5 =
                // 1235. If the sum is 0, all three are re-read and summed again. The origin lists
                // all three OIDs.
                printerinfo.TotalColor.value = api.GetOidNumber(strMeterOid_TotalCount4Color);
                printerinfo.TotalColor.value += api.GetOidNumber(strMeterOid_TotalCount1Color);
                printerinfo.TotalColor.value += api.GetOidNumber(strMeterOid_TotalCount2Color);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(strMeterOid_TotalCount4Color,strMeterOid_TotalCount1Color,strMeterOid_TotalCount2Color);
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(strMeterOid_TotalCount4Color);
                    printerinfo.TotalColor.value += api.GetOidNumber(strMeterOid_TotalCount1Color);
                    printerinfo.TotalColor.value += api.GetOidNumber(strMeterOid_TotalCount2Color);                    
                }


                printerinfo.TotalPrintMono.value = 0;
                printerinfo.TotalPrintMono.value = api.GetOidNumber(strMeterOid_PrintCountMono);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(strMeterOid_PrintCountMono);
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(strMeterOid_PrintCountMono);
                }

                printerinfo.TotalPrintColor.value = 0;
                // The print color total sums its three counters the same way, with one full
                // re-read when the sum is 0.
                printerinfo.TotalPrintColor.value = api.GetOidNumber(strMeterOid_PrintCount1Color);
                printerinfo.TotalPrintColor.value += api.GetOidNumber(strMeterOid_PrintCount2Color);
                printerinfo.TotalPrintColor.value += api.GetOidNumber(strMeterOid_PrintCount4Color);
                printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(strMeterOid_PrintCount1Color, strMeterOid_PrintCount2Color, strMeterOid_PrintCount4Color);
                if (printerinfo.TotalPrintColor.value == 0)
                {
                    printerinfo.TotalPrintColor.value = api.GetOidNumber(strMeterOid_PrintCount1Color);
                    printerinfo.TotalPrintColor.value += api.GetOidNumber(strMeterOid_PrintCount2Color);
                    printerinfo.TotalPrintColor.value += api.GetOidNumber(strMeterOid_PrintCount4Color);
                }

                printerinfo.TotalCopyMono.value = 0;
                printerinfo.TotalCopyMono.value = api.GetOidNumber(strMeterOid_CopyCountMono);
                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(strMeterOid_CopyCountMono);
                if (printerinfo.TotalCopyMono.value == 0)
                {
                    printerinfo.TotalCopyMono.value = api.GetOidNumber(strMeterOid_CopyCountMono);
                }

                printerinfo.TotalCopyColor.value = 0;
                // The copy color total follows the same pattern: three counters added, one re-read
                // of all three on a zero sum.
                printerinfo.TotalCopyColor.value = api.GetOidNumber(strMeterOid_CopyCount1Color);
                printerinfo.TotalCopyColor.value += api.GetOidNumber(strMeterOid_CopyCount2Color);
                printerinfo.TotalCopyColor.value += api.GetOidNumber(strMeterOid_CopyCount4Color);
                printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(strMeterOid_CopyCount1Color, strMeterOid_CopyCount2Color, strMeterOid_CopyCount4Color);
                if (printerinfo.TotalCopyColor.value == 0)
                {
                    printerinfo.TotalCopyColor.value = api.GetOidNumber(strMeterOid_CopyCount1Color);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(strMeterOid_CopyCount2Color);
                    printerinfo.TotalCopyColor.value += api.GetOidNumber(strMeterOid_CopyCount4Color);
                }
                
                // Fax and scan are read once, with no retry on zero.
                printerinfo.TotalFax.value = api.GetOidNumber(strMeterOid_FaxCount);
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(strMeterOid_FaxCount); //PanasonicFax:Only FAXOUT

                printerinfo.TotalScan.value = api.GetOidNumber(strMeterOid_ScanCount);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(strMeterOid_ScanCount);


                // Image-area values are divided by 100 after reading, so a raw 4200 is stored as
                // 42. These reads are not retried.
                printerinfo.QuantityBlack.value = api.GetOidNumber(strMeterOid_BlackPageCount);
                printerinfo.QuantityBlack.value = printerinfo.QuantityBlack.value / 100;
                printerinfo.QuantityBlack.origin = Origin.SetSnmpOrigin(strMeterOid_BlackPageCount);

                printerinfo.QuantityCyan.value = api.GetOidNumber(strMeterOid_CyanPageCount);
                printerinfo.QuantityCyan.value = printerinfo.QuantityCyan.value / 100;
                printerinfo.QuantityCyan.origin = Origin.SetSnmpOrigin(strMeterOid_CyanPageCount);

                printerinfo.QuantityMagenta.value = api.GetOidNumber(strMeterOid_MagentaPageCount);
                printerinfo.QuantityMagenta.value = printerinfo.QuantityMagenta.value / 100;
                printerinfo.QuantityMagenta.origin = Origin.SetSnmpOrigin(strMeterOid_MagentaPageCount);

                printerinfo.QuantityYellow.value = api.GetOidNumber(strMeterOid_YellowPageCount);
                printerinfo.QuantityYellow.value = printerinfo.QuantityYellow.value / 100;
                printerinfo.QuantityYellow.origin = Origin.SetSnmpOrigin(strMeterOid_YellowPageCount);

                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{"End"}]");

            }

            //DeviceType
            if (varTask == Task.Meters || varTask == Task.Full)
            {
                // Device type is looked up only for Meters and Full, and only if nothing earlier
                // set it. The inputs are the standard host device table plus a vendor-tree OID.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}]");
                    string deviceOid1 = "1.3.6.1.2.1.25.3.2.1";
                    string deviceBlockType = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(deviceOid1, deviceBlockType, printerinfo);
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}] - [{printerinfo.DeviceType.value}]");
                }
            }

            //Supplies - Color for SUPPLY section
            if (varTask == Task.Meters || varTask == Task.Supply || varTask == Task.Full)
            {
                // ColorSupport can be raised to "Yes" in two ways: a positive color toner level
                // (Supply and Full only), or a positive TotalColor. The first rule that fires
                // wins, because the second acts only on "No" or empty. This block never turns
                // "Yes" back into "No".
                if (varTask == Task.Supply || varTask == Task.Full)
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

            // Calculate total print and total copy missing values if any
            if (varTask == Task.Meters || varTask == Task.Full)
            {
                // Totals are derived only while still zero, so a value set earlier is kept. For
                // example, TotalPrintMono 800 and TotalPrintColor 200 give TotalPrint 1000 with a
                // calculated origin.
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

            //Parts
            if (varTask == Task.Parts || varTask == Task.Full)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"Before"}]");
                // Parts come from the standard supply description, max-capacity and level columns
                // for device 1.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"After"}]");
            }

            //JSON Supply level part
            if (varTask == Task.Supply || varTask == Task.Full)
            {
                // XmlSupplies is overwritten only when the root reports supplies; otherwise it
                // keeps its earlier value. jsonSupplyRoot is created once per instance and Parse
                // does not reset it.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies)) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
                }
            }
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
        }

        /// <summary>
        /// Called from Parse for Supply and Full, after color detection. It reads the colorant name
        /// for supply rows 1 to 4, falling back to supply descriptions. Each matched name is mapped
        /// to its max-capacity and level OIDs, and percentages are computed from them. It then runs
        /// the keyword-based parser over the whole supply table and maps that result into
        /// jsonSupplyRoot.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"Start"}]");
            // Set only when colorant row 1 is empty. It decides whether rows 2 to 4 may also fall
            // back to their descriptions.
            bool foundSecond = false;

            // Supply descriptions
            var snmpOidDesc1 = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            var snmpOidDesc2 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            var snmpOidDesc3 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            var snmpOidDesc4 = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            // Colorant values
            var snmpOidColorant1 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            var snmpOidColorant2 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            var snmpOidColorant3 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            var snmpOidColorant4 = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            // These stay empty for any color no row matches, and are passed to
            // GetSupplyLevelPanasonic as they are.
            var snmpOid_Black_Max = "";
            var snmpOid_Cyan_Max = "";
            var snmpOid_Magenta_Max = "";
            var snmpOid_Yellow_Max = "";

            var snmpOid_Black_Remain = "";
            var snmpOid_Cyan_Remain = "";
            var snmpOid_Magenta_Remain = "";
            var snmpOid_Yellow_Remain = "";

            // First run is with the colorant values, then with the descriptions
            string resOid1 = api.GetOid(snmpOidColorant1);
            string resOid2 = api.GetOid(snmpOidColorant2);
            string resOid3 = api.GetOid(snmpOidColorant3);
            string resOid4 = api.GetOid(snmpOidColorant4);
            // Fallback hinges on row 1. If colorant 1 answers but colorant 2 is empty, row 2 stays
            // empty and its description is never read. For example, colorants "black", "", "", ""
            // leave only row 1 usable.
            if (resOid1 == "")
            {
                resOid1 = api.GetOid(snmpOidDesc1);
                foundSecond = true;
            }
            if (resOid2 == "")
            {
                if (foundSecond)
                {
                    resOid2 = api.GetOid(snmpOidDesc2);
                }
            }
            if (resOid3 == "")
            {
                if (foundSecond)
                {
                    resOid3 = api.GetOid(snmpOidDesc3);
                }
            }
            if (resOid4 == "")
            {
                if (foundSecond)
                {
                    resOid4 = api.GetOid(snmpOidDesc4);
                }
            }

            //1
            if (SupplyPart.BlackCheck(resOid1))
            {
                // Rows are checked in order 1 to 4, and a later match overwrites an earlier one.
                // If rows 1 and 3 both pass BlackCheck, row 3's OIDs are used. A single row can
                // also match several colors if more than one check accepts its text.
                snmpOid_Black_Max = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                snmpOid_Black_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.CyanCheck(resOid1))
            {
                snmpOid_Cyan_Max = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                snmpOid_Cyan_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.MagentaCheck(resOid1))
            {
                snmpOid_Magenta_Max = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                snmpOid_Magenta_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (SupplyPart.YellowCheck(resOid1))
            {
                snmpOid_Yellow_Max = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                snmpOid_Yellow_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }

            //2
            if (SupplyPart.BlackCheck(resOid2))
            {
                // Row 2 maps to index .2 of the max-capacity (...11.1.1.8) and level (...11.1.1.9)
                // columns.
                snmpOid_Black_Max = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                snmpOid_Black_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.CyanCheck(resOid2))
            {
                snmpOid_Cyan_Max = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                snmpOid_Cyan_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.MagentaCheck(resOid2))
            {
                snmpOid_Magenta_Max = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                snmpOid_Magenta_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            if (SupplyPart.YellowCheck(resOid2))
            {
                snmpOid_Yellow_Max = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                snmpOid_Yellow_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }

            //3
            if (SupplyPart.BlackCheck(resOid3))
            {
                snmpOid_Black_Max = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                snmpOid_Black_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.CyanCheck(resOid3))
            {
                snmpOid_Cyan_Max = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                snmpOid_Cyan_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.MagentaCheck(resOid3))
            {
                snmpOid_Magenta_Max = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                snmpOid_Magenta_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
            if (SupplyPart.YellowCheck(resOid3))
            {
                snmpOid_Yellow_Max = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                snmpOid_Yellow_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }

            //4
            if (SupplyPart.BlackCheck(resOid4))
            {
                // Row 4 is checked last, so any match here is final for that color.
                snmpOid_Black_Max = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                snmpOid_Black_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.CyanCheck(resOid4))
            {
                snmpOid_Cyan_Max = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                snmpOid_Cyan_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.MagentaCheck(resOid4))
            {
                snmpOid_Magenta_Max = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                snmpOid_Magenta_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
            if (SupplyPart.YellowCheck(resOid4))
            {
                snmpOid_Yellow_Max = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                snmpOid_Yellow_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }

            // Default values OIDs
            if ((snmpOid_Black_Max == "") && (snmpOid_Black_Remain == "") && resOid1.ToUpper().Contains("TONER"))
            {
                // If no row matched black, row 1 is taken as black when its text contains "toner"
                // in any case, for example "Toner Cartridge".
                snmpOid_Black_Max = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                snmpOid_Black_Remain = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }


            // Black is always read, whatever ColorSupport says. Its origin is recorded only for a
            // non-negative level, so a negative result leaves the previous origin in place.
            printerinfo.Black.value = GetSupplyLevelPanasonic(api, snmpOid_Black_Max, snmpOid_Black_Remain, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(snmpOid_Black_Remain+"/"+ snmpOid_Black_Max);
            }
            // Colors are read only when ColorSupport is exactly "Yes"; for any other value, Cyan,
            // Magenta and Yellow keep their earlier values.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelPanasonic(api, snmpOid_Cyan_Max, snmpOid_Cyan_Remain, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");                
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(snmpOid_Cyan_Remain + "/" + snmpOid_Cyan_Max);
                }
                printerinfo.Magenta.value = GetSupplyLevelPanasonic(api, snmpOid_Magenta_Max, snmpOid_Magenta_Remain, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(snmpOid_Magenta_Remain + "/" + snmpOid_Magenta_Max);
                }
                printerinfo.Yellow.value = GetSupplyLevelPanasonic(api, snmpOid_Yellow_Max, snmpOid_Yellow_Remain, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(snmpOid_Yellow_Remain + "/" + snmpOid_Yellow_Max);
                }
            }


            // Separate from the per-color OIDs above, this parser matches supplies by keyword
            // across the description, max-capacity and level columns. The trailing null arguments
            // are passed as given.
            var parser = new Services.SuppliesParser(TTrace,api);
            var supplies = parser.GetSuppliesByKeywordMatching(printerinfo,
                                                     "1.3.6.1.2.1.43.11.1.1.6",
                                                     "1.3.6.1.2.1.43.11.1.1.8",
                                                                "1.3.6.1.2.1.43.11.1.1.9",
                                                             null,
                                                      null,
                                                                    null,
                                                                     null,
                                                                    null
                                                                    );
            // Mapping to JSON
            var mapper = new Services.SuppliesMapper();
            // Mapped supplies go into the same jsonSupplyRoot that GetSupplyLevelPanasonic writes
            // toner levels into, so both feed the string built at the end of Parse.
            mapper.MapToJsonSupply(supplies, jsonSupplyRoot);

            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"End"}]");
        }

        /// <summary>
        /// Returns a percentage computed from a max-capacity OID and a remaining-level OID. It
        /// returns defaultValue when the device is not responding, the max is not positive, or the
        /// remainder or percentage is negative. When the max exceeds 100, it also records the raw
        /// max, remainder and percentage in jsonSupplyRoot under the color named by tonerType,
        /// which must be one of the four lower-case names. A result of exactly 100 is read again
        /// once before being returned.
        /// </summary>
        private int GetSupplyLevelPanasonic(IApi api, string maxOid, string curOid, string model, int defaultValue,string tonerType)
        {
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelPanasonic"}] - [{"Start"}]");
            this.snmpStatus = SnmpStatus.None;

            // level starts as defaultValue so every early return hands that value back.
            int level = defaultValue;
            int supplyMax = 0;
            int supplyRemain = 0;
            this.snmpStatus = SnmpStatus.None;
            supplyMax = api.GetOidNumber(maxOid, defaultValue,out snmpStatus);
            // A reply equal to defaultValue is treated as a miss and requested once more.
            if (supplyMax == defaultValue)
            {
                supplyMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }

            // Only the status of the last max read is checked, so a NotResponding on the first try
            // followed by an answer on the retry continues.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelPanasonic"}] - [{"End 1"}]");
                return level;
            }
            // A zero or negative max leads to defaultValue, which also keeps the division below
            // from dividing by zero.
            if (supplyMax > 0)
            {
                supplyRemain = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                if (supplyRemain == defaultValue)
                {
                    supplyRemain = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                }
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelPanasonic"}] - [{"End 2"}]");
                    return level;
                }
                // Negative "remaining" values are special codes, not amounts, so they fall back
                // to defaultValue. For example, -3 with max 2000 gives defaultValue, not 0.
                level = (100 * supplyRemain) / supplyMax;
                // The percentage above uses integer division, so a remainder of 750 out of a max
                // of 2000 gives 75000 / 2000 = 37, not 37.5.
                if (level < 0 || supplyRemain < 0)
                {
                    level = defaultValue;
                }
                else if (supplyMax > 100)
                {
                    // JSON detail is recorded only when the max exceeds 100. A device reporting
                    // max 100 and remainder 40 returns 40 but adds nothing to jsonSupplyRoot.
                    if (tonerType == "black") this.jsonSupplyRoot.SetBlackTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
                    if (tonerType == "cyan") this.jsonSupplyRoot.SetCyanTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
                    if (tonerType == "magenta") this.jsonSupplyRoot.SetMagentaTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
                    if (tonerType == "yellow") this.jsonSupplyRoot.SetYellowTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
                }
                // The second pass repeats the read, retry and percentage steps, and its result
                // replaces the first. A non-positive max on this pass returns defaultValue even
                // though the first pass gave 100.
                if (level == 100)
                {
                    // If level is 100, we proceed to double check because sometimes the first query does not return the actual value
                    supplyMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (supplyMax == defaultValue)
                    {
                        supplyMax = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (supplyMax > 0)
                    {
                        supplyRemain = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (supplyRemain == defaultValue)
                        {
                            supplyRemain = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        // If the re-read gives a remainder of 1900 out of 2000, level becomes 95,
                        // and for that max the JSON entry is set again with these numbers.
                        level = (100 * supplyRemain) / supplyMax;
                        if (level < 0 || supplyRemain < 0)
                        {
                            level = defaultValue;
                        }
                        else if (supplyMax > 100)
                        {
                            if (tonerType == "black") this.jsonSupplyRoot.SetBlackTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
                            if (tonerType == "cyan") this.jsonSupplyRoot.SetCyanTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
                            if (tonerType == "magenta") this.jsonSupplyRoot.SetMagentaTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
                            if (tonerType == "yellow") this.jsonSupplyRoot.SetYellowTonelLevel(supplyMax.ToString(), supplyRemain.ToString(), level.ToString());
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
                level = defaultValue;
            }
            if (withFullTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelPanasonic"}] - [{"End"}]");
            return level;
        }

        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
        }
    }
}
