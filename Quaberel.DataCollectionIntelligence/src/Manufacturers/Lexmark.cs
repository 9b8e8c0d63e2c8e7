/*
 * Reads identity, capability, page-meter, alert, supply and part data from one networked printer
 * over SNMP, plus one HTTP status page for a few models, and writes it into an AuditInfo record.
 * Parse is the entry point. It stamps fixed identity fields, returns early for Discovery, and
 * reads the model first, because nearly every later OID choice depends on the model string. It
 * then runs the blocks its Task selects. Meters come either from fixed per-model OIDs or from
 * walking a counter table, depending on whether one table OID exists. GetSupply and the cartridge
 * helpers fill the shared jsonSupplyRoot, which Parse serializes at the end.
 */
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// State lives in instance fields: trace settings assigned by the caller, the snmpStatus
    /// scratch value and the supply document. The supply document lasts as long as the object,
    /// because no method here replaces or clears it.
    /// </summary>
    public class Lexmark
    {
        /// <summary>
        /// Folder for the raw HTTP dumps that GetHtml writes under full tracing. It is the
        /// executing assembly's directory, with any trailing backslash trimmed so the join yields
        /// exactly one separator, plus a Traces subfolder. Backslash separators are hard-coded.
        /// File.WriteAllText does not create folders, so this folder must already exist when a dump
        /// is written.
        /// </summary>
        private string pathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        /// <summary>
        /// Appears only as the first bracketed item of each trace line. It stays -1 unless the
        /// caller assigns it.
        /// </summary>
        public int ipIndex = -1;
        /// <summary>
        /// Scratch status shared by every GetOidNumber call that has an out parameter. Each such
        /// read overwrites it, so it reflects only the most recent one. GetSupplyLevelLexmark
        /// checks it for NotResponding right after its reads, and Parse resets it to None before
        /// supply collection.
        /// </summary>
        private SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Fixed label placed as the second bracketed item of every trace line in this class.
        /// </summary>
        private string logManufacturer = "Lexmark";

        /// <summary>
        /// Supply document filled by GetSupplyLevelLexmark, the Fill*CartridgeDetails methods and
        /// SuppliesMapper. Parse serializes it into XmlSupplies when has_supplies is set. It is
        /// created once with the object and never replaced or cleared here, so repeated Parse calls
        /// on one instance all write into the same document.
        /// </summary>
        private Json.JsonSupplyRoot jsonSupplyRoot = new Manufacturers.Json.JsonSupplyRoot();

        /// <summary>
        /// Nullable trace sink. Every use in this class sits behind a withFullTrace check, so it
        /// must be assigned before withFullTrace is set to true, or the first log call throws
        /// NullReferenceException.
        /// </summary>
        public AppTrace? TTrace;
        /// <summary>
        /// Master switch for all tracing. When false, no trace line is written and GetHtml writes
        /// no dump file.
        /// </summary>
        public bool withFullTrace;
        /// <summary>
        /// Nothing to set up here. The field initializers supply all defaults, and TTrace,
        /// withFullTrace and ipIndex are assigned by the caller afterwards.
        /// </summary>
        public Lexmark()
        {

        }

        /// <summary>
        /// Constant 600; nothing in this class reads it.
        /// </summary>
        public int Priority
        {
            get { return 600; }
        }

        /// <summary>
        /// Upper-cased runtime type name. Because GetType is used, a derived class would report its
        /// own name instead of this one.
        /// </summary>
        public string Name
        {
            get
            {
                return this.GetType().Name.ToUpper();
            }
        }

        /// <summary>
        /// Verifica se este Manufacturer consegue tratar o fabricante encontrado no Vendor
        /// </summary>
        /// <param name="Vendor">Dados obtidos com snmpWalk no oid 1.3.6.1.2.1.1.1.0</param>
        /// <returns>TRUE - Identificado com sucesso, FALSE - NÃ£o foi possivel identificar</returns>
        public bool IsHandler(string Vendor, string obj)
        {
            // Only Vendor is upper-cased, so its prefix test ignores case. obj must start with the
            // numeric prefix exactly, trailing dot included: an obj of 1.3.6.1.4.1.641.1 matches,
            // while 1.3.6.1.4.1.6410.1 does not. Vendor is always dereferenced, so it must be
            // non-null. obj is only evaluated when the Vendor test fails, thanks to the
            // short-circuit ||.
            return (Vendor.ToUpper().StartsWith("LEXMARK") || obj.StartsWith("1.3.6.1.4.1.641."));
        }

        /// <summary>
        /// Exposes the supply document this instance builds. Only a Supply or Full parse, through
        /// GetSupply and its helpers, writes into it.
        /// </summary>
        public JsonSupplyRoot GetJsonSupplyRoot()
        {
            return jsonSupplyRoot;
        }

        /// <summary>
        /// Realiza a tarefa solicitada (itask) do OID inicial (obj)
        /// Grava os resultados em printerinfo
        /// Comunica na via snmp (api)
        /// </summary>
        /// <param name="api">Interface de comunicaÃ§Ã£o na via SNMP</param>
        /// <param name="itask">Tarefa a ser executada</param>
        /// <param name="obj">InformaÃ§Ã£o sobre o fabricante, campo vendor</param>
        /// <param name="printerinfo">Objeto onde os resultados sÃ£o gravados</param>
        public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
        {
            // Every trace call in this method follows the same pattern. It is guarded by
            // withFullTrace and tagged with ipIndex and logManufacturer, followed by a step name
            // and, on the closing call, the value just collected.
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");

            // Local copy of the task, compared by every block below. The blocks are independent
            // ifs rather than an else chain, so Full passes every test that names it and runs all
            // of them in order.
            Task atask = itask;

            // Passed unchanged as the last argument to the model and serial-number getters.
            string k_start = "LEXMARK";


            //Aplica um valor como o campo fosse estÃ¡tico e nÃ£o pode ser modificado apÃ³s essa Ãºltima definiÃ§Ã£o
            printerinfo.PrinterManufacturer.value = "Lexmark";
            printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
            // The manufacturer, the identification tag and applyCalcArray are all written before
            // the Discovery check. Even a discovery-only run therefore leaves them set, with the
            // manufacturer's origin marked static.
            printerinfo.IdentificationFunction = "Lexmark";

            printerinfo.applyCalcArray = true;

            // Discovery stops here, before any SNMP read. Only the fields stamped above have
            // changed.
            if (atask == Task.Discovery)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
                return;
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
            // Default model and description OIDs. When obj contains the text 22163 anywhere (a
            // Contains test, not a prefix test), both are swapped for an alternate pair. For
            // example, an obj of 1.3.6.1.4.1.22163.1 selects the second pair.
            string snmpModel = "1.3.6.1.4.1.641.2.1.2.1.2.1";
            string snmpDescriptionModel = "1.3.6.1.4.1.641.2.1.2.1.3.1";
            if (obj.Contains("22163"))
            {
                snmpModel = "1.3.6.1.2.1.25.3.2.1.3.1";
                snmpDescriptionModel = "1.3.6.1.4.1.901.1.2.1.1.1.0";
            }

            // GetPrinterModel writes its result into printerinfo instead of returning it.
            // PrinterModel.value is dereferenced right after, so it must come back non-null.
            api.GetPrinterModel(snmpModel, snmpDescriptionModel, printerinfo, k_start);
            // One retry when the model came back empty, using the same OID pair chosen above.
            // Every model-based branch below depends on this value, and an empty model matches
            // none of the prefix tests.
            if (printerinfo.PrinterModel.value.Length == 0)
            {
                if (obj.Contains("22163"))
                {
                    snmpModel = "1.3.6.1.2.1.25.3.2.1.3.1";
                    snmpDescriptionModel = "1.3.6.1.4.1.901.1.2.1.1.1.0";
                }
                api.GetPrinterModel(snmpModel, snmpDescriptionModel, printerinfo, k_start);
            }
            // Stops before any further device reads when both identity fields are empty. Only the
            // closing trace line runs.
            if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
                return;
            }
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
            // Serial OID with an empty second OID. It is switched to another OID when the
            // upper-cased model equals the tested literal. This is an exact equality test, unlike
            // the prefix tests used for most models further down.
            string snmpSerialNumber = "1.3.6.1.4.1.641.2.1.2.1.6.1";
            string snmpSerialNumber2 = "";
            if (printerinfo.PrinterModel.value.ToUpper() == "C500")
            {
                snmpSerialNumber = "1.3.6.1.4.1.901.1.2.1.1.4.0";
            }
            // Serial getter returns a whole field object that replaces PrinterSerialNumber. The
            // end-of-line comment on the next line explains its single retry on an empty value.
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(snmpSerialNumber, snmpSerialNumber2, k_start);
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(snmpSerialNumber, snmpSerialNumber2, k_start); //Faz a segunda tentativa caso tenha ocorrido no primeiro reset da impressora
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
            // The MAC address comes from the api using the device IP. The boolean flag is passed
            // through unchanged.
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
            // Printer name OID, swapped for the same exact-model match used for the serial. The
            // three empty strings fill the remaining OID slots of GetPrinterName.
            string snmpPrinterName = "1.3.6.1.2.1.1.5.0";
            if (printerinfo.PrinterModel.value.ToUpper() == "C500")
            {
                snmpPrinterName = "1.3.6.1.4.1.901.1.2.1.2.1.7.0";
            }
            printerinfo.PrinterName = api.GetPrinterName(snmpPrinterName, "", "", "");
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
            // The install date is written straight into printerinfo by GetInstallDate from one
            // fixed OID, the same way the model getter works.
            string snmpInstallDate = "1.3.6.1.4.1.641.6.2.3.1.7.1";
            api.GetInstallDate(snmpInstallDate, printerinfo);
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
            // No OID is configured for the part number. An empty string is passed, so the result
            // depends entirely on how GetPrinterModelNumber treats an empty OID.
            string snmpModelNumber = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(snmpModelNumber);
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
            // Firmware primary and fallback OIDs. For the exact-model match the primary is
            // replaced and the fallback cleared. They go into the first and third slots of
            // GetFirmwareVersion, with empty strings in the second and fourth.
            string snmpFirmware = "1.3.6.1.4.1.641.2.1.2.1.4.1";
            string snmpFirmware2 = "1.3.6.1.4.1.641.1.1.1.0";
            if (printerinfo.PrinterModel.value.ToUpper() == "C500")
            {
                snmpFirmware = "1.3.6.1.4.1.901.1.2.1.1.5.0";
                snmpFirmware2 = "";
            }
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(snmpFirmware, "", snmpFirmware2, "");
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
            string snmpLocation = "1.3.6.1.2.1.1.6.0";
            // Location comes from one fixed OID; its second slot is left empty.
            printerinfo.PrinterLocation = api.GetPrinterLocation(snmpLocation, "");
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");


            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");

            // The contact is only read while it is still empty, so a value already present in
            // printerinfo when Parse starts is kept as is.
            if (String.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                string snmpContact = "1.3.6.1.2.1.1.4.0";
                string snmpContact2 = "";
                printerinfo.PrinterContact = api.GetPrinterContact(snmpContact, snmpContact2);
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
            // NetworkSupport is fixed to Yes with a static origin. DefineDeviceParameters may then
            // fill device-type and capability fields from model lists, and the steps below query
            // SNMP only for the fields it leaves empty.
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
            DefineDeviceParameters(api, printerinfo);
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");

            if (String.IsNullOrEmpty(printerinfo.LaserSupport.value)) //sÃ³ chama o mib caso nÃ£o tenha sido definido acima
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
                // The first-row technology OID and two consumable-description OIDs are handed,
                // together with printerinfo, to GetLaserSupport. Its result replaces LaserSupport
                // entirely.
                string snmpPrinterTechnology = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                string snmpPrinterConsumableDescription = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                string snmpPrinterConsumableDescription2 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                printerinfo.LaserSupport = api.GetLaserSupport(snmpPrinterTechnology, snmpPrinterConsumableDescription, snmpPrinterConsumableDescription2, printerinfo);
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");
            }
            else
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser (static)"}] - [{printerinfo.LaserSupport.value}]");
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");
            // Duplex is fixed to No for the exact-model match. Every other model asks the api,
            // which takes no OID for this question.
            if (printerinfo.PrinterModel.value.ToUpper() == "C500")
            {
                printerinfo.DuplexSupport.value = "No";
                printerinfo.DuplexSupport.origin = Origin.SetStaticOrigin();
            }
            else
                printerinfo.DuplexSupport = api.GetDuplexSupport();

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");


            // Colour detection runs only for tasks that read meters or supplies. For Alert or
            // Parts, ColorSupport stays as DefineDeviceParameters left it, and any later
            // colour-dependent step sees that value.
            if (atask == Task.Meters || atask == Task.Supply || atask == Task.Full)
            {
                // Skipped when colour support was already filled from the model lists; the Color
                // (static) trace reports that case instead.
                if (String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}]");
                    string snmpPrinterColor = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                    string snmpPrinterConsumableDescription3 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                    // GetColorSupport decides from a colourant OID and a second consumable
                    // description, with printerinfo passed for context.
                    printerinfo.ColorSupport = api.GetColorSupport(snmpPrinterColor, snmpPrinterConsumableDescription3, printerinfo);
                    // A Yes is double-checked. The OID below is read as a hex string and converted
                    // to text. If that text contains the mono marker (both sides upper-cased),
                    // colour support is reversed to No, with that OID as origin. An empty result
                    // keeps Yes.
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        string colorModelMono = "1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1";
                        string colorModelMonoDescription = api.GetOidHexString(colorModelMono);
                        colorModelMonoDescription = Functions.Functions.TryToConvertHexToString(colorModelMonoDescription);
                        if (!String.IsNullOrEmpty(colorModelMonoDescription))
                        {
                            if (colorModelMonoDescription.ToUpper().Contains("LexmarkPrinterMono".ToUpper()))
                            {
                                printerinfo.ColorSupport.value = "No";
                                printerinfo.ColorSupport.origin = Origin.SetSnmpOrigin(new string[] { colorModelMono });
                            }
                        }
                    }
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}] - [{printerinfo.ColorSupport.value}]");
                }
                else
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color (static)"}] - [{printerinfo.ColorSupport.value}]");
                }
            }


            if (atask == Task.Alert || atask == Task.Full)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
                string snmpAlert = "1.3.6.1.2.1.43.18.1.1.8.1";
                string snmpFrontPanel = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                printerinfo.Alert = api.GetPrinterAlert(snmpAlert, null); //mib 1.3.6.1.2.1.43.18.1.1.8.1 traz algo como Periodic Maintenance Recommended, printer_alert_desc
                printerinfo.FrontPanel = api.GetPrinterFrontPanel(snmpFrontPanel, null); //mib 1.3.6.1.2.1.43.16.5.1.2.1.1 traz algo como Service intervall, mensagem no visor
                // The alert parser receives the api twice, at construction and again in
                // BuildJsonAlertString. The JSON text it returns is stored unchanged in
                // JsonAlerts, next to the single Alert and FrontPanel values read above.
                PrintMibAlertParser prserAlert = new PrintMibAlertParser(api);
                string jsonAlert = prserAlert.BuildJsonAlertString(api);
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{jsonAlert}]");
                printerinfo.JsonAlerts = jsonAlert;
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
            }

            if (atask == Task.Supply || atask == Task.Full)
            {
                // Reset so supply reading starts from a clean status. GetSupplyLevelLexmark also
                // resets it at the start of each colour.
                snmpStatus = SnmpStatus.None;
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}]");
                // GetSupply fills the toner fields and jsonSupplyRoot. It runs after colour
                // detection because it only reads cyan, magenta and yellow when ColorSupport is
                // Yes.
                GetSupply(api, printerinfo);
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}] - [{printerinfo.Black.value}] - [{printerinfo.Cyan.value}] - [{printerinfo.Magenta.value}] - [{printerinfo.Yellow.value}]");
            }


            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Generic"}]");
            // Selects the meter strategy. When this exact OID is absent, each counter is read from
            // fixed OIDs picked by model. When it is present, the counter table is walked row by
            // row in the else branch further down.
            bool existGroupStatistics = false;
            if (api.ExistExactOid("1.3.6.1.4.1.641.6.4.2.1.1.2.1.1"))
            {
                existGroupStatistics = true;
            }
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Generic"}] - [{(existGroupStatistics)}]");


            // Fixed-OID branch. In each block below, the OID choices are plain ifs in sequence, so
            // a later matching test overrides an earlier one, and the final OIDs are whatever the
            // last matching test set.
            if (!existGroupStatistics)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}]");
                // EngineCount starts with an empty primary and a fallback OID. A model matching no
                // list below reads the empty primary first and then falls back. For the
                // four-prefix group both OIDs are cleared, and the TotalColor block later rebuilds
                // EngineCount as TotalMono plus TotalColor.
                string snmpEngineCount = "";
                string snmpEngineCount2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                {
                    snmpEngineCount = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.2";
                }

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("E260") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("E360") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("E460") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X364") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X466") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X652") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X654") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X656") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X658") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X860") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X862"))
                {
                    snmpEngineCount = "1.3.6.1.4.1.641.2.1.5.2.0";
                }

                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C746", "C748", "C792", "C2132", "C2240", "C4150", "C6152", "C6160", "C8160", "C9235", "C925", "C950", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "M114", "M124", "M315", "M325", "M515", "M516", "M525", "M527", "MS31", "MS32", "MS41", "MS42", "MS51", "MS52", "MS61", "MS62", "MS81", "MS82", "MX41", "MX42", "MX43", "MX51", "MX52", "MX53", "MX61", "MX62", "MX63", "MX71", "MX72", "MX81", "MX91", "X548", "X746", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96", "XM11", "XM12", "XM31", "XM32", "XM51", "XM71", "XM73" }))
                {
                    snmpEngineCount = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.3";
                }

                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C532") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("C544") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X736") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X738"))
                {
                    snmpEngineCount = "";
                    snmpEngineCount2 = "";
                }

                // Exact equality again. It is placed last so it overrides any prefix match above.
                if (printerinfo.PrinterModel.value.ToUpper() == "C500")
                {
                    snmpEngineCount = "1.3.6.1.4.1.22163.3.1.1.2.3.7.0";
                }


                // Read with 0 as the default, and a 0 result is retried once. If still 0, the
                // fallback OID is tried twice. The origin is set before the retries and rewritten
                // only when the fallback is used. It therefore names the primary if that produced
                // the value, otherwise the fallback, even when all four reads gave 0.
                printerinfo.EngineCount.value = api.GetOidNumber(snmpEngineCount, 0, out snmpStatus);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { snmpEngineCount });
                if (printerinfo.EngineCount.value == 0)
                    printerinfo.EngineCount.value = api.GetOidNumber(snmpEngineCount, 0, out snmpStatus); //Faz a segunda tentativa caso tenha ocorrido no primeiro reset da impressora
                if (printerinfo.EngineCount.value == 0) //Segundo Oid
                {
                    printerinfo.EngineCount.value = api.GetOidNumber(snmpEngineCount2, 0, out snmpStatus);
                    printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { snmpEngineCount2 });
                    if (printerinfo.EngineCount.value == 0)
                        printerinfo.EngineCount.value = api.GetOidNumber(snmpEngineCount2, 0, out snmpStatus); //Faz a segunda tentativa caso tenha ocorrido no primeiro reset da impressora
                }
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}] - [{printerinfo.EngineCount.value}]");

                // TotalMono is the sum of a primary and a secondary OID. Example: the primary
                // reads 1200 and the secondary 300, giving 1500. An empty secondary is still
                // passed to GetOidNumber and its result added.
                if (atask == Task.Meters || atask == Task.Full)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}]");
                    string snmpTotalMono = "1.3.6.1.4.1.641.2.1.5.2.0";
                    string snmpTotalMono2 = "";

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                    {
                        snmpTotalMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.5";
                    }

                    // Inside the large model list, the secondary OID is refined by sub-group. The
                    // sub-groups are checked in order, so a model matching two of them takes the
                    // later OID, and the last sub-group drops the secondary entirely.
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C746", "C748", "C792", "C2132", "C2240", "C4150", "C6152", "C6160", "C8160", "C9235", "C925", "C950", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "M114", "M124", "M315", "M325", "M515", "M516", "M525", "M527", "MS31", "MS32", "MS41", "MS42", "MS51", "MS52", "MS61", "MS62", "MS81", "MS82", "MX41", "MX42", "MX43", "MX51", "MX52", "MX53", "MX61", "MX62", "MX63", "MX71", "MX72", "MX81", "MX91", "X548", "X746", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96", "XM11", "XM12", "XM31", "XM32", "XM51", "XM71", "XM73" }))
                    {
                        snmpTotalMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.5";
                        snmpTotalMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.18";
                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C746") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C748") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C792") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C9235") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C925") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C950") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C2132") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C2240") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C4150") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C6152") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C6160") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C8160") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS31") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS41") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS51") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS62") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS72") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS82"))
                        {
                            snmpTotalMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.13";
                        }
                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("M114") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("M124") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("M315") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("M515") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("M516") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("M525") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("M527") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX41") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX42") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX43") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX51") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX52") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX53") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX61") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX62") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX63") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX71") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX72") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX81") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX91") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("XM11") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("XM12") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("XM31") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("XM32") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("XM51") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("XM71") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("XM73"))
                        {
                            snmpTotalMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.14";
                        }
                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("M325") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MS31") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MS32") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MS41") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MS42"))
                        {
                            snmpTotalMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";
                        }

                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MS61") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MS62") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MS81") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MS82"))
                        {
                            snmpTotalMono2 = "";
                        }
                    }

                    // Placed after the list checks, so these four prefixes always end with the
                    // single default OID and no secondary.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X652") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X654") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X656") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X658"))
                    {
                        snmpTotalMono = "1.3.6.1.4.1.641.2.1.5.2.0";
                        snmpTotalMono2 = "";
                    }

                    // When the sum is 0, both reads are repeated together. The origin lists both
                    // OIDs even when one of them is empty.
                    printerinfo.TotalMono.value = api.GetOidNumber(snmpTotalMono, 0, out snmpStatus);
                    printerinfo.TotalMono.value += api.GetOidNumber(snmpTotalMono2, 0, out snmpStatus);
                    printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { snmpTotalMono, snmpTotalMono2 });
                    if (printerinfo.TotalMono.value == 0)
                    {
                        printerinfo.TotalMono.value = api.GetOidNumber(snmpTotalMono, 0, out snmpStatus);
                        printerinfo.TotalMono.value += api.GetOidNumber(snmpTotalMono2, 0, out snmpStatus);
                    }

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}] - [{printerinfo.TotalMono.value}]");
                }


                if (atask == Task.Meters || atask == Task.Full)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}]");
                    // Default colour counter OID. One prefix and then the model list each switch
                    // it, and the list is applied last.
                    string snmpTotalColor = "1.3.6.1.4.1.641.2.1.5.3.0";
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                    {
                        snmpTotalColor = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.6";
                    }
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C746", "C748", "C792", "C2132", "C2240", "C4150", "C6160", "C9235", "C925", "C950", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "X548", "X746", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        snmpTotalColor = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.6";
                    }
                    // Colour counters are read only when ColorSupport is Yes. Otherwise TotalColor
                    // keeps its prior value and none of the derivations in this block run.
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.TotalColor.value = api.GetOidNumber(snmpTotalColor, 0, out snmpStatus);
                        printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { snmpTotalColor });
                        if (printerinfo.TotalColor.value == 0) //Segundo Oid
                        {
                            printerinfo.TotalColor.value = api.GetOidNumber(snmpTotalColor, 0, out snmpStatus);
                        }
                        // When no mono count was read, it is derived from EngineCount. Example:
                        // EngineCount 10000 and TotalColor 4000 give TotalMono 6000. If TotalColor
                        // equals EngineCount, say both 5000, the whole count moves to mono and
                        // TotalColor is zeroed. The next check then sets TotalColor to 5000 - 5000
                        // = 0 with a calculated origin.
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
                                printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                            }
                        }
                        // A missing colour count is derived the other way. Example: EngineCount
                        // 10000, TotalMono 7000 and TotalColor 0 give TotalColor 3000, with an
                        // origin naming the subtraction.
                        if (printerinfo.TotalColor.value == 0)
                        {
                            printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                            printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                        }
                    }

                    // For this group EngineCount had no OIDs to read, so it is rebuilt from the
                    // two totals. Example: TotalMono 7000 and TotalColor 3000 give 10000. It runs
                    // regardless of colour support, using whatever TotalColor holds.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C532") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C544") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X736") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X738"))
                    {
                        printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
                        printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
                    }

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}] - [{printerinfo.TotalColor.value}]");
                }



                if (atask == Task.Meters || atask == Task.Full)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintMono"}]");
                    // TotalPrintMono defaults to one OID with no secondary. Overrides follow in
                    // order: the colour list, then several mono prefix groups, and finally a group
                    // whose OIDs are both cleared. For most of that last group, TotalPrintMono is
                    // recomputed later from other counters.
                    string snmpTotalPrintMono = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                    string snmpTotalPrintMono2 = "";

                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C746", "C748", "C2132", "C2240", "C4150", "C6160", "C792", "C9235", "C925", "C950", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "X548", "X746", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        snmpTotalPrintMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";
                        snmpTotalPrintMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.19";
                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C746") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C748") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C792") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C6160") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C9235") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C925") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C950") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C4150") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C2132") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("C2240") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS31") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS41") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS51") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS62") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS72") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("CS82"))
                        {
                            snmpTotalPrintMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.12";
                        }
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("E260") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("E360") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("E460"))
                    {
                        snmpTotalPrintMono = "1.3.6.1.4.1.641.2.1.5.2.0";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MS31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS32"))
                    {
                        snmpTotalPrintMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
                        snmpTotalPrintMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MS51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS52") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS61") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS62") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS81") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS82") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                    {
                        snmpTotalPrintMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("M114") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M124") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M315") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M325") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M515") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M516") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M525") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M527") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX42") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX43") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX52") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX53") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX61") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX62") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX63") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX72") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX81") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX91") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM11") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM12") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM32") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM73"))
                    {
                        snmpTotalPrintMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
                        snmpTotalPrintMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.15";
                        // Nested override: two prefixes from the surrounding list use a different
                        // secondary OID.
                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("M325") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("MX42"))
                        {
                            snmpTotalPrintMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11";
                        }
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C522") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C532") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C544") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X364") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X466") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X652") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X654") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X656") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X658") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X736") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X738") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X860") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X862") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X864"))
                    {
                        snmpTotalPrintMono = "";
                        snmpTotalPrintMono2 = "";
                    }

                    // Same sum-and-retry scheme as TotalMono, but using the overload without a
                    // default value or status output, so snmpStatus is not touched.
                    printerinfo.TotalPrintMono.value = api.GetOidNumber(snmpTotalPrintMono);
                    printerinfo.TotalPrintMono.value += api.GetOidNumber(snmpTotalPrintMono2);
                    printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(new string[] { snmpTotalPrintMono, snmpTotalPrintMono2 });
                    if (printerinfo.TotalPrintMono.value == 0)
                    {
                        printerinfo.TotalPrintMono.value = api.GetOidNumber(snmpTotalPrintMono);
                        printerinfo.TotalPrintMono.value += api.GetOidNumber(snmpTotalPrintMono2);
                    }

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintMono"}] - [{printerinfo.TotalPrintMono.value}]");

                }

                if (atask == Task.Meters || atask == Task.Full)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintColor"}]");
                    string snmpTotalPrintColor = "1.3.6.1.2.1.43.10.2.1.4.1.2";
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                    {
                        snmpTotalPrintColor = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";
                    }
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C792", "C746", "C748", "C2132", "C2240", "C4150", "C6160", "C9235", "C925", "C950", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "X548", "X746", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        snmpTotalPrintColor = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11";
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C522"))
                    {
                        snmpTotalPrintColor = "1.3.6.1.4.1.641.2.1.5.3.0";
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C532") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C544") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X736") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X738"))
                    {
                        snmpTotalPrintColor = "";
                    }

                    // Zeroed first, so a device without colour support reports 0 here rather than
                    // an older value.
                    printerinfo.TotalPrintColor.value = 0;
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.TotalPrintColor.value = api.GetOidNumber(snmpTotalPrintColor);
                        printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new string[] { snmpTotalPrintColor });
                        if (printerinfo.TotalPrintColor.value == 0)
                            printerinfo.TotalPrintColor.value = api.GetOidNumber(snmpTotalPrintColor);
                    }

                    // For this prefix, TotalPrintMono is replaced by EngineCount minus
                    // TotalPrintColor, but only when the difference is positive. Example: 8000 -
                    // 3000 gives 5000. With EngineCount 0, the value read above is kept.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C522"))
                    {
                        if ((printerinfo.EngineCount.value - printerinfo.TotalPrintColor.value) > 0)
                        {
                            printerinfo.TotalPrintMono.value = printerinfo.EngineCount.value - printerinfo.TotalPrintColor.value;
                            printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("EngineCount-TotalPrintColor");
                        }
                    }

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintColor"}] - [{printerinfo.TotalPrintColor.value}]");
                }

                if (atask == Task.Meters || atask == Task.Full)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyMono"}]");
                    // Copy counters follow the same pattern: a default primary, prefix overrides
                    // in order, a two-OID sum, and one retry of both when the sum is 0. One prefix
                    // clears both OIDs.
                    string snmpTotalCopyMono = "1.3.6.1.4.1.641.2.1.5.7.0";
                    string snmpTotalCopyMono2 = "";
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                    {
                        snmpTotalCopyMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.12";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C792"))
                    {
                        snmpTotalCopyMono = "";
                        snmpTotalCopyMono2 = "";
                    }
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "X746", "X748", "X548", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        snmpTotalCopyMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.13";
                        snmpTotalCopyMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.20";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX42") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX43") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX52") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX53") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX61") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX62") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX63") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX72") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX81") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX91") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM11") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM12") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM32") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM73"))
                    {
                        snmpTotalCopyMono = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11";
                        snmpTotalCopyMono2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.16";
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X652") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X654") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X656") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X658"))
                    {
                        snmpTotalCopyMono = "1.3.6.1.4.1.641.2.1.5.7.0";
                        snmpTotalCopyMono2 = "";
                    }

                    printerinfo.TotalCopyMono.value = api.GetOidNumber(snmpTotalCopyMono);
                    printerinfo.TotalCopyMono.value += api.GetOidNumber(snmpTotalCopyMono2);
                    printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new string[] { snmpTotalCopyMono, snmpTotalCopyMono2 });
                    if (printerinfo.TotalCopyMono.value == 0)
                    {
                        printerinfo.TotalCopyMono.value = api.GetOidNumber(snmpTotalCopyMono);
                        printerinfo.TotalCopyMono.value += api.GetOidNumber(snmpTotalCopyMono2);
                    }
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyMono"}] - [{printerinfo.TotalCopyMono.value}]");
                }

                if (atask == Task.Meters || atask == Task.Full)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyColor"}]");
                    string snmpTotalCopyColor = "1.3.6.1.4.1.641.2.1.5.8.0";
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                    {
                        snmpTotalCopyColor = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.13";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C792"))
                    {
                        snmpTotalCopyColor = "";
                    }
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "X548", "X746", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        snmpTotalCopyColor = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.14";
                    }

                    // Colour copies are read only for colour devices. When ColorSupport is not
                    // Yes, the field keeps whatever value it already held.
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        printerinfo.TotalCopyColor.value = api.GetOidNumber(snmpTotalCopyColor);
                        printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new string[] { snmpTotalCopyColor });
                        if (printerinfo.TotalCopyColor.value == 0)
                            printerinfo.TotalCopyColor.value = api.GetOidNumber(snmpTotalCopyColor);
                    }


                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyColor"}] - [{printerinfo.TotalCopyColor.value}]");
                }

                if (atask == Task.Meters || atask == Task.Full)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Fax"}]");
                    string snmpTotalFax = "";
                    string snmpTotalFax2 = "";
                    // Fax is reset to 0 before the OID choice. Only one prefix sets a second fax
                    // OID; every other group sets just the primary.
                    printerinfo.TotalFax.value = 0;
                    printerinfo.TotalFax.origin = Origin.SetStaticOrigin(); //Força origin a static
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
                    {
                        snmpTotalFax = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.15";
                        snmpTotalFax2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.16";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C792"))
                    {
                        snmpTotalFax = "";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CX31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CX41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CX51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CX52") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CX72") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CX82") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CX86") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CX92") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X746") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X748") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X792") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X925") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X950") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X952") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X954"))
                    {
                        snmpTotalFax = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.15";
                    }
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X652") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X654") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X656") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X658") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X736") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X738") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X860") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X862") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X864"))
                    {
                        snmpTotalFax = "1.3.6.1.4.1.641.2.1.5.9.0";
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MX41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX42") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX43") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX52") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX53") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX61") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX62") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX63") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX72") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX81") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM11") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM12") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM32") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM73"))
                    {
                        snmpTotalFax = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.13";
                    }

                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        snmpTotalFax = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.15";
                    }

                    // Sum of both fax reads, with both OIDs recorded as the origin.
                    printerinfo.TotalFax.value = api.GetOidNumber(snmpTotalFax);
                    printerinfo.TotalFax.value += api.GetOidNumber(snmpTotalFax2);
                    printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(new string[] { snmpTotalFax, snmpTotalFax2 });
                    // For this group, the print counters are derived by subtraction. Example:
                    // TotalMono 20000, TotalCopyMono 5000 and TotalFax 1000 give TotalPrintMono
                    // 14000. TotalColor 6000 and TotalCopyColor 2000 give TotalPrintColor 4000.
                    // This relies on the TotalMono, TotalColor and copy blocks having run earlier
                    // in the same task.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C532") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C544") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X736") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("X738"))
                    {
                        printerinfo.TotalPrintMono.value = (printerinfo.TotalMono.value) - (printerinfo.TotalCopyMono.value) - (printerinfo.TotalFax.value);
                        printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono-TotalCopyMono-TotalFax");

                        printerinfo.TotalPrintColor.value = (printerinfo.TotalColor.value) - (printerinfo.TotalCopyColor.value);
                        printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("TotalColor-TotalCopyColor");
                    }
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalFax"}] - [{printerinfo.TotalFax.value}]");
                }
            }
            else
            {
                // Table-walk branch. The three strings are parallel columns of one table. A row's
                // value in the first column selects the counter, the second column holds a type
                // compared against 4 or 5, and the number read from the third column is what gets
                // stored or added.
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{"Start"}]");
                string cstatsPagecount = "1.3.6.1.4.1.641.6.4.2.1.1.2.1";
                string cstatsPagecountType = "1.3.6.1.4.1.641.6.4.2.1.1.3.1";
                string cstatsPagecountSubtype = "1.3.6.1.4.1.641.6.4.2.1.1.4.1";
                // Holds the count from the last row whose key is 2 and whose type is 5. After the
                // loop it drives the TotalSimplex and TotalDuplex split.
                int oidValue = 0;
                try
                {
                    // Per-walk accumulators and the OIDs of the rows that fed them. They are used
                    // only after the loop, to derive simplex and duplex counts and their origin
                    // text.
                    int printedSimplex = 0;
                    int printedDuplex = 0;
                    int copiedSimplex = 0;
                    int copiedDuplex = 0;
                    int lexmarkClicsTotal = 0;
                    string oidPrintedSimplex = "";
                    string oidPrintedDuplex = "";
                    string oidCopiedSimplex = "";
                    string oidCopiedDuplex = "";

                    // A dedicated UDP target built from the device IP and the api's port, timeout
                    // and retry settings. It is closed only at the end of the successful path.
                    IpAddress ipAddress = new CSnmp.IpAddress(printerinfo.Ip);
                    UdpTarget target = new UdpTarget((IPAddress)ipAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                    // GETNEXT walk. Each request asks for the OID after the previous answer. It
                    // starts from a clone of the root, so oidRoot stays fixed for the subtree test
                    // below.
                    var oidRoot = new Oid(cstatsPagecount);
                    var oidWalk = (Oid)oidRoot.Clone();
                    Pdu pdu = new Pdu(PduType.GetNext);
                    while (oidWalk != null)
                    {
                        // The first request keeps the id the Pdu was created with. After that, a
                        // non-zero id goes up by one per request, while an id of 0 stays 0.
                        if (pdu.RequestId != 0)
                        {
                            pdu.RequestId += 1;
                        }
                        pdu.VbList.Clear();
                        pdu.VbList.Add(oidWalk);
                        if (withFullTrace)
                            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{oidWalk.ToString()}]");
                        SnmpPacket result = api.Request(target, pdu);

                        // The loop ends on no reply, an error status, a reply holding other than
                        // exactly one variable, or a value of one of the three end-of-data types.
                        if (result == null)
                        {
                            oidWalk = null;
                            break;
                        }

                        if (result.Pdu.ErrorStatus != 0)
                        { // exit if agent indentifies an error
                            oidWalk = null;
                            break;
                        }
                        else if (result.Pdu.VbList.Count != 1)
                        { // stop if we received a reply with more than 1 variable
                            oidWalk = null;
                            break;
                        }

                        if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                            result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                        {
                            oidWalk = null;
                            break;
                        }

                        foreach (Vb vb in result.Pdu.VbList)
                        {
                            if (oidRoot.IsRootOf(vb.Oid))
                            {
                                string iValue = vb.Value.ToString();
                                // Column swap by text replacement, keeping the row suffix.
                                // Example: a reply OID of 1.3.6.1.4.1.641.6.4.2.1.1.2.1.7 gives
                                // 1.3.6.1.4.1.641.6.4.2.1.1.3.1.7 for the type and
                                // 1.3.6.1.4.1.641.6.4.2.1.1.4.1.7 for the count. Each row costs
                                // two extra single reads.
                                string oidPagecountType = vb.Oid.ToString().Replace(cstatsPagecount, cstatsPagecountType);
                                string oidPagecountSubtype = vb.Oid.ToString().Replace(cstatsPagecount, cstatsPagecountSubtype);
                                int iPagecountType = api.GetOidNumber(oidPagecountType);
                                int iPagecountSubtype = api.GetOidNumber(oidPagecountSubtype);

                                // Keys are matched as strings from the value's text. Keys that
                                // assign a field (2 for EngineCount and the three clic keys) keep
                                // the last matching row. All the others add with +=, so they build
                                // on whatever the field held before Parse.
                                switch (iValue)
                                {
                                    // Key 2 serves two types: type 4 sets EngineCount outright,
                                    // and type 5 keeps its count in oidValue for the simplex split
                                    // after the loop.
                                    case "2":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.EngineCount.value = iPagecountSubtype;
                                            printerinfo.EngineCount.origin = Origin.AddSnmpOrigin(printerinfo.EngineCount.origin, oidPagecountSubtype);
                                        }
                                        if (iPagecountType == 5)
                                        {
                                            oidValue = iPagecountSubtype;
                                            oidPrintedDuplex = oidPagecountSubtype;
                                        }
                                        break;

                                    // Two keys feed the same counter, and each matching type-4 row
                                    // adds to TotalMono and appends its count OID to the origin
                                    // list.
                                    case "3":
                                    case "64":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.TotalMono.value += iPagecountSubtype;
                                            printerinfo.TotalMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalMono.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    case "4":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.TotalColor.value += iPagecountSubtype;
                                            printerinfo.TotalColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalColor.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    // Key 16 with type 5 adds to printedSimplex and remembers the
                                    // row's count OID for the origin text. Key 32 below does the
                                    // same for copies.
                                    case "16": //OID simplex
                                        if (iPagecountType == 5)
                                        {
                                            printedSimplex += iPagecountSubtype;
                                            oidPrintedSimplex = oidPagecountSubtype;
                                        }
                                        break;

                                    case "17":
                                    case "65":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.TotalPrintMono.value += iPagecountSubtype;
                                            printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    case "18":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.TotalPrintColor.value += iPagecountSubtype;
                                            printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    case "32": //OID simplex
                                        if (iPagecountType == 5)
                                        {
                                            copiedSimplex += iPagecountSubtype;
                                            oidCopiedSimplex = oidPagecountSubtype;
                                        }
                                        break;

                                    case "33":
                                    case "66":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.TotalCopyMono.value += iPagecountSubtype;
                                            printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    case "34":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.TotalCopyColor.value += iPagecountSubtype;
                                            printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    // Three keys add into TotalFax; only type-4 rows count, like
                                    // the other accumulating keys.
                                    case "49":
                                    case "50":
                                    case "67":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.TotalFax.value += iPagecountSubtype;
                                            printerinfo.TotalFax.origin = Origin.AddSnmpOrigin(printerinfo.TotalFax.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    // The three coverage keys add into their own fields. The
                                    // coverage block near the end of Parse reads fixed OIDs only
                                    // when all three are still 0 or less.
                                    case "90":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.LexmarkHighlight.value += iPagecountSubtype;
                                            printerinfo.LexmarkHighlight.origin = Origin.AddSnmpOrigin(printerinfo.LexmarkHighlight.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    case "91":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.LexmarkBusiness.value += iPagecountSubtype;
                                            printerinfo.LexmarkBusiness.origin = Origin.AddSnmpOrigin(printerinfo.LexmarkBusiness.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    case "92":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.LexmarkGraphics.value += iPagecountSubtype;
                                            printerinfo.LexmarkGraphics.origin = Origin.AddSnmpOrigin(printerinfo.LexmarkGraphics.origin, oidPagecountSubtype);
                                        }
                                        break;

                                    // Clic counts are assigned, not added, so the last matching
                                    // row wins. lexmarkClicsTotal only signals that one was seen;
                                    // the stored total is rebuilt from the two fields after the
                                    // walk.
                                    case "130":
                                        if (iPagecountType == 4)
                                        {
                                            lexmarkClicsTotal += iPagecountSubtype;
                                            printerinfo.LexmarkClicsMono.value = iPagecountSubtype;
                                            printerinfo.LexmarkClicsMono.origin = Origin.SetSnmpOrigin(new string[] { oidPagecountSubtype });
                                        }
                                        break;

                                    case "131":
                                        if (iPagecountType == 4)
                                        {
                                            lexmarkClicsTotal += iPagecountSubtype;
                                            printerinfo.LexmarkClicsColor.value = iPagecountSubtype;
                                            printerinfo.LexmarkClicsColor.origin = Origin.SetSnmpOrigin(new string[] { oidPagecountSubtype });
                                        }
                                        break;

                                    // Scan clics are assigned but do not count toward
                                    // lexmarkClicsTotal.
                                    case "132":
                                        if (iPagecountType == 4)
                                        {
                                            printerinfo.LexmarkClicsScan.value = iPagecountSubtype;
                                            printerinfo.LexmarkClicsScan.origin = Origin.SetSnmpOrigin(new string[] { oidPagecountSubtype });
                                        }
                                        break;

                                }
                                // The next request continues from this row. A reply outside the
                                // root subtree sets oidWalk to null, which ends the while loop
                                // after this pass.
                                oidWalk = vb.Oid;
                            }
                            else
                            {
                                oidWalk = null;
                            }
                        }
                    }
                    // Simplex and duplex come from EngineCount E and the stored count d:
                    // TotalSimplex = 2d - E and TotalDuplex = 2(E - d), so the two always add up
                    // to E. Example: E 10000 and d 7000 give 4000 and 6000.
                    if (oidValue > 0)
                    {
                        printerinfo.TotalSimplex.value = oidValue - (printerinfo.EngineCount.value - oidValue);
                        printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin($"(OID({oidPrintedDuplex}) *2)-EngineCount");
                        printerinfo.TotalDuplex.value = (printerinfo.EngineCount.value - oidValue) * 2;
                        printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin($"(EngineCount-OID({oidPrintedDuplex}))*2");
                    }

                    // Same split for prints, against TotalPrint, which is first built from the two
                    // print totals if it is still 0. Example: TotalPrint 6000 and printedSimplex
                    // 5000 give SimplexPrint 4000 and DuplexPrint 2000.
                    if (printedSimplex > 0)
                    {
                        if (printerinfo.TotalPrint.value == 0)
                        {
                            printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                            printerinfo.TotalPrint.origin = Origin.SetCalcOrigin($"TotalPrintMono+TotalPrintColor");
                        }
                        printerinfo.SimplexPrint.value = printedSimplex - (printerinfo.TotalPrint.value - printedSimplex);
                        printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin($"(OID({oidPrintedSimplex}) *2)-TotalPrint");
                        printerinfo.DuplexPrint.value = (printerinfo.TotalPrint.value - printedSimplex) * 2;
                        printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin($"(TotalPrint-OID({oidPrintedSimplex}))*2");
                    }
                    // Copies use the same arithmetic with copiedSimplex and TotalCopy. Example:
                    // TotalCopy 3000 and copiedSimplex 2500 give SimplexCopy 2000 and DuplexCopy
                    // 1000.
                    if (copiedSimplex > 0)
                    {
                        if (printerinfo.TotalCopy.value == 0)
                        {
                            printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                            printerinfo.TotalCopy.origin = Origin.SetCalcOrigin($"TotalCopyMono+TotalCopyColor");
                        }
                        printerinfo.SimplexCopy.value = copiedSimplex - (printerinfo.TotalCopy.value - copiedSimplex);
                        printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin($"(2*OID({oidCopiedSimplex}))-TotalCopy");
                        printerinfo.DuplexCopy.value = (printerinfo.TotalCopy.value - copiedSimplex) * 2;
                        printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin($"(TotalCopy-OID({oidCopiedSimplex}))*2");
                    }

                    // LexmarkClicsTotal is written only when at least one clic row with a positive
                    // count was seen, and it is set to the sum of the two stored fields.
                    if (lexmarkClicsTotal > 0)
                    {
                        printerinfo.LexmarkClicsTotal.value = printerinfo.LexmarkClicsMono.value + printerinfo.LexmarkClicsColor.value;
                        printerinfo.LexmarkClicsTotal.origin = Origin.SetCalcOrigin($"LexmarkClicsMono+LexmarkClicsColor");
                    }

                    // Any exception skips the rest of the try block, including this Close. Values
                    // already added stay in printerinfo, and the error message is logged only
                    // under full tracing.
                    target.Close();
                }
                catch (Exception erro)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{erro.Message}]");
                }
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meters loop"}] - [{"End"}]");
            }

            if (atask == Task.Meters || atask == Task.Full)
            {
                // Scan totals come from GetTotalScan for meter tasks, whichever meter strategy ran
                // above.
                GetTotalScan(api, printerinfo);
            }


            if (atask == Task.Meters || atask == Task.Full)
            {
                // Page-by-size 1. For the listed models, three OIDs are chosen by sub-group, with
                // later matches overriding. TotalPrint and TotalCopy are then set from other
                // counters, and simplex/duplex splits are computed only where earlier steps left
                // them unset.
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C792", "C2240", "C6160", "C9235", "C925", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "M114", "M124", "M315", "M325", "M515", "M516", "M525", "M527", "MS31", "MS32", "MS41", "MS42", "MS51", "MS52", "MS61", "MS62", "MS81", "MS82", "MX41", "MX42", "MX43", "MX51", "MX52", "MX53", "MX61", "MX62", "MX63", "MX71", "MX72", "MX81", "MX91", "X748", "X792", "X925", "X950", "X952", "X954", "XM11", "XM12", "XM31", "XM32", "XM51", "XM71", "XM73", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Page by size 1"}] - [{"Start"}]");
                    string snmpSimplex = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.4";
                    string snmpCopy = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.8";
                    string snmpDuplexCopy = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";

                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        snmpCopy = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
                        snmpDuplexCopy = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.12";
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("M114") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M124") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M315") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M325") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M515") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M516") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M525") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M527") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS32") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS42") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS81") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS82"))
                    {
                        snmpDuplexCopy = "";
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C792") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C925") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C2240") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C6160") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("C9235") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CS31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CS41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CS51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CS62") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CS72") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("CS82"))
                    {
                        snmpSimplex = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.4";
                        snmpCopy = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
                        snmpDuplexCopy = "";
                    }


                    // LargeSupport defaults to No, with a static origin, only when nothing filled
                    // it earlier.
                    if (String.IsNullOrEmpty(printerinfo.LargeSupport.value))
                    {
                        printerinfo.LargeSupport.value = "No";
                        printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                    }

                    // TotalPrint is overwritten here unconditionally, not only when 0. The three
                    // model groups assign it in turn, and the last matching group decides the
                    // value.
                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MS31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS32") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS42") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS52") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS61") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS62") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS81") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MS82"))
                    {
                        printerinfo.TotalPrint.value = printerinfo.EngineCount.value;
                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("EngineCount");
                    }

                    if (printerinfo.PrinterModel.value.ToUpper().StartsWith("M114") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M124") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M315") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M325") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M515") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M516") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M525") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("M527") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX41") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX42") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX43") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX52") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX53") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX61") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX62") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX63") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX72") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX81") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("MX91") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM11") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM12") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM31") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM32") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM51") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM71") ||
                        printerinfo.PrinterModel.value.ToUpper().StartsWith("XM73"))
                    {
                        printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value;
                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                    }

                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "C792", "C925", "C2240", "C6160", "C9235", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                    {
                        printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                    }

                    int iOid = 0;
                    // Runs only when both values are still 0 or less, so values from the table
                    // walk are kept. It uses the same formula as the walk. Example: EngineCount
                    // 9000 and a read of 6000 give TotalSimplex 3000 and TotalDuplex 6000.
                    if (printerinfo.TotalSimplex.value <= 0 && printerinfo.TotalDuplex.value <= 0)
                    {
                        iOid = api.GetOidNumber(snmpSimplex);
                        if (iOid > 0)
                        {
                            printerinfo.TotalSimplex.value = iOid - (printerinfo.EngineCount.value - iOid);
                            printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin($"(OID({snmpSimplex}) *2)-EngineCount");
                            printerinfo.TotalDuplex.value = (printerinfo.EngineCount.value - iOid) * 2;
                            printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin($"(EngineCount-OID({snmpSimplex}))*2");
                        }
                    }
                    // The print split reads snmpCopy and works against TotalPrint, building
                    // TotalPrint from its mono and colour parts first if it is still 0.
                    if (printerinfo.SimplexPrint.value <= 0 && printerinfo.DuplexPrint.value <= 0)
                    {
                        iOid = 0;
                        iOid = api.GetOidNumber(snmpCopy);
                        if (iOid > 0)
                        {
                            if (printerinfo.TotalPrint.value == 0)
                            {
                                printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                            }
                            printerinfo.SimplexPrint.value = iOid - (printerinfo.TotalPrint.value - iOid);
                            printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin($"(OID({snmpCopy}) *2)-TotalPrint");
                            printerinfo.DuplexPrint.value = (printerinfo.TotalPrint.value - iOid) * 2;
                            printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin($"(TotalPrint-OID({snmpCopy}))*2");
                        }
                    }


                    // Copy split only for models in this list that have no split yet. TotalCopy is
                    // used as already set. Example: TotalCopy 3000 and a read of 2000 give
                    // SimplexCopy 1000 and DuplexCopy 2000.
                    if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "MX41", "MX42", "MX43", "MX51", "MX52", "MX53", "MX61", "MX62", "MX63", "MX71", "MX72", "MX81", "MX91", "X748", "X792", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96", "XM11", "XM12", "XM31", "XM32", "XM51", "XM71", "XM73" })
                    && printerinfo.SimplexCopy.value <= 0 && printerinfo.DuplexCopy.value <= 0)
                    {
                        iOid = 0;
                        iOid = api.GetOidNumber(snmpDuplexCopy);
                        if (iOid > 0)
                        {
                            printerinfo.SimplexCopy.value = iOid - (printerinfo.TotalCopy.value - iOid);
                            printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin($"(2*OID({snmpDuplexCopy}))-TotalCopy");
                            printerinfo.DuplexCopy.value = (printerinfo.TotalCopy.value - iOid) * 2;
                            printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin($"(TotalCopy-OID({snmpDuplexCopy}))*2");
                        }
                    }

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Page by size 1"}] - [{"End"}]");

                }


                // Two more prefixes get the simplex split from one fixed OID, under the same
                // not-yet-set rule and formula.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C4140") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("C4150"))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex 1"}] - [{"Start"}]");
                    string snmpSimplex = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.4";

                    int iOid = 0;
                    if (printerinfo.TotalSimplex.value <= 0 && printerinfo.TotalDuplex.value <= 0)
                    {
                        iOid = api.GetOidNumber(snmpSimplex);
                        if (iOid > 0)
                        {
                            printerinfo.TotalSimplex.value = iOid - (printerinfo.EngineCount.value - iOid);
                            printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin($"(2*OID({snmpSimplex}))-EngineCount");
                            printerinfo.TotalDuplex.value = (printerinfo.EngineCount.value - iOid) * 2;
                            printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin($"(EngineCount-OID({snmpSimplex}))*2");
                        }
                    }
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex 1"}] - [{"End"}]");
                }

                // This prefix always ends with LargeSupport No, and with TotalPrint and TotalCopy
                // rebuilt as mono-plus-colour sums. Because it runs after page-by-size 1, it
                // overrides whatever that block set.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("XC213"))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"XC213"}] - [{"Start"}]");

                    printerinfo.LargeSupport.value = "No";
                    printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();

                    printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                    printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"XC213"}] - [{"End"}]");
                }

                // Page-by-size 2 walks a paper-code column and, for each row, adds two sibling
                // columns into normal or large buckets. The first sibling feeds the mono fields;
                // the second feeds the colour fields, and only for colour devices. Example: a row
                // with code 64 and reads of 120 and 30 on a colour device gives LargeMono +120 and
                // LargeColor +30. Code 1 would go to NormalMono and NormalColor instead.
                if (ModelMatcher.ModelStartsWith(printerinfo, new String[] { "C925", "C950", "C6160", "C9235", "CX92", "MX91", "X925", "X950", "X952", "X954", "XC92", "XC96", "XM9145" }))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Page by size 2"}] - [{"Start"}]");

                    string snmpPagePaper = "1.3.6.1.4.1.641.6.4.2.2.1.2.1";
                    string snmpPageNormal = "1.3.6.1.4.1.641.6.4.2.2.1.6.1";
                    string snmpPageLarge = "1.3.6.1.4.1.641.6.4.2.2.1.7.1";
                    // One prefix reads the two sibling columns from different column numbers.
                    if (ModelMatcher.ModelStartsWith(printerinfo, "XC96"))
                    {
                        snmpPageNormal = "1.3.6.1.4.1.641.6.4.2.2.1.4.1";
                        snmpPageLarge = "1.3.6.1.4.1.641.6.4.2.2.1.5.1";
                    }


                    // Adiciona o tamanho de pÃ¡gina nos contadores Normais e Largos


                    try
                    {
                        IpAddress ipAddress = new CSnmp.IpAddress(printerinfo.Ip);
                        UdpTarget target = new UdpTarget((IPAddress)ipAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                        var oidRoot = new Oid(snmpPagePaper);
                        var oidWalk = (Oid)oidRoot.Clone();
                        Pdu pdu = new Pdu(PduType.GetNext);
                        while (oidWalk != null)
                        {
                            if (pdu.RequestId != 0)
                            {
                                pdu.RequestId += 1;
                            }
                            pdu.VbList.Clear();
                            pdu.VbList.Add(oidWalk);
                            SnmpPacket result = api.Request(target, pdu);

                            if (result == null)
                            {
                                oidWalk = null;
                                break;
                            }

                            if (result.Pdu.ErrorStatus != 0)
                            { // exit if agent indentifies an error
                                oidWalk = null;
                                break;
                            }
                            else if (result.Pdu.VbList.Count != 1)
                            { // stop if we received a reply with more than 1 variable
                                oidWalk = null;
                                break;
                            }

                            if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                            {
                                oidWalk = null;
                                break;
                            }
                            foreach (Vb vb in result.Pdu.VbList)
                            {
                                if (oidRoot.IsRootOf(vb.Oid))
                                {

                                    // A row whose value is not an integer gets -1 and is skipped,
                                    // but the walk still advances past it.
                                    string sCodigoPagina = vb.Value.ToString();

                                    int iCodigo = -1;
                                    try
                                    {
                                        iCodigo = int.Parse(sCodigoPagina);
                                    }
                                    catch
                                    {
                                        iCodigo = -1;
                                    }

                                    if (iCodigo > -1)
                                    {

                                        string oidPaginasNormal = vb.Oid.ToString().Replace(snmpPagePaper, snmpPageNormal);
                                        string oidPaginasLarge = vb.Oid.ToString().Replace(snmpPagePaper, snmpPageLarge);
                                        int iPaginasNormal = api.GetOidNumber(oidPaginasNormal);
                                        int iPaginasLarge = api.GetOidNumber(oidPaginasLarge);
                                        // Negative reads are treated as 0, so error values cannot
                                        // lower the accumulated totals.
                                        if (iPaginasNormal < 0)
                                        {
                                            iPaginasNormal = 0;
                                        }
                                        if (iPaginasLarge < 0)
                                        {
                                            iPaginasLarge = 0;
                                        }
                                        // Codes listed here go to the Large fields and every other
                                        // code goes to the Normal fields. The same list is
                                        // repeated in the CX92 walk below, so the two must be
                                        // changed together.
                                        switch (iCodigo)
                                        {
                                            case 14:
                                            case 64:
                                            case 65:
                                            case 66:
                                            case 67:
                                            case 72:
                                            case 73:
                                            case 74:
                                            case 75:
                                            case 80:
                                            case 81:
                                            case 82:
                                            case 83:
                                            case 96:
                                            case 97:
                                            case 98:
                                            case 99:
                                            case 104:
                                            case 105:
                                            case 106:
                                            case 107:
                                            case 112:
                                            case 113:
                                            case 114:
                                            case 115:
                                            case 136:
                                            case 137:
                                            case 138:
                                            case 139:
                                                printerinfo.LargeMono.value += iPaginasNormal;
                                                printerinfo.LargeMono.origin = Origin.AddSnmpOrigin(printerinfo.LargeMono.origin, oidPaginasNormal);
                                                if (printerinfo.ColorSupport.value == "Yes")
                                                {
                                                    printerinfo.LargeColor.value += iPaginasLarge;
                                                    printerinfo.LargeColor.origin = Origin.AddSnmpOrigin(printerinfo.LargeColor.origin, oidPaginasLarge);
                                                }
                                                break;

                                            default:
                                                printerinfo.NormalMono.value += iPaginasNormal;
                                                printerinfo.NormalMono.origin = Origin.AddSnmpOrigin(printerinfo.NormalMono.origin, oidPaginasNormal);
                                                if (printerinfo.ColorSupport.value == "Yes")
                                                {
                                                    printerinfo.NormalColor.value += iPaginasLarge;
                                                    printerinfo.NormalColor.origin = Origin.AddSnmpOrigin(printerinfo.NormalColor.origin, oidPaginasLarge);
                                                }
                                                break;
                                        }
                                    }
                                    oidWalk = vb.Oid;
                                }
                                else
                                {
                                    oidWalk = null;
                                }
                            }
                        }

                        // The totals are set from whatever the walk gathered, even if it stopped
                        // early. Each total is the sum of its mono and colour parts.
                        printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
                        printerinfo.TotalNormal.origin = Origin.SetCalcOrigin($"NormalMono+NormalColor");
                        printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
                        printerinfo.TotalLarge.origin = Origin.SetCalcOrigin($"LargeMono+LargeColor");

                        target.Close();
                    }
                    catch (Exception erro)
                    {
                        if (withFullTrace)
                            TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"Page by size 2"}] - [{erro.Message}]");
                    }
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Page by size 2"}] - [{"End"}]");
                }

                // Runs after page-by-size 2, whose TotalNormal and TotalLarge it needs. It walks
                // the same paper column, splits a per-row count from another table into large and
                // normal by code, and derives simplex and duplex per size. The results are kept
                // only when they agree with TotalSimplex and TotalDuplex.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("CX92"))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"CX92"}] - [{"Start"}]");

                    string snmpPagePaper = "1.3.6.1.4.1.641.6.4.2.2.1.2.1";
                    string snmpPagePrinterType = "1.3.6.1.4.1.641.6.4.2.3.1.5.1";


                    try
                    {
                        int iTotalLarge = 0;
                        int iTotalSimplexNormal = 0;
                        IpAddress ipAddress = new CSnmp.IpAddress(printerinfo.Ip);
                        UdpTarget target = new UdpTarget((IPAddress)ipAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                        var oidRoot = new Oid(snmpPagePaper);
                        var oidWalk = (Oid)oidRoot.Clone();
                        Pdu pdu = new Pdu(PduType.GetNext);
                        while (oidWalk != null)
                        {
                            if (pdu.RequestId != 0)
                            {
                                pdu.RequestId += 1;
                            }
                            pdu.VbList.Clear();
                            pdu.VbList.Add(oidWalk);
                            SnmpPacket result = api.Request(target, pdu);

                            if (result == null)
                            {
                                oidWalk = null;
                                break;
                            }

                            if (result.Pdu.ErrorStatus != 0)
                            { // exit if agent indentifies an error
                                oidWalk = null;
                                break;
                            }
                            else if (result.Pdu.VbList.Count != 1)
                            { // stop if we received a reply with more than 1 variable
                                oidWalk = null;
                                break;
                            }

                            if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) ||
                                result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                            {
                                oidWalk = null;
                                break;
                            }

                            foreach (Vb vb in result.Pdu.VbList)
                            {
                                if (oidRoot.IsRootOf(vb.Oid))
                                {

                                    string sCodigoPagina = vb.Value.ToString();

                                    int iCodigo = -1;
                                    try
                                    {
                                        iCodigo = int.Parse(sCodigoPagina);
                                    }
                                    catch
                                    {
                                        iCodigo = -1;
                                    }

                                    if (iCodigo > -1)
                                    {
                                        // Only the row suffix carries over from the paper column
                                        // to this other table's column.
                                        string oidPagesPrinterType = vb.Oid.ToString().Replace(snmpPagePaper, snmpPagePrinterType);
                                        int iPagesPrinterType = api.GetOidNumber(oidPagesPrinterType);
                                        if (iPagesPrinterType < 0)
                                        {
                                            iPagesPrinterType = 0;
                                        }
                                        // Same code list as page-by-size 2. Here the counts go
                                        // into two local totals instead of printerinfo fields.
                                        switch (iCodigo)
                                        {
                                            case 14:
                                            case 64:
                                            case 65:
                                            case 66:
                                            case 67:
                                            case 72:
                                            case 73:
                                            case 74:
                                            case 75:
                                            case 80:
                                            case 81:
                                            case 82:
                                            case 83:
                                            case 96:
                                            case 97:
                                            case 98:
                                            case 99:
                                            case 104:
                                            case 105:
                                            case 106:
                                            case 107:
                                            case 112:
                                            case 113:
                                            case 114:
                                            case 115:
                                            case 136:
                                            case 137:
                                            case 138:
                                            case 139:
                                                iTotalLarge += iPagesPrinterType;
                                                break;
                                            default:
                                                iTotalSimplexNormal += iPagesPrinterType;
                                                break;
                                        }
                                    }
                                    oidWalk = vb.Oid;
                                }
                                else
                                {
                                    oidWalk = null;
                                }
                            }
                        }

                        // Same 2x - total split, per size. Example: TotalNormal 8000 with a normal
                        // count of 6000 gives SimplexNormal 4000. TotalLarge 2000 with a large
                        // count of 1500 gives SimplexLarge 1000.
                        printerinfo.SimplexNormal.value = iTotalSimplexNormal - (printerinfo.TotalNormal.value - iTotalSimplexNormal);
                        printerinfo.SimplexNormal.origin = Origin.SetCalcOrigin($"2*OID({snmpPagePaper})-TotalNormal");
                        printerinfo.SimplexLarge.value = iTotalLarge - (printerinfo.TotalLarge.value - iTotalLarge);
                        printerinfo.SimplexLarge.origin = Origin.SetCalcOrigin($"2*OID({snmpPagePaper})-TotalLarge");

                        // Consistency checks. The two simplex values must add up to TotalSimplex,
                        // or both are zeroed. Then the duplex values (4000 and 1000 in the
                        // example) must add up to TotalDuplex, or all four are zeroed. Origins
                        // stay as set even when the values are zeroed.
                        if (printerinfo.SimplexNormal.value + printerinfo.SimplexLarge.value != printerinfo.TotalSimplex.value)
                        {
                            printerinfo.SimplexNormal.value = 0;
                            printerinfo.SimplexLarge.value = 0;
                        }
                        else
                        {
                            // Duplex per size is twice the part not counted as simplex, mirroring
                            // the whole-device formula.
                            printerinfo.DuplexNormal.value = (printerinfo.TotalNormal.value - iTotalSimplexNormal) * 2;
                            printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin($"(TotalNormal-SimplexNormal)*2");
                            printerinfo.DuplexLarge.value = (printerinfo.TotalLarge.value - iTotalLarge) * 2;
                            printerinfo.DuplexLarge.origin = Origin.SetCalcOrigin($"(TotalLarge-SimplexLarge)*2");

                            if (printerinfo.DuplexNormal.value + printerinfo.DuplexLarge.value != printerinfo.TotalDuplex.value)
                            {
                                printerinfo.SimplexNormal.value = 0;
                                printerinfo.SimplexLarge.value = 0;
                                printerinfo.DuplexNormal.value = 0;
                                printerinfo.DuplexLarge.value = 0;
                            }
                        }
                        target.Close();
                    }
                    catch (Exception erro)
                    {
                        if (withFullTrace)
                            TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{"CX92"}] - [{erro.Message}]");
                    }
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"CX92"}] - [{"End"}]");
                }
            }

            if (atask == Task.Meters || atask == Task.Full)
            {
                // Device type is queried only for meter tasks, and only when the model lists left
                // it empty.
                if (String.IsNullOrEmpty(printerinfo.DeviceType.value))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}]");
                    string snmpPrinterDeviceType = "1.3.6.1.2.1.25.3.2.1";
                    string snmpPrinterDeviceType2 = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                    printerinfo.DeviceType = api.GetDeviceType(snmpPrinterDeviceType, snmpPrinterDeviceType2, printerinfo);

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}] - [{printerinfo.DeviceType.value}]");
                }
            }


            // Colour support is only ever promoted to Yes here, from non-zero colour toner levels
            // or a positive TotalColor; a Yes is never lowered. The colour counters gated on
            // ColorSupport above have already been evaluated with the earlier value.
            if (atask == Task.Meters || atask == Task.Supply || atask == Task.Full)
            {
                if (atask == Task.Supply || atask == Task.Full)
                {
                    if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)
                    {
                        if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                        {
                            printerinfo.ColorSupport.value = "Yes";
                            printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                        }

                    }
                }
                if (printerinfo.TotalColor.value > 0)
                {
                    if (printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value))
                    {
                        printerinfo.ColorSupport.value = "Yes";
                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                    }
                }
            }




            if (atask == Task.Meters || atask == Task.Full)
            {
                // For these prefixes, TotalPrintMono is always recomputed. Example: TotalMono
                // 20000, TotalCopyMono 4000 and TotalFax 500 give 15500.
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X364") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X466") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X652") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X654") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X656") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X658") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X860") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X862") ||
                    printerinfo.PrinterModel.value.ToUpper().StartsWith("X864"))
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meter by model 1"}] - [{"Start"}]");
                    printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value - (printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value);
                    printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono-TotalCopyMono-TotalFax");
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Meter by model 1"}] - [{"End"}]");
                }
            }

            if (atask == Task.Meters || atask == Task.Full)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Advanced meters"}] - [{"Start"}]");

                // Final fallbacks: TotalPrint and TotalCopy are built from their mono and colour
                // parts only when no earlier step set them.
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

                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Advanced meters"}] - [{"End"}]");
            }

            if (atask == Task.Meters || atask == Task.Full)
            {
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Coverage meters"}] - [{"Start"}]");
                    // Coverage counters are read only for colour devices, only when none of the
                    // three holds a positive value yet, and only if all three exact OIDs exist.
                    // Each read then replaces its field and origin.
                    if (printerinfo.LexmarkGraphics.value <= 0 && printerinfo.LexmarkBusiness.value <= 0 && printerinfo.LexmarkHighlight.value <= 0)
                        if (api.ExistExactOid("1.3.6.1.4.1.641.6.4.2.1.1.4.1.22") && api.ExistExactOid("1.3.6.1.4.1.641.6.4.2.1.1.4.1.23") && api.ExistExactOid("1.3.6.1.4.1.641.6.4.2.1.1.4.1.24"))
                        {
                            string OidLexmarkGraphics = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.22";
                            string OidLexmarkBusiness = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.23";
                            string OidLexmarkHighlight = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.24";

                            printerinfo.LexmarkGraphics.value = api.GetOidNumber(OidLexmarkGraphics);
                            printerinfo.LexmarkGraphics.origin = Origin.SetSnmpOrigin(new string[] { OidLexmarkGraphics });

                            printerinfo.LexmarkBusiness.value = api.GetOidNumber(OidLexmarkBusiness);
                            printerinfo.LexmarkBusiness.origin = Origin.SetSnmpOrigin(new string[] { OidLexmarkBusiness });

                            printerinfo.LexmarkHighlight.value = api.GetOidNumber(OidLexmarkHighlight);
                            printerinfo.LexmarkHighlight.origin = Origin.SetSnmpOrigin(new string[] { OidLexmarkHighlight });
                        }

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Coverage meters"}] - [{"End"}]");
                }
            }


            if (atask == Task.Parts || atask == Task.Full)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"Before"}]");

                // Parts source: one table's columns when this exact OID exists, otherwise three
                // other columns. GetPartsInformation writes into printerinfo, and GetHtml then
                // overlays values parsed from a status page for some models.
                if (api.ExistExactOid("1.3.6.1.4.1.641.6.4.4.1.1.14.1.1"))
                {
                    api.GetPartsInformation(printerinfo, "1.3.6.1.4.1.641.6.4.4.2.1.5.1", "1.3.6.1.4.1.641.6.4.4.1.1.14.1", "1.3.6.1.4.1.641.6.4.4.1.1.16.1");
                }
                else
                {
                    api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                }

                GetHtml(api, printerinfo);

                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"After"}]");
            }

            if (atask == Task.Meters || atask == Task.Full)
            {
                if (ModelMatcher.ModelStartsWith(printerinfo, new string[] { "E260", "E360", "E460", "C2132", "C2240", "C532", "C544", "C6160", "C792", "C9235", "C925", "C950", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82", "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "CX86", "CX92", "T654", "M114", "M124", "M315", "M325", "M515", "M516", "M525", "M527", "MS31", "MS32", "MS41", "MS42", "MS51", "MS52", "MS61", "MS62", "MS81", "MS82", "MX61", "MX62", "MX71", "MX72", "MX81", "MX91", "XM11", "XM12", "XM31", "XM32", "XM51", "XM71", "XM73", "X548", "X652", "X654", "X656", "X658", "X736", "X738", "X748", "X792", "X925", "X950", "X952", "X954", "XC213", "XC223", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96" }))
                {
                    printerinfo.applyCalcArray = true;
                }
            }

            if (atask == Task.Supply || atask == Task.Full)
            {
                // Serialized only when has_supplies is set. An empty string result is still
                // stored, but it is not traced.
                if (jsonSupplyRoot.has_supplies)
                {
                    printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                    if (withFullTrace && !String.IsNullOrEmpty(printerinfo.XmlSupplies))
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
                }


            }


            // A ManufacturerFromMib that starts with the tested text replaces the manufacturer set
            // at the start with another fixed name, while the origin stays static.
            // ManufacturerFromMib must be non-null here, because it is dereferenced for every task
            // except Discovery.
            if (printerinfo.ManufacturerFromMib.ToUpper().StartsWith("M C240FW"))
            {
                printerinfo.PrinterManufacturer.value = "RICOH";
            }
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
        }

        /// <summary>
        /// Sums scan counters into TotalScan. The OID list starts as a default pair and is replaced
        /// by each matching model test in order, so the last match wins; a later list replaces
        /// rather than extends. Only positive reads are added, so negative error values are
        /// ignored.
        /// </summary>
        public void GetTotalScan(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Scan"}]");
            string[] v = new string[] { "1.3.6.1.4.1.641.2.1.5.11.0", "1.3.6.1.4.1.641.2.1.5.13.0" };

            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C792"))
            {
                // An empty list leaves TotalScan at 0 with an origin that lists no OIDs.
                v = new string[] { };
            }

            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("PRO5500"))
            {
                v = new string[] { "1.3.6.1.4.1.641.6.4.2.1.1.4.1.19", "1.3.6.1.4.1.641.6.4.2.1.1.4.1.20" };
            }

            string[] v1 = new string[] { "CX31", "CX41", "CX51", "CX52", "CX72", "X925", "X950", "X952", "X954" };
            if (ModelMatcher.ModelStartsWith(printerinfo, v1))
            {
                // Generated lists append indexes 1..N to one column prefix; N is 6 here and 15, 21
                // and 25 below. Example: i = 3 gives 1.3.6.1.4.1.641.6.4.3.1.1.4.1.3.
                v = new string[6];
                for (int i = 1; i <= 6; i++)
                {
                    v[i - 1] = "1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString();
                }
            }

            string[] v2 = new string[] { "XC9445" };
            if (ModelMatcher.ModelStartsWith(printerinfo, v2))
            {
                v = new string[15];
                for (int i = 1; i <= 15; i++)
                {
                    v[i - 1] = "1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString();
                }
            }

            string[] v3 = new string[] { "CX82", "CX86", "CX92", "MC32", "MX41", "MX42", "MX43", "MX51", "MX52", "MX53", "MX61", "MX62", "MX63", "MX71", "MX72", "MX81", "MX91", "XC213", "XC223", "XC2326", "XC414", "XC415", "XC424", "XC615", "XC81", "XC92", "XC96", "XM11", "XM12", "XM31", "XM32", "XM3350", "XM51", "XM71", "XM73", "XC4342", "XM5365" };
            // The largest model list. A model that also matched an earlier list ends with 21 OIDs,
            // unless the last list also matches.
            if (ModelMatcher.ModelStartsWith(printerinfo, v3))
            {
                v = new string[21];
                for (int i = 1; i <= 21; i++)
                {
                    v[i - 1] = "1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString();
                }
            }

            string[] v4 = new string[] { "XM91", "MX711" };
            if (ModelMatcher.ModelStartsWith(printerinfo, v4))
            {
                v = new string[25];
                for (int i = 1; i <= 25; i++)
                {
                    v[i - 1] = "1.3.6.1.4.1.641.6.4.3.1.1.4.1." + i.ToString();
                }
            }

            // Reset before summing, so each call replaces the previous value. Example: reads of
            // 100, -1 and 50 give 150.
            printerinfo.TotalScan.value = 0;
            foreach (string oid in v)
            {
                int x = api.GetOidNumber(oid);
                if (x > 0)
                {
                    printerinfo.TotalScan.value += x;
                }
            }

            // The origin lists every OID in the chosen list, including those that added nothing.
            printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(v);
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalScan"}] - [{printerinfo.TotalScan.value}]");
        }

        /// <summary>
        /// Fills black and, for colour devices, cyan, magenta and yellow levels from one of two
        /// sources. It then always runs keyword-based supply matching into jsonSupplyRoot.
        /// ColorSupport must be decided before the call, since it gates the colour reads on both
        /// paths.
        /// </summary>
        public void GetSupply(IApi api, AuditInfo printerinfo)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"Start"}]");

            // Set when the first parts description is empty. From then on, empty slots fall back
            // to supply descriptions.
            bool bAdaptToSimpleToner = false;

            // Description OIDs for rows 1 to 4 of two tables: the first four are the fallback set,
            // and the next four are tried first.
            string snmpDescriptionSuppliesOne = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            string snmpDescriptionSuppliesTwo = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            string snmpDescriptionSuppliesThree = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            string snmpDescriptionSuppliesFour = "1.3.6.1.2.1.43.11.1.1.6.1.4";

            string snmpDescriptionPartsOne = "1.3.6.1.2.1.43.12.1.1.4.1.1";
            string snmpDescriptionPartsTwo = "1.3.6.1.2.1.43.12.1.1.4.1.2";
            string snmpDescriptionPartsThree = "1.3.6.1.2.1.43.12.1.1.4.1.3";
            string snmpDescriptionPartsFour = "1.3.6.1.2.1.43.12.1.1.4.1.4";

            // Level OID pairs per colour, filled by description matching. A colour left empty is
            // still passed, empty, to GetSupplyLevelLexmark.
            string snmpBlack = "";
            string snmpCyan = "";
            string snmpMagenta = "";
            string snmpYellow = "";

            string snmpBlackCurr = "";
            string snmpCyanCurr = "";
            string snmpMagentaCurr = "";
            string snmpYellowCurr = "";

            // The cartridge table is used only when one of two index-1 OIDs exists and both the
            // capacity and the remaining-life columns named in DefineSupplyDetailOids exist at
            // index 1. Otherwise the description-matching path below runs.
            bool cartridgeInfoRead = false;
            if (api.ExistExactOid("1.3.6.1.4.1.641.6.4.4.2.1.5.1.1") || api.ExistExactOid("1.3.6.1.4.1.641.6.4.4.1.1.5.1.1"))
            {
                if (api.ExistExactOid("1.3.6.1.4.1.641.6.4.4.1.1.14.1.1") && api.ExistExactOid("1.3.6.1.4.1.641.6.4.4.1.1.16.1.1"))
                {
                    GetLexmarkCartridgeInfo(api, printerinfo);
                    cartridgeInfoRead = true;
                }
            }

            if (!cartridgeInfoRead)
            {
                // Descriptions of the first four rows of one table, converted from hex text.
                string descriptionOne = Functions.Functions.TryToConvertHexToString(api.GetOid(snmpDescriptionPartsOne));
                string descriptionTwo = Functions.Functions.TryToConvertHexToString(api.GetOid(snmpDescriptionPartsTwo));
                string descriptionThree = Functions.Functions.TryToConvertHexToString(api.GetOid(snmpDescriptionPartsThree));
                string descriptionFour = Functions.Functions.TryToConvertHexToString(api.GetOid(snmpDescriptionPartsFour));

                // If the first description is empty, it and every later empty slot are refilled
                // from the first four rows of the second table, without hex conversion. A
                // non-empty first slot blocks this fallback for all slots.
                if (descriptionOne == "")
                {
                    descriptionOne = api.GetOid(snmpDescriptionSuppliesOne);
                    bAdaptToSimpleToner = true;
                }
                if (descriptionTwo == "" && bAdaptToSimpleToner)
                    descriptionTwo = api.GetOid(snmpDescriptionSuppliesTwo);
                if (descriptionThree == "" && bAdaptToSimpleToner)
                    descriptionThree = api.GetOid(snmpDescriptionSuppliesThree);
                if (descriptionFour == "" && bAdaptToSimpleToner)
                    descriptionFour = api.GetOid(snmpDescriptionSuppliesFour);

                string[] descriptions = new string[] { descriptionOne, descriptionTwo, descriptionThree, descriptionFour };
                // Each slot i maps to the level OIDs ending in .i, and a later slot matching the
                // same colour replaces an earlier one. Example: slot 3 matching cyan gives max
                // 1.3.6.1.2.1.43.11.1.1.8.1.3 and current 1.3.6.1.2.1.43.11.1.1.9.1.3. The four
                // checks are independent, so one slot can feed two colours.
                for (int index = 1; index <= descriptions.Length; index++)
                {
                    string description = descriptions[index - 1];
                    string levelMaxOid = "1.3.6.1.2.1.43.11.1.1.8.1." + index.ToString();
                    string levelCurrentOid = "1.3.6.1.2.1.43.11.1.1.9.1." + index.ToString();

                    if (SupplyPart.BlackCheck(description))
                    {
                        snmpBlack = levelMaxOid;
                        snmpBlackCurr = levelCurrentOid;
                    }
                    if (SupplyPart.CyanCheck(description))
                    {
                        snmpCyan = levelMaxOid;
                        snmpCyanCurr = levelCurrentOid;
                    }
                    if (SupplyPart.MagentaCheck(description))
                    {
                        snmpMagenta = levelMaxOid;
                        snmpMagentaCurr = levelCurrentOid;
                    }
                    if (SupplyPart.YellowCheck(description))
                    {
                        snmpYellow = levelMaxOid;
                        snmpYellowCurr = levelCurrentOid;
                    }
                }

                // Black falls back to slot 1 when no slot matched black but the first description
                // contains TONER in any case.
                if (snmpBlack == "" && snmpBlackCurr == "" && descriptionOne.ToUpper().Contains("TONER"))
                {
                    snmpBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                    snmpBlackCurr = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                }

                // Black is always read, even with empty OIDs. Its origin, formatted as
                // current/max, is set only for a non-negative level, so a negative default keeps
                // the old origin.
                printerinfo.Black.value = GetSupplyLevelLexmark(api, snmpBlack, snmpBlackCurr, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
                if (printerinfo.Black.value >= 0)
                    printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { snmpBlackCurr + "/" + snmpBlack });

                // Colour levels follow only when ColorSupport is Yes, each with the same
                // non-negative origin rule as black.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    printerinfo.Cyan.value = GetSupplyLevelLexmark(api, snmpCyan, snmpCyanCurr, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
                    if (printerinfo.Cyan.value >= 0)
                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] { snmpCyanCurr + "/" + snmpCyan });

                    printerinfo.Magenta.value = GetSupplyLevelLexmark(api, snmpMagenta, snmpMagentaCurr, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
                    if (printerinfo.Magenta.value >= 0)
                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] { snmpMagentaCurr + "/" + snmpMagenta });

                    printerinfo.Yellow.value = GetSupplyLevelLexmark(api, snmpYellow, snmpYellowCurr, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
                    if (printerinfo.Yellow.value >= 0)
                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] { snmpYellowCurr + "/" + snmpYellow });
                }
            }

            // Runs on both paths: keyword matching over the whole supply description, max and
            // level columns. The mapper adds the matches to jsonSupplyRoot alongside anything the
            // level and cartridge steps already wrote there.
            SuppliesParser suppliesParser = new Services.SuppliesParser(this.TTrace, api);
            List<SupplyItem> suppliesItem = suppliesParser.GetSuppliesByKeywordMatching(printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8", "1.3.6.1.2.1.43.11.1.1.9", null);
            SuppliesMapper suppliesMapper = new SuppliesMapper();
            suppliesMapper.MapToJsonSupply(suppliesItem, jsonSupplyRoot);



            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"End"}]");
        }

        /// <summary>
        /// Returns a level percentage, or defaultValue when the device does not answer or the
        /// values are unusable. Each read that returns defaultValue is retried once, and snmpStatus
        /// after the last read decides the NotResponding exits.
        /// </summary>
        private int GetSupplyLevelLexmark(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelLexmark"}] - [{"Start"}]");
            snmpStatus = SnmpStatus.None;
            // result starts as defaultValue, so both early returns below hand back the caller's
            // default unchanged.
            int result = defaultValue;
            int max = 0;
            int cur = 0;

            cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
            if (cur == defaultValue)
                cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus); //Faz a segunda tentativa caso tenha ocorrido no primeiro reset da impressora
            // Only an explicit NotResponding status ends the method here. A read that merely
            // returned defaultValue with another status goes on to the checks below.
            if (snmpStatus == SnmpStatus.NotResponding)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelLexmark"}] - [{"End 1"}]");
                return result;
            }

            // These special current values skip the max read: -2 (commented as Unknown) gives 100,
            // and -3 gives 0.
            if (cur == -2) //Unknown
            {
                result = 100;
            }
            else if (cur == -3)
            {
                result = 0;
            }
            else
            {
                // The max read repeats the same retry and NotResponding checks; defaultValue is
                // still the result at that point.
                max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                if (max == defaultValue)
                    max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus); //Faz a segunda tentativa caso tenha ocorrido no primeiro reset da impressora
                if (snmpStatus == SnmpStatus.NotResponding)
                {
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelLexmark"}] - [{"End 2"}]");
                    return result;
                }
                if (max > 0)
                {
                    // Integer percentage, truncated. Example: cur 3500 and max 10000 give 35; cur
                    // 1999 and max 4000 give 49. A negative result or cur falls back to
                    // defaultValue.
                    result = 100 * cur / max;
                    if (result < 0 || cur < 0)
                    {
                        result = defaultValue;
                    }
                    else if (max > 100)
                    {
                        // The raw max, current and percent go to jsonSupplyRoot only when max
                        // exceeds 100. They are keyed by the exact lower-case tonerType, so any
                        // other spelling records nothing.
                        if (tonerType == "black")
                        {
                            jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                        }
                        if (tonerType == "cyan")
                        {
                            jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                        }
                        if (tonerType == "magenta")
                        {
                            jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                        }
                        if (tonerType == "yellow")
                        {
                            jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                        }
                    }
                    // A full 100 is confirmed by re-reading max and cur and recomputing, with the
                    // same JSON recording rule. A max of 0 or less on this second read gives
                    // defaultValue.
                    if (result == 100)
                    {
                        max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
                        if (max == defaultValue)
                            max = api.GetOidNumber(maxOid, defaultValue, out snmpStatus); //Faz a segunda tentativa caso tenha ocorrido no primeiro reset da impressora
                        if (max > 0)
                        {
                            cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
                            if (cur == defaultValue)
                                cur = api.GetOidNumber(curOid, defaultValue, out snmpStatus); //Faz a segunda tentativa caso tenha ocorrido no primeiro reset da impressora
                            result = 100 * cur / max;
                            if (result < 0 || cur < 0)
                            {
                                result = defaultValue;
                            }
                            else if (max > 100)
                            {
                                if (tonerType == "black")
                                {
                                    jsonSupplyRoot.SetBlackTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                                }
                                if (tonerType == "cyan")
                                {
                                    jsonSupplyRoot.SetCyanTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                                }
                                if (tonerType == "magenta")
                                {
                                    jsonSupplyRoot.SetMagentaTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                                }
                                if (tonerType == "yellow")
                                {
                                    jsonSupplyRoot.SetYellowTonelLevel(max.ToString(), cur.ToString(), result.ToString());
                                }
                            }
                        }
                        else
                            result = defaultValue;
                    }
                }
                else
                {
                    // A max of 0 or less cannot be divided by, so the result is defaultValue.
                    result = defaultValue;
                }
            }


            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelLexmark"}] - [{"End"}]");
            return result;
        }

        /// <summary>
        /// For a few model prefixes, fetches one status page over HTTP, strips the markup and
        /// parses percentages for the maintenance kit, imaging unit and roller kit into part
        /// fields. Other models return without making a request.
        /// </summary>
        private void GetHtml(IApi api, AuditInfo auditinfo)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetHtml"}] - [{"Start"}]");

            string pathToGet = "";
            if (auditinfo.PrinterModel.value.ToUpper().StartsWith("E640".ToUpper()) ||
                auditinfo.PrinterModel.value.ToUpper().StartsWith("MS31".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("MS32".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("MS41".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("MS42".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("MS61".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("MS62".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("MS81".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("MS82".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("T652".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("T654".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("X652".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("X654".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("X656".ToUpper()) ||
               auditinfo.PrinterModel.value.ToUpper().StartsWith("X658".ToUpper()))
            {
                pathToGet = "/cgi-bin/dynamic/printer/PrinterStatus.html";
            }

            // No page is configured for this model, so no request is made and the part fields keep
            // their SNMP values.
            if (String.IsNullOrEmpty(pathToGet))
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetHtml"}] - [{"End"}]");
                return;
            }

            string ValorOID = "";
            // The first argument is empty, and the path and a code-page number are passed through
            // to GetHTTPURI. A null reply ends the method.
            string strReturn = api.GetHTTPURI("", pathToGet, 65001);
            // Under full tracing, the raw page is dumped to the Traces folder in a file named with
            // the device IP and a second-resolution timestamp. A null reply writes an empty file.
            if (withFullTrace)
                File.WriteAllText(pathLogFiles + "\\Lexmark-" + auditinfo.Ip + "-HTTP-GetHtml-" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".html", strReturn == null ? "" : strReturn);
            if (strReturn == null)
            {
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetHtml"}] - [{"End"}]");
                return;
            }
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetHtml"}] - [{Environment.NewLine + strReturn}]");

            // Labels are searched in the stripped text, with four alternatives for the kit. Each
            // later match replaces the earlier one, so the last label found in this order wins.
            string strtexto = api.StripHTML(strReturn);
            string strOidSuppliesTestFind = "";
            if (strtexto.ToUpper().Contains("Vedlikeholdssett".ToUpper()))
            {
                strOidSuppliesTestFind = strtexto.Substring(strtexto.IndexOf("Vedlikeholdssett", StringComparison.CurrentCultureIgnoreCase));
            }

            if (strtexto.ToUpper().Contains("Kit maintenance".ToUpper()))
            {
                strOidSuppliesTestFind = strtexto.Substring(strtexto.IndexOf("Kit maintenance", StringComparison.CurrentCultureIgnoreCase));
            }

            if (strtexto.ToUpper().Contains("Maintenance Kit".ToUpper()))
            {
                strOidSuppliesTestFind = strtexto.Substring(strtexto.IndexOf("Maintenance Kit", StringComparison.CurrentCultureIgnoreCase));
            }

            // This label search uses the default culture-sensitive IndexOf without ignoring case,
            // unlike the three above.
            if (strtexto.ToUpper().Contains("관리 키트 남은 수명".ToUpper()))
            {
                strOidSuppliesTestFind = strtexto.Substring(strtexto.IndexOf("관리 키트 남은 수명"));
            }

            if (!String.IsNullOrEmpty(strOidSuppliesTestFind))
            {
                // The value is the field after the first tab following the label. Example:
                // stripped text 'Maintenance Kit\t 85 %\t...' gives ' 85 %', which is cleaned to
                // '85' and stored as 85. Parse failures are swallowed, and the field keeps its old
                // value.
                string[] valores = strOidSuppliesTestFind.Split('\t');
                if (valores.Length >= 2)
                {
                    ValorOID = valores[1].Trim().Replace("%", "").Replace(" ", "");
                    try
                    {
                        auditinfo.PartMaintenance.value = int.Parse(ValorOID);
                        auditinfo.PartMaintenance.origin = Origin.SetHtmlOrigin(pathToGet);
                    }
                    catch { }
                }
            }

            // Same extraction for the two imaging-unit labels, into PartDrumBlack, with the last
            // label found winning.
            strOidSuppliesTestFind = "";
            if (strtexto.ToUpper().Contains("Imaging Unit".ToUpper()))
            {
                strOidSuppliesTestFind = strtexto.Substring(strtexto.IndexOf("Imaging Unit", StringComparison.CurrentCultureIgnoreCase));
            }
            if (strtexto.ToUpper().Contains("이미징 장치 남은 수명".ToUpper()))
            {
                strOidSuppliesTestFind = strtexto.Substring(strtexto.IndexOf("이미징 장치 남은 수명"));
            }

            if (!String.IsNullOrEmpty(strOidSuppliesTestFind))
            {
                string[] valores = strOidSuppliesTestFind.Split('\t');
                if (valores.Length >= 2)
                {
                    ValorOID = valores[1].Trim().Replace("%", "").Replace(" ", "");
                    try
                    {
                        auditinfo.PartDrumBlack.value = int.Parse(ValorOID);
                        auditinfo.PartDrumBlack.origin = Origin.SetHtmlOrigin(pathToGet);
                    }
                    catch { }
                }
            }

            strOidSuppliesTestFind = "";
            // The roller kit uses one label and the same tab rule, and writes into
            // PartTransfertRoller.
            if (strtexto.ToUpper().Contains("Roller Kit".ToUpper()))
            {
                strOidSuppliesTestFind = strtexto.Substring(strtexto.IndexOf("Roller Kit", StringComparison.CurrentCultureIgnoreCase));
                if (!String.IsNullOrEmpty(strOidSuppliesTestFind))
                {
                    string[] valores = strOidSuppliesTestFind.Split('\t');
                    if (valores.Length >= 2)
                    {
                        ValorOID = valores[1].Trim().Replace("%", "").Replace(" ", "");
                        try
                        {
                            auditinfo.PartTransfertRoller.value = int.Parse(ValorOID);
                            auditinfo.PartTransfertRoller.origin = Origin.SetHtmlOrigin(pathToGet);
                        }
                        catch { }
                    }
                }
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetHtml"}] - [{"End"}]");
        }

        /// <summary>
        /// Metodo para definir infos de device type a partir do modelo da impressora.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            // Tests run in order, and the first match calls DefinePrinter and returns, so a model
            // is never classified twice. This first test is a prefix match, while Parse tests the
            // same literal for equality. A model matching no list is left untouched, leaving Parse
            // to fill those fields over SNMP.
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("C500"))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes", "Yes");
                return;
            }
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("X466"))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No", "Yes");
                return;
            }
            // From here on, DefinePrinter gets three strings instead of four; the first string is
            // either Prn or Mfp.
            string[] names1 = new string[] { "E260", "E360", "E460", "M114", "M124", "M315", "M325", "M515", "M516", "M525", "M527", "MS31", "MS32", "MS41", "MS42", "MS51", "MS52", "MS61", "MS62", "MS81", "MS82", "T654" };
            if (ModelMatcher.ModelStartsWith(printerinfo, names1))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            string[] names2 = new string[] { "C2132", "C2240", "C4150", "C532", "C544", "C6160", "C792", "CS31", "CS41", "CS51", "CS62", "CS72", "CS82" };
            if (ModelMatcher.ModelStartsWith(printerinfo, names2))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }

            // List order matters for overlapping prefixes. For example, a model starting with MX91
            // is not in this list and reaches the later list that contains it.
            string[] names3 = new string[] { "X646", "X652", "X654", "X656", "X658", "MX41", "MX42", "MX43", "MX51", "MX52", "MX53", "MX61", "MX62", "MX63", "MX71", "MX72", "MX81", "XM11", "XM12", "XM31", "XM32", "XM51", "XM71", "XM73" };
            if (ModelMatcher.ModelStartsWith(printerinfo, names3))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "No");
                return;
            }
            string[] names6 = new string[] { "CX31", "CX41", "CX51", "CX52", "CX72", "CX82", "MC32", "X544", "X548", "X736", "X738", "X746", "X748", "X792", "XC213", "XC223", "XC2326", "XC414", "XC415", "XC424", "XC615", "XC4342", "CX86", "XC81" };
            if (ModelMatcher.ModelStartsWith(printerinfo, names6))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            string[] names4 = new string[] { "C9235", "C925" };
            if (ModelMatcher.ModelStartsWith(printerinfo, names4))
            {
                api.DefinePrinter(printerinfo, "Prn", "Yes", "Yes");
                return;
            }
            string[] names5 = new string[] { "MX91", "XM91", "X860", "X862", "X864" };
            if (ModelMatcher.ModelStartsWith(printerinfo, names5))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            // The last list. Models matching none of the lists fall through without any
            // DefinePrinter call.
            string[] names7 = new string[] { "C950", "X925", "CX92", "X950", "X952", "X954", "XC92", "XC9445", "XC96" };
            if (ModelMatcher.ModelStartsWith(printerinfo, names7))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
        }

        /// <summary>
        /// Cartridge path. It bounds the row scan with GetMaxDefinedOidIndexInTable, finds each
        /// colour's row from the descriptions, then reads serial, description, part number,
        /// capacity and remaining life per colour. The results go to jsonSupplyRoot and the toner
        /// level fields.
        /// </summary>
        public void GetLexmarkCartridgeInfo(IApi api, AuditInfo printerinfo)
        {
            string lexmarkSupplyStatsEntryOid = GetLexmarkSupplyStatsEntryOid();
            string oidBaseTabelaSuprimentos = lexmarkSupplyStatsEntryOid + ".2.1";
            // maxIndex bounds the description scan in DefineColorIndexes; a result of 0 means no
            // colour rows are scanned.
            int maxIndex = GetMaxDefinedOidIndexInTable(api, oidBaseTabelaSuprimentos);

            string oidTabelaCores = lexmarkSupplyStatsEntryOid + ".5.1";
            // The colour table here is the same description column that DefineSupplyDetailOids
            // returns as descriptionOid.
            DefineColorIndexes(api, printerinfo, oidTabelaCores, maxIndex, out int blackIndex, out int cyanIndex, out int magentaIndex, out int yellowIndex);

            DefineSupplyDetailOids(lexmarkSupplyStatsEntryOid, out string descriptionOid, out string serialOid, out string partOid, out string capacityOid, out string currentLevelOid);

            // Indexes of 0 mean not found and are skipped by CanRequestColorSupplyDetail. If two
            // colours resolved to the same row, that row's values fill both.
            int[] colorIndexes = new[] { blackIndex, cyanIndex, magentaIndex, yellowIndex };
            foreach (int colorIndex in colorIndexes)
            {
                if (CanRequestColorSupplyDetail(printerinfo, blackIndex, colorIndex))
                {
                    GetSupplyDetailValues(api, colorIndex, descriptionOid, serialOid, partOid, capacityOid, currentLevelOid,
                        out string serial, out string description, out string partNumber, out int capacity, out int pagesPrinted, out int pagesRemaining, out int tonerLevelPercentage);

                    // Rows with capacity 0 are skipped, leaving both the JSON entry and the level
                    // field untouched for that colour.
                    if (capacity == 0)
                        continue;

                    if (colorIndex == blackIndex)
                    {
                        FillBlackCartridgeDetails(printerinfo, serial, description, partNumber, capacity, pagesPrinted, pagesRemaining, tonerLevelPercentage);
                        printerinfo.Black.value = tonerLevelPercentage;
                        // The origin records the numbers pagesPrinted/capacity, not OIDs; for
                        // example 6375/8500.
                        printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { pagesPrinted.ToString() + "/" + capacity.ToString() });
                    }

                    if (colorIndex == cyanIndex)
                    {
                        FillCyanCartridgeDetails(printerinfo, serial, description, partNumber, capacity, pagesPrinted, pagesRemaining, tonerLevelPercentage);
                        printerinfo.Cyan.value = tonerLevelPercentage;
                        printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] { pagesPrinted.ToString() + "/" + capacity.ToString() });
                    }

                    if (colorIndex == magentaIndex)
                    {
                        FillMagentaCartridgeDetails(printerinfo, serial, description, partNumber, capacity, pagesPrinted, pagesRemaining, tonerLevelPercentage);
                        printerinfo.Magenta.value = tonerLevelPercentage;
                        printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] { pagesPrinted.ToString() + "/" + capacity.ToString() });
                    }

                    if (colorIndex == yellowIndex)
                    {
                        FillYellowCartridgeDetails(printerinfo, serial, description, partNumber, capacity, pagesPrinted, pagesRemaining, tonerLevelPercentage);
                        printerinfo.Yellow.value = tonerLevelPercentage;
                        printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] { pagesPrinted.ToString() + "/" + capacity.ToString() });
                    }
                }
            }
        }

        /// <summary>
        /// Builds the entry OID 1.3.6.1.4.1.641.6.4.4.1.1 step by step; callers append the column
        /// numbers.
        /// </summary>
        public string GetLexmarkSupplyStatsEntryOid()
        {
            string oidLexmark = "1.3.6.1.4.1.641.6";
            string oidSupplyStats = oidLexmark + ".4.4";
            string oidSupplyStatsTable = oidSupplyStats + ".1";
            return oidSupplyStatsTable + ".1";
        }

        /// <summary>
        /// Reads tableOid.1, .2 and so on with default 0 until a read returns 0, then returns the
        /// value from the last non-zero read rather than its position. Example: reads of 1, 2, 3
        /// and then 0 return 3. The loop ends only through that zero read, because continua never
        /// changes.
        /// </summary>
        public int GetMaxDefinedOidIndexInTable(IApi api, string tableOid)
        {
            bool continua = false;
            int ultIndex = 0;
            int atualindex = 1;

            while (!continua)
            {
                string oid = tableOid + "." + atualindex.ToString();
                int val = api.GetOidNumber(oid, 0);
                if (val == 0)
                    break;

                ultIndex = val;
                atualindex++;
            }

            return ultIndex;
        }

        /// <summary>
        /// Scans description rows 1..maxIndex. A row is assigned to a colour when its check passes
        /// and IsPartDescription does not flag it as a part. Later rows replace earlier ones.
        /// </summary>
        public void DefineColorIndexes(IApi api, AuditInfo printerinfo, string tableOid, int maxIndex, out int blackIndex, out int cyanIndex, out int magentaIndex, out int yellowIndex)
        {
            blackIndex = 0;
            cyanIndex = 0;
            magentaIndex = 0;
            yellowIndex = 0;

            for (int index = 1; index <= maxIndex; index++)
            {
                string tableEntry = tableOid + "." + index.ToString();
                string val = api.GetOid(tableEntry);
                val = Functions.Functions.TryToConvertHexToString(val);

                if (SupplyPart.BlackCheck(val) && (!IsPartDescription(val)))
                {
                    blackIndex = index;
                }

                // Cyan, magenta and yellow are searched only for colour devices; on mono devices
                // they stay 0 and are later skipped.
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    if (SupplyPart.CyanCheck(val) && (!IsPartDescription(val)))
                    {
                        cyanIndex = index;
                    }

                    if (SupplyPart.MagentaCheck(val) && (!IsPartDescription(val)))
                    {
                        magentaIndex = index;
                    }

                    if (SupplyPart.YellowCheck(val) && (!IsPartDescription(val)))
                    {
                        yellowIndex = index;
                    }
                }
            }
        }

        public void DefineSupplyDetailOids(string supplyEntryOid, out string descriptionOid, out string serialOid, out string partOid, out string capacityOid, out string currentLevelOid)
        {
            // Columns 5, 6, 7, 14 and 16 of the entry, for description, serial, part number,
            // capacity and remaining life. The trailing .1 comes before the row index that
            // GetSupplyDetailValues appends.
            descriptionOid = supplyEntryOid + ".5.1";
            serialOid = supplyEntryOid + ".6.1";
            partOid = supplyEntryOid + ".7.1";
            capacityOid = supplyEntryOid + ".14.1";
            currentLevelOid = supplyEntryOid + ".16.1";
        }

        public bool CanRequestColorSupplyDetail(AuditInfo printerinfo, int blackIndex, int colorIndex)
        {
            // True for a found index that is either the black row or on a colour device. Example:
            // colorIndex 3 with ColorSupport No and blackIndex 1 gives false; a colorIndex of 0
            // always gives false.
            return colorIndex > 0 && (colorIndex == blackIndex || printerinfo.ColorSupport.value == "Yes");
        }

        public void GetSupplyDetailValues(IApi api, int supplyIndex, string descriptionOid, string serialOid, string partOid, string capacityOid, string currentLevelOid,
            out string serial, out string description, out string partNumber, out int capacity, out int pagesPrinted, out int pagesRemaining, out int tonerLevelPercentage)
        {
            // Text columns are converted from hex text; numeric reads use the overload without a
            // default value or status.
            serial = Functions.Functions.TryToConvertHexToString(api.GetOid(serialOid + "." + supplyIndex.ToString()));
            description = Functions.Functions.TryToConvertHexToString(api.GetOid(descriptionOid + "." + supplyIndex.ToString()));
            partNumber = Functions.Functions.TryToConvertHexToString(api.GetOid(partOid + "." + supplyIndex.ToString()));
            capacity = api.GetOidNumber(capacityOid + "." + supplyIndex.ToString());

            int lifeRemaining = api.GetOidNumber(currentLevelOid + "." + supplyIndex.ToString());
            // Pages printed is capacity minus remaining life, floored at 0, and the level is
            // remaining over capacity. Example: capacity 8500 and remaining 2125 give 6375 printed
            // and 25 percent. Remaining 9000 gives 0 printed and 105 percent.
            pagesPrinted = capacity - lifeRemaining;
            if (pagesPrinted < 0)
            {
                pagesPrinted = 0;
            }
            pagesRemaining = lifeRemaining;
            // The capacity check keeps GetPercentage from dividing by zero; a zero capacity yields
            // level 0 and is then skipped by the caller.
            tonerLevelPercentage = capacity != 0 ? GetPercentage(pagesRemaining, capacity) : 0;
        }

        /// <summary>
        /// Writes one colour's cartridge details into jsonSupplyRoot. The level triple is capacity,
        /// remaining, percentage, the same slots where GetSupplyLevelLexmark passes max, current
        /// and percentage. The cyan, magenta and yellow methods below do the same for their
        /// colours.
        /// </summary>
        public void FillBlackCartridgeDetails(AuditInfo printerinfo, string serial, string description, string partNumber, int capacity, int pagesPrinted, int pagesRemaining, int tonerLevelPercentage)
        {
            jsonSupplyRoot.SetBlackSerial(serial);
            jsonSupplyRoot.SetBlackDescription(description);
            jsonSupplyRoot.SetBlackPartNumber(partNumber);
            jsonSupplyRoot.SetBlackPagesPrinted(pagesPrinted.ToString());
            jsonSupplyRoot.SetBlackTonelLevel(capacity.ToString(), pagesRemaining.ToString(), tonerLevelPercentage.ToString());
        }

        public void FillCyanCartridgeDetails(AuditInfo printerinfo, string serial, string description, string partNumber, int capacity, int pagesPrinted, int pagesRemaining, int tonerLevelPercentage)
        {
            jsonSupplyRoot.SetCyanSerial(serial);
            jsonSupplyRoot.SetCyanDescription(description);
            jsonSupplyRoot.SetCyanPartNumber(partNumber);
            jsonSupplyRoot.SetCyanPagesPrinted(pagesPrinted.ToString());
            jsonSupplyRoot.SetCyanTonelLevel(capacity.ToString(), pagesRemaining.ToString(), tonerLevelPercentage.ToString());
        }

        public void FillMagentaCartridgeDetails(AuditInfo printerinfo, string serial, string description, string partNumber, int capacity, int pagesPrinted, int pagesRemaining, int tonerLevelPercentage)
        {
            jsonSupplyRoot.SetMagentaSerial(serial);
            jsonSupplyRoot.SetMagentaDescription(description);
            jsonSupplyRoot.SetMagentaPartNumber(partNumber);
            jsonSupplyRoot.SetMagentaPagesPrinted(pagesPrinted.ToString());
            jsonSupplyRoot.SetMagentaTonelLevel(capacity.ToString(), pagesRemaining.ToString(), tonerLevelPercentage.ToString());
        }

        public void FillYellowCartridgeDetails(AuditInfo printerinfo, string serial, string description, string partNumber, int capacity, int pagesPrinted, int pagesRemaining, int tonerLevelPercentage)
        {
            jsonSupplyRoot.SetYellowSerial(serial);
            jsonSupplyRoot.SetYellowDescription(description);
            jsonSupplyRoot.SetYellowPartNumber(partNumber);
            jsonSupplyRoot.SetYellowPagesPrinted(pagesPrinted.ToString());
            jsonSupplyRoot.SetYellowTonelLevel(capacity.ToString(), pagesRemaining.ToString(), tonerLevelPercentage.ToString());
        }

        public int GetPercentage(int currentLevel, int maximum)
        {
            // Integer division truncates toward zero. A maximum of 0 throws DivideByZeroException,
            // which GetSupplyDetailValues avoids by checking capacity first.
            return 100 * currentLevel / maximum;
        }

        public bool IsPartDescription(string description)
        {
            // Case-insensitive substring test against a list of part words and codes. Short
            // fragments match broadly, so any description merely containing one counts as a part.
            // Example: 'Black Imaging Unit' contains IMAGING and returns true, while 'Black Toner'
            // contains none and returns false. ToUpper uses the current culture on both sides.
            string[] words = new string[] { "drum", "imaging", "develop", "dévelop", "tamb", "wast", "maintenance", "kit", "fus", "belt", "trans", "courroie", "roll", "roul", "bottle", "bouteille", "clean", "nettoy", "photo", "fotoricettore", "Vedlikeholdssett", "staple", "agrafe", "entraînement", "séparation", "box", "bac", "punch", "collec", "ozone", "paper", "dust", "F2G76A", "F2G77A", "CF064A", "CF065A" };
            foreach (string word in words)
            {
                if (description.ToUpper().Contains(word.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
