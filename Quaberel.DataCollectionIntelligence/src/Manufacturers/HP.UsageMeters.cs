/*
 * Reads HP page-usage counters by walking one SNMP subtree with GetNext requests, sums each
 * counter into running totals chosen by a type keyword, and then stores the rounded totals on the
 * audit record. Each returned counter is decoded either as a 4-byte float or through a hex
 * conversion on the api object. It may be paired with a multiplier read from a parallel unit
 * subtree at the same index. That multiplier can scale the count, and it also decides whether the
 * count lands in the normal or the large media bucket. The keyword selects both which sums grow
 * during the walk and which AuditInfo fields are written afterwards, so one call fills only one
 * group of fields.
 */
using System;
using Quaberel.DataCollectionIntelligence.Functions;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models;
using System.Net;


using System.Security.Cryptography.X509Certificates;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class HP
    {

        /// <summary>
        /// Walks every entry under defaultOid and writes the totals for the group named by
        /// typeObject into printerinfo. Only members of printerinfo are assigned; the reference
        /// itself is never replaced. A non-empty oidForUnit names the parallel subtree of
        /// per-counter multipliers. mustApplyUnit decides whether a multiplier scales the count or
        /// only picks its bucket. An unrecognised typeObject still walks the subtree but writes
        /// nothing back.
        /// </summary>
        private void ReadUsageMetersFromMib(IApi api, ref AuditInfo printerinfo, String defaultOid, String oidForUnit,String typeObject,bool mustApplyUnit)
        {
            // Holds the unit OID text rebuilt for the current counter; it is only set when
            // oidForUnit is given.
            string currentUnit = string.Empty;
            // lunit is the raw multiplier, used only for the large/normal thresholds.
            // lunitForNormal is the factor actually multiplied into the sums, and it is 1 unless
            // mustApplyUnit is set.
            double lunit = 0;
            double lunitForNormal = 0;

            // Decoded value of the current counter, reset to 0 before each varbind is decoded.
            double loidValue = 0;

            // Engine totals: the overall sum, plus the normal and large split filled only for the
            // "engine" keyword.
            double lengineCount = 0;
            double lengineNormalCount = 0;
            double lengineLargeCount = 0;

            // Mono and color totals used by the engine and full keywords.
            double ltotalMono = 0;
            double ltotalColor = 0;

            // Normal-size split of the mono and color totals, chosen when lunit is 1.5 or below.
            double lnormalMono = 0;
            double lnormalColor = 0;

            // Large-size split, chosen when lunit is above 1.5.
            double llargeMono = 0;
            double llargeColor = 0;

            // Print-only mono totals, fed only by "engineprintmono".
            double ltotalPrintMono = 0;

            double lnormalPrintMono = 0;

            double llargePrintMono = 0;

            // Simplex and duplex sums split by color and size. The plain, mono and print variants
            // of each keyword all share the mono accumulators.
            double lsimplexMonoNormal = 0;
                double lsimplexMonoLarge = 0;
                double lsimplexColorNormal = 0;
                double lsimplexColorLarge = 0;
                double lduplexMonoNormal = 0;
                double lduplexMonoLarge = 0;
                double lduplexColorNormal = 0;
                double lduplexColorLarge = 0;
                double ltotalScan = 0;

            // Trace lines are emitted only when withFullTrace is set; they are tagged with ipIndex
            // and logManufacturer.
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "HP_ReadUsagePage", "Start"));

            try
            {
                // The SNMP target takes its port, timeout and retry count from the api object, so
                // those settings apply to every request in this walk.
                CSnmp.IpAddress LPtrIP = new CSnmp.IpAddress(printerinfo.Ip);
                CSnmp.UdpTarget Target = new CSnmp.UdpTarget((IPAddress)LPtrIP, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                // root stays fixed and is used to tell whether a returned OID still lies inside
                // the walked subtree. lastOid starts as a copy of it and is then replaced by each
                // returned OID, so the next GetNext asks for the entry after it.
                CSnmp.Oid root = new CSnmp.Oid(defaultOid);
                CSnmp.Oid lastOid = (CSnmp.Oid)root.Clone();

                // A single GetNext PDU is reused for every step of the walk.
                CSnmp.Pdu pdu = new CSnmp.Pdu(CSnmp.PduType.GetNext);

                // The loop ends only when lastOid becomes null or a break is hit.
                while (lastOid != null)
                {
                    // A non-zero request id is advanced before each resend, so successive requests
                    // carry different ids; a zero id is left unchanged.
                    if (pdu.RequestId != 0)
                        pdu.RequestId += 1;

                    // Clearing the list first makes each request carry exactly one OID, the last
                    // one seen.
                    pdu.VbList.Clear();

                    pdu.VbList.Add(lastOid);

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "HP_ReadUsagePage", lastOid.ToString()));

                    // Each request goes through api.Request. A null reply is treated as the end of
                    // the walk, and sums gathered so far are still written.
                    SnmpPacket rs = api.Request(Target, pdu);

                    if (rs == null)
                    {
                        lastOid = null;
                        break;
                    }
                    else
                    {
                        // Any non-zero error status stops the walk without adding the reply.
                        if (rs.Pdu.ErrorStatus != 0)
                        {
                            lastOid = null;
                            break;
                        }
                        else
                        {
                            // A reply must hold exactly one varbind; anything else ends the walk.
                            if (rs.Pdu.VbList.Count != 1)
                            {
                                lastOid = null;
                                break;
                            }
                            else
                            {
                                // NoSuchInstance, NoSuchObject and EndOfMibView values mean there
                                // is nothing further to read, so the walk stops.
                                if (rs.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) || rs.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) || rs.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                                {
                                    lastOid = null;
                                    break;
                                }
                                else
                                { 
                                    // After the checks above the list has exactly one entry, so
                                    // this loop body runs once per reply.
                                    foreach (CSnmp.Vb v in rs.Pdu.VbList)
                                    {
                                        // GetNext returns the next OID in the whole MIB. Once it
                                        // steps past the subtree, the else branch clears lastOid
                                        // and the walk ends.
                                        if (root.IsRootOf(v.Oid))
                                        {
                                            if (rs.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchInstance) || rs.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.NoSuchObject) || rs.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                                            {
                                                lastOid = null;
                                                break;
                                            }
                                            else
                                            {
                                                // Reset so a value from the previous counter can
                                                // never leak into this one.
                                                loidValue = 0;
                                                OctetString cur_oct = v.Value as OctetString;
                                                // A 4-byte octet string is read as a float. If that
                                                // throws, and also for any other type or length, the
                                                // value's text is handed to
                                                // ConvertHexaToDoubleForHp.
                                                if (cur_oct != null && cur_oct.Length == 4)
                                                {
                                                    try
                                                    {
                                                        loidValue = cur_oct.ToFloat();
                                                    }
                                                    catch
                                                    {
                                                        loidValue = api.ConvertHexaToDoubleForHp(v.Value.ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    loidValue = api.ConvertHexaToDoubleForHp(v.Value.ToString());
                                                }

                                                // Without a unit subtree both multipliers are 1.
                                                // Every counter is then counted once and falls in
                                                // the normal bucket, since 1 is not above 1.5 or 3.
                                                if (String.IsNullOrEmpty(oidForUnit))
                                                {
                                                    lunit = 1;
                                                    lunitForNormal = 1;
                                                }
                                                else
                                                {
                                                    // The unit OID is built by textually replacing
                                                    // defaultOid with oidForUnit in the returned OID, so
                                                    // the index suffix is kept. For example, with
                                                    // defaultOid "P.1", oidForUnit "P.2" and a returned
                                                    // "P.1.7", the unit is read from "P.2.7".
                                                    currentUnit = v.Oid.ToString().Replace(defaultOid, oidForUnit);
                                                    lunit = api.GetOidDoubleForHP(currentUnit);
                                                    // A negative unit is replaced by 1. A zero unit is
                                                    // kept, so with mustApplyUnit set that counter then
                                                    // adds nothing.
                                                    if (lunit < 0)
                                                    {
                                                        lunit = 1;
                                                    }

                                                    lunitForNormal = 1;
                                                    // Example: counter 100 with unit 2 adds 200 when
                                                    // mustApplyUnit is set, or 100 otherwise. Either way
                                                    // it goes to the large bucket, because lunit itself
                                                    // is 2.
                                                    if (mustApplyUnit) lunitForNormal = lunit;
                                                }

                                                // Keywords are compared by exact, case-sensitive
                                                // string equality; a keyword that matches no branch
                                                // adds nothing. This keyword feeds the engine, mono
                                                // and print-mono totals, plus the normal or large
                                                // split of both mono sums.
                                                if (typeObject == "engineprintmono")
                                                {
                                                    lengineCount = lengineCount + (loidValue * lunitForNormal);
                                                    ltotalMono = ltotalMono + (loidValue * lunitForNormal);
                                                    ltotalPrintMono = ltotalPrintMono + (loidValue * lunitForNormal);
                                                    // Writes the raw value, the factor, the product and
                                                    // the running engine count to the console for each
                                                    // counter.
                                                    Console.WriteLine("[" + loidValue.ToString() + "] - [" + lunitForNormal.ToString() + "] - [" + (loidValue * lunitForNormal).ToString() + "] - [" + lengineCount.ToString() + "]");
                                                    // Units above 1.5 are classed as large media; 1.5
                                                    // itself counts as normal.
                                                    if (lunit > 1.5)
                                                    {
                                                        llargeMono = llargeMono + (loidValue * lunitForNormal);
                                                        llargePrintMono = llargePrintMono + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lnormalMono = lnormalMono + (loidValue * lunitForNormal);
                                                        lnormalPrintMono = lnormalPrintMono + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                // Adds to the engine total and to its normal or
                                                // large share. TotalNormal and TotalLarge are filled
                                                // from this split.
                                                if (typeObject == "engine")
                                                {
                                                    lengineCount = lengineCount + (loidValue * lunitForNormal);
                                                    if (lunit > 1.5)
                                                        lengineLargeCount = lengineLargeCount + (loidValue * lunitForNormal);
                                                    else
                                                        lengineNormalCount = lengineNormalCount + (loidValue * lunitForNormal);
                                                }

                                                // Ignores the unit entirely and adds the raw value
                                                // to both the engine and mono totals, even when a
                                                // unit subtree is given.
                                                if (typeObject == "enginemono")
                                                {
                                                    lengineCount = lengineCount + ((loidValue));
                                                    ltotalMono = ltotalMono + ((loidValue));
                                                }

                                                // Adds the scaled mono count to the total and to one
                                                // size bucket, using the 1.5 threshold.
                                                if (typeObject == "fullmono")
                                                {
                                                    ltotalMono = ltotalMono + (loidValue * lunitForNormal);
                                                    if (lunit > 1.5)
                                                        llargeMono = llargeMono + (loidValue * lunitForNormal);
                                                    else
                                                        lnormalMono = lnormalMono + (loidValue * lunitForNormal);
                                                }

                                                // Same as the mono case, but feeding the color sums.
                                                if (typeObject == "fullcolor")
                                                {
                                                    ltotalColor = ltotalColor + (loidValue * lunitForNormal);
                                                    if (lunit > 1.5)
                                                        llargeColor = llargeColor + (loidValue * lunitForNormal);
                                                    else
                                                        lnormalColor = lnormalColor + (loidValue * lunitForNormal);
                                                }

                                                // "simplex", "simplexmono" and "simplexprint"
                                                // accumulate identically into the mono simplex sums;
                                                // they differ only in which fields are written at
                                                // the end.
                                                if (typeObject == "simplex")
                                                {
                                                    if (lunit > 1.5)
                                                    {
                                                        lsimplexMonoLarge = lsimplexMonoLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lsimplexMonoNormal = lsimplexMonoNormal + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                if (typeObject == "simplexmono")
                                                {
                                                    if (lunit > 1.5)
                                                    {
                                                        lsimplexMonoLarge = lsimplexMonoLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lsimplexMonoNormal = lsimplexMonoNormal + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                // Color simplex counts use the same 1.5 threshold as
                                                // the mono ones.
                                                if (typeObject == "simplexcolor")
                                                {
                                                    if (lunit > 1.5)
                                                    {
                                                        lsimplexColorLarge = lsimplexColorLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lsimplexColorNormal = lsimplexColorNormal + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                if (typeObject == "simplexprint")
                                                {
                                                    if (lunit > 1.5)
                                                    {
                                                        lsimplexMonoLarge = lsimplexMonoLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lsimplexMonoNormal = lsimplexMonoNormal + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                // Duplex keywords use a threshold of 3 rather than
                                                // 1.5. A unit of 2 is therefore normal here but
                                                // would be large for simplex.
                                                if (typeObject == "duplex")
                                                {
                                                    if (lunit > 3)
                                                    {
                                                        lduplexMonoLarge = lduplexMonoLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lduplexMonoNormal = lduplexMonoNormal + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                // Same accumulation as "duplex"; the two keywords
                                                // also write the same fields at the end.
                                                if (typeObject == "duplexmono")
                                                {
                                                    if (lunit > 3)
                                                    {
                                                        lduplexMonoLarge = lduplexMonoLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lduplexMonoNormal = lduplexMonoNormal + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                // Color duplex counts use the same threshold of 3.
                                                if (typeObject == "duplexcolor")
                                                {
                                                    if (lunit > 3)
                                                    {
                                                        lduplexColorLarge = lduplexColorLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lduplexColorNormal = lduplexColorNormal + (loidValue * lunitForNormal);
                                                    }
                                                }

                                                // Shares the mono duplex sums with "duplex"; only
                                                // the output fields differ.
                                                if (typeObject == "duplexprint")
                                                {
                                                    if (lunit > 3)
                                                    {
                                                        lduplexMonoLarge = lduplexMonoLarge + (loidValue * lunitForNormal);
                                                    }
                                                    else
                                                    {
                                                        lduplexMonoNormal = lduplexMonoNormal + (loidValue * lunitForNormal);
                                                    }
                                                }



                                                // Scan counts are summed with no size split.
                                                if (typeObject == "scan")
                                                {
                                                    ltotalScan = ltotalScan + (loidValue * lunitForNormal);
                                                }
                                                // Advancing to this OID is what makes the next
                                                // GetNext continue the walk.
                                                lastOid = v.Oid;
                                            }
                                        }
                                        else
                                        {
                                            // The first OID outside the subtree is not added, and
                                            // clearing lastOid ends the while loop.
                                            lastOid = null;
                                        }
                                    }                                
                                }
                            }
                        }
                    }
                }

                // Reached only when the walk ends by one of the breaks or null checks above.
                Target.Close();
            }
            catch (Exception e)
            {
                // Any exception during the walk is swallowed and logged only when tracing is on.
                // Execution then falls through to the write-back, which stores whatever was summed
                // before the failure.
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "HP_ReadUsagePage", e.Message));
            }

            // Write-back section. Each total is rounded with Math.Round's default to-even rule
            // (2.5 becomes 2, 3.5 becomes 4) and cast to int. Its origin records defaultOid as the
            // SNMP source. Fields of other groups are left untouched.
            if (typeObject == "engine")
            {
                printerinfo.EngineCount.value = (int)Math.Round(lengineCount, 0);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.TotalNormal.value = (int)Math.Round(lengineNormalCount, 0);
                printerinfo.TotalNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.TotalLarge.value = (int)Math.Round(lengineLargeCount, 0);
                printerinfo.TotalLarge.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            // TotalMono here holds raw, unscaled values, as accumulated above.
            if (typeObject == "enginemono")
            {
                printerinfo.EngineCount.value = (int)Math.Round(lengineCount, 0);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.TotalMono.value = (int)Math.Round(ltotalMono, 0);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            // Writes the engine, mono and print-mono totals and their normal shares; the large
            // mono sums are not written for this keyword.
            if (typeObject == "engineprintmono")
            {
                printerinfo.EngineCount.value = (int)Math.Round(lengineCount, 0);
                printerinfo.EngineCount.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.TotalMono.value = (int)Math.Round(ltotalMono, 0);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.TotalPrintMono.value = (int)Math.Round(ltotalPrintMono, 0);
                printerinfo.TotalPrintMono.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.NormalMono.value = (int)Math.Round(lnormalMono, 0);
                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.PrintMonoNormal.value = (int)Math.Round(lnormalPrintMono, 0);
                printerinfo.PrintMonoNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            // Writes the mono total with its normal and large split.
            if (typeObject == "fullmono")
            {
                printerinfo.TotalMono.value = (int)Math.Round(ltotalMono, 0);
                printerinfo.TotalMono.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.NormalMono.value = (int)Math.Round(lnormalMono, 0);
                printerinfo.NormalMono.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.LargeMono.value = (int)Math.Round(llargeMono, 0);
                printerinfo.LargeMono.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            // Writes the color total with its normal and large split.
            if (typeObject == "fullcolor")
            {
                printerinfo.TotalColor.value = (int)Math.Round(ltotalColor, 0);
                printerinfo.TotalColor.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.NormalColor.value = (int)Math.Round(lnormalColor, 0);
                printerinfo.NormalColor.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });

                printerinfo.LargeColor.value = (int)Math.Round(llargeColor, 0);
                printerinfo.LargeColor.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }
            // "simplex" and "simplexmono" fill the same two fields.
            if (typeObject == "simplex")
            {
                printerinfo.SimplexMonoNormal.value = (int)Math.Round(lsimplexMonoNormal, 0);
                printerinfo.SimplexMonoNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
                printerinfo.SimplexMonoLarge.value = (int)Math.Round(lsimplexMonoLarge, 0);
                printerinfo.SimplexMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            if (typeObject == "simplexmono")
            {
                printerinfo.SimplexMonoNormal.value = (int)Math.Round(lsimplexMonoNormal, 0);
                printerinfo.SimplexMonoNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
                printerinfo.SimplexMonoLarge.value = (int)Math.Round(lsimplexMonoLarge, 0);
                printerinfo.SimplexMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }
            // Writes the color simplex sums split by size.
            if (typeObject == "simplexcolor")
            {
                printerinfo.SimplexColorNormal.value = (int)Math.Round(lsimplexColorNormal, 0);
                printerinfo.SimplexColorNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
                printerinfo.SimplexColorLarge.value = (int)Math.Round(lsimplexColorLarge, 0);
                printerinfo.SimplexColorLarge.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }
            // "duplex" and "duplexmono" fill the same two fields.
            if (typeObject == "duplex")
            {
                printerinfo.DuplexMonoNormal.value = (int)Math.Round(lduplexMonoNormal, 0);
                printerinfo.DuplexMonoNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
                printerinfo.DuplexMonoLarge.value = (int)Math.Round(lduplexMonoLarge, 0);
                printerinfo.DuplexMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            if (typeObject == "duplexmono")
            {
                printerinfo.DuplexMonoNormal.value = (int)Math.Round(lduplexMonoNormal, 0);
                printerinfo.DuplexMonoNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
                printerinfo.DuplexMonoLarge.value = (int)Math.Round(lduplexMonoLarge, 0);
                printerinfo.DuplexMonoLarge.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            // Writes the color duplex sums split by size.
            if (typeObject == "duplexcolor")
            {
                printerinfo.DuplexColorNormal.value = (int)Math.Round(lduplexColorNormal, 0);
                printerinfo.DuplexColorNormal.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
                printerinfo.DuplexColorLarge.value = (int)Math.Round(lduplexColorLarge, 0);
                printerinfo.DuplexColorLarge.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            // The print variants set only the values and leave the origins of these fields as they
            // were.
            if (typeObject == "simplexprint")
            {
                printerinfo.PrintNormalSimplexMono.value = (int)Math.Round(lsimplexMonoNormal, 0);
                printerinfo.PrintLargeSimplexMono.value = (int)Math.Round(lsimplexMonoLarge, 0);
            }

            // Fills the print duplex fields from the shared mono duplex sums, again without
            // setting origins.
            if (typeObject == "duplexprint")
            {
                printerinfo.PrintNormalDuplexMono.value = (int)Math.Round(lduplexMonoNormal, 0);
                printerinfo.PrintLargeDuplexMono.value = (int)Math.Round(lduplexMonoLarge, 0);
            }

            // Writes the scan total with defaultOid as its origin.
            if (typeObject == "scan")
            {
                printerinfo.TotalScan.value = (int)Math.Round(ltotalScan, 0);
                printerinfo.TotalScan.origin = Origin.SetSnmpOrigin(new string[] { defaultOid });
            }

            // Logged after the write-back, including when the walk ended in an exception.
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "HP_ReadUsagePage", "End"));
        }
    }
}
