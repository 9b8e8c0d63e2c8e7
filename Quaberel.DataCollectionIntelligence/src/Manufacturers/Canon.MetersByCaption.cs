/*
 * Walks a table of meter captions on a Canon device with SNMP GetNext. For each caption it
 * recognizes, it reads the counter at the matching position in a second subtree and stores it in
 * the AuditInfo. GetCanonMeterWithCaption takes the label root and the meter root as OID strings.
 * It turns each returned label OID into a meter OID by text replacement, hands that to
 * api.GetOidNumber, and stores the number in a Canon-numbered field with an SNMP origin. For
 * models on a fixed list, several of these values are also copied into generic meter fields with a
 * calculated origin that names the source field.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using CSnmp;
using System;
using System.Collections.Concurrent;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Canon
    {

        #region Canon

        /// <summary>
        /// Fills printerinfo in place and returns nothing; a field whose caption the device does
        /// not report keeps whatever value it had before the call. labelOID and meterOID must be
        /// parallel subtrees whose rows share the same suffix, because each meter OID is built by
        /// swapping the labelOID text inside a returned label OID. The SNMP walk sits inside one
        /// try/catch, so errors there are logged (with full trace) instead of reaching the caller.
        /// </summary>
        private void GetCanonMeterWithCaption(IApi api, AuditInfo printerinfo, string labelOID, string meterOID)
        {
            #region >> initialization
            //Initialization
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonMeterWithCaption", "Start"));

            // Holds the meter OID string built for the current caption and is reused by every
            // branch below. Each origin record gets a new one-element array built from its current
            // value.
            string temp = "";

            // When false, only the Canon-numbered fields and the TotalDuplex exception are
            // written. The generic fields such as EngineCount, TotalLarge, TotalCopy, TotalPrint,
            // TotalScan and TotalFax are then left untouched by this method.
            bool useCalcColor = false;
            // Adding a model prefix here switches on every useCalcColor copy below for that model.
            // The match itself is done by ModelMatcher against printerinfo, not in this method.
            string[] matchingColorModels = { "GX6000", "GX7000", "MegaTank GX7000", "LBP673C", "iR-ADV C3822", "iR-ADV C3720", "iR-ADV C255", "MF450" };
            if (ModelMatcher.ModelStartsWith(printerinfo, matchingColorModels))
                useCalcColor = true;
            #endregion

            #region >> Canon OID Walk
            //[START] SNMP Request prelude
            try
            {
                // The printer address string from printerinfo is parsed into an IpAddress and cast
                // to System.Net.IPAddress for the UDP target.
                IpAddress ip = new IpAddress(printerinfo.Ip);
                // Port, timeout and retry count all come from api, so this walk uses the same SNMP
                // settings that api supplies.
                UdpTarget target = new UdpTarget((System.Net.IPAddress)ip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());
                Oid lastOid;
                Oid lastLabelOid;
                Oid RootBase;
                // RootBase stays fixed at the label root and bounds the walk, while lastOid is the
                // cursor that moves to each returned OID. Both start as separate clones of the
                // parsed label OID.
                lastLabelOid = new Oid(labelOID);
                RootBase = (Oid)lastLabelOid.Clone();
                lastOid = (Oid)RootBase.Clone();
                // One GetNext PDU is reused for the whole walk. Each round clears its varbind list
                // and puts in the last OID, so the agent answers with the OID that follows it.
                Pdu pdu = new Pdu(PduType.GetNext);
                //[END] SNMP Request prelude

                while (lastOid != null)
                {
                    //[START] SNMP Request
                    if (pdu.RequestId != 0)
                        pdu.RequestId += 1;
                    // Clear Oids from the Pdu.
                    pdu.VbList.Clear();
                    // Initialize request PDU with the last retrieved Oid.            
                    pdu.VbList.Add(lastOid);
                    // With full tracing, each OID about to be requested is logged at DEBUG, which
                    // shows how far the walk got before it stopped.
                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.DEBUG, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonMeterWithCaption", lastOid.ToString()));

                    // A null reply is handled below like a failed one: the walk ends, and values
                    // already collected stay in printerinfo.
                    SnmpPacket result = api.Request(target, pdu);
                    // [END]

                    // [START] exit condition
                    //Make sure we received a response.
                    if (result == null)
                    {
                        // Every exit condition sets lastOid to null and then breaks, leaving the
                        // loop at once without looking at the varbinds.
                        lastOid = null;
                        break;
                    }
                    //Make sure we have a valid snmp response
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        // A non-zero error status from the agent ends the walk instead of
                        // following an OID from a failed reply.
                        lastOid = null;
                        break;
                    }
                    //Make sure the response has one Vb
                    if (result.Pdu.VbList.Count != 1)
                    {
                        // Exactly one varbind is expected because one OID is requested per round;
                        // any other count ends the walk rather than guessing which entry to
                        // follow.
                        lastOid = null;
                        break;
                    }
                    //Test if does not exist ( throughout the tree...)
                    if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject)  ||
                        result.Pdu.VbList[0].Value.GetType() == typeof(EndOfMibView))
                    {
                        // These SNMP exception values mean nothing follows the requested OID, so
                        // the walk stops here instead of asking past the end of the agent's tree.
                        lastOid = null;
                        break;
                    }
                    // [END] exit condition

                    // [START] TLV
                    foreach (Vb v in result.Pdu.VbList) // first use is also last one, but anyway checks in any case..
                    {
                        //Traverse current point of the tree
                        if (RootBase.IsRootOf(v.Oid))
                        {
                            //if ok, preform the "payload" per OID so called "Leafs". 

                            //Type & Length : already done when invoking pdu.VBList = api.Request(target, pdu)
                            //Value : the following code...

                            if (v.Value.ToString().ToUpper() == "Total 1".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // The counter comes from a separate read of the derived meter OID
                                // through api.GetOidNumber. The origin records that OID so the
                                // stored number can be traced back to where it was read.
                                printerinfo.Canon101.value = api.GetOidNumber(temp);
                                printerinfo.Canon101.origin = Origin.SetSnmpOrigin(new string[1] { temp });

                                if (useCalcColor) // stating that this model has enginecount but it's value = total (typically because of Faxes...)
                                {
                                    // Copies the Canon101 value just read instead of reading it
                                    // again, so both fields hold the same number. The calc origin
                                    // names Canon101 as the source.
                                    printerinfo.EngineCount.value = printerinfo.Canon101.value;
                                    printerinfo.EngineCount.origin = Origin.SetCalcOrigin("Canon101");
                                }
                            }
                            // Each caption test is a separate if, not an else-if, so every test
                            // runs for every row. Both sides are upper-cased, so letter case is
                            // ignored, but spaces and punctuation must match exactly.
                            if (v.Value.ToString().ToUpper() == "Total 2".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // If a caption appears twice in the table, the later row
                                // overwrites the value and origin stored from the earlier one.
                                printerinfo.Canon102.value = api.GetOidNumber(temp);
                                printerinfo.Canon102.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Large)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon103.value = api.GetOidNumber(temp);
                                printerinfo.Canon103.origin = Origin.SetSnmpOrigin(new string[1] { temp });

                                if (useCalcColor)
                                {
                                    // For matched models, Total (Large) also feeds TotalLarge,
                                    // with an origin that names Canon103.
                                    printerinfo.TotalLarge.value = printerinfo.Canon103.value;
                                    printerinfo.TotalLarge.origin = Origin.SetCalcOrigin("Canon103");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Small)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon104.value = api.GetOidNumber(temp);
                                printerinfo.Canon104.origin = Origin.SetSnmpOrigin(new string[1] { temp });

                                if (useCalcColor)
                                {
                                    // Total (Small) feeds TotalNormal for matched models, in the
                                    // same way Total (Large) feeds TotalLarge.
                                    printerinfo.TotalNormal.value = printerinfo.Canon104.value;
                                    printerinfo.TotalNormal.origin = Origin.SetCalcOrigin("Canon104");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Full Color 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // Full Color 1 and Full Color 2 are stored only in Canon105 and
                                // Canon106; no generic field is derived from them here.
                                printerinfo.Canon105.value = api.GetOidNumber(temp);
                                printerinfo.Canon105.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Full Color 2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon106.value = api.GetOidNumber(temp);
                                printerinfo.Canon106.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Black 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // Black 1 and Black 2 are kept only in Canon108 and Canon109.
                                printerinfo.Canon108.value = api.GetOidNumber(temp);
                                printerinfo.Canon108.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Black 2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon109.value = api.GetOidNumber(temp);
                                printerinfo.Canon109.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Black/Large)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon112.value = api.GetOidNumber(temp);
                                printerinfo.Canon112.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                                if (useCalcColor)
                                {
                                    // The black large and black small counters become LargeMono
                                    // and NormalMono for matched models.
                                    printerinfo.LargeMono.value = printerinfo.Canon112.value;
                                    printerinfo.LargeMono.origin = Origin.SetCalcOrigin("Canon112");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Black/Small)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon113.value = api.GetOidNumber(temp);
                                printerinfo.Canon113.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                                if (useCalcColor)
                                {
                                    printerinfo.NormalMono.value = printerinfo.Canon113.value;
                                    printerinfo.NormalMono.origin = Origin.SetCalcOrigin("Canon113");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Total 1 (2-Sided)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // The 2-sided count is held in a local so it can be written both
                                // to Canon114 and, for models on the duplex list, to TotalDuplex.
                                int total1Sided = api.GetOidNumber(temp);
                                printerinfo.Canon114.value = total1Sided;
                                printerinfo.Canon114.origin = Origin.SetSnmpOrigin(new string[1] { temp });

                                //Exceptions using duplex for totalduplex

                                string[] matchingDuplexModels = { "MF642C", "MF741C", "MF750C", "G7000", "GX4000", "LBP673C", "iR-ADV C3822", "MF450" };
                                // The duplex list is separate from the color list: a model may be
                                // on one, both or neither, and this copy does not depend on
                                // useCalcColor.
                                if (ModelMatcher.ModelStartsWith(printerinfo, matchingDuplexModels))
                                {
                                    printerinfo.TotalDuplex.value = total1Sided;
                                    // TotalDuplex gets an SNMP origin that points at the same
                                    // meter OID, not a calc origin, unlike the useCalcColor
                                    // copies.
                                    printerinfo.TotalDuplex.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Full Color + Single Color/Large)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon122.value = api.GetOidNumber(temp);
                                printerinfo.Canon122.origin = Origin.SetSnmpOrigin(new string[1] { temp });

                                if (useCalcColor)
                                {
                                    // The full color plus single color large and small totals
                                    // become LargeColor and NormalColor for matched models.
                                    printerinfo.LargeColor.value = printerinfo.Canon122.value;
                                    printerinfo.LargeColor.origin = Origin.SetCalcOrigin("Canon122");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Full Color + Single Color/Small)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon123.value = api.GetOidNumber(temp);
                                printerinfo.Canon123.origin = Origin.SetSnmpOrigin(new string[1] { temp });

                                if (useCalcColor)
                                {
                                    printerinfo.NormalColor.value = printerinfo.Canon123.value;
                                    printerinfo.NormalColor.origin = Origin.SetCalcOrigin("Canon123");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Full Color + Single Color 2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // The color totals numbered 1 and 2, and the Total A variants
                                // below, are stored only in their Canon fields.
                                printerinfo.Canon124.value = api.GetOidNumber(temp);
                                printerinfo.Canon124.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total (Full Color + Single Color 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon125.value = api.GetOidNumber(temp);
                                printerinfo.Canon125.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total A (Single Color/Large)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon134.value = api.GetOidNumber(temp);
                                printerinfo.Canon134.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }

                            if (v.Value.ToString().ToUpper() == "Total A (Full Color + Single Color 2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon148.value = api.GetOidNumber(temp);
                                printerinfo.Canon148.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Total A (Full Color + Single Color 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon149.value = api.GetOidNumber(temp);
                                printerinfo.Canon149.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Copy (Total 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon201.value = api.GetOidNumber(temp);
                                printerinfo.Canon201.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                                if (useCalcColor)
                                {
                                    // Copy (Total 1) feeds TotalCopy for matched models, with an
                                    // origin that names Canon201.
                                    printerinfo.TotalCopy.value = printerinfo.Canon201.value;
                                    printerinfo.TotalCopy.origin = Origin.SetCalcOrigin("Canon201");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Copy (Black 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon221.value = api.GetOidNumber(temp);
                                printerinfo.Canon221.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Copy (Black 2)".ToUpper()) //exception CALC
                            {                               
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // For this caption and the others marked exception CALC, no
                                // Canon-numbered field is written here. The number is stored only
                                // when useCalcColor is true, in the generic field, with a calc
                                // origin that names a Canon counter (Canon222 here).
                                int duplexCopy = api.GetOidNumber(temp);
                                if (useCalcColor)
                                {
                                    printerinfo.TotalCopyMono.value = duplexCopy;
                                    printerinfo.TotalCopyMono.origin = Origin.SetCalcOrigin("Canon222");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Copy (Full Color + Single Color/Large)".ToUpper()) //exception CALC 
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                int duplexCopy = api.GetOidNumber(temp);
                                if (useCalcColor)
                                {
                                    // The color copy counters for large and small paper go to
                                    // CopyColorLarge and CopyColorNormal, with origins naming
                                    // Canon229 and Canon230.
                                    printerinfo.CopyColorLarge.value = duplexCopy;
                                    printerinfo.CopyColorLarge.origin = Origin.SetCalcOrigin("Canon229");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Copy (Full Color + Single Color/Small)".ToUpper()) //exception CALC
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                int duplexCopy = api.GetOidNumber(temp);
                                if (useCalcColor)
                                {
                                    printerinfo.CopyColorNormal.value = duplexCopy;
                                    printerinfo.CopyColorNormal.origin = Origin.SetCalcOrigin("Canon230");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Copy (Full Color + Single Color/2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // The copy color counters numbered 2 and 1 are kept only in
                                // Canon231 and Canon232.
                                printerinfo.Canon231.value = api.GetOidNumber(temp);
                                printerinfo.Canon231.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Copy (Full Color + Single Color/1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon232.value = api.GetOidNumber(temp);
                                printerinfo.Canon232.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Print (Total 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon301.value = api.GetOidNumber(temp);
                                printerinfo.Canon301.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                                if (useCalcColor)
                                {
                                    // Print (Total 1) feeds TotalPrint for matched models, with an
                                    // origin that names Canon301.
                                    printerinfo.TotalPrint.value = printerinfo.Canon301.value;
                                    printerinfo.TotalPrint.origin = Origin.SetCalcOrigin("Canon301");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Print (Large)".ToUpper()) //exception CALC
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                int duplexCopy = api.GetOidNumber(temp);
                                if (useCalcColor)
                                {
                                    // The print counters for large and small paper are stored only
                                    // in LargePrint and NormalPrint, and only for matched models.
                                    printerinfo.LargePrint.value = duplexCopy;
                                    printerinfo.LargePrint.origin = Origin.SetCalcOrigin("Canon303");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Print (Small)".ToUpper()) //exception CALC
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                int duplexCopy = api.GetOidNumber(temp);
                                if (useCalcColor)
                                {
                                    printerinfo.NormalPrint.value = duplexCopy;
                                    printerinfo.NormalPrint.origin = Origin.SetCalcOrigin("Canon304");
                                }
                            }
                            // Two spellings are accepted, with and without a space before the
                            // slash, because the caption match is otherwise exact.
                            if (v.Value.ToString().ToUpper() == "Print (Full Color + Single Color/Large)".ToUpper() || v.Value.ToString().ToUpper() == "Print (Full Color + Single Color /Large)".ToUpper()) //exception CALC
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);                                
                                int duplexCopy = api.GetOidNumber(temp);
                                if (useCalcColor)
                                {
                                    // The color print counter for large paper is stored only in
                                    // PrintColorLarge for matched models, with an origin that
                                    // names Canon321.
                                    printerinfo.PrintColorLarge.value = duplexCopy;
                                    printerinfo.PrintColorLarge.origin = Origin.SetCalcOrigin("Canon321");
                                }
                            }
                            // This accepts the same two spellings as the large-paper caption
                            // above, for the small-paper color print counter.
                            if (v.Value.ToString().ToUpper() == "Print (Full Color + Single Color/Small)".ToUpper() || v.Value.ToString().ToUpper() == "Print (Full Color + Single Color /Small)".ToUpper()) //exception CALC
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);                                
                                int duplexCopy = api.GetOidNumber(temp);
                                if (useCalcColor)
                                {
                                    printerinfo.PrintColorNormal.value = duplexCopy;
                                    printerinfo.PrintColorNormal.origin = Origin.SetCalcOrigin("Canon322");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Copy + Print (Black 2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // The combined copy and print counters are stored only in Canon405
                                // and Canon409.
                                printerinfo.Canon405.value = api.GetOidNumber(temp);
                                printerinfo.Canon405.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Copy + Print (Full Color + Single Color/2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon409.value = api.GetOidNumber(temp);
                                printerinfo.Canon409.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Scan (Total 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon501.value = api.GetOidNumber(temp);
                                printerinfo.Canon501.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                                if (useCalcColor)
                                {
                                    // Scan (Total 1) feeds TotalScan for matched models, with an
                                    // origin that names Canon501.
                                    printerinfo.TotalScan.value = printerinfo.Canon501.value;
                                    printerinfo.TotalScan.origin = Origin.SetCalcOrigin("Canon501");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Scan (Total 2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon502.value = api.GetOidNumber(temp);
                                printerinfo.Canon502.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "Receive Print (Total 1)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon701.value = api.GetOidNumber(temp);
                                printerinfo.Canon701.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                                if (useCalcColor)
                                {
                                    // Receive Print (Total 1) feeds TotalFax for matched models,
                                    // with an origin that names Canon701.
                                    printerinfo.TotalFax.value = printerinfo.Canon701.value;
                                    printerinfo.TotalFax.origin = Origin.SetCalcOrigin("Canon701");
                                }
                            }
                            if (v.Value.ToString().ToUpper() == "Receive Print (Total 2)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon702.value = api.GetOidNumber(temp);
                                printerinfo.Canon702.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "TX Scan Total 2 (Color)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                // The two TX scan counters are stored only in Canon915 and
                                // Canon916.
                                printerinfo.Canon915.value = api.GetOidNumber(temp);
                                printerinfo.Canon915.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }
                            if (v.Value.ToString().ToUpper() == "TX Scan Total 2 (Black)".ToUpper())
                            {
                                temp = v.Oid.ToString().Replace(labelOID, meterOID);
                                printerinfo.Canon916.value = api.GetOidNumber(temp);
                                printerinfo.Canon916.origin = Origin.SetSnmpOrigin(new string[1] { temp });
                            }

                            // Moving the cursor to the returned OID is what drives the GetNext
                            // walk forward. It happens for every row under the root, matched or
                            // not, so a caption not listed above is simply stepped over.
                            lastOid = v.Oid;
                        }
                        else
                        {
                            // A returned OID outside the label subtree means the walk has left the
                            // caption table. Clearing lastOid ends the while loop once this
                            // varbind has been handled.
                            lastOid = null;
                        }
                        // [END] TLV

                    }
                }
                   
                //- end well...
                target.Close();
            }
            catch (Exception ex)
            {
                // An exception in the walk is caught here and logged only with full tracing.
                // Fields filled before the failure keep their values, and the method goes on to
                // its end trace.
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonMeterWithCaption", ex.Message));

            }
            #endregion

            //Exit Place and not dropped check
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, String.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetCanonMeterWithCaption", "End"));
        }

        #endregion
    }
}
