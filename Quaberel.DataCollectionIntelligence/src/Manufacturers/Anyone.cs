/*
 * Collects a printer's identity, status, counters and supply levels over SNMP through IApi and
 * writes the results into an AuditInfo record, using standard MIB-II, HOST-RESOURCES-MIB and
 * Printer-MIB OIDs. Parse is the entry point: it stamps the vendor, stops at once for Discovery,
 * reads the identity fields, and then uses the Task value to choose which groups to read: color,
 * alerts, supplies, meters, device type and parts. Parse then fills in missing totals and color
 * support from what it has read. GetSupply finds the black, cyan, magenta and yellow rows and
 * calls GetSupplyLevelDefault, which turns each max/current pair into a percentage and also
 * records raw levels in jsonSupplyRoot. Parse turns jsonSupplyRoot into XmlSupplies at the end, so
 * GetSupply must run before that step; both are gated on Supply or Full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.PrintMib;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Exceptions;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
	/// <summary>
	/// An instance holds the trace settings plus snmpStatus and jsonSupplyRoot, so several Parse
	/// calls on the same instance share one jsonSupplyRoot object.
	/// </summary>
	public class Anyone
	{
		/// <summary>
		/// Used only as the bracketed prefix of trace messages; -1 until a caller sets it.
		/// </summary>
		public int ipIndex = -1;
		/// <summary>
		/// Every trace call dereferences this, so it must be set whenever withFullTrace is true;
		/// GetSupply also passes it to SuppliesParser whether or not tracing is on.
		/// </summary>
		public AppTrace TTrace;
		/// <summary>
		/// Gates every TTrace.Log call in the class; it has no effect on what is read or stored.
		/// </summary>
		public bool withFullTrace = false;

		/// <summary>
		/// Fixed label placed in every trace line to tell this reader's output apart from others.
		/// </summary>
		private string logManufacturer = "Default";
		/// <summary>
		/// Out target for GetOidNumber. It is reset to None before each group, and only
		/// GetSupplyLevelDefault acts on it, returning early on NotResponding.
		/// </summary>
		private SnmpStatus snmpStatus = SnmpStatus.None;
		/// <summary>
		/// Accumulates supply entries from GetSupplyLevelDefault and SuppliesMapper; Parse
		/// serializes it into XmlSupplies only when has_supplies is set.
		/// </summary>
		private JsonSupplyRoot jsonSupplyRoot = new();

		/// <summary>
		/// Returns nothing and writes every result into printerinfo. Order matters: ColorSupport is
		/// settled before GetSupply and TotalPrintColor read it, and EngineCount is read before the
		/// meter totals are derived from it.
		/// </summary>
		public void Parse(IApi api, Task itask, string vendor, string obj, AuditInfo printerinfo)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse Start"}]");
			}
			Task task = itask;

			string sVendor = vendor;
			// The caller's vendor becomes the manufacturer with a static origin before any SNMP
			// read, so the empty check after the model read only fires when vendor was empty or
			// GetPrinterModel has cleared it.
			printerinfo.PrinterManufacturer.value = vendor;
			printerinfo.PrinterManufacturer.origin = Origin.SetStaticOrigin();

			printerinfo.IdentificationFunction = vendor;

			// Discovery needs only the vendor stamping above and makes no SNMP request.
			if (task == Task.Discovery)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Discovery Parse End"}]");
				}
				return;
			}

			// 1.3.6.1.2.1.25.3.2.1.3.1
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}]");
			}
			// hrDeviceDescr for device index 1 in HOST-RESOURCES-MIB.
			String prtGeneralPrinterNameOid = "1.3.6.1.2.1.25.3.2.1.3.1";
			// GetPrinterModel writes into printerinfo itself; its return value, if any, is not
			// used.
			api.GetPrinterModel(prtGeneralPrinterNameOid, "", printerinfo, sVendor);
			// With neither manufacturer nor model known, Parse stops here, and every later field
			// keeps whatever printerinfo already held.
			if ((printerinfo.PrinterManufacturer.value.Length == 0) && (printerinfo.PrinterModel.value.Length == 0))
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
				}
				return;
			}
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Model"}] - [{printerinfo.PrinterModel.value}]");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}]");
			}
			// prtGeneralSerialNumber for printer index 1 in Printer-MIB.
			String prtGeneralSerialNumberOid = "1.3.6.1.2.1.43.5.1.1.17.1";
			String prtGeneralSerialNumberSubOid = "";
			printerinfo.PrinterSerialNumber = api.GetSerialNumber(prtGeneralSerialNumberOid, prtGeneralSerialNumberSubOid, sVendor);
			// Patch for second try later
			if (printerinfo.PrinterSerialNumber.value.Length == 0)
			{
				// One repeat with identical arguments; if it is still empty, the empty serial is
				// kept and parsing goes on.
				printerinfo.PrinterSerialNumber = api.GetSerialNumber(prtGeneralSerialNumberOid, prtGeneralSerialNumberSubOid, sVendor);
			}
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Serial"}] - [{printerinfo.PrinterSerialNumber.value}]");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}]");
			}
			// Looked up from the device's IP address held in printerinfo, not from an OID.
			printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"MacAddress"}] - [{printerinfo.MacAddress.value}]");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}]");
			}
			// MIB-II sysName.0.
			String prtGeneralPrinterName = "1.3.6.1.2.1.1.5.0";
			printerinfo.PrinterName = api.GetPrinterName(prtGeneralPrinterName, "");
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"PrinterName"}] - [{printerinfo.PrinterName.value}]");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}]");
			}
			String prtInstallDateOid = "";
			// GetInstallDate stores its result in printerinfo.InstallDate instead of returning it.
			api.GetInstallDate(prtInstallDateOid, printerinfo);
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"InstallDate"}] - [{printerinfo.InstallDate.value}]");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}]");
			}
			String partOid = "";
			printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(partOid);
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Part number"}] - [{printerinfo.PrinterModelNumber.value}]");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}]");
			}
			String prtGeneralFirmwareRevOid = "";
			printerinfo.FirmwareVersion = api.GetFirmwareVersion(prtGeneralFirmwareRevOid, "", "", "");
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Firmware"}] - [{printerinfo.FirmwareVersion.value}]");
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}]");
			}
			// MIB-II sysLocation.0.
			String printerLocation = "1.3.6.1.2.1.1.6.0";
			printerinfo.PrinterLocation = api.GetPrinterLocation(printerLocation, "");
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Location"}] - [{printerinfo.PrinterLocation.value}]");
			}

			// A contact already present in printerinfo is kept, and the SNMP read is skipped.
			if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}]");
				}
				// MIB-II sysContact.0.
				String prtContact = "1.3.6.1.2.1.1.4.0";
				String prtContactSubKey = "";
				printerinfo.PrinterContact = api.GetPrinterContact(prtContact, prtContactSubKey);
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Contact"}] - [{printerinfo.PrinterContact.value}]");
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}]");
			}
			// Set unconditionally, because reaching this point means the device answered over the
			// network.
			printerinfo.NetworkSupport.value = "Yes";
			printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
			DefineDeviceParameters(api, printerinfo);
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Define printer"}] - [{printerinfo.DeviceType.value}] - [{printerinfo.LargeSupport.value}] - [{printerinfo.ColorSupport.value}]");
			}

			// A preset LaserSupport is kept and logged as static; only an empty value triggers the
			// SNMP probe.
			if (string.IsNullOrEmpty(printerinfo.LaserSupport.value))
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}]");
				}
				// prtMarkerMarkTech for marker 1; the next two OIDs lie in the Printer-MIB
				// prtMarkerSuppliesType column, rows 1 and 2.
				String marker = "1.3.6.1.2.1.43.10.2.1.2.1.1";
				String engineTime = "1.3.6.1.2.1.43.11.1.1.5.1.1";
				String printerOnCounter = "1.3.6.1.2.1.43.11.1.1.5.1.2";
				printerinfo.LaserSupport = api.GetLaserSupport(marker, engineTime, printerOnCounter, printerinfo);
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser"}] - [{printerinfo.LaserSupport.value}]");
				}
			}
			else
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Laser (static)"}] - [{printerinfo.LaserSupport.value}]");
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}]");
			}
			printerinfo.DuplexSupport = api.GetDuplexSupport();
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Duplex"}] - [{printerinfo.DuplexSupport.value}]");
			}

			// Color is read only for the tasks that use it: Supply needs it to decide whether to
			// read cyan, magenta and yellow, and Meters needs it to gate TotalPrintColor.
			if (task == Task.Meters || task == Task.Supply || task == Task.Full)
			{
				if (string.IsNullOrEmpty(printerinfo.ColorSupport.value))
				{
					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}]");
					}
					// prtMarkerProcessColorants for marker 1.
					String marker = "1.3.6.1.2.1.43.10.2.1.6.1.1";
					String printerOnCounter = "1.3.6.1.2.1.43.11.1.1.5.1.2";
					printerinfo.ColorSupport = api.GetColorSupport(marker, printerOnCounter, printerinfo);
					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color"}] - [{printerinfo.ColorSupport.value}]");
					}
				}
				else
				{
					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Color (static)"}] - [{printerinfo.ColorSupport.value}]");
					}
				}
			}

			if (task == Task.Alert || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}]");
				}
				// prtAlertDescription for printer 1 and prtConsoleDisplayBufferText for the first
				// console line.
				string prtAlertDescriptionOid = "1.3.6.1.2.1.43.18.1.1.8.1";
				string prtConsoleDisplayBufferTextOid = "1.3.6.1.2.1.43.16.5.1.2.1.1";

				printerinfo.Alert = api.GetPrinterAlert(prtAlertDescriptionOid);
				printerinfo.FrontPanel = api.GetPrinterFrontPanel(prtConsoleDisplayBufferTextOid);

				// The JSON alert list comes from a separate parser that queries api itself,
				// independent of the Alert and FrontPanel strings read just above.
				PrintMibAlertParser printMibAlertParser = new PrintMibAlertParser(api);
				string json = printMibAlertParser.BuildJsonAlertString(api);
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Json alerts"}] - [{json}]");
				}
				printerinfo.JsonAlerts = json;
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Alert/FrontPanel"}] - [{printerinfo.Alert.value}] - [{printerinfo.FrontPanel.value}]");
				}
			}

			if (task == Task.Supply || task == Task.Full)
			{
				// Cleared so that GetSupplyLevelDefault does not see a NotResponding left over
				// from an earlier read.
				snmpStatus = SnmpStatus.None;
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}]");
				}
				GetSupply(api, printerinfo);
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supply"}] - [{printerinfo.Black.value}] - [{printerinfo.Cyan.value}] - [{printerinfo.Magenta.value}] - [{printerinfo.Yellow.value}]");
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}]");
			}
			String engOid = "";
			// prtMarkerLifeCount for marker 1, used as the fallback engine counter.
			String engOidTkMeter = "1.3.6.1.2.1.43.10.2.1.4.1.1";
			snmpStatus = SnmpStatus.None;
			// EngineCount is read for every task that gets this far, not only Meters or Full.
			printerinfo.EngineCount.value = api.GetOidNumber(engOid, 0, out snmpStatus);
			printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { engOid });
			// Second attempt !?
			if (printerinfo.EngineCount.value == 0)
			{
				printerinfo.EngineCount.value = api.GetOidNumber(engOid, 0, out snmpStatus);
			}
			// A zero reading, even after the repeat, is treated as missing, and the lifecount OID
			// is tried twice. The origin then names the lifecount OID, so it always shows which
			// source produced the value.
			if (printerinfo.EngineCount.value == 0)
			{
				printerinfo.EngineCount.value = api.GetOidNumber(engOidTkMeter, 0, out snmpStatus);
				printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { engOidTkMeter });
				// Second attempt !?
				if (printerinfo.EngineCount.value == 0)
				{
					printerinfo.EngineCount.value = api.GetOidNumber(engOidTkMeter, 0, out snmpStatus);
				}
			}
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"EngineCount"}] - [{printerinfo.EngineCount.value}]");
			}

			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}]");
				}
				string totalMonoOid = "";
				printerinfo.TotalMono.value = api.GetOidNumber(totalMonoOid, 0, out snmpStatus);
				printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { totalMonoOid });
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalMono"}] - [{printerinfo.TotalMono.value}]");
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}]");
				}
				string totalColorOid = "";
				printerinfo.TotalColor.value = api.GetOidNumber(totalColorOid, 0, out snmpStatus);
				printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { totalColorOid });
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalColor"}] - [{printerinfo.TotalColor.value}]");
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintMono"}]");
				}
                string totalPrintMonoOid = "";
                string totalPrintMonoOidAlt = "";
                // The total is the sum of two reads, and the origin lists both OIDs. For example,
                // 1200 from the first and 300 from the second gives 1500.
                printerinfo.TotalPrintMono.value = api.GetOidNumber(totalPrintMonoOid);
				printerinfo.TotalPrintMono.value = printerinfo.TotalPrintMono.value + api.GetOidNumber(totalPrintMonoOidAlt);
				printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(new string[] { totalPrintMonoOid, totalPrintMonoOidAlt });
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintMono"}] - [{printerinfo.TotalPrintMono.value}]");
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintColor"}]");
				}
				string totalPrintColorOid = "";
				// Zeroed first so a non-color device reports 0. It uses ColorSupport as it stands
				// now; the later promotion to "Yes" does not come back to fill this counter.
				printerinfo.TotalPrintColor.value = 0;
				if (printerinfo.ColorSupport.value == "Yes")
				{
					printerinfo.TotalPrintColor.value = api.GetOidNumber(totalPrintColorOid);
					printerinfo.TotalPrintColor.origin = Origin.SetSnmpOrigin(new string[] { totalPrintColorOid });
				}
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalPrintColor"}] - [{printerinfo.TotalPrintColor.value}]");
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyMono"}]");
				}
				string totalCopyMonoOid = "";
                string totalCopyMonoOidAlt = "";
                printerinfo.TotalCopyMono.value = api.GetOidNumber(totalCopyMonoOid);
				printerinfo.TotalCopyMono.value = printerinfo.TotalCopyMono.value + api.GetOidNumber(totalCopyMonoOidAlt);
				printerinfo.TotalCopyMono.origin = Origin.SetSnmpOrigin(new string[] { totalCopyMonoOid, totalCopyMonoOidAlt });
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyMono"}] - [{printerinfo.TotalCopyMono.value}]");
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyColor"}]");
				}
				string totalCopyColorOid1 = "";
				string totalCopyColorOid2 = "";
				// The zero is overwritten at once by the first read; the total is then the sum of
				// both reads.
				printerinfo.TotalCopyColor.value = 0;
				printerinfo.TotalCopyColor.value = api.GetOidNumber(totalCopyColorOid1);
				printerinfo.TotalCopyColor.value = printerinfo.TotalCopyColor.value + api.GetOidNumber(totalCopyColorOid2);
				printerinfo.TotalCopyColor.origin = Origin.SetSnmpOrigin(new string[] { totalCopyColorOid1, totalCopyColorOid2 });
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyColor"}] - [{printerinfo.TotalCopyColor.value}]");
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				// When no direct color total was read, color is rebuilt from print plus copy, and
				// mono becomes EngineCount minus color. This replaces any TotalMono read above.
				// Example: print color 300, copy color 200, engine 2000 gives TotalColor 500 and
				// TotalMono 1500.
				if (printerinfo.TotalColor.value == 0)
				{
					if ((printerinfo.TotalPrintColor.value > 0) || (printerinfo.TotalCopyColor.value > 0))
					{
						printerinfo.TotalColor.value = printerinfo.TotalPrintColor.value + printerinfo.TotalCopyColor.value;
						printerinfo.TotalColor.origin = Origin.SetCalcOrigin("TotalPrintColor+TotalCopyColor");
						printerinfo.TotalMono.value = printerinfo.EngineCount.value - printerinfo.TotalColor.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("EngineCount-TotalColor");
					}
				}
				// Runs only if TotalMono is still 0 after the step above. Example: print mono 800
				// plus copy mono 150 gives 950.
				if (printerinfo.TotalMono.value == 0)
				{
					if ((printerinfo.TotalPrintMono.value > 0) || (printerinfo.TotalCopyMono.value > 0))
					{
						printerinfo.TotalMono.value = printerinfo.TotalPrintMono.value + printerinfo.TotalCopyMono.value;
						printerinfo.TotalMono.origin = Origin.SetCalcOrigin("TotalPrintMono+TotalCopyMono");
					}
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalFax/TotalScan"}]");
				}
				string totalFaxOid = "";
				string totalScanOid1 = "";
				string totalScanOid2 = "";
				string totalScanOid3 = "";
				printerinfo.TotalFax.value = api.GetOidNumber(totalFaxOid);
				printerinfo.TotalFax.origin = Origin.SetSnmpOrigin(new string[] { totalFaxOid });
				// TotalScan adds up three reads, and its origin lists all three OIDs.
				printerinfo.TotalScan.value = api.GetOidNumber(totalScanOid1);
				printerinfo.TotalScan.value = printerinfo.TotalScan.value + api.GetOidNumber(totalScanOid2);
				printerinfo.TotalScan.value = printerinfo.TotalScan.value + api.GetOidNumber(totalScanOid3);
				printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new string[] { totalScanOid1, totalScanOid2, totalScanOid3 });
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"TotalCopyColor"}] - [{printerinfo.TotalFax.value}] - [{printerinfo.TotalScan.value}]");
				}
			}

			if (task == Task.Meters || task == Task.Full)
			{
				// DeviceType is queried only if nothing set it earlier.
				if (string.IsNullOrEmpty(printerinfo.DeviceType.value))
				{
					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}]");
					}
					String prtGeneralPrinterTypeOid = "1.3.6.1.2.1.25.3.2.1";
					// Enterprise-specific OID passed to GetDeviceType as an extra source alongside
					// the HOST-RESOURCES-MIB device entry.
					String prtGeneralPrinterNameOidExtra = "1.3.6.1.4.1.18334.1.1.1.5.5.1.1.2.1";
					printerinfo.DeviceType = api.GetDeviceType(prtGeneralPrinterTypeOid, prtGeneralPrinterNameOidExtra, printerinfo);
					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"DeviceType"}] - [{printerinfo.DeviceType.value}]");
					}
				}
			}

			if (task == Task.Meters || task == Task.Supply || task == Task.Full)
			{
				// Supply levels exist only in Supply or Full, so only those tasks may turn a
				// positive cyan, magenta or yellow level into ColorSupport "Yes".
				if (task == Task.Supply || task == Task.Full)
				{
					if ((printerinfo.Cyan.value > 0) || (printerinfo.Magenta.value > 0) || (printerinfo.Yellow.value > 0))
					{
						if ((printerinfo.ColorSupport.value == "No") || (string.IsNullOrEmpty(printerinfo.ColorSupport.value)))
						{
							printerinfo.ColorSupport.value = "Yes";
							printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("supply_color");
						}
					}
				}
				// A positive color total also promotes "No" or empty to "Yes". An existing "Yes"
				// is left alone, so its origin is kept.
				if (printerinfo.TotalColor.value > 0)
				{
					if ((printerinfo.ColorSupport.value == "No") || (string.IsNullOrEmpty(printerinfo.ColorSupport.value)))
					{
						printerinfo.ColorSupport.value = "Yes";
						printerinfo.ColorSupport.origin = Origin.SetCalcOrigin("total_color");
					}
				}
			}

			if (task == Task.Parts || task == Task.Full)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"Before"}]");
				}
				// prtMarkerSuppliesDescription, MaxCapacity and Level columns for printer 1;
				// GetPartsInformation appends row indexes and writes into printerinfo.
				string partDescOid = "1.3.6.1.2.1.43.11.1.1.6.1";
				string tkIIOidToner = "1.3.6.1.2.1.43.11.1.1.8.1";
				string tkIIOidMeter = "1.3.6.1.2.1.43.11.1.1.9.1";
				api.GetPartsInformation(printerinfo, partDescOid, tkIIOidToner, tkIIOidMeter);
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parts"}] - [{"After"}]");
				}
			}

			if (task == Task.Supply || task == Task.Full)
			{
				// has_supplies gates the write, so XmlSupplies keeps any earlier value when no
				// supply entry was recorded.
				if (jsonSupplyRoot.has_supplies)
				{
					printerinfo.XmlSupplies = jsonSupplyRoot.CreateString();
					if (withFullTrace && !String.IsNullOrEmpty(printerinfo.XmlSupplies))
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Supplies"}] - [{printerinfo.XmlSupplies}]");
					}
				}
			}

			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"Parse End"}]");
			}
		}

		/// <summary>
		/// Finds which of prtMarkerSupplies rows 1 to 4 hold black, cyan, magenta and yellow, then
		/// stores their percentage levels on printerinfo. Each slot index n maps to level OID
		/// ...9.1.n and max OID ...8.1.n.
		/// </summary>
		public void GetSupply(IApi api, AuditInfo printerinfo)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"Start"}]");
			}
			// Becomes true only when row 1's colorant value is empty. Rows 2 to 4 fall back to the
			// description column only in that case; otherwise an empty row stays empty and matches
			// no color.
			bool supplyOidsAssigned = false;
			// Although named Type, these four OIDs are prtMarkerSuppliesDescription rows 1 to 4,
			// used as the fallback text.
			String prtMarkerSuppliesType = "1.3.6.1.2.1.43.11.1.1.6.1.1";
			String prtMarkerSuppliesType2 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
			String prtMarkerSuppliesType3 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
			String prtMarkerSuppliesType4 = "1.3.6.1.2.1.43.11.1.1.6.1.4";
			// prtMarkerColorantValue rows 1 to 4, the first text tried for each row.
			String prtMarkerSuppliesDescription = "1.3.6.1.2.1.43.12.1.1.4.1.1";
			String prtMarkerSuppliesDescription2 = "1.3.6.1.2.1.43.12.1.1.4.1.2";
			String prtMarkerSuppliesDescription3 = "1.3.6.1.2.1.43.12.1.1.4.1.3";
			String prtMarkerSuppliesDescription4 = "1.3.6.1.2.1.43.12.1.1.4.1.4";
			String currentBlack = "";
			String currentCyan = "";
			String currentMagenta = "";
			String currentYellow = "";
			String maxBlack = "";
			String maxCyan = "";
			String maxMagenta = "";
			String maxYellow = "";
			//
			// PrintMIB
			//
			String supply = api.GetOid(prtMarkerSuppliesDescription);
			String supply2 = api.GetOid(prtMarkerSuppliesDescription2);
			String supply3 = api.GetOid(prtMarkerSuppliesDescription3);
			String supply4 = api.GetOid(prtMarkerSuppliesDescription4);
			if (supply == "")
			{
				supply = api.GetOid(prtMarkerSuppliesType);
				supplyOidsAssigned = true;
			}
			if (supply2 == "")
			{
				if (supplyOidsAssigned) supply2 = api.GetOid(prtMarkerSuppliesType2);
			}
			if (supply3 == "")
			{
				if (supplyOidsAssigned) supply3 = api.GetOid(prtMarkerSuppliesType3);
			}
			if (supply4 == "")
			{
				if (supplyOidsAssigned) supply4 = api.GetOid(prtMarkerSuppliesType4);
			}
			// black
			if (SupplyPart.BlackCheck(supply))
			{
				currentBlack = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				maxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1";
			}
			if (SupplyPart.CyanCheck(supply))
			{
				currentCyan = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				maxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.1";
			}
			if (SupplyPart.MagentaCheck(supply))
			{
				currentMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				maxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.1";
			}
			if (SupplyPart.YellowCheck(supply))
			{
				currentYellow = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				maxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.1";
			}
			if (SupplyPart.BlackCheck(supply2))
			{
				currentBlack = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				maxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.2";
			}
			if (SupplyPart.CyanCheck(supply2))
			{
				currentCyan = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				maxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.2";
			}
			if (SupplyPart.MagentaCheck(supply2))
			{
				currentMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				maxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.2";
			}
			if (SupplyPart.YellowCheck(supply2))
			{
				currentYellow = "1.3.6.1.2.1.43.11.1.1.9.1.2";
				maxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.2";
			}
			if (SupplyPart.BlackCheck(supply3))
			{
				currentBlack = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				maxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.3";
			}
			if (SupplyPart.CyanCheck(supply3))
			{
				currentCyan = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				maxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.3";
			}
			if (SupplyPart.MagentaCheck(supply3))
			{
				currentMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				maxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.3";
			}
			if (SupplyPart.YellowCheck(supply3))
			{
				currentYellow = "1.3.6.1.2.1.43.11.1.1.9.1.3";
				maxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.3";
			}
			if (SupplyPart.BlackCheck(supply4))
			{
				currentBlack = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				maxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.4";
			}
			if (SupplyPart.CyanCheck(supply4))
			{
				currentCyan = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				maxCyan = "1.3.6.1.2.1.43.11.1.1.8.1.4";
			}
			if (SupplyPart.MagentaCheck(supply4))
			{
				currentMagenta = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				maxMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.4";
			}
			if (SupplyPart.YellowCheck(supply4))
			{
				currentYellow = "1.3.6.1.2.1.43.11.1.1.9.1.4";
				maxYellow = "1.3.6.1.2.1.43.11.1.1.8.1.4";
			}
			// Patch - BLACK and no slot
			if (currentBlack == "" && maxBlack == "" && supply.ToUpper().Contains("TONER"))
			{
				currentBlack = "1.3.6.1.2.1.43.11.1.1.9.1.1";
				maxBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1";
			}
			//
			// End of PrintMIB.
			//
			printerinfo.Black.value = GetSupplyLevelDefault(api, maxBlack, currentBlack, printerinfo.PrinterModel.value, printerinfo.defaultValue, "black");
			if (printerinfo.Black.value >= 0)
			{
				printerinfo.Black.origin = Origin.SetSnmpOrigin(new string[] { maxBlack + "/" + currentBlack });
			}
			// Cyan, magenta and yellow are read only if ColorSupport is already "Yes"; otherwise
			// their fields keep their earlier values.
			if (printerinfo.ColorSupport.value == "Yes")
			{
				printerinfo.Cyan.value = GetSupplyLevelDefault(api, maxCyan, currentCyan, printerinfo.PrinterModel.value, printerinfo.defaultValue, "cyan");
				if (printerinfo.Cyan.value >= 0)
				{
					printerinfo.Cyan.origin = Origin.SetSnmpOrigin(new string[] { maxCyan + "/" + currentCyan });
				}
				printerinfo.Magenta.value = GetSupplyLevelDefault(api, maxMagenta, currentMagenta, printerinfo.PrinterModel.value, printerinfo.defaultValue, "magenta");
				if (printerinfo.Magenta.value >= 0)
				{
					printerinfo.Magenta.origin = Origin.SetSnmpOrigin(new string[] { maxMagenta + "/" + currentMagenta });
				}
				printerinfo.Yellow.value = GetSupplyLevelDefault(api, maxYellow, currentYellow, printerinfo.PrinterModel.value, printerinfo.defaultValue, "yellow");
				if (printerinfo.Yellow.value >= 0)
				{
					printerinfo.Yellow.origin = Origin.SetSnmpOrigin(new string[] { maxYellow + "/" + currentYellow });
				}
			}

			// A second, independent pass over the whole supplies table by keyword; the mapper adds
			// its results to the same jsonSupplyRoot that the level reads above have written to.
			Services.SuppliesParser suppliesParser = new Services.SuppliesParser(TTrace, api);
            List<Models.PrinterItems.SupplyItem> suppliesList = suppliesParser.GetSuppliesByKeywordMatching(
                printerinfo,
                "1.3.6.1.2.1.43.11.1.1.6", // Supply description base OID
                "1.3.6.1.2.1.43.11.1.1.8", // Max level base OID
                "1.3.6.1.2.1.43.11.1.1.9"  // Current level base OID
            );

            Services.SuppliesMapper suppliesMapper = new Services.SuppliesMapper();
            suppliesMapper.MapToJsonSupply(suppliesList, jsonSupplyRoot);

            if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupply"}] - [{"End"}]");
			}
		}

		/// <summary>
		/// Returns the level as a whole percentage, or defaultValue when it cannot be worked out.
		/// As a side effect, it records the raw max, current and percentage in jsonSupplyRoot when
		/// max exceeds 100. It only ever assigns snmpStatus.
		/// </summary>
		private int GetSupplyLevelDefault(IApi api, string maxOid, string curOid, string model, int defaultValue, string tonerType)
		{
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDefault"}] - [{"Start"}]");
			}
			snmpStatus = SnmpStatus.None;
			// Starting at defaultValue makes both early NotResponding returns yield the default.
			int retVal = defaultValue;
			int maxLvl = 0, curLvl = 0;
			maxLvl = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
			// Patch for second try later
			if (maxLvl == defaultValue)
			{
				maxLvl = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
			}
			if (snmpStatus == SnmpStatus.NotResponding)
			{
				if (withFullTrace)
				{
					TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDefault"}] - [{"End 1"}]");
				}
				return retVal;
			}
			// A max of zero or below, including the Printer-MIB codes -1 and -2, skips the
			// current-level read and ends in the else branch with the default.
			if (maxLvl > 0)
			{
				curLvl = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
				// Patch for second try later
				if (curLvl == defaultValue)
				{
					curLvl = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
				}
				if (snmpStatus == SnmpStatus.NotResponding)
				{
					if (withFullTrace)
					{
						TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDefault"}] - [{"End 2"}]");
					}
					return retVal;
				}
				// Integer division truncates: max 8000 and current 2000 give 25, and max 3 and
				// current 1 give 33.
				retVal = 100 * curLvl / maxLvl;
				// Both checks are needed. A Printer-MIB code such as current -3 with max 8000
				// gives 100 * -3 / 8000 = 0, which is not negative, so only curLvl < 0 catches it.
				if (retVal < 0 || curLvl < 0)
				{
					retVal = defaultValue;
				}
				else
				{
					// Only a max above 100 creates a JSON entry; with max 100 and current 37, the
					// result is 37 and nothing is recorded.
					if (maxLvl > 100)
					{
						if (tonerType == "black")
						{
							jsonSupplyRoot.SetBlackTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
						}
						if (tonerType == "cyan")
						{
							jsonSupplyRoot.SetCyanTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
						}
						if (tonerType == "magenta")
						{
							jsonSupplyRoot.SetMagentaTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
						}
						if (tonerType == "yellow")
						{
							jsonSupplyRoot.SetYellowTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
						}
					}
				}
				// A full 100 percent triggers a complete re-read of max and current, and the
				// percentage is recomputed from the fresh values. That re-read does not check
				// snmpStatus.
				if (retVal == 100)
				{
					maxLvl = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
					// Patch for second try later
					if (maxLvl == defaultValue)
					{
						maxLvl = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
					}
					if (maxLvl > 0)
					{
						curLvl = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
						// Patch for second try later
						if (curLvl == defaultValue)
						{
							curLvl = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
						}
						retVal = 100 * curLvl / maxLvl;
						if (retVal < 0 || curLvl < 0)
						{
							retVal = defaultValue;
						}
						else
						{
							if (maxLvl > 100)
							{
								if (tonerType == "black")
								{
									jsonSupplyRoot.SetBlackTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
								}
								if (tonerType == "cyan")
								{
									jsonSupplyRoot.SetCyanTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
								}
								if (tonerType == "magenta")
								{
									jsonSupplyRoot.SetMagentaTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
								}
								if (tonerType == "yellow")
								{
									jsonSupplyRoot.SetYellowTonelLevel(maxLvl.ToString(), curLvl.ToString(), retVal.ToString());
								}
							}
						}
					}
					else
					{
						// If the re-read max is not positive, the earlier 100 is discarded in
						// favor of the default.
						retVal = defaultValue;
					}
				}
			}
			else retVal = defaultValue;
			if (withFullTrace)
			{
				TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{"GetSupplyLevelDefault"}] - [{"End"}]");
			}
			return retVal;
		}

		private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
		{

		}
	}
}
