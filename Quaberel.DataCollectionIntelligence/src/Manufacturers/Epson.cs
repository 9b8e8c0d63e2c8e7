/*
 * Collects identity, counters, alerts, supply levels and parts data for devices this handler
 * accepts, reads SNMP values through IApi and writes them into an AuditInfo. IsHandler decides
 * whether a device matches. Parse then runs a fixed sequence of sections, each gated by the Task
 * value, and picks OIDs from model-name prefix lists and from the WorkForceModel and
 * isEcoTankModel flags it computes early. GetSupply, GetSupplyLevelEpson and GetSupplyInformation
 * fill the colour levels and feed the shared jsonSupplyRoot, which Parse turns into a string at
 * the end. SetDoubleLargeCountMethod must set isDoubleLargeCountMethod before the page-size
 * section reads it.
 */
using System;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers;

/// <summary>
/// Instances carry state between methods and between calls: trace settings, snmpStatus,
/// isDoubleLargeCountMethod and jsonSupplyRoot. The supply root in particular is created once with
/// the instance, and every GetSupply call adds to it.
/// </summary>
public class Epson
{
	/// <summary>
	/// Logged to only when withFullTrace is set, so it may stay null while tracing is off.
	/// GetSupply, however, always hands it to SuppliesParser.
	/// </summary>
	public AppTrace TTrace;
	/// <summary>
	/// Gates every trace call in this class; when false, no trace message strings are built at all.
	/// </summary>
	public bool withFullTrace;

	/// <summary>
	/// Appears only as the bracketed prefix of trace messages; if it is never assigned, the default
	/// shows up as [-1].
	/// </summary>
	public int ipIndex = -1;

	/// <summary>
	/// GetOidNumber calls overwrite this through out parameters, and GetSupplyLevelEpson tests it
	/// for NotResponding to stop early. Code resets it to None before groups of reads so that a
	/// status left from an earlier section is not tested.
	/// </summary>
	private SnmpStatus snmpStatus = SnmpStatus.None;
	private string logManufacturer = "Epson";
	/// <summary>
	/// Set by SetDoubleLargeCountMethod only during Meters and Full tasks. The page-size and final
	/// meter sections read it under those same tasks, so within one Parse call they always see the
	/// value computed in that call.
	/// </summary>
	private bool isDoubleLargeCountMethod;

	/// <summary>
	/// Constant ranking value; it does not depend on the device or on any field.
	/// </summary>
	public int Priority => 1400;

	/// <summary>
	/// Yields the class name upper-cased, so renaming the class changes this value.
	/// </summary>
	public string Name => GetType().Name.ToUpper();

	/// <summary>
	/// Accepts either input. The first is a vendor string whose upper-cased form starts with the
	/// vendor prefix. The second is an object identifier under the 1.3.6.1.4.1.1248 subtree, which
	/// most vendor-specific OIDs in this class also use. Because of the trailing dot, an identifier
	/// such as 1.3.6.1.4.1.12480.1 does not match. Both arguments must be non-null, since ToUpper
	/// and StartsWith are called on them directly.
	/// </summary>
	public bool IsHandler(string Vendor, string obj)
	{
		return Vendor.ToUpper().StartsWith("EPSON") || obj.StartsWith("1.3.6.1.4.1.1248.");
	}

	/// <summary>
	/// Fills printerinfo in place and returns nothing. Identity fields are set first and Discovery
	/// stops there; every later section checks task, so Meters, Supply, Alert, Parts and Full each
	/// run a different subset. Sections depend on earlier ones: the model flags steer OID choice
	/// everywhere, EngineCount feeds the mono/colour split, the print and copy totals feed the
	/// page-size fallbacks, and ColorSupport decides whether colour counters are read at all.
	/// </summary>
	public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
	{
		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
		}

		// Task here is the project's job-kind type with values such as Discovery, Meters, Supply,
		// Alert, Parts and Full, compared by equality throughout.
		Task task = itask;
		// Passed to the model and serial lookups as the manufacturer label.
		string manufacturer = "EPSON";

		// Manufacturer and IdentificationFunction are stored as static values before any device
		// query, so a Discovery run still records them.
		printerinfo.PrinterManufacturer.value = "Epson";
		printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();
		printerinfo.IdentificationFunction = "Epson";

		// Discovery needs nothing beyond identity, so it returns before any SNMP read.
		if (task == Task.Discovery)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
			}
			return;
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
		}
		// The model lookup takes a condition OID and a target OID. GetPrinterModel writes its
		// result into printerinfo rather than returning it.
		string oCondition = "1.3.6.1.2.1.25.3.2.1.3.1";
		string oTarget = "1.3.6.1.4.1.11.2.3.9.1.1.7.0";
		api.GetPrinterModel(oCondition, oTarget, printerinfo, manufacturer);

		// Stops after identity when both the manufacturer and model values are empty after the
		// lookup. Length is read directly, so both values are expected to be non-null strings.
		if (printerinfo.PrinterManufacturer.value.Length == 0 && printerinfo.PrinterModel.value.Length == 0)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
			}
			return;
		}

		// Second attempt when the first lookup left the model empty: no condition and a
		// vendor-subtree target. PrinterSerialNumber is replaced by a fresh Info_String here, and
		// the serial section below assigns it again in every case.
		if (string.IsNullOrEmpty(printerinfo.PrinterModel.value))
		{
			oCondition = "";
			oTarget = "1.3.6.1.4.1.1248.1.2.2.1.1.1.1.1";
			api.GetPrinterModel(oCondition, oTarget, printerinfo, manufacturer);
			printerinfo.PrinterSerialNumber = new Info_String();
		}

		// WorkForceModel and isEcoTankModel are recomputed from the model on every call and drive
		// OID choice for serial, firmware, location, counters, alerts, supplies and parts. A model
		// counts as WorkForceModel when its name starts with the two-letter prefix tested here or
		// contains any entry of strArray; ModelMatcher does the comparison.
		printerinfo.WorkForceModel = false;
		string[] strArray = new[] { "AM-C400 Series", "AM-C550 Series", "EM-C800", "EM-C8101" };
		if (ModelMatcher.ModelStartsWith(printerinfo, "WF") || ModelMatcher.ModelContains(printerinfo, strArray))
		{
			printerinfo.WorkForceModel = true;
		}

		// isEcoTankModel uses only a prefix match against strArray2. Many later branches treat it
		// like WorkForceModel, but the alert, scan, parts and GetSupply paths look at
		// WorkForceModel alone.
		printerinfo.isEcoTankModel = false;
		string[] strArray2 = new[] { "ET-15000", "ET-5850 Series", "L14150", "L5190", "L5290", "L5590", "L6190", "L6490" };
		if (ModelMatcher.ModelStartsWith(printerinfo, strArray2))
		{
			printerinfo.isEcoTankModel = true;
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
		}
		// Serial OIDs are set by overrides that run in order, so the last matching rule wins:
		// first the default pair, then modelsList, then modelsList2, then the pair for the
		// WorkForceModel and isEcoTankModel flags. A model listed in modelsList that is also an
		// isEcoTankModel therefore ends with the vendor pair set for those flags.
		string oCondition2 = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.3.0";
		string oTarget2 = "1.3.6.1.4.1.1248.1.1.3.1.1.1.0";
		string[] modelsList = new[]
		{
				"AcuLaser C3900",
				"AL-C1750",
				"AL-C3900",
				"AL-CX17",
				"AL-CX29",
				"AL-M300",
				"AL-M310",
				"AL-MX200",
				"L3150",
				"L6190",
				"L5290",
				"LP-M230FDN",
				"AM-C550",
				"AM-C4000",
				"AM-C5000",
				"AM-C6000",
				"SC-T3100",
				"SC-T5405",
				"L5590",
				"L6490"
			};
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList))
		{
			oCondition2 = "1.3.6.1.2.1.43.5.1.1.17.1";
			oTarget2 = "1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1";
		}
		string[] modelsList2 = new[]
		{
				"AL-C3800",
				"AL-C9100",
				"AL-C9200",
				"AL-C9300",
				"B-510",
				"EPL-N2550",
				"SC-T5200",
				"SC-T7200",
				"STYLUS PRO 9400",
				"STYLUS PRO 9700",
				"WP-4095",
				"WP-4525",
				"WP-4595",
				"WP-M4095",
				"WP-M4595"
			};
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList2))
		{
			oCondition2 = "1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1";
			oTarget2 = "1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1";
		}
		// One model prefix inside this group keeps the same condition but reads its serial from
		// the default vendor target instead.
		if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
		{
			oCondition2 = "1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1";
			oTarget2 = "1.3.6.1.4.1.1248.1.2.2.1.1.1.5.1";
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-7015"))
			{
				oTarget2 = "1.3.6.1.4.1.1248.1.1.3.1.1.1.0";
			}
		}
		// When the first request returns an empty value, an identical second request gives the
		// device one retry.
		printerinfo.PrinterSerialNumber = api.GetSerialNumber(oCondition2, oTarget2, manufacturer);
		if (printerinfo.PrinterSerialNumber.value.Length == 0)
		{
			printerinfo.PrinterSerialNumber = api.GetSerialNumber(oCondition2, oTarget2, manufacturer);
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
		}
		// The named flag asks GetMacAddress to try matching the printer's IP to an interface MAC;
		// the returned object replaces MacAddress.
		printerinfo.MacAddress = api.GetMacAddress(shouldTryTomatchIpToInterfaceMac: true, printerinfo.Ip);

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
		}
		// The name comes from a standard OID first. Model-specific OIDs are tried only when that
		// result is empty, and each only for its own model prefix, so other models keep the empty
		// result.
		string oid = "1.3.6.1.2.1.1.5.0";
		printerinfo.PrinterName = api.GetPrinterName(oid, "");
		if (string.IsNullOrEmpty(printerinfo.PrinterName.value))
		{
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-M300"))
			{
				oid = "1.3.6.1.4.1.1248.1.1.3.1.14.3.0";
				printerinfo.PrinterName = api.GetPrinterName(oid, "");
			}

			// Both sides are upper-cased, so this prefix test ignores case; the same pattern is
			// used wherever a literal model name is compared below.
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AcuLaser C3900".ToUpper()))
			{
				oid = "1.3.6.1.4.1.18334.1.1.2.1.5.7.1.1.1.12.1";
				printerinfo.PrinterName = api.GetPrinterName(oid, "");
			}
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [PrinterName] - [{printerinfo.PrinterName.value}]");
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
		}
		// An empty OID is passed, and GetInstallDate writes into printerinfo itself instead of
		// returning a value.
		string oid2 = "";
		api.GetInstallDate(oid2, printerinfo);

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
		}
		// The model number is requested with an empty OID, and the returned object replaces
		// PrinterModelNumber.
		string oid3 = "";
		printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(oid3);

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [Part number] - [{printerinfo.PrinterModelNumber.value}]");
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
		}
		// oid4 is the main firmware OID. Despite its name, empty holds a second OID that is also
		// passed to GetFirmwareVersion. Both start blank and are set by model prefix below; later
		// rules override earlier ones, and the WorkForceModel/isEcoTankModel rule sets both.
		string oid4 = "";
		string empty = "";
		if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-C1750") || printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-CX29"))
		{
			oid4 = "1.3.6.1.2.1.25.3.2.1.3.2";
		}

		if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-CX17"))
		{
			oid4 = "1.3.6.1.2.1.25.3.2.1.3.1";
		}

		if (ModelMatcher.ModelContains(printerinfo, new[] { "AL-MX200", "LP-M230FDN" }))
		{
			oid4 = "1.3.6.1.4.1.26266.886.300.369.8531.1.2.1.0";
		}

		if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AcuLaser C3900".ToUpper()))
		{
			oid4 = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.3.2";
		}

		if (printerinfo.PrinterModel.value.ToUpper().StartsWith("STYLUS"))
		{
			// Only these numeric fragments inside the model name select the vendor firmware OID;
			// other models of that family keep the earlier choice.
			if (printerinfo.PrinterModel.value.ToUpper().Contains("3800") || printerinfo.PrinterModel.value.ToUpper().Contains("4900") || printerinfo.PrinterModel.value.ToUpper().Contains("9700") || printerinfo.PrinterModel.value.ToUpper().Contains("9800") || printerinfo.PrinterModel.value.ToUpper().Contains("9880") || printerinfo.PrinterModel.value.ToUpper().Contains("9890") || printerinfo.PrinterModel.value.ToUpper().Contains("9900") || printerinfo.PrinterModel.value.ToUpper().Contains("11880"))
			{
				oid4 = "1.3.6.1.4.1.1248.1.1.3.1.21.1.1.2.1";
			}
		}

		if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
		{
			oid4 = "1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.1";
			empty = "1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.3";
		}

		// Probes for a firmware label table in two possible places. The second place is checked
		// only when the first is missing, and at most one flag ends up true.
		bool flag = false;
		bool flag2 = false;
		if (api.ExistExactOid("1.3.6.1.4.1.1248.1.2.2.2.1.1.3.1.1"))
		{
			flag = true;
		}
		else if (api.ExistExactOid("1.3.6.1.4.1.1248.1.1.3.1.21.1.1.3.1"))
		{
			flag2 = true;
		}

		// text holds the label column prefix and text2 the matching value column prefix; row i in
		// one lines up with row i in the other.
		if (flag || flag2)
		{
			string text = "";
			string text2 = "";
			string text3;
			if (flag)
			{
				text = "1.3.6.1.4.1.1248.1.2.2.2.1.1.3.1.";
				text2 = "1.3.6.1.4.1.1248.1.2.2.2.1.1.2.1.";
			}
			else
			{
				text = "1.3.6.1.4.1.1248.1.1.3.1.21.1.1.3.";
				text2 = "1.3.6.1.4.1.1248.1.1.3.1.21.1.1.2.";
			}
			Info_String info_String = new Info_String();
			text3 = "";
			string text4 = "";
			// Scans rows 1 to 9 of the label column. The first row labelled as main firmware
			// becomes the main OID, while every row labelled as network firmware overwrites text4,
			// so the last such row wins. For example, Main FW at row 1 and Network FW at row 3
			// give oid4 = text2 + 1 and empty = text2 + 3. Labels are compared upper-cased, so
			// case does not matter, but the whole value must match.
			for (int i = 1; i < 10; i++)
			{
				info_String = api.GetFirmwareVersion(text + i, "", "", "");
				if (info_String.value.ToUpper() == "Firmware".ToUpper() ||
					info_String.value.ToUpper() == "Printer FW".ToUpper() ||
					info_String.value.ToUpper() == "Main FW".ToUpper())
				{
					if (string.IsNullOrEmpty(text3))
					{
						text3 = text2 + i;
					}
				}

				if (info_String.value.ToUpper() == "Network FW".ToUpper() ||
					info_String.value.ToUpper() == "NW Kernel FW".ToUpper())
				{
					text4 = text2 + i;
				}
			}

			// Table results replace the model-based OIDs only when a matching label was found;
			// devices without such labels keep the earlier choice.
			if (!string.IsNullOrEmpty(text3))
			{
				oid4 = text3;
			}

			if (!string.IsNullOrEmpty(text4))
			{
				empty = text4;
			}
		}

		// The returned value is upper-cased before trimming, which is why the markers below are
		// searched for in capitals.
		printerinfo.FirmwareVersion = api.GetFirmwareVersion(oid4, empty, "", "");
		printerinfo.FirmwareVersion.value = printerinfo.FirmwareVersion.value.ToUpper();
		// Keeps the text starting four characters past the start of the marker, which skips the
		// marker and one separator. For "ABC ESS 1.23" the marker starts at 4, so the substring
		// starts at 8 and yields "1.23". If the marker ends the string, the start index passes the
		// length, Substring throws, and the empty catch leaves the value unchanged.
		if (printerinfo.FirmwareVersion.value.Contains("ESS"))
		{
			try
			{
				printerinfo.FirmwareVersion.value = printerinfo.FirmwareVersion.value
					.Substring(printerinfo.FirmwareVersion.value.IndexOf("ESS") + 4)
					.Trim();
			}
			catch
			{
			}
		}

		// Same trimming with a nine-character skip: "FIRM VER:2.0" becomes "2.0". This runs after
		// the previous step, so a value containing both markers is cut twice.
		if (printerinfo.FirmwareVersion.value.Contains("FIRM VER"))
		{
			try
			{
				printerinfo.FirmwareVersion.value = printerinfo.FirmwareVersion.value
					.Substring(printerinfo.FirmwareVersion.value.IndexOf("FIRM VER") + 9)
					.Trim();
			}
			catch
			{
			}
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
		}
		// Location uses a standard OID by default. WorkForceModel and isEcoTankModel devices use a
		// vendor OID first and pass the default one as the second argument instead of an empty
		// string.
		string oid5 = "1.3.6.1.2.1.1.6.0";
		string oid8 = "";
		if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
		{
			oid5 = "1.3.6.1.4.1.1248.1.1.3.1.14.4.1.5.1";
			oid8 = "1.3.6.1.2.1.1.6.0";
		}

		printerinfo.PrinterLocation = api.GetPrinterLocation(oid5, oid8);

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");
		}

		// Contact is queried only when it is empty, so a value already in printerinfo is kept.
		if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");
			}
			string oid6 = "1.3.6.1.2.1.1.4.0";
			string oid7 = "";
			printerinfo.PrinterContact = api.GetPrinterContact(oid6, oid7);

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
			}
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
		}
		// NetworkSupport is set as a static Yes. DefineDeviceParameters then presets values for
		// known models through DefinePrinter. Later sections query LaserSupport, ColorSupport,
		// LargeSupport and DeviceType only while those are still empty.
		printerinfo.NetworkSupport.value = "Yes";
		printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
		DefineDeviceParameters(api, printerinfo);

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");
		}

		// Laser support is detected from marker and supply description OIDs only if nothing has
		// set it yet; otherwise the preset value is only logged.
		if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
			}
			string category = "1.3.6.1.2.1.43.10.2.1.2.1.1";
			string description = "1.3.6.1.2.1.43.11.1.1.5.1.1";
			string monoColorDescription = "1.3.6.1.2.1.43.11.1.1.5.1.2";
			printerinfo.LaserSupport = api.GetLaserSupport(category, description, monoColorDescription, printerinfo);

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");
			}
		}
		else
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Laser (static)"}] - [{printerinfo.LaserSupport.value}]");
			}
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");
		}

		// Duplex support is queried for every task that reaches this point, with no model-specific
		// OID.
		printerinfo.DuplexSupport = api.GetDuplexSupport();

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");
		}

		// The meter and supply sections depend on colour support, so it is determined for those
		// tasks only, again skipping the lookup when a value was preset. Alert and Parts tasks
		// leave it unchanged.
		if (task == Task.Meters || task == Task.Supply || task == Task.Full)
		{
			if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"Color"}]");
				}
				string oCategory = "1.3.6.1.2.1.43.10.2.1.6.1.1";
				string oDescription = "1.3.6.1.2.1.43.11.1.1.5.1.2";
				printerinfo.ColorSupport = api.GetColorSupport(oCategory, oDescription, printerinfo);

				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"Color"}] - [{printerinfo.ColorSupport.value}]");
				}
			}
			else
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"Color (static)"}] - [{printerinfo.ColorSupport.value}]");
				}
			}
		}

		// Must run before the page-size block, which reads isDoubleLargeCountMethod. Both run only
		// for Meters and Full, so the flag is never taken from an earlier call.
		if (task == Task.Meters || task == Task.Full)
		{
			isDoubleLargeCountMethod = SetDoubleLargeCountMethod(api, printerinfo);
		}

		if (task == Task.Alert || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
			}
			string alert = "1.3.6.1.2.1.43.18.1.1.8.1";
			string frontPanel = "1.3.6.1.2.1.43.16.5.1.2.1.1";
			// WorkForceModel devices build FrontPanel and Alert from two single OIDs: a status
			// number mapped to text, and a byte whose bits become alert words. Other devices use
			// the API's alert and front-panel helpers on table OIDs.
			if (printerinfo.WorkForceModel)
			{
				frontPanel = "1.3.6.1.2.1.25.3.2.1.5.1";
				int oidNumber = api.GetOidNumber(frontPanel);
				printerinfo.FrontPanel.origin = Origin.SetSnmpOrigin([frontPanel]);
				// Only the codes 2, 5 and 1 map to text. Any other number gives an empty
				// FrontPanel, while the SNMP origin set just above stays.
				switch (oidNumber)
				{
					case 2:
						printerinfo.FrontPanel.value = "Running";
						break;
					case 5:
						printerinfo.FrontPanel.value = "Down";
						break;
					case 1:
						printerinfo.FrontPanel.value = "Unknown";
						break;
					default:
						printerinfo.FrontPanel.value = "";
						break;
				}

				// Alert is cleared first, so a null or empty byte array leaves it blank. Only the
				// first byte of the response is decoded; for example, 0x05 yields
				// serviceRequested-jammed.
				printerinfo.Alert.value = string.Empty;
				alert = "1.3.6.1.2.1.25.3.5.1.2.1";
				byte[] oidByte = api.GetOidByte(alert);
				if (oidByte != null && oidByte.Length != 0)
				{
					try
					{
						int alertByte = oidByte[0];
						printerinfo.Alert.value = ConvertAlertByteToString(alertByte);
						printerinfo.Alert.origin = Origin.SetSnmpOrigin([alert]);
					}
					catch
					{
						// On failure the value is blanked and its origin reset, so no origin
						// points at a value that was not decoded.
						printerinfo.Alert.value = string.Empty;
						printerinfo.Alert.origin = Origin.ResetOrigine();
					}
				}
			}
			else
			{
				printerinfo.Alert = api.GetPrinterAlert(alert);
				printerinfo.FrontPanel = api.GetPrinterFrontPanel(frontPanel);
			}

			// JSON alerts come from the parser for every model, independently of the
			// WorkForceModel branch above.
			PrintMibAlertParser printMibAlertParser = new PrintMibAlertParser(api);
			string json = printMibAlertParser.BuildJsonAlertString(api);

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{json}]");
			}

			printerinfo.JsonAlerts = json;

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
			}
		}

		if (task == Task.Supply || task == Task.Full)
		{
			// GetSupply fills Black, Cyan, Magenta and Yellow and adds entries to jsonSupplyRoot,
			// which the end of Parse serialises; it runs for Supply and Full tasks only.
			snmpStatus = SnmpStatus.None;
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}]");
			}
			GetSupply(api, printerinfo);

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}] - [{printerinfo.Black.value}] - [{printerinfo.Cyan.value}] - [{printerinfo.Magenta.value}] - [{printerinfo.Yellow.value}]");
			}
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}]");
		}
		// Engine count runs for every task past Discovery. empty2 stays blank except for one model
		// prefix, so most devices rely on the fallback to oid9. Zero counts as failure because 0
		// is the default passed to GetOidNumber: each OID gets one retry, and a real count of zero
		// cannot be told apart from a failed read.
		string empty2 = "";
		string oid9 = "1.3.6.1.2.1.43.10.2.1.4.1.1";
		snmpStatus = SnmpStatus.None;
		if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-7015"))
		{
			empty2 = "1.3.6.1.4.1.1248.1.1.3.1.1.9.0";
		}
		printerinfo.EngineCount.value = api.GetOidNumber(empty2, 0, out snmpStatus);
		// The origin is recorded before the retry and stays on empty2 unless the fallback is
		// taken, in which case it switches to oid9.
		printerinfo.EngineCount.origin = Origin.SetSnmpOrigin([empty2]);
		if (printerinfo.EngineCount.value == 0)
		{
			printerinfo.EngineCount.value = api.GetOidNumber(empty2, 0, out snmpStatus);
		}
		if (printerinfo.EngineCount.value == 0)
		{
			printerinfo.EngineCount.value = api.GetOidNumber(oid9, 0, out snmpStatus);
			printerinfo.EngineCount.origin = Origin.SetSnmpOrigin([oid9]);
			if (printerinfo.EngineCount.value == 0)
			{
				printerinfo.EngineCount.value = api.GetOidNumber(oid9, 0, out snmpStatus);
			}
		}
		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}] - [{printerinfo.EngineCount.value}]");
		}

		if (task == Task.Meters || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}]");
			}
			// The mono total OID depends on the model. The checks run in order, so a later match
			// overrides an earlier one, and models that match none keep empty3 blank. A zero
			// result is retried once.
			string empty3 = "";
			if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
			{
				empty3 = "1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1";
			}

			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-C1750") || printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-CX29"))
			{
				empty3 = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.34";
			}

			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AcuLaser C3900".ToUpper()))
			{
				empty3 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.1.1";
			}
			printerinfo.TotalMono.value = api.GetOidNumber(empty3, 0, out snmpStatus);
			printerinfo.TotalMono.origin = Origin.SetSnmpOrigin([empty3]);
			if (printerinfo.TotalMono.value == 0)
			{
				printerinfo.TotalMono.value = api.GetOidNumber(empty3, 0, out snmpStatus);
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}] - [{printerinfo.TotalMono.value}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}]");
			}
			// The colour total follows the same pattern: prefix rules in order, blank for
			// unmatched models, and one retry on zero.
			string oid18 = "";
			if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
			{
				oid18 = "1.3.6.1.4.1.1248.1.2.2.27.1.1.4.1.1";
			}

			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-C1750") || printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-CX29"))
			{
				oid18 = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.20.33";
			}

			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AcuLaser C3900".ToUpper()))
			{
				oid18 = "1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.5.2.1";
			}
			printerinfo.TotalColor.value = api.GetOidNumber(oid18, 0, out snmpStatus);
			printerinfo.TotalColor.origin = Origin.SetSnmpOrigin([oid18]);
			if (printerinfo.TotalColor.value == 0)
			{
				printerinfo.TotalColor.value = api.GetOidNumber(oid18, 0, out snmpStatus);
			}

			// When no mono count was read, it is derived from EngineCount. If the colour reading
			// equals the engine count, that reading is taken as the mono total and colour is
			// zeroed; otherwise mono = EngineCount - TotalColor. For example, engine 1000 and
			// colour 300 give mono 700, while engine 500 and colour 500 give mono 500 and colour
			// 0.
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

			// Colour is then filled from the other side if it is still zero: engine 1000 with mono
			// 600 gives colour 400. After the equal-count case above, this recomputes colour as
			// 500 - 500 = 0.
			if (printerinfo.TotalColor.value == 0)
			{
				printerinfo.TotalColor.value = printerinfo.EngineCount.value - printerinfo.TotalMono.value;
				printerinfo.TotalColor.origin = Origin.SetCalcOrigin("EngineCount-TotalMono");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}] - [{printerinfo.TotalColor.value}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"PrintMono/PrintColor"}]");
			}

			// Print counters: empty4 and empty5 feed mono, oid29 and empty6 feed colour, and
			// empty7 and empty8 feed the overall print total. The defaults serve only the final
			// branch; WorkForceModel and isEcoTankModel devices replace all of them.
			string empty4 = "1.3.6.1.4.1.1248.1.2.2.27.1.1.3.1.1";
			string empty5 = "";
			string oid29 = "1.3.6.1.4.1.1248.1.2.2.27.1.1.4.1.1";
			string empty6 = "";
			string empty7 = "";
			string empty8 = "";
			// For WorkForceModel and isEcoTankModel devices, colour and overall print counts are
			// each a sum of two vendor OIDs, and mono = TotalPrint - TotalPrintColor, e.g. 900 -
			// 250 = 650. Colour is read only when ColorSupport is already Yes; otherwise
			// TotalPrintColor keeps whatever value it had.
			if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
			{
				empty4 = "";
				empty5 = "";
				oid29 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1";
				empty6 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4";
				empty7 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1";
				empty8 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4";
				if (printerinfo.ColorSupport.value == "Yes")
				{
					printerinfo.TotalPrintColor.value = api.GetOidNumber(oid29);
					printerinfo.TotalPrintColor.value += api.GetOidNumber(empty6);
					printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin([oid29, empty6]);
					// A zero sum triggers one full re-read of both parts, not only the part that
					// returned nothing.
					if (printerinfo.TotalPrintColor.value == 0)
					{
						printerinfo.TotalPrintColor.value = api.GetOidNumber(oid29);
						printerinfo.TotalPrintColor.value += api.GetOidNumber(empty6);
					}
				}
				// One model prefix reads a different second OID for the overall total and gets a
				// fresh TotalPrintColor, so its mono figure is the total minus that fresh object's
				// value.
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-M5190"))
				{
					empty7 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1";
					empty8 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2";
					printerinfo.TotalPrintColor = new Info_Int();
				}

				printerinfo.TotalPrint.value = api.GetOidNumber(empty7);
				printerinfo.TotalPrint.value += api.GetOidNumber(empty8);
				printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin([empty7, empty8]);
				if (printerinfo.TotalPrint.value == 0)
				{
					printerinfo.TotalPrint.value = api.GetOidNumber(empty7);
					printerinfo.TotalPrint.value += api.GetOidNumber(empty8);
				}
				printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value - printerinfo.TotalPrintColor.value;
				printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint-TotalPrintColor");
			}
			else if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C5000", "AM-C6000"))
			{
				if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C6000"))
				{
					empty4 = "1.3.6.1.4.1.1248.1.2.2.27.12.1.4.1.1.1";
					printerinfo.TotalPrintMono.value = api.GetOidNumber(empty4);
					printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin([empty4]);
				}
				oid29 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.1";
				printerinfo.TotalPrintColor.value = api.GetOidNumber(oid29);
				printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin([oid29]);
				printerinfo.TotalOtherColor.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4");
				printerinfo.TotalOtherColor.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.4"]);
				printerinfo.TotalOther.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4");
				printerinfo.TotalOther.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.4"]);
			}
			else
			{
				// Remaining models sum empty4 and empty5 for mono, with empty5 blank here. Colour
				// comes from oid29 only when ColorSupport is Yes and is otherwise forced to 0.
				printerinfo.TotalPrintMono.value = api.GetOidNumber(empty4);
				printerinfo.TotalPrintMono.value += api.GetOidNumber(empty5);
				printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin([empty4, empty5]);
				if (printerinfo.TotalPrintMono.value == 0)
				{
					printerinfo.TotalPrintMono.value = api.GetOidNumber(empty4);
					printerinfo.TotalPrintMono.value += api.GetOidNumber(empty5);
				}
				printerinfo.TotalPrintColor.value = 0;
				if (printerinfo.ColorSupport.value == "Yes")
				{
					printerinfo.TotalPrintColor.value = api.GetOidNumber(oid29);
					printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin([oid29]);
					if (printerinfo.TotalPrintColor.value == 0)
					{
						printerinfo.TotalPrintColor.value = api.GetOidNumber(oid29);
					}
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"PrintMono/PrintColor"}] - [{printerinfo.TotalPrintMono.value}] - [{printerinfo.TotalPrintColor.value}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"CopyMono/CopyColor"}]");
			}
			// Copy counters follow the print pattern. WorkForceModel and isEcoTankModel devices
			// use vendor OIDs with mono = TotalCopy - TotalCopyColor. The three-prefix group gets
			// direct reads, and all other models get summed reads.
			string empty9 = "";
			string empty10 = "";
			string oid33 = "";
			string empty11 = "";
			string empty12 = "";
			if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
			{
				oid33 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2";
				empty12 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2";
				// For the listed model prefixes, both copy OIDs are blanked, so those devices
				// query empty OIDs for copy colour and copy total.
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-5110") || printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-5190") || printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-6090") || printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-8010") || printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-8090") || printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-M5190") || printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-R5190"))
				{
					oid33 = "";
					empty12 = "";
				}
				if (printerinfo.ColorSupport.value == "Yes")
				{
					printerinfo.TotalCopyColor.value = api.GetOidNumber(oid33);
					printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin([oid33]);
					if (printerinfo.TotalCopyColor.value == 0)
					{
						printerinfo.TotalCopyColor.value = api.GetOidNumber(oid33);
					}
				}
				printerinfo.TotalCopy.value = api.GetOidNumber(empty12);
				printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin([empty12]);
				if (printerinfo.TotalCopy.value == 0)
				{
					printerinfo.TotalCopy.value = api.GetOidNumber(empty12);
				}
				printerinfo.TotalCopyMono.value = printerinfo.TotalCopy.value - printerinfo.TotalCopyColor.value;
				printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("TotalCopy-TotalCopyColor");
			}
			else if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C5000", "AM-C6000"))
			{
				// Only two of the three prefixes have a direct mono copy OID; colour copy is read
				// for all three.
				if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C6000"))
				{
					empty9 = "1.3.6.1.4.1.1248.1.2.2.27.12.1.4.1.1.3";
					printerinfo.TotalCopyMono.value = api.GetOidNumber(empty9);
					printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin([empty9]);
				}
				oid33 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.5.1.1.2";
				printerinfo.TotalCopyColor.value = api.GetOidNumber(oid33);
				printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin([oid33]);
			}
			else
			{
				// Every copy OID is still blank in this branch, so these reads use empty OIDs;
				// TotalCopyColor is zeroed and then overwritten by the summed read.
				printerinfo.TotalCopyMono.value = api.GetOidNumber(empty9);
				printerinfo.TotalCopyMono.value += api.GetOidNumber(empty10);
				printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin([empty9, empty10]);
				if (printerinfo.TotalCopyMono.value == 0)
				{
					printerinfo.TotalCopyMono.value = api.GetOidNumber(empty9);
					printerinfo.TotalCopyMono.value += api.GetOidNumber(empty10);
				}
				printerinfo.TotalCopyColor.value = 0;
				printerinfo.TotalCopyColor.value = api.GetOidNumber(oid33);
				printerinfo.TotalCopyColor.value += api.GetOidNumber(empty11);
				printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin([oid33, empty11]);
				if (printerinfo.TotalCopyColor.value == 0)
				{
					printerinfo.TotalCopyColor.value = api.GetOidNumber(oid33);
					printerinfo.TotalCopyColor.value += api.GetOidNumber(empty11);
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"CopyMono/CopyColor"}] - [{printerinfo.TotalCopyMono.value}] - [{printerinfo.TotalCopyColor.value}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Fax"}]");
			}
			// Only WorkForceModel and isEcoTankModel devices get a fax OID; other models query an
			// empty OID.
			string empty13 = "";
			if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
			{
				empty13 = "1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.3";
			}
			printerinfo.TotalFax.value = api.GetOidNumber(empty13);
			printerinfo.TotalFax.origin = Origin.SetSnmpOrigin([empty13]);

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Fax"}] - [{printerinfo.TotalFax.value}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Scan"}]");
			}
			// Scan is the sum of up to four OIDs. WorkForceModel devices get four. Models in
			// modelsList3 get two different OIDs with the last two blanked, and this override also
			// applies to models that are not WorkForceModel.
			string empty14 = "";
			string empty15 = "";
			string empty16 = "";
			string empty17 = "";
			if (printerinfo.WorkForceModel)
			{
				empty14 = "1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.1";
				empty15 = "1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.2";
				empty16 = "1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.3";
				empty17 = "1.3.6.1.4.1.1248.1.4.2.6.1.1.4.1.4";
			}
			string[] modelsList3 = new[]
			{
				"EM-C8101",
				"WF-C175",
				"WF-C205",
				"WF-C206",
				"WF-C207",
				"WF-C210",
				"WF-C579",
				"WF-C869R",
				"WF-C879R",
				"WF-M579",
				"WF-M5899",
				"L3150",
				"L6190",
				"L5190",
				"L5290",
				"WF-C878R Series",
				"AM-C400 Series",
				"AM-C4000",
				"AM-C5000",
				"AM-C6000",
				"L5590",
				"L6490"
			};
			if (ModelMatcher.ModelStartsWith(printerinfo, modelsList3))
			{
				empty14 = "1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.1";
				empty15 = "1.3.6.1.4.1.1248.1.4.2.6.1.1.4.3.2";
				empty16 = "";
				empty17 = "";
			}
			printerinfo.TotalScan.value = api.GetOidNumber(empty14);
			printerinfo.TotalScan.value += api.GetOidNumber(empty15);
			printerinfo.TotalScan.value += api.GetOidNumber(empty16);
			printerinfo.TotalScan.value += api.GetOidNumber(empty17);
			printerinfo.TotalScan.origin = Origin.SetSnmpOrigin([empty14, empty15, empty16, empty17]);

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Scan"}] - [{printerinfo.TotalScan.value}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			// num keeps the weighted large-colour figure for the three-prefix group so that the
			// TotalColor fallback further down can use it; for all other models it stays 0.
			int num = 0;

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Page per size"}] - [{"Start"}]");
			}
			// For WorkForceModel and isEcoTankModel devices, page-size counts come from a vendor
			// table with entries 1 to 8. Separate columns feed the size totals, colour, simplex
			// and simplex colour. With large media support, entries 1 and 5 count as large and 2,
			// 3, 4, 6, 7 and 8 as normal.
			if (printerinfo.WorkForceModel || printerinfo.isEcoTankModel)
			{
				string oid42 = "1.3.6.1.4.1.1248.1.2.2.6.1.1.2.1.1";
				string empty18 = "";
				// If large support was not preset, it is decided from a text OID. A value
				// containing A3, Ledger or Legal (case-sensitive Contains) gives Yes with an SNMP
				// origin; anything else gives No with a static origin.
				if (string.IsNullOrEmpty(printerinfo.LargeSupport.value))
				{
					empty18 = api.GetOid(oid42);
					printerinfo.LargeSupport.value = "No";
					printerinfo.LargeSupport.origin = Origin.SetStaticOrigin();
					if (empty18.Contains("A3") || empty18.Contains("Ledger") || empty18.Contains("Legal"))
					{
						printerinfo.LargeSupport.value = "Yes";
						printerinfo.LargeSupport.origin = Origin.SetSnmpOrigin([oid42]);
					}
				}
				// The six size totals are zeroed because the sums below use +=. The simplex fields
				// are not reset here, so their sums add to whatever those fields already held.
				printerinfo.TotalLarge.value = 0;
				printerinfo.TotalNormal.value = 0;
				printerinfo.LargeColor.value = 0;
				printerinfo.NormalColor.value = 0;
				printerinfo.LargeMono.value = 0;
				printerinfo.NormalMono.value = 0;
				if (printerinfo.LargeSupport.value == "Yes")
				{
					printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1");
					printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5");
					printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5"]);
					printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2");
					printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3");
					printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4");
					printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6");
					printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7");
					printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8");
					printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8"]);
					// The colour split, the simplex figures and all duplex figures are computed
					// only for colour devices; mono devices with large support end with the two
					// size totals and zeros.
					if (printerinfo.ColorSupport.value == "Yes")
					{
						printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1");
						printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5");
						printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5"]);
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8");
						printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8"]);
						// Each derived count is a difference clamped at zero: TotalLarge 120 and
						// LargeColor 150 give LargeMono 0 rather than -30.
						printerinfo.LargeMono.value = printerinfo.TotalLarge.value - printerinfo.LargeColor.value;
						printerinfo.LargeMono.origin = Origin.SetCalcOrigin("TotalLarge-LargeColor");
						if (printerinfo.LargeMono.value < 0)
						{
							printerinfo.LargeMono.value = 0;
						}

						printerinfo.NormalMono.value = printerinfo.TotalNormal.value - printerinfo.NormalColor.value;
						printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalNormal-NormalColor");
						if (printerinfo.NormalMono.value < 0)
						{
							printerinfo.NormalMono.value = 0;
						}

						printerinfo.SimplexLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1");
						printerinfo.SimplexLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5");
						printerinfo.SimplexLarge.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5"]);
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8");
						printerinfo.SimplexNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8"]);
						printerinfo.TotalSimplex.value = printerinfo.SimplexLarge.value + printerinfo.SimplexNormal.value;
						printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexLarge+SimplexNormal");
						printerinfo.SimplexColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1");
						printerinfo.SimplexColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5");
						printerinfo.SimplexColorLarge.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5"]);
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8");
						printerinfo.SimplexColorNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8"]);
						printerinfo.SimplexColor.value = printerinfo.SimplexColorLarge.value + printerinfo.SimplexColorNormal.value;
						printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("SimplexColorLarge+SimplexColorNormal");
						printerinfo.SimplexMonoLarge.value = printerinfo.SimplexLarge.value - printerinfo.SimplexColorLarge.value;
						printerinfo.SimplexMonoLarge.origin = Origin.SetCalcOrigin("SimplexLarge-SimplexColorLarge");
						if (printerinfo.SimplexMonoLarge.value < 0)
						{
							printerinfo.SimplexMonoLarge.value = 0;
						}

						printerinfo.SimplexMonoNormal.value = printerinfo.SimplexNormal.value - printerinfo.SimplexColorNormal.value;
						printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("SimplexNormal-SimplexColorNormal");
						if (printerinfo.SimplexMonoNormal.value < 0)
						{
							printerinfo.SimplexMonoNormal.value = 0;
						}

						printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value - printerinfo.SimplexColor.value;
						printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex-SimplexColor");
						if (printerinfo.SimplexMono.value < 0)
						{
							printerinfo.SimplexMono.value = 0;
						}

						// Duplex totals are what remains after simplex: EngineCount 1200 and
						// TotalSimplex 800 give TotalDuplex 400. The per-size and per-colour
						// duplex figures follow the same rule from their own totals.
						printerinfo.TotalDuplex.value = printerinfo.EngineCount.value - printerinfo.TotalSimplex.value;
						printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("EngineCount-TotalSimplex");
						if (printerinfo.TotalDuplex.value < 0)
						{
							printerinfo.TotalDuplex.value = 0;
						}

						printerinfo.DuplexLarge.value = printerinfo.TotalLarge.value - printerinfo.SimplexLarge.value;
						printerinfo.DuplexLarge.origin = Origin.SetCalcOrigin("TotalLarge-SimplexLarge");
						if (printerinfo.DuplexLarge.value < 0)
						{
							printerinfo.DuplexLarge.value = 0;
						}

						printerinfo.DuplexNormal.value = printerinfo.TotalNormal.value - printerinfo.SimplexNormal.value;
						printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalNormal-SimplexNormal");
						if (printerinfo.DuplexNormal.value < 0)
						{
							printerinfo.DuplexNormal.value = 0;
						}

						printerinfo.DuplexColor.value = printerinfo.TotalColor.value - printerinfo.SimplexColor.value;
						printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("TotalColor-SimplexColor");
						if (printerinfo.DuplexColor.value < 0)
						{
							printerinfo.DuplexColor.value = 0;
						}

						printerinfo.DuplexMono.value = printerinfo.TotalMono.value - printerinfo.SimplexMono.value;
						printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalMono-SimplexMono");
						if (printerinfo.DuplexMono.value < 0)
						{
							printerinfo.DuplexMono.value = 0;
						}

						printerinfo.DuplexColorLarge.value = printerinfo.LargeColor.value - printerinfo.SimplexColorLarge.value;
						printerinfo.DuplexColorLarge.origin = Origin.SetCalcOrigin("LargeColor-SimplexColorLarge");
						if (printerinfo.DuplexColorLarge.value < 0)
						{
							printerinfo.DuplexColorLarge.value = 0;
						}

						printerinfo.DuplexColorNormal.value = printerinfo.NormalColor.value - printerinfo.SimplexColorNormal.value;
						printerinfo.DuplexColorNormal.origin = Origin.SetCalcOrigin("NormalColor-SimplexColorNormal");
						if (printerinfo.DuplexColorNormal.value < 0)
						{
							printerinfo.DuplexColorNormal.value = 0;
						}

						printerinfo.DuplexMonoLarge.value = printerinfo.LargeMono.value - printerinfo.SimplexMonoLarge.value;
						printerinfo.DuplexMonoLarge.origin = Origin.SetCalcOrigin("LargeMono-SimplexMonoLarge");
						if (printerinfo.DuplexMonoLarge.value < 0)
						{
							printerinfo.DuplexMonoLarge.value = 0;
						}

						printerinfo.DuplexMonoNormal.value = printerinfo.NormalMono.value - printerinfo.SimplexMonoNormal.value;
						printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("NormalMono-SimplexMonoNormal");
						if (printerinfo.DuplexMonoNormal.value < 0)
						{
							printerinfo.DuplexMonoNormal.value = 0;
						}
					}
				}
				else
				{
					// Without large support, models in modelsList4 count entry 5 as normal too, so
					// normal sums run over entries 2 to 8 and every large figure is 0. The
					// per-size print and copy fields are copied from the totals computed in the
					// print and copy sections, which therefore must run first.
					string[] modelsList4 = new[]
					{
						"AM-C400 Series",
						"AM-C550 Series",
						"ET-5850",
						"L5290",
						"L6190",
						"WF-2650",
						"WF-3620",
						"WF-3640",
						"WF-4630",
						"WF-4640",
						"WF-5110",
						"WF-5190",
						"WF-5620",
						"WF-5690",
						"WF-6090",
						"WF-6590",
						"WF-C579",
						"WF-R5190",
						"WF-R5690"
					};
					if (ModelMatcher.ModelStartsWith(printerinfo, modelsList4))
					{
						printerinfo.TotalLarge.value = 0;
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8");
						printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8"]);
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7");
						printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8");
						printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8"]);
						printerinfo.LargeMono.value = 0;
						printerinfo.NormalMono.value = printerinfo.TotalNormal.value - printerinfo.NormalColor.value;
						printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalNormal-NormalColor");
						if (printerinfo.NormalMono.value < 0)
						{
							printerinfo.NormalMono.value = 0;
						}

						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8");
						printerinfo.SimplexNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8"]);
						printerinfo.TotalSimplex.value = printerinfo.SimplexNormal.value;
						printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexNormal");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7");
						printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8");
						printerinfo.SimplexColorNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.8"]);
						printerinfo.SimplexColor.value = printerinfo.SimplexColorNormal.value;
						printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("SimplexColorNormal");
						printerinfo.SimplexMonoLarge.value = 0;
						printerinfo.SimplexMonoNormal.value = printerinfo.SimplexNormal.value - printerinfo.SimplexColorNormal.value;
						printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("SimplexNormal-SimplexColorNormal");
						if (printerinfo.SimplexMonoNormal.value < 0)
						{
							printerinfo.SimplexMonoNormal.value = 0;
						}

						printerinfo.SimplexMono.value = printerinfo.TotalSimplex.value - printerinfo.SimplexColor.value;
						printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("TotalSimplex-SimplexColor");
						if (printerinfo.SimplexMono.value < 0)
						{
							printerinfo.SimplexMono.value = 0;
						}

						printerinfo.TotalDuplex.value = printerinfo.EngineCount.value - printerinfo.TotalSimplex.value;
						printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("EngineCount-TotalSimplex");
						if (printerinfo.TotalDuplex.value < 0)
						{
							printerinfo.TotalDuplex.value = 0;
						}

						printerinfo.DuplexLarge.value = 0;
						printerinfo.DuplexNormal.value = printerinfo.TotalNormal.value - printerinfo.SimplexNormal.value;
						printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalNormal-SimplexNormal");
						if (printerinfo.DuplexNormal.value < 0)
						{
							printerinfo.DuplexNormal.value = 0;
						}

						printerinfo.DuplexColor.value = printerinfo.TotalColor.value - printerinfo.SimplexColor.value;
						printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("TotalColor-SimplexColor");
						if (printerinfo.DuplexColor.value < 0)
						{
							printerinfo.DuplexColor.value = 0;
						}

						printerinfo.DuplexMono.value = printerinfo.TotalMono.value - printerinfo.SimplexMono.value;
						printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("TotalMono-SimplexMono");
						if (printerinfo.DuplexMono.value < 0)
						{
							printerinfo.DuplexMono.value = 0;
						}

						printerinfo.DuplexColorLarge.value = 0;
						printerinfo.DuplexColorNormal.value = printerinfo.NormalColor.value - printerinfo.SimplexColorNormal.value;
						printerinfo.DuplexColorNormal.origin = Origin.SetCalcOrigin("NormalColor-SimplexColorNormal");
						if (printerinfo.DuplexColorNormal.value < 0)
						{
							printerinfo.DuplexColorNormal.value = 0;
						}

						printerinfo.DuplexMonoLarge.value = 0;
						printerinfo.DuplexMonoNormal.value = printerinfo.NormalMono.value - printerinfo.SimplexMonoNormal.value;
						printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("NormalMono-SimplexMonoNormal");
						if (printerinfo.DuplexMonoNormal.value < 0)
						{
							printerinfo.DuplexMonoNormal.value = 0;
						}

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
					}

					// Models in strArray8 are handled as mono-only. Entry 5 is left out of the
					// normal sums, colour fields are not read, and every mono and total field is
					// copied from the normal figures or from TotalPrintMono. DuplexNormal is
					// TotalNormal minus SimplexNormal, clamped at zero.
					string[] strArray8 = new[] { "WF-M519", "WF-M569", "WF-M579", "WF-M5899" };
					if (ModelMatcher.ModelStartsWith(printerinfo, strArray8))
					{
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7");
						printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8");
						printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8"]);
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7");
						printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8");
						printerinfo.SimplexNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8"]);
						printerinfo.DuplexNormal.value = printerinfo.TotalNormal.value - printerinfo.SimplexNormal.value;
						printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalNormal-SimplexNormal");
						if (printerinfo.DuplexNormal.value < 0)
						{
							printerinfo.DuplexNormal.value = 0;
						}

						printerinfo.NormalMono.value = printerinfo.TotalNormal.value;
						printerinfo.NormalMono.origin = Origin.SetCalcOrigin("TotalNormal");
						printerinfo.SimplexMonoNormal.value = printerinfo.SimplexNormal.value;
						printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("SimplexNormal");
						printerinfo.SimplexMono.value = printerinfo.SimplexNormal.value;
						printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("SimplexNormal");
						printerinfo.TotalSimplex.value = printerinfo.SimplexNormal.value;
						printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexNormal");
						printerinfo.DuplexMonoNormal.value = printerinfo.DuplexNormal.value;
						printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("DuplexNormal");
						printerinfo.DuplexMono.value = printerinfo.DuplexNormal.value;
						printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("DuplexNormal");
						printerinfo.TotalDuplex.value = printerinfo.DuplexNormal.value;
						printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("DuplexNormal");
						printerinfo.TotalPrint.value = printerinfo.TotalPrintMono.value;
						printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
						printerinfo.PrintMonoNormal.value = printerinfo.TotalPrintMono.value;
						printerinfo.PrintMonoNormal.origin = Origin.SetCalcOrigin("TotalPrintMono");
						printerinfo.NormalPrint.value = printerinfo.TotalPrintMono.value;
						printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("TotalPrintMono");
					}
				}
			}

			// The three-prefix group is recomputed here regardless of the model flags, and plain
			// assignments replace any values from the block above. Large counts are entry 1 plus
			// entry 5. TotalNormal uses entries 2, 3, 4, 6 and 7, plus entry 8 for one prefix
			// only.
			if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C5000", "AM-C6000"))
			{
				printerinfo.TotalNormal.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7");
				printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7"]);
				if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C6000"))
				{
					printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8");
					printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8"]);
				}
				printerinfo.TotalLarge.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1");
				printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1"]);
				printerinfo.SimplexColorLarge.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1");
				printerinfo.SimplexColorLarge.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1"]);
				printerinfo.TotalLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5");
				printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.1 + 1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.5");
				printerinfo.SimplexColorLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5");
				printerinfo.SimplexColorLarge.origin = Origin.SetCalcOrigin("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.1 + 1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.5");
				printerinfo.SimplexColorNormal.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2");
				printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3");
				printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4");
				printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6");
				printerinfo.SimplexColorNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7");
				printerinfo.SimplexColorNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.9.1.7"]);
				// SimplexColor is combined only for two of the three prefixes; the third keeps its
				// earlier value.
				if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C6000"))
				{
					printerinfo.SimplexColor.value = printerinfo.SimplexColorNormal.value + printerinfo.SimplexColorLarge.value;
					printerinfo.SimplexColor.origin = Origin.SetCalcOrigin("SimplexColorNormal + SimplexColorLarge");
				}

				// Under the double-count method, entry 1 is weighted twice and entry 5 once in the
				// simplex total. With entry 1 = 100 and entry 5 = 30, num2 = 230 while
				// SimplexLarge itself stays 130. Without the method, TotalSimplex is SimplexNormal
				// + 130.
				int num2 = 0;
				printerinfo.SimplexLarge.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1");
				if (isDoubleLargeCountMethod)
				{
					num2 = printerinfo.SimplexLarge.value * 2 + api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5");
				}
				printerinfo.SimplexLarge.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5");
				printerinfo.SimplexLarge.origin = Origin.SetCalcOrigin("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.1 + 1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.5");
				printerinfo.SimplexNormal.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8");
				printerinfo.SimplexNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8"]);
				if (isDoubleLargeCountMethod)
				{
					printerinfo.TotalSimplex.value = printerinfo.SimplexNormal.value + num2;
					printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexNormal + (SimplexLarge * 2) + Simplex B4");
				}
				else
				{
					printerinfo.TotalSimplex.value = printerinfo.SimplexNormal.value + printerinfo.SimplexLarge.value;
					printerinfo.TotalSimplex.origin = Origin.SetCalcOrigin("SimplexNormal + SimplexLarge");
				}
				printerinfo.SimplexMonoNormal.value = printerinfo.SimplexNormal.value - printerinfo.SimplexColorNormal.value;
				if (printerinfo.SimplexMonoNormal.value < 0)
				{
					printerinfo.SimplexMonoNormal.value = 0;
				}
				printerinfo.SimplexMonoNormal.origin = Origin.SetCalcOrigin("SimplexNormal - SimplexColorNormal");
				printerinfo.SimplexMonoLarge.value = printerinfo.SimplexLarge.value - printerinfo.SimplexColorLarge.value;
				if (printerinfo.SimplexMonoLarge.value < 0)
				{
					printerinfo.SimplexMonoLarge.value = 0;
				}
				printerinfo.SimplexMonoLarge.origin = Origin.SetCalcOrigin("SimplexLarge - SimplexColorLarge");
				// num applies the same weighting to large colour (entry 1 twice, entry 5 once) for
				// the TotalColor fallback below; LargeColor itself keeps the plain sum.
				printerinfo.LargeColor.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1");
				if (isDoubleLargeCountMethod)
				{
					num = printerinfo.LargeColor.value * 2 + api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5");
				}
				printerinfo.LargeColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5");
				printerinfo.LargeColor.origin = Origin.SetCalcOrigin("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.1 + 1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.5");
				printerinfo.NormalColor.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2");
				printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3");
				printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4");
				printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6");
				printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7");
				printerinfo.NormalColor.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8");
				printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.4", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.5.1.8"]);
				// Mono per size is derived only when no positive value exists yet, so a figure set
				// earlier is kept.
				if (printerinfo.NormalMono.value <= 0)
				{
					printerinfo.NormalMono.value = printerinfo.TotalNormal.value - printerinfo.NormalColor.value;
					printerinfo.NormalMono.origin = Origin.SetCalcOrigin($"{printerinfo.TotalNormal}-{printerinfo.NormalColor}");
				}
				if (printerinfo.LargeMono.value <= 0)
				{
					printerinfo.LargeMono.value = printerinfo.TotalLarge.value - printerinfo.LargeColor.value;
					printerinfo.LargeMono.origin = Origin.SetCalcOrigin($"{printerinfo.TotalLarge}-{printerinfo.LargeColor}");
				}
			}
			// For this prefix, large is the sum of entry 2 and entries 16 to 20. Negative readings
			// are skipped, and each OID used is appended to the origin. Normal is whatever remains
			// of EngineCount: engine 5000 with large parts of 300 and 200 gives normal 4500.
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("EPL-N2550".ToUpper()))
			{
				int num3 = 0;
				printerinfo.TotalLarge.value = 0;
				printerinfo.TotalNormal.value = 0;
				num3 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2");
				if (num3 >= 0)
				{
					printerinfo.TotalLarge.value += num3;
					printerinfo.TotalLarge.origin = Origin.AddSnmpOrigin(printerinfo.TotalLarge.origin, "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2");
				}
				num3 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.16");
				if (num3 >= 0)
				{
					printerinfo.TotalLarge.value += num3;
					printerinfo.TotalLarge.origin = Origin.AddSnmpOrigin(printerinfo.TotalLarge.origin, "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.16");
				}
				num3 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.17");
				if (num3 >= 0)
				{
					printerinfo.TotalLarge.value += num3;
					printerinfo.TotalLarge.origin = Origin.AddSnmpOrigin(printerinfo.TotalLarge.origin, "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.17");
				}
				num3 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.18");
				if (num3 >= 0)
				{
					printerinfo.TotalLarge.value += num3;
					printerinfo.TotalLarge.origin = Origin.AddSnmpOrigin(printerinfo.TotalLarge.origin, "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.18");
				}
				num3 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.19");
				if (num3 >= 0)
				{
					printerinfo.TotalLarge.value += num3;
					printerinfo.TotalLarge.origin = Origin.AddSnmpOrigin(printerinfo.TotalLarge.origin, "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.19");
				}
				num3 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.20");
				if (num3 >= 0)
				{
					printerinfo.TotalLarge.value += num3;
					printerinfo.TotalLarge.origin = Origin.AddSnmpOrigin(printerinfo.TotalLarge.origin, "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.20");
				}
				printerinfo.TotalNormal.value = printerinfo.EngineCount.value - printerinfo.TotalLarge.value;
				printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("EngineCount-TotalLarge");
			}
			// For these two prefixes, the total and simplex normal counts sum entries 2, 3 and 6
			// to 21, leaving out 4 and 5, and add onto the existing values.
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-M300".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-M310".ToUpper()))
			{
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.9");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.10");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.11");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.12");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.13");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.14");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.15");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.16");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.17");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.18");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.19");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.20");
				printerinfo.TotalNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.21");
				printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.8", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.9", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.10", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.11", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.12", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.13", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.14", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.15", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.16", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.17", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.18", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.19", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.20", "1.3.6.1.4.1.1248.1.2.2.6.1.1.4.1.21"]);
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.9");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.10");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.11");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.12");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.13");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.14");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.15");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.16");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.17");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.18");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.19");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.20");
				printerinfo.SimplexNormal.value += api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.21");
				printerinfo.SimplexNormal.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.2", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.3", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.6", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.7", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.8", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.9", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.10", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.11", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.12", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.13", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.14", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.15", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.16", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.17", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.18", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.19", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.20", "1.3.6.1.4.1.1248.1.2.2.6.1.1.7.1.21"]);
			}
			// For this prefix, duplex mono and colour are read directly from a different vendor
			// subtree, replacing any derived values.
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AcuLaser C3900".ToUpper()))
			{
				printerinfo.DuplexMono.value = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1");
				printerinfo.DuplexMono.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.1.1"]);
				printerinfo.DuplexColor.value = api.GetOidNumber("1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1");
				printerinfo.DuplexColor.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.18334.1.1.1.5.7.2.2.1.6.2.1"]);
			}
			// When there is no colour total yet but print or copy colour exists, colour = print
			// colour + copy colour. For the three-prefix group it is instead NormalColor plus num
			// under the double method, or NormalColor plus LargeColor otherwise. Mono then becomes
			// EngineCount minus that colour, overwriting any earlier mono. For example, engine
			// 1000, print colour 200 and copy colour 50 give colour 250 and mono 750.
			if (printerinfo.TotalColor.value == 0 && (printerinfo.TotalPrintColor.value > 0 || printerinfo.TotalCopyColor.value > 0))
			{
				printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
				printerinfo.TotalColor.origin =
					Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
				if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C5000", "AM-C6000"))
				{
					if (isDoubleLargeCountMethod)
					{
						printerinfo.TotalColor.value = printerinfo.NormalColor.value + num;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor + LargeColor * 2 + B4 color");
					}
					else
					{
						printerinfo.TotalColor.value = printerinfo.NormalColor.value + printerinfo.LargeColor.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("NormalColor+LargeColor");
					}
				}
				printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
				printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
			}
			// Mono is rebuilt from print, copy and fax only when it is still zero and print or
			// copy mono is positive; a fax count alone does not trigger it.
			if (printerinfo.TotalMono.value == 0 && (printerinfo.TotalPrintMono.value > 0 || printerinfo.TotalCopyMono.value > 0))
			{
				printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
				printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Page per size"}] - [{"End"}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			// Device type is queried only when no earlier step has filled it.
			if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}]");
				}
				string hrCategory = "1.3.6.1.2.1.25.3.2.1";
				string monoColorDescription = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
				printerinfo.DeviceType = api.GetDeviceType(hrCategory, monoColorDescription, printerinfo);

				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}] - [{printerinfo.DeviceType.value}]");
				}
			}
		}

		// ColorSupport is upgraded to Yes afterwards from evidence: any positive cyan, magenta or
		// yellow level (Supply and Full only, the tasks that read levels) or a positive colour
		// total. This happens after the colour-dependent reads above, which used the earlier
		// value.
		if (task == Task.Meters || task == Task.Supply || task == Task.Full)
		{
			if (task == Task.Supply || task == Task.Full)
			{
				if ((printerinfo.Cyan.value > 0 || printerinfo.Magenta.value > 0 || printerinfo.Yellow.value > 0) && (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value)))
				{
					printerinfo.ColorSupport.value = "Yes";
					printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
				}
			}
			if (printerinfo.TotalColor.value > 0 && (printerinfo.ColorSupport.value == "No" || string.IsNullOrEmpty(printerinfo.ColorSupport.value)))
			{
				printerinfo.ColorSupport.value = "Yes";
				printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			// Final pass for the three-prefix group. Print and copy totals are read directly, and
			// each mono and duplex figure is derived only when both inputs are non-negative and
			// the total is at least the part subtracted; otherwise the earlier value stays. This
			// differs from the clamp-to-zero rule used elsewhere.
			if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C5000", "AM-C6000"))
			{
				printerinfo.TotalPrint.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1");
				printerinfo.TotalPrint.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.1"]);
				printerinfo.TotalCopy.value = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2");
				printerinfo.TotalCopy.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.27.6.1.4.1.1.2"]);
				if (printerinfo.TotalPrint.value >= 0 && printerinfo.TotalPrintColor.value >= 0 && printerinfo.TotalPrint.value >= printerinfo.TotalPrintColor.value)
				{
					printerinfo.TotalPrintMono.value = printerinfo.TotalPrint.value - printerinfo.TotalPrintColor.value;
					printerinfo.TotalPrintMono.origin = Origin.SetCalcOrigin("TotalPrint-TotalPrintColor");
					printerinfo.TotalCopyMono.value = printerinfo.TotalCopy.value - printerinfo.TotalCopyColor.value;
					printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("TotalCopy-TotalCopyColor");
					printerinfo.TotalOtherMono.value = printerinfo.TotalOther.value - printerinfo.TotalOtherColor.value;
					printerinfo.TotalOtherMono.origin = Origin.SetCalcOrigin("TotalOther-TotalOtherColor");
				}
				if (printerinfo.EngineCount.value >= 0 && printerinfo.TotalSimplex.value >= 0 && printerinfo.EngineCount.value >= printerinfo.TotalSimplex.value)
				{
					printerinfo.TotalDuplex.value = printerinfo.EngineCount.value - printerinfo.TotalSimplex.value;
					printerinfo.TotalDuplex.origin = Origin.SetCalcOrigin("EngineCount-TotalSimplex");
				}
				if (printerinfo.TotalNormal.value >= 0 && printerinfo.SimplexNormal.value >= 0 && printerinfo.TotalNormal.value >= printerinfo.SimplexNormal.value)
				{
					printerinfo.DuplexNormal.value = printerinfo.TotalNormal.value - printerinfo.SimplexNormal.value;
					printerinfo.DuplexNormal.origin = Origin.SetCalcOrigin("TotalNormal - SimplexNormal");
				}
				if (printerinfo.NormalColor.value >= 0 && printerinfo.SimplexColorNormal.value >= 0 && printerinfo.NormalColor.value >= printerinfo.SimplexColorNormal.value)
				{
					printerinfo.DuplexColorNormal.value = printerinfo.NormalColor.value - printerinfo.SimplexColorNormal.value;
					printerinfo.DuplexColorNormal.origin = Origin.SetCalcOrigin("NormalColor - SimplexColorNormal");
				}
				if (printerinfo.NormalMono.value >= 0 && printerinfo.SimplexMonoNormal.value >= 0 && printerinfo.NormalMono.value >= printerinfo.SimplexMonoNormal.value)
				{
					printerinfo.DuplexMonoNormal.value = printerinfo.NormalMono.value - printerinfo.SimplexMonoNormal.value;
					printerinfo.DuplexMonoNormal.origin = Origin.SetCalcOrigin("NormalMono - SimplexMonoNormal");
				}
				if (printerinfo.TotalLarge.value >= 0 && printerinfo.SimplexLarge.value >= 0 && printerinfo.TotalLarge.value >= printerinfo.SimplexLarge.value)
				{
					printerinfo.DuplexLarge.value = printerinfo.TotalLarge.value - printerinfo.SimplexLarge.value;
					printerinfo.DuplexLarge.origin = Origin.SetCalcOrigin("TotalLarge - SimplexLarge");
				}
				if (printerinfo.LargeMono.value >= 0 && printerinfo.SimplexMonoLarge.value >= 0 && printerinfo.LargeMono.value >= printerinfo.SimplexMonoLarge.value)
				{
					printerinfo.DuplexMonoLarge.value = printerinfo.LargeMono.value - printerinfo.SimplexMonoLarge.value;
					printerinfo.DuplexMonoLarge.origin = Origin.SetCalcOrigin("LargeMono - SimplexMonoLarge");
				}
				if (printerinfo.LargeColor.value >= 0 && printerinfo.SimplexColorLarge.value >= 0 && printerinfo.LargeColor.value >= printerinfo.SimplexColorLarge.value)
				{
					printerinfo.DuplexColorLarge.value = printerinfo.LargeColor.value - printerinfo.SimplexColorLarge.value;
					printerinfo.DuplexColorLarge.origin = Origin.SetCalcOrigin("LargeColor - SimplexColorLarge");
				}
				// For one prefix, the simplex mono and duplex totals are rebuilt from their size
				// parts, with large parts doubled under the double-count method: simplex mono
				// normal 400 and large 50 give 500 instead of 450.
				if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000"))
				{
					if (isDoubleLargeCountMethod)
					{
						printerinfo.SimplexMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.SimplexMonoLarge.value * 2;
						printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal + (SimplexMonoLarge * 2)");
						printerinfo.DuplexMono.value = printerinfo.DuplexMonoNormal.value + printerinfo.DuplexMonoLarge.value * 2;
						printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("DuplexMonoNormal + (DuplexMonoLarge * 2)");
						printerinfo.DuplexColor.value = printerinfo.DuplexColorNormal.value + printerinfo.DuplexColorLarge.value * 2;
						printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("DuplexColorNormal + (DuplexColorLarge * 2)");
					}
					else
					{
						printerinfo.SimplexMono.value = printerinfo.SimplexMonoNormal.value + printerinfo.SimplexMonoLarge.value;
						printerinfo.SimplexMono.origin = Origin.SetCalcOrigin("SimplexMonoNormal + SimplexMonoLarge");
						printerinfo.DuplexMono.value = printerinfo.DuplexMonoNormal.value + printerinfo.DuplexMonoLarge.value;
						printerinfo.DuplexMono.origin = Origin.SetCalcOrigin("DuplexMonoNormal + DuplexMonoLarge");
						printerinfo.DuplexColor.value = printerinfo.DuplexColorNormal.value + printerinfo.DuplexColorLarge.value;
						printerinfo.DuplexColor.origin = Origin.SetCalcOrigin("DuplexColorNormal + DuplexColorLarge");
					}
				}
			}
			// Any overall total that is still zero is filled from its parts; these fallbacks run
			// for every model in Meters and Full tasks.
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
			if (printerinfo.TotalColor.value == 0)
			{
				printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
				printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
			}
			if (printerinfo.TotalMono.value == 0)
			{
				printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value + printerinfo.TotalFax.value;
				printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono+TotalFax");
			}
		}

		if (task == Task.Parts || task == Task.Full)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"Before"}]");
			}
			// Parts use vendor OIDs for WorkForceModel devices, with an empty second argument. All
			// other devices use the same description, maximum and level columns that
			// GetSupplyInformation walks.
			if (printerinfo.WorkForceModel)
			{
				api.GetPartsInformation(printerinfo, "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1", "", "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1");
			}
			else
			{
				api.GetPartsInformation(printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
			}
			// For this prefix, each remaining-life figure is 100 minus the reading, so a reading
			// of 30 gives 70. Negative readings are skipped. Any value outside 0 to 100, including
			// one left from before, is set to -1 and its origin reset.
			if (printerinfo.PrinterModel.value.ToUpper().StartsWith("AL-C9200"))
			{
				int num4 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.32.1.1.4.1.1");
				if (num4 >= 0)
				{
					printerinfo.PartFuserKit.value = 100 - num4;
					printerinfo.PartFuserKit.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.32.1.1.4.1.1"]);
				}

				if (printerinfo.PartFuserKit.value < 0 || printerinfo.PartFuserKit.value > 100)
				{
					printerinfo.PartFuserKit.value = -1;
					printerinfo.PartFuserKit.origin = Origin.ResetOrigine();
				}

				int num5 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.32.1.1.4.1.2");
				if (num5 >= 0)
				{
					printerinfo.PartTransferKit.value = 100 - num5;
					printerinfo.PartTransferKit.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.32.1.1.4.1.2"]);
				}

				if (printerinfo.PartTransferKit.value < 0 || printerinfo.PartTransferKit.value > 100)
				{
					printerinfo.PartTransferKit.value = -1;
					printerinfo.PartTransferKit.origin = Origin.ResetOrigine();
				}

				int num6 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.32.1.1.4.1.2");
				if (num6 >= 0)
				{
					printerinfo.PartMaintenance.value = 100 - num6;
					printerinfo.PartMaintenance.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.32.1.1.4.1.2"]);
				}

				if (printerinfo.PartMaintenance.value < 0 || printerinfo.PartMaintenance.value > 100)
				{
					printerinfo.PartMaintenance.value = -1;
					printerinfo.PartMaintenance.origin = Origin.ResetOrigine();
				}
			}
			// The listed prefixes take PartMaintenance straight from a vendor reading, overriding
			// any earlier value when the reading is non-negative.
			string[] modelsList5 = new[] { "EM-C800", "EM-C8101", "AM-C400 Series" };
			if (ModelMatcher.ModelStartsWith(printerinfo, modelsList5))
			{
				int num7 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5");
				if (num7 >= 0)
				{
					printerinfo.PartMaintenance.value = num7;
					printerinfo.PartMaintenance.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5"]);
				}
			}
			string[] modelsList6 = new[]
			{
				"ET-15000",
				"ET-5850",
				"L14150",
				"L5590",
				"L6490",
				"AM-C550",
				"AM-C4000",
				"AM-C5000",
				"AM-C6000"
			};
			// The listed prefixes store the same vendor reading, unchanged, as PartWastBlack.
			if (ModelMatcher.ModelStartsWith(printerinfo, modelsList6))
			{
				int num8 = api.GetOidNumber("1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5");
				if (num8 >= 0)
				{
					printerinfo.PartWastBlack.value = num8;
					printerinfo.PartWastBlack.origin = Origin.SetSnmpOrigin(["1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5"]);
				}
			}
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO,
					$"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"After"}]");
			}
		}

		if (task == Task.Meters || task == Task.Full)
		{
			string[] modelsList7 = new[]
			{
				"AcuLaser C3900",
				"AL-M300",
				"AL-M310",
				"AL-MX200",
				"EPL-N2550",
				"LP-M230FDN",
				"WF-2650",
				"WF-3620",
				"WF-3640",
				"WF-4630",
				"WF-4640",
				"WF-5110",
				"WF-5190",
				"WF-5620",
				"WF-5690",
				"WF-6090",
				"WF-6590",
				"WF-7015",
				"WF-7610",
				"WF-7620",
				"WF-8010",
				"WF-8090",
				"WF-8510",
				"WF-8590",
				"WF-C175",
				"WF-C205",
				"WF-C206",
				"WF-C207",
				"WF-C210",
				"WF-C579",
				"WF-C869R",
				"WF-M519",
				"WF-M569",
				"WF-M579",
				"WF-M5899",
				"WF-R5190",
				"WF-R5690",
				"WF-R8590",
				"L6190",
				"L5290"
			};
			// applyCalcArray is only ever set to true here, for the listed prefixes; this method
			// never clears it, so a true value already present survives for other models.
			if (ModelMatcher.ModelStartsWith(printerinfo, modelsList7))
			{
				printerinfo.applyCalcArray = true;
			}
		}

		if (task == Task.Supply || task == Task.Full)
		{
			// XmlSupplies is filled from jsonSupplyRoot only when the root reports supplies. The
			// root lives as long as this instance, so the string can include entries added by
			// earlier GetSupply calls.
			if (jsonSupplyRoot.has_supplies)
			{
				printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
				if (withFullTrace)
				{
					if (!string.IsNullOrEmpty(printerinfo.XmlSupplies))
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
					}
				}
			}
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
		}
	}

	/// <summary>
	/// Shared by GetSupply, GetSupplyLevelEpson and the end of Parse. It is created once per
	/// instance and never replaced by these methods; the colour level setters and MapToJsonSupply
	/// write into it.
	/// </summary>
	private Json.JsonSupplyRoot jsonSupplyRoot = new Json.JsonSupplyRoot();

	/// <summary>
	/// Each set bit of the low byte becomes a word, lowest bit first, joined by hyphens. For
	/// example, 0x44 (bits 0x40 and 0x04) gives jammed-noPaper, 0 gives an empty string, and bits
	/// above the lowest eight are ignored.
	/// </summary>
	private string ConvertAlertByteToString(int alertByte)
	{
		string text = string.Empty;
		try
		{
			if ((alertByte & 0x01) == 0x01)
			{
				// The hyphen is added only when text already holds a word, so the result never has
				// a leading or trailing separator.
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "serviceRequested";
			}
			if ((alertByte & 0x02) == 0x02)
			{
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "offline";
			}
			if ((alertByte & 0x04) == 0x04)
			{
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "jammed";
			}
			if ((alertByte & 0x08) == 0x08)
			{
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "doorOpen";
			}
			if ((alertByte & 0x10) == 0x10)
			{
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "replaceInkCartridge";
			}
			if ((alertByte & 0x20) == 0x20)
			{
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "inkCartridgeNearlyEnd";
			}
			if ((alertByte & 0x40) == 0x40)
			{
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "noPaper";
			}
			if ((alertByte & 0x80) == 0x80)
			{
				if (text.Length > 0)
				{
					text += "-";
				}
				text += "lowPaper";
			}
		}
		catch
		{
			text = string.Empty;
		}
		return text;
	}

	/// <summary>
	/// Fills the four colour levels, then adds keyword-matched supply entries to jsonSupplyRoot.
	/// Most models read four description OIDs and map each slot whose description names a colour to
	/// that slot's maximum and level OIDs, which go to GetSupplyLevelEpson. One model family walks
	/// the description table through GetSupplyInformation instead. In the main path, cyan, magenta
	/// and yellow are read only when ColorSupport is Yes.
	/// </summary>
	public void GetSupply(IApi api, AuditInfo printerinfo)
	{
		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"Start"}]");
		}

		snmpStatus = SnmpStatus.None;
		bool flag = false;

		// Starts true only for WorkForceModel devices. GetSupplyLevelEpson clears it through ref
		// whenever a level read returns something other than -2. If it survives every call, an
		// alert text is appended to printerinfo.Alert.
		bool hasWFSupplyAlert = false;
		if (printerinfo.WorkForceModel)
		{
			hasWFSupplyAlert = true;
		}

		// flag2 marks prefixes whose colour OIDs are later taken from
		// DefineColorOidsWithSupplyDescription, overriding the slot mapping.
		bool flag2 = false;
		if (ModelMatcher.ModelStartsWith(printerinfo, "SC-T3100", "SC-T5405", "SC-S40600"))
		{
			flag2 = true;
		}

		// text to text4 are the fallback description OIDs for slots 1 to 4, and text5 to text8 the
		// description OIDs actually read. oid to oid4 receive the maximum OIDs and oid5 to oid8
		// the level OIDs for black, cyan, magenta and yellow, in that order.
		string text = "1.3.6.1.2.1.43.11.1.1.6.1.1";
		string text2 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
		string text3 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
		string text4 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
		string text5 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
		string text6 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
		string text7 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
		string text8 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
		string oid = "";
		string oid2 = "";
		string oid3 = "";
		string oid4 = "";
		string oid5 = "";
		string oid6 = "";
		string oid7 = "";
		string oid8 = "";
		// For these model numbers within this family, GetSupplyInformation walks the description
		// table and the whole slot mapping below is skipped.
		if (printerinfo.PrinterModel.value.ToUpper().StartsWith("STYLUS") &&
			(printerinfo.PrinterModel.value.ToUpper().Contains("3800") ||
				printerinfo.PrinterModel.value.ToUpper().Contains("4900") ||
				printerinfo.PrinterModel.value.ToUpper().Contains("9700") ||
				printerinfo.PrinterModel.value.ToUpper().Contains("9800") ||
				printerinfo.PrinterModel.value.ToUpper().Contains("9880") ||
				printerinfo.PrinterModel.value.ToUpper().Contains("9890") ||
				printerinfo.PrinterModel.value.ToUpper().Contains("9900") ||
				printerinfo.PrinterModel.value.ToUpper().Contains("11880")))
		{
			GetSupplyInformation(api, printerinfo, "1.3.6.1.2.1.43.11.1.1.6.1", "1.3.6.1.2.1.43.11.1.1.8.1", "1.3.6.1.2.1.43.11.1.1.9.1");
		}
		else
		{
			if (printerinfo.WorkForceModel)
			{
				// These five prefixes use vendor description entries 1, 3, 4 and 5, skipping entry
				// 2; the level OIDs chosen below skip it in the same way.
				if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
					printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
					printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
					printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
					printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
				{
					text5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.1";
					text6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.3";
					text7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.4";
					text8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.5";
				}
				else
				{
					// Other WorkForceModel devices use entries 1 to 4. If any of those reports a
					// non-genuine supply, the standard description OIDs are used for all four
					// slots instead.
					var flag3 = false;

					text5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.1";
					text6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.2";
					text7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.3";
					text8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.5.1.4";
					string oid9 = "";
					oid9 = api.GetOid(text5);
					if (oid9.ToUpper().Contains("Non-genuine".ToUpper()))
					{
						flag3 = true;
					}
					oid9 = api.GetOid(text6);
					if (oid9.ToUpper().Contains("Non-genuine".ToUpper()))
					{
						flag3 = true;
					}
					oid9 = api.GetOid(text7);
					if (oid9.ToUpper().Contains("Non-genuine".ToUpper()))
					{
						flag3 = true;
					}
					oid9 = api.GetOid(text8);
					if (oid9.ToUpper().Contains("Non-genuine".ToUpper()))
					{
						flag3 = true;
					}
					if (flag3)
					{
						text5 = "1.3.6.1.2.1.43.11.1.1.6.1.1";
						text6 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
						text7 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
						text8 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
					}
				}
			}

			string text9 = api.GetOid(text5);
			string text10 = api.GetOid(text6);
			string text11 = api.GetOid(text7);
			string text12 = api.GetOid(text8);
			// When slot 1 reads as an exactly empty string, it is re-read from the fallback OID
			// and flag is set. Only then do slots 2 to 4 also fall back when empty; if slot 1 had
			// a value, empty later slots stay empty.
			if (text9 == "")
			{
				text9 = api.GetOid(text);
				flag = true;
			}
			if (text10 == "" && flag)
			{
				text10 = api.GetOid(text2);
			}
			if (text11 == "" && flag)
			{
				text11 = api.GetOid(text3);
			}
			if (text12 == "" && flag)
			{
				text12 = api.GetOid(text4);
			}
			// Each slot description is tested against all four colours, slot 1 first, and a later
			// slot matching the same colour overwrites the earlier choice. WorkForceModel devices
			// get an empty maximum OID and a vendor level OID, since GetSupplyLevelEpson reads
			// that level as a direct percentage. Other devices get the maximum and level OIDs for
			// the same slot.
			if (SupplyPart.BlackCheck(text9))
			{
				if (printerinfo.WorkForceModel)
				{
					oid = "";
					oid5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1";
				}
				else
				{
					oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					oid5 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				}
			}
			if (SupplyPart.CyanCheck(text9))
			{
				if (printerinfo.WorkForceModel)
				{
					oid2 = "";
					oid6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1";
				}
				else
				{
					oid2 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					oid6 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				}
			}
			if (SupplyPart.MagentaCheck(text9))
			{
				if (printerinfo.WorkForceModel)
				{
					oid3 = "";
					oid7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1";
				}
				else
				{
					oid3 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					oid7 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				}
			}
			if (SupplyPart.YellowCheck(text9))
			{
				if (printerinfo.WorkForceModel)
				{
					oid4 = "";
					oid8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.1";
				}
				else
				{
					oid4 = "1.3.6.1.2.1.43.11.1.1.8.1.1";
					oid8 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				}
			}
			// For the five prefixes that skip entry 2, slot 2 maps to vendor level entry 3;
			// otherwise it maps to entry 2. Slots 3 and 4 below shift the same way.
			if (SupplyPart.BlackCheck(text10))
			{
				if (printerinfo.WorkForceModel)
				{
					oid = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
					else
					{
						oid5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2";
					}
				}
				else
				{
					oid = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					oid5 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				}
			}
			if (SupplyPart.CyanCheck(text10))
			{
				if (printerinfo.WorkForceModel)
				{
					oid2 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
					else
					{
						oid6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2";
					}
				}
				else
				{
					oid2 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					oid6 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				}
			}
			if (SupplyPart.MagentaCheck(text10))
			{
				if (printerinfo.WorkForceModel)
				{
					oid3 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
					else
					{
						oid7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2";
					}
				}
				else
				{
					oid3 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					oid7 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				}
			}
			if (SupplyPart.YellowCheck(text10))
			{
				if (printerinfo.WorkForceModel)
				{
					oid4 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
					else
					{
						oid8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.2";
					}
				}
				else
				{
					oid4 = "1.3.6.1.2.1.43.11.1.1.8.1.2";
					oid8 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				}
			}
			if (SupplyPart.BlackCheck(text11))
			{
				if (printerinfo.WorkForceModel)
				{
					oid = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
					else
					{
						oid5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
				}
				else
				{
					oid = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					oid5 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				}
			}
			if (SupplyPart.CyanCheck(text11))
			{
				if (printerinfo.WorkForceModel)
				{
					oid2 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
					else
					{
						oid6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
				}
				else
				{
					oid2 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					oid6 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				}
			}
			if (SupplyPart.MagentaCheck(text11))
			{
				if (printerinfo.WorkForceModel)
				{
					oid3 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
					else
					{
						oid7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
				}
				else
				{
					oid3 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					oid7 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				}
			}
			if (SupplyPart.YellowCheck(text11))
			{
				if (printerinfo.WorkForceModel)
				{
					oid4 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
					else
					{
						oid8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.3";
					}
				}
				else
				{
					oid4 = "1.3.6.1.2.1.43.11.1.1.8.1.3";
					oid8 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				}
			}
			if (SupplyPart.BlackCheck(text12))
			{
				if (printerinfo.WorkForceModel)
				{
					oid = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5";
					}
					else
					{
						oid5 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
				}
				else
				{
					oid = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					oid5 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				}
			}
			if (SupplyPart.CyanCheck(text12))
			{
				if (printerinfo.WorkForceModel)
				{
					oid2 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5";
					}
					else
					{
						oid6 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
				}
				else
				{
					oid2 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					oid6 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				}
			}
			if (SupplyPart.MagentaCheck(text12))
			{
				if (printerinfo.WorkForceModel)
				{
					oid3 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5";
					}
					else
					{
						oid7 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
				}
				else
				{
					oid3 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					oid7 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				}
			}
			if (SupplyPart.YellowCheck(text12))
			{
				if (printerinfo.WorkForceModel)
				{
					oid4 = "";
					if (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C175".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C205".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C206".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C207".ToUpper()) ||
						printerinfo.PrinterModel.value.ToUpper().StartsWith("WF-C210".ToUpper()))
					{
						oid8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.5";
					}
					else
					{
						oid8 = "1.3.6.1.4.1.1248.1.2.2.28.1.1.2.1.4";
					}
				}
				else
				{
					oid4 = "1.3.6.1.2.1.43.11.1.1.8.1.4";
					oid8 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				}
			}
			// For flag2 prefixes, all eight OIDs are replaced, and colours not found in entries 1
			// to 4 get empty strings.
			if (flag2)
			{
				DefineColorOidsWithSupplyDescription(api, out oid, out oid5, out oid2, out oid6,
					out oid3, out oid7,
					out oid4, out oid8);
			}

			// If no black OIDs were found but the slot 1 description mentions toner, slot 1 is
			// assumed to be black.
			if (oid == "" && oid5 == "" && text9.ToUpper().Contains("TONER"))
			{
				oid = "1.3.6.1.2.1.43.11.1.1.8.1.1";
				oid5 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
			}

			// The origin is recorded as level OID / maximum OID, and only when the level is
			// non-negative.
			printerinfo.Black.value = GetSupplyLevelEpson(api, oid, oid5, printerinfo.PrinterModel.value, printerinfo.WorkForceModel, ref hasWFSupplyAlert, printerinfo.defaultValue, "black");
			if (printerinfo.Black.value >= 0)
			{
				printerinfo.Black.origin = Origin.SetSnmpOrigin([oid5 + "/" + oid]);
			}

			// Cyan, magenta and yellow are read only when ColorSupport is exactly Yes; otherwise
			// they keep their prior values.
			if (string.Compare(printerinfo.ColorSupport.value, "Yes") == 0)
			{
				printerinfo.Cyan.value = GetSupplyLevelEpson(api, oid2, oid6, printerinfo.PrinterModel.value, printerinfo.WorkForceModel, ref hasWFSupplyAlert, printerinfo.defaultValue, "cyan");
				if (printerinfo.Cyan.value >= 0)
				{
					printerinfo.Cyan.origin = Origin.SetSnmpOrigin([oid6 + "/" + oid2]);
				}

				printerinfo.Magenta.value = GetSupplyLevelEpson(api, oid3, oid7, printerinfo.PrinterModel.value, printerinfo.WorkForceModel, ref hasWFSupplyAlert, printerinfo.defaultValue, "magenta");
				if (printerinfo.Magenta.value >= 0)
				{
					printerinfo.Magenta.origin = Origin.SetSnmpOrigin([oid7 + "/" + oid3]);
				}

				printerinfo.Yellow.value = GetSupplyLevelEpson(api, oid4, oid8, printerinfo.PrinterModel.value, printerinfo.WorkForceModel, ref hasWFSupplyAlert, printerinfo.defaultValue, "yellow");
				if (printerinfo.Yellow.value >= 0)
				{
					printerinfo.Yellow.origin = Origin.SetSnmpOrigin([oid8 + "/" + oid4]);
				}
			}
		}
		// Appends the not-installed text, with a hyphen if Alert already has content. In Full
		// tasks this runs after the alert section, so it adds to what that section wrote.
		if (hasWFSupplyAlert)
		{
			if (printerinfo.Alert.value.Length > 0)
			{
				printerinfo.Alert.value += "-";
			}
			printerinfo.Alert.value += "One of supplies is not installed";
		}

		// Supply entries are gathered twice by keyword matching, and both results are mapped into
		// jsonSupplyRoot. The first pass reads the vendor description column with a one-item
		// keyword list and a regular expression that captures the text after INK SUPPLY UNIT. The
		// second pass reads the standard description column with no extra filters. Both use the
		// same maximum and level columns.
		var supplyMapper = new Services.SuppliesMapper();
		var supStatesParser = new Services.SuppliesParser(TTrace, api);

		var cartridges = supStatesParser.GetSuppliesByKeywordMatching(
			printerinfo, "1.3.6.1.4.1.1248.1.2.2.28.1.1.5", "1.3.6.1.2.1.43.11.1.1.8",
			"1.3.6.1.2.1.43.11.1.1.9", null, null, null, null,
			[
				"INITIAL"
			], null, null,
			[@".*INK SUPPLY UNIT (.*)$"]);
		supplyMapper.MapToJsonSupply(cartridges, jsonSupplyRoot);

		cartridges = supStatesParser.GetSuppliesByKeywordMatching(
			printerinfo, "1.3.6.1.2.1.43.11.1.1.6", "1.3.6.1.2.1.43.11.1.1.8",
			"1.3.6.1.2.1.43.11.1.1.9", null, null, null, null, null, null, null, null);
		supplyMapper.MapToJsonSupply(cartridges, jsonSupplyRoot);

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"End"}]");
		}
	}

	/// <summary>
	/// Returns a level percentage or defaultValue. WorkForceModel devices report the level directly
	/// at curOid; for others the result is 100 * current / maximum using integer division, e.g. 150
	/// of 200 gives 75. A read equal to defaultValue is retried once, and NotResponding returns
	/// early. When the maximum exceeds 100, capacity, current and percentage are also stored in
	/// jsonSupplyRoot under the colour named by tonerType.
	/// </summary>
	private int GetSupplyLevelEpson(IApi api, string maxOid, string curOid, string model, bool WorkForceModel, ref bool hasWFSupplyAlert, int defaultValue, string tonerType)
	{
		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelEpson"}] - [{"Start"}]");
		}

		snmpStatus = SnmpStatus.None;
		int num = defaultValue;
		int num2 = 0;
		int num3 = 0;
		snmpStatus = SnmpStatus.None;
		if (WorkForceModel)
		{
			// If the device is not responding, the raw reading is returned without touching
			// hasWFSupplyAlert. Any other reading except -2 clears that flag, and negative
			// readings are then replaced by defaultValue, so -2 ends up as defaultValue too.
			num = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
			if (num == defaultValue)
			{
				num = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
			}
			if (snmpStatus == SnmpStatus.NotResponding)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelEpson"}] - [{"End 1"}]");
				}
				return num;
			}
			if (num != -2)
			{
				hasWFSupplyAlert = false;
			}
			if (num < 0)
			{
				num = defaultValue;
			}
		}
		else
		{
			// The maximum is read first; the level OID is read only when the maximum is positive,
			// and a non-positive maximum yields defaultValue.
			num2 = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
			if (num2 == defaultValue)
			{
				num2 = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
			}
			// On this path num still equals defaultValue, so a device that stops responding while
			// the maximum or level is read yields the default.
			if (snmpStatus == SnmpStatus.NotResponding)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelEpson"}] - [{"End 2"}]");
				}
				return num;
			}
			if (num2 > 0)
			{
				num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
				if (num3 == defaultValue)
				{
					num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
				}
				if (snmpStatus == SnmpStatus.NotResponding)
				{
					return num;
				}
				// A negative percentage or level falls back to defaultValue. When the maximum
				// exceeds 100, the raw values are stored as strings: maximum 1500 and level 600
				// are recorded with percentage 40.
				num = 100 * num3 / num2;
				if (num < 0 || num3 < 0)
				{
					num = defaultValue;
				} 
				else if (num2 > 100)
				{
					if (tonerType == "black")
					{
						jsonSupplyRoot.SetBlackTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
					}
					if (tonerType == "cyan")
					{
						jsonSupplyRoot.SetCyanTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
					}
					if (tonerType == "magenta")
					{
						jsonSupplyRoot.SetMagentaTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
					}
					if (tonerType == "yellow")
					{
						jsonSupplyRoot.SetYellowTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
					}
				}
				// A result of exactly 100 is read again from scratch, and the second result
				// replaces the first. If the second maximum is not positive, the level becomes
				// defaultValue; NotResponding is not checked on this second pass.
				if (num == 100)
				{
					num2 = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
					if (num2 == defaultValue)
					{
						num2 = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
					}
					if (num2 > 0)
					{
						num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
						if (num3 == defaultValue)
						{
							num3 = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
						}
						num = 100 * num3 / num2;
						if (num < 0 || num3 < 0)
						{
							num = defaultValue;
						}
						else if (num2 > 100)
						{
							if (tonerType == "black")
							{
								jsonSupplyRoot.SetBlackTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
							}
							if (tonerType == "cyan")
							{
								jsonSupplyRoot.SetCyanTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
							}
							if (tonerType == "magenta")
							{
								jsonSupplyRoot.SetMagentaTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
							}
							if (tonerType == "yellow")
							{
								jsonSupplyRoot.SetYellowTonelLevel(num2.ToString(), num3.ToString(), num.ToString());
							}
						}
					}
					else
					{
						num = defaultValue;
					}
				}
			}
			else
			{
				num = defaultValue;
			}
		}
		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelEpson"}] - [{"End"}]");
		}
		return num;
	}

	/// <summary>
	/// Walks the column under originalOID with GetNext requests. For rows whose value contains
	/// Cartridge, it records the maximum and level OIDs of the first matching row per colour by
	/// swapping the column prefix: a row at originalOID + .3 maps to maxOID + .3 and valueOID + .3.
	/// All four levels are then read through the non-WorkForceModel path of GetSupplyLevelEpson,
	/// whether or not the walk succeeded.
	/// </summary>
	private void GetSupplyInformation(IApi api, AuditInfo printerinfo, string originalOID, string maxOID, string valueOID)
	{
		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyInformation"}] - [{"Start"}]");
		}
		bool flag = true;
		// text, text2, text3 and text4 hold level OIDs for black, yellow, magenta and cyan; text5,
		// text6, text7 and text8 hold maximum OIDs for black, cyan, magenta and yellow. Colours
		// never matched stay empty.
		string text = "";
		string text2 = "";
		string text3 = "";
		string text4 = "";
		string text5 = "";
		string text6 = "";
		string text7 = "";
		string text8 = "";
		try
		{
			CSnmp.IpAddress ipAddress = new CSnmp.IpAddress(printerinfo.Ip);
			// Builds a direct UDP target from the printer IP and the API's port, timeout and retry
			// settings, because the walk sends raw GetNext PDUs through api.Request.
			CSnmp.UdpTarget udpTarget = new CSnmp.UdpTarget((System.Net.IPAddress)ipAddress, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
			CSnmp.Oid oid = new CSnmp.Oid(originalOID);
			CSnmp.Oid oid2 = (CSnmp.Oid)oid.Clone();
			CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
			// The loop ends when oid2 becomes null: no reply, an error status, a reply with other
			// than one binding, a no-such or end-of-view value, or a returned OID outside the
			// starting column.
			while (oid2 != null)
			{
				// The same PDU object is reused for each step; when it already carries a nonzero
				// request id, the id is incremented before the resend.
				if (pdu.RequestId != 0)
				{
					pdu.RequestId += 1;
				}
				pdu.VbList.Clear();
				pdu.VbList.Add(oid2);
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO,
						$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyInformation"}] - [{oid2.ToString()}]");
				}

				CSnmp.SnmpPacket snmpPacket = api.Request(udpTarget, pdu);
				if (snmpPacket == null)
				{
					oid2 = null;
					break;
				}
				if (snmpPacket.Pdu.ErrorStatus != 0)
				{
					oid2 = null;
					break;
				}
				if (snmpPacket.Pdu.VbList.Count != 1)
				{
					oid2 = null;
					break;
				}
				if (snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
				{
					oid2 = null;
					break;
				}
				foreach (CSnmp.Vb vb in snmpPacket.Pdu.VbList)
				{
					if (oid.IsRootOf(vb.Oid))
					{
						// Only rows whose text contains Cartridge, compared upper-cased, are
						// considered. A row can pass several colour checks, and the Length tests
						// keep the first matching row per colour.
						if (vb.Value.ToString().ToUpper().Contains("Cartridge".ToUpper()))
						{
							if (SupplyPart.BlackCheck(vb.Value.ToString()) && text5.Length == 0)
							{
								text5 = vb.Oid.ToString().Replace(originalOID, maxOID);
								text = vb.Oid.ToString().Replace(originalOID, valueOID);
							}
							if (SupplyPart.MagentaCheck(vb.Value.ToString()) && text7.Length == 0)
							{
								text7 = vb.Oid.ToString().Replace(originalOID, maxOID);
								text3 = vb.Oid.ToString().Replace(originalOID, valueOID);
							}
							if (SupplyPart.YellowCheck(vb.Value.ToString()) && text8.Length == 0)
							{
								text8 = vb.Oid.ToString().Replace(originalOID, maxOID);
								text2 = vb.Oid.ToString().Replace(originalOID, valueOID);
							}
							if (SupplyPart.CyanCheck(vb.Value.ToString()) && text6.Length == 0)
							{
								text6 = vb.Oid.ToString().Replace(originalOID, maxOID);
								text4 = vb.Oid.ToString().Replace(originalOID, valueOID);
							}
						}
						// Every row inside the column advances the walk, whether or not it matched
						// a colour.
						oid2 = vb.Oid;
					}
					else
					{
						oid2 = null;
					}
				}
			}
			udpTarget.Close();
		}
		catch (Exception ex)
		{
			// Any exception ends the walk and is logged only with full trace; the level reads
			// below still run with whatever OIDs were found.
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.ERROR,
					$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyInformation"}] - [{ex.Message}]");
			}
		}
		printerinfo.Black.value = GetSupplyLevelEpson(api, text5, text, printerinfo.PrinterModel.value, false, ref flag, printerinfo.defaultValue, "black");
		if (printerinfo.Black.value >= 0)
		{
			printerinfo.Black.origin = Origin.SetSnmpOrigin([text + "/" + text5]);
		}

		printerinfo.Cyan.value = GetSupplyLevelEpson(api, text6, text4, printerinfo.PrinterModel.value, false, ref flag, printerinfo.defaultValue, "cyan");
		if (printerinfo.Cyan.value >= 0)
		{
			printerinfo.Cyan.origin = Origin.SetSnmpOrigin([text4 + "/" + text6]);
		}

		printerinfo.Magenta.value = GetSupplyLevelEpson(api, text7, text3, printerinfo.PrinterModel.value, false, ref flag, printerinfo.defaultValue, "magenta");
		if (printerinfo.Magenta.value >= 0)
		{
			printerinfo.Magenta.origin = Origin.SetSnmpOrigin([text3 + "/" + text7]);
		}

		printerinfo.Yellow.value = GetSupplyLevelEpson(api, text8, text2, printerinfo.PrinterModel.value, false, ref flag, printerinfo.defaultValue, "yellow");
		if (printerinfo.Yellow.value >= 0)
		{
			printerinfo.Yellow.origin = Origin.SetSnmpOrigin([text2 + "/" + text8]);
		}

		if (withFullTrace)
		{
			TTrace.Log(TTraceLevel.INFO,
				$"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyInformation"}] - [{"End"}]");
		}
	}

	/// <summary>
	/// Checks the prefix lists in a fixed order, calls DefinePrinter for the first list that
	/// matches, then returns, so a model matching two lists gets the earlier list's values. Models
	/// in no list are left untouched, and Parse then fills the remaining fields by SNMP. The three
	/// string arguments are passed straight through to DefinePrinter.
	/// </summary>
	private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
	{
		string[] modelsList = new[] { "WF-M569", "WF-M579", "WF-M5899", "WP-M4595", "AL-MX200", "LP-M230FDN" };
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList))
		{
			api.DefinePrinter(printerinfo, "Mfp", "No", "No");
			return;
		}
		string[] modelsList2 = new[]
		{
				"AM-C400 Series",
				"WF-4630",
				"WF-4640",
				"WF-2650",
				"WF-3620",
				"WF-3640",
				"WF-5620",
				"WF-5690",
				"WF-6590",
				"WF-8510",
				"WF-C579",
				"WF-R5690",
				"WP-4525",
				"L6190",
				"L5590",
				"L6490",
				"EM-C800",
				"AM-C550",
				"ET-5850"
			};
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList2))
		{
			api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
			return;
		}
		string[] modelsList3 = new[] { "AL-M300", "AL-M310", "WF-M519" };
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList3))
		{
			api.DefinePrinter(printerinfo, "Prn", "No", "No");
			return;
		}
		string[] modelsList4 = new[] { "AcuLaser C3900", "WF-5110", "WF-5190", "WF-6090", "WF-8010", "WF-R5190" };
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList4))
		{
			api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
			return;
		}
		string[] modelsList5 = new[]
		{
				"EM-C8101",
				"ET-15000",
				"L14150",
				"WF-7610",
				"WF-7620",
				"WF-8090",
				"WF-8590",
				"WF-C175",
				"WF-C205",
				"WF-C206",
				"WF-C207",
				"WF-C210",
				"WF-C869R",
				"WF-R8590",
				"AM-C4000",
				"AM-C5000",
				"AM-C6000"
			};
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList5))
		{
			api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
			return;
		}
		string[] modelsList6 = new[] { "EPL-N2550" };
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList6))
		{
			api.DefinePrinter(printerinfo, "Prn", "Yes", "No");
			return;
		}
		string[] modelsList7 = new[] { "AL-C9100", "AL-C9200", "WF-7015" };
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList7))
		{
			api.DefinePrinter(printerinfo, "Prn", "Yes", "Yes");
			return;
		}
		string[] modelsList8 = new[]
		{
				"SC-T2100",
				"SC-T3100",
				"SC-T3200",
				"SC-T5200",
				"SC-T7200",
				"SC-T3405",
				"SC-T5100",
				"SC-T5405",
				"SC-T5400M",
				"SC-P6000",
				"SC-P7000",
				"SC-P7500",
				"SC-P8000",
				"SC-P9000",
				"SC-P9500",
				"SC-P20000",
				"SC-S40600"
			};
		// Only this last list passes an empty string as the second value; every other list passes
		// Yes or No.
		if (ModelMatcher.ModelStartsWith(printerinfo, modelsList8))
		{
			api.DefinePrinter(printerinfo, "Plt", "", "Yes");
			return;
		}
	}

	/// <summary>
	/// Reads description entries 1 to 4 of the standard supply column. For each colour whose check
	/// matches, it points that colour's capacity and level OIDs at the same entry index; a later
	/// entry overrides an earlier one, and unmatched colours come back as empty strings. For
	/// example, a cyan description at entry 2 sets the cyan pair to the .8.1.2 and .9.1.2 OIDs.
	/// </summary>
	private void DefineColorOidsWithSupplyDescription(IApi api, out string blackCapacityOid, out string blackLevelOid, out string cyanCapacityOid, out string cyanLevelOid, out string magentaCapacityOid, out string magentaLevelOid, out string yellowCapacityOid, out string yellowLevelOid)
	{
		string[] array = new[] { "1", "2", "3", "4" };
		string text = "1.3.6.1.2.1.43.11.1.1.6.1.";
		string oid = "";
		blackCapacityOid = "";
		blackLevelOid = "";
		cyanCapacityOid = "";
		cyanLevelOid = "";
		magentaCapacityOid = "";
		magentaLevelOid = "";
		yellowCapacityOid = "";
		yellowLevelOid = "";
		string[] array2 = array;
		foreach (string str in array2)
		{
			oid = api.GetOid(text + str);
			if (SupplyPart.BlackCheck(oid))
			{
				blackCapacityOid = "1.3.6.1.2.1.43.11.1.1.8.1." + str;
				blackLevelOid = "1.3.6.1.2.1.43.11.1.1.9.1." + str;
			}
			if (SupplyPart.CyanCheck(oid))
			{
				cyanCapacityOid = "1.3.6.1.2.1.43.11.1.1.8.1." + str;
				cyanLevelOid = "1.3.6.1.2.1.43.11.1.1.9.1." + str;
			}
			if (SupplyPart.MagentaCheck(oid))
			{
				magentaCapacityOid = "1.3.6.1.2.1.43.11.1.1.8.1." + str;
				magentaLevelOid = "1.3.6.1.2.1.43.11.1.1.9.1." + str;
			}
			if (SupplyPart.YellowCheck(oid))
			{
				yellowCapacityOid = "1.3.6.1.2.1.43.11.1.1.8.1." + str;
				yellowLevelOid = "1.3.6.1.2.1.43.11.1.1.9.1." + str;
			}
		}
	}

	/// <summary>
	/// Chooses a setting OID by prefix group, and models in neither group return false without
	/// writing anything. Otherwise the raw reading goes into EpsonLargeCountMethod. A JSON object
	/// with schema_type, schema_version and a device_settings object holding calculation_method
	/// from CalculationMethodType is stored in PrinterSettings. The method returns true only when
	/// the reading is exactly 1, so any other value, including a failed read, means large sheets
	/// are counted once.
	/// </summary>
	private bool SetDoubleLargeCountMethod(IApi api, AuditInfo printerinfo)
	{
		string oid = "";
		if (ModelMatcher.ModelStartsWith(printerinfo, "AM-C4000", "AM-C5000", "AM-C6000", "EM-C7100", "EP-C7000"))
		{
			oid = "1.3.6.1.4.1.1248.1.2.2.5.1.1.119.1.1";
		}
		if (ModelMatcher.ModelStartsWith(printerinfo, "WF-C21000", "WF-C20750", "WF-C20600", "WF-M21000", "WF-C879R", "WF-C878R"))
		{
			oid = "1.3.6.1.4.1.1248.1.2.2.5.1.1.56.1.1";
		}
		if (string.IsNullOrEmpty(oid))
		{
			return false;
		}
		printerinfo.EpsonLargeCountMethod.value = api.GetOidNumber(oid);
		printerinfo.EpsonLargeCountMethod.origin = Origin.SetSnmpOrigin([oid]);
		// The JSON is assembled by string concatenation around JsonHelper.JsonFormat pairs, so any
		// change to its shape means editing the braces here by hand.
		string text = "";
		text += "{";
		text += JsonHelper.JsonFormat("schema_type", "epson", true);
		text += JsonHelper.JsonFormat("schema_version", "1.0", true);
		text += "\"device_settings\":{";
		text += JsonHelper.JsonFormat("calculation_method", CalculationMethodType.GetEpsonCalculationMethod(printerinfo.EpsonLargeCountMethod.value));
		text += "}";
		text += "}";
		printerinfo.PrinterSettings = text;
		return printerinfo.EpsonLargeCountMethod.value == 1;
	}
}
