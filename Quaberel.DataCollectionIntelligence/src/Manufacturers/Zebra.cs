/*
 * Reads identity, settings, supply tables and tracked alerts from a Zebra device over SNMP and
 * writes them into an AuditInfo record. IsHandler decides from the vendor string or vendor OID
 * whether this handler applies. Parse then stamps the manufacturer and, unless the task is
 * Discovery, fills identity fields in a fixed order, because later steps choose OIDs from the
 * model read earlier. GetZebraData and GetZebraAlert then fill supply and alert lists by SNMP
 * GetNext table walks and serialise them as hand-built JSON strings into JsonLabelPrinter and
 * JsonAlerts. The public trace fields only shape logging, and the private snmpStatus field is
 * overwritten by every read.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Zebra
    /// </summary>
    public class Zebra
    {
        /// <summary>
        /// The trace level.
        /// </summary>
        public AppTrace TTrace = null!;

        /// <summary>
        /// True for full trace support.
        /// </summary>
        public bool withFullTrace;


        /// <summary>
        /// IP index of the printer being scanned
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Receives the status of whichever SNMP read ran last. Every GetOid and GetOidNumber call
        /// in this class writes it through an out parameter, so it only ever describes the most
        /// recent read.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Tag written into every trace line beside ipIndex, so lines from this handler can be told
        /// apart from those of other handlers scanning the same address.
        /// </summary>
        private string logManufacturer = "Zebra";

        /// <summary>
        /// Gets the priority.
        /// The lower number has higher priority.
        /// Example: have 2 devices, one with priority 10 and another with priority 100.
        /// If both are able to handle the same device, the one with the lower priority will chosen to handle said device.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        public int Priority { get { return 2400; } }

        /// <summary>
        /// Gets the name.
        /// This name should be simpler and coincide to the name of the file
        /// Example: File = BrotherPrinter, Name = BROTHER
        /// Name should be in Uppercase
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get { return this.GetType().Name.ToUpper(); } }

        /// <summary>
        /// Determines whether this instance the specified vendor.
        /// Use here Vendor, vendor OID, Model, Model OID
        /// </summary>
        /// <param name="Vendor">The vendor.</param>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if the specified vendor is handler; otherwise, <c>false</c>.
        /// </returns>
        public bool IsHandler(string Vendor, string obj)
        {
            // Vendor and obj are both dereferenced, so neither may be null. The vendor match
            // ignores case, so "zebra technologies" qualifies. The OID match keeps the trailing
            // dot, so "1.3.6.1.4.1.10642.1" matches but "1.3.6.1.4.1.106420.1" does not.
            if (Vendor.ToUpper().StartsWith("ZEBRA") || obj.StartsWith("1.3.6.1.4.1.10642."))
            {
                return true;
            }
            // Any vendor string or OID that fails both tests leaves the device to other handlers.
            return false; // for all others
        }

        /// <summary>
        /// Parses the specified manufacturer.
        /// </summary>
        /// <param name="api">The API.</param>
        /// <param name="itask">The task (Discovery, Full, Alert, Base, Consumable, Meters).</param>
        /// <param name="vendor">The vendor</param>
        /// <param name="obj">The Vendor OID to try to handle</param>
        /// <param name="printerinfo">The printer information.</param>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            // Every trace call in this class sits behind withFullTrace. TTrace starts as null, so
            // it must hold a logger whenever this flag is true.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
            }

            // Only this local copy of the task is compared from here on.
            Task task = itask;
            string strVendor = "Zebra";
            // These values are stamped before the Discovery check, so even a discovery pass
            // records which handler claimed the device. The static origin marks a value fixed by
            // this handler, unlike the SNMP origins tagged with an OID further down.
            printerinfo.PrinterManufacturer.value = "Zebra";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Zebra";

            // Discovery ends here with only the manufacturer fields set, so it costs no SNMP
            // traffic.
            if (task == Task.Discovery)
            {
                // Just identify vendor, nothing more, no SNMP GETs...
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                }
                return; ////// >>>>>>>>>>>
            }

            // Decides for the rest of Parse and for GetZebraData which OID set to use for model,
            // serial, firmware and OS version.
            bool isZebraOld = false;

            // Check if it's an "old" or "new" firmware
            // Generally we can handle all with newer firmware OIDs, but I left the old ones as they are from 2010 firmware as reference
            obj = api.GetOid("1.3.6.1.2.1.1.2.0"); // sysObjectID
            // The obj argument is overwritten by a fresh sysObjectID read, so the caller's OID
            // plays no part below. Any sysObjectID containing ".683.", such as
            // "1.3.6.1.4.1.683.6", selects the old-firmware OIDs.
            if (obj.Contains(".683."))
            {
                isZebraOld = true;
            }

            #region "Printer Model"

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
            }

            // Zebra has two distinct OIDs for model: ZebraNet, ESC/P
            string oidPrinterModel = "1.3.6.1.4.1.10642.1.1.0"; // ZebraNet Ethernet
            // The model may come from two OIDs: the ZebraNet one first and this second one as the
            // alternative. An empty string below removes the alternative.
            string oidPrinterModelEspP = "1.3.6.1.4.1.11.2.3.9.1.1.7.0"; // ESC/P Ethernet
            // Order of precedence: the two defaults apply unless this table entry exists, in which
            // case it becomes the only source. The old-firmware check runs next and overrides
            // both, so an old device never uses the table OID even when it answers.
            if (api.ExistExactOid("1.3.6.1.4.1.10642.8.1.1.1.1"))
            {
                oidPrinterModel = "1.3.6.1.4.1.10642.8.1.1.1.1";
                oidPrinterModelEspP = String.Empty;
            }
            // Zebra old inkjet
            if (isZebraOld)
            {
                oidPrinterModel = "1.3.6.1.4.1.683.6.2.3.2.1.15.1";
                oidPrinterModelEspP = String.Empty;
            }
            // Unlike most getters below, this writes the model into printerinfo rather than
            // returning a value. The Printer Name, DefineDeviceParameters, alert and ZXP branches
            // all read the model set here, so this call must stay ahead of them.
            api.GetPrinterModel(oidPrinterModel, oidPrinterModelEspP, printerinfo, strVendor);

            // Maybe it will not work because the Printer is in another language mode
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                // Returning here skips every later step, including both JSON blocks, so those
                // fields keep whatever printerinfo already held.
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
                }
                return; ////// >>>>>>>>>>>
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");
            }
            #endregion

            #region "Serial"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
            }
            // Primary and alternative serial OIDs. For old firmware only the primary one is
            // swapped below; the alternative stays as is.
            string oidPrinterSerial = "1.3.6.1.4.1.10642.1.9.0"; // ZebraNet
            string oidPrinterSerialEspP = "1.3.6.1.4.1.10642.8.1.1.2.1"; // ESC/P
            if (isZebraOld)
            {
                oidPrinterSerial = "1.3.6.1.4.1.683.1.5.0"; // ZebraNet old printers from firmware 2010
            }
            // The serial is read at most twice. If the second attempt is also empty, that empty
            // value is kept and Parse carries on.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidPrinterSerial, oidPrinterSerialEspP, strVendor);
            // Can return empty info, so retry
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidPrinterSerial, oidPrinterSerialEspP, strVendor);
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");
            }
            #endregion

            #region "MAC"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
            }
            // The MAC address is looked up with the device IP rather than with a vendor OID chosen
            // here.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");
            }
            #endregion


            // Name specific for each manufacturer
            #region "Printer Name"
            // Get Printer Name
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
            }
            // Defaults to sysName. The listed models instead use the same vendor OID that
            // GetZebraData later reads as general_name.
            string oidPrinterName = "1.3.6.1.2.1.1.5.0"; // sysName
            // This depends on the model read earlier. A device whose model is empty matches none
            // of the prefixes and keeps sysName.
            if (ModelMatcher.ModelStartsWith(printerinfo,
                ["ZTC ZD420", "ZTC ZD421", "ZTC ZT411", "ZTC ZD620"]))
            {
                oidPrinterName = "1.3.6.1.4.1.10642.1.4.0"; // ZebraNet
            }
            // Only one OID is offered; the other three sources are passed as empty strings.
            printerinfo.PrinterName = api.GetPrinterName(oidPrinterName, "", "", "");
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");
            }
            #endregion

            #region "InstallDate"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
            }
            // No OID is known for the install date. GetInstallDate receives an empty string and
            // writes its result straight into printerinfo.
            string oidInstall = "";
            api.GetInstallDate(oidInstall, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");
            }
            #endregion

            #region "PartNumber"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
            }
            string checkOidPN = ""; // no OID for PN...
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(checkOidPN);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");
            }
            #endregion        

            #region "FirmwareVersion"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
            }
            // Default OIDs for firmware, extended firmware and hardware. The ESC/P source is
            // always empty for this vendor.
            string oidFirmware = "1.3.6.1.4.1.10642.1.2.0";
            string oidFirmwareExt = "1.3.6.1.4.1.10642.1.16.0";
            string oidHardware = "1.3.6.1.4.1.10642.8.7.1.1.1";
            string oidFirmwareEspP = "";
            // Old firmware exposes a single firmware OID, so the extended and hardware sources are
            // blanked rather than queried.
            if (isZebraOld)
            {
                oidFirmware = "1.3.6.1.4.1.683.1.9.0";
                oidFirmwareExt = "";
                oidHardware = "";
            }
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(oidFirmware, oidFirmwareExt, oidHardware, oidFirmwareEspP);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");
            }
            #endregion

            #region "Location"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
            }
            // Standard sysLocation, with no vendor-specific alternative.
            string oidLocation = "1.3.6.1.2.1.1.6.0"; // sysLocation
            string oidLocationEspP = "";
            printerinfo.PrinterLocation = api.GetPrinterLocation(oidLocation, oidLocationEspP);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");
            }
            #endregion

            // Made first local, and if empty try Identification (this improves performance, because sometimes local contact is garbage that it is not empty)
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                #region "Contact"
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");
                }
                // Reached only when the contact is still empty. The sysContact read replaces it,
                // and the result may itself be empty.
                string oidContact = "1.3.6.1.2.1.1.4.0"; // sysContact
                string oidOwnerEspOn = "";
                printerinfo.PrinterContact = api.GetPrinterContact(oidContact, oidOwnerEspOn);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
                }
                #endregion
            }

            #region "Define printer"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
            }
            // Network support is fixed to Yes, since this data was just read over the network.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            // many of them seems to be labels printers, with some mono/color exceptions
            // however WFmt.mib identify "all" except XiIIIPlus as laser...? others as InkJet
            // if none of Color or Large, it is most likely a Mono Label Printers (or "inkjet" by the HOST-RESOURCES-TYPES MIB)
            DefineDeviceParameters(api, printerinfo);
            // at least can say "no" for laser(+) or duplex support
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");
            }
            #endregion

            #region "Laser Support"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
            }
            // Assigned after DefineDeviceParameters and as a new Info_String, so any value
            // DefinePrinter left in LaserSupport is discarded and replaced by a static "No".
            printerinfo.LaserSupport = new Info_String();
            printerinfo.LaserSupport.value = "No";
            printerinfo.LaserSupport.origin = Origin.SetStaticOrigin();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");
            }
            #endregion

            #region "Duplex Support"
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");
            }
            // Same overwrite as for laser: a fresh object, so any duplex value set earlier is
            // replaced.
            printerinfo.DuplexSupport = new Info_String();
            printerinfo.DuplexSupport.value = "No";
            printerinfo.DuplexSupport.origin = Origin.SetStaticOrigin();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");
            }
            #endregion


            // Alert
            if (task == Task.Alert || task == Task.Full)
            {
                #region "Impression status"
                // Alert and front-panel values are read only for Alert and Full tasks. For every
                // other task these two fields keep whatever printerinfo held before Parse.
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
                }
                string oidPrinterAlert = ""; // nothing found on the generic OIDs, searched valid values on XiIIIPlus and MC6090
                // An empty OID and a null second argument are passed, so the alert result comes
                // entirely from how GetPrinterAlert treats empty input.
                printerinfo.Alert = api.GetPrinterAlert(oidPrinterAlert, null);
                // Vendor front-panel OID used for every model except the ZXP Series 7 branch
                // below.
                string oidPrinterFrontPanel = "1.3.6.1.4.1.10642.200.19.8.0";
                if (ModelMatcher.ModelStartsWith(printerinfo, "ZXP Series 7"))
                {
                    // This not work for all models... How-to know if FrontPanel is supported is a problem that this OID works on Zebra ZXP-7 models, but maybe not others
                    // Maybe you'll have problems, if you see unsusual values maybe this OID is not supported
                    oidPrinterFrontPanel = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                }
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(oidPrinterFrontPanel, null);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
                }
                #endregion     
            }

            // ZXP-7 based card printers do not use Meters customers
            if (ModelMatcher.ModelStartsWith(printerinfo, "ZXP Series 7"))
            {
                // Read only for models starting with "ZXP Series 7". The default of 0 means a
                // failed read stores 0 rather than leaving the count unset.
                printerinfo.EngineCount.value = api.GetOidNumber("1.3.6.1.4.1.10642.8.1.1.13.1", 0, out snmpStatus);
                // The origin records the OID the count came from, so consumers can tell this value
                // was read from the device.
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.10642.8.1.1.13.1");
            }


			// These run for every non-Discovery task that got past the model check, not only Alert
			// and Full. They write separate fields, JsonLabelPrinter and JsonAlerts. Each opens
			// its own SNMP targets for its walks.
			GetZebraData(api, printerinfo, isZebraOld);
			GetZebraAlert(api, printerinfo);

			if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
            }
        }

        /// <summary>
        /// Gets the supply4X.
        /// </summary>
        /// <param name="api">The API.</param>
        /// <param name="printerinfo">The printer information.</param>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
        }


        // Zebra JSON specific metrics
        private void GetZebraData(IApi api, AuditInfo printerinfo, bool oldZebra)
		{
			// Collects scalar vendor values and three supply tables into one ZebraData, then turns
			// it into a JSON string by concatenation. The scalar reads use -1 as the missing
			// marker, which the Convert helpers turn into null.
			ZebraData zebraData = new ZebraData();


			// General name is the same vendor OID that Parse uses as the printer name for some
			// models. Status comes from the standard host-resources printer table, and the rest
			// come from the vendor tree.
			string OID_PRN_BASE_OPERATION_GENERAL = "1.3.6.1.4.1.10642.1.4.0";
            string OID_PRN_BASE_OPERATION_OS_VERSION = "1.3.6.1.4.1.10642.1.18.0";
            string OID_PRN_BASE_OPERATION_STATUS = "1.3.6.1.2.1.25.3.5.1.1.1";
            string OID_PRN_DEVICE_CONFIGURATION_NUMBER = "1.3.6.1.4.1.10642.10.14.0";
            string OID_PRN_SETTINGS_MEDIA_TYPE = "1.3.6.1.4.1.10642.8.3.0";
            string OID_PRN_SETTINGS_PRINT_METHOD = "1.3.6.1.4.1.10642.8.14.0";
            
			// Odometer counters: total labels, net ribbon used and net media used.
			string OID_PRN_ODOMETER_TOTAL_LABEL_COUNT = "1.3.6.1.4.1.10642.3.1.7.0";
			string OID_PRN_ODOMETER_NET_RIBBON_USED = "1.3.6.1.4.1.10642.3.1.18.0";
            string OID_PRN_ODOMETER_NET_MEDIA_USED = "1.3.6.1.4.1.10642.3.1.19.0";
            
			// Print-head resolution, read as separate per-inch and per-mm values, not derived from
			// each other.
			string OID_PRN_PRINT_ENGINE_HEAD_DOTS_PER = "1.3.6.1.4.1.10642.2.1.10.0";
            string OID_PRN_PRINT_ENGINE_HEAD_DOTS_PER_MM = "1.3.6.1.4.1.10642.2.1.2.0";

			if (oldZebra)
			{
				// Old firmware has no separate OS-version OID, so the old firmware-version OID
				// from Parse is reused for linkos_firmware_version.
				OID_PRN_BASE_OPERATION_OS_VERSION = "1.3.6.1.4.1.683.1.9.0";
			}

			// Zebra
            zebraData.GeneralName = api.GetOid(OID_PRN_BASE_OPERATION_GENERAL, null, out snmpStatus);
			// String reads pass null as the fallback, so a missing value goes into ZebraData as
			// whatever GetOid returns for a failed read.
			zebraData.GeneralLinkOsVersion = api.GetOid(OID_PRN_BASE_OPERATION_OS_VERSION, null, out snmpStatus);
			zebraData.DeviceConfigurationNumber = api.GetOid(OID_PRN_DEVICE_CONFIGURATION_NUMBER, null, out snmpStatus);
			// A failed read gives -1, which ConvertMediaType maps to null. Codes 1 and 2 are
			// named, and anything else becomes "unknown".
			int intSettingMediaType = api.GetOidNumber(OID_PRN_SETTINGS_MEDIA_TYPE, -1, out snmpStatus);
			zebraData.SettingsMediaType = ConvertMediaType(intSettingMediaType);
			int intPrintMethod = api.GetOidNumber(OID_PRN_SETTINGS_PRINT_METHOD, -1, out snmpStatus);
			zebraData.SettingsPrintMethod = ConvertPrintMethod(intPrintMethod);

			// Status codes 1 to 5 get names in ConvertPrinterStatus; 0, 6 and higher become
			// "unknown", and -1 becomes null.
			int intOidPrinterStatus = api.GetOidNumber(OID_PRN_BASE_OPERATION_STATUS, -1, out snmpStatus);
			zebraData.PrinterStatus = ConvertPrinterStatus(intOidPrinterStatus);

			// Each counter below follows one rule: only a value other than -1 is copied, so a
			// failed read leaves the ZebraData property at its initial value. A device that truly
			// reports -1 is handled the same way as a failed read.
			int intOdometerTotalLabelCount = -1;
			intOdometerTotalLabelCount = api.GetOidNumber(OID_PRN_ODOMETER_TOTAL_LABEL_COUNT, -1, out snmpStatus);
			if (intOdometerTotalLabelCount != -1)
			{
				zebraData.OdometerTotalLabelCount = intOdometerTotalLabelCount;
			}

			int intOdometerNetRibbonUse = -1;
			intOdometerNetRibbonUse = api.GetOidNumber(OID_PRN_ODOMETER_NET_RIBBON_USED, -1, out snmpStatus);
			if (intOdometerNetRibbonUse != -1)
			{
				zebraData.OdometerNetRibbonUse = intOdometerNetRibbonUse;
			}

			int intOdometerNetMediaUse = -1;
			intOdometerNetMediaUse = api.GetOidNumber(OID_PRN_ODOMETER_NET_MEDIA_USED, -1, out snmpStatus);
			if (intOdometerNetMediaUse != -1)
			{
				zebraData.OdometerNetMediaUse = intOdometerNetMediaUse;
			}

			// Dots per inch and dots per mm are stored independently. A device answering only one
			// of them leaves the other at its initial value.
			int intPrintEngineHeadDotsPerInch = -1;
			intPrintEngineHeadDotsPerInch = api.GetOidNumber(OID_PRN_PRINT_ENGINE_HEAD_DOTS_PER, -1, out snmpStatus);
			if (intPrintEngineHeadDotsPerInch != -1)
			{
				zebraData.HeadDotsPerInch = intPrintEngineHeadDotsPerInch;
			}

			int intPrintEngineHeadDotsPerMm = -1;
			intPrintEngineHeadDotsPerMm = api.GetOidNumber(OID_PRN_PRINT_ENGINE_HEAD_DOTS_PER_MM, -1, out snmpStatus);
			if (intPrintEngineHeadDotsPerMm != -1)
			{
				zebraData.HeadDotsPerMm = intPrintEngineHeadDotsPerMm;
			}

			// The three walks must finish before the JSON below is built, because it reads the
			// lists they fill. Each list is created only when its first row parses, so it stays
			// null when the walk finds no usable row.
			GetZebraMediaRoll(api, printerinfo, zebraData);
			GetZebraRibbonCart(api, printerinfo, zebraData);
			GetZebraMediaCart(api, printerinfo, zebraData);

			#region "Make Json"

			// Built by hand, not with a serializer. The result has the shape
			// {"schema_type":..,"schema_version":..,"data": {scalar fields, then optional supply
			// arrays}}. Any change must keep the commas and braces balanced.
			string jsonLabelPrinter = "";
            	jsonLabelPrinter += "{";
              	jsonLabelPrinter += JsonHelper.JsonFormat("schema_type", "zebra", true);
              	jsonLabelPrinter += JsonHelper.JsonFormat("schema_version", "1.0", true);
		// Opens the nested data object. It is closed only after the three supply sections, so
		// those arrays sit inside data.
		jsonLabelPrinter += "\"data\": {";
                jsonLabelPrinter += JsonHelper.JsonFormat("general_name", zebraData.GeneralName, true);
                jsonLabelPrinter += JsonHelper.JsonFormat("linkos_firmware_version", zebraData.GeneralLinkOsVersion, true);
                jsonLabelPrinter += JsonHelper.JsonFormat("device_configuration_number", zebraData.DeviceConfigurationNumber, true);
                jsonLabelPrinter += JsonHelper.JsonFormat("settings_media_type", zebraData.SettingsMediaType, true);
                jsonLabelPrinter += JsonHelper.JsonFormat("settings_print_method", zebraData.SettingsPrintMethod, true);
				jsonLabelPrinter += JsonHelper.JsonFormat("printer_status", zebraData.PrinterStatus, true);
				
				jsonLabelPrinter += JsonHelper.JsonFormat("total_label_count", zebraData.OdometerTotalLabelCount, true);
				jsonLabelPrinter += JsonHelper.JsonFormat("net_ribbon_use", zebraData.OdometerNetRibbonUse, true);
				jsonLabelPrinter += JsonHelper.JsonFormat("net_media_use", zebraData.OdometerNetMediaUse, true);

				jsonLabelPrinter += JsonHelper.JsonFormat("head_dots_per_inch", zebraData.HeadDotsPerInch, true);
				// The last scalar passes false, unlike every field before it. Each supply section
				// therefore starts with its own leading comma instead of relying on one being left
				// here.
				jsonLabelPrinter += JsonHelper.JsonFormat("head_dots_per_mm", zebraData.HeadDotsPerMm, false);



				#region "General media roll table"

				// A null list writes an explicit "supplies_media_roll": null. A list that exists
				// but is empty writes no key at all, so consumers must allow for both cases.
				if (zebraData.SuppliesMediaRollTable == null)
				{
					jsonLabelPrinter += string.Format(",\"{0}\": null", "supplies_media_roll");
				}
				else if (zebraData.SuppliesMediaRollTable.Count > 0)
				{
					// firstInsert turns true once the first object has been written, so a comma
					// goes before every object but the first. Two rolls give {...},{...} with no
					// leading or trailing comma.
					bool firstInsert = false;
					string mediaRollTable = "";
					foreach (ZebraMediaRoll mediaRoll in zebraData.SuppliesMediaRollTable)
					{
						if (firstInsert)
						{
							mediaRollTable += ",";
						}
						mediaRollTable += "{";
						// Inside each row object, the last field passes false and every other
						// field passes true, matching the scalar fields above.
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_index", mediaRoll.SuppliesMediaRollIndex, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_loaded", mediaRoll.SuppliesMediaRollLoaded, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_part", mediaRoll.SuppliesMediaRollPart, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_serial", mediaRoll.SuppliesMediaRollSerial, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_length", mediaRoll.SuppliesMediaRollLength, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_width", mediaRoll.SuppliesMediaRollWidth, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_speed", mediaRoll.SuppliesMediaRollSpeed, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_darkness", mediaRoll.SuppliesMediaRollDarkness, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_total_label_count", mediaRoll.SuppliesMediaRollTotalLabelCount, true);
						mediaRollTable += JsonHelper.JsonFormat("supplies_media_roll_labels_remain", mediaRoll.SuppliesMediaRollLabelsRemain, false);
						mediaRollTable += "}";
                   		firstInsert = true;
					}
					// The array key is written only after all rows are built, so the leading comma
					// and the opening bracket come before the joined rows.
					jsonLabelPrinter += string.Format(",\"{0}\": [", "supplies_media_roll");
					jsonLabelPrinter += mediaRollTable;
					jsonLabelPrinter += "]";
				}

				#endregion


				#region "General ribbon cart table"

				// Same null-or-array rule as the media roll section: null writes an explicit null
				// key, and an empty list writes nothing.
				if (zebraData.SuppliesRibbonCartTable == null)
				{
					jsonLabelPrinter += string.Format(",\"{0}\": null", "supplies_ribbon_cart");
				}
				else if (zebraData.SuppliesRibbonCartTable.Count > 0)
				{
					// Same comma scheme: the separator goes before each ribbon row except the
					// first.
					bool firstInsert = false;
					string ribbonCartTable = "";
					foreach (ZebraRibbonCart ribbonCart in zebraData.SuppliesRibbonCartTable)
					{
						if (firstInsert)
						{
							ribbonCartTable += ",";
						}
						ribbonCartTable += "{";
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_index", ribbonCart.SuppliesRibbonCartIndex, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_counter", ribbonCart.SuppliesRibbonCartCounter, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_part", ribbonCart.SuppliesRibbonCartPart, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_serial", ribbonCart.SuppliesRibbonCartSerial, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_type", ribbonCart.SuppliesRibbonCartType, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_length", ribbonCart.SuppliesRibbonCartLength, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_width", ribbonCart.SuppliesRibbonCartWidth, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_initial", ribbonCart.SuppliesRibbonCartInitial, true);
						ribbonCartTable += JsonHelper.JsonFormat("supplies_ribbon_cart_remain", ribbonCart.SuppliesRibbonCartRemain, false);
						ribbonCartTable += "}";
                   		firstInsert = true;
					}
					jsonLabelPrinter += string.Format(",\"{0}\": [", "supplies_ribbon_cart");
					jsonLabelPrinter += ribbonCartTable;
					jsonLabelPrinter += "]";
				}

				#endregion


				#region "General media carts table"

				// Media carts follow the same null-or-array rule as the two sections above.
				if (zebraData.SuppliesMediaCartTable == null)
				{
					jsonLabelPrinter += string.Format(",\"{0}\": null", "supplies_media_cart");
				}
				else if (zebraData.SuppliesMediaCartTable.Count > 0)
				{
					// Same comma scheme as the other supply arrays.
					bool firstInsert = false;
					string mediaCartTable = "";
					foreach (ZebraMediaCart mediaCart in zebraData.SuppliesMediaCartTable)
					{
						if (firstInsert)
						{
							mediaCartTable += ",";
						}
						mediaCartTable += "{";
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_index", mediaCart.SuppliesMediaCartIndex, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_counter", mediaCart.SuppliesMediaCartCounter, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_part", mediaCart.SuppliesMediaCartPart, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_serial", mediaCart.SuppliesMediaCartSerial, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_length", mediaCart.SuppliesMediaCartLength, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_width", mediaCart.SuppliesMediaCartWidth, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_speed", mediaCart.SuppliesMediaCartSpeed, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_darkness", mediaCart.SuppliesMediaCartDarkness, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_total_label_count", mediaCart.SuppliesMediaCartTotalLabelCount, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_label_initial", mediaCart.SuppliesMediaCartLabelsInitial, true);
						mediaCartTable += JsonHelper.JsonFormat("supplies_media_cart_labels_remain", mediaCart.SuppliesMediaCartLabelsRemain, false);
						mediaCartTable += "}";
                   		firstInsert = true;
					}
					jsonLabelPrinter += string.Format(",\"{0}\": [", "supplies_media_cart");
					jsonLabelPrinter += mediaCartTable;
					jsonLabelPrinter += "]";
				}

				#endregion


            // Closes the data object first and then the outer object. Dropping either closing
            // brace would leave the string unparseable.
            jsonLabelPrinter += "}"; // data
			jsonLabelPrinter += "}";

			if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Zebra data"}] - [{jsonLabelPrinter}]");
            }
            
			// The whole JSON string is replaced on each call, so a second Parse of the same record
			// overwrites rather than appends.
			printerinfo.JsonLabelPrinter = jsonLabelPrinter;

			#endregion

		}


		/// <summary>
		/// Reads the media roll table row by row with SNMP GetNext, adds one ZebraMediaRoll per row
		/// to zebraData, and never throws to its caller.
		/// </summary>
		private void GetZebraMediaRoll(IApi api, AuditInfo printerinfo, ZebraData zebraData)
		{
			if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Roll"}] - [{"Start"}]");
            }

			// MIB is the index column of the roll table, and the other columns differ only in
			// their last arc before the row instance. A row's OID for another column is built by
			// string replacement. For example, a walk result of ...48.1.4.1.1.2 becomes
			// ...48.1.4.1.5.2 when reading the length of that row.
			string MIB = "1.3.6.1.4.1.10642.48.1.4.1.1";
			string OID_MEDIA_ROLL_LOADED = "1.3.6.1.4.1.10642.48.1.4.1.2";
			string OID_MEDIA_ROLL_PART = "1.3.6.1.4.1.10642.48.1.4.1.3";
            string OID_MEDIA_ROLL_SERIAL = "1.3.6.1.4.1.10642.48.1.4.1.4";
			string OID_MEDIA_ROLL_LENGTH = "1.3.6.1.4.1.10642.48.1.4.1.5";
			string OID_MEDIA_ROLL_WIDTH = "1.3.6.1.4.1.10642.48.1.4.1.6";
            string OID_MEDIA_ROLL_SPEED = "1.3.6.1.4.1.10642.48.1.4.1.7";
			string OID_MEDIA_ROLL_DARKNESS = "1.3.6.1.4.1.10642.48.1.4.1.8";
			string OID_MEDIA_ROLL_TOTAL_LABEL_COUNT = "1.3.6.1.4.1.10642.48.1.4.1.9";
			string OID_MEDIA_ROLL_LABELS_REMAIN = "1.3.6.1.4.1.10642.48.1.4.1.10";

			try
			{
				CSnmp.IpAddress snmpIpAddress = new CSnmp.IpAddress(printerinfo.Ip);
				// The target uses the printer port, timeout and retry count from the api, so the
				// walk follows the same network settings as the other reads.
				CSnmp.UdpTarget snmpTarget = new CSnmp.UdpTarget((System.Net.IPAddress)snmpIpAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

				CSnmp.Oid mainOid = new CSnmp.Oid(MIB);
				// The walk cursor starts as a clone, so mainOid stays fixed as the root that each
				// returned OID is tested against.
				CSnmp.Oid lastOid = (CSnmp.Oid)mainOid.Clone();

				// A single GetNext PDU is reused for every step. Its varbind list is cleared and
				// refilled with the cursor on each pass.
				CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

				while (lastOid != null)
				{
					if (pdu.RequestId != 0)
					{
						pdu.RequestId += 1;
					}
					pdu.VbList.Clear();
					// GetNext returns the first OID that follows the one sent. Sending the last
					// OID seen therefore steps through the column one row per request.
					pdu.VbList.Add(lastOid);

					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Roll"}] - [{$"{lastOid.ToString()}"}]");
					}

					CSnmp.SnmpPacket result = api.Request(snmpTarget, pdu);

					// Any of the four outcomes below ends the walk: no reply, a non-zero error
					// status, a reply without exactly one varbind, or an exception value such as
					// endOfMibView. Rows already added stay in the list.
					if (result == null)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.ErrorStatus != 0)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList.Count != 1)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
					{
						lastOid = null;
						break;
					}
					else
					{
						foreach (CSnmp.Vb v in result.Pdu.VbList)
						{
							// When GetNext moves past the last row, the returned OID falls outside
							// the index column, for example into the next column. The cursor is
							// then set to null and the while loop ends.
							if (mainOid.IsRootOf(v.Oid))
							{
								ZebraMediaRoll mediaRoll = new ZebraMediaRoll();

								// A failure inside this block, such as a non-numeric index making
								// int.Parse throw, drops only this row. The cursor still advances
								// below, so the walk goes on to the next row.
								try
								{
									// SuppliesMediaRollIndex
									mediaRoll.SuppliesMediaRollIndex = int.Parse(v.Value.ToString());

									int getInt = -1;

									// SuppliesMediaRollLoaded
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_LOADED), -1, out snmpStatus);
									// Only 1 maps to "yes"; 0, 2 or any other value maps to "no",
									// and a failed read maps to null.
									mediaRoll.SuppliesMediaRollLoaded = ConvertRollLoaded(getInt);

									// SuppliesMediaRollPart
									mediaRoll.SuppliesMediaRollPart = api.GetOid(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_PART), null, out snmpStatus);

									// SuppliesMediaRollSerial
									mediaRoll.SuppliesMediaRollSerial = api.GetOid(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_SERIAL), null, out snmpStatus);

									// SuppliesMediaRollLength
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_LENGTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaRoll.SuppliesMediaRollLength = getInt;
									}

									// SuppliesMediaRollWidth
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_WIDTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaRoll.SuppliesMediaRollWidth = getInt;
									}

									// SuppliesMediaRollSpeed
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_SPEED), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaRoll.SuppliesMediaRollSpeed = getInt;
									}

									// SuppliesMediaRollDarkness
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_DARKNESS), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaRoll.SuppliesMediaRollDarkness = getInt;
									}

									// SuppliesMediaRollTotalLabelCount
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_TOTAL_LABEL_COUNT), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaRoll.SuppliesMediaRollTotalLabelCount = getInt;
									}

									// SuppliesMediaRollLabelsRemain
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_MEDIA_ROLL_LABELS_REMAIN), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaRoll.SuppliesMediaRollLabelsRemain = getInt;
									}

									// The list is created on the first successful row, which keeps
									// it null when nothing parses. The JSON builder relies on that
									// to write a null key.
									if (zebraData.SuppliesMediaRollTable == null)
									{
										zebraData.SuppliesMediaRollTable = new System.Collections.Generic.List<ZebraMediaRoll>();
									}
									zebraData.SuppliesMediaRollTable.Add(mediaRoll);
								}
								catch
								{
								}

								// Advances the cursor to this row's OID, so the next GetNext
								// returns the following row.
								lastOid = v.Oid;
							}
							else
							{
								lastOid = null;
							}
						}
					}
				}

				snmpTarget.Close();
			}
			catch (System.Exception ex)
			{
				// An exception anywhere in the walk, including while building the target, abandons
				// the remaining rows. Rows already added stay, and the error is logged only with
				// full trace on.
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Roll"}] - [{ex.Message}]");
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Roll"}] - [{"End"}]");
			}
		}

		
		/// <summary>
		/// Walks the ribbon cartridge table with the same GetNext loop, stop conditions and prefix
		/// replacement as the media roll walk, adding one ZebraRibbonCart per parsed row.
		/// </summary>
		private void GetZebraRibbonCart(IApi api, AuditInfo printerinfo, ZebraData zebraData)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Ribbon Cart"}] - [{"Start"}]");
			}

			// Index column of the ribbon table. The columns that follow hold counter, part,
			// serial, type, length, width, initial and remaining length, and each row OID is
			// derived from this prefix.
			string MIB = "1.3.6.1.4.1.10642.48.2.3.1.1";
			string OID_LOADED_COUNTER = "1.3.6.1.4.1.10642.48.2.3.1.2";
			string OID_CART_PART = "1.3.6.1.4.1.10642.48.2.3.1.3";
			string OID_CART_SERIAL = "1.3.6.1.4.1.10642.48.2.3.1.4";
			string OID_CART_TYPE = "1.3.6.1.4.1.10642.48.2.3.1.5";
			string OID_CART_LENGTH = "1.3.6.1.4.1.10642.48.2.3.1.6";
			string OID_CART_WIDTH = "1.3.6.1.4.1.10642.48.2.3.1.7";
			string OID_CART_INITIAL_LENGTH = "1.3.6.1.4.1.10642.48.2.3.1.8";
			string OID_CART_REMAIN_LENGTH = "1.3.6.1.4.1.10642.48.2.3.1.9";

			try
			{
				CSnmp.IpAddress snmpIpAddress = new CSnmp.IpAddress(printerinfo.Ip);
				CSnmp.UdpTarget snmpTarget = new CSnmp.UdpTarget((System.Net.IPAddress)snmpIpAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

				CSnmp.Oid mainOid = new CSnmp.Oid(MIB);
				CSnmp.Oid lastOid = (CSnmp.Oid)mainOid.Clone();

				CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

				while (lastOid != null)
				{
					if (pdu.RequestId != 0)
					{
						pdu.RequestId += 1;
					}
					pdu.VbList.Clear();
					pdu.VbList.Add(lastOid);

					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Ribbon Cart"}] - [{$"{lastOid.ToString()}"}]");
					}

					// Each reply ends the walk under the same four conditions as the media roll
					// walk.
					CSnmp.SnmpPacket result = api.Request(snmpTarget, pdu);

					if (result == null)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.ErrorStatus != 0)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList.Count != 1)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
					{
						lastOid = null;
						break;
					}
					else
					{
						foreach (CSnmp.Vb v in result.Pdu.VbList)
						{
							// Leaving the index column ends the walk, as in the media roll walk.
							if (mainOid.IsRootOf(v.Oid))
							{
								ZebraRibbonCart ribbonCart = new ZebraRibbonCart();

								// A row that fails to parse is skipped, while the cursor
								// assignment outside this block keeps the walk moving.
								try
								{
									// SuppliesRibbonCartIndex
									ribbonCart.SuppliesRibbonCartIndex = int.Parse(v.Value.ToString());

									int getInt = -1;

									// SuppliesRibbonCartCounter
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_LOADED_COUNTER), -1, out snmpStatus);
									if (getInt != -1)
									{
										ribbonCart.SuppliesRibbonCartCounter = getInt;
									}

									// SuppliesRibbonCartPart
									ribbonCart.SuppliesRibbonCartPart = api.GetOid(v.Oid.ToString().Replace(MIB, OID_CART_PART), null, out snmpStatus);

									// SuppliesRibbonCartSerial
									ribbonCart.SuppliesRibbonCartSerial = api.GetOid(v.Oid.ToString().Replace(MIB, OID_CART_SERIAL), null, out snmpStatus);

									// SuppliesRibbonCartType
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_TYPE), -1, out snmpStatus);
									// Ribbon type codes 1 to 3 get names; other values become
									// "unknown", and a failed read becomes null.
									ribbonCart.SuppliesRibbonCartType = ConvertCartType(getInt);

									// SuppliesRibbonCartLength
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_LENGTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										ribbonCart.SuppliesRibbonCartLength = getInt;
									}

									// SuppliesRibbonCartWidth
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_WIDTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										ribbonCart.SuppliesRibbonCartWidth = getInt;
									}

									// SuppliesRibbonCartInitial
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_INITIAL_LENGTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										ribbonCart.SuppliesRibbonCartInitial = getInt;
									}

									// SuppliesRibbonCartRemain
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_REMAIN_LENGTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										ribbonCart.SuppliesRibbonCartRemain = getInt;
									}

									// Created lazily, so an empty walk leaves
									// SuppliesRibbonCartTable null and the JSON writes
									// supplies_ribbon_cart as null.
									if (zebraData.SuppliesRibbonCartTable == null)
									{
										zebraData.SuppliesRibbonCartTable = new System.Collections.Generic.List<ZebraRibbonCart>();
									}
									zebraData.SuppliesRibbonCartTable.Add(ribbonCart);
								}
								catch
								{
								}

								lastOid = v.Oid;
							}
							else
							{
								lastOid = null;
							}
						}
					}
				}

				snmpTarget.Close();
			}
			catch (System.Exception ex)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Ribbon Cart"}] - [{ex.Message}]");
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Ribbon Cart"}] - [{"End"}]");
			}
		}


		/// <summary>
		/// Walks the media cartridge table with the same loop as the other two supply walks, adding
		/// one ZebraMediaCart per parsed row.
		/// </summary>
		private void GetZebraMediaCart(IApi api, AuditInfo printerinfo, ZebraData zebraData)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Cart"}] - [{"Start"}]");
			}

			// Index column of the media cartridge table. Its rows carry eleven columns, including
			// both initial and remaining label counts, which the roll table does not have.
			string MIB = "1.3.6.1.4.1.10642.48.1.3.1.1";
			string OID_LOADED_COUNTER = "1.3.6.1.4.1.10642.48.1.3.1.2";
			string OID_CART_PART = "1.3.6.1.4.1.10642.48.1.3.1.3";
			string OID_CART_SERIAL = "1.3.6.1.4.1.10642.48.1.3.1.4";
			string OID_CART_LENGTH = "1.3.6.1.4.1.10642.48.1.3.1.5";
			string OID_CART_WIDTH = "1.3.6.1.4.1.10642.48.1.3.1.6";
			string OID_CART_SPEED = "1.3.6.1.4.1.10642.48.1.3.1.7";
			string OID_CART_DARKNESS = "1.3.6.1.4.1.10642.48.1.3.1.8";
			string OID_CART_TOTAL_LABEL_COUNT = "1.3.6.1.4.1.10642.48.1.3.1.9";
			string OID_CART_INITIAL_LABELS = "1.3.6.1.4.1.10642.48.1.3.1.10";
			string OID_CART_REMAIN_LABELS = "1.3.6.1.4.1.10642.48.1.3.1.11";

			try
			{
				CSnmp.IpAddress snmpIpAddress = new CSnmp.IpAddress(printerinfo.Ip);
				CSnmp.UdpTarget snmpTarget = new CSnmp.UdpTarget((System.Net.IPAddress)snmpIpAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

				CSnmp.Oid mainOid = new CSnmp.Oid(MIB);
				CSnmp.Oid lastOid = (CSnmp.Oid)mainOid.Clone();

				CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

				while (lastOid != null)
				{
					if (pdu.RequestId != 0)
					{
						pdu.RequestId += 1;
					}
					pdu.VbList.Clear();
					pdu.VbList.Add(lastOid);

					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Cart"}] - [{$"{lastOid.ToString()}"}]");
					}

					// The walk stops here under the same four conditions as the other walks.
					CSnmp.SnmpPacket result = api.Request(snmpTarget, pdu);

					if (result == null)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.ErrorStatus != 0)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList.Count != 1)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
					{
						lastOid = null;
						break;
					}
					else
					{
						foreach (CSnmp.Vb v in result.Pdu.VbList)
						{
							// Leaving the index column ends the walk, as in the other supply
							// walks.
							if (mainOid.IsRootOf(v.Oid))
							{
								ZebraMediaCart mediaCart = new ZebraMediaCart();

								// A row that fails to parse is skipped without stopping the walk.
								try
								{
									// SuppliesMediaCartIndex
									mediaCart.SuppliesMediaCartIndex = int.Parse(v.Value.ToString());

									int getInt = -1;

									// SuppliesMediaCartCounter
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_LOADED_COUNTER), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartCounter = getInt;
									}

									// SuppliesMediaCartPart
									mediaCart.SuppliesMediaCartPart = api.GetOid(v.Oid.ToString().Replace(MIB, OID_CART_PART), null, out snmpStatus);

									// SuppliesMediaCartSerial
									mediaCart.SuppliesMediaCartSerial = api.GetOid(v.Oid.ToString().Replace(MIB, OID_CART_SERIAL), null, out snmpStatus);

									// SuppliesMediaCartLength
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_LENGTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartLength = getInt;
									}

									// SuppliesMediaCartWidth
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_WIDTH), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartWidth = getInt;
									}

									// SuppliesMediaCartSpeed
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_SPEED), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartSpeed = getInt;
									}

									// SuppliesMediaCartDarkness
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_DARKNESS), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartDarkness = getInt;
									}

									// SuppliesMediaCartTotalLabelCount
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_TOTAL_LABEL_COUNT), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartTotalLabelCount = getInt;
									}

									// SuppliesMediaCartLabelsInitial
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_INITIAL_LABELS), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartLabelsInitial = getInt;
									}

									// SuppliesMediaCartLabelsRemain
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_CART_REMAIN_LABELS), -1, out snmpStatus);
									if (getInt != -1)
									{
										mediaCart.SuppliesMediaCartLabelsRemain = getInt;
									}

									// Created on the first parsed row only, so an empty walk
									// yields a null table and an explicit null in the JSON.
									if (zebraData.SuppliesMediaCartTable == null)
									{
										zebraData.SuppliesMediaCartTable = new System.Collections.Generic.List<ZebraMediaCart>();
									}
									zebraData.SuppliesMediaCartTable.Add(mediaCart);
								}
								catch
								{
								}

								lastOid = v.Oid;
							}
							else
							{
								lastOid = null;
							}
						}
					}
				}

				snmpTarget.Close();
			}
			catch (System.Exception ex)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Cart"}] - [{ex.Message}]");
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Media Cart"}] - [{"End"}]");
			}
		}


		/// <summary>
		/// Builds JsonAlerts from the tracked-alert walk. Unlike the label printer JSON, there is
		/// no data wrapper: the alert array sits next to the schema fields.
		/// </summary>
		private void GetZebraAlert(IApi api, AuditInfo printerinfo)
		{
			// GetZebraAlertList always returns a list and never null, so Count can be read
			// directly.
			System.Collections.Generic.List<ZebraAlert> alertData = GetZebraAlertList(api, printerinfo);
			
			string jsonAlerts = "";
			jsonAlerts += "{";
			jsonAlerts += JsonHelper.JsonFormat("schema_type", "zebra", true);
			// schema_version passes true, so the technical_alerts key written next needs no
			// leading comma, unlike the supply sections.
			jsonAlerts += JsonHelper.JsonFormat("schema_version", "1.0", true);
			
			#region "Tracked Alerts"

			// An empty list writes "technical_alerts": null. This also covers a failed walk, since
			// the list is then empty.
			if (alertData.Count > 0)
			{
				bool firstInsert = false;
				string alertTable = "";
				foreach (ZebraAlert alert in alertData)
				{
					// The comma goes before every alert object except the first, as in the supply
					// arrays.
					if (firstInsert)
					{
						alertTable += ",";
					}
					alertTable += "{";
					alertTable += JsonHelper.JsonFormat("tracked_alerts_index", alert.AlertsIndex, true);
					alertTable += JsonHelper.JsonFormat("tracked_alerts_severity", alert.AlertsSeverity, true);
					alertTable += JsonHelper.JsonFormat("tracked_alerts_training_level", alert.AlertsTrainingLevel, true);
					alertTable += JsonHelper.JsonFormat("tracked_alerts_group", alert.AlertsGroup, true);
					alertTable += JsonHelper.JsonFormat("tracked_alerts_code", alert.AlertsCode, true);
					// The time is the last field of each alert object, so it passes false.
					alertTable += JsonHelper.JsonFormat("tracked_alerts_time", alert.AlertsTime, false);
					alertTable += "}";
					firstInsert = true;
				}
				jsonAlerts += string.Format("\"{0}\": [", "technical_alerts");
				jsonAlerts += alertTable;
				jsonAlerts += "]";
			}
			else
			{
				jsonAlerts += "\"technical_alerts\": null";
			}

			#endregion


			jsonAlerts += "}";

			if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Zebra alerts"}] - [{jsonAlerts}]");
            }
            
			// Replaced on every call, like JsonLabelPrinter.
			printerinfo.JsonAlerts = jsonAlerts;

		}

		/// <summary>
		/// Walks the tracked-alert table with GetNext and returns the parsed rows. The list is
		/// created up front, so callers get an empty list rather than null when the walk fails or
		/// finds nothing.
		/// </summary>
		private System.Collections.Generic.List<ZebraAlert> GetZebraAlertList(IApi api, AuditInfo printerinfo)
		{
			System.Collections.Generic.List<ZebraAlert> alertData = new System.Collections.Generic.List<ZebraAlert>();
			
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Alert List"}] - [{"Start"}]");
			}

			// Index column of the alert table. Severity, training level, group, code and time are
			// read from sibling columns by replacing this prefix in each row OID.
			string MIB = "1.3.6.1.4.1.10642.10.31.1.1";
			string OID_ALERT_SEVERITY = "1.3.6.1.4.1.10642.10.31.1.2";
			string OID_ALERT_TRAINING_LEVEL = "1.3.6.1.4.1.10642.10.31.1.3";
			string OID_ALERT_GROUP = "1.3.6.1.4.1.10642.10.31.1.4";
			string OID_ALERT_CODE = "1.3.6.1.4.1.10642.10.31.1.5";
			string OID_ALERT_TIME = "1.3.6.1.4.1.10642.10.31.1.6";
			

			try
			{
				CSnmp.IpAddress snmpIpAddress = new CSnmp.IpAddress(printerinfo.Ip);
				CSnmp.UdpTarget snmpTarget = new CSnmp.UdpTarget((System.Net.IPAddress)snmpIpAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

				CSnmp.Oid mainOid = new CSnmp.Oid(MIB);
				CSnmp.Oid lastOid = (CSnmp.Oid)mainOid.Clone();

				CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

				while (lastOid != null)
				{
					if (pdu.RequestId != 0)
					{
						pdu.RequestId += 1;
					}
					pdu.VbList.Clear();
					pdu.VbList.Add(lastOid);

					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Alert List"}] - [{$"{lastOid.ToString()}"}]");
					}

					// The walk ends under the same four reply conditions as the supply walks.
					CSnmp.SnmpPacket result = api.Request(snmpTarget, pdu);

					if (result == null)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.ErrorStatus != 0)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList.Count != 1)
					{
						lastOid = null;
						break;
					}
					else if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject)
						|| result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
					{
						lastOid = null;
						break;
					}
					else
					{
						foreach (CSnmp.Vb v in result.Pdu.VbList)
						{
							// A returned OID outside the index column means the table is finished,
							// and the loop ends.
							if (mainOid.IsRootOf(v.Oid))
							{
								ZebraAlert alert = new ZebraAlert();

								try
								{
									// Index
									alert.AlertsIndex = int.Parse(v.Value.ToString());

									int getInt = -1;

									// Severity
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_ALERT_SEVERITY), -1, out snmpStatus);
									// Each coded column is read with -1 as the failed-read value.
									// The Convert helpers map that -1 to null, so the JSON shows
									// null for any column the device did not answer.
									alert.AlertsSeverity = ConvertAlertsSeverity(getInt);

									// Training Level
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_ALERT_TRAINING_LEVEL), -1, out snmpStatus);
									alert.AlertsTrainingLevel = ConvertAlertsTraining(getInt);

									// Group
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_ALERT_GROUP), -1, out snmpStatus);
									alert.AlertsGroup = ConvertAlertsGroup(getInt);

									// Code
									getInt = api.GetOidNumber(v.Oid.ToString().Replace(MIB, OID_ALERT_CODE), -1, out snmpStatus);
									alert.AlertsCode = ConvertAlertsCode(getInt);

									// Timestampt
									alert.AlertsTime = api.GetOid(v.Oid.ToString().Replace(MIB, OID_ALERT_TIME), null, out snmpStatus);


									// Rows are kept in the order the walk returns them, which is
									// the order of their OIDs.
									alertData.Add(alert);
								}
								catch
								{
								}

								// Moves the cursor to this row so the next request returns the
								// following alert.
								lastOid = v.Oid;
							}
							else
							{
								lastOid = null;
							}
						}
					}
				}

				snmpTarget.Close();
			}
			catch (System.Exception ex)
			{
				if (withFullTrace)
				{
					// Errors are logged only with full trace on. Alerts gathered before the error
					// are still returned.
					TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Alert List"}] - [{ex.Message}]");
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Get Zebra Alert List"}] - [{"End"}]");
			}

			return alertData;
		}


			#region "Convert's"

		private string ConvertMediaType(int mediaType)
		{
			// Each Convert helper below shares one convention: -1, the failed-read value, becomes
			// null, known codes become lowercase names, and every other code becomes "unknown".
			// Here 1 gives "label" and 2 gives "journal".
			if (mediaType == -1)
			{
				return null;
			}
			else if (mediaType == 1)
			{
				return "label";
			}
			else if (mediaType == 2)
			{
				return "journal";
			}

			return "unknown";
		}

		private string ConvertPrintMethod(int printMethod)
		{
			// 1 gives "thermal-transfer" and 2 gives "direct-thermal". For example, 0 falls
			// through to "unknown".
			if (printMethod == -1)
			{
				return null;
			}
			else if (printMethod == 1)
			{
				return "thermal-transfer";
			}
			else if (printMethod == 2)
			{
				return "direct-thermal";
			}

			return "unknown";
		}

		private string ConvertPrinterStatus(int printerStatus) 
		{
			// 1 to 5 map to other, unknown, idle, printing and warmup. Code 2 and any unlisted
			// code both yield "unknown", so the output alone cannot tell them apart.
			if (printerStatus == -1)
			{
				return null;
			}
			else if (printerStatus == 1) // other
			{
				return "other";
			}
			else if (printerStatus == 2) // unknown
			{
				return "unknown";
			}
			else if (printerStatus == 3) // idle
			{
				return "idle";
			}
			else if (printerStatus == 4) // printing
			{
				return "printing";
			}
			else if (printerStatus == 5) // warmup
			{
				return "warmup";
			}

			return "unknown";
		}

		private string ConvertRollLoaded(int supplies_media_roll_loaded)
		{
			// Loaded status is treated as a yes/no flag: only 1 means loaded.
			if (supplies_media_roll_loaded == -1)
			{
				return null;
			}
			else if (supplies_media_roll_loaded == 1)
			{
				return "yes";
			}

			return "no";
		}

		private string ConvertCartType(int supplies_ribbon_cart_type)
		{
			// Ribbon codes 1 to 3 map to wax, resin and wax-resin. Any other code, including 0 or
			// 4, gives "unknown".
			if (supplies_ribbon_cart_type == -1)
			{
				return null;
			}
			else if (supplies_ribbon_cart_type == 1)
			{
				return "wax";
			}
			else if (supplies_ribbon_cart_type == 2)
			{
				return "resin";
			}
			else if (supplies_ribbon_cart_type == 3)
			{
				return "wax-resin";
			}

			return "unknown";
		}

		private string ConvertAlertsSeverity(int alerts_severity)
		{
			// Code 2 has no branch, so a severity of 2 returns "unknown", the same result as any
			// other unmapped value.
			if (alerts_severity == -1)
			{
				return null;
			}
			else if (alerts_severity == 1) // other
			{
				return "other";
			}
			else if (alerts_severity == 3) // critical
			{
				return "critical";
			}
			else if (alerts_severity == 4) // warning
			{
				return "warning";
			}

			return "unknown";
		}

		private string ConvertAlertsTraining(int alerts_training_level)
		{
			// Six training levels are named, from 1 to 6, and 2 and unmapped codes both give
			// "unknown".
			if (alerts_training_level == -1)
			{
				return null;
			}
			else if (alerts_training_level == 1) // other
			{
				return "other";
			}
			else if (alerts_training_level == 2) // unknown
			{
				return "unknown";
			}
			else if (alerts_training_level == 3)
			{
				return "untrained";
			}
			else if (alerts_training_level == 4)
			{
				return "trained";
			}
			else if (alerts_training_level == 5)
			{
				return "field-service";
			}
			else if (alerts_training_level == 6)
			{
				return "management";
			}

			return "unknown";
		}

		private string ConvertAlertsGroup(int alerts_group)
		{
			// Group codes 1 to 9 are named; 0 or 10 and above give "unknown".
			if (alerts_group == -1)
			{
				return null;
			}
			else if (alerts_group == 1)
			{
				return "system";
			}
			else if (alerts_group == 2)
			{
				return "media";
			}
			else if (alerts_group == 3)
			{
				return "ribbon";
			}
			else if (alerts_group == 4)
			{
				return "printhead";
			}
			else if (alerts_group == 5)
			{
				return "rewinder";
			}
			else if (alerts_group == 6)
			{
				return "cutter";
			}
			else if (alerts_group == 7)
			{
				return "zbi";
			}
			else if (alerts_group == 8)
			{
				return "battery";
			}
			else if (alerts_group == 9)
			{
				return "rfid";
			}

			return "unknown";
		}

		private string ConvertAlertsCode(int alerts_code)
		{
			// Alert codes 1 to 19 each map to one name; 0, 20 and above map to "unknown".
			if (alerts_code == -1)
			{
				return null;
			}
			else if (alerts_code == 1)
			{
				return "paper-out";
			}
			else if (alerts_code == 2)
			{
				return "ribbon-out";
			}
			else if (alerts_code == 3)
			{
				return "head-too-hot";
			}
			else if (alerts_code == 4)
			{
				return "head-under-temp";
			}
			else if (alerts_code == 5)
			{
				return "head-open";
			}
			else if (alerts_code == 6)
			{
				return "power-supply-over-temp";
			}
			else if (alerts_code == 7)
			{
				return "motor-over-temp";
			}
			else if (alerts_code == 8)
			{
				return "ribbon-in";
			}
			else if (alerts_code == 9)
			{
				return "rewind-fault";
			}
			else if (alerts_code == 10)
			{
				return "cutter-jammed";
			}
			else if (alerts_code == 11)
			{
				return "printer-paused";
			}
			else if (alerts_code == 12)
			{
				return "head-element-bad";
			}
			else if (alerts_code == 13)
			{
				return "basic-runtime";
			}
			else if (alerts_code == 14)
			{
				return "basic-forced";
			}
			else if (alerts_code == 15)
			{
				return "power-on";
			}
			else if (alerts_code == 16)
			{
				return "battery-low";
			}
			else if (alerts_code == 17)
			{
				return "rfid-error";
			}
			else if (alerts_code == 18)
			{
				return "cold-start";
			}
			else if (alerts_code == 19)
			{
				return "ribbon-auth-error";
			}

			return "unknown";
		}

		#endregion


		/// <summary>
		/// Define basic parameters on the printer...
		/// </summary>
		/// <param name="api">The API.</param>
		/// <param name="printerinfo">The printer information.</param>
		private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            // The model is upper-cased before the prefix test, so "ztc zd420" also matches.
            // PrinterModel.value must be non-null here; Parse has already read its Length.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ZTC ZD420"))
            {
                // Each branch passes device type "Lbp" and "No" twice. A model that needs
                // different values goes in its own branch ahead of the fallback call.
                api.DefinePrinter(printerinfo, "Lbp", "No", "No");
                return; ////// >>>>>>>>>>>
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ZTC ZD510"))
            {
                api.DefinePrinter(printerinfo, "Lbp", "No", "No");
                return; ////// >>>>>>>>>>>
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ZTC ZT411"))
            {
                api.DefinePrinter(printerinfo, "Lbp", "No", "No");
                return; ////// >>>>>>>>>>>
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ZTC ZM600"))
            {
                api.DefinePrinter(printerinfo, "Lbp", "No", "No");
                return; ////// >>>>>>>>>>>
            }

            // Fallback for every model that matched none of the prefixes above, including an empty
            // model string.
            api.DefinePrinter(printerinfo, "Lbp", "No", "No");
        }
    }
}
