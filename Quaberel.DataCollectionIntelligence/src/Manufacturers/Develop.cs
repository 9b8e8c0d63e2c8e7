/*
 * Collects identity, capability, meter and supply data over SNMP for devices this handler accepts,
 * and writes all of it into the AuditInfo passed to Parse. IsHandler decides acceptance from the
 * vendor string or the queried OID. Parse then reads fields in a set order, branching on the task
 * kind, on whether the device answers the 641 OID bank (isLexmarkBased), and on the model name it
 * has just normalised. It calls DefineDeviceParameters to set the device type and two flags. For
 * supply tasks it calls GetSupply, which picks per-color OIDs and uses GetSupplyLevelDevelop to
 * turn max/current readings into percentages. The fields isLexmarkBased, snmpStatus and
 * jsonSupplyRoot carry per-device state between these calls, so one instance must finish one
 * device before it starts the next.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// ipIndex, TTrace and withFullTrace are public fields for the caller to set. TTrace must be
    /// non-null whenever withFullTrace is true, because every trace call uses it without a null
    /// check. The private fields hold per-device state that Parse resets and GetSupply reads.
    /// </summary>
    public class Develop
    {
        /// <summary>
        /// Used only as the first bracketed prefix in trace lines. It defaults to -1 and never
        /// affects which OIDs are read.
        /// </summary>
        public int ipIndex = -1;
        
        /// <summary>
        /// Trace Object
        /// </summary>
        public AppTrace TTrace;

        /// <summary>
        /// Gates every TTrace.Log call in this class. When it is false nothing is logged and TTrace
        /// may stay null, although GetSupply still hands TTrace to SuppliesParser.
        /// </summary>
        public bool withFullTrace = false;

        /// <summary>
        /// Receives the out status from GetOidNumber calls. Each call overwrites it, so after a
        /// retry it reflects only the last read. Only GetSupplyLevelDevelop acts on it, returning
        /// early when it holds NotResponding.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;

        /// <summary>
        /// Tag placed in the second bracket of every trace line so this handler's output can be
        /// told apart.
        /// </summary>
        private string logManufacturer = "Develop";

        /// <summary>
        /// Recreated for each supply task and filled by GetSupplyLevelDevelop and the supplies mapper.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        // Lexmark-based flag (set per-device in Parse)
        private bool isLexmarkBased = false;

        /// <summary>
        /// The Priority
        /// </summary>
        public int Priority
        {
            // Constant 2200 for every instance; nothing in this class reads it.
            get { return 2200; }
        }

        /// <summary>
        /// The Name
        /// </summary>
        public string Name
        {
            // Upper-cases the runtime type name, so it yields "DEVELOP" here, while a derived
            // class would report its own name.
            get { return this.GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// The IsHandler
        /// </summary>
        /// <param name="Vendor"></param>
        /// <param name="obj"></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool IsHandler(string Vendor, string obj)
        {

            /// Rename models if necessary
            if (Vendor.ToUpper() == ("BW LP3300-1").ToUpper())
            {
                // Each alias comparison upper-cases both sides, so matching ignores case but needs
                // the whole string. A hit rewrites only the local Vendor to "Develop", which the
                // StartsWith test at the end then accepts. For example, "bw mf332-1" becomes
                // "Develop" and the method returns true. Vendor must not be null, because the
                // first ToUpper call would throw.
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW LP330P-2").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW LP360P-3").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW LP4000-1").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW LP440P-3").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW LP4700-1").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW LP470P-3").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW MF332-1").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW MF362-3").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW MF402-1").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("BW MF442-3").ToUpper())
            {
                Vendor = "Develop";
            }
            // The "Generic" aliases follow the same whole-string rule. A longer string such as
            // "Generic 25C-4X" is not rewritten, so it passes only if it begins with "DEVELOP" or
            // obj carries the prefix.
            if (Vendor.ToUpper() == ("Generic 25C-4").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic 28BW-3").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic 28BW-4").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic 42BW-2").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic 95BW-2").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic BW 402-0i").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic BW 500-0i").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic C332-0i").ToUpper())
            {
                Vendor = "Develop";
            }
            if (Vendor.ToUpper() == ("Generic C335-0i").ToUpper())
            {
                Vendor = "Develop";
            }
            // Accepts when the vendor, possibly rewritten above, starts with "DEVELOP" in any
            // case, or when obj starts with the enterprise prefix, including its trailing dot.
            // Because || short-circuits, obj is read only when the vendor test fails, and a null
            // obj then throws. Example: vendor "Develop ineo 223" returns true without reading
            // obj; vendor "Other" with obj "1.3.6.1.4.1.18334.1.2.1.2.1.5" also returns true.
            return (Vendor.ToUpper().StartsWith("DEVELOP") || obj.StartsWith("1.3.6.1.4.1.18334.1.2.1.2.1."));
        }

        /// <summary>
        /// The Parse
        /// </summary>
        public void Parse(Snmp.IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {

            // Parse writes straight into printerinfo and returns nothing. The task value controls
            // how far it goes. Discovery stops after the identity defaults. The other tasks read
            // identity fields, then only the meter, alert, supply or parts sections their task
            // allows, and Full runs all of them. Later sections read values that earlier ones
            // stored (model, DeviceType, ColorSupport, totals), so moving a block can change
            // results.
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Parse Start" + "]");
            }

            Task task = itask;
            // Passed as the vendor argument to GetPrinterModel and GetSerialNumber. It is a
            // constant, not the vendor string that IsHandler received.
            string desassembledVendor = "DEVELOP";

            // Defaults
            printerinfo.PrinterManufacturer.value = "Develop";
            // Marks the manufacturer as a hard-coded value rather than one read over SNMP.
            // Throughout this method, hard-coded values use SetStaticOrigin, read values use
            // SetSnmpOrigin and derived values use SetCalcOrigin.
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Develop";

            // Detect if this specific device responds to the Lexmark OID bank
            isLexmarkBased = false;
            // The flag is reset before probing so that a value from the previous device on this
            // instance cannot carry over. The probe uses the same OID that this path later reads
            // as the model and the part number. Every later section, including GetSupply, branches
            // on this flag.
            if (api.ExistExactOid("1.3.6.1.4.1.641.2.1.2.1.2.1"))
            {
                isLexmarkBased = true;
            }

            // Discovery ends here. It gets only the manufacturer and identification defaults set
            // above, and model, serial and every counter keep the values they came in with.
            if (task == Task.Discovery)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Discovery Parse End" + "]");
                }
                return;
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Model" + "]");
            }

            // Native PrintMIB OIDs (Konica / generic Konica-Group)
            string snPrinterModel = "1.3.6.1.4.1.18334.1.1.1.1.6.2.1.0";
            // Host-resources device description for the first device. It is used only when the
            // primary model read leaves the model empty.
            string snPrinterModelAlt = "1.3.6.1.2.1.25.3.2.1.3.1";

            // Equivalent Lexmark OIDs for models that follow the Lexmark bank
            if (isLexmarkBased)
            {
                // On this path only the primary OID changes, so an empty answer still falls back
                // to the host-resources description.
                snPrinterModel = "1.3.6.1.4.1.641.2.1.2.1.2.1"; // MODEL_NAME
            }

            // For Develop, Native path is the default when not Lexmark-based.
            api.GetPrinterModel(snPrinterModel, "", printerinfo, desassembledVendor);
            // Only an empty or null model triggers the second read. A non-empty but unrecognised
            // model is kept as it is.
            if(string.IsNullOrEmpty(printerinfo.PrinterModel.value))
            {
                api.GetPrinterModel(snPrinterModelAlt, "", printerinfo, desassembledVendor);
            }


            // Keeps the model string as read, before the renaming below replaces
            // PrinterModel.value with a display name. Without this copy the device's own answer
            // would be lost.
            printerinfo.PrinterModelFromMib = printerinfo.PrinterModel.value;

            // Ends the parse only when both manufacturer and model are empty. A device with a
            // manufacturer but no model continues, and then matches none of the model-specific
            // branches below.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                /// Not found Printer - End Process
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Parse End" + "]");
                }
                return;
            }


            /// Rename models if necessary
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW LP3300-1").ToUpper())
            {
                // This chain maps raw model strings to display names by exact, case-insensitive
                // comparison. Each test reads a value that earlier tests may have changed, but no
                // display name equals a later raw string, so at most one rename applies. Every
                // renamed model gets a static origin because its value no longer comes straight
                // from SNMP.
                printerinfo.PrinterModel.value = "ineo 3300P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW LP330P-2").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 3301P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW LP360P-3").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 3602P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW LP4000-1").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 4000P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW LP440P-3").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 4402P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW LP4700-1").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 4700P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW LP470P-3").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 4702P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW MF332-1").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 3320";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW MF362-3").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 3622";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW MF402-1").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 4020";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("BW MF442-3").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 4422";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("C MF311-1").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo+ 3110";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("C MF335-1").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo+ 3350";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Color MF30-1").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo+ 35";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Color MF24-2").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo+ 20";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Color LP30-2").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo+ 35P";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            // From here on, entries also accept the name without the "Generic " prefix, so
            // "28BW-3" and "Generic 28BW-3" end as the same display name.
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic 25C-4").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("25C-4").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo+ 253";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic 28BW-3").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("28BW-3").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 282";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic 28BW-4").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("28BW-4").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 283";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic 42BW-2").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("42BW-2").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 421";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic 95BW-2").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("95BW-2").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 951";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            // The new name "ineo 4020i" begins with "ineo 4020". Every later StartsWith("ineo
            // 4020") branch (engine count, print, copy, other, fax, duplex, DefineDeviceParameters
            // and applyCalcArray) therefore treats it like that model, while GetSupply tests "ineo
            // 4020i" itself.
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic BW 402-0i").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("BW 402-0i").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 4020i";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic BW 500-0i").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("BW 500-0i").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo 5000i";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
            // The result "ineo+ 3350i" begins with "ineo+ 3350", so it later takes that model's
            // all-normal meter block and its "Mfp", "No", "Yes" case in DefineDeviceParameters.
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic C335-0i").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("C335-0i").ToUpper())
            {
                printerinfo.PrinterModel.value = "ineo+ 3350i";
                printerinfo.PrinterModel.origin = Origin.SetStaticOrigin();
            }
   
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Model" + "] - [" + printerinfo.PrinterModel.value + "]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Serial" + "]");
            }
            // Printer MIB general serial number for the first printer. Only the isLexmarkBased
            // path replaces it, and the second OID stays empty on both paths.
            string snPrinterSerialNumber = "1.3.6.1.2.1.43.5.1.1.17.1";
            string snPrinterSerialNumber2 = "";
            if (isLexmarkBased)
            {
                snPrinterSerialNumber = "1.3.6.1.4.1.641.2.1.2.1.7.1";   // SERIAL_NUMBER
            }
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(snPrinterSerialNumber, snPrinterSerialNumber2, desassembledVendor);
            // An empty serial is read once more with identical arguments. A second empty answer is
            // kept.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(snPrinterSerialNumber, snPrinterSerialNumber2, desassembledVendor);
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Serial" + "] - [" + printerinfo.PrinterSerialNumber.value + "]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "MacAddress" + "]");
            }
            // The MAC lookup receives the IP already stored in printerinfo. The boolean argument
            // is always true here.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "MacAddress" + "] - [" + printerinfo.MacAddress.value + "]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "PrinterName" + "]");
            }
            string snPrinterName = "1.3.6.1.2.1.1.5.0";
            // MIB-2 sysName, passed with three empty fallbacks.
            printerinfo.PrinterName = api.GetPrinterName(snPrinterName, "", "", "");

            // Only an exactly empty name (not null) triggers the second read, and only for models
            // that ModelMatcher reports as starting with "ineo+ 308". The test runs after
            // renaming, so it sees display names.
            if (printerinfo.PrinterName.value == "" && ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ineo+ 308" }))
            {
                string snPrinterName2 = "1.3.6.1.4.1.18334.1.1.2.1.5.10.1.1.4.1";
                printerinfo.PrinterName = api.GetPrinterName(snPrinterName2, "", "", "");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "PrinterName" + "] - [" + printerinfo.PrinterName.value + "]");
            }


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "InstallDate" + "]");
            }
            // The OID stays empty unless the device is on the isLexmarkBased path. GetInstallDate
            // is called with printerinfo either way.
            string snInstallDate = "";
            if (isLexmarkBased)
            {
                snInstallDate = "1.3.6.1.4.1.641.6.2.3.1.7.1";
            }
            api.GetInstallDate(snInstallDate, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "InstallDate" + "] - [" + printerinfo.InstallDate.value + "]");
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Part number" + "]");
            }
            // On the isLexmarkBased path the part number is read from the same OID as the model.
            // Otherwise an empty OID is passed.
            string snPrinterModelNumber = "";
            if (isLexmarkBased)
            {
                snPrinterModelNumber = "1.3.6.1.4.1.641.2.1.2.1.2.1";
            }
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(snPrinterModelNumber);


            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Part number" + "] - [" + printerinfo.PrinterModelNumber.value + "]");
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Firmware" + "]");
            }
            // The native path reads a device-specific firmware OID first, with a Printer MIB OID
            // as second choice. The isLexmarkBased path uses a single OID and clears the second.
            string snFirmwareVersion = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.1";
            string snFirmwareVersion2 = "1.3.6.1.2.1.43.15.1.1.6.1.1";
            if (isLexmarkBased)
            {
                snFirmwareVersion = "1.3.6.1.4.1.641.2.1.2.1.4.1"; // FIRMWARE_VERSION
                snFirmwareVersion2 = "";
            }
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(snFirmwareVersion, snFirmwareVersion2, "", "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Firmware" + "] - [" + printerinfo.FirmwareVersion.value + "]");
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Location" + "]");
            }
            // MIB-2 sysLocation, with no fallback OID.
            string snPrinterLocation = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(snPrinterLocation, "");

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Location" + "] - [" + printerinfo.PrinterLocation.value + "]");
            }

            // Contact is read only when printerinfo arrives without one, so a value set earlier is
            // never overwritten. sysContact is the only OID used.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Contact" + "]");
                }
                string snPrinterContact = "1.3.6.1.2.1.1.4.0";
                string snPrinterContact2 = "";
                printerinfo.PrinterContact = api.GetPrinterContact(snPrinterContact, snPrinterContact2);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Contact" + "] - [" + printerinfo.PrinterContact.value + "]");
                }
            }


            /// The MFPs

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Define printer" + "]");
            }
            // Network support is set to Yes for every device that reaches this point.
            // DefineDeviceParameters then sets the device type and two flags from the display
            // model. For models it does not list, DefinePrinter is not called, and the empty-value
            // checks below are what fill ColorSupport and DeviceType.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Define printer" + "] - [" + printerinfo.DeviceType.value + "] - [" + printerinfo.LargeSupport.value + "] - [" + printerinfo.ColorSupport.value + "]");
            }
            // A non-empty LaserSupport is kept and only logged as static. Otherwise three Printer
            // MIB OIDs are passed to GetLaserSupport together with printerinfo.
            if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Laser" + "]");
                }
                string snLaserSupport = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string snLaserSupport2 = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string snLaserSupport3 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(snLaserSupport, snLaserSupport2, snLaserSupport3, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Laser" + "] - [" + printerinfo.LaserSupport.value + "]");
                }
            }
            else
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Laser (static)" + "] - [" + printerinfo.LaserSupport.value + "]");
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Duplex" + "]");
            }
            // Takes no OID. The result always replaces DuplexSupport.
            printerinfo.DuplexSupport = api.GetDuplexSupport();
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Duplex" + "] - [" + printerinfo.DuplexSupport.value + "]");
            }


            /// Nivelar cor almacenada com mono quando modelo possui apenas modelos pretos e brancos

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                // Color support is resolved only for meter, supply and full tasks, and only when
                // it is still empty. It must be settled before the supply and print-color
                // sections, because GetSupply reads cyan, magenta and yellow, and the
                // TotalPrintColor block reads its OIDs, only when ColorSupport is "Yes".
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Color" + "]");
                    }
                    string snColorSupport = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string snColorSupport2 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    printerinfo.ColorSupport = api.GetColorSupport(snColorSupport, snColorSupport2, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Color" + "] - [" + printerinfo.ColorSupport.value + "]");
                    }
                }
                else
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Color (static)" + "] - [" + printerinfo.ColorSupport.value + "]");
                    }
                }
            }

            /// Alert & FrontPanel
            if (task == Task.Alert || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Alert/FrontPanel" + "]");
                }
                // Alert and front-panel text come from Printer MIB table OIDs, with null passed as
                // the second argument of each call.
                string snAlert = "1.3.6.1.2.1.43.18.1.1.8.1";
                string snFrontPanel = "1.3.6.1.2.1.43.16.5.1.2.1.1";

                printerinfo.Alert = api.GetPrinterAlert(snAlert, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(snFrontPanel, null);

                // The alert parser is built on the same api. Its JSON string is stored in
                // printerinfo.JsonAlerts exactly as returned, replacing any earlier value.
                var prtAlertParser = new PrintMib.Services.PrintMibAlertParser(api);

                var jsonAlertStringTemp = prtAlertParser.BuildJsonAlertString(api, null);

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Json alerts" + "] - [" + jsonAlertStringTemp + "]");
                }

                printerinfo.JsonAlerts = jsonAlertStringTemp;

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Alert/FrontPanel" + "] - [" + printerinfo.Alert.value + "] - [" + printerinfo.FrontPanel.value + "]");
                }
            }

            /// Supply
            if (task == Task.Supply || task == Task.Full)
            {
                // Both shared fields are reset right before GetSupply, so entries and status from
                // a previous device are not mixed into this one. GetSupplyLevelDevelop and the
                // supplies mapper then add to the fresh root.
                snmpStatus = SnmpStatus.None;
                jsonSupplyRoot = new JsonSupplyRoot();
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Supply" + "]");
                }
                // GetSupply reads isLexmarkBased, ColorSupport and the display model, so it has to
                // run after all three are set above.
                GetSupply(api, printerinfo);
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Supply" + "] - [" + printerinfo.Black.value + "] - [" + printerinfo.Cyan.value + "] - [" + printerinfo.Magenta.value + "] - [" + printerinfo.Yellow.value + "]");
                }
            }

            /// EngineCount
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "EngineCount" + "]");
            }

            // The primary engine-count OID starts empty and is chosen below. The Printer MIB
            // marker life count is the fallback in every case.
            string snEngineCount = "";
            string snEngineCount2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";

            if (isLexmarkBased)
            {
                snEngineCount = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.3";   // TOTAL_IMPRESSIONS (Lexmark)
            }
            else
            {
                // Native Develop PrintMIB: MFP 3750-style OID when present
                if (api.ExistExactOid("1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0"))
                {
                    // Used only when the device answers this exact OID. Devices that do not answer
                    // keep the empty primary and rely on the fallback.
                    snEngineCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.1.0";
                }
                //Trying for Until Port A500
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
                {
                    // For these prefixes the primary becomes the same OID as the fallback,
                    // overriding the probe above. "ineo 4020i" is caught by the first test.
                    snEngineCount = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    snEngineCount = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                }
            }

            // Read order: primary, primary again if 0, then the fallback, and the fallback again
            // if still 0. The origin follows the OID tried last. Example: the primary answers 0
            // twice and the fallback answers 12345, so EngineCount is 12345 with the fallback as
            // origin. If every try answers 0, the value is 0 with the fallback origin.
            printerinfo.EngineCount.value = api.GetOidNumber(snEngineCount, 0, out snmpStatus);
            printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { snEngineCount });
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(snEngineCount, 0, out snmpStatus);
            }
            if (printerinfo.EngineCount.value == 0)
            {
                printerinfo.EngineCount.value = api.GetOidNumber(snEngineCount2, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { snEngineCount2 });
                if (printerinfo.EngineCount.value == 0)
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(snEngineCount2, 0, out snmpStatus);
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "EngineCount" + "] - [" + printerinfo.EngineCount.value + "]");
            }

            /// TotalMono
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalMono" + "]");
                }

                // Mono and color totals are read directly only on the isLexmarkBased path or for
                // "Generic C312-0i". Other models leave these OIDs empty, and get the sums
                // computed after the meter blocks, which run only while the total is still 0.
                string snTotalMono = "";
                string snTotalMono2 = "";

                if (isLexmarkBased)
                {
                    snTotalMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.5"; // Lexmark Total B/W Impressions
                    // The second meter depends on DeviceType as DefineDeviceParameters left it. An
                    // empty or "Prn" type takes the .10 OID.
                    snTotalMono2 = (printerinfo.DeviceType.value == "Mfp") ? "1.3.6.1.4.1.641.6.4.2.1.1.4.1.14" : "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";
                }
                else
                {
                    // This model name is not in the rename chain, so it is matched here in its raw
                    // form through ModelMatcher.
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "Generic C312-0i" }))
                    {
                        snTotalMono = "1.3.6.1.4.1.297.1.111.1.41.1.1.2.2";
                    }
                }

                int intTotalMono = 0;

                // Read once, then once more on 0. The origin names only this OID until the second
                // meter is added.
                printerinfo.TotalMono.value = api.GetOidNumber(snTotalMono, 0, out snmpStatus);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { snTotalMono });
                if (printerinfo.TotalMono.value == 0)
                {
                    printerinfo.TotalMono.value = api.GetOidNumber(snTotalMono, 0, out snmpStatus);
                }

                // Add second meter for Lexmark (GENERIC_BW) count
                if (isLexmarkBased)
                {
                    // The second meter is read the same way, added only when positive, and its OID
                    // is then appended to the origin. Example: 40000 plus 2500 gives TotalMono
                    // 42500 with both OIDs in the origin.
                    intTotalMono = api.GetOidNumber(snTotalMono2, 0, out snmpStatus);
                    if (intTotalMono == 0)
                    {
                        intTotalMono = api.GetOidNumber(snTotalMono2, 0, out snmpStatus);
                    }
                    if (intTotalMono > 0)
                    {
                        printerinfo.TotalMono.value += intTotalMono;
                        printerinfo.TotalMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalMono.origin, snTotalMono2);
                    }
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalMono" + "] - [" + printerinfo.TotalMono.value + "]");
                }
            }

            /// TotalColor
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalColor" + "]");
                }
                // Only two sources exist. For any other model the OID stays empty, and TotalColor
                // is derived later from the print, copy and other color counters if it is still 0.
                string snTotalColor = "";
                if (isLexmarkBased)
                {
                    snTotalColor = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.6"; // Lexmark Color Impressions
                }
                else if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "Generic C312-0i" }))
                {
                    snTotalColor = "1.3.6.1.4.1.297.1.111.1.41.1.1.2.1";
                }
                printerinfo.TotalColor.value = api.GetOidNumber(snTotalColor, 0, out snmpStatus);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { snTotalColor });
                if (printerinfo.TotalColor.value == 0)
                {
                    printerinfo.TotalColor.value = api.GetOidNumber(snTotalColor, 0, out snmpStatus);
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalColor" + "] - [" + printerinfo.TotalColor.value + "]");
                }
            }

            /// TotalPrintMono
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalPrintMono" + "]");
                }

                // Native print-mono counter. The isLexmarkBased path and the two model prefixes
                // below replace it, and the model tests run last, so they win over the
                // isLexmarkBased choice.
                string snTotalPrintMono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.2";
                string snTotalPrintMono2 = "";

                if (isLexmarkBased)
                {
                    snTotalPrintMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9"; // Scan/Print B/W (Print aggregate for Lexmark Develop MFPs)
                    // On the isLexmarkBased path a "Prn" device adds a second print counter. "ineo
                    // 4422" replaces that second OID whatever its type.
                    snTotalPrintMono2 = (printerinfo.DeviceType.value == "Prn") ? "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11" : "";
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4422".ToUpper()))
                    {
                        snTotalPrintMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.15";
                    }
                }

                //Trying for Until Port A500
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
                {
                    snTotalPrintMono = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1";
                }
                //Trying for Until Port A500
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    snTotalPrintMono = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.1";
                }

                int intTotalPrintMono = 0;
                // The total is rebuilt from 0 on each run. A reading is added only when it is
                // non-negative, so a negative reading contributes nothing. Example: readings 5000
                // and -1 give 5000.
                printerinfo.TotalPrintMono.value = 0;
                //Native and Lexmark
                intTotalPrintMono = api.GetOidNumber(snTotalPrintMono);
                if (intTotalPrintMono >= 0)
                {
                    printerinfo.TotalPrintMono.value += intTotalPrintMono;
                }

                intTotalPrintMono = api.GetOidNumber(snTotalPrintMono2);
                if (intTotalPrintMono >= 0)
                {
                    printerinfo.TotalPrintMono.value += intTotalPrintMono;
                }

                // The origin lists both OIDs, even when the second is empty or contributed
                // nothing.
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(new string[] { snTotalPrintMono, snTotalPrintMono2 });
                // When the sum is 0, both OIDs are read and summed once more onto that 0. This is
                // the only retry.
                if (printerinfo.TotalPrintMono.value == 0)
                {
                    intTotalPrintMono = api.GetOidNumber(snTotalPrintMono);
                    if (intTotalPrintMono >= 0)
                    {
                        printerinfo.TotalPrintMono.value += intTotalPrintMono;
                    }

                    intTotalPrintMono = api.GetOidNumber(snTotalPrintMono2);
                    if (intTotalPrintMono >= 0)
                    {
                        printerinfo.TotalPrintMono.value += intTotalPrintMono;
                    }
                }

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalPrintMono" + "] - [" + printerinfo.TotalPrintMono.value + "]");
                }
            }

            /// TotalPrintColor
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalPrintColor" + "]");
                }
                int intTotalPrintColor = 0;
                // Print color is the sum of two native counters. Both are cleared on the
                // isLexmarkBased path and for "ineo 5000i".
                string snTotalPrintColor = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.2";
                string snTotalPrintColor2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.2";

                // Lexmark models don't expose color print-controller counters at these OIDs;
                // zero them out and skip the SNMP fetch.
                if (isLexmarkBased)
                {
                    snTotalPrintColor = "";
                    snTotalPrintColor2 = "";
                }
                // Compteur V3 non recoverable sur l'ineo 5000i.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    snTotalPrintColor = "";
                    snTotalPrintColor2 = "";
                }

                printerinfo.TotalPrintColor.value = 0;
                // On devices not marked "Yes", the total stays 0 and its origin is left unchanged,
                // so the later TotalColor and TotalPrint sums see no print color.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    intTotalPrintColor = api.GetOidNumber(snTotalPrintColor);
                    if (intTotalPrintColor >= 0)
                    {
                        printerinfo.TotalPrintColor.value += intTotalPrintColor;
                    }

                    intTotalPrintColor = api.GetOidNumber(snTotalPrintColor2);
                    if (intTotalPrintColor >= 0)
                    {
                        printerinfo.TotalPrintColor.value += intTotalPrintColor;
                    }
                    printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new string[] { snTotalPrintColor, snTotalPrintColor2 });
                    if (printerinfo.TotalPrintColor.value == 0)
                    {
                        intTotalPrintColor = api.GetOidNumber(snTotalPrintColor);
                        if (intTotalPrintColor >= 0)
                        {
                            printerinfo.TotalPrintColor.value += intTotalPrintColor;
                        }

                        intTotalPrintColor = api.GetOidNumber(snTotalPrintColor2);
                        if (intTotalPrintColor >= 0)
                        {
                            printerinfo.TotalPrintColor.value += intTotalPrintColor;
                        }
                    }
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalPrintColor" + "] - [" + printerinfo.TotalPrintColor.value + "]");
                }
            }

            /// TotalCopyMono
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalCopyMono" + "]");
                }
                int intTotalCopyMono = 0;
                // Copy mono starts from one native counter. The isLexmarkBased path uses a
                // different OID for "Mfp" devices and none for other types.
                string snTotalCopyMono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
                string snTotalCopyMono2 = "";

                if (isLexmarkBased)
                {
                    snTotalCopyMono = (printerinfo.DeviceType.value == "Mfp") ? "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11" : "";
                    snTotalCopyMono2 = "";
                }

                // These model prefixes run after the isLexmarkBased choice and override it. "ineo
                // 5000i" gets no copy counter at all.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
                {
                    snTotalCopyMono = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    snTotalCopyMono = "";
                }

                printerinfo.TotalCopyMono.value = 0;

                // Same pattern as print mono: non-negative readings are summed, with one more pass
                // if the total is 0.
                intTotalCopyMono = api.GetOidNumber(snTotalCopyMono);
                if (intTotalCopyMono >= 0)
                {
                    printerinfo.TotalCopyMono.value += intTotalCopyMono;
                }

                intTotalCopyMono = api.GetOidNumber(snTotalCopyMono2);
                if (intTotalCopyMono >= 0)
                {
                    printerinfo.TotalCopyMono.value += intTotalCopyMono;
                }

                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new string[] { snTotalCopyMono, snTotalCopyMono2 });
                if (printerinfo.TotalCopyMono.value == 0)
                {
                    intTotalCopyMono = api.GetOidNumber(snTotalCopyMono);
                    if (intTotalCopyMono >= 0)
                    {
                        printerinfo.TotalCopyMono.value += intTotalCopyMono;
                    }

                    intTotalCopyMono = api.GetOidNumber(snTotalCopyMono2);
                    if (intTotalCopyMono >= 0)
                    {
                        printerinfo.TotalCopyMono.value += intTotalCopyMono;
                    }
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalCopyMono" + "] - [" + printerinfo.TotalCopyMono.value + "]");
                }
            }

            /// TotalCopyColor
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalCopyColor" + "]");
                }

                // Three native counters are summed. All three are emptied on the isLexmarkBased
                // path and for "ineo 5000i".
                string snTotalCopyColor = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1";
                string snTotalCopyColor2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.3.1";
                string snTotalCopyColor3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.4.1";

                // Lexmark models don't expose color-copy counters via this path; zero them out.
                if (isLexmarkBased)
                {
                    snTotalCopyColor = "";
                    snTotalCopyColor2 = "";
                    snTotalCopyColor3 = "";
                }

                // Compteur V3 non recoverable sur l'ineo 5000i.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    snTotalCopyColor = "";
                    snTotalCopyColor2 = "";
                    snTotalCopyColor3 = "";
                }

                printerinfo.TotalCopyColor.value = 0;

                int intTotalCopyColor = 0;

                intTotalCopyColor = api.GetOidNumber(snTotalCopyColor);
                if (intTotalCopyColor >= 0)
                {
                    printerinfo.TotalCopyColor.value += intTotalCopyColor;
                }

                intTotalCopyColor = api.GetOidNumber(snTotalCopyColor2);
                if (intTotalCopyColor >= 0)
                {
                    printerinfo.TotalCopyColor.value += intTotalCopyColor;
                }

                intTotalCopyColor = api.GetOidNumber(snTotalCopyColor3);
                if (intTotalCopyColor >= 0)
                {
                    printerinfo.TotalCopyColor.value += intTotalCopyColor;
                }

                printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new string[] { snTotalCopyColor, snTotalCopyColor2, snTotalCopyColor3 });
                // The retry pass reads all three OIDs again, and only when the first sum is 0.
                if (printerinfo.TotalCopyColor.value == 0)
                {
                    intTotalCopyColor = api.GetOidNumber(snTotalCopyColor);
                    if (intTotalCopyColor >= 0)
                    {
                        printerinfo.TotalCopyColor.value += intTotalCopyColor;
                    }

                    intTotalCopyColor = api.GetOidNumber(snTotalCopyColor2);
                    if (intTotalCopyColor >= 0)
                    {
                        printerinfo.TotalCopyColor.value += intTotalCopyColor;
                    }

                    intTotalCopyColor = api.GetOidNumber(snTotalCopyColor3);
                    if (intTotalCopyColor >= 0)
                    {
                        printerinfo.TotalCopyColor.value += intTotalCopyColor;
                    }
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "TotalCopyColor" + "] - [" + printerinfo.TotalCopyColor.value + "]");
                }
            }

            /// TotalOtherMono
            if (task == Task.Meters || task == Task.Full)
            {
                // Other mono is set only for these two prefixes. Other models keep the
                // TotalOtherMono they came with, and that value later enters the TotalMono sum.
                // The OID used for "ineo 5000i" is the one the "ineo 4020" branch uses for copy
                // mono.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
                {
                    string snTotalOtherMono = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.4";
                    printerinfo.TotalOtherMono.value = api.GetOidNumber(snTotalOtherMono);
                    printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(new string[] { snTotalOtherMono });
                }
                //Trying for Until Port A500
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    string snTotalOtherMono = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.2";
                    printerinfo.TotalOtherMono.value = api.GetOidNumber(snTotalOtherMono);
                    printerinfo.TotalOtherMono.origin = Origin.SetSnmpOrigin(new string[] { snTotalOtherMono });
                }

            }

            /// Fax
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Fax" + "]");
                }
                // Two native fax counters. The isLexmarkBased path on "Mfp" devices uses one OID
                // instead, and "ineo 4422" there gets none.
                string snTotalFax = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.1";
                string snTotalFax2 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.7.2";
                int intTotalFax = 0;

                if (isLexmarkBased && printerinfo.DeviceType.value == "Mfp")
                {
                    snTotalFax = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.14"; // Lexmark Fax Impressions Total
                    snTotalFax2 = "";
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4422".ToUpper()))
                    {
                        snTotalFax = "";
                    }
                }

                //Trying for Until Port A500
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
                {
                    // These prefixes override the choice above, and "ineo 5000i" ends with no fax
                    // counter.
                    snTotalFax = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3";
                    snTotalFax2 = "";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    snTotalFax = "";
                    snTotalFax2 = "";
                }

                // Adding support to fax for ineo+ 308i printer from downlad of Konica Minolta Proprietary Object Definition FaxOption, also know as the XPSXTND.MIB file.

                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ineo+ 308" }))
                {
                    // Mono and color fax are read separately only for models that ModelMatcher
                    // reports as "ineo+ 308", and negative readings become 0. TotalFax is still
                    // read below as for other models. For this model, the later NormalMono,
                    // TotalColor and TotalMono sums use these split values instead of TotalFax.
                    string snTotalFaxMono = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.12.1";
                    string snTotalFaxColor = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.11.1";

                    printerinfo.TotalFaxMono.value = api.GetOidNumber(snTotalFaxMono);
                    if (printerinfo.TotalFaxMono.value < 0)
                    {
                        printerinfo.TotalFaxMono.value = 0;
                    }

                    printerinfo.TotalFaxColor.value = api.GetOidNumber(snTotalFaxColor);
                    if (printerinfo.TotalFaxColor.value < 0)
                    {
                        printerinfo.TotalFaxColor.value = 0;
                    }
                }

                // Only -1 is turned into 0 here. Other negative values stay as read.
                printerinfo.TotalFax.value = api.GetOidNumber(snTotalFax);
                if (printerinfo.TotalFax.value == -1)
                {
                    printerinfo.TotalFax.value = 0;
                }

                intTotalFax = api.GetOidNumber(snTotalFax2);
                // The second counter is added only when it is positive.
                if (intTotalFax > 0)
                {
                    printerinfo.TotalFax.value += intTotalFax;
                }
                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(new string[] { snTotalFax, snTotalFax2 });

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Fax" + "] - [" + printerinfo.TotalFax.value + "]");
                }
            }

            /// Scan
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Scan" + "]");
                }
                // Scan starts from one native counter and three empty slots. "ineo 4422" uses four
                // 641-bank OIDs even when isLexmarkBased is false, and "ineo 5000i" clears the
                // first OID.
                string snTotalScan = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.5.0";
                string snTotalScan2 = "";
                string snTotalScan3 = "";
                string snTotalScan4 = "";
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4422".ToUpper()))
                {
                    snTotalScan = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.1";
                    snTotalScan2 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.2";
                    snTotalScan3 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.3";
                    snTotalScan4 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.4";
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    //Scan não recuperavel na impressora ineo 5000i
                    snTotalScan = "";
                }

                int intTotalScan = 0;
                // Rebuilt from 0 on each run. Readings are added only when strictly positive, and
                // there is no retry pass. Example: readings 300, 0, -1 and 20 give 320.
                printerinfo.TotalScan.value = 0;

                intTotalScan = api.GetOidNumber(snTotalScan);
                if (intTotalScan > 0)
                {
                    printerinfo.TotalScan.value += intTotalScan;
                }

                intTotalScan = api.GetOidNumber(snTotalScan2);
                if (intTotalScan > 0)
                {
                    printerinfo.TotalScan.value += intTotalScan;
                }

                intTotalScan = api.GetOidNumber(snTotalScan3);
                if (intTotalScan > 0)
                {
                    printerinfo.TotalScan.value += intTotalScan;
                }
                intTotalScan = api.GetOidNumber(snTotalScan4);
                if (intTotalScan > 0)
                {
                    printerinfo.TotalScan.value += intTotalScan;
                }
                // The origin lists all four slots, including empty ones.
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new string[] { snTotalScan, snTotalScan2, snTotalScan3, snTotalScan4 });
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Scan" + "] - [" + printerinfo.TotalScan.value + "]");
                }
            }

            /// PrintMonoLarge, CopyMonoLarge, NormalMono, PrintColorLarge, CopyColorLarge, NormalColor, TotalCopy
            if (task == Task.Meters || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Page by size" + "] - [" + "Start" + "]");
                }
                // Exact names of four models. Large-format counts come from dedicated OIDs, and
                // normal counts are the totals minus those. The block reuses TotalPrintMono,
                // TotalCopyMono, TotalFax and EngineCount from above, so those sections must run
                // first.
                if (printerinfo.PrinterModel.value.ToUpper() == ("ineo 282").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("ineo 283").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("ineo 421").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("ineo 951").ToUpper())
                {
                    string snPrintMonoLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string snCopyMonoLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string snLargeFax = "1.3.6.1.4.1.18334.1.1.1.5.7.2.3.1.8.1";
                    string snDuplexEngineCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";

                    int intTotalFax = 0;

                    printerinfo.PrintMonoLarge.value = api.GetOidNumber(snPrintMonoLarge);
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { snPrintMonoLarge });

                    // A negative large reading is replaced by a fresh Info_Int, which drops both
                    // the value and the SNMP origin just set.
                    if (printerinfo.PrintMonoLarge.value < 0)
                    {
                        printerinfo.PrintMonoLarge = new Info_Int();
                    }

                    // Normal is total minus large when that is positive. Example: TotalPrintMono
                    // 1000 and large 200 give normal 800. If large is not below the total, large
                    // is cleared instead and PrintMonoNormal keeps whatever it held.
                    if (printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value > 0)
                    {
                        printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                        printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                    }
                    else
                    {
                        printerinfo.PrintMonoLarge = new Info_Int();
                    }

                    // Large and normal print take the mono values alone, because this block reads
                    // no color counters.
                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal");

                    printerinfo.CopyMonoLarge.value = api.GetOidNumber(snCopyMonoLarge);
                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { snCopyMonoLarge });
                    if (printerinfo.CopyMonoLarge.value < 0)
                    {
                        printerinfo.CopyMonoLarge = new Info_Int();
                    }

                    if (printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value > 0)
                    {
                        printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;
                        printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");
                    }
                    else
                    {
                        printerinfo.CopyMonoLarge = new Info_Int();
                    }

                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge");

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal");

                    // Large fax count, clamped at 0 when negative. Below it is taken out of the
                    // normal side and put into the large side.
                    intTotalFax = api.GetOidNumber(snLargeFax);
                    if (intTotalFax < 0)
                    {
                        intTotalFax = 0;
                    }

                    // Normal mono = normal print + normal copy + (TotalFax − large fax). Example:
                    // 800 + 500 + (60 − 10) = 1350. Color is set to 0 for these models.
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + (printerinfo.TotalFax.value - intTotalFax);
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax-OID(" + snLargeFax + ")");

                    printerinfo.NormalColor.value = 0;

                    // Large mono adds the large fax count back, so large and normal together still
                    // cover all of TotalFax. Example: 200 + 100 + 10 = 310.
                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + intTotalFax;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+OID(" + snLargeFax + ")");

                    printerinfo.LargeColor.value = 0;

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");

                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono");

                    // Duplex count from the native engine counter, retried once on 0.
                    printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { snDuplexEngineCount });
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    }

                    // Simplex is engine count minus duplex, and only when that is positive.
                    // Otherwise TotalSimplex keeps its incoming value. Example: 5000 − 1200 =
                    // 3800.
                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }

                }
                // Exact names of two models. Unlike the block above, each color or copy large
                // value here is the sum of two OIDs with non-positive readings skipped. Normal is
                // set only when large is positive and below the total. The summed large fields use
                // +=, so the result includes any value they already held on entry.
                if (printerinfo.PrinterModel.value.ToUpper() == ("ineo+ 253").ToUpper() || printerinfo.PrinterModel.value.ToUpper() == ("ineo+ 308").ToUpper())
                {
                    string snPrintMonoLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string snPrintColorLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2";
                    string snColor4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2";
                    string snCopyMonoLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string snMonoMonoC = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1";
                    string snCopyColorLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1";
                    string snCopyColor4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1";
                    string snDuplexEngineCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";

                    int intPrintColor = 0;
                    int intPrintColor2 = 0;
                    int intCopyColor = 0;
                    int intCopyColor2 = 0;
                    int intTemp1 = 0;
                    int intTemp2 = 0;

                    printerinfo.PrintMonoLarge.value = api.GetOidNumber(snPrintMonoLarge);
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { snPrintMonoLarge });
                    // PrintMonoLarge is assigned directly, so a negative reading stays in it and
                    // in the sums below. Normal print mono is derived only from a positive large
                    // value that is below the total.
                    if (printerinfo.PrintMonoLarge.value > 0)
                    {
                        if (printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value > 0)
                        {
                            printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                            printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                        }
                    }

                    intPrintColor = api.GetOidNumber(snPrintColorLarge);
                    intPrintColor2 = api.GetOidNumber(snColor4);

                    // Example: readings 150 and -1 add 150. If TotalPrintColor is 900,
                    // PrintColorNormal then becomes 750.
                    printerinfo.PrintColorLarge.value += (intPrintColor > 0) ? intPrintColor : 0;
                    printerinfo.PrintColorLarge.value += (intPrintColor2 > 0) ? intPrintColor2 : 0;

                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(new string[] { snPrintColorLarge, snColor4 });
                    if (printerinfo.PrintColorLarge.value > 0)
                    {
                        if (printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value > 0)
                        {
                            printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value;
                            printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintColorLarge");
                        }

                    }

                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    intTemp1 = api.GetOidNumber(snCopyMonoLarge);
                    intTemp2 = api.GetOidNumber(snMonoMonoC);

                    // Large copy mono adds two counters and skips non-positive readings, just as
                    // large print color does.
                    printerinfo.CopyMonoLarge.value += (intTemp1 > 0) ? intTemp1 : 0;
                    printerinfo.CopyMonoLarge.value += (intTemp2 > 0) ? intTemp2 : 0;

                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { snCopyMonoLarge, snMonoMonoC });
                    if (printerinfo.CopyMonoLarge.value > 0)
                    {
                        if (printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value > 0)
                        {
                            printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;
                            printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");
                        }
                    }

                    intCopyColor = api.GetOidNumber(snCopyColorLarge);
                    intCopyColor2 = api.GetOidNumber(snCopyColor4);

                    printerinfo.CopyColorLarge.value += (intCopyColor > 0) ? intCopyColor : 0;
                    printerinfo.CopyColorLarge.value += (intCopyColor2 > 0) ? intCopyColor2 : 0;

                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(new string[] { snCopyColorLarge, snCopyColor4 });

                    if (printerinfo.CopyColorLarge.value > 0)
                    {
                        if (printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value > 0)
                        {
                            printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value;
                            printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyColorLarge");
                        }
                    }

                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");

                    // ModelMatcher is used here rather than the exact name. Whenever the model
                    // begins with "ineo+ 308", normal mono and normal color take TotalFaxMono and
                    // TotalFaxColor, while "ineo+ 253" puts all of TotalFax on the mono side.
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ineo+ 308" }))
                    {
                        printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFaxMono.value;
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFaxMono");

                        printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value + printerinfo.TotalFaxColor.value;
                        printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal+TotalFaxColor");
                    }
                    else
                    {
                        printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value;
                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");

                        printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                        printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");
                    }

                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge");

                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");

                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");

                    printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { snDuplexEngineCount });
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    }

                    // For "ineo+ 308", simplex is read directly from a dedicated counter. The
                    // other model derives it from engine count minus duplex.
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ineo+ 308" }))
                    {
                        string snSimplexEngineCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.9.0"; // Only on this model

                        printerinfo.TotalSimplex.value = api.GetOidNumber(snSimplexEngineCount);
                        printerinfo.TotalSimplex.origin = Origin.SetSnmpOrigin(new string[] { snSimplexEngineCount });
                    }
                    else
                    {
                        if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                        {
                            printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                            printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                        }
                    }
                }
                // Prefix match for this model, with the same arithmetic as the block for "ineo+
                // 253". That includes += on the summed large fields and TotalFax added on the mono
                // side.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith(("ineo+ 554").ToUpper()))
                {
                    string snPrintMonoLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.2";
                    string snPrintColorLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.2";
                    string snColor4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.2";
                    string snCopyMonoLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.1.1";
                    string snMonoMonoC = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.3.1";
                    string snCopyColorLarge = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.2.1";
                    string snCopyColor4 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.7.4.1";
                    string snDuplexEngineCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";
                    int intTotalPrintMonoLarge = 0;
                    int intTotalPrintColorLarge = 0;
                    int intTotalPrintColorLarge2 = 0;
                    int intTotalCopyMonoLarge = 0;
                    int intTotalCopyMonoLarge2 = 0;
                    int intTotalCopyColorLarge = 0;
                    int intTotalCopyColorLarge2 = 0;


                    // As in the block above, PrintMonoLarge is assigned, not added, so a negative
                    // reading becomes the value and enters LargePrint and LargeMono as it is.
                    intTotalPrintMonoLarge = api.GetOidNumber(snPrintMonoLarge);
                    printerinfo.PrintMonoLarge.value = intTotalPrintMonoLarge;
                    printerinfo.PrintMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { snPrintMonoLarge });

                    if (printerinfo.PrintMonoLarge.value > 0)
                    {
                        if (printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value > 0)
                        {
                            printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value - printerinfo.PrintMonoLarge.value;
                            printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintMonoLarge");
                        }
                    }

                    intTotalPrintColorLarge = api.GetOidNumber(snPrintColorLarge);
                    intTotalPrintColorLarge2 = api.GetOidNumber(snColor4);

                    printerinfo.PrintColorLarge.value += (intTotalPrintColorLarge > 0) ? intTotalPrintColorLarge : 0;
                    printerinfo.PrintColorLarge.value += (intTotalPrintColorLarge2 > 0) ? intTotalPrintColorLarge2 : 0;

                    printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(new string[] { snPrintColorLarge, snColor4 });

                    if (printerinfo.PrintColorLarge.value > 0)
                    {
                        if (printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value > 0)
                        {
                            printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value - printerinfo.PrintColorLarge.value;
                            printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintColorLarge");
                        }

                    }

                    printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    intTotalCopyMonoLarge = api.GetOidNumber(snCopyMonoLarge);
                    intTotalCopyMonoLarge2 = api.GetOidNumber(snMonoMonoC);

                    printerinfo.CopyMonoLarge.value += (intTotalCopyMonoLarge > 0) ? intTotalCopyMonoLarge : 0;
                    printerinfo.CopyMonoLarge.value += (intTotalCopyMonoLarge2 > 0) ? intTotalCopyMonoLarge2 : 0;

                    printerinfo.CopyMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { snCopyMonoLarge, snMonoMonoC });
                    if (printerinfo.CopyMonoLarge.value > 0)
                    {
                        if (printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value > 0)
                        {
                            printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value - printerinfo.CopyMonoLarge.value;
                            printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyMonoLarge");
                        }
                    }

                    intTotalCopyColorLarge = api.GetOidNumber(snCopyColorLarge);
                    intTotalCopyColorLarge2 = api.GetOidNumber(snCopyColor4);

                    printerinfo.CopyColorLarge.value += (intTotalCopyColorLarge > 0) ? intTotalCopyColorLarge : 0;
                    printerinfo.CopyColorLarge.value += (intTotalCopyColorLarge2 > 0) ? intTotalCopyColorLarge2 : 0;

                    printerinfo.CopyColorLarge.origin = Origin.SetSnmpOrigin(new string[] { snCopyColorLarge, snCopyColor4 });

                    if (printerinfo.CopyColorLarge.value > 0)
                    {
                        if (printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value > 0)
                        {
                            printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value - printerinfo.CopyColorLarge.value;
                            printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyColorLarge");
                        }
                    }

                    printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");

                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");

                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");

                    printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value;
                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge");

                    printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value;
                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");

                    printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");

                    printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { snDuplexEngineCount });
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    }

                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }

                }
                // These models have no large-format split. Normal values copy the totals, the
                // normal sums are built from them, NormalMono adds TotalFax, and large fields are
                // not touched.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo+ 3110".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo+ 3350".ToUpper()))
                {
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");

                    printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");

                    printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");

                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");

                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalFax.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalFax");

                    printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value;
                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal");

                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");

                    string snDuplexEngineCount = "1.3.6.1.4.1.18334.1.1.1.5.7.2.1.3.0";

                    printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { snDuplexEngineCount });
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    }

                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }
                }
                // Duplex comes from a 2435-bank counter, and all print and copy counts are treated
                // as normal size. NormalMono also adds TotalOtherMono and TotalFax.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
                {
                    string snDuplexEngineCount = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.5";
                    printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { snDuplexEngineCount });
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    }

                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }
                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                    printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                    printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal");
                    printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value;
                    printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal");
                    // Example: print 4000, copy 1500, other 200 and fax 50 give NormalMono 5750,
                    // which also becomes TotalNormal.
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + printerinfo.TotalOtherMono.value + printerinfo.TotalFax.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalOtherMono+TotalFax");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                }
                // Same pattern with a different duplex OID. Copy is left out because its OID was
                // cleared above for this model, so NormalMono is normal print plus other mono.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
                {
                    string snDuplexEngineCount = "1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.52.21.1.3.3";
                    printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[] { snDuplexEngineCount });
                    if (printerinfo.TotalDuplex.value == 0)
                    {
                        printerinfo.TotalDuplex.value = api.GetOidNumber(snDuplexEngineCount);
                    }

                    if (printerinfo.EngineCount.value > printerinfo.TotalDuplex.value)
                    {
                        printerinfo.TotalSimplex.value = printerinfo.EngineCount.value - printerinfo.TotalDuplex.value;
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("EngineCount-TotalDuplex");
                    }

                    printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                    printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");

                    printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value;
                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal");
                    printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.TotalOtherMono.value;
                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+TotalOtherMono+TotalFax");
                    printerinfo.TotalNormal.value = printerinfo.NormalMono.value;
                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono");
                }
                /// Lexmark-based DUPLEX/SIMPLEX (BW pages)
                if (isLexmarkBased)
                {
                    // The isLexmarkBased path converts counters into simplex/duplex splits for the
                    // whole engine, for print and, on "Mfp" devices, for copy. It runs after any
                    // model block above, and overwrites TotalSimplex and TotalDuplex when its
                    // first counter is positive.
                    string snDuplexPages = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.4";   // DUPLEX_PAGES
                    string snDuplexImp = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.8";     // DUPLEX_IMPRESSIONS
                    string snDuplexCopyImp = (printerinfo.DeviceType.value == "Mfp") ? "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10" : ""; // DUPLEX_COPY_IMPRESSIONS

                    int intTotalDuplex = 0;

                    intTotalDuplex = api.GetOidNumber(snDuplexPages);
                    if (intTotalDuplex > 0)
                    {
                        // With engine count E and counter D: simplex = D − (E − D) = 2D − E, and
                        // duplex = 2(E − D). Example: E 1000 and D 700 give simplex 400 and duplex
                        // 600, which add back to 1000.
                        printerinfo.TotalSimplex.value = (intTotalDuplex) - (printerinfo.EngineCount.value - intTotalDuplex);
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("(OID(" + snDuplexPages + ")*2)-EngineCount");
                        printerinfo.TotalDuplex.value = (printerinfo.EngineCount.value - intTotalDuplex) * 2;
                        printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("(EngineCount-OID(" + snDuplexPages + "))*2");
                    }

                    intTotalDuplex = 0;

                    intTotalDuplex = api.GetOidNumber(snDuplexImp);
                    if (intTotalDuplex > 0)
                    {
                        // Same sheet-to-impression split for print. TotalPrint is filled here from
                        // the print counters when no direct counter has set it.
                        if (printerinfo.TotalPrint.value == 0)
                        {
                            printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                            printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                        }
                        // Same formula with TotalPrint in place of E. Example: TotalPrint 800 and
                        // counter 500 give SimplexPrint 200 and DuplexPrint 600.
                        printerinfo.SimplexPrint.value = intTotalDuplex - (printerinfo.TotalPrint.value - intTotalDuplex);
                        printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("(OID(" + snDuplexImp + ")*2)-TotalPrint");
                        printerinfo.DuplexPrint.value = (printerinfo.TotalPrint.value - intTotalDuplex) * 2;
                        printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("(TotalPrint-OID(" + snDuplexImp + "))*2");
                    }

                    // The copy split runs only for "Mfp". On other types the copy OID is empty and
                    // is not read.
                    if (printerinfo.DeviceType.value == "Mfp")
                    {
                        intTotalDuplex = 0;
                        intTotalDuplex = api.GetOidNumber(snDuplexCopyImp);
                        if (intTotalDuplex > 0)
                        {
                            // Same split for copy, on MFPs only. TotalCopy is filled here the same
                            // way when no direct counter has set it.
                            if (printerinfo.TotalCopy.value == 0)
                            {
                                printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                                printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                            }
                            // Example: TotalCopy 300 and counter 250 give SimplexCopy 200 and
                            // DuplexCopy 100.
                            printerinfo.SimplexCopy.value = intTotalDuplex - (printerinfo.TotalCopy.value - intTotalDuplex);
                            printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("(2*" + snDuplexPages + ")-TotalCopy");
                            printerinfo.DuplexCopy.value = (printerinfo.TotalCopy.value - intTotalDuplex) * 2;
                            printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("(TotalCopy-" + snDuplexPages + ") *2");
                        }
                    }
                }
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Page by size" + "] - [" + "End" + "]");
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // Device type is read over SNMP only when DefineDeviceParameters left it empty.
                // The earlier counter sections already compared DeviceType with "Mfp" and "Prn",
                // so a type found only here did not affect them.
                if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "DeviceType" + "]");
                    }
                    // The host-resources device table is passed as the generic source and a native
                    // OID as the specific one.
                    string snGenericDeviceType = "1.3.6.1.2.1.25.3.2.1";
                    string snDeviceType = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(snGenericDeviceType, snDeviceType, printerinfo);
                    if (withFullTrace)
                    {
                        TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "DeviceType" + "] - [" + printerinfo.DeviceType.value + "]");
                    }
                }
            }

            if (task == Task.Meters || task == Task.Supply || task == Task.Full)
            {
                if (task == Task.Supply || task == Task.Full)
                {
                    // Any positive cyan, magenta or yellow level upgrades an empty or "No"
                    // ColorSupport to "Yes" with a calculated origin, and a "Yes" already present
                    // is left alone. This runs after the blocks that checked ColorSupport, so it
                    // does not change what they read.
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }
                    }
                }
                // A positive TotalColor counter has the same effect, and this check also runs on
                // meter tasks.
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }

            if (task == Task.Meters || task == Task.Full)
            {
                // Derived totals fill only fields that are still 0, so a direct reading or an
                // earlier derivation, such as the one in the isLexmarkBased duplex block, takes
                // precedence.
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

                // TotalColor is the sum of print, copy and other color. The "ineo+ 308" form also
                // adds TotalFaxColor.
                if (printerinfo.TotalColor.value == 0)
                {
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ineo+ 308" }))
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + printerinfo.TotalOtherColor.value + printerinfo.TotalFaxColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalOtherColor+TotalFaxColor");
                    }
                    else
                    {
                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + printerinfo.TotalOtherColor.value;
                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalOtherColor");
                    }
                }

                // TotalMono sums print, copy and other mono plus fax: TotalFaxMono for "ineo+ 308"
                // and TotalFax for the rest. Example: 4000 + 1500 + 0 + 50 = 5550.
                if (printerinfo.TotalMono.value == 0)
                {
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "ineo+ 308" }))
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalOtherMono.value + printerinfo.TotalFaxMono.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalOtherMono+TotalFaxMono");
                    }
                    else
                    {
                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalOtherMono.value + printerinfo.TotalFax.value;
                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalOtherMono+TotalFax");
                    }
                }
            }

            /// Parts
            if (task == Task.Parts || task == Task.Full)
            {
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Parts" + "] - [" + "Before" + "]");
                }

                // Parts come from the Printer MIB supplies description, maximum-capacity and level
                // columns for the first printer.
                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");

                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Parts" + "] - [" + "After" + "]");
                }
            }

            /// Set right total Mono and Print Mono values
            if (task == Task.Meters || task == Task.Full)
            {
                // Sets printerinfo.applyCalcArray to true for the listed display-model prefixes.
                // Nothing here clears it for other models, so they keep their incoming value.
                // "ineo 4020i" is included through the "ineo 4020" prefix.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3300P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3301P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3602P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4000P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4402P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4700P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4702P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3320".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3602P".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3622".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4422".ToUpper()))
                {
                    printerinfo.applyCalcArray = true;
                }
            }


            /// JSON supplies object
            if (task == Task.Supply || task == Task.Full)
            {

                // jsonSupplyRoot is recreated before GetSupply runs for each supply task, so it
                // holds only this device's entries.
                if (jsonSupplyRoot.has_supplies == true)
                {
                    // The supplies string is written only when jsonSupplyRoot reports entries.
                    // Otherwise XmlSupplies keeps its incoming value.
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies))
                    {
                        TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Supplies" + "] - [" + printerinfo.XmlSupplies + "]");
                    }
                }
            }

            // Runs for every task that got past the discovery and not-found returns, after every
            // field above has been set.
            GenericInformationRestorer.RestoreGenericInformation(printerinfo);

            /// Final
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "Parse End" + "]");
            }
        }



        /// <summary>
        /// Fills Black and, on color devices, Cyan, Magenta and Yellow with levels, then runs the
        /// keyword-based supplies parser into jsonSupplyRoot. It reads one description per slot
        /// from a source chosen by isLexmarkBased and the model, lets SupplyPart decide which color
        /// each description names, and gives that color the slot's max/current OIDs. It reads
        /// isLexmarkBased as the last Parse left it, so it belongs after that probe.
        /// </summary>
        public void GetSupply(Snmp.IApi api, AuditInfo printerinfo)
        {

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "GetSupply" + "] - [" + "Start" + "]");
            }

            // Set when the first description comes back empty and the Printer MIB description
            // column is used instead. The other three slots fall back to that column only in that
            // case.
            bool genericOidProfile = false;

            // Printer MIB supplies description column, slots 1 to 4, used as the last fallback.
            string black = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string cyan = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string magenta = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string yellow = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            // Printer MIB colorant value column, slots 1 to 4, the default description source.
            string black2 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string cyan2 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string magenta2 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string yellow2 = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            // 641-bank marker descriptions. These four variables start as OIDs, but whichever
            // source is used they are overwritten below with the descriptions read, and from then
            // on they hold text.
            string blackLexmark = "1.3.6.1.4.1.641.6.4.4.1.1.5.1.1"; // BLACK_MARKER
            string cyanLexmark = "1.3.6.1.4.1.641.6.4.4.1.1.5.1.2"; // CYAN_MARKER
            string magentaLexmark = "1.3.6.1.4.1.641.6.4.4.1.1.5.1.3"; // MAGENTA_MARKER
            string yellowLexmark = "1.3.6.1.4.1.641.6.4.4.1.1.5.1.4"; // YELLOW_MARKER

            // Printer MIB description column, slots 5 to 8, used when isIneoPlus is true.
            string black3 = "1.3.6.1.2.1.43.11.1.1.6.1.5";
            string cyan3 = "1.3.6.1.2.1.43.11.1.1.6.1.6";
            string magenta3 = "1.3.6.1.2.1.43.11.1.1.6.1.7";
            string yellow3 = "1.3.6.1.2.1.43.11.1.1.6.1.8";

            /// Oid max supply  - per color
            //********************************************************
            string oidBlackMax = "";
            // Max and current OIDs per color start empty. A color whose name appears in no slot
            // keeps empty OIDs, and GetSupplyLevelDevelop is still called with them.
            string oidCyanMax = "";
            string oidMagentaMax = "";
            string oidYellowMax = "";
            //********************************************************

            /// Oid current supply  - per color
            //********************************************************
            string oidBlackCur = "";
            string oidCyanCur = "";
            string oidMagentaCur = "";
            string oidYellowCur = "";

            // True when ModelMatcher sees any of the three listed model prefixes. It selects slots
            // 5 to 8 for both the descriptions and the max/current OIDs.
            bool isIneoPlus = ModelMatcher.ModelStartsWith(printerinfo, new string[] { "Fiery CS IC-313", "Fiery CS IC-317", "Fiery ES IC-417" });

            /// Model Color NA...or not...
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020i".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
            {
                /// Snmp-Supply Black 
                black = "1.3.6.1.4.1.18334.1.1.1.5.7.4.4.1.3.1";
                // For "ineo 4020i" and "ineo 5000i" only black is read, from a native OID with -1
                // as default. Only 0 to 100 is accepted, so any other answer leaves Black
                // untouched.
                int iSupply = api.GetOidNumber(black, -1);
                if ((iSupply >= 0) && (iSupply <= 100))
                {
                    printerinfo.Black.value = iSupply;
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { black });
                }
                // Returns before the JSON supplies parser and mapper, so these models add nothing
                // to jsonSupplyRoot here.
                return;
            }

            // Becomes true only when the 641-bank black description is non-empty. It then selects
            // the 641-bank max/current OIDs for every color.
            bool oidProfileDetected = false;
            // The 641 bank is tried only when isLexmarkBased is set and the black description OID
            // exists.
            if (isLexmarkBased && api.ExistExactOid(blackLexmark))
            {
                blackLexmark = api.GetOid(blackLexmark);
                cyanLexmark = api.GetOid(cyanLexmark);
                magentaLexmark = api.GetOid(magentaLexmark);
                yellowLexmark = api.GetOid(yellowLexmark);
                if (!string.IsNullOrEmpty(blackLexmark))
                {
                    oidProfileDetected = true;
                }
                else
                {
                    // If that bank yields an empty black, the colorant column replaces all four
                    // descriptions and oidProfileDetected stays false, which is the same outcome
                    // as the default branch.
                    blackLexmark = api.GetOid(black2);
                    cyanLexmark = api.GetOid(cyan2);
                    magentaLexmark = api.GetOid(magenta2);
                    yellowLexmark = api.GetOid(yellow2);
                }
            }
            else if (isIneoPlus)
            {
                // isIneoPlus devices read their descriptions from slots 5 to 8 of the description
                // column.
                blackLexmark = api.GetOid(black3);
                cyanLexmark = api.GetOid(cyan3);
                magentaLexmark = api.GetOid(magenta3);
                yellowLexmark = api.GetOid(yellow3);
            }
            else
            {
                // Default for all other devices: the colorant values for slots 1 to 4.
                blackLexmark = api.GetOid(black2);
                cyanLexmark = api.GetOid(cyan2);
                magentaLexmark = api.GetOid(magenta2);
                yellowLexmark = api.GetOid(yellow2);
            }




            // An empty black description switches every empty slot to the Printer MIB description
            // column. An empty cyan, magenta or yellow on its own does not, because
            // genericOidProfile is set only here.
            if (blackLexmark == "")
            {
                blackLexmark = api.GetOid(black);
                genericOidProfile = true;
            }
            if (cyanLexmark == "")
            {
                if (genericOidProfile)
                {
                    cyanLexmark = api.GetOid(cyan);
                }
            }
            if (magentaLexmark == "")
            {
                if (genericOidProfile)
                {
                    magentaLexmark = api.GetOid(magenta);
                }
            }
            if (yellowLexmark == "")
            {
                if (genericOidProfile)
                {
                    yellowLexmark = api.GetOid(yellow);
                }
            }



            // Max/current pairs for slot 1: plain Printer MIB, 641 bank (D) and slot 5 (C).
            // Whichever color the slot-1 description names receives one pair, chosen by
            // oidProfileDetected first and isIneoPlus second.
            string blackMax = "1.3.6.1.2.1.43.11.1.1.8.1.1";
            string blackCur = "1.3.6.1.2.1.43.11.1.1.9.1.1";

            string blackMaxD = "1.3.6.1.4.1.641.6.4.4.1.1.14.1.1";
            string blackCurD = "1.3.6.1.4.1.641.6.4.4.1.1.16.1.1";

            string blackMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.5";
            string blackCurC = "1.3.6.1.2.1.43.11.1.1.9.1.5";


            // Each SupplyPart check runs on every slot's description, so a color is bound to the
            // slot where its name appears, not to a fixed index. Slots are processed 1 to 4, so if
            // two slots match the same color, the later slot wins.
            if (SupplyPart.BlackCheck(blackLexmark))
            {
                if (oidProfileDetected)
                {
                    oidBlackMax = blackMaxD;
                    oidBlackCur = blackCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidBlackMax = blackMaxC;
                        oidBlackCur = blackCurC;
                    }
                    else
                    {
                        oidBlackMax = blackMax;
                        oidBlackCur = blackCur;
                    }
                }
            }
            if (SupplyPart.CyanCheck(blackLexmark))
            {
                if (oidProfileDetected)
                {
                    oidCyanMax = blackMaxD;
                    oidCyanCur = blackCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidCyanMax = blackMaxC;
                        oidCyanCur = blackCurC;
                    }
                    else
                    {
                        oidCyanMax = blackMax;
                        oidCyanCur = blackCur;
                    }
                }
            }
            if (SupplyPart.MagentaCheck(blackLexmark))
            {
                if (oidProfileDetected)
                {
                    oidMagentaMax = blackMaxD;
                    oidMagentaCur = blackCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidMagentaMax = blackMaxC;
                        oidMagentaCur = blackCurC;
                    }
                    else
                    {
                        oidMagentaMax = blackMax;
                        oidMagentaCur = blackCur;
                    }
                }
            }
            if (SupplyPart.YellowCheck(blackLexmark))
            {
                if (oidProfileDetected)
                {
                    oidYellowMax = blackMaxD;
                    oidYellowCur = blackCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidYellowMax = blackMaxC;
                        oidYellowCur = blackCurC;
                    }
                    else
                    {
                        oidYellowMax = blackMax;
                        oidYellowCur = blackCur;
                    }
                }
            }


            string cyanMax = "1.3.6.1.2.1.43.11.1.1.8.1.2";
            string cyanCur = "1.3.6.1.2.1.43.11.1.1.9.1.2";

            string cyanMaxD = "1.3.6.1.4.1.641.6.4.4.1.1.14.1.2";
            string cyanCurD = "1.3.6.1.4.1.641.6.4.4.1.1.16.1.2";

            string cyanMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.6";
            string cyanCurC = "1.3.6.1.2.1.43.11.1.1.9.1.6";

            // Slot 2 binds the matching color to index 2, or to index 6 for isIneoPlus. Example: a
            // slot-2 description naming black on the default path sets oidBlackMax to
            // 1.3.6.1.2.1.43.11.1.1.8.1.2.
            if (SupplyPart.BlackCheck(cyanLexmark))
            {
                if (oidProfileDetected)
                {
                    oidBlackMax = cyanMaxD;
                    oidBlackCur = cyanCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidBlackMax = cyanMaxC;
                        oidBlackCur = cyanCurC;
                    }
                    else
                    {
                        oidBlackMax = cyanMax;
                        oidBlackCur = cyanCur;
                    }
                }
            }
            if (SupplyPart.CyanCheck(cyanLexmark))
            {
                if (oidProfileDetected)
                {
                    oidCyanMax = cyanMaxD;
                    oidCyanCur = cyanCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidCyanMax = cyanMaxC;
                        oidCyanCur = cyanCurC;
                    }
                    else
                    {
                        oidCyanMax = cyanMax;
                        oidCyanCur = cyanCur;
                    }
                }
            }
            if (SupplyPart.MagentaCheck(cyanLexmark))
            {
                if (oidProfileDetected)
                {
                    oidMagentaMax = cyanMaxD;
                    oidMagentaCur = cyanCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidMagentaMax = cyanMaxC;
                        oidMagentaCur = cyanCurC;
                    }
                    else
                    {
                        oidMagentaMax = cyanMax;
                        oidMagentaCur = cyanCur;
                    }

                }
            }
            if (SupplyPart.YellowCheck(cyanLexmark))
            {
                if (oidProfileDetected)
                {
                    oidYellowMax = cyanMaxD;
                    oidYellowCur = cyanCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidYellowMax = cyanMaxC;
                        oidYellowCur = cyanCurC;
                    }
                    else
                    {
                        oidYellowMax = cyanMax;
                        oidYellowCur = cyanCur;
                    }

                }
            }


            string magentaMax = "1.3.6.1.2.1.43.11.1.1.8.1.3";
            string magentaCur = "1.3.6.1.2.1.43.11.1.1.9.1.3";

            string magentaMaxD = "1.3.6.1.4.1.641.6.4.4.1.1.14.1.3";
            string magentaCurD = "1.3.6.1.4.1.641.6.4.4.1.1.16.1.3";

            string magentaMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.7";
            string magentaCurC = "1.3.6.1.2.1.43.11.1.1.9.1.7";

            // Slot 3 repeats the four checks against the third description, binding to index 3, to
            // index 7 for isIneoPlus, or to 641-bank index 3 when oidProfileDetected is set.
            if (SupplyPart.BlackCheck(magentaLexmark))
            {
                if (oidProfileDetected)
                {
                    oidBlackMax = magentaMaxD;
                    oidBlackCur = magentaCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidBlackMax = magentaMaxC;
                        oidBlackCur = magentaCurC;
                    }
                    else
                    {
                        oidBlackMax = magentaMax;
                        oidBlackCur = magentaCur;
                    }
                }
            }
            if (SupplyPart.CyanCheck(magentaLexmark))
            {
                if (oidProfileDetected)
                {
                    oidCyanMax = magentaMaxD;
                    oidCyanCur = magentaCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidCyanMax = magentaMaxC;
                        oidCyanCur = magentaCurC;
                    }
                    else
                    {
                        oidCyanMax = magentaMax;
                        oidCyanCur = magentaCur;
                    }
                }
            }
            if (SupplyPart.MagentaCheck(magentaLexmark))
            {
                if (oidProfileDetected)
                {
                    oidMagentaMax = magentaMaxD;
                    oidMagentaCur = magentaCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidMagentaMax = magentaMaxC;
                        oidMagentaCur = magentaCurC;
                    }
                    else
                    {
                        oidMagentaMax = magentaMax;
                        oidMagentaCur = magentaCur;
                    }

                }
            }
            if (SupplyPart.YellowCheck(magentaLexmark))
            {
                if (oidProfileDetected)
                {
                    oidYellowMax = magentaMaxD;
                    oidYellowCur = magentaCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidYellowMax = magentaMaxC;
                        oidYellowCur = magentaCurC;
                    }
                    else
                    {
                        oidYellowMax = magentaMax;
                        oidYellowCur = magentaCur;
                    }

                }
            }


            string yellowMax = "1.3.6.1.2.1.43.11.1.1.8.1.4";
            string yellowCur = "1.3.6.1.2.1.43.11.1.1.9.1.4";

            string yellowMaxD = "1.3.6.1.4.1.641.6.4.4.1.1.14.1.4";
            string yellowCurD = "1.3.6.1.4.1.641.6.4.4.1.1.16.1.4";

            string yellowMaxC = "1.3.6.1.2.1.43.11.1.1.8.1.8";
            string yellowCurC = "1.3.6.1.2.1.43.11.1.1.9.1.8";

            // Slot 4 is the last pass, so a color matched here overrides any earlier slot that
            // named the same color.
            if (SupplyPart.BlackCheck(yellowLexmark))
            {
                if (oidProfileDetected)
                {
                    oidBlackMax = yellowMaxD;
                    oidBlackCur = yellowCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidBlackMax = yellowMaxC;
                        oidBlackCur = yellowCurC;
                    }
                    else
                    {
                        oidBlackMax = yellowMax;
                        oidBlackCur = yellowCur;
                    }
                }
            }
            if (SupplyPart.CyanCheck(yellowLexmark))
            {
                if (oidProfileDetected)
                {
                    oidCyanMax = yellowMaxD;
                    oidCyanCur = yellowCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidCyanMax = yellowMaxC;
                        oidCyanCur = yellowCurC;
                    }
                    else
                    {
                        oidCyanMax = yellowMax;
                        oidCyanCur = yellowCur;
                    }

                }
            }
            if (SupplyPart.MagentaCheck(yellowLexmark))
            {
                if (oidProfileDetected)
                {
                    oidMagentaMax = yellowMaxD;
                    oidMagentaCur = yellowCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidMagentaMax = yellowMaxC;
                        oidMagentaCur = yellowCurC;
                    }
                    else
                    {
                        oidMagentaMax = yellowMax;
                        oidMagentaCur = yellowCur;
                    }

                }
            }
            if (SupplyPart.YellowCheck(yellowLexmark))
            {
                if (oidProfileDetected)
                {
                    oidYellowMax = yellowMaxD;
                    oidYellowCur = yellowCurD;
                }
                else
                {
                    if (isIneoPlus)
                    {
                        oidYellowMax = yellowMaxC;
                        oidYellowCur = yellowCurC;
                    }
                    else
                    {
                        oidYellowMax = yellowMax;
                        oidYellowCur = yellowCur;
                    }

                }
            }

            // When no slot was recognised as black but slot 1's description contains "TONER" in
            // any case, black falls back to the plain slot-1 pair. The ToUpper call needs
            // blackLexmark to be non-null.
            if (oidBlackMax == "" && oidBlackCur == "" && blackLexmark.ToUpper().Contains("TONER"))
            {
                oidBlackMax = blackMax;
                oidBlackCur = blackCur;
            }

            // Black is computed on every call that gets this far. Its origin is recorded as
            // "current/max" only for a non-negative result, so a negative default leaves the
            // previous origin.
            printerinfo.Black.value = GetSupplyLevelDevelop(api, oidBlackMax, oidBlackCur, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
            if (printerinfo.Black.value >= 0)
            {
                printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { oidBlackCur + "/" + oidBlackMax });
            }


            // Color levels are read only when ColorSupport is "Yes". Otherwise Cyan, Magenta and
            // Yellow keep their incoming values.
            if (printerinfo.ColorSupport.value == "Yes")
            {
                printerinfo.Cyan.value = GetSupplyLevelDevelop(api, oidCyanMax, oidCyanCur, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                if (printerinfo.Cyan.value >= 0)
                {
                    printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] { oidCyanCur + "/" + oidCyanMax });
                }

                printerinfo.Magenta.value = GetSupplyLevelDevelop(api, oidMagentaMax, oidMagentaCur, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                if (printerinfo.Magenta.value >= 0)
                {
                    printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] { oidMagentaCur + "/" + oidMagentaMax });
                }

                printerinfo.Yellow.value = GetSupplyLevelDevelop(api, oidYellowMax, oidYellowCur, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                if (printerinfo.Yellow.value >= 0)
                {
                    printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] { oidYellowCur + "/" + oidYellowMax });
                }
            }

            // JSON Supplies - Parse all supplies dynamically
            var supplyParser = new Services.SuppliesParser(TTrace, api);
            // Separately from the four levels above, all supplies are parsed by keyword from the
            // Printer MIB description, max and level columns. The remaining optional arguments are
            // null.
            var suppliesResult = supplyParser.GetSuppliesByKeywordMatching(
                printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6",
                "1.3.6.1.2.1.43.11.1.1.8",
                "1.3.6.1.2.1.43.11.1.1.9",
                null,
                null, null, null, null, null, null, null);

            var supplyMapper = new Services.SuppliesMapper();
            // The mapper adds the parsed supplies into the same jsonSupplyRoot that
            // GetSupplyLevelDevelop may already hold toner entries in. Parse serialises it
            // afterwards.
            supplyMapper.MapToJsonSupply(suppliesResult, jsonSupplyRoot);

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "GetSupply" + "] - [" + "End" + "]");
            }

        }


        /// <summary>
        /// Returns a computed percentage, a set level, or defaultValue when neither applies. It
        /// reads capacity and then current level, each retried once when it equals defaultValue,
        /// and returns defaultValue if the status after either read is NotResponding. With a
        /// positive capacity the level is 100 × current / capacity, and capacities above 100 are
        /// also stored in jsonSupplyRoot under tonerType. A non-positive capacity maps a few
        /// current values to set levels.
        /// </summary>
        private int GetSupplyLevelDevelop(Snmp.IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "GetSupplyLevelDevelop" + "] - [" + "Start" + "]");
            }

            snmpStatus = SnmpStatus.None;
            // Starts at defaultValue so that both early returns report it.
            int supplyLevel = defaultValue;
            int capacityLevel = 0;
            int curLevel = 0;

            snmpStatus = SnmpStatus.None;
            // A reading equal to defaultValue counts as a failed read and is tried once more, so
            // snmpStatus keeps only the second status. A real level that happens to equal
            // defaultValue is re-read the same way.
            capacityLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            if (capacityLevel == defaultValue)
            {
                capacityLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
            }
            // A NotResponding status after the capacity read ends the call before the current
            // level is requested.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                /// End of function GetSupplyLevelDevelop
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "GetSupplyLevelDevelop" + "] - [" + "End 1" + "]");
                }
                return supplyLevel;
            }
            curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            if (curLevel == defaultValue)
            {
                curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            }
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                /// End of function GetSupplyLevelDevelop
                if (withFullTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "GetSupplyLevelDevelop" + "] - [" + "End 2" + "]");
                }
                return supplyLevel;
            }

            // Example: capacity 20000 and current 5000 give 100 × 5000 / 20000 = 25. Integer
            // division truncates, so 333 of 1000 gives 33. A negative current or result gives
            // defaultValue.
            if (capacityLevel > 0)
            {
                supplyLevel = (100 * curLevel) / capacityLevel;
                if (supplyLevel < 0 || curLevel < 0)
                {
                    supplyLevel = defaultValue;
                }
                else
                {
                    // Capacities above 100 are stored together with the current and percentage
                    // values, as strings, for the color named by tonerType. Other tonerType
                    // strings store nothing, and a capacity of 100 or less stores nothing.
                    if (capacityLevel > 100)
                    {
                        /// Estranho estes modelos possu PageSize ao inves do toner incluido...
                        ///
                        {
                            if (tonerType == "black")
                            {
                                jsonSupplyRoot.SetBlackTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                            }

                            if (tonerType == "cyan")
                            {
                                jsonSupplyRoot.SetCyanTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                            }

                            if (tonerType == "magenta")
                            {
                                jsonSupplyRoot.SetMagentaTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                            }

                            if (tonerType == "yellow")
                            {
                                jsonSupplyRoot.SetYellowTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                            }
                        }
                    }
                }

                //
                // Encontramos 100% no maximo, por isso lemos novamente para verificar se nao foi um erro na capacidade.
                // 
                if (supplyLevel == 100)
                {
                    // A computed 100 triggers one full re-read of capacity and current with the
                    // same retry rule, and the level is recomputed. If capacity is now not
                    // positive, the result becomes defaultValue. The NotResponding status is not
                    // checked on this second pass.
                    capacityLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    if (capacityLevel == defaultValue)
                    {
                        capacityLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                    }
                    if (capacityLevel > 0)
                    {
                        curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        if (curLevel == defaultValue)
                        {
                            curLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                        }
                        supplyLevel = (100 * curLevel) / capacityLevel;
                        if (supplyLevel < 0 || curLevel < 0)
                        {
                            supplyLevel = defaultValue;
                        }
                        else if (capacityLevel > 100)
                        {
                            /// Estranho estes modelos possu PageSize ao inves do toner incluido...
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                                }

                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                                }

                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                                }

                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(capacityLevel.ToString(), curLevel.ToString(), supplyLevel.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        supplyLevel = defaultValue;
                    }
                }
            }
            else
            {
                // With a non-positive capacity the current level is mapped directly: -3 gives 100,
                // 1 gives 5, 0 gives 0, and any other value leaves defaultValue. Example: capacity
                // 0 and current -3 return 100.
                supplyLevel = defaultValue;
                if (curLevel == -3)
                {
                    supplyLevel = 100;
                }
                if (curLevel == 1)
                {
                    supplyLevel = 5;
                }
                if (curLevel == 0)
                {
                    supplyLevel = 0;
                }
            }

            if (withFullTrace)
            {
                TTrace.Log(TTraceLevel.INFO, "[" + ipIndex + "] - [" + logManufacturer + "] - [" + "GetSupplyLevelDevelop" + "] - [" + "End" + "]");
            }

            return supplyLevel;
        }


        /// <summary>
        /// Sets the device type and two Yes/No flags through api.DefinePrinter, by display-model
        /// prefix. The first matching prefix wins and returns. A model that matches none leaves the
        /// fields to the SNMP reads later in Parse.
        /// </summary>
        private void DefineDeviceParameters(Snmp.IApi api, AuditInfo printerinfo)
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 282".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 283".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 421".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 951".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3300P".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3301P".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3602P".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4000P".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4402P".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4700P".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4702P".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3320".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 3622".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            // Also catches "ineo 4020i", which is therefore set up as "Mfp".
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4020".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 4422".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo 5000i".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo+ 253".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo+ 308".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo+ 554".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo+ 3110".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("ineo+ 3350".ToUpper()))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            // This raw name is matched exactly, because the rename chain in Parse leaves it
            // unchanged.
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic C332-0i").ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper() == ("Generic C335-0i").ToUpper())
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
        }
    }
}
