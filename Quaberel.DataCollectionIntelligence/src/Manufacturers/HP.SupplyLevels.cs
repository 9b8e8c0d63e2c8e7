/*
 * Gathers printer supply data over SNMP and from the device's built-in web pages, and writes it
 * into an AuditInfo or into the jsonSupplyRoot cache field. GetSupplyLevelHP turns a pair of
 * maximum and current OID readings into a percentage, with fallbacks for particular models. GetHP
 * derives colour levels and an engine count from two XML pages. FindSupplyIndex maps each colour
 * to a position from 1 to 4 by matching description text, and GetDetailSupply fills per-colour
 * description, part number, serial and page figures wherever the cache has none yet.
 * GetPartsFromSettingsXml reads maintenance kit percentages, and all methods share the
 * jsonSupplyRoot, snmpStatus and trace fields of the partial class.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
	using Quaberel.DataCollectionIntelligence.Functions;
	using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
	using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
	using Quaberel.DataCollectionIntelligence.Models;
	using Quaberel.DataCollectionIntelligence.PrintMib.Services;
	using Quaberel.DataCollectionIntelligence.Snmp;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using System.Xml;

	public partial class HP
	{


		#region Device

		/// <summary>
		/// Fills the per-colour detail cache in jsonSupplyRoot for one supply. supplyType must be
		/// exactly "black", "cyan", "magenta" or "yellow" in lowercase; any other value does
		/// nothing. index is substituted into each OID template by string.Format. Each field is
		/// read over SNMP only when the cache lacks it, so repeated calls skip values already
		/// stored. currentLevel affects only the pages-remaining figure.
		/// </summary>
		private void GetDetailSupply(IApi api, AuditInfo printerinfo, string supplyType, SupplyDetail supplyDetail,
			string index, string oid1, string oidSN, string oidFirst, string oidLast,
			string oidCapacity, string oidPagesRemaining, string oidPagesPrinted, int currentLevel)
		{
			string d1 = string.Empty;
			string description = string.Empty;
			string partNumber1 = string.Empty;
			string serial = string.Empty;
			string first = string.Empty;
			string last = string.Empty;
			string capacity = string.Empty;
			string pagesRemaining = string.Empty;
			string pagesPrinted = string.Empty;
			string d10 = string.Empty;

			if (supplyType == "black")
			{
				if (!jsonSupplyRoot.HasBlackDescription())
				{
					d1 = GetInfoSupply(api, string.Format(oid1, index));
					description = d1;
					try
					{
						// The part number is the last space-separated word of the description, or
						// the word before it when the last word is a lone ")". For example, "Black
						// Toner AB12" yields "AB12", and "Black Toner ( AB12 )" also yields
						// "AB12". A description of two words or fewer leaves the part number
						// empty.
						string[] split = d1.Split(' ');
						if (split.Length > 2)
						{
							partNumber1 = split[split.Length - 1];
							if (partNumber1 == ")")
							{
								partNumber1 = split[split.Length - 2];
							}
						}
					}
					catch
					{
						// If the description is null, Split throws; the part number then stays
						// empty and the remaining fields are still read.
						partNumber1 = string.Empty;
					}
					jsonSupplyRoot.SetBlackDescription(description);
					jsonSupplyRoot.SetBlackPartNumber(partNumber1);
				}
				if (!jsonSupplyRoot.HasBlackSerial()) { jsonSupplyRoot.SetBlackSerial(GetInfoSupply(api, string.Format(oidSN, index))); }
				if (!jsonSupplyRoot.HasBlackFirst()) { jsonSupplyRoot.SetBlackFirst(GetInfoSupply(api, string.Format(oidFirst, index))); }
				if (!jsonSupplyRoot.HasBlackLast()) { jsonSupplyRoot.SetBlackLast(GetInfoSupply(api, string.Format(oidLast, index))); }
				if (!jsonSupplyRoot.HasBlackCapacity()) { jsonSupplyRoot.SetBlackCapacity(GetInfoSupply(api, string.Format(oidCapacity, index))); }
				if (!jsonSupplyRoot.HasBlackPagesPrinted()) { jsonSupplyRoot.SetBlackPagesPrinted(GetInfoSupply(api, string.Format(oidPagesPrinted, index))); }
				if (!jsonSupplyRoot.HasBlackPagesRemaining())
				{
					d10 = GetInfoSupply(api, string.Format(oidPagesRemaining, index));
					// When the supply level is above 80, the remaining-pages figure is marked as a
					// lower bound, so "5000" is stored as ">5000". At exactly 80 no prefix is
					// added, and an empty read is stored unchanged.
					if (currentLevel > 80 && !string.IsNullOrEmpty(d10)) { d10 = ">" + d10; }
					jsonSupplyRoot.SetBlackPagesRemaining(d10);
				}
			}
			// The cyan, magenta and yellow blocks repeat the black logic with their own cache
			// setters, so a change to the parsing or prefix rule has to be made in all four
			// blocks.
			if (supplyType == "cyan")
			{
				if (!jsonSupplyRoot.HasCyanDescription())
				{
					d1 = GetInfoSupply(api, string.Format(oid1, index));
					description = d1;
					try
					{
						string[] split = d1.Split(' ');
						if (split.Length > 2)
						{
							partNumber1 = split[split.Length - 1];
							if (partNumber1 == ")")
							{
								partNumber1 = split[split.Length - 2];
							}
						}
					}
					catch
					{
						partNumber1 = string.Empty;
					}
					jsonSupplyRoot.SetCyanDescription(description);
					jsonSupplyRoot.SetCyanPartNumber(partNumber1);
				}
				if (!jsonSupplyRoot.HasCyanSerial()) { jsonSupplyRoot.SetCyanSerial(GetInfoSupply(api, string.Format(oidSN, index))); }
				if (!jsonSupplyRoot.HasCyanFirst()) { jsonSupplyRoot.SetCyanFirst(GetInfoSupply(api, string.Format(oidFirst, index))); }
				if (!jsonSupplyRoot.HasCyanLast()) { jsonSupplyRoot.SetCyanLast(GetInfoSupply(api, string.Format(oidLast, index))); }
				if (!jsonSupplyRoot.HasCyanCapacity()) { jsonSupplyRoot.SetCyanCapacity(GetInfoSupply(api, string.Format(oidCapacity, index))); }
				if (!jsonSupplyRoot.HasCyanPagesPrinted()) { jsonSupplyRoot.SetCyanPagesPrinted(GetInfoSupply(api, string.Format(oidPagesPrinted, index))); }
				if (!jsonSupplyRoot.HasCyanPagesRemaining())
				{
					d10 = GetInfoSupply(api, string.Format(oidPagesRemaining, index));
					if (currentLevel > 80 && !string.IsNullOrEmpty(d10)) { d10 = ">" + d10; }
					jsonSupplyRoot.SetCyanPagesRemaining(d10);
				}
			}
			if (supplyType == "magenta")
			{
				if (!jsonSupplyRoot.HasMagentaDescription())
				{
					d1 = GetInfoSupply(api, string.Format(oid1, index));
					description = d1;
					try
					{
						string[] split = d1.Split(' ');
						if (split.Length > 2)
						{
							partNumber1 = split[split.Length - 1];
							if (partNumber1 == ")")
							{
								partNumber1 = split[split.Length - 2];
							}
						}
					}
					catch
					{
						partNumber1 = string.Empty;
					}
					jsonSupplyRoot.SetMagentaDescription(description);
					jsonSupplyRoot.SetMagentaPartNumber(partNumber1);
				}
				if (!jsonSupplyRoot.HasMagentaSerial()) { jsonSupplyRoot.SetMagentaSerial(GetInfoSupply(api, string.Format(oidSN, index))); }
				if (!jsonSupplyRoot.HasMagentaFirst()) { jsonSupplyRoot.SetMagentaFirst(GetInfoSupply(api, string.Format(oidFirst, index))); }
				if (!jsonSupplyRoot.HasMagentaLast()) { jsonSupplyRoot.SetMagentaLast(GetInfoSupply(api, string.Format(oidLast, index))); }
				if (!jsonSupplyRoot.HasMagentaCapacity()) { jsonSupplyRoot.SetMagentaCapacity(GetInfoSupply(api, string.Format(oidCapacity, index))); }
				if (!jsonSupplyRoot.HasMagentaPagesPrinted()) { jsonSupplyRoot.SetMagentaPagesPrinted(GetInfoSupply(api, string.Format(oidPagesPrinted, index))); }
				if (!jsonSupplyRoot.HasMagentaPagesRemaining())
				{
					d10 = GetInfoSupply(api, string.Format(oidPagesRemaining, index));
					if (currentLevel > 80 && !string.IsNullOrEmpty(d10)) { d10 = ">" + d10; }
					jsonSupplyRoot.SetMagentaPagesRemaining(d10);
				}
			}
			if (supplyType == "yellow")
			{
				if (!jsonSupplyRoot.HasYellowDescription())
				{
					d1 = GetInfoSupply(api, string.Format(oid1, index));
					description = d1;
					try
					{
						string[] split = d1.Split(' ');

						if (split.Length > 2)
						{
							partNumber1 = split[split.Length - 1];
							if (partNumber1 == ")")
							{
								partNumber1 = split[split.Length - 2];
							}
						}
					}
					catch
					{
						partNumber1 = string.Empty;
					}
					jsonSupplyRoot.SetYellowDescription(description);
					jsonSupplyRoot.SetYellowPartNumber(partNumber1);
				}
				if (!jsonSupplyRoot.HasYellowSerial()) { jsonSupplyRoot.SetYellowSerial(GetInfoSupply(api, string.Format(oidSN, index))); }
				if (!jsonSupplyRoot.HasYellowFirst()) { jsonSupplyRoot.SetYellowFirst(GetInfoSupply(api, string.Format(oidFirst, index))); }
				if (!jsonSupplyRoot.HasYellowLast()) { jsonSupplyRoot.SetYellowLast(GetInfoSupply(api, string.Format(oidLast, index))); }
				if (!jsonSupplyRoot.HasYellowCapacity()) { jsonSupplyRoot.SetYellowCapacity(GetInfoSupply(api, string.Format(oidCapacity, index))); }
				if (!jsonSupplyRoot.HasYellowPagesPrinted()) { jsonSupplyRoot.SetYellowPagesPrinted(GetInfoSupply(api, string.Format(oidPagesPrinted, index))); }
				if (!jsonSupplyRoot.HasYellowPagesRemaining())
				{
					d10 = GetInfoSupply(api, string.Format(oidPagesRemaining, index));
					if (currentLevel > 80 && !string.IsNullOrEmpty(d10)) { d10 = ">" + d10; }
					jsonSupplyRoot.SetYellowPagesRemaining(d10);
				}
			}
		}

		/// <summary>
		/// Works out which of four positions, 1 to 4, holds each colour by reading four description
		/// OIDs and matching their text. A colour that matches nothing keeps the value the caller
		/// passed in through ref.
		/// </summary>
		private void FindSupplyIndex(IApi api, ref string indexBlack, ref string indexCyan, ref string indexMagenta, ref string indexYellow)
		{
			string oid1 = "1.3.6.1.2.1.43.12.1.1.4.1.1";
			string oidPart = "1.3.6.1.2.1.43.12.1.1.4.1.2";
			string oidBindery = "1.3.6.1.2.1.43.12.1.1.4.1.3";
			string oidMachine = "1.3.6.1.2.1.43.12.1.1.4.1.4";

			string d1 = api.GetOid(oid1);
			d1 = Functions.TryToConvertHexToString(d1);
			// Only the first entry decides which OID set is used: if it reads empty after
			// conversion, all four reads switch to the second set of OIDs.
			if (string.IsNullOrEmpty(d1))
			{
				oid1 = "1.3.6.1.2.1.43.11.1.1.6.1.1";
				oidPart = "1.3.6.1.2.1.43.11.1.1.6.1.2";
				oidBindery = "1.3.6.1.2.1.43.11.1.1.6.1.3";
				oidMachine = "1.3.6.1.2.1.43.11.1.1.6.1.4";

				d1 = api.GetOid(oid1);
				d1 = Functions.TryToConvertHexToString(d1);
			}
			string part = api.GetOid(oidPart);
			part = Functions.TryToConvertHexToString(part);

			string bindery = api.GetOid(oidBindery);
			bindery = Functions.TryToConvertHexToString(bindery);

			string machine = api.GetOid(oidMachine);
			machine = Functions.TryToConvertHexToString(machine);

			// The checks run in position order and later matches overwrite earlier ones, so a
			// colour found at several positions gets the highest; black matching at positions 1
			// and 3 ends as "3". One description can also match several colours, and each of them
			// then points at that same position.
			if (SupplyPart.BlackCheck(d1)) indexBlack = "1";
			if (SupplyPart.CyanCheck(d1)) indexCyan = "1";
			if (SupplyPart.MagentaCheck(d1)) indexMagenta = "1";
			if (SupplyPart.YellowCheck(d1)) indexYellow = "1";

			if (SupplyPart.BlackCheck(part)) indexBlack = "2";
			if (SupplyPart.CyanCheck(part)) indexCyan = "2";
			if (SupplyPart.MagentaCheck(part)) indexMagenta = "2";
			if (SupplyPart.YellowCheck(part)) indexYellow = "2";

			if (SupplyPart.BlackCheck(bindery)) indexBlack = "3";
			if (SupplyPart.CyanCheck(bindery)) indexCyan = "3";
			if (SupplyPart.MagentaCheck(bindery)) indexMagenta = "3";
			if (SupplyPart.YellowCheck(bindery)) indexYellow = "3";

			if (SupplyPart.BlackCheck(machine)) indexBlack = "4";
			if (SupplyPart.CyanCheck(machine)) indexCyan = "4";
			if (SupplyPart.MagentaCheck(machine)) indexMagenta = "4";
			if (SupplyPart.YellowCheck(machine)) indexYellow = "4";
		}

		#endregion

		/// <summary>
		/// Reads colour levels and an engine count from the status XML page, then the engine count
		/// from the usage XML page, writing into printerinfo with the page path as origin. It
		/// returns without changes when the status page is empty over both HTTP and HTTPS. Any
		/// exception, including non-numeric text in a counted element, is logged and ends the
		/// method; values already written to printerinfo are kept.
		/// </summary>
		private void GetHP(IApi api, AuditInfo printerinfo)
		{
			if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [Start]"); }
			try
			{
				string server = "/hp/device/webAccess/open_status.xml";
				string serverAlt = "";
				string content = api.GetHTTPURI("", server, 65001);
				if (string.IsNullOrEmpty(content)) { content = api.GetHTTPSURI("", server, 65001); }
				if (string.IsNullOrEmpty(content))
				{
					if (withFullTrace) { TTrace.Log(TTraceLevel.WARN, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [Empty page]"); }
					if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [End]"); }
					return;
				}
				StringReader stringReader = new StringReader(content);
				XmlTextReader reader = new(stringReader);
				reader.DtdProcessing = DtdProcessing.Ignore;
				reader.MoveToContent();
				// nodename holds the name of the most recent element, so each text node is
				// credited to the element opened just before it. part holds the colour of the most
				// recent Cartridge, and Capacity and Ink_Consumed text is added to that colour
				// until another Cartridge changes it.
				string nodename = "";
				int kBlack = 0;
				int kBlackInc = 0;
				double kBlackgg = 0;
				int kCyan = 0;
				int kCyanInc = 0;
				double kCyangg = 0;
				int kMagenta = 0;
				int kMagentaInc = 0;
				double kMagentagg = 0;
				int kYellow = 0;
				int kYellowInc = 0;
				double kYellowgg = 0;
				string part = "";
				string unit = "";
				double count = 0;
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						nodename = reader.Name;

						if (reader.Name == "Cartridge" && reader.HasAttributes == true)
						{
							for (int i = 0; i < reader.AttributeCount; i++)
							{
								// Every attribute of a Cartridge is tested and a later match
								// overrides an earlier one, so among several colour-bearing
								// attributes the last one tested decides. "GRAY", in any case,
								// counts as black.
								if (SupplyPart.BlackCheck(reader[i]) || reader[i].ToUpper().Contains("GRAY")) part = "black";
								if (SupplyPart.CyanCheck(reader[i])) part = "cyan";
								if (SupplyPart.MagentaCheck(reader[i])) part = "magenta";
								if (SupplyPart.YellowCheck(reader[i])) part = "yellow";
							}
						}
					}
					else if (reader.NodeType == XmlNodeType.Text && reader.HasValue)
					{
						switch (nodename)
						{
							case "Usage":
								count += Convert.ToDouble(reader.Value);
								continue;
							case "Capacity":
								if (part == "black") kBlack += Convert.ToInt32(reader.Value);
								if (part == "cyan") kCyan += Convert.ToInt32(reader.Value);
								if (part == "magenta") kMagenta += Convert.ToInt32(reader.Value);
								if (part == "yellow") kYellow += Convert.ToInt32(reader.Value);
								continue;
							case "Ink_Consumed":
								if (part == "black") kBlackInc += Convert.ToInt32(reader.Value);
								if (part == "cyan") kCyanInc += Convert.ToInt32(reader.Value);
								if (part == "magenta") kMagentaInc += Convert.ToInt32(reader.Value);
								if (part == "yellow") kYellowInc += Convert.ToInt32(reader.Value);
								continue;
						}
					}
				}
				reader.Close();
				// Convert.ToInt32 rounds the double total to the nearest integer, so 1234.6 is
				// stored as 1235. A total of zero leaves the engine count untouched.
				if (count > 0)
				{
					printerinfo.EngineCount.value = Convert.ToInt32(count);
					printerinfo.EngineCount.origin = Origin.SetHtmlOrigin(server);
				}
				// For models whose name contains "4500", the consumed figure is first turned into
				// a remaining figure. Capacity 1000 with 250 consumed then gives 750 and a level
				// of 75, while other models get 25 from the same inputs.
				if (printerinfo.PrinterModel.value.Contains("4500"))
				{
					kBlackInc = kBlack - kBlackInc;
					kCyanInc = kCyan - kCyanInc;
					kMagentaInc = kMagenta - kMagentaInc;
					kYellowInc = kYellow - kYellowInc;
				}
				// Levels use integer division, so 100 * 333 / 1000 gives 33. A capacity of zero
				// skips the colour and keeps its earlier value. A negative result, for example
				// consumed above capacity on "4500" models, is clamped to 0 after the origin is
				// set.
				if (kBlack > 0)
				{
					printerinfo.Black.value = 100 * kBlackInc / kBlack;
					printerinfo.Black.origin = Origin.SetHtmlOrigin(server);
					if (printerinfo.Black.value < 0) printerinfo.Black.value = 0;
				}
				if (kCyan > 0)
				{
					printerinfo.Cyan.value = 100 * kCyanInc / kCyan;
					printerinfo.Cyan.origin = Origin.SetHtmlOrigin(server);
					if (printerinfo.Cyan.value < 0) printerinfo.Cyan.value = 0;
				}
				if (kMagenta > 0)
				{
					printerinfo.Magenta.value = 100 * kMagentaInc / kMagenta;
					printerinfo.Magenta.origin = Origin.SetHtmlOrigin(server);
					if (printerinfo.Magenta.value < 0) printerinfo.Magenta.value = 0;
				}
				if (kYellow > 0)
				{
					printerinfo.Yellow.value = 100 * kYellowInc / kYellow;
					printerinfo.Yellow.origin = Origin.SetHtmlOrigin(server);
					if (printerinfo.Yellow.value < 0) printerinfo.Yellow.value = 0;
				}

				// The XmlTextReader fetches this page itself from a plain HTTP URL built from
				// printerinfo.Ip, not through api, so there is no HTTPS retry. Any failure to
				// reach the page throws into the catch.
				serverAlt = "/hp/device/webAccess/open_usage.xml";
				count = 0;
				reader = new XmlTextReader("http://" + printerinfo.Ip + serverAlt);
				reader.DtdProcessing = DtdProcessing.Ignore;
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						nodename = reader.Name;
						if (reader.Name == "Usage" && reader.HasAttributes == true)
						{
							for (int i = 0; i < reader.AttributeCount; i++)
							{
								// A Usage element with any attribute containing "sqm", in any
								// case, marks the whole page's total as square metres. Once set,
								// the flag is never cleared.
								if (reader[i].ToLower().Contains("sqm")) unit = "sqm";
							}
						}
						if (reader.Name == "Cartridge" && reader.HasAttributes == true)
						{
							for (int i = 0; i < reader.AttributeCount; i++)
							{
								// The same colour rule applies as on the status page. part carries
								// over from that page until a Cartridge here changes it.
								if (SupplyPart.BlackCheck(reader[i]) || reader[i].ToUpper().Contains("GRAY")) part = "black";
								if (SupplyPart.CyanCheck(reader[i])) part = "cyan";
								if (SupplyPart.MagentaCheck(reader[i])) part = "magenta";
								if (SupplyPart.YellowCheck(reader[i])) part = "yellow";
							}
						}
					}
					else if (reader.NodeType == XmlNodeType.Text && reader.HasValue)
					{
						switch (nodename)
						{
							case "Usage":
								// count was reset before this page, so it holds only this page's
								// total, and the engine count set below replaces the one set
								// above.
								count += Convert.ToDouble(reader.Value);
								continue;
							case "Total_Ink_Consumed":
								if (part == "black") kBlackgg += Convert.ToDouble(reader.Value);
								if (part == "cyan") kCyangg += Convert.ToDouble(reader.Value);
								if (part == "magenta") kMagentagg += Convert.ToDouble(reader.Value);
								if (part == "yellow") kYellowgg += Convert.ToDouble(reader.Value);
								continue;
						}
					}
				}
				reader.Close();
				// Square-metre totals are scaled by 10.7639104 before rounding, so a total of 100
				// becomes 1076.39 and is stored as 1076.
				if (unit == "sqm") count *= 10.7639104;
				// A zero total keeps the engine count and origin taken from the status page.
				if (count > 0)
				{
					printerinfo.EngineCount.value = Convert.ToInt32(count);
					printerinfo.EngineCount.origin = Origin.SetHtmlOrigin(serverAlt);
				}
			}
			catch (Exception ex)
			{
				if (withFullTrace) { TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [{ex.Message}]"); }
			}
			if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [End]"); }
		}

		/// <summary>
		/// Returns a supply level as a percentage, or defaultValue when no level can be worked out.
		/// The method resets the snmpStatus field and updates it on each read. When the maximum
		/// exceeds 100, it caches the raw maximum, current value and level in jsonSupplyRoot under
		/// tonerType. Model names are compared as case-insensitive prefixes.
		/// </summary>
		private int GetSupplyLevelHP(IApi api, string maxOid, string curOid, AuditInfo printerInfo, int defaultValue, string tonerType)
		{
			if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [Start]"); }
			snmpStatus = SnmpStatus.None;

			int level;
			level = defaultValue;
			int maxCapacity = 0;
			int currentCapacity = 0;

			string printerModel = printerInfo.PrinterModel.value;

			// These two models report the level directly as a percentage in curOid, and maxOid is
			// not read. A read equal to defaultValue is retried once, and values outside 0 to 100
			// become defaultValue.
			if
			(
			printerModel.ToUpper().StartsWith("Deskjet 6940".ToUpper()) ||
			printerModel.ToUpper().StartsWith("Deskjet 6980".ToUpper())
			)
			{
				// Deskjet 6940 and Deskjet 6980
				currentCapacity = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
				if (currentCapacity == defaultValue) currentCapacity = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
				if (snmpStatus == SnmpStatus.NotResponding)
				{
					if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [End 1]"); }
					return level;
				}

				level = currentCapacity;
				if (level < 0) { level = defaultValue; }
				if (level > 100) { level = defaultValue; }
			}
			else
			{
				// A maximum equal to defaultValue is read once more. If the last read leaves
				// snmpStatus at NotResponding, defaultValue is returned straight away.
				maxCapacity = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
				if (maxCapacity == defaultValue) maxCapacity = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
				if (snmpStatus == SnmpStatus.NotResponding)
				{
					if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [End 2]"); }
					return level;
				}
				if (maxCapacity > 0)
				{
					currentCapacity = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
					if (currentCapacity == defaultValue) currentCapacity = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
					if (snmpStatus == SnmpStatus.NotResponding) { return level; }
					// A current value of -2 gives a level of 0. The exception is the listed models
					// matched by ModelMatcher.ModelContains: when the device also reports a
					// cover-open alert, they return defaultValue instead.
					if (currentCapacity == -2)
					{
						var models = new[]
						{
						"Color LaserJet CM4540",
						"Color LaserJet Flow E77822",
						"Color LaserJet MFP E77822",
						"Color LaserJet Flow E77830",
						"Color LaserJet MFP E77830",
						"Color LaserJet Flow E78630",
						"Color LaserJet MFP E78630",
						"Color LaserJet FlowMFP M577",
						"Color LaserJet Flow MFP M577",
						"Color LaserJet MFP M577",
						"Color LaserJet M552",
						"Color LaserJet M553",
						"Color LaserJet M651",
						"Color LaserJet MFP E78625",
						"E77835",
						"E78623",
						"E78628",
						"E78635",
						"LaserJet 500 color flow MFP M575",
						"LaserJet 500 color MFP M575",
						"LaserJet 500 color M551",
						"LaserJet 700 color MFP M775",
						"LaserJet E60055",
						"LaserJet E60065",
						"LaserJet E60075",
						"LaserJet M604",
						"LaserJet M605",
						"LaserJet M606",
						"LaserJet M607",
						};
						if (ModelMatcher.ModelContains(printerInfo, models))
						{
							PrintMibAlertParser mibAlert = new PrintMibAlertParser(api);
							List<PrintMib.Enums.PrtAlertCodes> codesAlert = mibAlert.GetAlertCodes();

							if (codesAlert.Contains(PrintMib.Enums.PrtAlertCodes.coverOpen))
							{
								return defaultValue;
							}
						}

						level = 0;
						if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [End 3]"); }
						return level;
					}

					// The percentage uses integer division, so a maximum of 12000 and a current
					// value of 3000 give 25. Any other negative current value, or a negative
					// result, gives defaultValue.
					level = 100 * currentCapacity / maxCapacity;
					if (level < 0 || currentCapacity < 0)
					{
						level = defaultValue;
					}
					else
					{
						// Raw values are cached only when the maximum exceeds 100; with smaller
						// maxima, only the returned level carries the reading.
						if (maxCapacity > 100)
						{
							if (tonerType == "black") { jsonSupplyRoot.SetBlackTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
							if (tonerType == "cyan") { jsonSupplyRoot.SetCyanTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
							if (tonerType == "magenta") { jsonSupplyRoot.SetMagentaTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
							if (tonerType == "yellow") { jsonSupplyRoot.SetYellowTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
						}
					}
					// A full reading is confirmed by reading both OIDs again and recomputing. The
					// second result replaces the first even when it is lower, and a non-positive
					// second maximum turns the level into defaultValue.
					if (level == 100)
					{
						maxCapacity = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
						if (maxCapacity == defaultValue) maxCapacity = api.GetOidNumber(maxOid, defaultValue, out snmpStatus);
						if (maxCapacity > 0)
						{
							currentCapacity = api.GetOidNumber(curOid, defaultValue, out snmpStatus);
							if (currentCapacity == defaultValue) currentCapacity = api.GetOidNumber(curOid, defaultValue, out snmpStatus);

							level = 100 * currentCapacity / maxCapacity;
							if (level < 0 || currentCapacity < 0)
							{
								level = defaultValue;
							}
							else
							{
								if (maxCapacity > 100)
								{
									if (tonerType == "black") { jsonSupplyRoot.SetBlackTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
									if (tonerType == "cyan") { jsonSupplyRoot.SetCyanTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
									if (tonerType == "magenta") { jsonSupplyRoot.SetMagentaTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
									if (tonerType == "yellow") { jsonSupplyRoot.SetYellowTonelLevel(maxCapacity.ToString(), currentCapacity.ToString(), level.ToString()); }
								}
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
					// When the maximum is zero or negative, only two model families get a
					// fallback; all other models return defaultValue.
					if (printerModel.ToUpper().StartsWith("OFFICEJET 4620"))
					{
						// OFFICEJET 4620 ALTERNATIVE
						level = api.GetOidNumber(curOid);
						// On this model curOid holds the percentage itself. A reading of 0 or 100
						// is read once more to confirm it, and out-of-range values then become
						// defaultValue.
						if (level == 0) { level = api.GetOidNumber(curOid); }
						if (level == 100) { level = api.GetOidNumber(curOid); }
						if (level < 0) { level = defaultValue; }
						if (level > 100) { level = defaultValue; }
					}
					else if (printerModel.ToUpper().StartsWith("LaserJet 5100".ToUpper()))
					{
						// LaserJet 5100 series
						currentCapacity = api.GetOidNumber(curOid);
						if (currentCapacity == 0) { currentCapacity = api.GetOidNumber(curOid); }
						// Only the pair of maximum -2 and current -3 gives 100; any other pair
						// leaves the level at the defaultValue set at the start. A current value
						// of 0 is read once more before the check.
						if (maxCapacity == -2 && currentCapacity == -3) { level = 100; }
					}
					else
					{
						level = defaultValue;
					}
				}
			}
			if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [End]"); }
			return level;
		}

		/// <summary>
		/// Reads maintenance kit levels from the /Maintenance/Settings XML, trying twice and
		/// returning without changes if both attempts give nothing. Each MaintenanceInfo is matched
		/// by its MaintenanceKitName: "cleaner" fills PartCleaningUnit and "inkCollectionUnit"
		/// fills PartWastBlack from PercentageLevelRemaining. Other kit names are ignored.
		/// </summary>
		private void GetPartsFromSettingsXml(IApi api, AuditInfo printerinfo)
		{
			if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [Start]"); }
			try
			{
				XmlDocument xmlDoc = ReadXmlFile(api, "/Maintenance/Settings");
				if (xmlDoc == null) { xmlDoc = ReadXmlFile(api, "/Maintenance/Settings"); }
				if (xmlDoc == null) { return; }
				// The whole document is logged only when api.withTrace is set, independently of
				// withFullTrace.
				if (api.withTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [/Maintenance/Settings]{Environment.NewLine}{ConvertXmlToString(xmlDoc)}"); }
				XmlElement root = xmlDoc.DocumentElement;
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
				// Elements are selected under the "mt" prefix bound to this namespace URI. A
				// document using any other namespace URI matches no nodes and leaves both parts
				// unchanged.
				nsmgr.AddNamespace("mt", "http://www.hp.com/schemas/imaging/con/ledm/maintenance/2016/06/15");
				XmlNodeList nodes = root.SelectNodes("mt:MaintenanceInfo", nsmgr);
				foreach (XmlNode node in nodes)
				{
					XmlNode nodeName = node.SelectSingleNode("mt:MaintenanceKitName", nsmgr);
					// A MaintenanceInfo without a MaintenanceKitName makes nodeName null, so
					// InnerText throws. The catch logs the error, the remaining nodes are skipped,
					// and any part already set is kept.
					switch (nodeName.InnerText)
					{
						case "cleaner":
							printerinfo.PartCleaningUnit = ReadInfoIntFromNode(xmlDoc, node as XmlElement, nsmgr, "mt:PercentageLevelRemaining");
							break;
						case "inkCollectionUnit":
							printerinfo.PartWastBlack = ReadInfoIntFromNode(xmlDoc, node as XmlElement, nsmgr, "mt:PercentageLevelRemaining");
							break;
					}
				}
			}
			catch (Exception ex)
			{
				if (withFullTrace) { TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [{ex.ToString()}]"); }
			}
			if (withFullTrace) { TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{logManufacturer}] - [{MethodBase.GetCurrentMethod().Name}] - [End]"); }
		}
	}
}
