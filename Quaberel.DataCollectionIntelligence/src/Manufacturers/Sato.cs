/*
 * Handles devices whose SNMP vendor string starts with "SATO": IsHandler selects the handler, then
 * Parse fills an AuditInfo in place through IApi getters. Most getters take an SNMP OID, some
 * passed empty, and each writes into one printerinfo field. Parse first marks the manufacturer and
 * stops there for a Discovery task. Otherwise it reads model, serial, MAC, name, install date,
 * part number, firmware, location and contact. It then classifies the device through
 * DefineDeviceParameters as "Lbp" and fixes laser and duplex to "No". Alerts and supplies are
 * added only for the task types that request them, and with withFullTrace set each step is logged
 * through TTrace tagged with ipIndex and the manufacturer label.
 */
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers {
    public class Sato {

        /// <summary>
        /// Written into the first bracket of every trace line; it starts at -1, so traces from an
        /// instance whose index was never set show [-1].
        /// </summary>
        public int ipIndex = -1;

        private SnmpStatus snmpStatus = SnmpStatus.None;
        private string logManufacturer = "Sato";
        /// <summary>
        /// Created once with the instance; Parse reads its has_supplies flag and, when true,
        /// serialises it into XmlSupplies.
        /// </summary>
        private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();

        public int Priority {
            get { return 1850; }
        }

        /// <summary>
        /// Derived from the runtime type name uppercased, so it yields "SATO" here and a subclass
        /// would report its own class name.
        /// </summary>
        public string Name {
            get { return this.GetType().Name.ToUpper(); }
        }

        /// <summary>
        /// Only the vendor string decides: it is uppercased and tested for the "SATO" prefix, so
        /// "sato" matches, and a null Vendor throws.
        /// </summary>
        public bool IsHandler(string Vendor, string obj) {
            return (Vendor.ToUpper().StartsWith("SATO"));
        }

        /// <summary>
        /// Must be non-null whenever withFullTrace is true, since every log call in Parse goes
        /// through it without a null check.
        /// </summary>
        public AppTrace TTrace;

        /// <summary>
        /// When false, Parse makes no trace call at all, so TTrace can stay unset.
        /// </summary>
        public bool withFullTrace;
        
        /// <summary>
        /// How far Parse goes depends on task. Discovery stops after the manufacturer fields, Alert
        /// and Full add alert data, and Supply and Full add supplies; every other task gets the
        /// identification and classification steps only.
        /// </summary>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo) {

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
            }

            // The REGISTRO_ locals hold the OIDs handed to the getters. Those never assigned below
            // (serial, install date, part number, firmware, alerts) reach their getters as empty
            // strings.
            var task = itask;
            var REGISTRO_MODELO = "";
            var REGISTRO_NUMERO_SERIE1 = "";
            var REGISTRO_NUMERO_SERIE2 = "";
            var REGISTRO_SISTEMA = "";
            var REGISTRO_FECHA_INSTALAC = "";
            var REGISTRO_PART_NUMBER = "";
            var REGISTRO_VERSION = "";
            var REGISTRO_VERSION_2 = "";
            var REGISTRO_UBICACION = "";
            var REGISTRO_RESPONSABLE = "";
            var REGISTRO_RESPONSABLE2 = "";
            var REGISTRO_ALERTS = "";
            var REGISTRO_FRONTPANEL = "";

            // Set before the Discovery check, so even a discovery pass records the manufacturer
            // and identification function as Sato, with a static origin.
            printerinfo.PrinterManufacturer.value = "Sato";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            printerinfo.IdentificationFunction = "Sato";

            // Discovery needs only identification, so Parse returns before any getter is called.
            if (task == Task.Discovery) {
                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                }
                return;
            }

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
            }
            REGISTRO_MODELO = "1.3.6.1.2.1.25.3.2.1.3.1";
            // GetPrinterModel writes into printerinfo rather than returning a value, which is why
            // the test below reads printerinfo afterwards.
            api.GetPrinterModel(REGISTRO_MODELO, "", printerinfo, "Sato");
            // Parse stops only when manufacturer and model are both empty after the model read; an
            // empty model with a manufacturer still set continues to the remaining reads.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0) {

                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
                }

                return;
            } else {

                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");
                }
            }
            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
            }
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(REGISTRO_NUMERO_SERIE1, REGISTRO_NUMERO_SERIE2, "Sato");
            // When the first serial read comes back empty it is repeated once with the same
            // arguments; a second empty result is kept.
            if (printerinfo.PrinterSerialNumber.value.Length == 0) {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(REGISTRO_NUMERO_SERIE1, REGISTRO_NUMERO_SERIE2, "Sato");
            }

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");
            }
            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
            }
            // Takes no OID, unlike the other getters: it receives true and the IP already stored
            // in printerinfo.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");

                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
            }
            // sysName from the standard MIB-II system group; location and contact below use
            // sysLocation (.6.0) and sysContact (.4.0) from the same group.
            REGISTRO_SISTEMA = "1.3.6.1.2.1.1.5.0";
            printerinfo.PrinterName = api.GetPrinterName(REGISTRO_SISTEMA, "", "", "");

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");

                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
            }
            // Writes InstallDate into printerinfo itself, which is why the trace after it reads
            // printerinfo.InstallDate.
            api.GetInstallDate(REGISTRO_FECHA_INSTALAC, printerinfo);

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");

                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
            }
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(REGISTRO_PART_NUMBER);

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");

                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
            }
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(REGISTRO_VERSION, REGISTRO_VERSION_2, "", "");

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");

                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
            }
            REGISTRO_UBICACION = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(REGISTRO_UBICACION, "");

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");
            }

            // Contact is fetched only when none is set, so a contact already present in
            // printerinfo before Parse runs is kept.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value)) {
                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");
                }
                REGISTRO_RESPONSABLE = "1.3.6.1.2.1.1.4.0";
                REGISTRO_RESPONSABLE2 = "";
                printerinfo.PrinterContact = api.GetPrinterContact(REGISTRO_RESPONSABLE, REGISTRO_RESPONSABLE2);

                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
                }
            }

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
            }
            // Set unconditionally before DefineDeviceParameters, which classifies every Sato
            // device the same way whatever its model.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");

                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
            }
            // Laser and duplex get new Info_String objects with a fixed "No", replacing the
            // objects printerinfo held rather than editing them.
            printerinfo.LaserSupport = new Info_String { value = "No", origin = Origin.SetStaticOrigin() };

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");

                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");
            }
            printerinfo.DuplexSupport = new Info_String { value = "No", origin = Origin.SetStaticOrigin() };

            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");
            }

            if (task == Task.Meters || task == Task.Supply || task == Task.Full) {
                if (string.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
                }
            }

            // Alert data is gathered only for Alert and Full tasks. The alert getter receives an
            // empty OID and the front panel getter a fixed one, and the JSON alert string is built
            // separately by PrintMibAlertParser and stored in JsonAlerts.
            if (task == Task.Alert || task == Task.Full) {
                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
                }
                REGISTRO_ALERTS = "";
                REGISTRO_FRONTPANEL = "1.3.6.1.4.1.11.2.3.9.1.1.3.0";
                printerinfo.Alert = api.GetPrinterAlert(REGISTRO_ALERTS, null);
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(REGISTRO_FRONTPANEL, null);

                var printMibAlertParser = new PrintMibAlertParser(api);
                var jsonAlertString = printMibAlertParser.BuildJsonAlertString(api, null);

                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{jsonAlertString}]");
                }

                printerinfo.JsonAlerts = jsonAlertString;

                if (withFullTrace) {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
                }
            }

            if (snmpStatus == SnmpStatus.None)
                snmpStatus = SnmpStatus.None;
            // Supplies are serialised only for Supply and Full tasks and only when has_supplies is
            // true; otherwise XmlSupplies keeps the value printerinfo already had.
            if (task == Task.Supply || task == Task.Full) {
                if(jsonSupplyRoot.has_supplies) {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

                    // The trace line is also skipped when the serialised string is empty.
                    if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies)) {
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
                    }
                }
            }
            if (withFullTrace) {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
            }
        }

    public void GetSupply(IApi api, AuditInfo printerinfo) {
        }

        /// <summary>
        /// Every Sato device gets the same classification, "Lbp" with both flags "No", without
        /// looking at the model.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo) {
            api.DefinePrinter(printerinfo, "Lbp", "No", "No");
        }
    }
}
