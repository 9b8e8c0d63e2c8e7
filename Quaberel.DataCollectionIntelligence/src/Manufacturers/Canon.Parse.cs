/*
 * Fills one AuditInfo record for a single networked device from SNMP reads made through IApi, and
 * the Task value decides how far Parse goes. Discovery stops after the static manufacturer fields,
 * while Meters, Supply, Alert, Parts and Full each enable their own later blocks. The model string
 * is resolved first because nearly every later OID choice and every meter branch is keyed on it,
 * so a change to model parsing can move a device onto a different counter path. Identity and
 * capability fields come next, then alerts, plotter meters, supplies and the engine count, and
 * only then the page counters: several model-specific readers, followed by passes that fill
 * counters still at zero from counters already known, so the order of these passes decides which
 * source wins. Parse also shares instance state with the helpers it calls: withFullTrace, ipIndex
 * and logManufacturer for tracing, snmpStatus reset before helper reads, and jsonSupplyRoot, which
 * becomes the supplies string at the end.
 */
using System;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
	public partial class Canon
	{
		
		/// <summary>
		/// Mutates printerinfo in place and returns nothing, so callers read every result from the
		/// record afterwards. itask selects which blocks run. vendor is used only to choose the
		/// vendorCopyright string that is passed to the model and serial lookups. Fields that are
		/// already filled when Parse starts, such as PrinterContact, LaserSupport, ColorSupport or
		/// DeviceType, are kept by the steps that first check for an empty value.
		/// </summary>
		public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
		{
			// Every step is wrapped in start and end trace lines that are gated by withFullTrace
			// and tagged with ipIndex and logManufacturer, so a trace shows how far Parse got for
			// a given device before it stopped or failed.
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse Start");

			// task is a local copy of itask, and every later branch tests this copy.
			Task task = itask;
			// Scratch holder for each GetNextOidNumber reading in the advanced-meters block near
			// the end; nothing before that block reads it.
			int value = 0;
			// Default marker string passed to GetPrinterModel and GetSerialNumber; it changes only
			// when the vendor text begins with the longer prefix checked just below.
			string vendorCopyright = "CANON";

			// The manufacturer and identification function are written before any SNMP read and
			// marked with a static origin, so even a Discovery run, which returns a few lines
			// later, leaves them filled.
			printerinfo.PrinterManufacturer.value = "Canon";
			printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
			printerinfo.IdentificationFunction = "Canon";

			// The comparison upper-cases the vendor text first, so a vendor string such as "Canon
			// Inc. Printer" matches and switches vendorCopyright to "CANON INC.", while a plain
			// "Canon" keeps the default "CANON".
			if (vendor.ToUpper().StartsWith("CANON INC.")) vendorCopyright = "CANON INC.";

			// Discovery needs only manufacturer identification, so the method returns here, before
			// any model, serial or meter OID is queried.
			if (task == Task.Discovery)
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer
					, "Discovery Parse End");
				return;
			}

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Model");
			// oid is the fallback that is handed to GetPrinterModel, and oid2 is read directly
			// first; both are reassigned inside the GX7000 branch below.
			string oid = "1.3.6.1.2.1.25.3.2.1.3.1";
			string oid2 = "1.3.6.1.4.1.1602.1.1.1.1.0";
			
			// The model is read from oid2 with an SNMP origin. An empty result triggers one more
			// read of the same OID, and if that is still empty GetPrinterModel is asked to fill
			// printerinfo.PrinterModel itself from oid and vendorCopyright.
			printerinfo.PrinterModel.value = api.GetOid(oid2);
			printerinfo.PrinterModel.origin = Origin.SetSnmpOrigin(new[] { oid2 });
			if (printerinfo.PrinterModel.value.Length == 0)
			{
				printerinfo.PrinterModel.value = api.GetOid(oid2);
				printerinfo.PrinterModel.origin = Origin.SetSnmpOrigin(new[] { oid2 });
			}
			if (printerinfo.PrinterModel.value.Length == 0)
				api.GetPrinterModel(oid, "", printerinfo, vendorCopyright);

			// For a model starting with GX7000, the first reading is kept in model and two other
			// vendor OIDs are tried through GetPrinterModel. The old value is put back when the
			// new one is empty, equals "Multiservices", or drops the GX7000 text. For example,
			// "GX7000 series" followed by a lookup that returns "Multiservices" ends with "GX7000
			// series" again.
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("GX7000"))
			{
				string model = printerinfo.PrinterModel.value;
				oid = "1.3.6.1.4.1.1602.1.3.3.1.17.1.1.2.1";
				oid2 = "1.3.6.1.4.1.1602.1.3.3.1.100.60.1.3.1";
				api.GetPrinterModel(oid, oid2, printerinfo, vendorCopyright);
				if (string.IsNullOrEmpty(printerinfo.PrinterModel.value) || printerinfo.PrinterModel.value == "Multiservices" || (model.ToUpper().Contains("GX7000") && !printerinfo.PrinterModel.value.Contains("GX7000")))
				{
					printerinfo.PrinterModel.value = model;
				}
			}

			if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End");
				return;
			}

			// Removes the "Oce," prefix and trims, so "Oce,ABC 12" becomes "ABC 12". A model that
			// starts with "Oce" but has no comma directly after it passes through unchanged,
			// because only the exact substring "Oce," is replaced.
			if (printerinfo.PrinterModel.value.StartsWith("Oce"))
			{
				printerinfo.PrinterModel.value = printerinfo.PrinterModel.value.Replace("Oce,", "").Trim();
			}

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model", printerinfo.PrinterModel.value);

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Serial");
			// The serial OIDs start as one vendor OID with no secondary OID. The three model
			// checks below can each overwrite them, and they run in order, so the last matching
			// check decides. All three set the same secondary OID, and only the canonModels1 check
			// also switches the primary OID.
			string oidSerial = "1.3.6.1.4.1.1602.1.2.1.4.0";
			string oidSerial2 = "";

			if (ModelMatcher.ModelStartsWith(printerinfo, "MB5100", "TS9500"))
			{
				oidSerial2 = "1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1";
			}

			// IsModelAPlotter is evaluated here for the serial OID and again later for the plotter
			// meters, so both steps depend on the same model string.
			if (IsModelAPlotter(printerinfo))
			{
				oidSerial2 = "1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1";
			}

			string[] canonModels1 = new string[]
				{ "G6000", "G7000", "GX2000 series", "GX4000", "GX6000", "GX6500 series", "GX7000",
					"MegaTank GX7000", "TR703 series" };
				// A model in canonModels1, or a model containing the given C9070 text, gets a
				// different primary serial OID as well as the shared secondary one.
				if (ModelMatcher.ModelStartsWith(printerinfo, canonModels1) ||
					ModelMatcher.ModelContains(printerinfo, "RUNNER ADVANCE C9070"))
			{
				oidSerial = "1.3.6.1.2.1.43.5.1.1.17.1";
				oidSerial2 = "1.3.6.1.4.1.1602.1.2.1.8.1.3.1.1";
			}

			// GetSerialNumber returns a whole new value object that replaces the field. An empty
			// serial causes exactly one repeat of the same call with the same OIDs.
			printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidSerial, oidSerial2, vendorCopyright);
			if (printerinfo.PrinterSerialNumber.value.Length == 0)
				printerinfo.PrinterSerialNumber = api.GetSerialNumber(oidSerial, oidSerial2, vendorCopyright);
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Serial", printerinfo.PrinterSerialNumber.value);

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "MacAddress");
			// The MAC address lookup is given the device IP from printerinfo, and its result
			// replaces the field as a whole.
			printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "MacAddress", printerinfo.MacAddress.value);

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "PrinterName");
			string oidName = "1.3.6.1.4.1.1602.1.3.3.1.1.2.1.1." + printerinfo.Ip.ToString();
			string oidName2 = "1.3.6.1.4.1.1602.1.1.1.2.0";
			// Both sides are upper-cased before Contains, so this test ignores case and matches
			// the C9070 text anywhere in the model string.
			if (printerinfo.PrinterModel.value.ToUpper().Contains("RUNNER ADVANCE C9070".ToUpper()))
			{
				oidName = "1.3.6.1.2.1.1.5.0";
				oidName2 = "";
			}

			string[] canonModels2 = new string[]
				{ "G7000", "GX2000 series", "GX4000", "GX6500 series", "GX7000" };
				if (ModelMatcher.ModelStartsWith(printerinfo, canonModels2))
			{
				oidName = "1.3.6.1.4.1.1602.1.3.3.1.21.1.1.2.1";
				oidName2 = "";
			}

			if (ModelMatcher.ModelStartsWith(printerinfo, "TS9500"))
			{
				oidName = "1.3.6.1.4.1.1602.1.3.3.1.100.50.1.3.1";
				oidName2 = "";
			}

			if (ModelMatcher.ModelStartsWith(printerinfo, "PRO-4000S"))
			{
				oidName = "1.3.6.1.4.1.1602.1.3.3.1.1.5.1.2.1";
				oidName2 = "";
			}

			// The name comes from oidName with oidName2 as the second source, and the remaining
			// two arguments are passed empty.
			printerinfo.PrinterName = api.GetPrinterName(oidName, oidName2, "", "");

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "PrinterName", printerinfo.PrinterName.value);

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "InstallDate");
			string oidIDate = "";
			// GetInstallDate writes into printerinfo instead of returning a value, which is why
			// the trace below reads printerinfo.InstallDate afterwards.
			api.GetInstallDate(oidIDate, printerinfo);
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "InstallDate", printerinfo.InstallDate.value);
			
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Part number");
			string oidPartNumber = "";
			printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oidPartNumber);
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Part number", printerinfo.PrinterModelNumber.value);

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Firmware");
			string oidFirmware = "1.3.6.1.4.1.1602.1.1.1.4.0";
			// Firmware is read from a single vendor OID, and the three extra arguments are left
			// empty.
			printerinfo.FirmwareVersion = api.GetFirmwareVersion(oidFirmware, "", "", "");
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Firmware", printerinfo.FirmwareVersion.value);

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Location");
			string oidLocation = "1.3.6.1.2.1.1.6.0";
			// The location is read from oidLocation and has no second OID.
			printerinfo.PrinterLocation = api.GetPrinterLocation(oidLocation, "");
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Location", printerinfo.PrinterLocation.value);

			// Contact is queried only when nothing has filled it yet, so a value already present
			// on printerinfo is kept rather than overwritten by the SNMP reading.
			if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Contact");
				string oidContact = "1.3.6.1.2.1.1.4.0";
				string oidContact2 = "";
				printerinfo.PrinterContact = api.GetPrinterContact(oidContact, oidContact2);
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Contact", printerinfo.PrinterContact.value);
			}

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Define printer");
			// NetworkSupport is always set to "Yes" with a static origin. DefineDeviceParameters
			// then runs before the laser and color checks below, since those queries happen only
			// when it has left LaserSupport or ColorSupport empty.
			printerinfo.NetworkSupport.value = "Yes";
			printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
			DefineDeviceParameters(api, printerinfo);
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}]", ipIndex, logManufacturer,
				"Define printer", printerinfo.DeviceType.value,printerinfo.LargeSupport.value , printerinfo.ColorSupport.value);

			// Laser support is read over SNMP only when it is still empty. Otherwise the earlier
			// value is kept, and the trace marks it as static.
			if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Laser");
				string oidLaserMAx = "1.3.6.1.2.1.43.10.2.1.2.1.1";
				string oidLaserCurrentLvl = "1.3.6.1.2.1.43.11.1.1.5.1.1";
				string oidLaserMaxLvl = "1.3.6.1.2.1.43.11.1.1.5.1.2";
				printerinfo.LaserSupport = api.GetLaserSupport(oidLaserMAx, oidLaserCurrentLvl, oidLaserMaxLvl, printerinfo);
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser", printerinfo.LaserSupport.value);
			}
			else
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Laser (static)", printerinfo.LaserSupport.value);
			}

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Duplex");
			// Duplex support takes no OID argument here, and its result replaces the whole field.
			printerinfo.DuplexSupport = api.GetDuplexSupport();
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Duplex", printerinfo.DuplexSupport.value);

			// The color capability lookup runs only for Meters, Supply and Full, so Alert and
			// Parts runs leave ColorSupport as DefineDeviceParameters left it.
			if (task == Task.Meters || task == Task.Supply || task == Task.Full)
			{
				if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
				{
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Color");
					string oidColorMax = "1.3.6.1.2.1.43.10.2.1.6.1.1";
					string oidColorMaxLvl = "1.3.6.1.2.1.43.11.1.1.5.1.2";
					printerinfo.ColorSupport = api.GetColorSupport(oidColorMax, oidColorMaxLvl, printerinfo);
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer,
						"Color", printerinfo.ColorSupport.value);
				}
				else
				{
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer,
						"Color (static)", printerinfo.ColorSupport.value);
				}
			}

			// Alert and Full runs fill Alert, FrontPanel and JsonAlerts. The JSON is first built
			// with no extra OID. If it contains an empty "technical_alerts" array, it is rebuilt
			// once with a vendor alert table OID, and that second result is stored whether or not
			// it found anything.
			if (task == Task.Alert || task == Task.Full)
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Alert/FrontPanel");
				string oidAlert = "1.3.6.1.2.1.43.18.1.1.8.1";
				string oidFrontPanel = "1.3.6.1.2.1.43.16.5.1.2.1.1";
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("LBP"))
				{
					oidAlert = "1.3.6.1.2.1.43.18.1.1.8.1";
					oidFrontPanel = "1.3.6.1.2.1.43.16.5.1.2.1.1";
				}

				printerinfo.Alert = api.GetPrinterAlert(oidAlert, null);
				printerinfo.FrontPanel = api.GetPrinterFrontPanel(oidFrontPanel, null);
				// One PrintMibAlertParser instance builds both JSON attempts, and the api is
				// passed to its constructor as well as to each build call.
				var alertParser = new PrintMibAlertParser(api);
				string jsonAlert = alertParser.BuildJsonAlertString(api, null);
				if (jsonAlert.Contains("\"technical_alerts\":[]"))
				{
					jsonAlert = alertParser.BuildJsonAlertString(api, "1.3.6.1.4.1.1602.1.5.5.3.1.1");
				}
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex,
					logManufacturer, "Json alerts", jsonAlert);
				printerinfo.JsonAlerts = jsonAlert;
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, logManufacturer, "Alert/FrontPanel"
					, printerinfo.Alert.value, printerinfo.FrontPanel.value);
			}

			// Plotter meters are read only for Meters and Full runs, before the general meter
			// logic. snmpStatus is reset first so that the helper starts from a known status.
			if (IsModelAPlotter(printerinfo))
			{
				if (task == Task.Meters || task == Task.Full)
				{
					snmpStatus = SnmpStatus.None;
					GetCanonPlotterMeters(api, printerinfo);
				}
			}

			// Supply and Full runs reset snmpStatus and call GetSupply. The supplies string
			// written at the very end of Parse is taken from jsonSupplyRoot, so GetSupply has to
			// run before that final step.
			if ((task == Task.Supply || task == Task.Full))
			{
				snmpStatus = SnmpStatus.None;
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Supply");
				GetSupply(api, printerinfo);
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}] - [{4}] - [{5}] - [{6}]", ipIndex, logManufacturer,
					"Supply", printerinfo.Black.value, printerinfo.Cyan.value, printerinfo.Magenta.value, printerinfo.Yellow.value);
			}

			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "EngineCount");
			// The engine count is probed in order: index 101 under oidEngineCount2 if that exact
			// OID exists, otherwise index 101 under oidEngineCount3, and in either case one repeat
			// read when the value is zero. Only when neither probe yields a non-zero value is the
			// standard marker counter oidEngineCount read, again with one repeat on zero.
			string oidEngineCount = "1.3.6.1.2.1.43.10.2.1.4.1.1";
			string oidEngineCount2 = "1.3.6.1.4.1.1602.1.11.1.3.1.4";
			string oidEngineCount3 = "1.3.6.1.4.1.1602.1.11.1.4.1.4";
			if (api.ExistExactOid(oidEngineCount2 + ".101"))
			{
				printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount2 + ".101");
				printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new[] { oidEngineCount2 + ".101" });
				if (printerinfo.EngineCount.value == 0)
					printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount2 + ".101");
			}
			else if (api.ExistExactOid(oidEngineCount3 + ".101"))
			{
				printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount3 + ".101");
				printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new[] { oidEngineCount3 + ".101" });
				if (printerinfo.EngineCount.value == 0)
					printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount3 + ".101");
			}

			// This fallback also runs when neither ".101" OID exists, in which case EngineCount
			// still holds whatever value it had before Parse reached this point.
			if (printerinfo.EngineCount.value == 0)
			{
				printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount);
				printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new[] { oidEngineCount });
				if (printerinfo.EngineCount.value == 0)
					printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount);
			}
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "EngineCount", printerinfo.EngineCount.value);

			// This first meters pass reads raw counters per model group. found records whether any
			// group matched; if none did, the generic path at the end of the block runs. The
			// groups are not exclusive, so one model can match several and later groups overwrite
			// fields set by earlier ones. For example, G6000 is in canonModelsOwn and reaches
			// Model 3.
			if (task == Task.Meters || task == Task.Full)
			{
				bool found = false;
				// For these models every counter comes from one vendor table, with the index
				// chosen per field. Each read uses the overload with default 0 and writes
				// snmpStatus, so after this block snmpStatus reflects only the last read.
				if (ModelMatcher.ModelContains(printerinfo, "TR703", "GX2000 series", "GX6500 series"))
				{
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "TR703 series", "Start");
					found = true;
					snmpStatus = SnmpStatus.None;

					string oidEngineCount002 = "1.3.6.1.4.1.1602.1.11.2.1.1.3.1";
					
					string oidTotalLarge = "1.3.6.1.4.1.1602.1.11.2.1.1.3.3";
					string oidTotalNormal = "1.3.6.1.4.1.1602.1.11.2.1.1.3.4";
					string oidTotalMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.5";
					string oidLargeMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.8";
					string oidNormalMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.9";
					string oidTotalDuplex = "1.3.6.1.4.1.1602.1.11.2.1.1.3.10";
					string oidLargeColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.12";
					string oidNormalColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.13";
					string oidTotalCopy = "1.3.6.1.4.1.1602.1.11.2.1.1.3.17";
					string oidLargeCopy = "1.3.6.1.4.1.1602.1.11.2.1.1.3.19";
					string oidTotalCopyMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.20";
					string oidTotalPrint = "1.3.6.1.4.1.1602.1.11.2.1.1.3.25";
					string oidPrintColorLarge = "1.3.6.1.4.1.1602.1.11.2.1.1.3.26";
					string oidPrintColorNormal = "1.3.6.1.4.1.1602.1.11.2.1.1.3.27";
					string oidTotalPrintColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.28";
					string oidTotalScan = "1.3.6.1.4.1.1602.1.11.2.1.1.3.31";
					printerinfo.EngineCount.value = api.GetOidNumber(oidEngineCount002, 0,
						out snmpStatus);
					printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new[] { oidEngineCount002 });
					printerinfo.TotalLarge.value = api.GetOidNumber(oidTotalLarge, 0, out snmpStatus);
					printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(new[] { oidTotalLarge });
					printerinfo.TotalNormal.value = api.GetOidNumber(oidTotalNormal, 0, out snmpStatus);
					printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(new[] { oidTotalNormal });
					printerinfo.TotalMono.value = api.GetOidNumber(oidTotalMono, 0, out snmpStatus);
					printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new[] { oidTotalMono });
					printerinfo.LargeMono.value = api.GetOidNumber(oidLargeMono, 0, out snmpStatus);
					printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(new[] { oidLargeMono });
					printerinfo.NormalMono.value = api.GetOidNumber(oidNormalMono, 0, out snmpStatus);
					printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(new[] { oidNormalMono });
					printerinfo.TotalDuplex.value = api.GetOidNumber(oidTotalDuplex, 0, out snmpStatus);
					printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new[] { oidTotalDuplex });
					printerinfo.LargeColor.value = api.GetOidNumber(oidLargeColor, 0, out snmpStatus);
					printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(new[] { oidLargeColor });
					printerinfo.NormalColor.value = api.GetOidNumber(oidNormalColor, 0, out snmpStatus);
					printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(new[] { oidNormalColor });
					printerinfo.TotalCopy.value = api.GetOidNumber(oidTotalCopy, 0, out snmpStatus);
					printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin(new[] { oidTotalCopy });
					printerinfo.LargeCopy.value = api.GetOidNumber(oidLargeCopy, 0, out snmpStatus);
					printerinfo.LargeCopy.origin = Origin.SetSnmpOrigin(new[] { oidLargeCopy });
					printerinfo.TotalCopyMono.value = api.GetOidNumber(oidTotalCopyMono, 0, out snmpStatus);
					printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new[] { oidTotalCopyMono });
					printerinfo.TotalPrint.value = api.GetOidNumber(oidTotalPrint, 0, out snmpStatus);
					printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin(new[] { oidTotalPrint });
					printerinfo.PrintColorLarge.value = api.GetOidNumber(oidPrintColorLarge, 0, out snmpStatus);
					printerinfo.PrintColorLarge.origin = Origin.SetSnmpOrigin(new[] { oidPrintColorLarge });
					printerinfo.PrintColorNormal.value = api.GetOidNumber(oidPrintColorNormal, 0, out snmpStatus);
					printerinfo.PrintColorNormal.origin = Origin.SetSnmpOrigin(new[] { oidPrintColorNormal });
					printerinfo.TotalPrintColor.value = api.GetOidNumber(oidTotalPrintColor, 0, out snmpStatus);
					printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new[] { oidTotalPrintColor });
					printerinfo.TotalScan.value = api.GetOidNumber(oidTotalScan, 0, out snmpStatus);
					printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new[] { oidTotalScan });

					// TotalPrintMono is derived only when TotalPrint is positive and not below
					// TotalPrintColor. TotalPrint 1200 with color 300 gives 900. TotalPrint 100
					// with color 300 leaves TotalPrintMono as it was.
					if (printerinfo.TotalPrint.value > 0 && printerinfo.TotalPrint.value >=
						printerinfo.TotalPrintColor.value)
					{
						printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value -
						                                   printerinfo.TotalPrintColor.value;
						printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint - TotalPrintColor");
					}
				}

				// Model 1 reads indices of the same table as the TR703 group but with different
				// meanings: mono here is index 2 plus index 3 and color is index 4 plus index 5.
				// When a sum is zero, both reads are repeated once.
				if (printerinfo.PrinterModel.value.ToUpper().Contains("D1300") || 
				    printerinfo.PrinterModel.value.ToUpper().Contains("MF720C") ||
				    printerinfo.PrinterModel.value.ToUpper().StartsWith("MF8200C") ||
				    printerinfo.PrinterModel.value.ToUpper().StartsWith("MF8500C") ||
					printerinfo.PrinterModel.value.ToUpper().Contains("LBP6670") ||
					printerinfo.PrinterModel.value.ToUpper().Contains("LBP7660"))
				{
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 1", "Start");
					found = true;
					string oidTotalMono = "";
					string oidNormalMono = "";
					string oidTotalColor = "";
					string oidNormalColor = "";
					string oidTotalCopyMono = "";
					string oidNormalCopyMono = "";
					string oidTotalCopyColor = "";
					string oidNormalCopyColor = "";
					string oidLargeCopyColor = "";
					oidTotalMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.2";
					oidNormalMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.3";
					snmpStatus = SnmpStatus.None;
					printerinfo.TotalMono.value = api.GetOidNumber(oidTotalMono, 0, out snmpStatus);
					printerinfo.TotalMono.value += api.GetOidNumber(oidNormalMono, 0, out snmpStatus);
					printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new[] { oidTotalMono, oidNormalMono });
					if (printerinfo.TotalMono.value == 0)
					{
						printerinfo.TotalMono.value = api.GetOidNumber(oidTotalMono, 0, out snmpStatus);
						printerinfo.TotalMono.value += api.GetOidNumber(oidNormalMono, 0, out snmpStatus);
					}
					oidTotalColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.4";
					oidNormalColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.5";
					printerinfo.TotalColor.value = api.GetOidNumber(oidTotalColor, 0, out snmpStatus);
					printerinfo.TotalColor.value += api.GetOidNumber(oidNormalColor, 0, out snmpStatus);
					printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new[] { oidTotalColor, oidNormalColor });
					if (printerinfo.TotalColor.value == 0)
					{
						printerinfo.TotalColor.value = api.GetOidNumber(oidTotalColor, 0, out snmpStatus);
						printerinfo.TotalColor.value += api.GetOidNumber(oidNormalColor, 0, out snmpStatus);
					}
					
					// For these two models, print color is index 10 plus index 11 and print mono
					// is index 9 minus that color sum. With index 9 = 5000, index 10 = 800 and
					// index 11 = 200, that gives color 1000 and mono 4000. Copy counters follow
					// the same pattern from indices 6, 7 and 8, and scan comes from index 12.
					if (printerinfo.PrinterModel.value.ToUpper().Contains("D1300") ||
					    printerinfo.PrinterModel.value.ToUpper().Contains("MF8500C"))
					{
						oidTotalCopyMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.9";
						oidTotalCopyColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.10";
						oidLargeCopyColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.11";
						printerinfo.TotalPrintColor.value = api.GetOidNumber(oidTotalCopyColor);
						printerinfo.TotalPrintColor.value += api.GetOidNumber(oidLargeCopyColor);
						printerinfo.TotalPrintColor.origin =
							Origin.SetSnmpOrigin(new[] { oidTotalCopyColor, oidLargeCopyColor });
						if (printerinfo.TotalPrintColor.value == 0)
						{
							printerinfo.TotalPrintColor.value = api.GetOidNumber(oidTotalCopyColor);
							printerinfo.TotalPrintColor.value += api.GetOidNumber(oidLargeCopyColor);
						}

						printerinfo.TotalPrintMono.value = api.GetOidNumber(oidTotalCopyMono) -
						                                   printerinfo.TotalPrintColor.value;
						printerinfo.TotalPrintMono.origin =
							Origin.SetCalcOrigin(oidTotalCopyMono + "-TotalPrintColor");
						// The repeat read happens only when the difference is exactly zero. A
						// negative difference is stored unchanged.
						if (printerinfo.TotalPrintMono.value == 0)
						{
							printerinfo.TotalPrintMono.value = api.GetOidNumber(oidTotalCopyMono) -
							                                   printerinfo.TotalPrintColor.value;
						}

						oidNormalCopyMono = "1.3.6.1.4.1.1602.1.11.2.1.1.3.6";
						oidNormalCopyColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.7";
						oidLargeCopyColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.8";
						printerinfo.TotalCopyColor.value = api.GetOidNumber(oidNormalCopyColor);
						printerinfo.TotalCopyColor.value += api.GetOidNumber(oidLargeCopyColor);
						printerinfo.TotalCopyColor.origin =
							Origin.SetSnmpOrigin(new[] { oidNormalCopyColor, oidLargeCopyColor });
						if (printerinfo.TotalCopyColor.value == 0)
						{
							printerinfo.TotalCopyColor.value = api.GetOidNumber(oidNormalCopyColor);
							printerinfo.TotalCopyColor.value += api.GetOidNumber(oidLargeCopyColor);
						}

						printerinfo.TotalCopyMono.value = api.GetOidNumber(oidNormalCopyMono) -
						                                  printerinfo.TotalCopyColor.value;
						printerinfo.TotalCopyMono.origin =
							Origin.SetCalcOrigin(oidNormalCopyMono + "-TotalCopyColor");
						if (printerinfo.TotalCopyMono.value == 0)
						{
							printerinfo.TotalCopyMono.value = api.GetOidNumber(oidNormalCopyMono) -
							                                  printerinfo.TotalCopyColor.value;
						}

						string oidScan = "1.3.6.1.4.1.1602.1.11.2.1.1.3.12";
						printerinfo.TotalScan.value = api.GetOidNumber(oidScan);
						printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new[] { oidScan });
					}

					// MF720C and MF8200C read explicit counters only when the exact type OID at
					// index 2 exists; otherwise the generic counter helper fills the fields. In
					// the explicit path, both mono values are simple differences, such as
					// TotalPrint 3000 minus TotalPrintColor 700 giving 2300, and they have no
					// lower bound.
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MF720C") ||
					    printerinfo.PrinterModel.value.ToUpper().StartsWith("MF8200C"))
					{
						if (api.ExistExactOid("1.3.6.1.4.1.1602.1.11.2.1.1.2.2"))
						{
							oidTotalCopyColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.10";
							oidLargeCopyColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.11";
							oidNormalCopyColor = "1.3.6.1.4.1.1602.1.11.2.1.1.3.7";
							string oidLargeCopyColor2 = "1.3.6.1.4.1.1602.1.11.2.1.1.3.8";

							printerinfo.TotalPrintColor.value = api.GetOidNumber(oidTotalCopyColor);
							printerinfo.TotalPrintColor.value += api.GetOidNumber(oidLargeCopyColor);
							printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new[] { oidTotalCopyColor, oidLargeCopyColor });
							if (printerinfo.TotalPrintColor.value == 0)
							{
								printerinfo.TotalPrintColor.value = api.GetOidNumber(oidTotalCopyColor);
								printerinfo.TotalPrintColor.value += api.GetOidNumber(oidLargeCopyColor);
							}

							printerinfo.TotalCopyColor.value = api.GetOidNumber(oidNormalCopyColor);
							printerinfo.TotalCopyColor.value += api.GetOidNumber(oidLargeCopyColor2);
							printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new[] { oidNormalCopyColor, oidLargeCopyColor2 });
							if (printerinfo.TotalCopyColor.value == 0)
							{
								printerinfo.TotalCopyColor.value = api.GetOidNumber(oidNormalCopyColor);
								printerinfo.TotalCopyColor.value += api.GetOidNumber(oidLargeCopyColor2);
							}

							string oidTotalPrint2 = "1.3.6.1.4.1.1602.1.11.2.1.1.3.9";
							string oidTotalCopy2 = "1.3.6.1.4.1.1602.1.11.2.1.1.3.6";
							printerinfo.TotalPrint.value = api.GetOidNumber(oidTotalPrint2);
							printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin(new[] { oidTotalPrint2 });
							if (printerinfo.TotalPrint.value == 0)
							{
								printerinfo.TotalPrint.value = api.GetOidNumber(oidTotalPrint2);
							}
							printerinfo.TotalCopy.value = api.GetOidNumber(oidTotalCopy2);
							printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin(new[] { oidTotalCopy2 });
							if (printerinfo.TotalCopy.value == 0)
							{
								printerinfo.TotalCopy.value = api.GetOidNumber(oidTotalCopy2);
							}
							printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value - printerinfo.TotalPrintColor.value;
							printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint-TotalPrintColor");
							printerinfo.TotalCopyMono.value = printerinfo.TotalCopy.value - printerinfo.TotalCopyColor.value;
							printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("TotalCopy-TotalCopyColor");
							string oidScan2 = "1.3.6.1.4.1.1602.1.11.2.1.1.3.12";
							printerinfo.TotalScan.value = api.GetOidNumber(oidScan2);
							printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new[] { oidScan2 });
							// Only MF8200C reads a fax counter, from index 13 of the same table.
							if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MF8200C"))
							{
								string oidFax2 = "1.3.6.1.4.1.1602.1.11.2.1.1.3.13";
								printerinfo.TotalFax.value = api.GetOidNumber(oidFax2);
								printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(new[] { oidFax2 });
							}
						}
						else
						{
							GetCommonCanonMetersFromCanonCount(api, printerinfo, oidEngineCount2, oidEngineCount3);
						}
					}

					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 1", "End");
				}
				
				// Model 2 first fills counters from the generic counter helper, then from the
				// caption-keyed table, then from the number-keyed table. Because they run in that
				// order, a field set by more than one source ends with the number-keyed value.
				string[] canonModelsTotalNormalLargeColorMono = new string[] { "LBP653C", "LBP654C", "LBP673C", "iR-ADV C3822", "iR-ADV C37", "iR-ADV C255" };
				if (ModelMatcher.ModelStartsWith(printerinfo, canonModelsTotalNormalLargeColorMono))
				{
					{
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 2", "Start");
						found = true;
						GetCommonCanonMetersFromCanonCount(api, printerinfo, oidEngineCount2, oidEngineCount3);
						string oidType = "1.3.6.1.4.1.1602.1.11.2.1.1.2";
						string oidCounter = "1.3.6.1.4.1.1602.1.11.2.1.1.3";
						GetCanonMeterWithCaption(api, printerinfo, oidType, oidCounter);
						oidType = "1.3.6.1.4.1.1602.1.11.2.2.1.2";
						oidCounter = "1.3.6.1.4.1.1602.1.11.2.2.1.4";
						GetCanonMeterWithNumber(api, printerinfo, oidType, oidCounter);
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 2", "End");
					}
				}

				// Model 3 always reads the caption-keyed table, but only the canonModels3 subset
				// also reads the number-keyed table. MF732C, MF741C, G6000 and MF450 stop after
				// the caption read.
				string[] canonModelsOwn = new string[] { "MF631C", "MF642C", "MF650C", "MF731C", "MF732C", "MF740C", "MF741C", "MF742C"
					, "MF744C", "MF750C", "G6000", "MF450" };
				if (ModelMatcher.ModelStartsWith(printerinfo, canonModelsOwn))
				{
					{
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 3", "Start");
						found = true;
						string oidType = "1.3.6.1.4.1.1602.1.11.2.1.1.2";
						string oidCounter = "1.3.6.1.4.1.1602.1.11.2.1.1.3";
						GetCanonMeterWithCaption(api, printerinfo, oidType, oidCounter);
						string[] canonModels3 = new string[] { "MF631C", "MF642C", "MF650C", "MF731C", "MF740C", "MF742C"
							, "MF744C", "MF750C" };
						if (ModelMatcher.ModelStartsWith(printerinfo, canonModels3))
						{
							oidType = "1.3.6.1.4.1.1602.1.11.2.2.1.2";
							oidCounter = "1.3.6.1.4.1.1602.1.11.2.2.1.4";
							GetCanonMeterWithNumber(api, printerinfo, oidType, oidCounter);
						}
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 3", "End");
					}
				}

				// The C9070 reads five raw counters from a separate OID subtree into Canon102
				// through Canon123, then maps them and doubles the large counts. With Canon113 =
				// 1000, Canon112 = 100, Canon123 = 400 and Canon122 = 50, the result is NormalMono
				// 1000, LargeMono 200, NormalColor 400, LargeColor 100, TotalMono 1200, TotalColor
				// 500, TotalNormal 1400 and TotalLarge 300.
				if (printerinfo.PrinterModel.value.ToUpper().Contains("RUNNER ADVANCE C9070".ToUpper()))
				{
					{
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 4", "Start");
						found = true;
						string oidColorFullA3 = "1.3.6.1.4.1.1552.21.3.1.5.1.0";
						string oidLargeFullBack = "1.3.6.1.4.1.1552.21.3.1.1.1.2.0";
						string oidNormalFullBack = "1.3.6.1.4.1.1552.21.3.1.1.1.1.0";
						string oidLargeMono = "1.3.6.1.4.1.1552.21.3.1.1.2.2.0";
						string oidNormalMono = "1.3.6.1.4.1.1552.21.3.1.1.2.1.0";
						printerinfo.Canon102.value = api.GetOidNumber(oidColorFullA3);
						printerinfo.Canon102.origin = Origin.SetSnmpOrigin(new[] { oidColorFullA3 });
						printerinfo.Canon112.value = api.GetOidNumber(oidLargeFullBack);
						printerinfo.Canon112.origin = Origin.SetSnmpOrigin(new[] { oidLargeFullBack });
						printerinfo.Canon113.value = api.GetOidNumber(oidNormalFullBack);
						printerinfo.Canon113.origin = Origin.SetSnmpOrigin(new[] { oidNormalFullBack });
						printerinfo.Canon122.value = api.GetOidNumber(oidLargeMono);
						printerinfo.Canon122.origin = Origin.SetSnmpOrigin(new[] { oidLargeMono });
						printerinfo.Canon123.value = api.GetOidNumber(oidNormalMono);
						printerinfo.Canon123.origin = Origin.SetSnmpOrigin(new[] { oidNormalMono });
						printerinfo.NormalMono.value = printerinfo.Canon113.value;
						printerinfo.NormalMono.origin = Origin.SetCalcOrigin("Canon113");
						printerinfo.LargeMono.value = printerinfo.Canon112.value * 2;
						printerinfo.LargeMono.origin = Origin.SetCalcOrigin("Canon112*2");
						printerinfo.NormalColor.value = printerinfo.Canon123.value;
						printerinfo.NormalColor.origin = Origin.SetCalcOrigin("Canon123");
						printerinfo.LargeColor.value = printerinfo.Canon122.value * 2;
						printerinfo.LargeColor.origin = Origin.SetCalcOrigin("Canon122*2");
						printerinfo.TotalMono.value = printerinfo.NormalMono.value + printerinfo.LargeMono.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono+LargeMono");
						printerinfo.TotalColor.value = printerinfo.NormalColor.value + printerinfo.LargeColor.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor+LargeColor");
						printerinfo.TotalNormal.value = printerinfo.NormalMono.value + printerinfo.NormalColor.value;
						printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("NormalMono+NormalColor");
						printerinfo.TotalLarge.value = printerinfo.LargeMono.value + printerinfo.LargeColor.value;
						printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("LargeMono+LargeColor");
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 4", "End");
					}
				}

				// Model 5 reads the caption-keyed table and then copies the normal-size values
				// into totals and the totals into normal-size fields. TotalPrintMono is set only
				// when TotalPrint minus TotalPrintColor lies between 0 and EngineCount: 3000 -
				// 1000 = 2000 with EngineCount 5000 is kept, but the same figures with EngineCount
				// 1500 leave TotalPrintMono as it was.
				string[] canonModelsAdvancedMetersNodeOid = new string[] { "G7000", "GX4000", "GX6000" };
				if (ModelMatcher.ModelStartsWith(printerinfo, canonModelsAdvancedMetersNodeOid))
				{
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 5", "Start");
						found = true;
						string oidType = "1.3.6.1.4.1.1602.1.11.2.1.1.2";
						string oidCounter = "1.3.6.1.4.1.1602.1.11.2.1.1.3";
						GetCanonMeterWithCaption(api, printerinfo, oidType, oidCounter);
						printerinfo.TotalMono.value = printerinfo.NormalMono.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono");
						printerinfo.TotalColor.value = printerinfo.NormalColor.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor");
						printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
						printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
						printerinfo.TotalPrintColor.value = printerinfo.PrintColorNormal.value;
						printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintColorNormal");
						if (printerinfo.TotalPrint.value - printerinfo.TotalPrintColor.value >= 0 &&
						    printerinfo.TotalPrint.value - printerinfo.TotalPrintColor.value <=
						    printerinfo.EngineCount.value)
						{
							printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value -
							                                   printerinfo.TotalPrintColor.value;
							printerinfo.TotalPrintMono.origin =
								Origin.SetCalcOrigin("TotalPrint-TotalPrintColor");
						}

						// PrintMonoNormal copies TotalPrintMono whether or not the range check
						// above updated it, so it can carry a value from an earlier step.
						printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
						printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
						printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
						printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");
						printerinfo.TotalCopyColor.value = printerinfo.CopyColorNormal.value;
						printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyColorNormal");
						printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
						printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 5", "End");
				}

				// GX7000 models run the same sequence as the block above, matched by upper-cased
				// prefix for both the plain and the MegaTank spelling.
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("GX7000".ToUpper()) ||
				    printerinfo.PrinterModel.value.ToUpper().StartsWith("MegaTank GX7000".ToUpper()))
				{
					{
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 5", "Start");
						found = true;
						string oidType = "1.3.6.1.4.1.1602.1.11.2.1.1.2";
						string oidCounter = "1.3.6.1.4.1.1602.1.11.2.1.1.3";
						GetCanonMeterWithCaption(api, printerinfo, oidType, oidCounter);
						printerinfo.TotalMono.value = printerinfo.NormalMono.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("NormalMono");
						printerinfo.TotalColor.value = printerinfo.NormalColor.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor");
						printerinfo.NormalPrint.value = printerinfo.TotalPrint.value;
						printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrint");
						printerinfo.TotalPrintColor.value = printerinfo.PrintColorNormal.value;
						printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintColorNormal");
						if (printerinfo.TotalPrint.value - printerinfo.TotalPrintColor.value >= 0 &&
						    printerinfo.TotalPrint.value - printerinfo.TotalPrintColor.value <=
						    printerinfo.EngineCount.value)
						{
							printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value -
							                                   printerinfo.TotalPrintColor.value;
							printerinfo.TotalPrintMono.origin =
								Origin.SetCalcOrigin("TotalPrint-TotalPrintColor");
						}

						printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
						printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
						printerinfo.NormalCopy.value = printerinfo.TotalCopy.value;
						printerinfo.NormalCopy.origin = Origin.SetCalcOrigin("TotalCopy");
						printerinfo.TotalCopyColor.value = printerinfo.CopyColorNormal.value;
						printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("CopyColorNormal");
						printerinfo.CopyMonoNormal.value = printerinfo.TotalCopyMono.value;
						printerinfo.CopyMonoNormal.origin = Origin.SetCalcOrigin("TotalCopyMono");
						if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 5", "End");
					}
				}

				// When no group matched, generic counters are read and then copied into the common
				// meter fields, both driven by the same two engine-count table prefixes used for
				// the engine count probe.
				if (!found)
				{
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model Other", "Start");
					GetCommonCanonMetersFromCanonCount(api, printerinfo, oidEngineCount2, oidEngineCount3);
					CopyCanonMetersToCommonMeters(api, printerinfo, oidEngineCount2, oidEngineCount3);
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model Other", "End");
				}

				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonHtml", "Start");
				// GetCanon receives the task and runs for every Meters or Full run after all model
				// branches, whether or not a branch matched, so it can still change any counter
				// they set.
				GetCanon(api, task, printerinfo);
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonHtml", "End");
			}

			// The second meters pass reuses the name found but starts it at false again. Here
			// found only decides whether the Canon-counter fallback below runs, and the models
			// listed just after this set it to skip that fallback.
			if (task == Task.Meters || task == Task.Full)
			{
				bool found = false;
				if (printerinfo.PrinterModel.value.ToUpper().Contains("D1300") ||
				    printerinfo.PrinterModel.value.ToUpper().Contains("MF8200C") ||
				    printerinfo.PrinterModel.value.ToUpper().Contains("MF8500C") ||
				    printerinfo.PrinterModel.value.ToUpper().Contains("LBP6670") ||
				    printerinfo.PrinterModel.value.ToUpper().Contains("LBP6780") ||
				    printerinfo.PrinterModel.value.ToUpper().Contains("LBP7660"))
				{
					found = true;
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 7", "Start");
					// LBP6670 and LBP6780 are handled as mono-only: six print and normal fields
					// all receive EngineCount, so EngineCount 12000 sets each of them to 12000.
					if (printerinfo.PrinterModel.value.ToUpper().Contains("LBP6670") ||
					    printerinfo.PrinterModel.value.ToUpper().Contains("LBP6780"))
					{
						printerinfo.TotalPrint.value = printerinfo.EngineCount.value;
						printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("EngineCount");
						printerinfo.TotalPrintMono.value = printerinfo.EngineCount.value;
						printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("EngineCount");
						printerinfo.PrintMonoNormal.value = printerinfo.EngineCount.value;
						printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("EngineCount");
						printerinfo.NormalPrint.value = printerinfo.EngineCount.value;
						printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("EngineCount");
						printerinfo.NormalMono.value = printerinfo.EngineCount.value;
						printerinfo.NormalMono.origin = Origin.SetCalcOrigin("EngineCount");
						printerinfo.TotalNormal.value = printerinfo.EngineCount.value;
						printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount");
					}

					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model 7", "End");
				}

				// These checks only set found, so the C9070, GX6000 and GX7000 families keep the
				// counters from the first pass instead of taking the Canon-counter fallback.
				if (printerinfo.PrinterModel.value.ToUpper().Contains("RUNNER ADVANCE C9070".ToUpper()))
				{
					found = true;
				}

				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("GX6000".ToUpper()))
				{
					found = true;
				}

				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("GX7000".ToUpper()) ||
				    printerinfo.PrinterModel.value.ToUpper().StartsWith("MegaTank GX7000".ToUpper()))
				{
					found = true;
				}

				string[] canonModelsWithoutCounters1 = new string[] { "iR2630", "iR-ADV C3325", "IR-ADV C3730", "IR-ADV C3830", "IR-ADV C5850", "IR-ADV C3325", "IR-ADV 4025"
					, "IR-ADV 4225", "IR-ADV 4235", "IR-ADV 4525", "IR-ADV 4535", "IR-ADV 4725", "IR-ADV 4735", "IR-ADV 4745", "IR-ADV C2020"
					, "IR-ADV C3530", "IR-ADV C7780", "iR-ADV C5235", "iR C3025", "iR C3125"
					, "iR-ADV C3320", "iR-ADV C3520"};
				// Models listed here map the Canon1xx counters straight onto the common fields,
				// with no doubling. found is not set, so these models also pass through the
				// fallback below.
				if (ModelMatcher.ModelEquals(printerinfo, canonModelsWithoutCounters1))
				{
					printerinfo.NormalMono.value = printerinfo.Canon113.value;
					printerinfo.NormalMono.origin = Origin.SetCalcOrigin("Canon113");
					printerinfo.LargeMono.value = printerinfo.Canon112.value;
					printerinfo.LargeMono.origin = Origin.SetCalcOrigin("Canon112");
					printerinfo.NormalColor.value = printerinfo.Canon123.value;
					printerinfo.NormalColor.origin = Origin.SetCalcOrigin("Canon123");
					printerinfo.LargeColor.value = printerinfo.Canon122.value;
					printerinfo.LargeColor.origin = Origin.SetCalcOrigin("Canon122");
					printerinfo.TotalLarge.value = printerinfo.Canon103.value;
					printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("Canon103");
					printerinfo.TotalNormal.value = printerinfo.Canon104.value;
					printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("Canon104");
					printerinfo.TotalDuplex.value = printerinfo.Canon114.value;
					printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("Canon114");
				}

				// The fallback picks TotalColor from the first non-zero source in order: Canon125,
				// then Canon122 + Canon123, then Canon149 + Canon232. TotalMono is taken from
				// Canon108 whenever that value is zero or more.
				if (!found)
				{
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model Other", "Start");
					if (printerinfo.Canon125.value > 0)
					{
						printerinfo.TotalColor.value = printerinfo.Canon125.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("Canon125");
					}
					else if (printerinfo.Canon122.value + printerinfo.Canon123.value > 0)
					{
						printerinfo.TotalColor.value = printerinfo.Canon122.value + printerinfo.Canon123.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("Canon122+Canon123");
					}
					else if (printerinfo.Canon149.value + printerinfo.Canon232.value > 0)
					{
						printerinfo.TotalColor.value = printerinfo.Canon149.value + printerinfo.Canon232.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("Canon149+Canon232");
					}

					if (printerinfo.Canon108.value >= 0)
					{
						printerinfo.TotalMono.value = printerinfo.Canon108.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("Canon108");
					}

					// When TotalMono is positive, EngineCount is rebuilt as mono plus color, so
					// Canon108 6000 and Canon125 2500 give 8500. Otherwise a color device takes
					// mono as EngineCount minus color when that is positive, such as 10000 - 3000
					// = 7000, and a device that is not color takes mono as EngineCount.
					if (printerinfo.TotalMono.value > 0)
					{
						printerinfo.EngineCount.value = printerinfo.TotalMono.value + printerinfo.TotalColor.value;
						printerinfo.EngineCount.origin = Origin.SetCalcOrigin("TotalMono+TotalColor");
					}
					else if (printerinfo.ColorSupport.value == "Yes")
					{
						if (printerinfo.TotalColor.value > 0 && printerinfo.EngineCount.value -
						    printerinfo.TotalColor.value > 0)
						{
							printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
							printerinfo.TotalMono.origin =
								Origin.SetCalcOrigin("EngineCount-TotalColor");
						}
					}
					else
					{
						printerinfo.TotalMono.value = printerinfo.EngineCount.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
					}

					// Each of these steps fills a print or copy total only while it is still zero
					// and its Canon counter is positive, so values read in the first pass are
					// never replaced here.
					if (printerinfo.TotalPrintColor.value == 0 && printerinfo.Canon149.value > 0)
					{
						printerinfo.TotalPrintColor.value = printerinfo.Canon149.value;
						printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("Canon149");
					}
					if (printerinfo.TotalCopyColor.value == 0 && printerinfo.Canon232.value > 0)
					{
						printerinfo.TotalCopyColor.value = printerinfo.Canon232.value;
						printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("Canon232");
					}
					if (printerinfo.TotalCopyMono.value == 0 && printerinfo.Canon221.value > 0)
					{
						printerinfo.TotalCopyMono.value = printerinfo.Canon221.value;
						printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("Canon221");
					}

					if (printerinfo.TotalPrintMono.value == 0 && printerinfo.Canon134.value > 0)
					{
						printerinfo.TotalPrintMono.value = printerinfo.Canon134.value;
						printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("Canon134");
					}

					if (printerinfo.TotalPrint.value == 0 && printerinfo.Canon301.value > 0)
					{
						printerinfo.TotalPrint.value = printerinfo.Canon301.value;
						printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("Canon301");
					}

					if (printerinfo.TotalCopy.value == 0 && printerinfo.Canon201.value > 0)
					{
						printerinfo.TotalCopy.value = printerinfo.Canon201.value;
						printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("Canon201");
					}

					// Copy mono is derived as total copies minus copy color only while it is still
					// zero.
					if (printerinfo.TotalCopy.value > 0 && printerinfo.TotalCopyMono.value == 0)
					{
						printerinfo.TotalCopyMono.value = printerinfo.TotalCopy.value - printerinfo.TotalCopyColor.value;
						printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("TotalCopy-TotalCopyColor");
					}

					// This splits TotalMono between print and copy. For an Mfp with no copy mono,
					// copy mono takes TotalMono minus print mono; then an empty print mono takes
					// TotalMono minus copy mono minus Canon701 when that is positive. TotalMono
					// 5000, copy 2000 and Canon701 3500 give -500, so the retry without Canon701
					// yields 3000. A second negative result resets the field to a new Info_Int.
					if (printerinfo.TotalPrintMono.value == 0 || printerinfo.TotalCopyMono.value == 0)
					{
						if (printerinfo.TotalMono.value > 0)
						{
							// If print mono is also zero at this point, copy mono takes the whole
							// TotalMono, and the print mono step below then computes zero minus
							// any positive Canon701.
							if (printerinfo.DeviceType.value == "Mfp" && printerinfo.TotalCopyMono.value == 0)
							{
								printerinfo.TotalCopyMono.value = printerinfo.TotalMono.value - printerinfo.TotalPrintMono.value;
								printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("TotalMono-TotalPrintMono");
							}

							if (printerinfo.TotalPrintMono.value == 0)
							{
								printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value - printerinfo.TotalCopyMono.value - (printerinfo.Canon701.value > 0 ? printerinfo.Canon701.value : 0);
								printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono-TotalCopyMono-Canon701");
								if (printerinfo.TotalPrintMono.value < 0)
								{
									printerinfo.TotalPrintMono.value = printerinfo.TotalMono.value - printerinfo.TotalCopyMono.value;
									printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalMono-TotalCopyMono");
									if (printerinfo.TotalPrintMono.value < 0)
									{
										printerinfo.TotalPrintMono = new Info_Int();
									}
								}
							}
						}
					}

					// The color split follows the same order as the mono split above but has no
					// correction for a negative result.
					if (printerinfo.TotalPrintColor.value == 0 || printerinfo.TotalCopyColor.value == 0)
					{
						if (printerinfo.TotalColor.value > 0)
						{
							if (printerinfo.DeviceType.value == "Mfp" && printerinfo.TotalCopyColor.value == 0)
							{
								printerinfo.TotalCopyColor.value = printerinfo.TotalColor.value - printerinfo.TotalPrintColor.value;
								printerinfo.TotalCopyColor.origin = Origin.SetCalcOrigin("TotalColor-TotalPrintColor");
							}

							if (printerinfo.TotalPrintColor.value == 0)
							{
								printerinfo.TotalPrintColor.value = printerinfo.TotalColor.value - printerinfo.TotalCopyColor.value;
								printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("TotalColor-TotalCopyColor");
							}
						}
					}

					// Fax and scan totals take Canon701 and Canon501 whenever those are zero or
					// more, replacing any fax or scan value read earlier for models that fall
					// through to this fallback.
					if (printerinfo.Canon701.value >= 0)
					{
						printerinfo.TotalFax.value = printerinfo.Canon701.value;
						printerinfo.TotalFax.origin = Origin.SetCalcOrigin("Canon701");
					}
					if (printerinfo.Canon501.value >= 0)
					{
						printerinfo.TotalScan.value = printerinfo.Canon501.value;
						printerinfo.TotalScan.origin = Origin.SetCalcOrigin("Canon501");
					}
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Model Other", "End");
				}
			}

			// The reconciliation runs for every model. An empty TotalColor is rebuilt from print
			// plus copy color, and TotalMono then becomes EngineCount minus that sum, so 1000 +
			// 500 with EngineCount 9000 gives mono 8000.
			if (task == Task.Meters || task == Task.Full)
			{
				if (printerinfo.TotalColor.value == 0)
				{
					if (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0)
					{
						printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value +
						                               printerinfo.TotalCopyColor.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
						printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
					}
				}

				if (printerinfo.TotalMono.value == 0)
				{
					if (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0)
					{
						printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
					}
				}

				// TotalPrint and TotalCopy are always recomputed as mono plus color here,
				// replacing values that were read directly, so print mono 4000 and print color
				// 1000 give TotalPrint 5000 even if the device reported another figure.
				printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value + printerinfo.TotalPrintColor.value;
				printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
				printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value + printerinfo.TotalCopyColor.value;
				printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
			}

			// The advanced meters block fills each normal-size counter as the sum of two vendor
			// readings. Each large-size counter is the amount by which a GetNextOidNumber reading
			// exceeds the matching normal counter, and the counter totals are filled from these
			// only where still zero.
			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, 
					"Advanced meters", "Start");
				string oidNormalSimplexMonoLocal = "1.3.6.1.4.1.1602.1.11.1.4.1.4.320";
				string oidNormalSimplexMonoPos = "1.3.6.1.4.1.1602.1.11.1.4.1.4.228";
				string oidNormalDuplexMonoLocal = "1.3.6.1.4.1.1602.1.11.1.4.1.4.330";
				string oidNormalDuplexMonoPos = "1.3.6.1.4.1.1602.1.11.1.4.1.4.238";
				string oidNormalSimplexColor = "1.3.6.1.4.1.1602.1.11.1.4.1.4.316";
				string oidNormalSimplexColor2 = "1.3.6.1.4.1.1602.1.11.1.4.1.4.224";
				string oidNormalDuplexColorLocal = "1.3.6.1.4.1.1602.1.11.1.4.1.4.326";
				string oidNormalDuplexColorPos = "1.3.6.1.4.1.1602.1.11.1.4.1.4.234";

				string oidLargeSimplexMono = "1.3.6.1.4.1.1602.1.11.1.4.1.4.319";
				string oidLargeSimplexMonoPos = "1.3.6.1.4.1.1602.1.11.1.4.1.4.227";
				string oidLargeDuplexMono = "1.3.6.1.4.1.1602.1.11.1.4.1.4.329";
				string oidLargeDuplexMonoPos = "1.3.6.1.4.1.1602.1.11.1.4.1.4.237";
				string oidLargeSimplexColor = "1.3.6.1.4.1.1602.1.11.1.4.1.4.315";
				string oidLargeSimplexColorPos = "1.3.6.1.4.1.1602.1.11.1.4.1.4.223";
				string oidLargeDuplexColor = "1.3.6.1.4.1.1602.1.11.1.4.1.4.325";
				string oidLargeDuplexColorPos = "1.3.6.1.4.1.1602.1.11.1.4.1.4.233";
				printerinfo.PrintNormalSimplexMono.value = api.GetOidNumber(oidNormalSimplexMonoLocal);
				printerinfo.PrintNormalSimplexMono.value += api.GetOidNumber(oidNormalSimplexMonoPos);
				printerinfo.PrintNormalSimplexMono.origin = Origin.SetSnmpOrigin(new[] { oidNormalSimplexMonoLocal, oidNormalSimplexMonoPos });
				printerinfo.PrintNormalDuplexMono.value = api.GetOidNumber(oidNormalDuplexMonoLocal);
				printerinfo.PrintNormalDuplexMono.value += api.GetOidNumber(oidNormalDuplexMonoPos);
				printerinfo.PrintNormalDuplexMono.origin = Origin.SetSnmpOrigin(new[] { oidNormalDuplexMonoLocal, oidNormalDuplexMonoPos });
				printerinfo.PrintNormalSimplexColor.value = api.GetOidNumber(oidNormalSimplexColor);
				printerinfo.PrintNormalSimplexColor.value += api.GetOidNumber(oidNormalSimplexColor2);
				printerinfo.PrintNormalSimplexColor.origin = Origin.SetSnmpOrigin(new[] { oidNormalSimplexColor, oidNormalSimplexColor2 });
				printerinfo.PrintNormalDuplexColor.value = api.GetOidNumber(oidNormalDuplexColorLocal);
				printerinfo.PrintNormalDuplexColor.value += api.GetOidNumber(oidNormalDuplexColorPos);
				printerinfo.PrintNormalDuplexColor.origin = Origin.SetSnmpOrigin(new[] { oidNormalDuplexColorLocal, oidNormalDuplexColorPos });
				// With PrintNormalSimplexMono 1000, a reading of 1300 sets the large counter to
				// 300, and a second reading of 1100 adds 100 for 400. A reading at or below the
				// normal value adds nothing. The first step assigns instead of adding, so if it is
				// skipped the second step adds onto any earlier value.
				value = api.GetNextOidNumber(oidLargeSimplexMono);
				if (value > printerinfo.PrintNormalSimplexMono.value)
				{
					printerinfo.PrintLargeSimplexMono.value = value - printerinfo.PrintNormalSimplexMono.value;
				}

				value = api.GetNextOidNumber(oidLargeSimplexMonoPos);
				if (value > printerinfo.PrintNormalSimplexMono.value)
				{
					printerinfo.PrintLargeSimplexMono.value += value - printerinfo.PrintNormalSimplexMono.value;
				}

				value = api.GetNextOidNumber(oidLargeDuplexMono);
				if (value > printerinfo.PrintNormalDuplexMono.value)
				{
					printerinfo.PrintLargeDuplexMono.value = value - printerinfo.PrintNormalDuplexMono.value;
				}

				value = api.GetNextOidNumber(oidLargeDuplexMonoPos);
				if (value > printerinfo.PrintNormalDuplexMono.value)
				{
					printerinfo.PrintLargeDuplexMono.value += value - printerinfo.PrintNormalDuplexMono.value;
				}

				value = api.GetNextOidNumber(oidLargeSimplexColor);
				if (value > printerinfo.PrintNormalSimplexColor.value)
				{
					printerinfo.PrintLargeSimplexColor.value = value - printerinfo.PrintNormalSimplexColor.value;
				}

				value = api.GetNextOidNumber(oidLargeSimplexColorPos);
				if (value > printerinfo.PrintNormalSimplexColor.value)
				{
					printerinfo.PrintLargeSimplexColor.value += value - printerinfo.PrintNormalSimplexColor.value;
				}

				value = api.GetNextOidNumber(oidLargeDuplexColor);
				if (value > printerinfo.PrintNormalDuplexColor.value)
				{
					printerinfo.PrintLargeDuplexColor.value = value - printerinfo.PrintNormalDuplexColor.value;
				}

				value = api.GetNextOidNumber(oidLargeDuplexColorPos);
				if (value > printerinfo.PrintNormalDuplexColor.value)
				{
					printerinfo.PrintLargeDuplexColor.value += value - printerinfo.PrintNormalDuplexColor.value;
				}

				// Each total is filled only when still zero. The copy sums read Copy* fields that
				// this method never sets, so they carry whatever earlier helpers stored.
				if (printerinfo.TotalPrintMono.value == 0)
				{
					printerinfo.TotalPrintMono.value = printerinfo.PrintNormalSimplexMono.value +
					                                   printerinfo.PrintNormalDuplexMono.value +
					                                   printerinfo.PrintLargeSimplexMono.value +
					                                   printerinfo.PrintLargeDuplexMono.value;
					printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("PrintNormalSimplexMono+PrintNormalDuplexMono+PrintLargeSimplexMono+PrintLargeDuplexMono");
				}

				if (printerinfo.TotalPrintColor.value == 0)
				{
					printerinfo.TotalPrintColor.value = printerinfo.PrintNormalSimplexColor.value +
					                                    printerinfo.PrintNormalDuplexColor.value +
					                                    printerinfo.PrintLargeSimplexColor.value + printerinfo.PrintLargeDuplexColor.value;
					printerinfo.TotalPrintColor.origin = Origin.SetCalcOrigin("PrintNormalSimplexColor+PrintNormalDuplexColor+PrintLargeSimplexColor+PrintLargeDuplexColor");
				}

				if (printerinfo.TotalCopyMono.value == 0)
				{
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
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer,
					"Advanced meters", "ENd");
			}

			if (task == Task.Meters || task == Task.Full)
			{
				// DeviceType is looked up over SNMP only when still empty, and the Mfp rules below
				// can still overwrite the result.
				if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
				{
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "DeviceType");
					string oidPrinter = "1.3.6.1.2.1.25.3.2.1";
					string oidDescription = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
					printerinfo.DeviceType = api.GetDeviceType(oidPrinter, oidDescription, printerinfo);
					if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "DeviceType"
						, printerinfo.DeviceType.value);
				}
			}

			// ColorSupport is only ever raised from "No" or empty to "Yes", never lowered. Supply
			// runs decide from positive cyan, magenta or yellow supply values; Meters and Full
			// runs decide from TotalColor greater than zero. The calc origin records which source
			// was used.
			if (task == Task.Meters || task == Task.Supply || task == Task.Full)
			{
				if (task == Task.Supply)
				{
					if ((printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0) &&
					    (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value)))
					{
						printerinfo.ColorSupport.value = "Yes";
						printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
					}
				}
				else
				{
					if (printerinfo.TotalColor.value > 0)
					{
						if (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value))
						{
							printerinfo.ColorSupport.value = "Yes";
							printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
						}
					}
				}
			}

			// DeviceType is forced to "Mfp" for three model substrings, and for any device whose
			// Canon501, Canon502, fax or scan counter is positive, replacing a value from
			// DefineDeviceParameters or GetDeviceType.
			if (task == Task.Meters || task == Task.Full)
			{
				if (printerinfo.PrinterModel.value.ToUpper().Contains("C3200"))
				{
					printerinfo.DeviceType.value = "Mfp";
					printerinfo.DeviceType.origin = Origin.SetStaticOrigin();
				}

				if (printerinfo.PrinterModel.value.ToUpper().Contains("C3220"))
				{
					printerinfo.DeviceType.value = "Mfp";
					printerinfo.DeviceType.origin = Origin.SetStaticOrigin();
				}

				if (printerinfo.PrinterModel.value.ToUpper().Contains("IR2270"))
				{
					printerinfo.DeviceType.value = "Mfp";
					printerinfo.DeviceType.origin = Origin.SetStaticOrigin();
				}

				if (printerinfo.Canon501.value > 0 || printerinfo.Canon502.value > 0 ||
				    printerinfo.TotalFax.value > 0 || printerinfo.TotalScan.value > 0)
				{
					printerinfo.DeviceType.value = "Mfp";
					printerinfo.DeviceType.origin = Origin.SetStaticOrigin();
				}
			}
			// This check has no task test. When EngineCount is still zero and Canon101 is
			// positive, Canon101 becomes the engine count in every task that gets past Discovery.
			if (printerinfo.EngineCount.value == 0 && printerinfo.Canon101.value > 0)
			{
				printerinfo.EngineCount.value = printerinfo.Canon101.value;
				printerinfo.EngineCount.origin = Origin.SetCalcOrigin("Canon101");
			}

			if (task == Task.Meters || task == Task.Full)
			{
				// A color device with both totals still zero and a positive Canon113 takes mono as
				// Canon112 plus Canon113 and color as EngineCount minus mono, so EngineCount 9000
				// with 500 and 6000 gives mono 6500 and color 2500. A device that is not color
				// takes mono as EngineCount when mono is zero.
				if (printerinfo.ColorSupport.value == "Yes")
				{
					if (printerinfo.TotalMono.value == 0 && printerinfo.TotalColor.value == 0 && printerinfo.Canon113.value > 0)
					{
						printerinfo.TotalMono.value = printerinfo.Canon112.value + printerinfo.Canon113.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("Canon112+Canon113");
						if (printerinfo.TotalMono.value > 0)
						{
							printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
							printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
						}
					}
				}
				else
				{
					if (printerinfo.TotalMono.value == 0)
					{
						printerinfo.TotalMono.value = printerinfo.EngineCount.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount");
					}
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				// The earlier pass already set these totals from the same sums, so this changes
				// them only if they were zero then and the advanced meters block has filled the
				// mono or color parts since.
				if (printerinfo.TotalPrint.value == 0)
				{
					printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value +
					                               printerinfo.TotalPrintColor.value;
					printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalPrintColor");
				}

				if (printerinfo.TotalCopy.value == 0)
				{
					printerinfo.TotalCopy.value = printerinfo.TotalCopyMono.value +
					                              printerinfo.TotalCopyColor.value;
					printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("TotalCopyMono+TotalCopyColor");
				}
			}

			if (task == Task.Parts || task == Task.Full)
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts"
					, "Before");
				// Parts information is passed three OID column prefixes and writes its results
				// into printerinfo instead of returning them.
				api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1",
					"1.3.6.1.2.1.43.11.1.1.9.1");
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Parts"
					, "After");
			}

			if (task == Task.Parts || task == Task.Alert || task == Task.Full)
			{
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeCanonErrorCodes"
					, "Before");
				// Error code analysis runs for Parts, Alert and Full runs, after every meter and
				// device type decision above, so it sees the final model and counter values.
				AnalyzeCanonErrorCodes(api, printerinfo);
				if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "AnalyzeCanonErrorCodes"
					, "After");
			}

			if (task == Task.Meters || task == Task.Full)
			{
				// MF8200C in Meters or Full runs sets applyCalcArray on the record, and no other
				// model sets it here.
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("MF8200C".ToUpper()))
				{
					printerinfo.applyCalcArray = true;
				}
			}

			if (task == Task.Supply || task == Task.Full)
			{
				// The supplies string is built from jsonSupplyRoot only when it reports supplies,
				// so when has_supplies is false, XmlSupplies keeps its earlier content.
				if (jsonSupplyRoot.has_supplies)
				{
					printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
					if (withFullTrace && !string.IsNullOrEmpty(printerinfo.XmlSupplies)) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "Supplies", printerinfo.XmlSupplies);
				}
			}
			if (withFullTrace) TTrace.Log(TTraceLevel.INFO, "[{0}] - [{1}] - [{2}]", ipIndex, logManufacturer, "Parse End");
		}
	}
}
