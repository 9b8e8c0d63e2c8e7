/*
 * Reads page counters from a printer over SNMP and adds them into the many breakdown fields of an
 * AuditInfo. First, three totals are read directly by OID. Then a GetNext walk steps through one
 * table column, and for each row found under the table root the method reads that row's sibling
 * columns. A nested branch on color mode, sides, media size and meter type then picks which
 * counters receive the row's count. The walk stops on a missing reply, an error status, a reply
 * with other than one varbind, an end-of-view marker, or the first OID outside the table.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Samsung
    {




		/// <summary>
		/// Fills printerinfo in place and returns nothing. Most breakdown fields are updated with
		/// +=, and the method never resets them, so it adds to whatever they already hold. Calling
		/// it twice for the same device counts every row twice. If anything in the walk throws, the
		/// catch below ends it and keeps whatever has already been added.
		/// </summary>
		public void GetMetersSamsungOld(IApi api, AuditInfo printerinfo)
		{
			// The start and end trace lines use the label GetMetersSamsung rather than this
			// method's own name, so a search of the trace output has to use that label.
			if (this.withFullTrace)
			{
				this.TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetMetersSamsung", "Start"));
			}
			// Root of the walk: every OID returned must fall under this prefix to count as a row.
			// Each column OID below is built by replacing this prefix inside a returned OID, which
			// keeps the row index suffix.
			string meterTableOid = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1";
			// This is the same string as meterTableOid, so the Replace that builds countOid leaves
			// the walked OID unchanged and the count is read from the very cell the walk just
			// visited.
			string countColumnOid = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.7.1";
			// The remaining four column prefixes differ from the root only in the column position.
			// Row values are found by swapping the root prefix for one of these.
			string typeColumnOid = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.2.1";
			string mediaColumnOid = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.3.1";
			string sidesColumnOid = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.5.1";
			string colorColumnOid = "1.3.6.1.4.1.236.11.5.11.53.11.2.1.6.1";

			// Per-row scratch values. Each is overwritten for every row before use, so nothing
			// carries over from one row to the next.
			string countOid = string.Empty;
			string typeOid = string.Empty;
			string mediaOid = string.Empty;
			string sidesOid = string.Empty;
			string colorOid = string.Empty;
			// Numeric codes read from the row's columns. The branches below compare them only with
			// fixed values, and unmatched values fall through to the else branches or to no case
			// at all.
			int numberOfMeter = 0;
			int meterType = 0;
			int mediaSize = 0;
			int sides = 0;
			int colorMode = 0;
			// Result of IsLargeFormat for the current row's media code. It picks between the Large
			// and Normal counter families.
			bool isLarge = false;

			// These three are plain assignments from scalar OIDs, made before the walk starts.
			// They are therefore set even when the walk fails at once, and the per-row += updates
			// later never touch them.
			printerinfo.EngineCount.value = api.GetOidNumber("1.3.6.1.2.1.43.10.2.1.4.1.1");
			printerinfo.TotalMono.value = api.GetOidNumber("1.3.6.1.4.1.236.11.5.11.53.11.1.2.0");
			printerinfo.TotalColor.value = api.GetOidNumber("1.3.6.1.4.1.236.11.5.11.53.11.1.1.0");
			{
				// Any exception in the walk lands in the catch below and ends it. Counters already
				// added by earlier rows stay in printerinfo, so a failure partway through leaves
				// partial totals.
				try
				{
					CSnmp.IpAddress peer = new CSnmp.IpAddress(printerinfo.Ip);
					// Port, timeout and retry count all come from api rather than being fixed
					// here. A slow agent therefore affects each GetNext step and each column read
					// by the same settings.
					CSnmp.UdpTarget target = new CSnmp.UdpTarget((System.Net.IPAddress)peer, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
					CSnmp.Oid rootOid = new CSnmp.Oid(meterTableOid);
					// The walk position starts as a copy of the root. rootOid itself stays fixed
					// as the boundary that IsRootOf tests for every reply, while currentOid moves
					// forward one row at a time.
					CSnmp.Oid currentOid = (CSnmp.Oid)rootOid.Clone();
					// A single GetNext PDU is reused for every step, and its bind list is cleared
					// and refilled on each pass.
					CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);
					// The loop runs until currentOid is set to null or a break leaves it. Each
					// pass sends one request and handles at most one row.
					while (currentOid != null)
					{
						// The request id is raised only once it is nonzero, giving each reuse of
						// the PDU a new id. While it is zero it is left as it is.
						if (pdu.RequestId != 0)
						{
							pdu.RequestId++;
						}
						// Exactly one varbind, the last OID seen, is sent. The agent answers with
						// the next OID in its tree after that one, which may lie outside the
						// table.
						pdu.VbList.Clear();
						pdu.VbList.Add(currentOid);
						if (this.withFullTrace)
						{
							this.TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters loop", currentOid.ToString()));
						}

						CSnmp.SnmpPacket snmpPacket = api.Request(target, pdu);
						// A null reply ends the walk through the while condition instead of a
						// break. Either way, control next reaches target.Close.
						if (snmpPacket == null)
						{
							currentOid = null;
						}
						else
						{
							// An error status from the agent ends the walk. Rows already counted
							// keep their contributions.
							if (snmpPacket.Pdu.ErrorStatus != 0)
							{
								currentOid = null;
								break;
							}
							// Only index zero is read below, so any reply that does not hold
							// exactly one varbind is treated as the end of the walk.
							if (snmpPacket.Pdu.VbList.Count != 1)
							{
								currentOid = null;
								break;
							}
							// These exception types mean no further object exists at or after the
							// requested OID. They end the walk before the value is used as a row.
							if (snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) || snmpPacket.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
							{
								currentOid = null;
								break;
							}
							// This foreach runs exactly once here, because the check above has
							// already required exactly one varbind.
							foreach (CSnmp.Vb vb in snmpPacket.Pdu.VbList)
							{
								// Only OIDs under the table root are rows of this table. The first
								// OID beyond it means the walk has left the table, and the else
								// path below stops it.
								if (rootOid.IsRootOf(vb.Oid))
								{
									// Example: a returned OID of the root plus ".4" turns into
									// typeOid 1.3.6.1.4.1.236.11.5.11.53.11.2.1.2.1.4, so every
									// column is read for that same row index.
									countOid = vb.Oid.ToString().Replace(meterTableOid, countColumnOid);
									typeOid = vb.Oid.ToString().Replace(meterTableOid, typeColumnOid);
									mediaOid = vb.Oid.ToString().Replace(meterTableOid, mediaColumnOid);
									sidesOid = vb.Oid.ToString().Replace(meterTableOid, sidesColumnOid);
									colorOid = vb.Oid.ToString().Replace(meterTableOid, colorColumnOid);
									// Each column is fetched with its own GetOidNumber request, so
									// one row costs five further requests on top of the GetNext
									// step that found it.
									numberOfMeter = api.GetOidNumber(countOid);
									meterType = api.GetOidNumber(typeOid);
									mediaSize = api.GetOidNumber(mediaOid);
									sides = api.GetOidNumber(sidesOid);
									colorMode = api.GetOidNumber(colorOid);
									// IsLargeFormat decides from the media code which size family
									// the row uses. Large rows count twice in the broader fields
									// below and once in fields named Large.
									isLarge = this.IsLargeFormat(mediaSize);
									// A colorMode of 1 takes the color counters. Every other
									// value, zero included, goes to the mono branches further
									// down.
									if (colorMode == 1)
									{
										// A sides value of 1 uses the Simplex counters. Any other
										// value is counted as Duplex, including zero or codes that
										// are not defined.
										if (sides == 1)
										{
											// Large rows add numberOfMeter once to fields whose
											// names carry Large and twice to broader fields
											// without it. Example: a count of 100 with meterType 1
											// adds 100 to PrintLargeSimplexColor and TotalLarge,
											// but 200 to PrintSimplexColor and TotalPrint.
											if (isLarge)
											{
												// A meterType with no case here (anything but 1, 2,
												// 3, 6 and 11) adds nothing to any field. The walk
												// still moves on to the next row.
												switch (meterType)
												{
													// Case 1 updates the Print-named fields, then the
													// Simplex, Color and Large fields that the other
													// cases in this switch share.
													case 1:
														printerinfo.PrintLargeSimplexColor.value += numberOfMeter;
														printerinfo.PrintSimplexLarge.value += numberOfMeter;
														// Doubled because this field has no size split. The
														// Large-named fields just above and below take the
														// single count.
														printerinfo.PrintSimplexColor.value += numberOfMeter * 2;
														printerinfo.SimplexPrint.value += numberOfMeter * 2;
														printerinfo.PrintColorLarge.value += numberOfMeter;
														printerinfo.LargePrint.value += numberOfMeter;
														printerinfo.TotalPrintColor.value += numberOfMeter * 2;
														printerinfo.TotalPrint.value += numberOfMeter * 2;
														printerinfo.SimplexColorLarge.value += numberOfMeter;
														printerinfo.SimplexLarge.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter * 2;
														printerinfo.TotalSimplex.value += numberOfMeter * 2;
														printerinfo.LargeColor.value += numberOfMeter;
														printerinfo.TotalLarge.value += numberOfMeter;
														break;
													// Case 2 mirrors case 1 field for field, with
													// Copy-named fields in place of Print-named ones.
													// The shared Simplex, Color and Large fields get the
													// same amounts as in case 1.
													case 2:
														printerinfo.CopyLargeSimplexColor.value += numberOfMeter;
														printerinfo.CopySimplexLarge.value += numberOfMeter;
														printerinfo.CopySimplexColor.value += numberOfMeter * 2;
														printerinfo.SimplexCopy.value += numberOfMeter * 2;
														printerinfo.CopyColorLarge.value += numberOfMeter;
														printerinfo.LargeCopy.value += numberOfMeter;
														printerinfo.TotalCopyColor.value += numberOfMeter * 2;
														printerinfo.TotalCopy.value += numberOfMeter * 2;
														printerinfo.SimplexColorLarge.value += numberOfMeter;
														printerinfo.SimplexLarge.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter * 2;
														printerinfo.TotalSimplex.value += numberOfMeter * 2;
														printerinfo.LargeColor.value += numberOfMeter;
														printerinfo.TotalLarge.value += numberOfMeter;
														break;
													// Case 3 has no color or size split of its own. It
													// adds double to TotalFax and then the same shared
													// fields as cases 1 and 2.
													case 3:
														printerinfo.TotalFax.value += numberOfMeter * 2;
														printerinfo.SimplexColorLarge.value += numberOfMeter;
														printerinfo.SimplexLarge.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter * 2;
														printerinfo.TotalSimplex.value += numberOfMeter * 2;
														printerinfo.LargeColor.value += numberOfMeter;
														printerinfo.TotalLarge.value += numberOfMeter;
														break;
													// Case 6 adds double to both TotalOther and
													// TotalOtherColor, then updates the same shared
													// fields as the cases above.
													case 6:
														printerinfo.TotalOther.value += numberOfMeter * 2;
														printerinfo.TotalOtherColor.value += numberOfMeter * 2;
														printerinfo.SimplexColorLarge.value += numberOfMeter;
														printerinfo.SimplexLarge.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter * 2;
														printerinfo.TotalSimplex.value += numberOfMeter * 2;
														printerinfo.LargeColor.value += numberOfMeter;
														printerinfo.TotalLarge.value += numberOfMeter;
														break;
													// Case 11 adds the count once, and only to
													// TotalScan. There is no doubling and none of the
													// shared fields, so it never feeds TotalSimplex,
													// TotalLarge or any color total.
													case 11:
														printerinfo.TotalScan.value += numberOfMeter;
														break;
												}
											}
											else
											{
												// Non-large rows add numberOfMeter once to every
												// field, with Normal-named fields in place of Large
												// ones. Example: a count of 100 with meterType 2
												// adds 100 to CopyNormalSimplexColor, TotalCopy and
												// TotalNormal.
												switch (meterType)
												{
													// TotalPrint and TotalSimplex here take the single
													// count, while the large branch above adds double to
													// them. Both branches feed the same totals.
													case 1:
														printerinfo.PrintNormalSimplexColor.value += numberOfMeter;
														printerinfo.PrintSimplexNormal.value += numberOfMeter;
														printerinfo.PrintSimplexColor.value += numberOfMeter;
														printerinfo.SimplexPrint.value += numberOfMeter;
														printerinfo.PrintColorNormal.value += numberOfMeter;
														printerinfo.NormalPrint.value += numberOfMeter;
														printerinfo.TotalPrintColor.value += numberOfMeter;
														printerinfo.TotalPrint.value += numberOfMeter;
														printerinfo.SimplexColorNormal.value += numberOfMeter;
														printerinfo.SimplexNormal.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter;
														printerinfo.TotalSimplex.value += numberOfMeter;
														printerinfo.NormalColor.value += numberOfMeter;
														printerinfo.TotalNormal.value += numberOfMeter;
														break;
													case 2:
														printerinfo.CopyNormalSimplexColor.value += numberOfMeter;
														printerinfo.CopySimplexNormal.value += numberOfMeter;
														printerinfo.CopySimplexColor.value += numberOfMeter;
														printerinfo.SimplexCopy.value += numberOfMeter;
														printerinfo.CopyColorNormal.value += numberOfMeter;
														printerinfo.NormalCopy.value += numberOfMeter;
														printerinfo.TotalCopyColor.value += numberOfMeter;
														printerinfo.TotalCopy.value += numberOfMeter;
														printerinfo.SimplexColorNormal.value += numberOfMeter;
														printerinfo.SimplexNormal.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter;
														printerinfo.TotalSimplex.value += numberOfMeter;
														printerinfo.NormalColor.value += numberOfMeter;
														printerinfo.TotalNormal.value += numberOfMeter;
														break;
													case 3:
														printerinfo.TotalFax.value += numberOfMeter;
														printerinfo.SimplexColorNormal.value += numberOfMeter;
														printerinfo.SimplexNormal.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter;
														printerinfo.TotalSimplex.value += numberOfMeter;
														printerinfo.NormalColor.value += numberOfMeter;
														printerinfo.TotalNormal.value += numberOfMeter;
														break;
													case 6:
														printerinfo.TotalOther.value += numberOfMeter;
														printerinfo.TotalOtherColor.value += numberOfMeter;
														printerinfo.SimplexColorNormal.value += numberOfMeter;
														printerinfo.SimplexNormal.value += numberOfMeter;
														printerinfo.SimplexColor.value += numberOfMeter;
														printerinfo.TotalSimplex.value += numberOfMeter;
														printerinfo.NormalColor.value += numberOfMeter;
														printerinfo.TotalNormal.value += numberOfMeter;
														break;
													case 11:
														printerinfo.TotalScan.value += numberOfMeter;
														break;
												}
											}
										}
										else if (isLarge)
										{
											// Duplex large color follows the same layout as the
											// simplex large branch. Duplex-named fields replace
											// Simplex ones, and the single and double amounts fall
											// on the matching fields.
											switch (meterType)
											{
												// Example: a count of 50 adds 50 to
												// PrintLargeDuplexColor, PrintDuplexLarge and
												// DuplexLarge, and 100 to PrintDuplexColor,
												// DuplexPrint and TotalDuplex.
												case 1:
													printerinfo.PrintLargeDuplexColor.value += numberOfMeter;
													printerinfo.PrintDuplexLarge.value += numberOfMeter;
													printerinfo.PrintDuplexColor.value += numberOfMeter * 2;
													printerinfo.DuplexPrint.value += numberOfMeter * 2;
													printerinfo.PrintColorLarge.value += numberOfMeter;
													printerinfo.LargePrint.value += numberOfMeter;
													printerinfo.TotalPrintColor.value += numberOfMeter * 2;
													printerinfo.TotalPrint.value += numberOfMeter * 2;
													printerinfo.DuplexColorLarge.value += numberOfMeter;
													printerinfo.DuplexLarge.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter * 2;
													printerinfo.TotalDuplex.value += numberOfMeter * 2;
													printerinfo.LargeColor.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 2:
													printerinfo.CopyLargeDuplexColor.value += numberOfMeter;
													printerinfo.CopyDuplexLarge.value += numberOfMeter;
													printerinfo.CopyDuplexColor.value += numberOfMeter * 2;
													printerinfo.DuplexCopy.value += numberOfMeter * 2;
													printerinfo.CopyColorLarge.value += numberOfMeter;
													printerinfo.LargeCopy.value += numberOfMeter;
													printerinfo.TotalCopyColor.value += numberOfMeter * 2;
													printerinfo.TotalCopy.value += numberOfMeter * 2;
													printerinfo.DuplexColorLarge.value += numberOfMeter;
													printerinfo.DuplexLarge.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter * 2;
													printerinfo.TotalDuplex.value += numberOfMeter * 2;
													printerinfo.LargeColor.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 3:
													printerinfo.TotalFax.value += numberOfMeter * 2;
													printerinfo.DuplexColorLarge.value += numberOfMeter;
													printerinfo.DuplexLarge.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter * 2;
													printerinfo.TotalDuplex.value += numberOfMeter * 2;
													printerinfo.LargeColor.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 6:
													printerinfo.TotalOther.value += numberOfMeter * 2;
													printerinfo.TotalOtherColor.value += numberOfMeter * 2;
													printerinfo.DuplexColorLarge.value += numberOfMeter;
													printerinfo.DuplexLarge.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter * 2;
													printerinfo.TotalDuplex.value += numberOfMeter * 2;
													printerinfo.LargeColor.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 11:
													printerinfo.TotalScan.value += numberOfMeter;
													break;
											}
										}
										else
										{
											// Duplex normal color: every field in every case gets
											// the count once.
											switch (meterType)
											{
												case 1:
													printerinfo.PrintNormalDuplexColor.value += numberOfMeter;
													printerinfo.PrintDuplexNormal.value += numberOfMeter;
													printerinfo.PrintDuplexColor.value += numberOfMeter;
													printerinfo.DuplexPrint.value += numberOfMeter;
													printerinfo.PrintColorNormal.value += numberOfMeter;
													printerinfo.NormalPrint.value += numberOfMeter;
													printerinfo.TotalPrintColor.value += numberOfMeter;
													printerinfo.TotalPrint.value += numberOfMeter;
													printerinfo.DuplexColorNormal.value += numberOfMeter;
													printerinfo.DuplexNormal.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter;
													printerinfo.TotalDuplex.value += numberOfMeter;
													printerinfo.NormalColor.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 2:
													printerinfo.CopyNormalDuplexColor.value += numberOfMeter;
													printerinfo.CopyDuplexNormal.value += numberOfMeter;
													printerinfo.CopyDuplexColor.value += numberOfMeter;
													printerinfo.DuplexCopy.value += numberOfMeter;
													printerinfo.CopyColorNormal.value += numberOfMeter;
													printerinfo.NormalCopy.value += numberOfMeter;
													printerinfo.TotalCopyColor.value += numberOfMeter;
													printerinfo.TotalCopy.value += numberOfMeter;
													printerinfo.DuplexColorNormal.value += numberOfMeter;
													printerinfo.DuplexNormal.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter;
													printerinfo.TotalDuplex.value += numberOfMeter;
													printerinfo.NormalColor.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 3:
													printerinfo.TotalFax.value += numberOfMeter;
													printerinfo.DuplexColorNormal.value += numberOfMeter;
													printerinfo.DuplexNormal.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter;
													printerinfo.TotalDuplex.value += numberOfMeter;
													printerinfo.NormalColor.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 6:
													printerinfo.TotalOther.value += numberOfMeter;
													printerinfo.TotalOtherColor.value += numberOfMeter;
													printerinfo.DuplexColorNormal.value += numberOfMeter;
													printerinfo.DuplexNormal.value += numberOfMeter;
													printerinfo.DuplexColor.value += numberOfMeter;
													printerinfo.TotalDuplex.value += numberOfMeter;
													printerinfo.NormalColor.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 11:
													printerinfo.TotalScan.value += numberOfMeter;
													break;
											}
										}
									}
									else if (sides == 1)
									{
										// Mono side of the tree. The four branches below repeat
										// the color ones with Mono-named fields, keeping the same
										// doubling for large rows and the same unsplit TotalFax
										// and TotalScan.
										if (isLarge)
										{
											// Example: meterType 6 with a count of 30 adds 60 to
											// TotalOther, TotalOtherMono, SimplexMono and
											// TotalSimplex. It adds 30 to SimplexMonoLarge,
											// SimplexLarge, LargeMono and TotalLarge.
											switch (meterType)
											{
												case 1:
													printerinfo.PrintLargeSimplexMono.value += numberOfMeter;
													printerinfo.PrintSimplexLarge.value += numberOfMeter;
													printerinfo.PrintSimplexMono.value += numberOfMeter * 2;
													printerinfo.SimplexPrint.value += numberOfMeter * 2;
													printerinfo.PrintMonoLarge.value += numberOfMeter;
													printerinfo.LargePrint.value += numberOfMeter;
													printerinfo.TotalPrintMono.value += numberOfMeter * 2;
													printerinfo.TotalPrint.value += numberOfMeter * 2;
													printerinfo.SimplexMonoLarge.value += numberOfMeter;
													printerinfo.SimplexLarge.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter * 2;
													printerinfo.TotalSimplex.value += numberOfMeter * 2;
													printerinfo.LargeMono.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 2:
													printerinfo.CopyLargeSimplexMono.value += numberOfMeter;
													printerinfo.CopySimplexLarge.value += numberOfMeter;
													printerinfo.CopySimplexMono.value += numberOfMeter * 2;
													printerinfo.SimplexCopy.value += numberOfMeter * 2;
													printerinfo.CopyMonoLarge.value += numberOfMeter;
													printerinfo.LargeCopy.value += numberOfMeter;
													printerinfo.TotalCopyMono.value += numberOfMeter * 2;
													printerinfo.TotalCopy.value += numberOfMeter * 2;
													printerinfo.SimplexMonoLarge.value += numberOfMeter;
													printerinfo.SimplexLarge.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter * 2;
													printerinfo.TotalSimplex.value += numberOfMeter * 2;
													printerinfo.LargeMono.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 3:
													printerinfo.TotalFax.value += numberOfMeter * 2;
													printerinfo.SimplexMonoLarge.value += numberOfMeter;
													printerinfo.SimplexLarge.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter * 2;
													printerinfo.TotalSimplex.value += numberOfMeter * 2;
													printerinfo.LargeMono.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 6:
													printerinfo.TotalOther.value += numberOfMeter * 2;
													printerinfo.TotalOtherMono.value += numberOfMeter * 2;
													printerinfo.SimplexMonoLarge.value += numberOfMeter;
													printerinfo.SimplexLarge.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter * 2;
													printerinfo.TotalSimplex.value += numberOfMeter * 2;
													printerinfo.LargeMono.value += numberOfMeter;
													printerinfo.TotalLarge.value += numberOfMeter;
													break;
												case 11:
													printerinfo.TotalScan.value += numberOfMeter;
													break;
											}
										}
										else
										{
											// Simplex normal mono: single amounts throughout, the
											// same as the simplex normal color branch but with
											// Mono-named fields.
											switch (meterType)
											{
												case 1:
													printerinfo.PrintNormalSimplexMono.value += numberOfMeter;
													printerinfo.PrintSimplexNormal.value += numberOfMeter;
													printerinfo.PrintSimplexMono.value += numberOfMeter;
													printerinfo.SimplexPrint.value += numberOfMeter;
													printerinfo.PrintMonoNormal.value += numberOfMeter;
													printerinfo.NormalPrint.value += numberOfMeter;
													printerinfo.TotalPrintMono.value += numberOfMeter;
													printerinfo.TotalPrint.value += numberOfMeter;
													printerinfo.SimplexMonoNormal.value += numberOfMeter;
													printerinfo.SimplexNormal.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter;
													printerinfo.TotalSimplex.value += numberOfMeter;
													printerinfo.NormalMono.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 2:
													printerinfo.CopyNormalSimplexMono.value += numberOfMeter;
													printerinfo.CopySimplexNormal.value += numberOfMeter;
													printerinfo.CopySimplexMono.value += numberOfMeter;
													printerinfo.SimplexCopy.value += numberOfMeter;
													printerinfo.CopyMonoNormal.value += numberOfMeter;
													printerinfo.NormalCopy.value += numberOfMeter;
													printerinfo.TotalCopyMono.value += numberOfMeter;
													printerinfo.TotalCopy.value += numberOfMeter;
													printerinfo.SimplexMonoNormal.value += numberOfMeter;
													printerinfo.SimplexNormal.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter;
													printerinfo.TotalSimplex.value += numberOfMeter;
													printerinfo.NormalMono.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 3:
													printerinfo.TotalFax.value += numberOfMeter;
													printerinfo.SimplexMonoNormal.value += numberOfMeter;
													printerinfo.SimplexNormal.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter;
													printerinfo.TotalSimplex.value += numberOfMeter;
													printerinfo.NormalMono.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 6:
													printerinfo.TotalOther.value += numberOfMeter;
													printerinfo.TotalOtherMono.value += numberOfMeter;
													printerinfo.SimplexMonoNormal.value += numberOfMeter;
													printerinfo.SimplexNormal.value += numberOfMeter;
													printerinfo.SimplexMono.value += numberOfMeter;
													printerinfo.TotalSimplex.value += numberOfMeter;
													printerinfo.NormalMono.value += numberOfMeter;
													printerinfo.TotalNormal.value += numberOfMeter;
													break;
												case 11:
													printerinfo.TotalScan.value += numberOfMeter;
													break;
											}
										}
									}
									else if (isLarge)
									{
										// Duplex large mono: doubled amounts on the broader
										// fields, single amounts on fields named Large.
										switch (meterType)
										{
											case 1:
												printerinfo.PrintLargeDuplexMono.value += numberOfMeter;
												printerinfo.PrintDuplexLarge.value += numberOfMeter;
												printerinfo.PrintDuplexMono.value += numberOfMeter * 2;
												printerinfo.DuplexPrint.value += numberOfMeter * 2;
												printerinfo.PrintMonoLarge.value += numberOfMeter;
												printerinfo.LargePrint.value += numberOfMeter;
												printerinfo.TotalPrintMono.value += numberOfMeter * 2;
												printerinfo.TotalPrint.value += numberOfMeter * 2;
												printerinfo.DuplexMonoLarge.value += numberOfMeter;
												printerinfo.DuplexLarge.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter * 2;
												printerinfo.TotalDuplex.value += numberOfMeter * 2;
												printerinfo.LargeMono.value += numberOfMeter;
												printerinfo.TotalLarge.value += numberOfMeter;
												break;
											case 2:
												printerinfo.CopyLargeDuplexMono.value += numberOfMeter;
												printerinfo.CopyDuplexLarge.value += numberOfMeter;
												printerinfo.CopyDuplexMono.value += numberOfMeter * 2;
												printerinfo.DuplexCopy.value += numberOfMeter * 2;
												printerinfo.CopyMonoLarge.value += numberOfMeter;
												printerinfo.LargeCopy.value += numberOfMeter;
												printerinfo.TotalCopyMono.value += numberOfMeter * 2;
												printerinfo.TotalCopy.value += numberOfMeter * 2;
												printerinfo.DuplexMonoLarge.value += numberOfMeter;
												printerinfo.DuplexLarge.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter * 2;
												printerinfo.TotalDuplex.value += numberOfMeter * 2;
												printerinfo.LargeMono.value += numberOfMeter;
												printerinfo.TotalLarge.value += numberOfMeter;
												break;
											case 3:
												printerinfo.TotalFax.value += numberOfMeter * 2;
												printerinfo.DuplexMonoLarge.value += numberOfMeter;
												printerinfo.DuplexLarge.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter * 2;
												printerinfo.TotalDuplex.value += numberOfMeter * 2;
												printerinfo.LargeMono.value += numberOfMeter;
												printerinfo.TotalLarge.value += numberOfMeter;
												break;
											case 6:
												printerinfo.TotalOther.value += numberOfMeter * 2;
												printerinfo.TotalOtherMono.value += numberOfMeter * 2;
												printerinfo.DuplexMonoLarge.value += numberOfMeter;
												printerinfo.DuplexLarge.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter * 2;
												printerinfo.TotalDuplex.value += numberOfMeter * 2;
												printerinfo.LargeMono.value += numberOfMeter;
												printerinfo.TotalLarge.value += numberOfMeter;
												break;
											case 11:
												printerinfo.TotalScan.value += numberOfMeter;
												break;
										}
									}
									else
									{
										// Duplex normal mono is the final combination. It is
										// reached when colorMode is not 1, sides is not 1 and the
										// media is not large, so unexpected codes for any of the
										// three land here.
										switch (meterType)
										{
											case 1:
												printerinfo.PrintNormalDuplexMono.value += numberOfMeter;
												printerinfo.PrintDuplexNormal.value += numberOfMeter;
												printerinfo.PrintDuplexMono.value += numberOfMeter;
												printerinfo.DuplexPrint.value += numberOfMeter;
												printerinfo.PrintMonoNormal.value += numberOfMeter;
												printerinfo.NormalPrint.value += numberOfMeter;
												printerinfo.TotalPrintMono.value += numberOfMeter;
												printerinfo.TotalPrint.value += numberOfMeter;
												printerinfo.DuplexMonoNormal.value += numberOfMeter;
												printerinfo.DuplexNormal.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter;
												printerinfo.TotalDuplex.value += numberOfMeter;
												printerinfo.NormalMono.value += numberOfMeter;
												printerinfo.TotalNormal.value += numberOfMeter;
												break;
											case 2:
												printerinfo.CopyNormalDuplexMono.value += numberOfMeter;
												printerinfo.CopyDuplexNormal.value += numberOfMeter;
												printerinfo.CopyDuplexMono.value += numberOfMeter;
												printerinfo.DuplexCopy.value += numberOfMeter;
												printerinfo.CopyMonoNormal.value += numberOfMeter;
												printerinfo.NormalCopy.value += numberOfMeter;
												printerinfo.TotalCopyMono.value += numberOfMeter;
												printerinfo.TotalCopy.value += numberOfMeter;
												printerinfo.DuplexMonoNormal.value += numberOfMeter;
												printerinfo.DuplexNormal.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter;
												printerinfo.TotalDuplex.value += numberOfMeter;
												printerinfo.NormalMono.value += numberOfMeter;
												printerinfo.TotalNormal.value += numberOfMeter;
												break;
											case 3:
												printerinfo.TotalFax.value += numberOfMeter;
												printerinfo.DuplexMonoNormal.value += numberOfMeter;
												printerinfo.DuplexNormal.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter;
												printerinfo.TotalDuplex.value += numberOfMeter;
												printerinfo.NormalMono.value += numberOfMeter;
												printerinfo.TotalNormal.value += numberOfMeter;
												break;
											case 6:
												printerinfo.TotalOther.value += numberOfMeter;
												printerinfo.TotalOtherMono.value += numberOfMeter;
												printerinfo.DuplexMonoNormal.value += numberOfMeter;
												printerinfo.DuplexNormal.value += numberOfMeter;
												printerinfo.DuplexMono.value += numberOfMeter;
												printerinfo.TotalDuplex.value += numberOfMeter;
												printerinfo.NormalMono.value += numberOfMeter;
												printerinfo.TotalNormal.value += numberOfMeter;
												break;

											// TotalScan gets the same single count in all eight
											// branches, whatever color, sides or size the row
											// reports.
											case 11:
												printerinfo.TotalScan.value += numberOfMeter;
												break;
										}
									}
									// The row's OID becomes the next GetNext argument, and this is
									// what moves the walk forward one row per pass.
									currentOid = vb.Oid;
									// This continue only ends the current foreach pass and skips
									// the null assignment below. The while loop then sends the
									// next request.
									continue;
								}
								// Reached only for an OID outside the table. Setting it to null
								// ends the while loop after this reply.
								currentOid = null;
							}
						}
					}
					// Every way out of the loop above reaches this call, including the break
					// statements, because they leave only the while loop.
					target.Close();
				}
				catch (Exception ex)
				{
					// Without full trace the exception is dropped with no log line, and the method
					// goes on to return with whatever counts were already gathered.
					if (this.withFullTrace)
					{
						this.TTrace.Log(TTraceLevel.ERROR, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "Meters loop", ex.Message));
					}
				}
			}
			// The end line is logged whether the walk finished or was caught, so an end line in
			// the trace does not mean the table was fully read.
			if (this.withFullTrace)
			{
				this.TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", this.ipIndex, this.logManufacturer, "GetMetersSamsung", "End"));
			}
		}
	}
}
