/*
 * Collects Canon-specific data for one audited printer (an AuditInfo), mostly page meters stored
 * in its CanonNNN fields, each tagged by a three-digit code. One path walks an SNMP label table
 * and, for each label row whose code is known, reads the matching meter OID through the IApi.
 * Another fills the same codes in bulk from GetCanonCount. Separate methods sort the model name
 * into a device kind for IApi.DefinePrinter and test for plotter models. The methods share the
 * printerinfo object passed in and the ipIndex and logManufacturer fields, which prefix every
 * trace line written when withFullTrace is on.
 */
using System;
using System.Net;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Snmp;
using Microsoft.Win32;
using static Quaberel.DataCollectionIntelligence.Functions.Functions;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    public partial class Canon
    {
        /// <summary>
        /// Printed in the first bracket of every trace line from these methods; it stays -1 unless
        /// a caller assigns it.
        /// </summary>
        public int ipIndex = -1;
        SnmpStatus snmpStatus = SnmpStatus.None;
        /// <summary>
        /// Printed in the second bracket of every trace line, so log output from this class can be
        /// told apart from other manufacturers.
        /// </summary>
        private string logManufacturer = "Canon";
        JsonSupplyRoot jsonSupplyRoot = new JsonSupplyRoot();
        /// <summary>
        /// Walks the SNMP subtree under labelOID one GetNext at a time, reading each row's value as
        /// a Canon meter code such as "101". For every row still inside the subtree, the row's OID
        /// has its labelOID text swapped for meterOID, and the number at that new OID is read
        /// through api.GetOidNumber. A known code whose printerinfo field is zero or below takes
        /// that number, and its origin records the meter OID. The walk ends silently on any bad
        /// response, and exceptions are swallowed, so on failure printerinfo keeps whatever was
        /// filled before it.
        /// </summary>
        private void GetCanonMeterWithNumber(IApi api, AuditInfo printerinfo, string labelOID, string meterOID)
        {
            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex.ToString(),logManufacturer, "GetCanonMeterWithNumber", "Start"));

            string fullMeterOID = "";
            try
            {
                string printerIp = printerinfo.Ip;
                fullMeterOID = "";

                IpAddress ip = new IpAddress(printerIp);
                // A single UDP target, built from the printer's IP and the api's port, timeout and
                // retry count, serves every request in the walk.
                UdpTarget peer = new UdpTarget((IPAddress)ip, api.printerPort, api.GetSnmpTimeout(), api.GetSnmpRetries());

                Oid labelOid = new Oid(labelOID);
                // baseOid is the cursor that moves row by row, while labelOid stays fixed as the
                // subtree root tested by IsRootOf below.
                Oid baseOid = (Oid)labelOid.Clone();
                // GetNext returns the first OID after the one sent, so sending the previous row's
                // OID each time steps through the table in order.
                Pdu reqPdu = new Pdu(PduType.GetNext);
                while (baseOid != null)
                {
                    // A non-zero request id is bumped so each follow-up request carries a new id;
                    // an id of zero is sent unchanged.
                    if (reqPdu.RequestId != 0)
                    {
                        reqPdu.RequestId += 1;
                    }
                    // Only the cursor OID is sent, so the list is emptied before each request to
                    // drop the previous one.
                    reqPdu.VbList.Clear();
                    reqPdu.VbList.Add(baseOid);

                    if (withFullTrace)
                        TTrace.Log(TTraceLevel.DEBUG, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex.ToString(), logManufacturer, "GetCanonMeterWithNumber", baseOid.ToString()));

                    SnmpPacket result = api.Request(peer, reqPdu);
                    // Each of the four checks below ends the walk without raising an error; fields
                    // already filled in earlier iterations are kept.
                    if (result == null)
                    {
                        baseOid = null;
                        break;
                    }
                    else if (result.Pdu.ErrorStatus != 0)
                    {
                        baseOid = null;
                        break;
                    }
                    else if (result.Pdu.VbList.Count != 1)
                    {
                        baseOid = null;
                        break;
                    }
                    else if (result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchInstance) || result.Pdu.VbList[0].Value.GetType() == typeof(NoSuchObject) || result.Pdu.VbList[0].Value.GetType() == typeof(CSnmp.EndOfMibView))
                    {
                        baseOid = null;
                        break;
                    }

                    foreach (Vb v in result.Pdu.VbList)
                    {
                        // A row outside the label subtree means the walk has passed the end of the
                        // table; the else branch then nulls baseOid so the while loop stops.
                        if (labelOid.IsRootOf(v.Oid))
                        {
                            fullMeterOID = v.Oid.ToString().Replace(labelOID, meterOID);
                            // The meter is read for every row in the subtree before its code is
                            // checked, so a row with an unknown code still costs one extra SNMP
                            // read.
                            int value = api.GetOidNumber(fullMeterOID);
                            // Upper-casing leaves these digit codes unchanged, so each test is an
                            // exact match on the label text. The <= 0 guard keeps the first
                            // positive reading. For example, rows labelled 101 giving 0, then
                            // 5234, then 6000 leave 5234 in Canon101, because the 0 can be
                            // replaced but 5234 cannot.
                            if (v.Value.ToString().ToUpper() == "101".ToUpper() && (printerinfo.Canon101.value) <= 0)
                            {
                                printerinfo.Canon101.value = value;
                                printerinfo.Canon101.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "102".ToUpper() && (printerinfo.Canon102.value) <= 0)
                            {
                                printerinfo.Canon102.value = value;
                                printerinfo.Canon102.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "103".ToUpper() && (printerinfo.Canon103.value) <= 0)
                            {
                                printerinfo.Canon103.value = value;
                                printerinfo.Canon103.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "104".ToUpper() && (printerinfo.Canon104.value) <= 0)
                            {
                                printerinfo.Canon104.value = value;
                                printerinfo.Canon104.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "105".ToUpper() && (printerinfo.Canon105.value) <= 0)
                            {
                                printerinfo.Canon105.value = value;
                                printerinfo.Canon105.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "106".ToUpper() && (printerinfo.Canon106.value) <= 0)
                            {
                                printerinfo.Canon106.value = value;
                                printerinfo.Canon106.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "108".ToUpper() && (printerinfo.Canon108.value) <= 0)
                            {
                                printerinfo.Canon108.value = value;
                                printerinfo.Canon108.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "109".ToUpper() && (printerinfo.Canon109.value) <= 0)
                            {
                                printerinfo.Canon109.value = value;
                                printerinfo.Canon109.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "112".ToUpper() && (printerinfo.Canon112.value) <= 0)
                            {
                                printerinfo.Canon112.value = value;
                                printerinfo.Canon112.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "113".ToUpper() && (printerinfo.Canon113.value) <= 0)
                            {
                                printerinfo.Canon113.value = value;
                                printerinfo.Canon113.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "114".ToUpper() && (printerinfo.Canon114.value) <= 0)
                            {
                                printerinfo.Canon114.value = value;
                                printerinfo.Canon114.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "122".ToUpper() && (printerinfo.Canon122.value) <= 0)
                            {
                                printerinfo.Canon122.value = value;
                                printerinfo.Canon122.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "123".ToUpper() && (printerinfo.Canon123.value) <= 0)
                            {
                                printerinfo.Canon123.value = value;
                                printerinfo.Canon123.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "124".ToUpper() && (printerinfo.Canon124.value) <= 0)
                            {
                                printerinfo.Canon124.value = value;
                                printerinfo.Canon124.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "125".ToUpper() && (printerinfo.Canon125.value) <= 0)
                            {
                                printerinfo.Canon125.value = value;
                                printerinfo.Canon125.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "134".ToUpper() && (printerinfo.Canon134.value) <= 0)
                            {
                                printerinfo.Canon134.value = value;
                                printerinfo.Canon134.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "148".ToUpper() && (printerinfo.Canon148.value) <= 0)
                            {
                                printerinfo.Canon148.value = value;
                                printerinfo.Canon148.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "149".ToUpper() && (printerinfo.Canon149.value) <= 0)
                            {
                                printerinfo.Canon149.value = value;
                                printerinfo.Canon149.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "201".ToUpper() && (printerinfo.Canon201.value) <= 0)
                            {
                                printerinfo.Canon201.value = value;
                                printerinfo.Canon201.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "221".ToUpper() && (printerinfo.Canon221.value) <= 0)
                            {
                                printerinfo.Canon221.value = value;
                                printerinfo.Canon221.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "231".ToUpper() && (printerinfo.Canon231.value) <= 0)
                            {
                                printerinfo.Canon231.value = value;
                                printerinfo.Canon231.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "232".ToUpper() && (printerinfo.Canon232.value) <= 0)
                            {
                                printerinfo.Canon232.value = value;
                                printerinfo.Canon232.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "301".ToUpper() && (printerinfo.Canon301.value) <= 0)
                            {
                                printerinfo.Canon301.value = value;
                                printerinfo.Canon301.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "405".ToUpper() && (printerinfo.Canon405.value) <= 0)
                            {
                                printerinfo.Canon405.value = value;
                                printerinfo.Canon405.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "409".ToUpper() && (printerinfo.Canon409.value) <= 0)
                            {
                                printerinfo.Canon409.value = value;
                                printerinfo.Canon409.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "501".ToUpper() && (printerinfo.Canon501.value) <= 0)
                            {
                                printerinfo.Canon501.value = value;
                                printerinfo.Canon501.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "502".ToUpper() && (printerinfo.Canon502.value) <= 0)
                            {
                                printerinfo.Canon502.value = value;
                                printerinfo.Canon502.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "701".ToUpper() && (printerinfo.Canon701.value) <= 0)
                            {
                                printerinfo.Canon701.value = value;
                                printerinfo.Canon701.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "702".ToUpper() && (printerinfo.Canon702.value) <= 0)
                            {
                                printerinfo.Canon702.value = value;
                                printerinfo.Canon702.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "915".ToUpper() && (printerinfo.Canon915.value) <= 0)
                            {
                                printerinfo.Canon915.value = value;
                                printerinfo.Canon915.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "916".ToUpper() && (printerinfo.Canon916.value) <= 0)
                            {
                                printerinfo.Canon916.value = value;
                                printerinfo.Canon916.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "964".ToUpper() && (printerinfo.Canon964.value) <= 0)
                            {
                                printerinfo.Canon964.value = value;
                                printerinfo.Canon964.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            if (v.Value.ToString().ToUpper() == "965".ToUpper() && (printerinfo.Canon965.value) <= 0)
                            {
                                printerinfo.Canon965.value = value;
                                printerinfo.Canon965.origin = Origin.SetSnmpOrigin(fullMeterOID);
                            }

                            // Advancing the cursor to the row just read makes the next GetNext
                            // return the row after it.
                            baseOid = v.Oid;
                        }
                        else
                            baseOid = null;
                    }
                }
                // Reached when the walk finishes through a break or the subtree exit; the UDP
                // target is released here.
                peer.Close();
            }
            catch (Exception ex)
            {
                // The exception is logged only under full trace and is otherwise dropped, so
                // callers cannot see that the walk stopped early.
                if (withFullTrace)
                    TTrace.Log(TTraceLevel.ERROR, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex.ToString(), logManufacturer, "GetCanonMeterWithNumber", ex.Message));
            }

            if (withFullTrace)
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex.ToString(), logManufacturer, "GetCanonMeterWithNumber", "End"));

        }
        /// <summary>
        /// Sorts the model into one of seven prefix lists, tested in the order written, and calls
        /// api.DefinePrinter with that list's device kind ("Mfp", "Prn" or "Plt") and two flag
        /// strings. The first list reported by ModelMatcher.ModelStartsWith as a match wins and the
        /// method returns at once, so a model that would match several lists gets the settings of
        /// the earliest. If no list matches, DefinePrinter is not called and printerinfo is left as
        /// it was.
        /// </summary>
        private void DefineDeviceParameters(IApi api, AuditInfo printerinfo)
        {
            string[] ArrayMfpType1 = { "iR-ADV 65", "iR-ADV 85", "iR25" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayMfpType1))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "No");
                return;
            }
            // This list is tested after ArrayMfpType1; it differs from that list only in the
            // second flag passed to DefinePrinter, "Yes" instead of "No".
            string[] ArrayMfpType2 = { "iR-ADV C20", "iR-ADV C22", "iR-ADV C50", "iR-ADV C55", "TS9500", "iR-ADV C3822", "iR-ADV C37", "iR-ADV C2220", "iR-ADV C52", "iR C3025", "iR C3125", "iR-ADV C3320", "iR-ADV C3520" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayMfpType2))
            {
                api.DefinePrinter(printerinfo, "Mfp", "Yes", "Yes");
                return;
            }
            // This is the first printer list, passing "No" and "Yes"; ArrayPrnType2 below passes
            // "No" for both flags.
            string[] ArrayPrnType1 = { "LBP653C", "LBP654C", "G6000", "LBP673C", "TR703 series", "GX2000 series" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayPrnType1))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "Yes");
                return;
            }
            string[] ArrayPrnType2 = { "LBP6670", "LBP6780", "iR-ADV 400", "MF450" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayPrnType2))
            {
                api.DefinePrinter(printerinfo, "Prn", "No", "No");
                return;
            }
            // This list is tested only after both printer lists, so a model matching a printer
            // prefix is never defined as "Mfp" by this list.
            string[] ArrayMfpType3 = { "G7000", "GX4000", "GX6000", "GX6500 series", "GX7000", "MegaTank GX7000", "MF631C", "MF642C", "MF650C", "MF731C", "MF732C", "MF740C", "MF741C", "MF742C", "MF744C", "MF750C", "MF8200C", "iR-ADV C250", "iR-ADV C255" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayMfpType3))
            {
                api.DefinePrinter(printerinfo, "Mfp", "No", "Yes");
                return;
            }
            // This is the only list that passes an empty string, rather than "Yes" or "No", as the
            // first flag.
            string[] ArrayPltType1 = { "IPF830" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayPltType1))
            {
                api.DefinePrinter(printerinfo, "Plt", "", "No");
                return;
            }
            // This is the last list checked; a plotter model not listed here or in ArrayPltType1
            // gets no definition, even if IsModelAPlotter returns true for it.
            string[] ArrayPltType2 = { "IPF670", "IPF750", "IPF760", "IPF770", "IPF780", "TM-200", "TM-300", "TM-305", "TM-350", "TM-355", "TX-3100", "TX-4000", "TX-4100", "PRO-4000S" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayPltType2))
            {
                api.DefinePrinter(printerinfo, "Plt", "Yes", "Yes");
                return;
            }
        }
        /// <summary>
        /// Reports plotter models by broad prefixes rather than the exact model lists in
        /// DefineDeviceParameters. For example, "IPF830" matches "IPF" here and is also defined as
        /// "Plt" above, but any other model matched by the "TM", "TX" or "IPF" prefix counts as a
        /// plotter here as well. Returns false when no prefix matches.
        /// </summary>
        private bool IsModelAPlotter(AuditInfo printerinfo)
        {
            string[] ArrayPltType = { "TM", "TX", "IPF", "PRO-4000S" };
            if (ModelMatcher.ModelStartsWith(printerinfo, ArrayPltType))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Fills the same set of meter codes that GetCanonMeterWithNumber recognises, each from a
        /// GetCanonCount call with both root strings and the code. Keep the two code sets in step
        /// when adding a meter, because a code handled by only one path is never filled by the
        /// other.
        /// </summary>
        private void GetCommonCanonMetersFromCanonCount(IApi api, AuditInfo printerinfo, string rootMeter1, string rootMeter2)
        {
            // Each field is replaced by whatever GetCanonCount returns, with no check against an
            // existing value. This differs from the SNMP walk, which only fills fields that are
            // still zero or below, so if both run, the one that runs last decides the stored
            // values.
            printerinfo.Canon101 = GetCanonCount(api, rootMeter1, rootMeter2, "101");
            printerinfo.Canon102 = GetCanonCount(api, rootMeter1, rootMeter2, "102");
            printerinfo.Canon103 = GetCanonCount(api, rootMeter1, rootMeter2, "103");
            printerinfo.Canon104 = GetCanonCount(api, rootMeter1, rootMeter2, "104");
            printerinfo.Canon105 = GetCanonCount(api, rootMeter1, rootMeter2, "105");
            printerinfo.Canon106 = GetCanonCount(api, rootMeter1, rootMeter2, "106");
            printerinfo.Canon108 = GetCanonCount(api, rootMeter1, rootMeter2, "108");
            printerinfo.Canon109 = GetCanonCount(api, rootMeter1, rootMeter2, "109");
            printerinfo.Canon112 = GetCanonCount(api, rootMeter1, rootMeter2, "112");
            printerinfo.Canon113 = GetCanonCount(api, rootMeter1, rootMeter2, "113");
            printerinfo.Canon114 = GetCanonCount(api, rootMeter1, rootMeter2, "114");
            printerinfo.Canon122 = GetCanonCount(api, rootMeter1, rootMeter2, "122");
            printerinfo.Canon123 = GetCanonCount(api, rootMeter1, rootMeter2, "123");
            printerinfo.Canon124 = GetCanonCount(api, rootMeter1, rootMeter2, "124");
            printerinfo.Canon125 = GetCanonCount(api, rootMeter1, rootMeter2, "125");
            printerinfo.Canon134 = GetCanonCount(api, rootMeter1, rootMeter2, "134");
            printerinfo.Canon148 = GetCanonCount(api, rootMeter1, rootMeter2, "148");
            printerinfo.Canon149 = GetCanonCount(api, rootMeter1, rootMeter2, "149");
            printerinfo.Canon201 = GetCanonCount(api, rootMeter1, rootMeter2, "201");
            printerinfo.Canon221 = GetCanonCount(api, rootMeter1, rootMeter2, "221");
            printerinfo.Canon231 = GetCanonCount(api, rootMeter1, rootMeter2, "231");
            printerinfo.Canon232 = GetCanonCount(api, rootMeter1, rootMeter2, "232");
            printerinfo.Canon301 = GetCanonCount(api, rootMeter1, rootMeter2, "301");
            printerinfo.Canon405 = GetCanonCount(api, rootMeter1, rootMeter2, "405");
            printerinfo.Canon409 = GetCanonCount(api, rootMeter1, rootMeter2, "409");
            printerinfo.Canon501 = GetCanonCount(api, rootMeter1, rootMeter2, "501");
            printerinfo.Canon502 = GetCanonCount(api, rootMeter1, rootMeter2, "502");
            printerinfo.Canon701 = GetCanonCount(api, rootMeter1, rootMeter2, "701");
            printerinfo.Canon702 = GetCanonCount(api, rootMeter1, rootMeter2, "702");
            printerinfo.Canon915 = GetCanonCount(api, rootMeter1, rootMeter2, "915");
            printerinfo.Canon916 = GetCanonCount(api, rootMeter1, rootMeter2, "916");
            printerinfo.Canon964 = GetCanonCount(api, rootMeter1, rootMeter2, "964");
            printerinfo.Canon965 = GetCanonCount(api, rootMeter1, rootMeter2, "965");
        }
    }
}
