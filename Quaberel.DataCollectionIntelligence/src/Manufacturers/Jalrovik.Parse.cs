/*
 * Fills one AuditInfo record for a device of this manufacturer family from SNMP reads made through
 * the IApi instance, choosing the OIDs to query from the model name and deriving missing counters
 * from other counters. Parse first settles the manufacturer label and the utaxdevice flag from
 * descriptive device text, returns early for a Discovery task, and then reads the identity fields,
 * chiefly PrinterModel.value, that every later branch keys on. The task value gates each later
 * block, so Meters, Supply, Alert, Parts and Full each select which counters, supplies, alerts and
 * parts are read. The counter blocks run in a fixed order because later blocks read totals that
 * earlier ones wrote. The class members snmpStatus, taskalfaModels and jsonSupplyRoot are read or
 * written along the way.
 */
using System;
using System.Net.NetworkInformation;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers {
        public partial class Jalrovik {
                /// <summary>
                /// Parse returns nothing and writes everything it learns into printerinfo, so
                /// callers read the fields afterwards. vendor is only tested for a prefix, and
                /// itask decides how far the method gets: Discovery stops once the manufacturer is
                /// settled, and every later block tests the task value before reading. Members such
                /// as PrinterModel.value, PrinterContact.value and the Info object of each counter
                /// are dereferenced directly, so printerinfo is expected to arrive with those
                /// objects in place and with Ip filled.
                /// </summary>
                public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo) {
                        // Every trace call in Parse sits behind withFullTrace, so the
                        // string.Format work is done only when full tracing is on. Each message
                        // starts with ipIndex and logManufacturer in brackets, followed by the
                        // step name and, for the closing trace of a step, the value it produced.
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));
                        }
                        // task is a local copy of itask. Every task test below compares it, and
                        // nothing in the method assigns it again.
                        var task = itask;
                        // utaxdevice marks a device recognised as the alternate brand, either from
                        // the marker text read below or from the model-name test after
                        // GetPrinterModel. Once true, it steers almost every counter block to a
                        // different OID set and makes the final totals be rebuilt from
                        // per-function counters. No code in Parse sets it back to false.
                        bool utaxdevice = false;
                        // colorforcetono is set only in the model-name branch that flags a device
                        // the marker search did not already flag. In the print, copy and fax
                        // blocks it picks the first per-function OID form instead of the one other
                        // flagged devices get, and together with ColorSupport "No" it empties both
                        // color OIDs of the print-color and copy-color blocks.
                        bool colorforcetono = false;
                        // jalrovik is the tag handed to GetPrinterModel and GetSerialNumber. It
                        // starts as the class's own tag and is replaced by the alternate tag in
                        // both places where the device gets flagged. The model call therefore sees
                        // only the result of the marker test, while the serial call, which runs
                        // later, sees the result of both tests.
                        string jalrovik = "JALROVIK";
                        // The manufacturer and identification function are set with a static
                        // origin before any SNMP read, so a Discovery run that returns early still
                        // reports a manufacturer.
                        printerinfo.PrinterManufacturer.value = "Jalrovik";
                        printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
                        printerinfo.IdentificationFunction = "Jalrovik";
                        // Four values are fetched as hex strings before identification. Their
                        // converted text is used only for the marker search below. Unlike the
                        // counter reads later on, these go through GetOidHexString and need the
                        // TryToConvertHexToString step before any text comparison can work on
                        // them.
                        string kyoDesc = api.GetOidHexString("1.3.6.1.2.1.1.1.0");
                        string kyoFirmware = api.GetOidHexString("1.3.6.1.4.1.1347.40.1.1.1.8.1");
                        string kyoNet1 = api.GetOidHexString("1.3.6.1.4.1.11.2.3.9.1.1.7.0");
                        string kyoNet2 = api.GetOidHexString("1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1");
                        // Each of the four values gets a second read of the same OID when the
                        // first came back null or empty, and it is converted from hex only when a
                        // value exists, so the conversion is never called with empty input. The
                        // same read, retry and convert pattern repeats for the other three values
                        // below.
                        if(String.IsNullOrEmpty(kyoDesc)) {
                                kyoDesc = api.GetOidHexString("1.3.6.1.2.1.1.1.0");
                        }
                        if(!String.IsNullOrEmpty(kyoDesc)) {
                                kyoDesc = Functions.Functions.TryToConvertHexToString(kyoDesc);
                        }
                        if(String.IsNullOrEmpty(kyoFirmware)) {
                                kyoFirmware = api.GetOidHexString("1.3.6.1.4.1.1347.40.1.1.1.8.1");
                        }
                        if(!String.IsNullOrEmpty(kyoFirmware)) {
                                kyoFirmware = Functions.Functions.TryToConvertHexToString(kyoFirmware);
                        }
                        if(String.IsNullOrEmpty(kyoNet1)) {
                                kyoNet1 = api.GetOidHexString("1.3.6.1.4.1.11.2.3.9.1.1.7.0");
                        }
                        if(!String.IsNullOrEmpty(kyoNet1)) {
                                kyoNet1 = Functions.Functions.TryToConvertHexToString(kyoNet1);
                        }
                        if(String.IsNullOrEmpty(kyoNet2)) {
                                kyoNet2 = api.GetOidHexString("1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1");
                        }
                        if(!String.IsNullOrEmpty(kyoNet2)) {
                                kyoNet2 = Functions.Functions.TryToConvertHexToString(kyoNet2);
                        }
                        // The marker is matched case-insensitively by upper-casing both sides.
                        // vendor must start with it, while the four device texts only need to
                        // contain it somewhere. A match in any of the five sets the alternate tag,
                        // the alternate manufacturer name with a static origin, and utaxdevice.
                        // Example: a vendor string without the marker but a firmware text
                        // containing it in lower case still flags the device.
                        if(vendor.ToUpper().StartsWith("UTAX".ToUpper()) || kyoDesc.ToUpper().Contains("UTAX") || kyoFirmware.ToUpper().Contains("UTAX") || kyoNet1.ToUpper().Contains("UTAX") || kyoNet2.ToUpper().Contains("UTAX")) {
                                jalrovik = "UTAX_TA";
                                printerinfo.PrinterManufacturer.value = "Triumph Adler";
                                printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
                                printerinfo.IdentificationFunction = "Triumph Adler";
                                utaxdevice = true;
                        }
                        // For Discovery only the identification above is needed, so the method
                        // returns before the model is read and before any counter, alert or supply
                        // query.
                        if(task == Task.Discovery) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End"));
                                }
                                return;
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model"));
                        }
                        // The model is read from this OID through GetPrinterModel, which receives
                        // printerinfo and the current tag. Nearly every later branch keys on
                        // PrinterModel.value through ToUpper with StartsWith or Contains, or
                        // through the ModelMatcher helpers, so a different model string here
                        // changes which OIDs every counter block uses.
                        string modelOid = "1.3.6.1.2.1.25.3.2.1.3.1";
                        api.GetPrinterModel(modelOid, "", printerinfo, jalrovik);
                        // PrinterManufacturer.value was set to non-empty text above, so this early
                        // return is taken only if GetPrinterModel has emptied the manufacturer as
                        // well as leaving no model. Parse then ends with the identification fields
                        // only.
                        if(printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
                                }
                                return;
                        }
                        // The outer test is case-sensitive and needs both substrings, the second
                        // with its trailing space. Inside, the upper-cased name is checked for one
                        // specific model text, and that model is flagged without colorforcetono.
                        // Any other name that passes the outer test is flagged only if the marker
                        // search did not flag it already, and only then is colorforcetono set.
                        // Example: a device already flagged by its description keeps
                        // colorforcetono false here.
                        if(printerinfo.PrinterModel.value.Contains("CD") && printerinfo.PrinterModel.value.Contains("DC ")) {
                                if(printerinfo.PrinterModel.value.ToUpper().Contains("DCC 2930")) {
                                        jalrovik = "UTAX_TA";
                                        printerinfo.PrinterManufacturer.value = "Triumph Adler";
                                        printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
                                        printerinfo.IdentificationFunction = "Triumph Adler";
                                        utaxdevice = true;
                                } else {
                                        if(!utaxdevice) {
                                                jalrovik = "UTAX_TA";
                                                printerinfo.PrinterManufacturer.value = "Triumph Adler";
                                                printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
                                                printerinfo.IdentificationFunction = "Triumph Adler";
                                                utaxdevice = true;
                                                colorforcetono = true;
                                        }
                                }
                        }
                        // This second model trace runs after the name-based flagging, so it shows
                        // the model text that all later branches test, next to a manufacturer that
                        // may have just changed.
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));
                        }
                        // Two OIDs go to GetSerialNumber together with the tag, which by now
                        // reflects both the marker test and the model-name test.
                        string serialOid1 = "1.3.6.1.4.1.1347.43.5.1.1.28.1";
                        string serialOid2 = "1.3.6.1.2.1.43.5.1.1.17.1";
                        printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialOid1, serialOid2, jalrovik);
                        // An empty serial triggers one repeat of the identical call, and the
                        // second result replaces the first whatever it holds.
                        if(printerinfo.PrinterSerialNumber.value.Length == 0) {
                                printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialOid1, serialOid2, jalrovik);
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
                        }

                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress"));
                        }
                        // The MAC address is requested with the device IP from printerinfo.Ip and
                        // a true flag; the result replaces MacAddress on every non-Discovery run.
                        printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));
                        }
                        // The name lookup receives the final manufacturer and model values, which
                        // is why it runs after both flag tests. A change to the manufacturer made
                        // after this point would not reach the name.
                        string nameOid = "1.3.6.1.4.1.1536.1.3.5.2.23.0";
                        string nameOid2 = "1.3.6.1.4.1.1347.40.10.1.1.5.1";
                        printerinfo.PrinterName = api.GetPrinterName(nameOid, nameOid2, printerinfo.PrinterManufacturer.value, printerinfo.PrinterModel.value);
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));
                        }
                        // kyoDate is an empty string passed by value. C# strings are immutable, so
                        // GetInstallDate cannot change it, and the trace below reads the install
                        // date back from printerinfo.InstallDate instead.
                        string kyoDate = "";
                        api.GetInstallDate(kyoDate, printerinfo);
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));
                        }
                        // The part-number lookup also starts from an empty string, but its result
                        // is assigned straight to PrinterModelNumber rather than written through
                        // printerinfo.
                        string kyoPartNumber = "";
                        printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(kyoPartNumber);
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));
                        }
                        // The firmware version comes from a single OID. The three further
                        // arguments are empty strings, so no alternative OID is offered from here.
                        string firmOid = "1.3.6.1.4.1.1347.43.5.4.1.5.1.1";
                        printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmOid, "", "", "");
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));
                        }
                        // Location is overwritten on every non-Discovery run, unlike contact
                        // below, which is kept when it is already present.
                        string locOid = "1.3.6.1.2.1.1.6.0";
                        printerinfo.PrinterLocation = api.GetPrinterLocation(locOid, "");
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
                        }
                        // Contact is queried only when printerinfo has none yet, so a contact
                        // filled before Parse was called survives. The second argument is a local
                        // empty string.
                        if(String.IsNullOrEmpty(printerinfo.PrinterContact.value)) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));
                                }
                                string contOid = "1.3.6.1.2.1.1.4.0";
                                string vendor1 = "";
                                printerinfo.PrinterContact = api.GetPrinterContact(contOid, vendor1);
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
                                }

                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));
                        }
                        // NetworkSupport is fixed to "Yes" with a static origin.
                        // DefineDeviceParameters then gets the utaxdevice flag, and the trace
                        // after it prints DeviceType, LargeSupport and ColorSupport. Later steps
                        // test those same fields for emptiness to decide whether a value was
                        // already settled or still has to be read.
                        printerinfo.NetworkSupport.value = "Yes";
                        printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
                        DefineDeviceParameters(api, printerinfo, utaxdevice);
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer", printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
                        }
                        // Laser support is read over SNMP only when nothing has set it yet. A
                        // value already present is kept and traced as static. The two supply OIDs
                        // passed to GetLaserSupport differ only in their last index.
                        if(String.IsNullOrEmpty(printerinfo.LaserSupport.value)) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));
                                }
                                string phyOid = "1.3.6.1.2.1.43.10.2.1.2.1.1";
                                string kyoSuppId = "1.3.6.1.2.1.43.11.1.1.5.1.1";
                                string kyoSuppId2 = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                                printerinfo.LaserSupport = api.GetLaserSupport(phyOid, kyoSuppId, kyoSuppId2, printerinfo);
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value));
                                }
                        } else {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
                                }

                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex"));
                        }
                        // Duplex support comes from GetDuplexSupport on every non-Discovery run,
                        // with no OID passed from here.
                        printerinfo.DuplexSupport = api.GetDuplexSupport();
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
                        }
                        // Color support is settled before any counter block because the
                        // TotalColor, print-color, copy-color, fax and page-size code all compare
                        // ColorSupport.value with "Yes" or "No". On Alert and Parts runs this step
                        // is skipped and ColorSupport stays as DefineDeviceParameters left it.
                        if(task == Task.Meters || task == Task.Supply || task == Task.Full) {
                                if(String.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
                                        if(withFullTrace) {
                                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));
                                        }
                                        string colOid = "1.3.6.1.2.1.43.10.2.1.6.1.1";
                                        string kyoSuppId = "1.3.6.1.2.1.43.11.1.1.5.1.2";
                                        // GetColorSupport gets one OID, one supply OID and
                                        // printerinfo. The supply OID here is the second of the
                                        // two used for laser support above.
                                        printerinfo.ColorSupport = api.GetColorSupport(colOid, kyoSuppId, printerinfo);
                                        if(withFullTrace) {
                                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value));
                                        }
                                } else {
                                        if(withFullTrace) {
                                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value));
                                        }

                                }
                        }
                        // Alert and front-panel text come from one OID each, with a null second
                        // argument. A PrintMibAlertParser built on the same api then produces the
                        // JSON alert string stored in JsonAlerts. The parser is created for this
                        // call and is not kept anywhere.
                        if(task == Task.Alert || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));
                                }
                                string alertDescOid = "1.3.6.1.2.1.43.18.1.1.8.1";
                                string lcdOid = "1.3.6.1.2.1.43.16.5.1.2.1.1";
                                printerinfo.Alert = api.GetPrinterAlert(alertDescOid, null);
                                printerinfo.FrontPanel = api.GetPrinterFrontPanel(lcdOid, null);
                                PrintMibAlertParser alertParser = new PrintMibAlertParser(api);
                                string alertJson = alertParser.BuildJsonAlertString(api, null);
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", alertJson));
                                }
                                printerinfo.JsonAlerts = alertJson;
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel", printerinfo.Alert.value, printerinfo.FrontPanel.value));
                                }
                        }
                        if(task == Task.Supply || task == Task.Full) {
                                // snmpStatus is a class field that is reset to SnmpStatus.None
                                // before GetSupply runs. The engine and TotalMono reads later
                                // overwrite it through their out argument. The Black, Cyan,
                                // Magenta and Yellow values traced after GetSupply feed the color
                                // inference near the end of Parse.
                                snmpStatus = SnmpStatus.None;
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));
                                }
                                GetSupply(api, printerinfo);
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer, "Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
                                }
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount"));
                        }
                        // The EngineCount OIDs are chosen by a series of tests in which the last
                        // matching assignment wins. First an if-else chain on the family and on
                        // name prefixes sets engOid1, then separate prefix tests adjust either
                        // OID, then three family sublists, and finally utaxdevice replaces
                        // engOid2. Reordering these tests changes the result for any name that
                        // matches more than one of them.
                        string engOid1 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                        string engOid2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                        // ModelStartsWith against the class field taskalfaModels is the family
                        // test reused throughout Parse. A family model gets the same OID that
                        // engOid1 already held by default.
                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                engOid1 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C5300")) {
                                engOid1 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C10")) {
                                // Two branches of this chain give engOid1 the OID that engOid2
                                // holds by default, so for those names both reads in the fallback
                                // below target one OID unless a later test changes engOid2.
                                engOid1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-39")) {
                                engOid1 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                engOid1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                        }
                        // These standalone prefix tests run after the chain and override it. Two
                        // of them replace engOid2, one replaces engOid1, and the last sets both
                        // OIDs to the same value.
                        if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-40")) {
                                engOid2 = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1";
                        }
                        if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2100") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3140")) {
                                engOid2 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                        }
                        if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830")) {
                                engOid1 = "1.3.6.1.4.1.1347.43.10.1.1.8.1.1";
                        }
                        if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000")) {
                                engOid1 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                                engOid2 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                        }
                        // taskalfaModels300420 is declared here, outside any task test, because
                        // the combination block in the meters code reuses it to fill EngineCount
                        // from TotalMono for the same models whose engine OIDs are both emptied
                        // here.
                        string[] taskalfaModels300420 = { "300i", "420i" };
                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModels300420)) {
                                engOid1 = "";
                                engOid2 = "";
                        }
                        string[] taskalfaModels2 = { "5500i", "5501i", "6500i", "6501i", "8002i", "8003i", "7003i" };
                        // For this family sublist engOid1 is set to its usual value and engOid2 is
                        // emptied, so the second stage of the fallback below is given an empty
                        // OID.
                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModels2)) {
                                engOid1 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                                engOid2 = "";
                        }
                        // A family model whose name contains this model number gets its own pair
                        // of OIDs, overriding the sublists above because this test comes after
                        // them.
                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, "3212i")) {
                                engOid1 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                                engOid2 = "1.3.6.1.4.1.1347.42.2.5.1.1.3.1";
                        }
                        // This test is last so that, for flagged devices, engOid2 is this OID
                        // whatever the model tests chose. engOid1 is left as chosen.
                        if(utaxdevice) {
                                engOid2 = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                        }

                        // The read order is engOid1, a repeat of engOid1 if it gave 0, then
                        // engOid2 with its own repeat, with 0 taken as no reading at each step.
                        // The origin names the OID of the last stage attempted, so when every read
                        // gives 0 it points at engOid2. Example: engOid1 gives 0 twice and engOid2
                        // gives 48210, so EngineCount is 48210 with engOid2 as origin.
                        printerinfo.EngineCount.value = api.GetOidNumber(engOid1, 0, out snmpStatus);
                        printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engOid1);
                        if(printerinfo.EngineCount.value == 0) {
                                printerinfo.EngineCount.value = api.GetOidNumber(engOid1, 0, out snmpStatus);
                        }
                        if(printerinfo.EngineCount.value == 0) {
                                printerinfo.EngineCount.value = api.GetOidNumber(engOid2, 0, out snmpStatus);
                                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(engOid2);
                                if(printerinfo.EngineCount.value == 0) {
                                        printerinfo.EngineCount.value = api.GetOidNumber(engOid2, 0, out snmpStatus);
                                }
                        }
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]- [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value));
                        }
                        // TotalMono follows the same last-match-wins pattern: a default OID,
                        // emptied for flagged devices and for family names in taskalfaModels2b,
                        // then prefix tests that each replace it. A name that matches a short
                        // prefix and also a longer one tested later ends with the later OID, for
                        // example a name matching both the first prefix test and one entry of the
                        // five-prefix group right after it.
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalMono"));
                                }
                                string totalMonoOid = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1";
                                // Flagged devices start from an empty OID. In any case, their
                                // TotalMono is rebuilt from per-function sums in the combination
                                // block and again in the final totals block, both of which run on
                                // the same task values as this block.
                                if(utaxdevice) {
                                        totalMonoOid = "";
                                }
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        // taskalfaModels2b lists the family models whose TotalMono
                                        // OID is emptied. It is not identical to taskalfaModels3b
                                        // in the TotalColor block, so the two lists have to be
                                        // edited separately.
                                        string[] taskalfaModels2b = { "180", "181", "221", "265CI", "266CI", "300I", "350CI", "351CI", "352CI", "356CI", "358CI", "400I", "420I", "2200", "2201", "2550", "2551", "2552", "2553", "2554CI", "3010", "3011", "3050", "3051", "3212", "3252", "3253", "3500", "3501", "3510", "3511", "3551", "4002", "4012", "4052CI", "4053CI", "4054CI", "4500", "4501", "4551", "5002", "5003", "5052", "5054CI", "6002", "6003", "5500I", "5501I", "5501", "5551", "6052", "6500I", "6501I", "8002I", "8003I", "7003i", "8052" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels2b)) {
                                                totalMonoOid = "";
                                        }
                                }
                                // These names take the OID that serves as the default second
                                // engine OID, so TotalMono and EngineCount may read one counter
                                // for them. The next test overrides it for names that also match
                                // the longer prefixes there.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-20")) {
                                        totalMonoOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                                }
                                // This group takes the OID that is also the default first engine
                                // OID.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2100") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3140") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-39") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-40")) {
                                        totalMonoOid = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26")) {
                                        totalMonoOid = "";
                                }
                                // This group takes the OID that the engine block chose as its
                                // engOid1, so TotalMono and EngineCount read the same counter
                                // unless a later test changed engOid1.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830")) {
                                        totalMonoOid = "1.3.6.1.4.1.1347.43.10.1.1.8.1.1";
                                }
                                // This prefix uses the OID that the engine block assigned to both
                                // of its engine OIDs.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000")) {
                                        totalMonoOid = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                                }
                                // For this prefix the default OID is set back even if an earlier
                                // test changed it, and names containing one model number are
                                // emptied again. That model is one of the ecosysModels names whose
                                // TotalMono and TotalColor are rebuilt from function counters in
                                // the combination block.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        totalMonoOid = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1";
                                        if(printerinfo.PrinterModel.value.ToUpper().Contains("M5526")) {
                                                totalMonoOid = "";
                                        }
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        totalMonoOid = "";
                                }
                                // One read with a single repeat on 0. snmpStatus is overwritten by
                                // whichever call ran last.
                                printerinfo.TotalMono.value = api.GetOidNumber(totalMonoOid, 0, out snmpStatus);
                                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(totalMonoOid);
                                if(printerinfo.TotalMono.value == 0) {
                                        printerinfo.TotalMono.value = api.GetOidNumber(totalMonoOid, 0, out snmpStatus);
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]- [{3}]", ipIndex, logManufacturer, "TotalMono", printerinfo.TotalMono.value));
                                }
                        }

                        // TotalColor uses the same OID selection pattern, but the read happens
                        // only for devices that are not flagged and whose ColorSupport is "Yes".
                        // For flagged devices TotalColor is left to the sums in the combination
                        // block.
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalColor"));
                                }
                                // The default color OID differs from the TotalMono default only in
                                // its last index.
                                string totalColorOid = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2";
                                if(utaxdevice) {
                                        totalColorOid = "";
                                }
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        string[] taskalfaModels3b = { "180", "181", "221", "265CI", "266CI", "300I", "350CI", "351CI", "352CI", "356CI", "358CI", "400I", "420I", "2200", "2201", "2550", "2551", "2552", "2553", "2554CI", "3010", "3011", "3050", "3051", "3212", "3252", "3253", "3500", "3501", "3510", "3511", "3551", "4002", "4012", "4052CI", "4053CI", "4054CI", "4500", "4501", "4551", "5002", "5003", "5052", "5054CI", "5500I", "5501I", "5501", "5551", "6002", "6003", "6004", "6052", "6500I", "6501I", "8002I", "8003I", "7003i", "8052" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels3b)) {
                                                totalColorOid = "";
                                        }
                                }
                                // These mono-only prefixes get an empty color OID, matching the
                                // empty print-color and copy-color OIDs chosen for the same five
                                // prefixes further down.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000")) {
                                        totalColorOid = "";
                                }
                                // For this group ColorSupport is forced to "Yes" here, before the
                                // read test below, while the OID is emptied. Their TotalColor is
                                // then rebuilt as print color plus copy color in the combination
                                // block. Because this block runs only on Meters and Full, the
                                // forced value is written only on those runs.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26")) {
                                        printerinfo.ColorSupport.value = "Yes";
                                        printerinfo.ColorSupport.origin = Origin.SetStaticOrigin();
                                        totalColorOid = "";
                                }
                                // One of these two model texts is the one flagged by the name test
                                // near the top of Parse, so for that model the read below is
                                // skipped through utaxdevice as well.
                                if(printerinfo.PrinterModel.value.ToUpper().Contains("DCC 2725") || printerinfo.PrinterModel.value.ToUpper().Contains("DCC 2930")) {
                                        totalColorOid = "";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        totalColorOid = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2";
                                        if(printerinfo.PrinterModel.value.ToUpper().Contains("M5526")) {
                                                totalColorOid = "";
                                        }
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        totalColorOid = "";
                                }
                                if(!utaxdevice && printerinfo.ColorSupport.value == "Yes") {
                                        // The derivation below relies on EngineCount having been
                                        // read already, which is why the engine block runs before
                                        // this one. The read itself has one repeat on 0.
                                        printerinfo.TotalColor.value = api.GetOidNumber(totalColorOid, 0, out snmpStatus);
                                        printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(totalColorOid);
                                        if(printerinfo.TotalColor.value == 0) {
                                                printerinfo.TotalColor.value = api.GetOidNumber(totalColorOid, 0, out snmpStatus);
                                        }
                                        // Names with the excluded prefix keep TotalColor as read
                                        // and get no derivation here.
                                        if(!printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                                if(printerinfo.TotalMono.value == 0) {
                                                        // When TotalMono is still 0 and the color reading
                                                        // equals EngineCount, the reading is taken as the
                                                        // whole engine count and moved to TotalMono.
                                                        // Example: TotalColor 7400 and EngineCount 7400 give
                                                        // TotalMono 7400 and TotalColor 0, and the step
                                                        // below then computes TotalColor as 7400 minus 7400,
                                                        // which is 0.
                                                        if(printerinfo.TotalColor.value == printerinfo.EngineCount.value) {
                                                                printerinfo.TotalMono.value = printerinfo.TotalColor.value;
                                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalColor");
                                                                printerinfo.TotalColor.value = 0;
                                                        } else if(printerinfo.EngineCount.value > printerinfo.TotalColor.value) {
                                                                // Otherwise mono is derived by subtraction. Example:
                                                                // EngineCount 5000 minus TotalColor 1200 gives
                                                                // TotalMono 3800. When TotalColor is greater than
                                                                // EngineCount, TotalMono stays 0 for the later
                                                                // fallbacks.
                                                                printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                                                        }
                                                }
                                                // A zero TotalColor is replaced by EngineCount minus
                                                // TotalMono, with a calculated origin. Example:
                                                // EngineCount 5000 and TotalMono 3800 give
                                                // TotalColor 1200. With EngineCount and TotalMono
                                                // both 0 the result is 0.
                                                if(printerinfo.TotalColor.value == 0) {
                                                        printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
                                                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
                                                }
                                                // For these family color models both counters are
                                                // replaced by new Info_Int objects, which drops the
                                                // values and origins set just above, so the
                                                // combination and final blocks work from whatever
                                                // the new objects hold.
                                                string[] taskalfaModels3c = { "350ci", "351ci", "352ci", "356ci", "358ci" };
                                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModels3c)) {
                                                        printerinfo.TotalMono = new Info_Int();
                                                        printerinfo.TotalColor = new Info_Int();
                                                }
                                        }
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]- [{3}]", ipIndex, logManufacturer, "TotalColor", printerinfo.TotalColor.value));
                                }

                        }
                        // The print-mono OIDs are picked from defaults, then a flagged-device
                        // branch, then family and prefix overrides, with the last matching
                        // assignment winning. How the chosen pair is read depends on the branch at
                        // the end of this block: some branches sum both OIDs, one reads only
                        // prnMono, and the rest try prnMono2 first and fall back to prnMono.
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintMono"));
                                }
                                // The per-function OIDs share a stem. In the first form the
                                // function index sits in the last position and in the second form
                                // in the second-to-last, and the print, copy and fax blocks use 1,
                                // 2 and 4 there. Example: the copy-mono defaults below differ from
                                // these two only in that index.
                                string prnMono = "1.3.6.1.4.1.1347.42.3.1.1.1.1.1";
                                string prnMono2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1";
                                if(utaxdevice) {
                                        // Among flagged devices, colorforcetono keeps the first
                                        // per-function OID, and the others get the OID that
                                        // prnMono2 holds by default. prnMono2 then becomes the
                                        // first per-function OID for ColorSupport "No" and is
                                        // emptied otherwise.
                                        if(colorforcetono) {
                                                prnMono = "1.3.6.1.4.1.1347.42.3.1.1.1.1.1";
                                        } else {
                                                prnMono = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1";
                                        }
                                        if(printerinfo.ColorSupport.value == "No") {
                                                prnMono2 = "1.3.6.1.4.1.1347.42.3.1.1.1.1.1";
                                        } else {
                                                prnMono2 = "";
                                        }
                                        string[] taskalfaModels3 = { "CLP 3630", "CLP 3726", "P-C2160", "P-C3060", "P-C3560", "P-C4070", "P-C3062DN" };
                                        string[] taskalfaModels4 = { "P-C2650", "P-C2660", "P-C2665", "P-C3562" };
                                        // Flagged printer-only models listed here use a single
                                        // OID. Names in the second list qualify only when the
                                        // upper-cased name lacks the three-letter marker tested,
                                        // so a variant with the same number and that marker keeps
                                        // the choice above. These lists are local to this block;
                                        // the print-color and copy blocks hold their own copies
                                        // with one more entry.
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels3) || (ModelMatcher.ModelContains(printerinfo, taskalfaModels4) && !printerinfo.PrinterModel.value.ToUpper().Contains("MFP"))) {
                                                prnMono = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1";
                                                prnMono2 = "";
                                        }
                                }
                                // For family models the pair is replaced outright, even for
                                // flagged devices, because this test comes after the flagged
                                // branch. Five ci names then drop the second OID, and names in
                                // taskalfaModels5 switch to the single first-form OID.
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        prnMono = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1";
                                        prnMono2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2";
                                        if(printerinfo.PrinterModel.value.ToUpper().Contains("265CI") || printerinfo.PrinterModel.value.ToUpper().Contains("266CI") || printerinfo.PrinterModel.value.ToUpper().Contains("350CI") || printerinfo.PrinterModel.value.ToUpper().Contains("351CI") || printerinfo.PrinterModel.value.ToUpper().Contains("352CI")) {
                                                prnMono2 = "";
                                        }
                                        string[] taskalfaModels5 = { "180", "181", "221", "300I", "400I", "420I", "2200", "2201", "3010", "3011", "3200i", "3212", "3500", "3501", "3510", "3511", "4002", "4012", "4500", "4501", "5002", "5003", "7003i", "5500I", "5501I", "5501", "6002", "6003", "6004", "6500I", "6501I", "8002I", "8003I", "5004I", "4000I", "4004I" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels5)) {
                                                prnMono = "1.3.6.1.4.1.1347.42.3.1.1.1.1.1";
                                                prnMono2 = "";
                                        }
                                }
                                // The remaining prefix tests each replace prnMono, and some also
                                // prnMono2. They run after the family test, so a name that matches
                                // one of them overrides anything chosen above.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C5300")) {
                                        prnMono = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C10")) {
                                        prnMono = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.2";
                                }

                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-20")) {
                                        prnMono = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2100") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-39") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-40")) {
                                        prnMono = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                                }
                                // This group also empties prnMono2. These names reach the last
                                // read branch, where the prnMono2 attempt comes first and prnMono
                                // is read when that attempt gives 0.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830")) {
                                        prnMono = "1.3.6.1.4.1.1347.43.10.1.1.8.1.1";
                                        prnMono2 = "";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000")) {
                                        prnMono = "1.3.6.1.2.1.43.10.2.1.4.1.1";
                                }
                                // This prefix gets the same pair the family test assigns by
                                // default, and it is read by summing both, like the family.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        prnMono = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1";
                                        prnMono2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2";
                                }
                                // For these two prefixes prnMono becomes the OID that prnMono2
                                // holds by default, so for unflagged names both attempts in the
                                // last read branch target one OID.
                                if((printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26"))) {
                                        prnMono = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1";
                                }

                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        prnMono = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.1";
                                }
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        // Family models add both reads together and repeat the
                                        // pair once when the sum is 0, and the origin lists both
                                        // OIDs.
                                        printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                        printerinfo.TotalPrintMono.value += api.GetOidNumber(prnMono2);
                                        printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(prnMono, prnMono2);
                                        if(printerinfo.TotalPrintMono.value == 0) {
                                                printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                                printerinfo.TotalPrintMono.value += api.GetOidNumber(prnMono2);
                                        }
                                } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C5300")) {
                                        // This prefix reads only prnMono, with one repeat on 0;
                                        // prnMono2 is ignored for it.
                                        printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                        printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(prnMono);
                                        if(printerinfo.TotalPrintMono.value == 0) {
                                                printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                        }
                                } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        // This prefix is read like the family, summing both OIDs
                                        // with one repeat of the pair on 0.
                                        printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                        printerinfo.TotalPrintMono.value += api.GetOidNumber(prnMono2);
                                        printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(prnMono, prnMono2);
                                        if(printerinfo.TotalPrintMono.value == 0) {
                                                printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                                printerinfo.TotalPrintMono.value += api.GetOidNumber(prnMono2);
                                        }
                                } else {
                                        // Every other model tries prnMono2 first, with one repeat
                                        // on 0, and only then prnMono, and the origin follows
                                        // whichever OID was attempted last. Example: prnMono2
                                        // gives 0 twice and prnMono gives 15230, so TotalPrintMono
                                        // is 15230 with prnMono as origin.
                                        printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono2);
                                        printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(prnMono2);
                                        if(printerinfo.TotalPrintMono.value == 0) {
                                                printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono2);
                                        }
                                        if(printerinfo.TotalPrintMono.value == 0) {
                                                printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(prnMono);
                                                if(printerinfo.TotalPrintMono.value == 0) {
                                                        printerinfo.TotalPrintMono.value = api.GetOidNumber(prnMono);
                                                }
                                        }
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]- [{3}]", ipIndex, logManufacturer, "PrintMono", printerinfo.TotalPrintMono.value));
                                }
                        }
                        // The print-color OIDs come from one default, a flagged-device pair, then
                        // family and prefix overrides. Only prnColor1 is read for unflagged
                        // devices; prnColor2 is added only for flagged devices.
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintColor"));
                                }
                                string prnColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3";
                                string prnColor2 = "";
                                if(utaxdevice) {
                                        // A flagged device detected from its model name with
                                        // ColorSupport "No" gets no color OIDs, and every other
                                        // flagged device sums two per-function columns of the
                                        // second form. The printer-only list then switches to a
                                        // single OID, with the same marker rule for the second
                                        // list as in the print-mono block.
                                        if(colorforcetono && printerinfo.ColorSupport.value == "No") {
                                                prnColor1 = "";
                                                prnColor2 = "";
                                        } else {
                                                prnColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2";
                                                prnColor2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3";
                                        }
                                        string[] taskalfaModels3 = { "CLP 3630", "CLP 3726", "P-C2160", "P-C3060", "P-C3560", "P-C4070", "P-C3062DN", "P-C4063DN" };
                                        string[] taskalfaModels4 = { "P-C2650", "P-C2660", "P-C2665", "P-C3562" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels3) || (ModelMatcher.ModelContains(printerinfo, taskalfaModels4) && !printerinfo.PrinterModel.value.ToUpper().Contains("MFP"))) {
                                                prnColor1 = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2";
                                                prnColor2 = "";
                                        }
                                }
                                // Family models get one of two OIDs depending on the five ci
                                // names. prnColor2 is untouched here, so a flagged family device
                                // still adds its prnColor2 reading.
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        if(printerinfo.PrinterModel.value.ToUpper().Contains("265CI") || printerinfo.PrinterModel.value.ToUpper().Contains("266CI") || printerinfo.PrinterModel.value.ToUpper().Contains("350CI") || printerinfo.PrinterModel.value.ToUpper().Contains("351CI") || printerinfo.PrinterModel.value.ToUpper().Contains("352CI")) {
                                                prnColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2";
                                        } else {
                                                prnColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.3";
                                        }
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C5300")) {
                                        prnColor1 = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C10")) {
                                        prnColor1 = "1.3.6.1.4.1.367.3.2.1.2.19.5.1.9.3";
                                }
                                // The mono-only group has both color OIDs emptied, in line with
                                // the TotalColor block.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000")) {
                                        prnColor1 = "";
                                        prnColor2 = "";
                                }
                                // These two prefixes use the same column as the five ci family
                                // names above.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26")) {
                                        prnColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        prnColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.1.2";
                                }
                                // TotalPrintColor is zeroed first so that devices without color
                                // support report 0 instead of an earlier value.
                                printerinfo.TotalPrintColor.value = 0;
                                if(printerinfo.ColorSupport.value == "Yes") {
                                        printerinfo.TotalPrintColor.value = api.GetOidNumber(prnColor1);
                                        printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(prnColor1);
                                        if(printerinfo.TotalPrintColor.value == 0) {
                                                printerinfo.TotalPrintColor.value = api.GetOidNumber(prnColor1);
                                        }
                                        // For flagged devices the prnColor2 reading, with one
                                        // repeat on 0, is added even when it is 0, and its OID is
                                        // appended to the existing origin. Example: prnColor1 2100
                                        // and prnColor2 340 give TotalPrintColor 2440.
                                        if(utaxdevice) {
                                                int tempColor = 0;
                                                tempColor = api.GetOidNumber(prnColor2);
                                                if(tempColor == 0) {
                                                        tempColor = api.GetOidNumber(prnColor2);
                                                }
                                                printerinfo.TotalPrintColor.value += tempColor;
                                                printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, prnColor2);
                                        }
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]- [{3}]", ipIndex, logManufacturer, "PrintColor", printerinfo.TotalPrintColor.value));
                                }
                        }
                        // The copy-mono OIDs follow the print-mono pattern. The branch at the end
                        // sums both OIDs for family names and for the prefix tested together with
                        // them, and otherwise tries copyMono2 first and falls back to copyMono1.
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyMono"));
                                }
                                string copyMono1 = "1.3.6.1.4.1.1347.42.3.1.1.1.1.2";
                                string copyMono2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1";
                                // For flagged devices, colorforcetono picks the first per-function
                                // copy OID, and other flagged devices get the default second OID
                                // as copyMono1. copyMono2 holds the first OID only when
                                // ColorSupport is "No". The printer-only names listed below have
                                // both copy OIDs emptied.
                                if(utaxdevice) {
                                        if(colorforcetono) {
                                                copyMono1 = "1.3.6.1.4.1.1347.42.3.1.1.1.1.2";
                                        } else {
                                                copyMono1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1";
                                        }
                                        if(printerinfo.ColorSupport.value == "No") {
                                                copyMono2 = "1.3.6.1.4.1.1347.42.3.1.1.1.1.2";
                                        } else {
                                                copyMono2 = "";
                                        }
                                        string[] taskalfaModels3 = { "CLP 3630", "CLP 3726", "P-C2160", "P-C3060", "P-C3560", "P-C4070", "P-C3062DN", "P-C4063DN" };
                                        string[] taskalfaModels4 = { "P-C2650", "P-C2660", "P-C2665", "P-C3562" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels3) || (ModelMatcher.ModelContains(printerinfo, taskalfaModels4) && !printerinfo.PrinterModel.value.ToUpper().Contains("MFP"))) {
                                                copyMono1 = "";
                                                copyMono2 = "";
                                        }
                                }
                                // For this group both OIDs are set to the same value, so the two
                                // attempts in the fallback branch read one counter.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26")) {
                                        copyMono1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1";
                                        copyMono2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        copyMono1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000")) {
                                        copyMono1 = "";
                                        copyMono2 = "";
                                }
                                // This test runs after the prefix tests above and wins over them
                                // for the names it matches. The read happens inside this branch,
                                // so these names never reach the fallback path below.
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) || printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        copyMono1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.1";
                                        copyMono2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2";
                                        // Five ci names drop the second OID, and names in
                                        // taskalfaModels5 then switch to the single first-form
                                        // copy OID. These lists mirror those in the print-mono
                                        // block and must be kept in step by hand.
                                        if(printerinfo.PrinterModel.value.ToUpper().Contains("265CI") || printerinfo.PrinterModel.value.ToUpper().Contains("266CI") || printerinfo.PrinterModel.value.ToUpper().Contains("350CI") || printerinfo.PrinterModel.value.ToUpper().Contains("351CI") || printerinfo.PrinterModel.value.ToUpper().Contains("352CI")) {
                                                copyMono2 = "";
                                        }
                                        string[] taskalfaModels5 = { "180", "181", "221", "300I", "400I", "420I", "2200", "2201", "3010", "3011", "3200i", "3212", "3500", "3501", "3510", "3511", "4002", "4012", "4500", "4501", "5002", "5003", "5500I", "5501I", "5501", "6002", "6003", "6004", "6500I", "6501I", "8002I", "8003I", "5004I", "4000I", "4004I", "7003i" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels5)) {
                                                copyMono1 = "1.3.6.1.4.1.1347.42.3.1.1.1.1.2";
                                                copyMono2 = "";
                                        }
                                        printerinfo.TotalCopyMono.value = api.GetOidNumber(copyMono1);
                                        printerinfo.TotalCopyMono.value += api.GetOidNumber(copyMono2);
                                        printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(copyMono1, copyMono2);
                                        if(printerinfo.TotalCopyMono.value == 0) {
                                                printerinfo.TotalCopyMono.value = api.GetOidNumber(copyMono1);
                                                printerinfo.TotalCopyMono.value += api.GetOidNumber(copyMono2);
                                        }
                                } else {
                                        // Other models read copyMono2 first, repeat once on 0,
                                        // then try copyMono1 in the same way. Example: copyMono2
                                        // gives 420 on its first read, so copyMono1 is never
                                        // queried and the origin names copyMono2.
                                        printerinfo.TotalCopyMono.value = api.GetOidNumber(copyMono2);
                                        printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(copyMono2);
                                        if(printerinfo.TotalCopyMono.value == 0) {
                                                printerinfo.TotalCopyMono.value = api.GetOidNumber(copyMono2);
                                        }
                                        if(printerinfo.TotalCopyMono.value == 0) {
                                                printerinfo.TotalCopyMono.value = api.GetOidNumber(copyMono1);
                                                printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(copyMono1);
                                                if(printerinfo.TotalCopyMono.value == 0) {
                                                        printerinfo.TotalCopyMono.value = api.GetOidNumber(copyMono1);
                                                }
                                        }
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyMono", printerinfo.TotalCopyMono.value));
                                }
                        }
                        // The copy-color defaults are swapped into the opposite order for flagged
                        // devices and emptied for the flagged printer-only list. The family name
                        // sets and the prefix overrides then each set copyColor2 to empty for the
                        // names they match.
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyColor"));
                                }
                                string copyColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3";
                                string copyColor2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2";
                                if(utaxdevice) {
                                        if(colorforcetono && printerinfo.ColorSupport.value == "No") {
                                                copyColor1 = "";
                                                copyColor2 = "";
                                        } else {
                                                copyColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2";
                                                copyColor2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3";
                                        }
                                        string[] taskalfaModels3 = { "CLP 3630", "CLP 3726", "P-C2160", "P-C3060", "P-C3560", "P-C4070", "P-C3062DN", "P-C4063DN" };
                                        string[] taskalfaModels4 = { "P-C2650", "P-C2660", "P-C2665", "P-C3562" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModels3) || (ModelMatcher.ModelContains(printerinfo, taskalfaModels4) && !printerinfo.PrinterModel.value.ToUpper().Contains("MFP"))) {
                                                copyColor1 = "";
                                                copyColor2 = "";
                                        }
                                }
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        // The five ci names and the three model numbers each keep
                                        // one OID; a family name matching neither set keeps the
                                        // pair chosen above, but the second OID is never queried
                                        // for the family.
                                        if(printerinfo.PrinterModel.value.ToUpper().Contains("265CI") || printerinfo.PrinterModel.value.ToUpper().Contains("266CI") || printerinfo.PrinterModel.value.ToUpper().Contains("350CI") || printerinfo.PrinterModel.value.ToUpper().Contains("351CI") || printerinfo.PrinterModel.value.ToUpper().Contains("352CI")) {
                                                copyColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2";
                                                copyColor2 = "";
                                        }
                                        if(printerinfo.PrinterModel.value.ToUpper().Contains("5052") || printerinfo.PrinterModel.value.ToUpper().Contains("6052") || printerinfo.PrinterModel.value.ToUpper().Contains("8052")) {
                                                copyColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3";
                                                copyColor2 = "";
                                        }
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        copyColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2";
                                        copyColor2 = "";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-1920") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3820") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3830") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-4000")) {
                                        copyColor1 = "";
                                        copyColor2 = "";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26")) {
                                        copyColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.2";
                                        copyColor2 = "";
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        copyColor1 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.2.3";
                                        copyColor2 = "";
                                }
                                // The reading happens only with ColorSupport "Yes", and the
                                // zeroing sits inside that test too, so otherwise TotalCopyColor
                                // keeps whatever it held.
                                if(printerinfo.ColorSupport.value == "Yes") {
                                        printerinfo.TotalCopyColor.value = 0;

                                        printerinfo.TotalCopyColor.value = api.GetOidNumber(copyColor1);
                                        printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(copyColor1);
                                        if(printerinfo.TotalCopyColor.value == 0) {
                                                printerinfo.TotalCopyColor.value = api.GetOidNumber(copyColor1);
                                        }
                                        // copyColor2 is added only when it is set, the device is
                                        // not in the family, and the reading is positive, so
                                        // family models skip the second query altogether. Example:
                                        // copyColor1 900 and copyColor2 150 give 1050 with both
                                        // OIDs in the origin, while a second reading of 0 leaves
                                        // 900 and the origin unchanged.
                                        if(copyColor2 != "") {
                                                int tempColor;
                                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                                        tempColor = 0;
                                                } else {
                                                        tempColor = api.GetOidNumber(copyColor2);
                                                }
                                                if(tempColor > 0) {
                                                        printerinfo.TotalCopyColor.value += tempColor;
                                                        printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, copyColor2);
                                                }
                                        }
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyColor", printerinfo.TotalCopyColor.value));
                                }
                        }
                        // These three totals live outside the meters test because the combination
                        // block and the final totals block both use them. They stay 0 for
                        // unflagged devices. For flagged color devices they hold the three fax
                        // readings separately, so the mono and color totals can each take their
                        // own part later.
                        int funcTotal = 0;
                        int copyTotal = 0;
                        int fcTotal = 0;
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Fax"));
                                }
                                string faxOid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.4";
                                string faxOid2 = "";
                                string faxOid3 = "";
                                // Flagged devices detected by name, and flagged devices with
                                // ColorSupport "No", keep the single default fax OID. Other
                                // flagged devices get three per-function columns of the second
                                // form.
                                if(utaxdevice) {
                                        if(colorforcetono) {
                                                faxOid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.4";
                                                faxOid2 = "";
                                                faxOid3 = "";
                                        } else {
                                                if(printerinfo.ColorSupport.value == "No") {
                                                        faxOid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.4";
                                                        faxOid2 = "";
                                                        faxOid3 = "";
                                                } else {
                                                        faxOid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.4.1";
                                                        faxOid2 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.4.2";
                                                        faxOid3 = "1.3.6.1.4.1.1347.42.3.1.2.1.1.4.3";
                                                }
                                        }
                                }
                                // The prefix test and the family list taskalfaModel2 switch to a
                                // different single OID, and the prefix test after them replaces
                                // faxOid again. faxOid2 and faxOid3 are untouched by these tests.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        faxOid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.3";
                                }
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        string[] taskalfaModel2 = { "265CI", "266CI", "3212", "4002", "4012", "5002", "5003", "6002", "6003", "6004", "6500I", "8002I", "8003I", "7003I" };
                                        if(ModelMatcher.ModelContains(printerinfo, taskalfaModel2)) {
                                                faxOid = "1.3.6.1.4.1.1347.42.3.1.1.1.1.3";
                                        }
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        faxOid = "1.3.6.1.4.1.1347.42.3.1.2.1.1.4.1";
                                }
                                // The retry happens only on 0, so a negative first reading is kept
                                // and then clamped to 0 with its origin reset. The origin is set
                                // after the retry and before the clamp.
                                printerinfo.TotalFax.value = api.GetOidNumber(faxOid);
                                if(printerinfo.TotalFax.value == 0) {
                                        printerinfo.TotalFax.value = api.GetOidNumber(faxOid);
                                }

                                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxOid);
                                if(printerinfo.TotalFax.value < 0) {
                                        printerinfo.TotalFax.value = 0;
                                        printerinfo.TotalFax.origin = Origin.ResetOrigine();
                                }
                                // For flagged devices funcTotal keeps the first fax reading. With
                                // color support the other two columns are read once each and
                                // TotalFax becomes the sum of all three. Example: 120, 30 and 15
                                // give TotalFax 165, while funcTotal stays 120, copyTotal 30 and
                                // fcTotal 15.
                                if(utaxdevice) {
                                        funcTotal = printerinfo.TotalFax.value;
                                        if(printerinfo.ColorSupport.value == "Yes") {
                                                copyTotal = api.GetOidNumber(faxOid2);
                                                fcTotal = api.GetOidNumber(faxOid3);
                                                printerinfo.TotalFax.value = funcTotal + copyTotal + fcTotal;
                                                printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(faxOid, faxOid2, faxOid3);
                                        }
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Fax", printerinfo.TotalFax.value));
                                }
                        }
                        // This block builds combined totals from the per-function counters read
                        // above, so it must run after the print, copy and fax blocks. Later tests
                        // in it overwrite earlier ones for names that match several, and flagged
                        // devices are rebuilt last.
                        if(task == Task.Meters || task == Task.Full) {
                                string[] taskalfaModels210 = { "180", "181", "221", "300i", "400i", "420i", "2200", "2201", "3212", "3500", "3501", "4002", "4012", "4500i", "4501i", "5002", "5003", "5500i", "5501i", "6500i", "6501i", "8002i", "8003i", "7003i" };
                                // For these family models TotalPrint and TotalCopy equal their
                                // mono parts, and TotalMono is print plus copy plus fax mono.
                                // Example: 9000 print, 2500 copy and 165 fax give TotalMono 11665.
                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModels210)) {
                                        printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
                                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value;
                                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono");
                                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                                        // The models whose engine OIDs were both emptied in the
                                        // engine block take EngineCount from this TotalMono
                                        // instead.
                                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModels300420)) {
                                                printerinfo.EngineCount.value = printerinfo.TotalMono.value;
                                                printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono");
                                        }
                                }
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                        // For this prefix TotalPrint and TotalCopy come straight
                                        // from the first-form print and copy OIDs, with no retry.
                                        printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                        printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                        printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                        printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                        string[] ecosysModels = { "M5526", "M5521" };
                                        // The names in ecosysModels, one of which had its
                                        // TotalMono and TotalColor OIDs emptied earlier, get both
                                        // totals from the function counters instead.
                                        if(ModelMatcher.ModelContains(printerinfo, ecosysModels)) {
                                                printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                                                printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                                                printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                                        }
                                }
                                // Family color devices with no TotalColor yet get it from print
                                // plus copy color, and TotalMono as EngineCount minus that color.
                                if(printerinfo.ColorSupport.value == "Yes" && ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                        if(printerinfo.TotalColor.value == 0) {
                                                printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                                                printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                                                printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
                                                // A negative result falls back to the function sum.
                                                // Example: EngineCount 1000 and color 1300 give
                                                // -300, so TotalMono becomes print mono plus copy
                                                // mono plus fax.
                                                if(printerinfo.TotalMono.value < 0) {
                                                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                                                }
                                        }
                                }
                                // For this group, whose ColorSupport was forced to "Yes" and whose
                                // TotalColor OID was emptied, both totals are set from the
                                // function sums.
                                if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26")) {
                                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                                }
                                // This prefix, with color support, also gets both totals from
                                // function sums, overriding anything derived above.
                                if(printerinfo.ColorSupport.value == "Yes" && printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                                }

                                if(utaxdevice) {
                                        // Flagged devices get totals only from function counters,
                                        // including the fax parts held in funcTotal, copyTotal and
                                        // fcTotal. Example: print color 2440, copy color 1050,
                                        // fcTotal 15 and copyTotal 30 give TotalColor 3535. The
                                        // same computation runs again in the final totals block,
                                        // after the page-size code may have changed
                                        // TotalPrintMono.
                                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + fcTotal + copyTotal;
                                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalFaxColor");
                                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + funcTotal;
                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFaxMono");

                                        printerinfo.TotalPrint.value = (printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value);
                                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                                        printerinfo.TotalCopy.value = (printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value);
                                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                                }
                        }
                        // TotalScan is the sum of three function OIDs plus a fourth that is set
                        // only for color devices with the tested prefix. All four are passed to
                        // GetOidNumber and listed in the origin, the fourth even when it is empty.
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Scan"));
                                }
                                string sendOid = "1.3.6.1.4.1.1347.42.3.1.3.1.1.2";
                                string scanOid = "1.3.6.1.4.1.1347.42.3.1.4.1.1.1";
                                string recOid = "1.3.6.1.4.1.1347.42.3.1.3.1.1.4";
                                string colScanOid = "";
                                if(printerinfo.ColorSupport.value == "Yes" && printerinfo.PrinterModel.value.ToUpper().StartsWith("KM-C")) {
                                        colScanOid = "1.3.6.1.4.1.1347.42.3.1.3.1.1.3";
                                }
                                printerinfo.TotalScan.value = api.GetOidNumber(sendOid);
                                printerinfo.TotalScan.value += api.GetOidNumber(scanOid);
                                printerinfo.TotalScan.value += api.GetOidNumber(recOid);
                                printerinfo.TotalScan.value += api.GetOidNumber(colScanOid);
                                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(sendOid, scanOid, recOid, colScanOid);
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Scan", printerinfo.TotalScan.value));
                                }
                        }
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size", "Start"));
                                }
                                // arrSmall and arrLarge split the table indexes 1 to 14 into two
                                // disjoint sets that together cover all fourteen. With large
                                // support the small set feeds the Normal counters and the large
                                // set the Large counters; without it, a fixed run of low indexes
                                // all counts as normal. Within each index, the .6., .7. and .8.
                                // columns feed the total, mono and color counters respectively.
                                int[] arrSmall = { 3, 4, 5, 6, 9, 10, 12, 14 };
                                int[] arrLarge = { 1, 2, 7, 8, 11, 13 };
                                // Flagged devices have their own page-size path. ut30Val is read
                                // first; the split counters are rebuilt only when either it or an
                                // existing LargeSupport value is non-empty, and LargeSupport is
                                // decided here only when it is still empty.
                                if(utaxdevice) {
                                        string ut30Oid = "1.3.6.1.4.1.1347.42.2.1.1.1.2.1.1";
                                        string ut30Val = api.GetOid(ut30Oid);
                                        if(!String.IsNullOrEmpty(ut30Val) || !String.IsNullOrEmpty(printerinfo.LargeSupport.value)) {
                                                if(String.IsNullOrEmpty(printerinfo.LargeSupport.value)) {
                                                        printerinfo.LargeSupport.value = "No";
                                                        printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                                                        // Here the value must equal one of two texts
                                                        // exactly, whereas the family and prefix branches
                                                        // below use Contains and accept a third text too.
                                                        // Any other non-empty value leaves LargeSupport at
                                                        // "No".
                                                        if(ut30Val == "A3" || ut30Val == "Ledger") {
                                                                printerinfo.LargeSupport.value = "Yes";
                                                                printerinfo.LargeSupport.origin = Origin.SetSnmpOrigin(ut30Oid);
                                                        }
                                                }
                                                // The counters are zeroed before the += loops so
                                                // that a value left in printerinfo is not added to.
                                                printerinfo.NormalMono.value = 0;
                                                printerinfo.LargeMono.value = 0;
                                                if(printerinfo.LargeSupport.value == "Yes") {
                                                        // The origin lists the same indexes as arrSmall,
                                                        // written out, so editing arrSmall also means
                                                        // editing these origin lists. The same holds for
                                                        // arrLarge and the large origin lists.
                                                        foreach(var z in arrSmall) {
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + z);
                                                        }
                                                        printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14"
                                                                );
                                                        foreach(var z in arrLarge) {
                                                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + z);
                                                        }
                                                        printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13"
                                                                );
                                                } else {
                                                        // Without large support, indexes 1 to 9 of the mono
                                                        // column are summed into NormalMono and LargeMono
                                                        // stays 0.
                                                        for(int z = 1; z <= 9; z++) {
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + z);
                                                        }
                                                        printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9"
                                                                );
                                                }
                                                // Color counters are zeroed even for mono devices,
                                                // so those report 0, and they are summed only when
                                                // ColorSupport is "Yes".
                                                printerinfo.NormalColor.value = 0;
                                                printerinfo.LargeColor.value = 0;

                                                if(printerinfo.ColorSupport.value == "Yes") {
                                                        if(printerinfo.LargeSupport.value == "Yes") {
                                                                foreach(var z in arrSmall) {
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1." + z);
                                                                }
                                                                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14"
                                                                        );
                                                                foreach(var z in arrLarge) {
                                                                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1." + z);
                                                                }
                                                                printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13"
                                                                        );
                                                        } else {
                                                                for(int z = 1; z <= 9; z++) {
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1." + z);
                                                                }
                                                                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9"
                                                                        );
                                                        }
                                                }
                                                // The total column is summed with the same small and
                                                // large split as the mono column, and with indexes 1
                                                // to 9 when there is no large support.
                                                printerinfo.TotalNormal.value = 0;
                                                printerinfo.TotalLarge.value = 0;
                                                if(printerinfo.LargeSupport.value == "Yes") {
                                                        foreach(var z in arrSmall) {
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + z);
                                                        }
                                                        printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14"
                                                                );
                                                        foreach(var z in arrLarge) {
                                                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + z);
                                                        }
                                                        printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13"
                                                                );
                                                } else {
                                                        for(int z = 1; z <= 9; z++) {
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + z);
                                                        }
                                                        printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9"
                                                                );
                                                }
                                        }
                                        // Simplex and duplex totals are read for every flagged
                                        // device, outside the test on ut30Val, so they are set
                                        // even when the size split was skipped.
                                        printerinfo.TotalSimplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.1.1");
                                        printerinfo.TotalSimplex.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.2.5.1.1.1.1");
                                        printerinfo.TotalDuplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.2.1");
                                        printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.2.5.1.1.2.1");
                                        // For mono devices TotalMono falls back to normal plus
                                        // large pages when it is still 0, and TotalPrintMono
                                        // copies TotalMono only when both print and copy mono are
                                        // 0. Example: TotalNormal 8000 and TotalLarge 500 give
                                        // TotalMono 8500, which becomes TotalPrintMono when no
                                        // function counters were read.
                                        if(printerinfo.ColorSupport.value == "No") {
                                                if(printerinfo.TotalMono.value == 0) {
                                                        printerinfo.TotalMono.value = printerinfo.TotalNormal.value + printerinfo.TotalLarge.value;
                                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalNormal+TotalLarge");
                                                }
                                                if(printerinfo.TotalPrintMono.value == 0 && printerinfo.TotalCopyMono.value == 0) {
                                                        printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                                                        printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");
                                                }
                                        }
                                } else {
                                        // Unflagged devices go through a chain in which the first
                                        // matching branch wins: the family ci list, then the
                                        // family list taskalfaModels5, then the prefix whose
                                        // combination branch checks ecosysModels, two prefix
                                        // groups, and a generic branch for the rest. A name found
                                        // in both family lists takes the first branch.
                                        string[] taskalfaModelsCi = { "265CI", "266CI", "350CI", "351CI", "352CI" };
                                        string[] taskalfaModels5 = { "180", "181", "221", "2200", "2201", "2550", "2551", "2552", "2553", "2554CI", "300I", "3010", "3011", "3050", "306CI", "3212", "3252", "3253", "3500", "3501", "3510", "3511", "3551", "356CI", "358CI", "400I", "406CI", "420I", "4002", "4012", "4000I", "4004I", "4052CI", "4053CI", "4054CI", "4500", "4501", "4551", "5002", "5003", "5052", "5054CI", "5500I", "5501I", "6002", "6003", "6004", "6052", "6500I", "6501I", "8002I", "8003I", "7003i", "8052" };
                                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModelsCi)) {
                                                // Taskalfa
                                                printerinfo.TotalNormal.value = 0;
                                                printerinfo.NormalMono.value = 0;
                                                printerinfo.NormalColor.value = 0;
                                                // One loop reads the total, mono and color columns
                                                // for indexes 1 to 9 together. This branch does not
                                                // split small from large and does not touch the
                                                // Large counters.
                                                for(int z = 1; z <= 9; z++) {
                                                        printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + z);
                                                        printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + z);
                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1." + z);
                                                }
                                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9"
                                                        );
                                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9"
                                                        );
                                                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9"
                                                        );
                                                // TotalPrint is read from the first-form print OID
                                                // with one repeat on 0 and then falls back to the
                                                // mono plus color sum from the function blocks.
                                                // Example: both reads giving 0, with print mono 3000
                                                // and print color 1200, leave TotalPrint at 4200.
                                                printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                                printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                                if(printerinfo.TotalPrint.value == 0) {
                                                        printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                                }
                                                if(printerinfo.TotalPrint.value == 0) {
                                                        printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                                                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                                                }
                                                // TotalCopy follows the same pattern with the
                                                // first-form copy OID and the copy mono plus color
                                                // sum.
                                                printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                                printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                                if(printerinfo.TotalCopy.value == 0) {
                                                        printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                                }
                                                if(printerinfo.TotalCopy.value == 0) {
                                                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                                                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                                                }
                                        } else if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModels5)) {
                                                // This branch has the same structure as the
                                                // flagged-device path, but with a looser large-size
                                                // test. Without large support, 11 indexes are summed
                                                // for the mono and color columns while the total
                                                // column still uses 9.
                                                string ut30Oid = "1.3.6.1.4.1.1347.42.2.1.1.1.2.1.1";
                                                string ut30Val = api.GetOid(ut30Oid);
                                                if(!String.IsNullOrEmpty(ut30Val) || !String.IsNullOrEmpty(printerinfo.LargeSupport.value)) {
                                                        if(String.IsNullOrEmpty(printerinfo.LargeSupport.value)) {
                                                                printerinfo.LargeSupport.value = "No";
                                                                printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                                                                // ut30Val cannot be null or empty here: the outer
                                                                // test passed while LargeSupport was empty, so
                                                                // ut30Val must be the non-empty side. Any text
                                                                // containing one of the three markers counts as
                                                                // large support.
                                                                if(ut30Val.Contains("A3") || ut30Val.Contains("Ledger") || ut30Val.Contains("Legal")) {
                                                                        printerinfo.LargeSupport.value = "Yes";
                                                                        printerinfo.LargeSupport.origin = Origin.SetSnmpOrigin(ut30Oid);
                                                                }
                                                        }
                                                        printerinfo.NormalMono.value = 0;
                                                        printerinfo.LargeMono.value = 0;
                                                        if(printerinfo.LargeSupport.value == "Yes") {
                                                                foreach(var z in arrSmall) {
                                                                        printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + z);
                                                                }
                                                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14"
                                                                        );
                                                                foreach(var z in arrLarge) {
                                                                        printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + z);
                                                                }
                                                                printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13"
                                                                        );
                                                                //special use for engine based MZ4000i
                                                                if(ModelMatcher.ModelContains(printerinfo, "MZ4000i")) {
                                                                        // The mono sums built just above are replaced by
                                                                        // single reads from the total column at indexes 3
                                                                        // and 1, so NormalMono and LargeMono carry
                                                                        // total-column values for this model.
                                                                        printerinfo.NormalMono.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                                                        printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3"
                                                                                );
                                                                        printerinfo.LargeMono.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                                                        printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1"
                                                                                );
                                                                }
                                                        } else {
                                                                // Without large support, indexes 1 to 11 of the mono
                                                                // column are summed; the origin lists the same
                                                                // eleven OIDs.
                                                                for(int z = 1; z <= 11; z++) {
                                                                        printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1." + z);
                                                                }
                                                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11"
                                                                        );
                                                        }
                                                        printerinfo.NormalColor.value = 0;
                                                        printerinfo.LargeColor.value = 0;
                                                        // Color counters are zeroed first and summed only
                                                        // for color devices, with the same small and large
                                                        // split or the 1 to 11 run.
                                                        if(printerinfo.ColorSupport.value == "Yes") {
                                                                if(printerinfo.LargeSupport.value == "Yes") {
                                                                        foreach(var z in arrSmall) {
                                                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1." + z);
                                                                        }
                                                                        printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14"
                                                                                );
                                                                        foreach(var z in arrLarge) {
                                                                                printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1." + z);
                                                                        }
                                                                        printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13"
                                                                                );
                                                                } else {
                                                                        for(int z = 1; z <= 11; z++) {
                                                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1." + z);
                                                                        }
                                                                        printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11"
                                                                                );
                                                                }
                                                        }
                                                        // The total column uses the split sets with large
                                                        // support, and indexes 1 to 9 without it.
                                                        printerinfo.TotalNormal.value = 0;
                                                        printerinfo.TotalLarge.value = 0;
                                                        if(printerinfo.LargeSupport.value == "Yes") {
                                                                foreach(var z in arrSmall) {
                                                                        printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + z);
                                                                }
                                                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14"
                                                                        );
                                                                foreach(var z in arrLarge) {
                                                                        printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + z);
                                                                }
                                                                printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13"
                                                                        );
                                                        } else {
                                                                for(int z = 1; z <= 9; z++) {
                                                                        printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1." + z);
                                                                }
                                                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9"
                                                                        );
                                                        }
                                                }
                                                // As in the flagged path, simplex and duplex are
                                                // read for every name in this branch, even when
                                                // ut30Val and LargeSupport were both empty.
                                                printerinfo.TotalSimplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.1.1");
                                                printerinfo.TotalSimplex.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.2.5.1.1.1.1");
                                                printerinfo.TotalDuplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.2.1");
                                                printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.2.5.1.1.2.1");
                                                // The mono-only fallback here matches the one in the
                                                // flagged-device path: size counters for TotalMono,
                                                // then TotalMono for TotalPrintMono when no print or
                                                // copy mono was read.
                                                if(printerinfo.ColorSupport.value == "No") {
                                                        if(printerinfo.TotalMono.value == 0) {
                                                                printerinfo.TotalMono.value = printerinfo.TotalNormal.value + printerinfo.TotalLarge.value;
                                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalNormal+TotalLarge");
                                                        }
                                                        if(printerinfo.TotalPrintMono.value == 0 && printerinfo.TotalCopyMono.value == 0) {
                                                                printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                                                                printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");
                                                        }
                                                }
                                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                                // This branch overwrites LargeSupport whenever the
                                                // read is non-empty, unlike the two branches above
                                                // that keep an existing value, and when the read is
                                                // empty none of the size counters are touched. The
                                                // sums are written out index by index but use the
                                                // same sets as arrSmall and arrLarge.
                                                string ecoOid = "1.3.6.1.4.1.1347.42.2.1.1.1.2.1.1";
                                                string ecoVal = api.GetOid(ecoOid);
                                                if(!String.IsNullOrEmpty(ecoVal)) {
                                                        printerinfo.LargeSupport.value = "No";
                                                        printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
                                                        if(ecoVal.Contains("A3") || ecoVal.Contains("Ledger") || ecoVal.Contains("Legal")) {
                                                                printerinfo.LargeSupport.value = "Yes";
                                                                printerinfo.LargeSupport.origin = Origin.SetSnmpOrigin(ecoOid);
                                                        }
                                                        printerinfo.NormalMono.value = 0;
                                                        printerinfo.LargeMono.value = 0;
                                                        if(printerinfo.LargeSupport.value == "Yes") {
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14");
                                                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.10",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.12",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.14"
                                                                        );
                                                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1");
                                                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2");
                                                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7");
                                                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8");
                                                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11");
                                                                printerinfo.LargeMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13");
                                                                printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.11",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.13"
                                                                        );
                                                        } else {
                                                                // Without large support, indexes 1 to 9 of the mono
                                                                // column feed NormalMono, and LargeMono stays at the
                                                                // 0 set just above.
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8");
                                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9");
                                                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9"
                                                                        );
                                                        }
                                                        // Color counters follow the same rule as in the
                                                        // other branches: zeroed, then summed only for color
                                                        // devices.
                                                        printerinfo.NormalColor.value = 0;
                                                        printerinfo.LargeColor.value = 0;
                                                        if(printerinfo.ColorSupport.value == "Yes") {
                                                                if(printerinfo.LargeSupport.value == "Yes") {
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14");
                                                                        printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.10",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.12",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.14"
                                                                                );
                                                                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1");
                                                                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2");
                                                                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7");
                                                                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8");
                                                                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11");
                                                                        printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13");
                                                                        printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.11",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.13"
                                                                                );
                                                                } else {
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8");
                                                                        printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9");
                                                                        printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                                                "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9"
                                                                                );
                                                                }
                                                        }
                                                        // The total column is summed with the same split or
                                                        // the 1 to 9 run.
                                                        printerinfo.TotalNormal.value = 0;
                                                        printerinfo.TotalLarge.value = 0;
                                                        if(printerinfo.LargeSupport.value == "Yes") {
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14");
                                                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.10",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.12",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.14"
                                                                        );
                                                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11");
                                                                printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13");
                                                                printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.11",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.13"
                                                                        );
                                                        } else {
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");
                                                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9"
                                                                        );
                                                        }
                                                }
                                                // Simplex and duplex are read for every name with
                                                // this prefix, whether or not the size read
                                                // succeeded.
                                                printerinfo.TotalSimplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.1.1");
                                                printerinfo.TotalSimplex.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.2.5.1.1.1.1");
                                                printerinfo.TotalDuplex.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.2.5.1.1.2.1");
                                                printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.2.5.1.1.2.1");
                                                // Mono devices fall through three sources for
                                                // TotalMono: normal plus large pages, then print
                                                // plus copy mono, which is recomputed with fax added
                                                // when it is non-zero, then TotalPrint plus
                                                // TotalCopy plus fax. Example: size counters 0,
                                                // print mono 600, copy mono 200 and fax 50 give 800
                                                // first and then 850.
                                                if(printerinfo.ColorSupport.value == "No") {
                                                        if(printerinfo.TotalMono.value == 0) {
                                                                printerinfo.TotalMono.value = printerinfo.TotalNormal.value + printerinfo.TotalLarge.value;
                                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalNormal+TotalLarge");
                                                                if(printerinfo.TotalMono.value == 0) {
                                                                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
                                                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
                                                                        if(printerinfo.TotalMono.value == 0) {
                                                                                printerinfo.TotalMono.value = printerinfo.TotalPrint.value + printerinfo.TotalCopy.value + printerinfo.TotalFax.value;
                                                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrint+TotalCopy+TotalFax");
                                                                        } else {
                                                                                printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                                                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                                                                        }
                                                                }
                                                        }
                                                        // TotalPrintMono takes TotalPrint when it is still
                                                        // 0. A "Prn" device still at 0 then copies TotalMono
                                                        // into both TotalPrintMono and TotalPrint.
                                                        // TotalCopyMono falls back to TotalCopy in the same
                                                        // way.
                                                        if(printerinfo.TotalPrintMono.value == 0) {
                                                                printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value;
                                                                printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint");
                                                        }
                                                        if(printerinfo.TotalPrintMono.value == 0 && printerinfo.DeviceType.value == "Prn") {
                                                                printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value;
                                                                printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono");
                                                                printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
                                                                printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
                                                        }
                                                        if(printerinfo.TotalCopyMono.value == 0) {
                                                                printerinfo.TotalCopyMono.value = printerinfo.TotalCopy.value;
                                                                printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("TotalCopy");
                                                        }
                                                }
                                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2020") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-2100") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-3140")) {
                                                // This prefix group only adds indexes 1 to 9 of the
                                                // total column into TotalNormal; no mono or color
                                                // split, Large counter or simplex value is set in
                                                // this branch.
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");
                                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9"
                                                        );
                                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C20") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C21") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C25") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C26")) {
                                                // For this group indexes 1 to 9 are read for all
                                                // three columns, and TotalPrint and TotalCopy come
                                                // from first-form OIDs with a sum fallback.
                                                printerinfo.TotalNormal.value = 0;
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8");
                                                printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9");
                                                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.2",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.4",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.5",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.6",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.7",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.8",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9"
                                                        );
                                                printerinfo.NormalMono.value = 0;
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8");
                                                printerinfo.NormalMono.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9");
                                                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.1",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.2",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.4",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.5",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.6",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.7",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.8",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9"
                                                        );
                                                printerinfo.NormalColor.value = 0;
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8");
                                                printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9");
                                                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.1",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.2",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.4",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.5",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.6",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.7",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.8",
                                                        "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9"
                                                        );
                                                printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                                printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                                if(printerinfo.TotalPrint.value == 0) {
                                                        printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.1");
                                                }
                                                if(printerinfo.TotalPrint.value == 0) {
                                                        printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                                                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                                                }
                                                printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                                printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                                if(printerinfo.TotalCopy.value == 0) {
                                                        printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1347.42.3.1.1.1.1.2");
                                                }
                                                if(printerinfo.TotalCopy.value == 0) {
                                                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                                                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                                                }

                                                // The function totals are copied into the
                                                // normal-size fields, so for this group every page
                                                // counts as normal size.
                                                printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
                                                printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
                                                printerinfo.PrintColorNormal.value = printerinfo.TotalPrintColor.value;
                                                printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("TotalPrintColor");
                                                printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
                                                printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
                                                printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
                                                printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
                                                printerinfo.CopyColorNormal.value = printerinfo.TotalCopyColor.value;
                                                printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("TotalCopyColor");
                                                printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
                                                printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");

                                        } else {
                                                // The generic branch reads simplex counters from a
                                                // pair of OIDs for mono and another for color,
                                                // chosen by family or prefix, and allOid is a table
                                                // prefix read with GetNextOidNumber. By default the
                                                // mono pair is indexes 9 and 3 of the total column.
                                                string ecoOid = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.9";
                                                string ecoDupOid = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.3";
                                                string ecoOid2 = "";
                                                string ecoDupOid2 = "";
                                                string allOid = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1";
                                                if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels)) {
                                                        // Family names use indexes 3 and 9 of the mono and
                                                        // color columns instead of the total column, feeding
                                                        // the mono and color simplex counters separately.
                                                        ecoOid = "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.3";
                                                        ecoDupOid = "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.9";
                                                        ecoOid2 = "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.3";
                                                        ecoDupOid2 = "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.9";
                                                        string[] taskalfaModels6 = { "TASKalfa 3554ci", "CS 3554ci" };
                                                        // The two listed names have all four OIDs emptied,
                                                        // because their counters are filled by the special
                                                        // branch below.
                                                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels6)) {
                                                                ecoOid = "";
                                                                ecoDupOid = "";
                                                                ecoOid2 = "";
                                                                ecoDupOid2 = "";
                                                        }
                                                } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C5300") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C10")) {
                                                        // These two prefixes use the default TotalMono and
                                                        // TotalColor OIDs as their single mono and color
                                                        // simplex OIDs.
                                                        ecoOid = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.1";
                                                        ecoDupOid = "";
                                                        ecoOid2 = "1.3.6.1.4.1.1347.42.2.2.1.1.3.1.2";
                                                } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-20")) {
                                                        ecoOid = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.1";
                                                        ecoDupOid = "";
                                                } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-39") || printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-40")) {
                                                        // These prefixes use the OID that is also the
                                                        // default first engine OID.
                                                        ecoOid = "1.3.6.1.4.1.1347.43.10.1.1.12.1.1";
                                                        ecoDupOid = "";
                                                } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("ECOSYS")) {
                                                        // The last prefix has all five OIDs emptied, allOid
                                                        // included.
                                                        ecoOid = "";
                                                        ecoDupOid = "";
                                                        ecoOid2 = "";
                                                        ecoDupOid2 = "";
                                                        allOid = "";
                                                }
                                                // Names containing any of these three model numbers
                                                // skip the rest of the generic branch, so their
                                                // simplex counters and the fallback totals below are
                                                // not set here.
                                                if(!printerinfo.PrinterModel.value.ToUpper().Contains("2550") && !printerinfo.PrinterModel.value.ToUpper().Contains("2551") && !printerinfo.PrinterModel.value.ToUpper().Contains("2552")) {
                                                        printerinfo.PrintNormalSimplexMono.value = api.GetOidNumber(ecoOid);
                                                        printerinfo.PrintNormalSimplexMono.value += api.GetOidNumber(ecoDupOid);
                                                        printerinfo.PrintNormalSimplexMono.origin = Origin.SetSnmpOrigin(ecoOid, ecoDupOid);
                                                        printerinfo.PrintNormalSimplexColor.value = api.GetOidNumber(ecoOid2);
                                                        printerinfo.PrintNormalSimplexColor.value += api.GetOidNumber(ecoDupOid2);
                                                        printerinfo.PrintNormalSimplexColor.origin = Origin.SetSnmpOrigin(ecoOid2, ecoDupOid2);
                                                        // Family names other than the two listed, and the
                                                        // single prefix in the next test, derive the large
                                                        // simplex counts by subtraction. Example: TotalMono
                                                        // 10000 and PrintNormalSimplexMono 9200 give
                                                        // PrintLargeSimplexMono 800.
                                                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && !ModelMatcher.ModelStartsWith(printerinfo, new string[] { "TASKalfa 3554ci", "CS 3554ci" })) {
                                                                printerinfo.PrintLargeSimplexMono.value = printerinfo.TotalMono.value - printerinfo.PrintNormalSimplexMono.value;
                                                                printerinfo.PrintLargeSimplexMono.origin = Origin.SetCalcOrigin("TotalMono-PrintNormalSimplexMono");
                                                                printerinfo.PrintLargeSimplexColor.value = printerinfo.TotalColor.value - printerinfo.PrintNormalSimplexColor.value;
                                                                printerinfo.PrintLargeSimplexColor.origin = Origin.SetCalcOrigin("TotalColor-PrintNormalSimplexColor");
                                                        } else if(printerinfo.PrinterModel.value.ToUpper().StartsWith("FS-C5300")) {
                                                                printerinfo.PrintLargeSimplexMono.value = printerinfo.TotalMono.value - printerinfo.PrintNormalSimplexMono.value;
                                                                printerinfo.PrintLargeSimplexMono.origin = Origin.SetCalcOrigin("TotalMono-PrintNormalSimplexMono");
                                                                printerinfo.PrintLargeSimplexColor.value = printerinfo.TotalColor.value - printerinfo.PrintNormalSimplexColor.value;
                                                                printerinfo.PrintLargeSimplexColor.origin = Origin.SetCalcOrigin("TotalColor-PrintNormalSimplexColor");
                                                        } else if(ModelMatcher.ModelStartsWith(printerinfo, new string[] { "TASKalfa 3554ci", "CS 3554ci" })) {
                                                                // The two listed names read simplex and duplex
                                                                // directly and fill the six size counters through
                                                                // AddOidValuesForCounter, using the same index sets
                                                                // as arrSmall and arrLarge and replacing each Info
                                                                // object.
                                                                string ut30Oid = "1.3.6.1.4.1.1347.42.2.5.1.1.1.1";
                                                                printerinfo.TotalSimplex.value = api.GetOidNumber(ut30Oid);
                                                                printerinfo.TotalSimplex.origin = Origin.SetSnmpOrigin(ut30Oid);
                                                                string ut30Oid2 = "1.3.6.1.4.1.1347.42.2.5.1.1.2.1";
                                                                printerinfo.TotalDuplex.value = api.GetOidNumber(ut30Oid2);
                                                                printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(ut30Oid2);
                                                                // special for 3554ci
                                                                List<int> largeList = new List<int>() { 1, 2, 7, 8, 11, 13 };
                                                                List<int> smallList = new List<int>() { 3, 4, 5, 6, 9, 10, 12, 14 };
                                                                string BaseMono = "1.3.6.1.4.1.1347.42.2.1.1.1.7.1.";
                                                                string BaseColor = "1.3.6.1.4.1.1347.42.2.1.1.1.8.1.";
                                                                string BaseTotal = "1.3.6.1.4.1.1347.42.2.1.1.1.6.1.";
                                                                printerinfo.NormalMono = AddOidValuesForCounter(api, BaseMono, smallList);
                                                                printerinfo.NormalColor = AddOidValuesForCounter(api, BaseColor, smallList);
                                                                printerinfo.TotalNormal = AddOidValuesForCounter(api, BaseTotal, smallList);
                                                                printerinfo.LargeMono = AddOidValuesForCounter(api, BaseMono, largeList);
                                                                printerinfo.LargeColor = AddOidValuesForCounter(api, BaseColor, largeList);
                                                                printerinfo.TotalLarge = AddOidValuesForCounter(api, BaseTotal, largeList);
                                                        } else {
                                                                // Remaining names take the next value under allOid
                                                                // and use the amount above the normal simplex count
                                                                // as the large count. Example: a next value of 5200
                                                                // against a normal count of 4900 gives 300, while a
                                                                // next value that is not larger leaves
                                                                // PrintLargeSimplexMono untouched.
                                                                int temp = api.GetNextOidNumber(allOid);
                                                                if(temp > printerinfo.PrintNormalSimplexMono.value) {
                                                                        printerinfo.PrintLargeSimplexMono.value = temp - printerinfo.PrintNormalSimplexMono.value;
                                                                }
                                                        }

                                                        // Each function total that is still 0 becomes the
                                                        // sum of its four simplex and duplex detail fields.
                                                        // The duplex and copy detail fields are not written
                                                        // in this branch, so they contribute whatever
                                                        // printerinfo already held.
                                                        if(printerinfo.TotalPrintMono.value == 0) {
                                                                printerinfo.TotalPrintMono.value = printerinfo.PrintNormalSimplexMono.value + printerinfo.PrintNormalDuplexMono.value + printerinfo.PrintLargeSimplexMono.value + printerinfo.PrintLargeDuplexMono.value;
                                                                printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintNormalDuplexMono+PrintLargeSimplexMono+PrintLargeDuplexMono");
                                                        }
                                                        if(printerinfo.TotalPrintColor.value == 0) {
                                                                printerinfo.TotalPrintColor.value = printerinfo.PrintNormalSimplexColor.value + printerinfo.PrintNormalDuplexColor.value + printerinfo.PrintLargeSimplexColor.value + printerinfo.PrintLargeDuplexColor.value;
                                                                printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintNormalSimplexColor+PrintNormalDuplexColor+PrintLargeSimplexColor+PrintLargeDuplexColor");
                                                        }
                                                        if(printerinfo.TotalCopyMono.value == 0) {
                                                                printerinfo.TotalCopyMono.value = printerinfo.CopyNormalSimplexMono.value + printerinfo.CopyNormalDuplexMono.value + printerinfo.CopyLargeSimplexMono.value + printerinfo.CopyLargeDuplexMono.value;
                                                                printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("CopyNormalSimplexMono+CopyNormalDuplexMono+CopyLargeSimplexMono+CopyLargeDuplexMono");
                                                        }
                                                        if(printerinfo.TotalCopyColor.value == 0) {
                                                                printerinfo.TotalCopyColor.value = printerinfo.CopyNormalSimplexColor.value + printerinfo.CopyNormalDuplexColor.value + printerinfo.CopyLargeSimplexColor.value + printerinfo.CopyLargeDuplexColor.value;
                                                                printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyNormalSimplexColor+CopyNormalDuplexColor+CopyLargeSimplexColor+CopyLargeDuplexColor");
                                                        }
                                                }
                                        }
                                }
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page per size", "End"));
                                }
                        }
                        if(task == Task.Meters || task == Task.Full) {
                                // DeviceType is read over SNMP only when nothing has set it, and
                                // only after the counters, so the mono fallback above that checks
                                // for a "Prn" device sees only a value set before this point.
                                if(String.IsNullOrEmpty(printerinfo.DeviceType.value)) {
                                        if(withFullTrace) {
                                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));
                                        }
                                        string physOid = "1.3.6.1.2.1.25.3.2.1";
                                        string physOid2 = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
                                        printerinfo.DeviceType = api.GetDeviceType(physOid, physOid2, printerinfo);
                                        if(withFullTrace) {
                                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
                                        }
                                }
                        }
                        // Color support can only be raised to "Yes" here, never lowered: by a
                        // positive cyan, magenta or yellow level on Supply and Full runs, or by a
                        // positive TotalColor. Because this runs after the counter blocks, those
                        // blocks worked with the earlier ColorSupport value.
                        if(task == Task.Meters || task == Task.Supply || task == Task.Full) {
                                if(task == Task.Supply || task == Task.Full) {
                                        if((printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0)) {
                                                if(printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
                                                        printerinfo.ColorSupport.value = "Yes";
                                                        printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
                                                }
                                        }
                                }
                                if(printerinfo.TotalColor.value > 0) {
                                        if(printerinfo.ColorSupport.value == "No" || String.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
                                                printerinfo.ColorSupport.value = "Yes";
                                                printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
                                        }
                                }
                        }
                        if(task == Task.Meters || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Level-1/2/3", "Start"));
                                }
                                string kyoLvl1Oid1 = "1.3.6.1.4.1.1347.42.2.4.1.1.1.1.1";
                                string kyoLvl1Oid2 = "1.3.6.1.4.1.1347.42.2.4.1.1.1.1.2";
                                string kyoLvl2Oid1 = "1.3.6.1.4.1.1347.42.2.4.1.1.2.1.1";
                                string kyoLvl2Oid2 = "1.3.6.1.4.1.1347.42.2.4.1.1.2.1.2";
                                string kyoLvl3Oid1 = "1.3.6.1.4.1.1347.42.2.4.1.1.3.1.1";
                                string kyoLvl3Oid2 = "1.3.6.1.4.1.1347.42.2.4.1.1.3.1.2";
                                // Each of the three level counters is zeroed and then set to the
                                // sum of two OIDs that differ only in their last index, with both
                                // OIDs in the origin.
                                printerinfo.JalrovikLevel1.value = 0;
                                printerinfo.JalrovikLevel2.value = 0;
                                printerinfo.JalrovikLevel3.value = 0;
                                printerinfo.JalrovikLevel1.value = api.GetOidNumber(kyoLvl1Oid1);
                                printerinfo.JalrovikLevel1.value += api.GetOidNumber(kyoLvl1Oid2);
                                printerinfo.JalrovikLevel1.origin = Origin.SetSnmpOrigin(kyoLvl1Oid1, kyoLvl1Oid2);
                                printerinfo.JalrovikLevel2.value = api.GetOidNumber(kyoLvl2Oid1);
                                printerinfo.JalrovikLevel2.value += api.GetOidNumber(kyoLvl2Oid2);
                                printerinfo.JalrovikLevel2.origin = Origin.SetSnmpOrigin(kyoLvl2Oid1, kyoLvl2Oid2);
                                printerinfo.JalrovikLevel3.value = api.GetOidNumber(kyoLvl3Oid1);
                                printerinfo.JalrovikLevel3.value += api.GetOidNumber(kyoLvl3Oid2);
                                printerinfo.JalrovikLevel3.origin = Origin.SetSnmpOrigin(kyoLvl3Oid1, kyoLvl3Oid2);
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Level-1/2/3", "End"));
                                }
                        }
                        // TotalPrint and TotalCopy become mono plus color when they are still 0.
                        if(task == Task.Meters || task == Task.Full) {
                                if(printerinfo.TotalPrint.value == 0) {
                                        printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
                                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                                }
                                if(printerinfo.TotalCopy.value == 0) {
                                        printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
                                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                                }
                                // Flagged devices have all four totals recomputed from function
                                // counters, as in the combination block, which picks up any
                                // TotalPrintMono set by the page-size code in the meantime.
                                if(utaxdevice) {
                                        printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value + fcTotal + copyTotal;
                                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor+TotalFaxColor");
                                        printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + funcTotal;
                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFaxMono");

                                        printerinfo.TotalPrint.value = (printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value);
                                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
                                        printerinfo.TotalCopy.value = (printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value);
                                        printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
                                } else {
                                        // Unflagged devices fill TotalMono from function sums and
                                        // then from size counters. Example: function counters and
                                        // fax all 0, with NormalMono 4000 and LargeMono 250, give
                                        // TotalMono 4250 with a NormalMono+LargeMono origin.
                                        if(printerinfo.TotalMono.value == 0) {
                                                printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
                                                printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
                                                if(printerinfo.TotalMono.value == 0) {
                                                        printerinfo.TotalMono.value = printerinfo.NormalMono.value + printerinfo.LargeMono.value;
                                                        printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono+LargeMono");
                                                }
                                        }
                                        // TotalColor is filled in the same two steps, but only for
                                        // color devices that still have no TotalColor.
                                        if(printerinfo.ColorSupport.value == "Yes" && printerinfo.TotalColor.value == 0) {
                                                printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
                                                printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
                                                if(printerinfo.TotalColor.value == 0) {
                                                        printerinfo.TotalColor.value = printerinfo.NormalColor.value + printerinfo.LargeColor.value;
                                                        printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor+LargeColor");
                                                }
                                        }
                                }
                        }
                        if(task == Task.Parts || task == Task.Full) {
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));
                                }
                                // Parts data is gathered by GetPartsInformation from three table
                                // OIDs that differ in one column number, on Parts and Full runs.
                                api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
                                if(withFullTrace) {
                                        TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
                                }
                        }
                        if(task == Task.Meters || task == Task.Full) {
                                // applyCalcArray is only ever set to true in this block, never
                                // cleared, for flagged devices whose model starts with an entry of
                                // this list and for the family and prefix lists below. This
                                // taskalfaModels3b is a different local array from the TotalColor
                                // list of the same name.
                                string[] taskalfaModels3b = { "CLP 3630", "CLP 3726", "P-C2160", "P-C3060", "P-C3560", "P-C4070", "P-C2650", "P-C2660", "P-C2665", "P-C3562", "P-C3062DN", "P-C4063DN" };
                                if(utaxdevice) {
                                        if(ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels3b)) {
                                                printerinfo.applyCalcArray = true;
                                        }
                                }
                                string[] taskalfaModels7 = { "180", "181", "221", "300i", "400i", "406ci", "420i", "2200", "2201", "2554ci", "3010", "3011", "3252ci", "3253ci", "3500i", "3501i", "3510i", "3511i", "4002i", "4004i", "4012i", "4052ci", "4053CI", "4054ci", "4500i", "4501i", "4551ci", "5002i", "5003i", "5052ci", "5054ci", "5500i", "5501i", "6002i", "6003i", "6004i", "6052ci", "6500i", "6501i", "8002i", "8003i", "7003i" };
                                string[] taskalfaModels8 = { "Ecosys P6030", "Ecosys P6130", "FS-1920", "FS-2020", "FS-2100", "FS-3140", "FS-3820", "FS-3830", "FS-4000", "ECOSYS M6526" };
                                if((ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels) && ModelMatcher.ModelContains(printerinfo, taskalfaModels7)) || ModelMatcher.ModelStartsWith(printerinfo, taskalfaModels8)) {
                                        printerinfo.applyCalcArray = true;
                                }
                                // For the two listed names the simplex, duplex and size totals are
                                // copied into the mono fields, overwriting what the page-size code
                                // set.
                                if(ModelMatcher.ModelStartsWith(printerinfo, new string[] { "TASKalfa 3212i", "CS 3212i" })) {
                                        printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value;
                                        printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex");
                                        printerinfo.DuplexMono.value = printerinfo.TotalDuplex.value;
                                        printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalDuplex");
                                        printerinfo.NormalMono.value = printerinfo.TotalNormal.value;
                                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalNormal");
                                        printerinfo.LargeMono.value = printerinfo.TotalLarge.value;
                                        printerinfo.LargeMono.origin = Origin.SetCalcOrigin("TotalLarge");
                                }
                                // For this single prefix NormalMono, TotalPrint and TotalPrintMono
                                // are all set to TotalNormal, overriding the values read or
                                // derived earlier.
                                if(ModelMatcher.ModelStartsWith(printerinfo, "ECOSYS P2040")) {
                                        printerinfo.NormalMono.value = printerinfo.TotalNormal.value;
                                        printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalNormal");
                                        printerinfo.TotalPrint.value = printerinfo.TotalNormal.value;
                                        printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalNormal");
                                        printerinfo.TotalPrintMono.value = printerinfo.TotalNormal.value;
                                        printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalNormal");

                                }
                        }
                        if(task == Task.Supply || task == Task.Full) {
                                // XmlSupplies is set from jsonSupplyRoot.CreateString only when
                                // has_supplies is true; otherwise printerinfo keeps whatever it
                                // held. jsonSupplyRoot is a class field read here after GetSupply
                                // has run in the supply block above, on the same task values.
                                if(jsonSupplyRoot.has_supplies) {
                                        printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
                                        if(withFullTrace && !String.IsNullOrEmpty(printerinfo.XmlSupplies)) {
                                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
                                        }
                                }
                        }
                        // The closing trace is written only when Parse gets past the Discovery and
                        // no-model returns.
                        if(withFullTrace) {
                                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
                        }
                }
        }
}
