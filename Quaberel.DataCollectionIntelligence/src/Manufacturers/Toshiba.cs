/*
 * Collects identity, alert, meter and supply data over SNMP for one device and writes it into the
 * AuditInfo passed to Parse. Parse runs a fixed chain of sections, each gated by the Task value.
 * Each section starts from a default OID, then overrides it for isOkiEngine, then for
 * isLexmarkEngine, then for model-prefix lists, so the last matching override wins. Supply work
 * goes through GetSupply, which locates each colour's table row, calls GetSupplyLevelToshiba per
 * colour and then GetToshibaCartridgeInfo. The instance fields snmpStatus and jsonSupplyRoot are
 * shared by these methods; jsonSupplyRoot gathers supply detail during GetSupply and is serialized
 * near the end of Parse.
 */
using System;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers {
	/// <summary>
	/// Each instance holds trace settings the caller assigns (TTrace, withFullTrace, ipIndex) and
	/// working state that Parse and its helpers read and overwrite (snmpStatus, jsonSupplyRoot).
	/// Every method writes trace lines only when withFullTrace is true, so TTrace must be assigned
	/// whenever that flag is set, or the first trace call fails.
	/// </summary>
	public class Toshiba {
		/// <summary>
		/// Receives the status from the GetOidNumber overloads that take an out parameter. Callers
		/// reset it to None before a group of reads, and GetSupplyLevelToshiba checks it for
		/// NotResponding so it can return early. The single-argument GetOidNumber overload used in
		/// the print and copy sections does not touch it.
		/// </summary>
		private SnmpStatus snmpStatus = SnmpStatus.None;
		/// <summary>
		/// Written as the second bracketed field of every trace line from this class, after
		/// ipIndex.
		/// </summary>
		private string logManufacturer = "Toshiba";
		/// <summary>
		/// Gathers supply detail across one GetSupply run. GetSupplyLevelToshiba records raw max,
		/// current and percent values into it. GetToshibaCartridgeInfo may replace the whole object
		/// with another parser's root, and SuppliesMapper then maps keyword-matched supplies into
		/// whichever object is current. Parse serializes it into XmlSupplies when has_supplies is
		/// set. It is created once per instance, and this class never resets it between Parse
		/// calls.
		/// </summary>
		private JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();
		/// <summary>
		/// One shared helper serves every SetCounterFromOid and AddToCounterFromOid call in the
		/// meter sections; it holds no per-device data that this class reads back.
		/// </summary>
		private readonly CounterSetter counterSetter = new CounterSetter();
		/// <summary>
		/// Used only as the first bracketed field of trace lines; -1 is the value before the caller
		/// assigns an index.
		/// </summary>
		public int ipIndex = -1;
		public AppTrace TTrace;
		public bool withFullTrace;

		public int Priority {
			get {
				return 200;
			}
		}
		/// <summary>
		/// Built from the runtime type, so it yields the class name in upper case, and a subclass
		/// would report its own name instead.
		/// </summary>
		public string Name {
			get {
				return this.GetType().Name.ToUpper();
			}
		}
		/// <summary>
		/// Claims the device in two cases. The first is when Vendor starts with the first prefix in
		/// any letter case. The second is when obj lies under the tested enterprise OID prefix and
		/// Vendor does not start with the excluded prefix. The trailing dot in the OID prefix keeps
		/// a longer sibling arc from matching: "1.3.6.1.4.1.11290.1" does not start with it. Both
		/// arguments are dereferenced, so neither may be null.
		/// </summary>
		public bool IsHandler(string Vendor, string obj) {
			if (Vendor.ToUpper().StartsWith("TOSHIBA"))
				return true;

			// The vendor exclusion wins over the OID test: a device reporting the excluded vendor
			// prefix is rejected even when its obj falls under the accepted enterprise subtree.
			if (obj.StartsWith("1.3.6.1.4.1.1129.") && !Vendor.ToUpper().StartsWith("OKI"))
				return true;

			return false;
		}
		/// <summary>
		/// Fills printerinfo for the requested task. The identity fields are written first, and
		/// Discovery stops right after them. Other tasks go on to read model, serial, MAC, name,
		/// install date, part number, firmware, location, contact, device class, laser and duplex
		/// support. Then come the Task-gated sections: colour, alerts, supplies, engine count,
		/// meters, page-by-size detail, colour inference, parts and supply serialization. Later
		/// sections read values written by earlier ones (engine flags, ColorSupport, EngineCount,
		/// TotalPrint, withUsage900), so reordering them changes the results.
		/// </summary>
		public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo) {
			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start"));
			}

			Task task = itask;
			// Both engine flags are cleared on entry because printerinfo may already carry them.
			// They are set again below from sysDescr, obj and the model name, and nearly every
			// later OID choice branches on them.
			printerinfo.isOkiEngine = false;
			printerinfo.isLexmarkEngine = false;
			// txtOid is passed as the fixed manufacturer string to the model and serial calls
			// below. It briefly holds the sysDescr text and is then set back before those calls
			// use it.
			string txtOid = "TOSHIBA";

			printerinfo.PrinterManufacturer.value = "Toshiba";
			printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
			printerinfo.IdentificationFunction = "Toshiba";

			// Set when the model is in lexmarkList01 and the table walk supplies the meters. Every
			// later meter section guarded by !withUsage900 is then skipped, so the walk's totals
			// are not replaced by per-OID reads.
			bool withUsage900 = false;

			// Discovery needs only the identity fields set above, so no SNMP request is made for
			// it.
			if (task == Task.Discovery) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Discovery Parse End"));
				}

				return;
			}

			// Reads sysDescr and turns newlines into spaces, so the phrase test below still
			// matches when the agent splits the text across lines.
			txtOid = api.GetOid("1.3.6.1.2.1.1.1.0").Replace("\n", " ");

			// A sysDescr containing this phrase sets isOkiEngine, which switches serial, name,
			// firmware, location, alert, meter and supply reads to that engine's OIDs.
			if (txtOid.Contains("Attached to")) {
				printerinfo.isOkiEngine = true;
			}

			txtOid = "TOSHIBA";

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model"));
			}

			// The first model read uses the standard hrDeviceDescr instance for device index 1.
			string strOid = "1.3.6.1.2.1.25.3.2.1.3.1";
			api.GetPrinterModel(strOid, "", printerinfo, txtOid);

			// An obj under this enterprise prefix sets isLexmarkEngine and triggers a second model
			// read from that enterprise branch.
			if (obj.StartsWith("1.3.6.1.4.1.641.")) {
				printerinfo.isLexmarkEngine = true;
				api.GetPrinterModel("1.3.6.1.4.1.641.2.1.2.1.2.1", "", printerinfo, txtOid);
			}

			// Model prefixes that set isLexmarkEngine even when obj did not. They are matched
			// against the model obtained by the reads above, and a match also triggers the same
			// second model read.
			string[] lexmarkModelList = {
				"e-STUDIO305CP", "e-STUDIO305CS", "e-STUDIO306CS", "e-STUDIO338CS",
				"e-STUDIO385P", "e-STUDIO385S", "e-STUDIO408P",
				"e-STUDIO408S", "e-STUDIO409S", "e-STUDIO430S",
				"e-STUDIO449S", "e-STUDIO525P", "e-STUDIO530P"
			};

			if (ModelMatcher.ModelStartsWith(printerinfo, lexmarkModelList)) {
				printerinfo.isLexmarkEngine = true;

				api.GetPrinterModel("1.3.6.1.4.1.641.2.1.2.1.2.1", "", printerinfo, txtOid);
			}

			// Stops when both manufacturer and model are empty after the model reads; no later
			// section runs for such a device.
			if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
				}

				return;
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value));
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial"));
			}

			// Serial OID precedence: standard prtGeneralSerialNumber first, replaced for
			// isOkiEngine, then replaced for isLexmarkEngine. The Lexmark test runs last, so its
			// OID wins when both flags are set. The same order applies to every section that tests
			// both flags.
			string strOidSerial = "1.3.6.1.2.1.43.5.1.1.17.1";
			string strOidSerial2 = "";

			if (printerinfo.isOkiEngine) {
				strOidSerial = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.45.0";
			}

			if (printerinfo.isLexmarkEngine) {
				strOidSerial = "1.3.6.1.4.1.641.2.1.2.1.6.1";
			}

			printerinfo.PrinterSerialNumber = api.GetSerialNumber(strOidSerial, strOidSerial2, txtOid);

			// One retry of the same read when the first result was empty; the second result is
			// kept even if it is also empty.
			if (printerinfo.PrinterSerialNumber.value.Length == 0) {
				printerinfo.PrinterSerialNumber = api.GetSerialNumber(strOidSerial, strOidSerial2, txtOid);
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value));
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress"));
			}

			// The MAC lookup takes printerinfo.Ip, so Ip must be filled before Parse runs. The
			// SNMP walks in GetSupply, ToshibaReadErrors and the meter loop also build their UDP
			// target from it.
			printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value));
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName"));
			}

			// The standard prtGeneralPrinterName is the default; isOkiEngine devices use sysName
			// instead.
			strOid = "1.3.6.1.2.1.43.5.1.1.16.1";

			if (printerinfo.isOkiEngine) {
				strOid = "1.3.6.1.2.1.1.5.0";
			}

			printerinfo.PrinterName = api.GetPrinterName(strOid, "", "", "");

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value));
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate"));
			}

			// The install date OID stays empty except on isLexmarkEngine. GetInstallDate receives
			// printerinfo and writes into it rather than returning a value.
			string strOidInstall = "";

			if (printerinfo.isLexmarkEngine) {
				strOidInstall = "1.3.6.1.4.1.641.6.2.3.1.7.1";
			}

			api.GetInstallDate(strOidInstall, printerinfo);

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value));
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number"));
			}

			// The part number is requested with an empty OID for every engine.
			string strOidPartNumber = "";

			printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(strOidPartNumber);

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value));
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware"));
			}

			// From here on, strOidInstall, strOidFirmware and strOidFirmware2 are scratch slots
			// for whatever OIDs each section needs, despite their names. Each section assigns them
			// before use, and any new section must do the same, since values left over from the
			// previous section would otherwise be read.
			strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.2.4.1.8.1.1";

			string strOidFirmware = "";
			string strOidFirmware2 = "";

			// Firmware takes up to three OIDs. The default path fills only the first, isOkiEngine
			// fills the first two, and isLexmarkEngine fills the first and third.
			if (printerinfo.isOkiEngine) {
				strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.1.3160.0";
				strOidFirmware = "1.3.6.1.4.1.2001.1.1.1.1.1.3170.0";
			}

			if (printerinfo.isLexmarkEngine) {
				strOidInstall = "1.3.6.1.4.1.641.2.1.2.1.4.1";
				strOidFirmware2 = "1.3.6.1.4.1.641.6.3.3.1.7.1.2";
			}

			printerinfo.FirmwareVersion = api.GetFirmwareVersion(strOidInstall, strOidFirmware, strOidFirmware2, "");

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value));
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location"));
			}

			// Location comes from an enterprise OID by default. Both engine flags switch it to the
			// standard sysLocation.
			strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.2.4.1.4.1.1";

			if (printerinfo.isOkiEngine) {
				strOidInstall = "1.3.6.1.2.1.1.6.0";
			}

			if (printerinfo.isLexmarkEngine) {
				strOidInstall = "1.3.6.1.2.1.1.6.0";
			}

			printerinfo.PrinterLocation = api.GetPrinterLocation(strOidInstall, "");

			// On devices without isOkiEngine, a non-empty location is read as space-separated hex
			// code points and rebuilt as text, so "41 42" becomes "AB". If any token is not valid
			// hex or not a valid code point, such as "Room" in "Room 5", or the empty token from a
			// double space, the exception is swallowed and the raw value stays. An empty location
			// falls back to sysLocation.
			if (!printerinfo.isOkiEngine) {
				if (printerinfo.PrinterLocation.value.Length > 0) {
					string[] charsArray = printerinfo.PrinterLocation.value.Split(' ');

					if (charsArray.Length > 0) {
						string strLocation = "";

						try {
							foreach (string c in charsArray) {
								int a = Convert.ToInt32(c, 16);
								strLocation = strLocation + char.ConvertFromUtf32(a);
							}

							// Assigned only after every token converts, so a partial conversion
							// never reaches printerinfo.
							printerinfo.PrinterLocation.value = strLocation;
						} catch {
						}
					}
				} else {
					strOidInstall = "1.3.6.1.2.1.1.6.0";
					printerinfo.PrinterLocation = api.GetPrinterLocation(strOidInstall, "");
				}
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value));
			}

			// Contact is read from sysContact only when nothing earlier filled it.
			if (string.IsNullOrEmpty(printerinfo.PrinterContact.value)) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact"));
				}

				strOidInstall = "1.3.6.1.2.1.1.4.0";
				strOidFirmware = "";

				printerinfo.PrinterContact = api.GetPrinterContact(strOidInstall, strOidFirmware);

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value));
				}
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer"));
			}

			// Every device reaching this point is marked as networked, with a static origin.
			printerinfo.NetworkSupport.value = "Yes";
			printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();

			// DefineDeviceParameters may fill fields through api.DefinePrinter. The empty-value
			// tests for LaserSupport, ColorSupport and DeviceType further down then skip their own
			// SNMP reads for whatever it filled. The trace right after the call logs DeviceType,
			// LargeSupport and ColorSupport.
			DefineDeviceParameters(api, printerinfo);

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer, "Define printer",
					printerinfo.DeviceType.value, printerinfo.LargeSupport.value, printerinfo.ColorSupport.value));
			}

			// Laser support is queried only when still empty. The query passes the standard marker
			// technology column and the supply type rows 1 and 2; otherwise the existing value is
			// only logged.
			if (string.IsNullOrEmpty(printerinfo.LaserSupport.value)) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser"));
				}

				strOidInstall = "1.3.6.1.2.1.43.10.2.1.2.1.1";
				strOidFirmware = "1.3.6.1.2.1.43.11.1.1.5.1.1";
				strOidFirmware2 = "1.3.6.1.2.1.43.11.1.1.5.1.2";

				printerinfo.LaserSupport = api.GetLaserSupport(strOidInstall, strOidFirmware, strOidFirmware2, printerinfo);

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value));
				}
			} else {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value));
				}
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex"));
			}

			printerinfo.DuplexSupport = api.GetDuplexSupport();

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value));
			}

			// ColorSupport is resolved only for tasks that need it, because the meter and supply
			// code below branches on it being exactly "Yes". For Alert and Parts tasks it stays as
			// DefineDeviceParameters left it.
			if (task == Task.Meters || task == Task.Supply || task == Task.Full) {
				if (string.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color"));
					}

					strOidInstall = "1.3.6.1.2.1.43.10.2.1.6.1.1";
					strOidFirmware = "1.3.6.1.2.1.43.11.1.1.5.1.2";

					printerinfo.ColorSupport = api.GetColorSupport(strOidInstall, strOidFirmware, printerinfo);

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color", printerinfo.ColorSupport.value));
					}
				} else {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Color (static)", printerinfo.ColorSupport.value));
					}
				}
			}

			// GetLargeSupport not used for Toshiba

			if (task == Task.Alert || task == Task.Full) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel"));
				}

				// The alert root defaults to the standard prtAlertDescription column, and the
				// front-panel OID defaults to empty. Both engine flags supply a front-panel OID,
				// and isOkiEngine also changes the root. Under isLexmarkEngine, the listed model
				// prefixes switch the root, and one model matched with Contains narrows it to a
				// single row.
				strOidInstall = "1.3.6.1.2.1.43.18.1.1.8.1";
				strOidFirmware = "";

				if (printerinfo.isOkiEngine) {
					strOidInstall = "1.3.6.1.2.1.43.17.6.1.5.1.1";
					strOidFirmware = "1.3.6.1.2.1.43.16.5.1.2.1.1";
				}

				if (printerinfo.isLexmarkEngine) {
					strOidFirmware = "1.3.6.1.2.1.43.16.5.1.2.1.1";

					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CP".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO306CS".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO430S".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO530P".ToUpper())) {
						strOidInstall = "1.3.6.1.2.1.43.17.6.1.5.1";
					}

					if (printerinfo.PrinterModel.value.Contains("e-STUDIO305CS")) {
						strOidInstall = "1.3.6.1.2.1.43.18.1.1.8.1.727";
					}
				}

				// The custom walk runs first and joins every value under the root. Only when it
				// returns an empty value is api.GetPrinterAlert queried with the same OID.
				printerinfo.Alert = ToshibaReadErrors(api, printerinfo, strOidInstall);

				if (string.IsNullOrEmpty(printerinfo.Alert.value)) {
					printerinfo.Alert = api.GetPrinterAlert(strOidInstall, null);
				}

				printerinfo.FrontPanel = api.GetPrinterFrontPanel(strOidFirmware, null);

				// The JSON alert string is built by the parser without using the roots chosen
				// above.
				var parser = new PrintMibAlertParser(api);
				string jsonAlert = parser.BuildJsonAlertString(api);

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Json alerts", jsonAlert));
				}

				printerinfo.JsonAlerts = jsonAlert;

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel",
						printerinfo.Alert.value, printerinfo.FrontPanel.value));
				}
			}

			// snmpStatus is cleared so GetSupply starts from None instead of a status left by an
			// earlier read.
			if (task == Task.Supply || task == Task.Full) {
				snmpStatus = SnmpStatus.None;

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply"));
				}

				GetSupply(api, printerinfo);

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer,
						"Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value));
				}
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount"));
			}

			// EngineCount starts at zero and is taken from the first source that yields a non-zero
			// value. The default source is the standard prtMarkerLifeCount, and one mono model
			// prefix uses an enterprise counter instead. The block at the end reads strOidInstall
			// only while the count is still zero.
			strOidInstall = "1.3.6.1.2.1.43.10.2.1.4.1.1";

			snmpStatus = SnmpStatus.None;
			printerinfo.EngineCount.value = 0;

			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO2505".ToUpper()) && printerinfo.ColorSupport.value == "No") {
				strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.3";
			}

			// For these two prefixes the count comes from a scalar OID, with one retry on zero. If
			// it stays zero, the isLexmarkEngine block below resets strOidInstall to
			// prtMarkerLifeCount for them, and the final block reads that.
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO430S".ToUpper()) ||
				printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO530P".ToUpper())) {
				strOidInstall = "1.3.6.1.4.1.641.2.1.5.1.0";

				printerinfo.EngineCount.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
				printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(strOidInstall);

				if (printerinfo.EngineCount.value == 0) {
					printerinfo.EngineCount.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
				}
			}

			// isOkiEngine reads its count from strOidFirmware. strOidInstall is set to a second
			// OID that only the final zero fallback uses.
			if (printerinfo.isOkiEngine) {
				strOidFirmware = "1.3.6.1.4.1.2001.1.1.1.1.100.1.1.1.3.1";
				strOidInstall = "1.3.6.1.4.1.2001.1.1.4.2.1.1.10.0";

				printerinfo.EngineCount.value = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
				printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(strOidFirmware);

				if (printerinfo.EngineCount.value == 0) {
					printerinfo.EngineCount.value = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
				}
			}

			// Chooses the OID for the final fallback. The two scalar-counter prefixes go back to
			// the standard life count; other models use an enterprise table row.
			if (printerinfo.isLexmarkEngine) {
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO430S".ToUpper()) ||
					printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO530P".ToUpper())) {
					strOidInstall = "1.3.6.1.2.1.43.10.2.1.4.1.1";
				} else {
					strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.3";
				}
			}

			// Final fallback: strOidInstall is read with one retry only when every earlier source
			// left zero, and the origin then names that OID.
			if (printerinfo.EngineCount.value == 0) {
				printerinfo.EngineCount.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
				printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(strOidInstall);

				if (printerinfo.EngineCount.value == 0) {
					printerinfo.EngineCount.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
				}
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value));
			}

			string[] lexmarkList01 = {
				"e-STUDIO388CP", "e-STUDIO338CS", "e-STUDIO388CS", "e-STUDIO389CS", "e-STUDIO479CS", "e-STUDIO408P",
				"e-STUDIO408S", "e-STUDIO409S", "e-STUDIO478P", "e-STUDIO528P", "e-STUDIO4089", "e-STUDIO448S",
				"e-STUDIO449S", "e-STUDIO478S"
			};

			// For these models the meters come from one GetNext walk over the master column of a
			// table. Each row's value is a type code. The same row index in the parameter1 and
			// parameter2 columns gives a colour selector, pColor, and the count.
			if (ModelMatcher.ModelStartsWith(printerinfo, lexmarkList01)) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", "Start"));
				}

				withUsage900 = true;

				string master = "1.3.6.1.4.1.641.6.4.2.1.1.2.1";
				string parameter1 = "1.3.6.1.4.1.641.6.4.2.1.1.3.1";
				string parameter2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1";

				// Local figures fed by pColor 5 rows. They are used only for the simplex and
				// duplex split after the walk and are never stored on their own.
				int engineTotal = 0;
				int simplex = 0;
				int duplex = 0;

				try {
					CSnmp.IpAddress peer = new CSnmp.IpAddress(printerinfo.Ip);
					// The target uses the caller's port, timeout and retry settings from api.
					CSnmp.UdpTarget target = new CSnmp.UdpTarget((System.Net.IPAddress)peer, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

					CSnmp.Oid rootOid = new CSnmp.Oid(master);
					// walkOid is a clone, so advancing it never changes rootOid, which stays the
					// subtree bound tested by IsRootOf.
					CSnmp.Oid walkOid = (CSnmp.Oid)rootOid.Clone();

					// A GetNext request returns the first OID after the one sent, which is how
					// each round steps to the next row.
					CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

					while (walkOid != null) {
						// A nonzero request id is advanced each round, so consecutive requests on
						// the same Pdu carry different ids.
						if (pdu.RequestId != 0) {
							pdu.RequestId += 1;
						}

						pdu.VbList.Clear();
						pdu.VbList.Add(walkOid);

						if (withFullTrace) {
							TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", walkOid.ToString()));
						}

						CSnmp.SnmpPacket result = api.Request(target, pdu);

						// The walk ends quietly on four conditions: no reply, an SNMP error
						// status, a reply without exactly one binding, or an exception value such
						// as EndOfMibView. Whatever was accumulated up to that point is kept.
						if (result == null) {
							walkOid = null;
							break;
						}

						if (result.Pdu.ErrorStatus != 0) {
							walkOid = null;
							break;
						}

						if (result.Pdu.VbList.Count != 1) {
							walkOid = null;
							break;
						}

						if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
							result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
							result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView)) {
							walkOid = null;
							break;
						}

						foreach (CSnmp.Vb v in result.Pdu.VbList) {
							// Only OIDs under the master column are handled. The first OID outside
							// it ends the loop, which is the normal way a GetNext walk leaves a
							// column.
							if (rootOid.IsRootOf(v.Oid)) {
								string type = v.Value.ToString();

								// A row OID maps to its sibling columns by prefix replacement:
								// master + ".12" becomes parameter1 + ".12" and parameter2 +
								// ".12". Each row therefore costs two extra GET reads.
								string parameter1Oid = v.Oid.ToString().Replace(master, parameter1);
								string parameter2Oid = v.Oid.ToString().Replace(master, parameter2);

								int pColor = api.GetOidNumber(parameter1Oid);
								int value = api.GetOidNumber(parameter2Oid);

								// The type code picks the target. pColor 4 rows feed printerinfo
								// counters; pColor 5 rows feed engineTotal, simplex and duplex.
								// Except for EngineCount, counters are increased with +=, so two
								// codes sharing a case (such as 3 and 64) add together, and any
								// value printerinfo already held is included. Codes not listed are
								// ignored.
								switch (type) {
								case "2":
									if (pColor == 4) {
										// EngineCount is assigned rather than summed; when several
										// matching rows exist, the last one in walk order wins.
										printerinfo.EngineCount.value = value;
										printerinfo.EngineCount.origin = Origin.AddSnmpOrigin(printerinfo.EngineCount.origin, parameter2Oid);
									}

									if (pColor == 5) {
										engineTotal = value;
									}
									break;

								case "3":
								case "64":
									if (pColor == 4) {
										printerinfo.TotalMono.value += value;
										printerinfo.TotalMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalMono.origin, parameter2Oid);
									}
									break;

								case "4":
									if (pColor == 4) {
										printerinfo.TotalColor.value += value;
										printerinfo.TotalColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalColor.origin, parameter2Oid);
									}
									break;

								case "16":
									if (pColor == 5) {
										simplex += value;
									}
									break;

								case "17":
								case "65":
									if (pColor == 4) {
										printerinfo.TotalPrintMono.value += value;
										printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, parameter2Oid);
									}
									break;

								case "18":
									if (pColor == 4) {
										printerinfo.TotalPrintColor.value += value;
										printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, parameter2Oid);
									}
									break;

								case "32":
									if (pColor == 5) {
										duplex += value;
									}
									break;

								case "33":
								case "66":
									if (pColor == 4) {
										printerinfo.TotalCopyMono.value += value;
										printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, parameter2Oid);
									}
									break;

								case "34":
									if (pColor == 4) {
										printerinfo.TotalCopyColor.value += value;
										printerinfo.TotalCopyColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyColor.origin, parameter2Oid);
									}
									break;

								case "49":
								case "50":
								case "67":
									if (pColor == 4) {
										printerinfo.TotalFax.value += value;
										printerinfo.TotalFax.origin = Origin.AddSnmpOrigin(printerinfo.TotalFax.origin, parameter2Oid);
									}
									break;
								}

								// Moving walkOid to the returned OID makes the next GetNext
								// continue after this row.
								walkOid = v.Oid;
							} else {
								walkOid = null;
							}
						}
					}

					// Closed only when the loop exits normally; the catch below does not reach
					// this line.
					target.Close();

					// Print and copy totals are rebuilt from the mono and colour parts the walk
					// gathered.
					printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
					printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");

					printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
					printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

					// Split of EngineCount using engineTotal. With EngineCount 1000 and
					// engineTotal 700, TotalSimplex is 700-(1000-700)=400 and TotalDuplex is
					// (1000-700)*2=600, which add back up to 1000. Skipped when engineTotal is
					// zero.
					if (engineTotal > 0) {
						printerinfo.TotalSimplex.value = (engineTotal - (printerinfo.EngineCount.value - engineTotal));
						printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("(2*" + master + ")-EngineCount");

						printerinfo.TotalDuplex.value = ((printerinfo.EngineCount.value - engineTotal) * 2);
						printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("(EngineCount-OID(" + master + "))*2");
					}

					// The same split for prints: TotalPrint 900 with simplex 600 gives
					// SimplexPrint 600-(900-600)=300 and DuplexPrint (900-600)*2=600.
					if (simplex > 0) {
						printerinfo.SimplexPrint.value = (simplex - (printerinfo.TotalPrint.value - simplex));
						printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("(2*" + master + ")-TotalPrint");

						printerinfo.DuplexPrint.value = ((printerinfo.TotalPrint.value - simplex) * 2);
						printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("(TotalPrint-OID(" + master + "))*2");
					}

					// The same split for copies: TotalCopy 100 with duplex 80 gives SimplexCopy
					// 80-(100-80)=60 and DuplexCopy (100-80)*2=40.
					if (duplex > 0) {
						printerinfo.SimplexCopy.value = (duplex - (printerinfo.TotalCopy.value - duplex));
						printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("(2*" + master + ")-TotalCopy");

						printerinfo.DuplexCopy.value = ((printerinfo.TotalCopy.value - duplex) * 2);
						printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("(TotalCopy-OID(" + master + "))*2");
					}

					string totalScanMono1 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.1";
					string totalScanMono2 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.2";

					string totalScanColor1 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.3";
					string totalScanColor2 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.4";
					string totalScanColor3 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.5";

					string totalScanUnique1 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.6";
					string totalScanUnique2 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.7";
					string totalScanUnique3 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.8";
					string totalScanUnique4 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.9";

					// The scan total adds nine columns from a second table. Each reading that is
					// zero or negative is skipped, so a failed read cannot lower the sum.
					// TotalScan is added to, not reset, so any earlier value is kept in the sum.
					int totalScanAmount = 0;

					totalScanAmount = api.GetOidNumber(totalScanMono1);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanMono2);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanColor1);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanColor2);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanColor3);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanUnique1);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanUnique2);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanUnique3);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					totalScanAmount = 0;
					totalScanAmount = api.GetOidNumber(totalScanUnique4);

					if (totalScanAmount > 0) {
						printerinfo.TotalScan.value += totalScanAmount;
					}

					printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(totalScanMono1, totalScanMono2,
						totalScanColor1, totalScanColor2, totalScanColor3, totalScanUnique1, totalScanUnique2, totalScanUnique3, totalScanUnique4);
				} catch (Exception error) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", error.Message));
					}
				}

				// For one model prefix, the overall mono, print and copy totals are copied into
				// the normal-size counters. Each copy happens only when its source is positive.
				if (ModelMatcher.ModelStartsWith(printerinfo, "e-STUDIO449S")) {
					if (printerinfo.TotalMono.value > 0) {
						printerinfo.NormalMono.value = printerinfo.TotalMono.value;
						printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalMono");

						printerinfo.TotalNormal.value = printerinfo.TotalMono.value;
						printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("TotalMono");
					}

					if (printerinfo.TotalPrint.value > 0) {
						printerinfo.PrintMonoNormal.value = printerinfo.TotalPrint.value;
						printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalMono");

						printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
						printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
					}

					if (printerinfo.TotalCopy.value > 0) {
						printerinfo.CopyMonoNormal.value = printerinfo.TotalCopy.value;
						printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopy");

						printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
						printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");
					}
				}

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Meters Loop", "End"));
				}
			}

			// Mono SCRIPT FOR STUDIO 2008, 2507, 2008AF, 2507AF , 3508, 4008 AND 5008
			if (task == Task.Meters || task == Task.Full) {
				// TotalMono sources differ by path. The default is one enterprise counter, and a
				// mono model prefix uses a different row. isOkiEngine has two OIDs, the second
				// used only as a zero fallback. isLexmarkEngine sums two OIDs, with per-model
				// replacement or blanking of the second.
				if (!withUsage900) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalMono"));
					}

					strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.3";
					strOidFirmware = "";

					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO2505".ToUpper()) && printerinfo.ColorSupport.value == "No") {
						strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.4";
						strOidFirmware = "";
					}

					if (printerinfo.isOkiEngine) {
						strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.130.0";
						strOidFirmware = "1.3.6.1.4.1.2001.1.1.4.2.1.1.12.0";
					}

					if (printerinfo.isLexmarkEngine) {
						strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.5";
						strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.18";

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper())) {
							strOidFirmware = "";
						}

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper())) {
							strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.14";
						}

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CP".ToUpper())) {
							strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.13";
						}

						// For two model prefixes, both OIDs are blanked and TotalMono is first
						// assigned EngineCount, ahead of the isLexmarkEngine reads that follow.
						if (printerinfo.PrinterModel.value.Contains("e-STUDIO430S") ||
							printerinfo.PrinterModel.value.Contains("e-STUDIO530P")) {
							strOidInstall = "";
							strOidFirmware = "";
							printerinfo.TotalMono.value = printerinfo.EngineCount.value;
							printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
						}
					}

					// isLexmarkEngine sums both readings and re-reads both once when the sum is
					// zero. The origin names both OIDs.
					if (printerinfo.isLexmarkEngine) {
						printerinfo.TotalMono.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);

						printerinfo.TotalMono.value += api.GetOidNumber(strOidFirmware, 0, out snmpStatus);

						printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(strOidInstall, strOidFirmware);

						if (printerinfo.TotalMono.value == 0) {
							printerinfo.TotalMono.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
							printerinfo.TotalMono.value += api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
						}
					} else {
						printerinfo.TotalMono.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
						printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(strOidInstall);

						if (printerinfo.TotalMono.value == 0) {
							printerinfo.TotalMono.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
						}

						// isOkiEngine turns to the second OID only when the first stayed zero
						// after its retry, and the origin is then replaced with the second OID.
						if (printerinfo.isOkiEngine) {
							if (printerinfo.TotalMono.value == 0) {
								printerinfo.TotalMono.value = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
								printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(strOidFirmware);

								if (printerinfo.TotalMono.value == 0) {
									printerinfo.TotalMono.value = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
								}
							}
						} else if (printerinfo.ColorSupport.value == "Yes") {
							int tmpValue = 0;

							tmpValue = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);

							if (tmpValue == 0) {
								tmpValue = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
							}

							if (tmpValue >= 0) {
								printerinfo.TotalMono.value += tmpValue;
								printerinfo.TotalMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalMono.origin, strOidFirmware);
							}
						}
					}

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalMono", printerinfo.TotalMono.value));
					}
				}
			}

			// Color SCRIPT FOR STUDIO 2008 , 2507 , 2008AF , 2507AF , 3508, 4008 and 5008
			if (task == Task.Meters || task == Task.Full) {
				if (!withUsage900) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "TotalColor"));
					}

					// TotalColor uses one enterprise row by default, another pair for isOkiEngine,
					// and a Lexmark row blanked for the listed prefixes.
					strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.1";
					strOidFirmware = "";

					if (printerinfo.isOkiEngine) {
						strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.140.0";
						strOidFirmware = "1.3.6.1.4.1.2001.1.1.4.2.1.1.11.0";
					}

					if (printerinfo.isLexmarkEngine) {
						strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.6";

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO430S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO530P".ToUpper())) {
							strOidInstall = "";
						}
					}

					// TotalColor is zeroed first, so on this path a device whose ColorSupport is
					// not "Yes" reports 0 whatever printerinfo held before.
					printerinfo.TotalColor.value = 0;

					if (printerinfo.ColorSupport.value == "Yes") {
						printerinfo.TotalColor.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
						printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(strOidInstall);

						if (printerinfo.TotalColor.value == 0) {
							printerinfo.TotalColor.value = api.GetOidNumber(strOidInstall, 0, out snmpStatus);
						}

						// On the default engine, four more rows of the same counter table are
						// passed to AddToCounterFromOid against TotalColor, after the first
						// reading.
						if (!printerinfo.isOkiEngine && !printerinfo.isLexmarkEngine && !withUsage900) {
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.5");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.6");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.7");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.2");
						}

						// isOkiEngine falls back to its second OID only when the first stayed zero
						// after its retry.
						if (printerinfo.isOkiEngine) {
							if (printerinfo.TotalColor.value == 0) {
								printerinfo.TotalColor.value = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
								printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(strOidFirmware);

								if (printerinfo.TotalColor.value == 0) {
									printerinfo.TotalColor.value = api.GetOidNumber(strOidFirmware, 0, out snmpStatus);
								}
							}
						}
					}

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TotalColor",
							printerinfo.TotalColor.value));
					}
				}
			}

			// PRINT/COPY MONO AND COLOR
			if (task == Task.Meters || task == Task.Full) {
				if (!withUsage900) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintMono"));
					}

					// The print-mono default row sits in a different column of the same enterprise
					// table. Engine flags and model prefixes then replace the pair of OIDs, with
					// the later tests overriding the earlier ones.
					strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.3";
					strOidFirmware = "";

					if (printerinfo.isOkiEngine) {
						strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.3";
						strOidFirmware = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.3";
						// This test uses Contains without the e- prefix, so any model name
						// containing that text matches.
						if (printerinfo.PrinterModel.value.Contains("STUDIO263CS")) {
							strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.21.1";
							strOidFirmware = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.23.1";
						}
					}

					if (printerinfo.isLexmarkEngine) {
						strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";
						strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.19";
						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper())) {
							strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
							strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.15";
						}

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper())) {
							strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
							strOidFirmware = "";
						}

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CP".ToUpper())) {
							strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";
							strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.12";
						}
					}

					// The single-argument GetOidNumber is used here and in the other print and
					// copy sections, so snmpStatus is not updated by these reads.
					printerinfo.TotalPrintMono.value = api.GetOidNumber(strOidInstall);
					printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(strOidInstall);

					if (printerinfo.TotalPrintMono.value == 0) {
						printerinfo.TotalPrintMono.value = api.GetOidNumber(strOidInstall);
					}

					// For both engine flags, the second reading is retried once on zero and added
					// only when positive.
					if (printerinfo.isOkiEngine || printerinfo.isLexmarkEngine) {
						int tmpValue = 0;

						tmpValue = api.GetOidNumber(strOidFirmware);

						if (tmpValue == 0) {
							tmpValue = api.GetOidNumber(strOidFirmware);
						}

						if (tmpValue > 0) {
							printerinfo.TotalPrintMono.value += tmpValue;
							printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, strOidFirmware);
						}
					} else if (printerinfo.ColorSupport.value == "Yes") {
						int tmpValue = 0;

						tmpValue = api.GetOidNumber(strOidFirmware);

						if (tmpValue == 0) {
							tmpValue = api.GetOidNumber(strOidFirmware);
						}

						if (tmpValue > 0) {
							printerinfo.TotalPrintMono.value += tmpValue;
							printerinfo.TotalPrintMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintMono.origin, strOidFirmware);
						}
					}

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrintMono",
							printerinfo.TotalPrintMono.value));
					}
				}
			}

			if (task == Task.Meters || task == Task.Full) {
				if (!withUsage900) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrintColor"));
					}

					// Print colour mirrors the colour section: one default row, engine-specific
					// pairs, and a Lexmark row blanked for the listed prefixes.
					strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.1";
					strOidFirmware = "";

					if (printerinfo.isOkiEngine) {
						strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.24.3";
						strOidFirmware = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.26.3";
						if (printerinfo.PrinterModel.value.Contains("STUDIO263CS")) {
							strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.1";
							strOidFirmware = "";
						}
					}

					if (printerinfo.isLexmarkEngine) {
						strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11";
						strOidFirmware = "";
						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO408S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO409S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO430S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO530P".ToUpper())) {
							strOidInstall = "";
						}
					}

					// Zeroed first, so a device not marked "Yes" ends with 0 on this path.
					printerinfo.TotalPrintColor.value = 0;

					if (printerinfo.ColorSupport.value == "Yes") {
						printerinfo.TotalPrintColor.value = api.GetOidNumber(strOidInstall);
						printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(strOidInstall);

						if (printerinfo.TotalPrintColor.value == 0) {
							printerinfo.TotalPrintColor.value = api.GetOidNumber(strOidInstall);
						}

						// On the default engine, four more rows of the print table are passed to
						// AddToCounterFromOid.
						if (!printerinfo.isOkiEngine && !printerinfo.isLexmarkEngine && !withUsage900) {
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalPrintColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.5");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalPrintColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.6");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalPrintColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.7");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalPrintColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.2");
						}

						// isOkiEngine adds its second reading even when it is zero, since the test
						// here is >= 0 rather than the > 0 used in the print-mono section.
						if (printerinfo.isOkiEngine) {
							int tmpValue = 0;

							tmpValue = api.GetOidNumber(strOidFirmware);

							if (tmpValue == 0) {
								tmpValue = api.GetOidNumber(strOidFirmware);
							}

							if (tmpValue >= 0) {
								printerinfo.TotalPrintColor.value += tmpValue;
								printerinfo.TotalPrintColor.origin = Origin.AddSnmpOrigin(printerinfo.TotalPrintColor.origin, strOidFirmware);
							}
						}
					}

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrintColor", printerinfo.TotalPrintColor.value));
					}
				}
			}

			if (task == Task.Meters || task == Task.Full) {
				if (!withUsage900) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyMono"));
					}

					// Copy mono has one default row. isOkiEngine uses a single OID, and
					// isLexmarkEngine uses a pair, blanked or replaced for some model prefixes.
					strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.3";
					strOidFirmware = "";

					if (printerinfo.isOkiEngine) {
						strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.3";
						strOidFirmware = "";
						if (printerinfo.PrinterModel.value.Contains("STUDIO263CS")) {
							strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.17.1";
							strOidFirmware = "";
						}
					}

					if (printerinfo.isLexmarkEngine) {
						strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.13";
						strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.20";
						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CP".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper())) {
							strOidInstall = "";
							strOidFirmware = "";
						}

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper())) {
							strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11";
							strOidFirmware = "";
						}

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper())) {
							strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.11";
							strOidFirmware = "";
						}
					}

					printerinfo.TotalCopyMono.value = api.GetOidNumber(strOidInstall);
					printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(strOidInstall);

					if (printerinfo.TotalCopyMono.value == 0) {
						printerinfo.TotalCopyMono.value = api.GetOidNumber(strOidInstall);
					}

					// The second copy reading is added only on colour devices and only when
					// positive. On mono devices TotalCopyMono is the first reading alone.
					if (printerinfo.ColorSupport.value == "Yes") {
						int tmpValue = 0;

						tmpValue = api.GetOidNumber(strOidFirmware);

						if (tmpValue == 0) {
							tmpValue = api.GetOidNumber(strOidFirmware);
						}

						if (tmpValue > 0) {
							printerinfo.TotalCopyMono.value += tmpValue;
							printerinfo.TotalCopyMono.origin = Origin.AddSnmpOrigin(printerinfo.TotalCopyMono.origin, strOidFirmware);
						}
					}

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyMono", printerinfo.TotalCopyMono.value));
					}
				}
			}

			if (task == Task.Meters || task == Task.Full) {
				if (!withUsage900) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "CopyColor"));
					}

					// Copy colour uses one default row. isOkiEngine changes only the first OID, so
					// strOidFirmware stays empty for it.
					strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.1";
					strOidFirmware = "";

					if (printerinfo.isOkiEngine) {
						strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.19.3";
						if (printerinfo.PrinterModel.value.Contains("STUDIO263CS")) {
							strOidInstall = "1.3.6.1.4.1.2001.1.1.1.1.11.1.10.170.1.15.1";
						}
					}

					if (printerinfo.isLexmarkEngine) {
						strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.14";
						strOidFirmware = "";
						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CP".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO408S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO409S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO430S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO530P".ToUpper())) {
							strOidInstall = "";
							strOidFirmware = "";
						}
					}

					// Zeroed first, so a device not marked "Yes" ends with 0 on this path.
					printerinfo.TotalCopyColor.value = 0;

					if (printerinfo.ColorSupport.value == "Yes") {
						printerinfo.TotalCopyColor.value = api.GetOidNumber(strOidInstall);
						printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(strOidInstall);

						if (printerinfo.TotalCopyColor.value == 0) {
							printerinfo.TotalCopyColor.value = api.GetOidNumber(strOidInstall);
						}

						// On the default engine, four more rows of the copy table are passed to
						// AddToCounterFromOid.
						if (!printerinfo.isOkiEngine && !printerinfo.isLexmarkEngine && !withUsage900) {
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalCopyColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.5");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalCopyColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.6");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalCopyColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.7");
							this.counterSetter.AddToCounterFromOid(api, printerinfo.TotalCopyColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.2");
						}
					}

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "CopyColor", printerinfo.TotalCopyColor.value));
					}
				}
			}

			if (task == Task.Meters || task == Task.Full) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Others"));
				}

				// The other-mono and other-colour counters are read only on the default engine
				// outside the walk path. On the other paths they keep whatever values printerinfo
				// already had.
				if (!printerinfo.isOkiEngine && !printerinfo.isLexmarkEngine && !withUsage900) {
					counterSetter.SetCounterFromOid(api, printerinfo.TotalOtherMono, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.3");

					if (printerinfo.ColorSupport.value == "Yes") {
						counterSetter.SetCounterFromOid(api, printerinfo.TotalOtherColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.1");
						counterSetter.AddToCounterFromOid(api, printerinfo.TotalOtherColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.5");
						counterSetter.AddToCounterFromOid(api, printerinfo.TotalOtherColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.6");
						counterSetter.AddToCounterFromOid(api, printerinfo.TotalOtherColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.7");
						counterSetter.AddToCounterFromOid(api, printerinfo.TotalOtherColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.11.1.2");
					}
				}

				// TotalOther is derived only when not already positive, as the sum of its mono and
				// colour parts.
				if (printerinfo.TotalOther.value <= 0) {
					printerinfo.TotalOther.value = printerinfo.TotalOtherMono.value + printerinfo.TotalOtherColor.value;
					printerinfo.TotalOther.origin = Origin.SetCalcOrigin("TotalOtherMono+TotalOtherColor");
				}

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Others",
						printerinfo.TotalOtherMono.value, printerinfo.TotalOtherColor.value));
				}
			}

			// FAX SCAN
			if (task == Task.Meters || task == Task.Full) {
				if (!withUsage900) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Fax/Scan"));
					}

					// Fax uses one OID. The default is replaced on isLexmarkEngine, and then again
					// by the model-prefix test, which runs afterwards and so wins. The short
					// prefix ending in 305 also matches every longer name that begins with it.
					strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.6.1.3";
					strOidFirmware = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.8.1.4";
					strOidFirmware2 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.9.1.4";
					string strOidFirmware3 = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.10.1.4";

					string strOidFirmware4 = "";
					string strOidFirmware5 = "";
					string strOidFirmware6 = "";
					string strOidFirmware7 = "";
					string strOidFirmware8 = "";
					string strOidFirmware9 = "";

					if (printerinfo.isLexmarkEngine) {
						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO408S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO409S".ToUpper())) {
							strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.13";
						} else {
							strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.15";
						}
					}

					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO205L".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO2050C".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO3555".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("SCX-7423".ToUpper())) {
						strOidInstall = "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.7.1.3";
					}

					// TotalFax is assigned, not added to, so it replaces any value from earlier
					// sections.
					printerinfo.TotalFax.value = api.GetOidNumber(strOidInstall);
					printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(strOidInstall);

					// isOkiEngine swaps the scan reads to a standard marker counter plus a blank
					// second OID; the third default OID stays in place.
					if (printerinfo.isOkiEngine) {
						strOidFirmware = "1.3.6.1.2.1.43.10.2.1.5.1.1";
						strOidFirmware2 = "";
					}

					if (printerinfo.isLexmarkEngine) {
						strOidFirmware = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.1";
						strOidFirmware2 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.2";
						strOidFirmware3 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.3";

						strOidFirmware4 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.4";
						strOidFirmware5 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.5";

						strOidFirmware6 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.6";
						strOidFirmware7 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.7";

						strOidFirmware8 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.8";
						strOidFirmware9 = "1.3.6.1.4.1.641.6.4.3.1.1.4.1.9";

						// These model tests are case-sensitive StartsWith calls, unlike the
						// upper-cased comparisons used elsewhere in Parse.
						if (printerinfo.PrinterModel.value.StartsWith("e-STUDIO305CP") ||
							printerinfo.PrinterModel.value.StartsWith("e-STUDIO385P") ||
							printerinfo.PrinterModel.value.StartsWith("e-STUDIO525P")) {
							strOidFirmware = "";
							strOidFirmware2 = "";
							strOidFirmware3 = "";

							strOidFirmware4 = "";
							strOidFirmware5 = "";

							strOidFirmware6 = "";
							strOidFirmware7 = "";

							strOidFirmware8 = "";
							strOidFirmware9 = "";
						}
					}

					// The first three readings are summed with no sign check and replace
					// TotalScan. On isLexmarkEngine the block below adds six more positive-only
					// readings and rewrites the origin to list all nine.
					printerinfo.TotalScan.value = api.GetOidNumber(strOidFirmware);
					printerinfo.TotalScan.value += api.GetOidNumber(strOidFirmware2);
					printerinfo.TotalScan.value += api.GetOidNumber(strOidFirmware3);
					printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(strOidFirmware, strOidFirmware2, strOidFirmware3);

					if (printerinfo.isLexmarkEngine) {
						int tmpValue = 0;

						tmpValue = api.GetOidNumber(strOidFirmware4);

						if (tmpValue > 0) {
							printerinfo.TotalScan.value += tmpValue;
						}

						tmpValue = 0;
						tmpValue = api.GetOidNumber(strOidFirmware5);

						if (tmpValue > 0) {
							printerinfo.TotalScan.value += tmpValue;
						}

						tmpValue = 0;
						tmpValue = api.GetOidNumber(strOidFirmware6);

						if (tmpValue > 0) {
							printerinfo.TotalScan.value += tmpValue;
						}

						tmpValue = 0;
						tmpValue = api.GetOidNumber(strOidFirmware7);

						if (tmpValue > 0) {
							printerinfo.TotalScan.value += tmpValue;
						}

						tmpValue = 0;
						tmpValue = api.GetOidNumber(strOidFirmware8);

						if (tmpValue > 0) {
							printerinfo.TotalScan.value += tmpValue;
						}

						tmpValue = 0;
						tmpValue = api.GetOidNumber(strOidFirmware9);

						if (tmpValue > 0) {
							printerinfo.TotalScan.value += tmpValue;
						}

						printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(strOidFirmware, strOidFirmware2, strOidFirmware3, strOidFirmware4,
							strOidFirmware5, strOidFirmware6, strOidFirmware7, strOidFirmware8, strOidFirmware9);
					}

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Fax/Scan",
							printerinfo.TotalFax.value, printerinfo.TotalScan.value));
					}
				}
			}

			if (task == Task.Meters || task == Task.Full) {
				// Queried only when no list in DefineDeviceParameters set DeviceType. The
				// hrDeviceTable root and one enterprise OID are passed to GetDeviceType.
				if (string.IsNullOrEmpty(printerinfo.DeviceType.value)) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType"));
					}

					strOidInstall = "1.3.6.1.2.1.25.3.2.1";
					strOidFirmware = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";

					printerinfo.DeviceType = api.GetDeviceType(strOidInstall, strOidFirmware, printerinfo);

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType", printerinfo.DeviceType.value));
					}
				}
			}

			if (task == Task.Meters || task == Task.Full) {
				if (!withUsage900) {
					// PAGE by SIZE
					if (printerinfo.isLexmarkEngine) {
						if (withFullTrace) {
							TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page by size 1", "Start"));
						}

						// Three counters drive the isLexmarkEngine split. strOidInstall pairs with
						// EngineCount, strOidFirmware with TotalPrint and strOidFirmware2 with
						// TotalCopy, using the same x-(total-x) and (total-x)*2 formulas as the
						// walk. Some model prefixes blank or replace the second and third.
						strOidInstall = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.4";
						strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
						strOidFirmware2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.12";

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CP".ToUpper())) {
							strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.9";
							strOidFirmware2 = "";
						}

						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper())) {
							strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.8";
							strOidFirmware2 = "";
						}
						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO408S".ToUpper()) ||
							printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO409S".ToUpper())) {
							strOidFirmware = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.8";
							strOidFirmware2 = "1.3.6.1.4.1.641.6.4.2.1.1.4.1.10";
						}

						// LargeSupport is forced to "No" for every isLexmarkEngine device on this
						// path.
						printerinfo.LargeSupport.value = "No";
						printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();

						// TotalPrint and TotalCopy are rebuilt first, so the split uses the totals
						// gathered by the sections above.
						printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
						printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");

						printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
						printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

						int tmpValue = 0;

						// A reading of zero or less skips the split and leaves TotalSimplex and
						// TotalDuplex as they were. The same rule holds for the two reads that
						// follow.
						tmpValue = api.GetOidNumber(strOidInstall);

						if (tmpValue > 0) {
							printerinfo.TotalSimplex.value = (tmpValue - (printerinfo.EngineCount.value - tmpValue));
							printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("(2*OID(" + strOidInstall + "))-TotalPrint");

							printerinfo.TotalDuplex.value = ((printerinfo.EngineCount.value - tmpValue) * 2);
							printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("(EngineCount-OID(" + strOidInstall + "))*2");
						}

						tmpValue = 0;
						tmpValue = api.GetOidNumber(strOidFirmware);

						if (tmpValue > 0) {
							printerinfo.SimplexPrint.value = (tmpValue - (printerinfo.TotalPrint.value - tmpValue));
							printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("(2*OID(" + strOidInstall + "))-TotalPrint");

							printerinfo.DuplexPrint.value = ((printerinfo.TotalPrint.value - tmpValue) * 2);
							printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("(TotalPrint-OID(" + strOidInstall + "))*2");
						}

						tmpValue = 0;
						tmpValue = api.GetOidNumber(strOidFirmware2);

						if (tmpValue > 0) {
							printerinfo.SimplexCopy.value = (tmpValue - (printerinfo.TotalCopy.value - tmpValue));
							printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("(2*OID(" + strOidInstall + "))-TotalCopy");

							printerinfo.DuplexCopy.value = ((printerinfo.TotalCopy.value - tmpValue) * 2);
							printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("(TotalCopy-OID(" + strOidInstall + "))*2");
						}

						if (withFullTrace) {
							TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page by size 1", "End"));
						}
					} else {
						if (withFullTrace) {
							TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page by size 2", "Start"));
						}

						// Default engine. Each size table is read the same way. The mono field
						// takes row .3, and the colour field takes .1 and then adds .2, .5, .6 and
						// .7. The combined field takes .4. The pattern repeats for normal and
						// large print, copy and total, and later for duplex print and copy.
						this.counterSetter.SetCounterFromOid(api, printerinfo.PrintMonoNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.PrintColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.NormalPrint, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.210.1.4");

						this.counterSetter.SetCounterFromOid(api, printerinfo.CopyMonoNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.CopyColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.NormalCopy, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.212.1.4");

						this.counterSetter.SetCounterFromOid(api, printerinfo.NormalMono, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.NormalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.NormalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.NormalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.NormalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.NormalColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.TotalNormal, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.208.1.4");

						this.counterSetter.SetCounterFromOid(api, printerinfo.PrintMonoLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.PrintColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.LargePrint, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.209.1.4");

						this.counterSetter.SetCounterFromOid(api, printerinfo.CopyMonoLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.CopyColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyColorLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.LargeCopy, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.211.1.4");

						this.counterSetter.SetCounterFromOid(api, printerinfo.LargeMono, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.LargeColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.LargeColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.LargeColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.LargeColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.LargeColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.TotalLarge, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.207.1.4");

						// For one model prefix, the combined values are recomputed as sums of
						// their mono and colour parts instead of using the .4 rows. EngineCount is
						// replaced with TotalMono + TotalColor.
						if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO2050C".ToUpper())) {
							printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
							printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");

							printerinfo.NormalPrint.value = printerinfo.PrintMonoNormal.value + printerinfo.PrintColorNormal.value;
							printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("PrintMonoNormal+PrintColorNormal");

							printerinfo.LargePrint.value = printerinfo.PrintMonoLarge.value + printerinfo.PrintColorLarge.value;
							printerinfo.LargePrint.origin = Origin.SetCalcOrigin("PrintMonoLarge+PrintColorLarge");

							printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
							printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");

							printerinfo.NormalCopy.value = printerinfo.CopyMonoNormal.value + printerinfo.CopyColorNormal.value;
							printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("CopyMonoNormal+CopyColorNormal");

							printerinfo.LargeCopy.value = printerinfo.CopyMonoLarge.value + printerinfo.CopyColorLarge.value;
							printerinfo.LargeCopy.origin = Origin.SetCalcOrigin("CopyMonoLarge+CopyColorLarge");

							printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
							printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");

							printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
							printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");

							printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
							printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
						}

						// Two-level fallback for each total, applied only while it is still zero:
						// first the size-based sum, then the mono plus colour sum.
						if (printerinfo.TotalPrint.value == 0) {
							printerinfo.TotalPrint.value = printerinfo.LargePrint.value + printerinfo.NormalPrint.value;
							printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("LargePrint+NormalPrint");

							if (printerinfo.TotalPrint.value == 0) {
								printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
								printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
							}
						}

						if (printerinfo.TotalCopy.value == 0) {
							printerinfo.TotalCopy.value = printerinfo.LargeCopy.value + printerinfo.NormalCopy.value;
							printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("LargeCopy+NormalCopy");

							if (printerinfo.TotalCopy.value == 0) {
								printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
								printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
							}
						}

						// When LargeColor is still zero, it is rebuilt as large print colour plus
						// large copy colour plus a five-row sum. That sum goes into a temporary
						// Info_Int, so the partial reads never land in printerinfo.
						if (printerinfo.LargeColor.value == 0) {
							Info_Int local = new Info_Int();

							this.counterSetter.SetCounterFromOid(api, local, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.1");
							this.counterSetter.AddToCounterFromOid(api, local, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.2");
							this.counterSetter.AddToCounterFromOid(api, local, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.5");
							this.counterSetter.AddToCounterFromOid(api, local, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.6");
							this.counterSetter.AddToCounterFromOid(api, local, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.7");

							printerinfo.LargeColor.value = printerinfo.PrintColorLarge.value + printerinfo.CopyColorLarge.value + local.value;
							printerinfo.LargeColor.origin = Origin.SetCalcOrigin("PrintColorLarge+CopyColorLarge+OID(1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.1)");
						}

						// The mono counterpart adds a single row to large print mono and large
						// copy mono.
						if (printerinfo.LargeMono.value == 0) {
							Info_Int tmpInfo = new Info_Int();

							this.counterSetter.SetCounterFromOid(api, tmpInfo, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.3");

							printerinfo.LargeMono.value = printerinfo.PrintMonoLarge.value + printerinfo.CopyMonoLarge.value + tmpInfo.value;
							printerinfo.LargeMono.origin =
								Origin.SetCalcOrigin("PrintMonoLarge+CopyMonoLarge+OID(1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.2)+OID(1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.225.1.3)");
						}

						// TotalLarge falls back to colour plus mono, after both have had their own
						// fallbacks.
						if (printerinfo.TotalLarge.value == 0) {
							printerinfo.TotalLarge.value = printerinfo.LargeColor.value + printerinfo.LargeMono.value;
							printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeColor+LargeMono");
						}

						// The normal-size counters follow the same rebuild pattern as the large
						// ones, from their own table.
						if (printerinfo.NormalColor.value == 0) {
							Info_Int tmpInfo = new Info_Int();

							this.counterSetter.SetCounterFromOid(api, tmpInfo, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.1");
							this.counterSetter.AddToCounterFromOid(api, tmpInfo, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.2");
							this.counterSetter.AddToCounterFromOid(api, tmpInfo, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.5");
							this.counterSetter.AddToCounterFromOid(api, tmpInfo, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.6");
							this.counterSetter.AddToCounterFromOid(api, tmpInfo, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.7");

							printerinfo.NormalColor.value = printerinfo.PrintColorNormal.value + printerinfo.CopyColorNormal.value + tmpInfo.value;
							printerinfo.NormalColor.origin = Origin.SetCalcOrigin("PrintColorNormal+CopyColorNormal+OID(1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.1)");
						}

						if (printerinfo.NormalMono.value == 0) {
							Info_Int tmpInfo = new Info_Int();

							this.counterSetter.SetCounterFromOid(api, tmpInfo, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.3");

							printerinfo.NormalMono.value = printerinfo.PrintMonoNormal.value + printerinfo.CopyMonoNormal.value + tmpInfo.value;
							printerinfo.NormalMono.origin =
								Origin.SetCalcOrigin("PrintMonoNormal+CopyMonoNormal+OID(1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.2)+OID(1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.226.1.3)");
						}

						if (printerinfo.TotalNormal.value == 0) {
							printerinfo.TotalNormal.value = printerinfo.NormalColor.value + printerinfo.NormalMono.value;
							printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalColor+NormalMono");
						}

						// Duplex counters use the same row layout: .3 for mono, .1 plus .2, .5, .6
						// and .7 for colour, and .4 for combined.
						this.counterSetter.SetCounterFromOid(api, printerinfo.PrintDuplexMono, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.227.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.PrintDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.227.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.227.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.227.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.227.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.PrintDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.227.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.DuplexPrint, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.227.1.4");

						this.counterSetter.SetCounterFromOid(api, printerinfo.CopyDuplexMono, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.229.1.3");

						this.counterSetter.SetCounterFromOid(api, printerinfo.CopyDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.229.1.1");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.229.1.2");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.229.1.5");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.229.1.6");
						this.counterSetter.AddToCounterFromOid(api, printerinfo.CopyDuplexColor, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.229.1.7");

						this.counterSetter.SetCounterFromOid(api, printerinfo.DuplexCopy, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.229.1.4");

						// A zero duplex total falls back to its mono plus colour parts.
						if (printerinfo.DuplexPrint.value == 0) {
							printerinfo.DuplexPrint.value = printerinfo.PrintDuplexColor.value + printerinfo.PrintDuplexMono.value;
							printerinfo.DuplexPrint.origin = Origin.SetCalcOrigin("PrintDuplexColor+PrintDuplexMono");
						}

						// Simplex is derived by subtraction only when the total exceeds the duplex
						// figure. TotalPrint 500 with DuplexPrint 120 gives SimplexPrint 380;
						// DuplexPrint 600 leaves SimplexPrint unchanged instead of making it
						// negative. The five checks that follow apply the same guard.
						if (printerinfo.TotalPrint.value > 0 && printerinfo.TotalPrint.value > printerinfo.DuplexPrint.value) {
							printerinfo.SimplexPrint.value = printerinfo.TotalPrint.value - printerinfo.DuplexPrint.value;
							printerinfo.SimplexPrint.origin = Origin.SetCalcOrigin("TotalPrint-DuplexPrint");
						}

						if (printerinfo.TotalPrintMono.value > 0 && printerinfo.TotalPrintMono.value > printerinfo.PrintDuplexMono.value) {
							printerinfo.PrintSimplexMono.value = printerinfo.TotalPrintMono.value - printerinfo.PrintDuplexMono.value;
							printerinfo.PrintSimplexMono.origin = Origin.SetCalcOrigin("TotalPrintMono-PrintDuplexMono");
						}

						if (printerinfo.TotalPrintColor.value > 0 && printerinfo.TotalPrintColor.value > printerinfo.PrintDuplexColor.value) {
							printerinfo.PrintSimplexColor.value = printerinfo.TotalPrintColor.value - printerinfo.PrintDuplexColor.value;
							printerinfo.PrintSimplexColor.origin = Origin.SetCalcOrigin("TotalPrintColor-PrintDuplexColor");
						}

						if (printerinfo.DuplexCopy.value == 0) {
							printerinfo.DuplexCopy.value = printerinfo.CopyDuplexMono.value + printerinfo.CopyDuplexColor.value;
							printerinfo.DuplexCopy.origin = Origin.SetCalcOrigin("CopyDuplexMono+CopyDuplexColor");
						}

						if (printerinfo.TotalCopy.value > 0 && printerinfo.TotalCopy.value > printerinfo.DuplexCopy.value) {
							printerinfo.SimplexCopy.value = printerinfo.TotalCopy.value - printerinfo.DuplexCopy.value;
							printerinfo.SimplexCopy.origin = Origin.SetCalcOrigin("TotalCopy-DuplexCopy");
						}

						if (printerinfo.TotalCopyMono.value > 0 && printerinfo.TotalCopyMono.value > printerinfo.CopyDuplexMono.value) {
							printerinfo.CopySimplexMono.value = printerinfo.TotalCopyMono.value - printerinfo.CopyDuplexMono.value;
							printerinfo.CopySimplexMono.origin = Origin.SetCalcOrigin("TotalCopyMono-CopyDuplexMono");
						}

						if (printerinfo.TotalCopyColor.value > 0 && printerinfo.TotalCopyColor.value > printerinfo.CopyDuplexColor.value) {
							printerinfo.CopySimplexColor.value = printerinfo.TotalCopyColor.value - printerinfo.CopyDuplexColor.value;
							printerinfo.CopySimplexColor.origin = Origin.SetCalcOrigin("TotalCopyColor-CopyDuplexColor");
						}

						// When still zero, TotalSimplex counts TotalFax and TotalOther as
						// single-sided pages. The mono version counts fax but only TotalOtherMono,
						// and the colour version adds no fax.
						if (printerinfo.TotalSimplex.value == 0) {
							printerinfo.TotalSimplex.value = printerinfo.SimplexPrint.value + printerinfo.SimplexCopy.value + printerinfo.TotalFax.value + printerinfo.TotalOther.value;
							printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexPrint+SimplexCopy+TotalFax+TotalOther");
						}

						if (printerinfo.TotalDuplex.value == 0) {
							printerinfo.TotalDuplex.value = printerinfo.DuplexPrint.value + printerinfo.DuplexCopy.value;
							printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexPrint+DuplexCopy");
						}

						if (printerinfo.SimplexMono.value == 0) {
							printerinfo.SimplexMono.value = printerinfo.PrintSimplexMono.value + printerinfo.CopySimplexMono.value + printerinfo.TotalFax.value + printerinfo.TotalOtherMono.value;
							printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("PrintSimplexMono+CopySimplexMono+TotalFax+TotalOtherMono");
						}

						if (printerinfo.DuplexMono.value == 0) {
							printerinfo.DuplexMono.value = printerinfo.PrintDuplexMono.value + printerinfo.CopyDuplexMono.value;
							printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("PrintDuplexMono+CopyDuplexMono");
						}

						if (printerinfo.SimplexColor.value == 0) {
							printerinfo.SimplexColor.value = printerinfo.PrintSimplexColor.value + printerinfo.CopySimplexColor.value + printerinfo.TotalOtherColor.value;
							printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("PrintSimplexColor+CopySimplexColor+TotalOtherColor");
						}

						if (printerinfo.DuplexColor.value == 0) {
							printerinfo.DuplexColor.value = printerinfo.PrintDuplexColor.value + printerinfo.CopyDuplexColor.value;
							printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("PrintDuplexColor+CopyDuplexColor");
						}

						if (withFullTrace) {
							TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Page by size 2", "End"));
						}
					}
				}
			}

			// ColorSupport is promoted to "Yes" when any colour supply level is positive (Supply
			// and Full tasks only) or TotalColor is positive. A "Yes" is never demoted. The
			// sections that branched on ColorSupport have already run, so the promotion affects
			// only readers of printerinfo after Parse.
			if (task == Task.Meters || task == Task.Supply || task == Task.Full) {
				if (task == Task.Supply || task == Task.Full) {
					if (printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0) {
						if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
							printerinfo.ColorSupport.value = "Yes";
							printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
						}
					}
				}

				if (printerinfo.TotalColor.value > 0) {
					if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
						printerinfo.ColorSupport.value = "Yes";
						printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
					}
				}
			}

			// Final fallback for TotalPrint and TotalCopy when every earlier path left them at
			// zero.
			if (task == Task.Meters || task == Task.Full) {
				if (printerinfo.TotalPrint.value == 0) {
					printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
					printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
				}

				if (printerinfo.TotalCopy.value == 0) {
					printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
					printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
				}

				// MARIANNE
				string[] modelList = {
					"e-STUDIO2000AC", "e-STUDIO2010AC", "e-STUDIO2050C", "e-STUDIO2051C", "e-STUDIO2500AC", "e-STUDIO2505AC", "e-STUDIO2510AC", "e-STUDIO2515AC", "e-STUDIO2540C", "e-STUDIO2550C", "e-STUDIO2551C", "e-STUDIO2555C", "e-STUDIO287CS",
					"e-STUDIO3005AC", "e-STUDIO3015AC", "e-STUDIO3055C", "e-STUDIO347CS", "e-STUDIO3505AC", "e-STUDIO3515AC", "e-STUDIO3555C", "e-STUDIO330AC", "e-STUDIO389CS",
					"e-STUDIO4005AC", "e-STUDIO4015AC", "e-STUDIO407CS", "e-STUDIO4505AC", "e-STUDIO4515AC", "e-STUDIO4540C", "e-STUDIO4555C", "e-STUDIO479CS",
					"e-STUDIO5005AC", "e-STUDIO5015AC", "e-STUDIO5055C", "e-STUDIO5506AC", "e-STUDIO5516AC", "e-STUDIO5560C",
					"e-STUDIO6506AC", "e-STUDIO6516AC", "e-STUDIO6550C", "e-STUDIO6560C", "e-STUDIO6570AC", "e-STUDIO7506AC", "e-STUDIO7516AC"
				};

				// This list is matched with ModelContains, not ModelStartsWith, so a listed name
				// anywhere inside the model string counts.
				if (ModelMatcher.ModelContains(printerinfo, modelList)) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Marianne", "Start"));
					}

					// These read the same .5 rows that the colour sections add into TotalColor,
					// TotalPrintColor and TotalCopyColor, and store them on their own.
					this.counterSetter.SetCounterFromOid(api, printerinfo.Marianne, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.2.1.5");
					this.counterSetter.SetCounterFromOid(api, printerinfo.MariannePrint, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.3.1.5");
					this.counterSetter.SetCounterFromOid(api, printerinfo.MarianneCopy, "1.3.6.1.4.1.1129.2.3.50.1.3.21.6.1.4.1.5");
				}
			}

			if (task == Task.Parts || task == Task.Full) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "Before"));
				}

				// Parts data is read from the standard supply description, max capacity and level
				// columns for device index 1.
				api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");

				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts", "After"));
				}
			}

			// applyCalcArray is set to true for six model prefixes and never cleared here, so a
			// value set earlier stays.
			if (task == Task.Meters || task == Task.Full) {
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CP".ToUpper())) {
					printerinfo.applyCalcArray = true;
				}

				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO305CS".ToUpper())) {
					printerinfo.applyCalcArray = true;
				}

				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO306CS".ToUpper())) {
					printerinfo.applyCalcArray = true;
				}

				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385P".ToUpper())) {
					printerinfo.applyCalcArray = true;
				}

				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO385S".ToUpper())) {
					printerinfo.applyCalcArray = true;
				}

				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("e-STUDIO525P".ToUpper())) {
					printerinfo.applyCalcArray = true;
				}
			}

			if (task == Task.Supply || task == Task.Full) {
				// XmlSupplies is written only when has_supplies is set; otherwise it keeps
				// whatever value it already had.
				if (jsonSupplyRoot.has_supplies) {
					printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();

					if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies)) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies));
					}
				}
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End"));
			}
		}
		/// <summary>
		/// Resolves which supply row belongs to each colour, then reads black, and the three
		/// colours on colour devices. It then lets GetToshibaCartridgeInfo swap in another parser's
		/// results and maps keyword-matched supplies into jsonSupplyRoot. Failure of the
		/// row-finding walk is not fatal: the fixed default OIDs below remain in use.
		/// </summary>
		public void GetSupply(IApi api, AuditInfo printerinfo) {
			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"));
			}

			// usingFirstIndex switches to fixed rows 1 to 4 when black cannot be found; fj4530Mode
			// switches level reads to max-and-current percentages.
			bool usingFirstIndex = false;
			bool fj4530Mode = false;

			// Fixed description rows 1 to 4, used only in usingFirstIndex mode.
			string strOidBlack = "1.3.6.1.2.1.43.11.1.1.6.1.1";
			string strOidCyan = "1.3.6.1.2.1.43.11.1.1.6.1.2";
			string strOidMagenta = "1.3.6.1.2.1.43.11.1.1.6.1.3";
			string strOidYellow = "1.3.6.1.2.1.43.11.1.1.6.1.4";

			// Per-colour default OIDs start in the standard colorant table at rows 1 to 4. The
			// walk below replaces them with description-row OIDs when it finds matching rows.
			string strOidBlackColorant = "1.3.6.1.2.1.43.12.1.1.4.1.1";
			string strOidCyanColorant = "1.3.6.1.2.1.43.12.1.1.4.1.2";
			string strOidMagentaColorant = "1.3.6.1.2.1.43.12.1.1.4.1.3";
			string strOidYellowColorant = "1.3.6.1.2.1.43.12.1.1.4.1.4";
			// Row 5 of the colorant table is read as an extra text slot, tried after the four
			// colour slots.
			string strOidThreeColor = "1.3.6.1.2.1.43.12.1.1.4.1.5";

			// Level OIDs stay empty until a colour is matched. A max OID is filled only for
			// isOkiEngine or fj4530Mode, and an empty current OID means that colour is not read at
			// all.
			string strOidBlackMaxLevel = "";
			string strOidCyanMaxLevel = "";
			string strOidMagentaMaxLevel = "";
			string strOidYellowMaxLevel = "";

			string strOidBlackCurLevel = "";
			string strOidCyanCurLevel = "";
			string strOidMagentaCurLevel = "";
			string strOidYellowCurLevel = "";

			string strOidTmp1 = "";

			// The max capacity of supply row 1 sets the read mode, with one retry on zero. A value
			// above 100, such as 7000, enables fj4530Mode, and levels are then computed as a
			// percentage of the max. 100 or less, including zero or negative, reads each level OID
			// as a percentage directly.
			int capacityUnit = api.GetOidNumber("1.3.6.1.2.1.43.11.1.1.8.1.1");

			if (capacityUnit == 0) {
				capacityUnit = api.GetOidNumber("1.3.6.1.2.1.43.11.1.1.8.1.1");
			}

			if (capacityUnit > 100) {
				fj4530Mode = true;
			}

			try {
				// Walks the standard supply description column. Rows whose text contains Cartridge
				// or Toner, in any case, are tested with each SupplyPart colour check, and a
				// matching row's OID replaces that colour's default. A text passing several checks
				// updates each of them, and a later row overwrites an earlier one.
				strOidTmp1 = "1.3.6.1.2.1.43.11.1.1.6.1";

				CSnmp.IpAddress peer = new CSnmp.IpAddress(printerinfo.Ip);
				CSnmp.UdpTarget target = new CSnmp.UdpTarget((System.Net.IPAddress)peer, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

				CSnmp.Oid rootOid = new CSnmp.Oid(strOidTmp1);
				CSnmp.Oid walkOid = (CSnmp.Oid)rootOid.Clone();

				CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

				while (walkOid != null) {
					if (pdu.RequestId != 0) {
						pdu.RequestId += 1;
					}

					pdu.VbList.Clear();
					pdu.VbList.Add(walkOid);

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", walkOid.ToString()));
					}

					CSnmp.SnmpPacket result = api.Request(target, pdu);

					if (result == null) {
						walkOid = null;
						break;
					}

					if (result.Pdu.ErrorStatus != 0) {
						walkOid = null;
						break;
					}

					if (result.Pdu.VbList.Count != 1) {
						walkOid = null;
						break;
					}

					if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
						result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
						result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView)) {
						walkOid = null;
						break;
					}

					foreach (CSnmp.Vb v in result.Pdu.VbList) {
						if (rootOid.IsRootOf(v.Oid)) {
							if (v.Value.ToString().ToUpper().Contains("Cartridge".ToUpper()) || v.Value.ToString().ToUpper().Contains("Toner".ToUpper())) {
								if (SupplyPart.BlackCheck(v.Value.ToString()))
									strOidBlackColorant = v.Oid.ToString();
								if (SupplyPart.CyanCheck(v.Value.ToString()))
									strOidCyanColorant = v.Oid.ToString();
								if (SupplyPart.MagentaCheck(v.Value.ToString()))
									strOidMagentaColorant = v.Oid.ToString();
								if (SupplyPart.YellowCheck(v.Value.ToString()))
									strOidYellowColorant = v.Oid.ToString();
							}

							// Moving walkOid to the returned OID continues the GetNext walk; an
							// OID outside the column ends it.
							walkOid = v.Oid;
						} else {
							walkOid = null;
						}
					}
				}

				target.Close();
			} catch (Exception error) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", error.Message));
				}
			}

			// Each colour's text comes from whichever OID it ended with: a description row if the
			// walk matched, otherwise the colorant-table default.
			string strBlack = api.GetOid(strOidBlackColorant);
			string strCyan = api.GetOid(strOidCyanColorant);
			string strMagenta = api.GetOid(strOidMagentaColorant);
			string strYellow = api.GetOid(strOidYellowColorant);
			string strThreeColor = api.GetOid(strOidThreeColor);

			// An empty black text switches to the fixed description rows. The other colours use
			// those rows only in this mode, and only when their own text was empty too.
			if (strBlack == "") {
				strBlack = api.GetOid(strOidBlack);
				usingFirstIndex = true;
			}

			if (strCyan == "") {
				if (usingFirstIndex) {
					strCyan = api.GetOid(strOidCyan);
				}
			}

			if (strMagenta == "") {
				if (usingFirstIndex) {
					strMagenta = api.GetOid(strOidMagenta);
				}
			}

			if (strYellow == "") {
				if (usingFirstIndex) {
					strYellow = api.GetOid(strOidYellow);
				}
			}

			char[] chars = { '.' };

			string[] tmpBlack = null;
			string[] tmpCyan = null;
			string[] tmpMagenta = null;
			string[] tmpYellow = null;

			string suffixBlack = "";
			string suffixCyan = "";
			string suffixMagenta = "";
			string suffixYellow = "";

			// The row index is the last OID arc: "1.3.6.1.2.1.43.11.1.1.6.1.3" gives "3", which is
			// later appended to the max and level columns. In usingFirstIndex mode the suffixes
			// stay empty and fixed row numbers are used instead.
			if (!usingFirstIndex) {
				tmpBlack = strOidBlackColorant.Split(chars);
				tmpCyan = strOidCyanColorant.Split(chars);
				tmpMagenta = strOidMagentaColorant.Split(chars);
				tmpYellow = strOidYellowColorant.Split(chars);

				if (tmpBlack.Length > 0) {
					suffixBlack = tmpBlack[tmpBlack.Length - 1];
				}

				if (tmpCyan.Length > 0) {
					suffixCyan = tmpCyan[tmpCyan.Length - 1];
				}

				if (tmpMagenta.Length > 0) {
					suffixMagenta = tmpMagenta[tmpMagenta.Length - 1];
				}

				if (tmpYellow.Length > 0) {
					suffixYellow = tmpYellow[tmpYellow.Length - 1];
				}
			}

			// Each slot's text is tested against all four colour checks, and a match assigns that
			// colour's OIDs from the slot's own suffix. The colour named by the text decides the
			// target, not the slot it came from; a cyan text found in the black slot sets cyan's
			// OIDs from suffixBlack.
			if (SupplyPart.BlackCheck(strBlack)) {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixBlack)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixBlack;
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixBlack;
				}
			}

			if (SupplyPart.CyanCheck(strBlack)) {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixBlack)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixBlack;
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixBlack;
				}
			}

			if (SupplyPart.MagentaCheck(strBlack)) {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixBlack)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixBlack;
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixBlack;
				}
			}

			if (SupplyPart.YellowCheck(strBlack)) {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixBlack)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixBlack;
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixBlack;
				}
			}

			// Later slots assign a colour only while its max OID is still empty. Outside
			// isOkiEngine and fj4530Mode the max OIDs are never filled, so there a later matching
			// slot replaces the current-level OID an earlier slot set.
			if (SupplyPart.BlackCheck(strCyan) && strOidBlackMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixCyan)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixCyan;
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixCyan;
				}
			}

			if (SupplyPart.CyanCheck(strCyan) && strOidCyanMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixCyan)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixCyan;
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixCyan;
				}
			}

			if (SupplyPart.MagentaCheck(strCyan) && strOidMagentaMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixCyan)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixCyan;
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixCyan;
				}
			}

			if (SupplyPart.YellowCheck(strCyan) && strOidYellowMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixCyan)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixCyan;
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixCyan;
				}
			}

			if (SupplyPart.BlackCheck(strMagenta) && strOidBlackMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixMagenta)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixMagenta;
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixMagenta;
				}
			}

			if (SupplyPart.CyanCheck(strMagenta) && strOidCyanMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixMagenta)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixMagenta;
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixMagenta;
				}
			}

			if (SupplyPart.MagentaCheck(strMagenta) && strOidMagentaMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixMagenta)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixMagenta;
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixMagenta;
				}
			}

			if (SupplyPart.YellowCheck(strMagenta) && strOidYellowMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixMagenta)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixMagenta;
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixMagenta;
				}
			}

			if (SupplyPart.BlackCheck(strYellow) && strOidBlackMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixYellow)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixYellow;
					}

					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixYellow;
				}
			}

			if (SupplyPart.CyanCheck(strYellow) && strOidCyanMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixYellow)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixYellow;
					}

					strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixYellow;
				}
			}

			if (SupplyPart.MagentaCheck(strYellow) && strOidMagentaMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixYellow)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixYellow;
					}

					strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixYellow;
				}
			}

			if (SupplyPart.YellowCheck(strYellow) && strOidYellowMaxLevel == "") {
				if (usingFirstIndex || string.IsNullOrEmpty(suffixYellow)) {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				} else {
					if (printerinfo.isOkiEngine || fj4530Mode) {
						strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1." + suffixYellow;
					}

					strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1." + suffixYellow;
				}
			}

			// Row 5 always uses its fixed index, with no suffix or usingFirstIndex logic.
			if (SupplyPart.BlackCheck(strThreeColor) && strOidBlackMaxLevel == "") {
				if (printerinfo.isOkiEngine || fj4530Mode) {
					strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.5";
				}

				strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.5";
			}

			if (SupplyPart.CyanCheck(strThreeColor) && strOidCyanMaxLevel == "") {
				if (printerinfo.isOkiEngine || fj4530Mode) {
					strOidCyanMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.5";
				}

				strOidCyanCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.5";
			}

			if (SupplyPart.MagentaCheck(strThreeColor) && strOidMagentaMaxLevel == "") {
				if (printerinfo.isOkiEngine || fj4530Mode) {
					strOidMagentaMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.5";
				}

				strOidMagentaCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.5";
			}

			if (SupplyPart.YellowCheck(strThreeColor) && strOidYellowMaxLevel == "") {
				if (printerinfo.isOkiEngine || fj4530Mode) {
					strOidYellowMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.5";
				}

				strOidYellowCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.5";
			}

			// isOkiEngine last resort: when black got no OIDs but its text contains TONER, row 1
			// is used for both max and current.
			if (printerinfo.isOkiEngine) {
				if (strOidBlackMaxLevel == "" && strOidBlackCurLevel == "" && strBlack.ToUpper().Contains("TONER")) {
					strOidBlackMaxLevel = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					strOidBlackCurLevel = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				}
			}

			// Finding a level OID for any colour is enough to promote ColorSupport, and this
			// happens before the colour reads below, which require "Yes".
			if (strOidYellowCurLevel != "" || strOidMagentaCurLevel != "" || strOidCyanCurLevel != "") {
				if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value)) {
					printerinfo.ColorSupport.value = "Yes";
					printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
				}
			}

			// Black is read whenever it has a level OID; the colours are read only on colour
			// devices. Each origin is set only for a result of zero or more, so a negative result
			// leaves the previous origin.
			if (!string.IsNullOrEmpty(strOidBlackCurLevel)) {
				printerinfo.Black.value = GetSupplyLevelToshiba(api, strOidBlackMaxLevel, strOidBlackCurLevel, printerinfo.PrinterModel.value, printerinfo.isOkiEngine,
					fj4530Mode, printerinfo.isLexmarkEngine, printerinfo.defaultValue, "black");

				if (printerinfo.Black.value >= 0) {
					printerinfo.Black.origin = Origin.SetSnmpOrigin(strOidBlackCurLevel + "/" + strOidBlackMaxLevel);
				}
			}

			if (printerinfo.ColorSupport.value == "Yes") {
				if (!string.IsNullOrEmpty(strOidCyanCurLevel)) {
					printerinfo.Cyan.value = GetSupplyLevelToshiba(api, strOidCyanMaxLevel, strOidCyanCurLevel, printerinfo.PrinterModel.value, printerinfo.isOkiEngine,
						fj4530Mode, printerinfo.isLexmarkEngine, printerinfo.defaultValue, "cyan");

					if (printerinfo.Cyan.value >= 0) {
						printerinfo.Cyan.origin = Origin.SetSnmpOrigin(strOidCyanCurLevel + "/" + strOidCyanMaxLevel);
					}
				}

				if (!string.IsNullOrEmpty(strOidMagentaCurLevel)) {
					printerinfo.Magenta.value = GetSupplyLevelToshiba(api, strOidMagentaMaxLevel, strOidMagentaCurLevel, printerinfo.PrinterModel.value,
						printerinfo.isOkiEngine, fj4530Mode, printerinfo.isLexmarkEngine, printerinfo.defaultValue, "magenta");

					if (printerinfo.Magenta.value >= 0) {
						printerinfo.Magenta.origin = Origin.SetSnmpOrigin(strOidMagentaCurLevel + "/" + strOidMagentaMaxLevel);
					}
				}

				if (!string.IsNullOrEmpty(strOidYellowCurLevel)) {
					printerinfo.Yellow.value = GetSupplyLevelToshiba(api, strOidYellowMaxLevel, strOidYellowCurLevel, printerinfo.PrinterModel.value, printerinfo.isOkiEngine,
						fj4530Mode, printerinfo.isLexmarkEngine, printerinfo.defaultValue, "yellow");

					if (printerinfo.Yellow.value >= 0) {
						printerinfo.Yellow.origin = Origin.SetSnmpOrigin(strOidYellowCurLevel + "/" + strOidYellowMaxLevel);
					}
				}
			}

			// GetToshibaCartridgeInfo may replace jsonSupplyRoot, dropping the levels
			// GetSupplyLevelToshiba recorded above. The mapper then writes into whichever object
			// is current, so this call must stay before the mapper for its data to survive.
			GetToshibaCartridgeInfo(api, printerinfo);

			// Keyword matching walks the full description, max and level columns on its own,
			// whatever colour assignment was made above.
			var suppliesParser = new SuppliesParser(TTrace, api);
			var parsedSupplies = suppliesParser.GetSuppliesByKeywordMatching(
			printerinfo,
			"1.3.6.1.2.1.43.11.1.1.6",
			"1.3.6.1.2.1.43.11.1.1.8",
			"1.3.6.1.2.1.43.11.1.1.9");

			var mapper = new SuppliesMapper();
			mapper.MapToJsonSupply(parsedSupplies, this.jsonSupplyRoot);

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"));
			}
		}

		/// <summary>
		/// When api reports that firmware family, work is handed to Manufacturers.Lexmark, and its
		/// JSON root is adopted as this instance's jsonSupplyRoot. Otherwise nothing changes.
		/// </summary>
		public void GetToshibaCartridgeInfo(IApi api, AuditInfo printerinfo) {
			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetToshibaCartridgeInfo", "Start"));
			}

			if (ManufacturerDetector.HasLexmarkFirmware(api)) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetToshibaCartridgeInfo", "Lexmark detected. Get cartridge info from Lexmark parser."));
				}

				var lexmarkSupplyParser = new Manufacturers.Lexmark();
				lexmarkSupplyParser.GetLexmarkCartridgeInfo(api, printerinfo);

				// Replaces the field outright, so anything GetSupplyLevelToshiba recorded into the
				// old object in this run is no longer serialized by Parse.
				this.jsonSupplyRoot = lexmarkSupplyParser.GetJsonSupplyRoot();
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetToshibaCartridgeInfo", "End"));
			}
		}

		/// <summary>
		/// Returns one colour's level. In isOkiEngine or toshibaLikeOki mode it reads max and
		/// current and returns 100*cur/max with integer division: 3500 of 7000 gives 50, and 1 of 3
		/// gives 33. Otherwise it returns the current-level reading directly. No response, or a max
		/// that is not positive, yields defaultValue.
		/// </summary>
		private int GetSupplyLevelToshiba(IApi api, string maxOid, string curOid, string model, bool isOkiEngine, bool toshibaLikeOki, bool isLexmarkEngine, int defaultValue, string tonerType) {
			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelToshiba", "Start"));
			}

			// Cleared so the NotResponding checks below see only the status of this call's reads.
			snmpStatus = SnmpStatus.None;

			int supplyLevel = defaultValue;
			int maxSupplyLevel = 0;
			int curSupplyLevel = 0;

			if (isOkiEngine || toshibaLikeOki) {
				maxSupplyLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);

				// A result equal to defaultValue is treated as a failed read and retried once.
				if (maxSupplyLevel == defaultValue) {
					maxSupplyLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
				}

				// NotResponding after the retry returns defaultValue straight away, skipping the
				// current-level read.
				if (snmpStatus == SnmpStatus.NotResponding) {
					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelToshiba", "End 1"));
					}

					return supplyLevel;
				} else {
					// A max of zero or less cannot serve as a divisor, so it yields defaultValue
					// without reading the current level.
					if (maxSupplyLevel > 0) {
						curSupplyLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);

						if (curSupplyLevel == defaultValue) {
							curSupplyLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
						}

						if (snmpStatus == SnmpStatus.NotResponding) {
							if (withFullTrace) {
								TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelToshiba", "End 2"));
							}

							return supplyLevel;
						} else {
							// A negative current level skips the division and keeps its sign, so
							// the checks below can see it. Negatives become defaultValue, except
							// -3 on isLexmarkEngine, which becomes 0.
							supplyLevel = curSupplyLevel < 0 ? curSupplyLevel : 100 * curSupplyLevel / maxSupplyLevel;

							if (supplyLevel < 0) {
								if (isLexmarkEngine && supplyLevel == -3) {
									supplyLevel = 0;
								} else {
									supplyLevel = defaultValue;
								}
							} else {
								// Raw max, current and percent are recorded in jsonSupplyRoot only
								// when max exceeds 100, so capacities already given as percentages
								// are not recorded. tonerType picks the setter, and any other
								// string records nothing.
								if (maxSupplyLevel > 100) {
									if (tonerType == "black")
										jsonSupplyRoot.SetBlackTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
									if (tonerType == "cyan")
										jsonSupplyRoot.SetCyanTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
									if (tonerType == "magenta")
										jsonSupplyRoot.SetMagentaTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
									if (tonerType == "yellow")
										jsonSupplyRoot.SetYellowTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
								}
							}

							// A level of exactly 100 triggers one full re-read of max and current.
							// The new result replaces the old one, including a fall to
							// defaultValue if max is no longer positive.
							if (supplyLevel == 100) {
								maxSupplyLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);

								if (maxSupplyLevel == defaultValue) {
									maxSupplyLevel = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
								}

								if (maxSupplyLevel > 0) {
									curSupplyLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);

									if (curSupplyLevel == defaultValue) {
										curSupplyLevel = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
									}

									supplyLevel = curSupplyLevel < 0 ? curSupplyLevel : 100 * curSupplyLevel / maxSupplyLevel;

									if (supplyLevel < 0) {
										if (isLexmarkEngine && supplyLevel == -3) {
											supplyLevel = 0;
										} else {
											supplyLevel = defaultValue;
										}
									} else {
										if (maxSupplyLevel > 100) {
											if (tonerType == "black")
												jsonSupplyRoot.SetBlackTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
											if (tonerType == "cyan")
												jsonSupplyRoot.SetCyanTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
											if (tonerType == "magenta")
												jsonSupplyRoot.SetMagentaTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
											if (tonerType == "yellow")
												jsonSupplyRoot.SetYellowTonelLevel(maxSupplyLevel.ToString(), curSupplyLevel.ToString(), supplyLevel.ToString());
										}
									}
								} else {
									supplyLevel = defaultValue;
								}
							}
						}
					} else {
						supplyLevel = defaultValue;
					}
				}
			} else {
				// Direct mode ignores maxOid. The current-level reading is the result, re-read
				// once when it is 0 and once when it is 100, and the re-read replaces the first
				// value even when it differs.
				supplyLevel = api.GetOidNumber(curOid);

				if (supplyLevel == 0) {
					supplyLevel = api.GetOidNumber(curOid);
				}

				if (supplyLevel == 100) {
					supplyLevel = api.GetOidNumber(curOid);
				}
			}

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupplyLevelToshiba", "End"));
			}

			return supplyLevel;
		}

		/// <summary>
		/// Walks the subtree under oid with GetNext and returns the non-empty values joined by " -
		/// ". Two rows reading "Jam" and "Open" give "Jam - Open". The origin lists every visited
		/// OID joined by "+". When the walk fails or finds nothing, the value is empty, which Parse
		/// takes as the cue to query api.GetPrinterAlert.
		/// </summary>
		private Info_String ToshibaReadErrors(IApi api, AuditInfo printerinfo, string oid) {
			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "ToshibaReadErrors", "Start"));
			}

			string txtTmp = "";
			string textOid = "";
			string alertOid = oid;
			// Collects every visited OID, even those with empty values, for the origin.
			string alertOidRead = "";

			Info_String alert = new Info_String();

			try {
				CSnmp.IpAddress peer = new CSnmp.IpAddress(printerinfo.Ip);
				CSnmp.UdpTarget target = new CSnmp.UdpTarget((System.Net.IPAddress)peer, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

				// Only descendants of the root are gathered, so a root naming a single instance
				// yields no rows.
				CSnmp.Oid rootOid = new CSnmp.Oid(alertOid);
				CSnmp.Oid walkOid = (CSnmp.Oid)rootOid.Clone();

				CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

				while (walkOid != null) {
					if (pdu.RequestId != 0) {
						pdu.RequestId += 1;
					}

					pdu.VbList.Clear();
					pdu.VbList.Add(walkOid);

					if (withFullTrace) {
						TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "ToshibaReadErrors", walkOid.ToString()));
					}

					CSnmp.SnmpPacket result = api.Request(target, pdu);

					if (result == null) {
						walkOid = null;
						break;
					}

					if (result.Pdu.ErrorStatus != 0) {
						walkOid = null;
						break;
					}

					if (result.Pdu.VbList.Count != 1) {
						walkOid = null;
						break;
					}

					if (result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) ||
						result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) ||
						result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView)) {
						walkOid = null;
						break;
					}

					foreach (CSnmp.Vb v in result.Pdu.VbList) {
						if (rootOid.IsRootOf(v.Oid)) {
							// The inner try keeps one bad binding from ending the walk. The OID is
							// appended before the value is read, so a binding whose value fails
							// still appears in the origin.
							try {
								if (alertOidRead.Length > 0) {
									alertOidRead += "+";
								}

								alertOidRead += v.Oid.ToString();

								txtTmp = "";

								txtTmp = v.Value.ToString();

								// Empty values are left out of the text, but their OIDs still
								// count in alertOidRead.
								if (!string.IsNullOrEmpty(txtTmp)) {
									if (textOid.Length > 0) {
										textOid += " - ";
									}

									textOid += txtTmp;
								}
							} catch {
							}

							walkOid = v.Oid;
						} else {
							walkOid = null;
						}
					}
				}

				target.Close();
			} catch (Exception error) {
				if (withFullTrace) {
					TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "ToshibaReadErrors", error.Message));
				}
			}

			// Set even after an exception, so a walk that fails part-way returns what it gathered
			// up to that point.
			alert.value = textOid;
			alert.origin = Origin.SetSnmpOrigin(alertOidRead);

			if (withFullTrace) {
				TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "ToshibaReadErrors", "End"));
			}

			return alert;
		}

		/// <summary>
		/// Classifies the model by testing six prefix lists in order and passing each list's fixed
		/// arguments to api.DefinePrinter; the first match returns. Order matters where one entry
		/// is a longer form of another: a model matching an AC-suffixed entry of the first list
		/// never reaches its shorter form in the second. A model in no list leaves printerinfo
		/// unchanged, so Parse later reads DeviceType from SNMP.
		/// </summary>
		private void DefineDeviceParameters(IApi api, AuditInfo printerinfo) {
			string[] monoList = {
				"e-STUDIO2000AC", "e-STUDIO2010AC", "e-STUDIO2500AC", "e-STUDIO2505AC", "e-STUDIO2510AC", "e-STUDIO2515AC", 
				"e-STUDIO3005AC", "e-STUDIO3015AC","e-STUDIO3505AC", "e-STUDIO3515AC", "e-STUDIO3525AC", 
				"e-STUDIO4005AC", "e-STUDIO4015AC", "e-STUDIO4505AC", "e-STUDIO4515AC", "e-STUDIO5005AC", "e-STUDIO5015AC", 
				"e-STUDIO5506AC", "e-STUDIO5516AC", "e-STUDIO5525AC", "e-STUDIO6506AC", "e-STUDIO6516AC", 
				
				"e-STUDIO7506AC", "e-STUDIO7516AC", "e-STUDIO6570AC",
				
				"e-STUDIO2050C", "e-STUDIO2051C", "e-STUDIO2550C", "e-STUDIO2551C", "e-STUDIO2555C", 
				"e-STUDIO3055C", "e-STUDIO3555C", "e-STUDIO4555C", "e-STUDIO5055C", 

				"e-STUDIO5560C",

				"e-STUDIO6560C", "e-STUDIO6570C"
			};

			// First list: "Mfp", "Yes", "Yes".
			if (ModelMatcher.ModelStartsWith(printerinfo, monoList)) {
				api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
				return;
			}

			string[] monoDuplexList = {
				"e-STUDIO2008", "e-STUDIO2018", 
				"e-STUDIO2505", "e-STUDIO2508", "e-STUDIO2518",
				"e-STUDIO3008", "e-STUDIO3018", "e-STUDIO3028",
				"e-STUDIO3508", "e-STUDIO3518",
				"e-STUDIO4008", "e-STUDIO4018",
				"e-STUDIO4508", "e-STUDIO4518",
				"e-STUDIO4508", "e-STUDIO4518",
				"e-STUDIO5008", "e-STUDIO5018", 
				"e-STUDIO5508", "e-STUDIO5518", "e-STUDIO5528",
				"e-STUDIO6508", "e-STUDIO6518", 
				
				"e-STUDIO7508", "e-STUDIO7518", 

				"e-STUDIO8508", "e-STUDIO8518",
				
				"e-STUDIO2007", "e-STUDIO195", "e-STUDIO225", "e-STUDIO245", "e-STUDIO257", "e-STUDIO307", "e-STUDIO357", 
				"e-STUDIO457", "e-STUDIO507", "e-STUDIO557", "e-STUDIO657", "e-STUDIO757", "e-STUDIO857"
			};

			// Reached only when no entry of the first list matched. The duplicated entries inside
			// this list do not change the result.
			if (ModelMatcher.ModelStartsWith(printerinfo, monoDuplexList)) {
				api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
				return;
			}
			
			string[] fj4530KList = {
				"e-STUDIO287CS", "e-STUDIO305CS", "e-STUDIO306CS", "e-STUDIO330AC", "e-STUDIO338CS", 
				"e-STUDIO347CS", "e-STUDIO388CS", "e-STUDIO389CS", "e-STUDIO407CS", "e-STUDIO479CS"
			};

			// Third list: "Mfp", "No", "Yes".
			if (ModelMatcher.ModelStartsWith(printerinfo, fj4530KList)) {
				api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
				return;
			}

			string[] colorList = {
				"e-STUDIO408S", "e-STUDIO409AS", "e-STUDIO409S", "e-STUDIO430S", "e-STUDIO448S", "e-STUDIO449S", 
				"e-STUDIO477S", "e-STUDIO478S", "e-STUDIO527S", "e-STUDIO385S", 

				"e-STUDIO425S"
			};

			// Fourth list: "Mfp", "No", "No".
			if (ModelMatcher.ModelStartsWith(printerinfo, colorList)) {
				api.DefinePrinter(printerinfo, "Mfp", "No", "No");
				return;
			}

			string[] colorDuplexList = {
				"e-STUDIO222CP", "e-STUDIO262CP", "e-STUDIO263CP", "e-STUDIO305CP", "e-STUDIO388CP"
			};

			// Fifth list: "Prn", "No", "Yes".
			if (ModelMatcher.ModelStartsWith(printerinfo, colorDuplexList)) {
				api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
				return;
			}

			string[] printerColorList = {
				"e-STUDIO385P", "e-STUDIO408P", "e-STUDIO478P", "e-STUDIO525P", "e-STUDIO528P", "e-STUDIO530P", 
				"e-STUDIO409P"
			};

			// Last list: "Prn", "No", "No". Falling through it returns without any call.
			if (ModelMatcher.ModelStartsWith(printerinfo, printerColorList)) {
				api.DefinePrinter(printerinfo, "Prn", "No", "No");
				return;
			}
		}
	}
}
