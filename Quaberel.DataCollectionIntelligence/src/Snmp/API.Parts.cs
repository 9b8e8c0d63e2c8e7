/*
 * Walks one SNMP table of a printer with repeated GetNext requests, starting at originalOID and
 * stopping once a returned OID leaves that subtree or the device stops answering normally. Each
 * returned label is upper-cased and rewritten by maker- and model-specific rules. Keyword rules
 * then sort the label into part categories such as drums, developers, waste containers and fuser.
 * For each category it keeps two OID strings, made by swapping originalOID in the row OID for
 * maxOID and valueOID. After the walk, each pair goes through GetPartsValue with a mode string,
 * and the result is stored on the matching Part property of printerinfo.
 */
using System;
using System.Collections.Generic;
using System.Net;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Snmp
{
    public partial class API : IApi
    {
        #region Methods

        /// <summary>
        /// The method returns nothing, and its results land in the Part properties of printerinfo.
        /// PrinterManufacturer.value and PrinterModel.value are read with no null check, including
        /// ToUpper calls on the model, so both must be filled in before this is called. originalOID
        /// is the table column that is walked. maxOID and valueOID are the column prefixes that
        /// replace it in each row OID to give the two OIDs kept for a part.
        /// </summary>
        public void GetPartsInformation(AuditInfo printerinfo, string originalOID, string maxOID, string valueOID)
        {
            // Trace lines are written only when withTrace is set, and every line carries ipIndex
            // so that lines from different devices can be told apart in one log.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{"Start"}]");

            // When parts analysis is switched off, the method returns before any network traffic
            // and before the end trace. Every Part property of printerinfo then keeps whatever
            // value it had before the call.
            if (!G_bAccountPartsAnalyse)
                return;

            // The value OID found for each part category. An empty string means no matching row
            // has been seen yet, and several categories below test for it with IsNullOrEmpty so
            // that the first matching row wins.
            var strPartDrumBlack = "";
            var strPartDrumCyan = "";
            var strPartDrumMagenta = "";
            var strPartDrumYellow = "";
            var strPartDevBlack = "";
            var strPartDevCyan = "";
            var strPartDevMagenta = "";
            var strPartDevYellow = "";
            var strPartFuserKit = "";
            var strMaintenance = "";
            var strTransfer = "";
            var strOzoneFilter = "";
            var strStapleUnit = "";
            var strPaperDust = "";
            var strTransfertBelt = "";
            var strTransfertRoller = "";
            var strWastBlack = "";
            var strWastCyan = "";
            var strWastMagenta = "";
            var strWastYellow = "";
            var strCleaningUnit = "";

            // The maximum OID paired with each value OID above. In the isEpsonWf mode most
            // categories set it back to an empty string and keep only the value OID.
            var strPartDrumBlackMax = "";
            var strPartDrumCyanMax = "";
            var strPartDrumMagentaMax = "";
            var strPartDrumYellowMax = "";
            var strPartDevBlackMax = "";
            var strPartDevCyanMax = "";
            var strPartDevMagentaMax = "";
            var strPartDevYellowMax = "";
            var strPartFuserKitMax = "";
            var strMaintenanceMax = "";
            var strTransferMax = "";
            var strOzoneFilterMax = "";
            var strStapleUnitMax = "";
            var strPaperDustMax = "";
            var strTransfertBeltMax = "";
            var strTransfertRollerMax = "";
            var strWastBlackMax = "";
            var strWastCyanMax = "";
            var strWastMagentaMax = "";
            var strWastYellowMax = "";
            var strCleaningUnitMax = "";

            // A row counter shared by two rules. One is the case in the manufacturer switch that
            // appends a colour word to repeated code rows. The other is the fallback for drum rows
            // with no colour for two makers. It counts across the whole walk, not per request, and
            // is never reset.
            var cleaningcartridge = 0;
            // Computed once per call. The model is upper-cased before the prefix test, so a
            // lower-case prefix also counts, but the manufacturer comparison is exact and
            // case-sensitive. When true, nearly every category stores an empty max OID.
            var isEpsonWf = printerinfo.PrinterManufacturer.value == "Epson" &&
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("WF");

            // Any exception raised during the walk or while sorting a label is caught below. After
            // that the method still converts whatever OIDs had already been collected, so a
            // partial walk still yields partial results.
            try
            {
                // The UDP target is built from the class fields printerip and printerPort, with
                // the timeout and retry counts taken from SnmpInformation.
                var address        = new IpAddress(printerip);
                var target         = new UdpTarget((IPAddress)address, printerPort, SnmpInformation.timeout, SnmpInformation.retries);
                // StartOID stays fixed as the subtree root tested by IsRootOf. NextOID is a
                // separate clone that moves forward row by row, so advancing the walk never
                // changes the root.
                var StartOID       = new Oid(originalOID);
                var NextOID        = (Oid)StartOID.Clone();
                // One GetNext PDU is reused for every step of the walk. Its variable-binding list
                // is cleared and refilled at the top of each pass.
                var pdu            = new Pdu(PduType.GetNext);

                // The loop has no counter. It ends through one of the four break paths below, or
                // when NextOID is set to null because a returned OID fell outside the subtree.
                while (NextOID != null)
                {
                    // A non-zero request id is increased on each pass, so successive requests on
                    // the reused PDU carry different ids. An id of zero is left as it is.
                    if (pdu.RequestId != 0)
                        pdu.RequestId++;

                    // Each request carries exactly one binding, the last OID returned. GetNext
                    // therefore answers with the next OID after it, which is how the walk moves
                    // through the table.
                    pdu.VbList.Clear();
                    pdu.VbList.Add(NextOID);
                    if (withTrace) TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{NextOID}]");

                    // Request is a helper of this class. A null result is treated as no answer,
                    // and the walk stops while keeping the rows already sorted.
                    var result = Request(target, pdu);

                    if (result == null)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{"Result=null"}]");

                        NextOID = null;
                        break;
                    }

                    // Any non-zero SNMP error status ends the walk. The status is only logged and
                    // is not copied into printerinfo.
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{result.Pdu.ErrorStatus}]");

                        NextOID = null;
                        break;
                    }

                    // Exactly one binding is expected back. Any other count ends the walk, so the
                    // foreach below always handles a single binding.
                    if (result.Pdu.VbList.Count != 1)
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{"VbList"}] - [{result.Pdu.VbList.Count}]");

                        NextOID = null;
                        break;
                    }

                    // These three exception value types mark the end of the data. They end the
                    // walk before their value could be treated as a label.
                    if (result.Pdu.VbList[0].Value.GetType() == typeof (NoSuchInstance) ||
                        result.Pdu.VbList[0].Value.GetType() == typeof (NoSuchObject) || result.Pdu.VbList[0].Value.GetType() == typeof (EndOfMibView))
                    {
                        if (withTrace)
                            TTrace.Log(TTraceLevel.WARN, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{result.Pdu.VbList[0].Value.GetType()}]");

                        NextOID = null;
                        break;
                    }

                    foreach (var vb in result.Pdu.VbList)
                        if (StartOID.IsRootOf(vb.Oid))
                        {
                            // The label is upper-cased, passed through TryToConvertHexToString,
                            // and upper-cased again. Every comparison below therefore runs against
                            // upper case, which is why each mixed-case literal in the rules is
                            // wrapped in ToUpper.
                            var labelInfo = vb.Value.ToString().ToUpper();
                            labelInfo = Functions.Functions.TryToConvertHexToString(labelInfo).ToUpper();

                            // This maker and model test uses Contains on the upper-cased model
                            // name, so any model that includes one of the listed strings anywhere
                            // qualifies.
                            if (printerinfo.PrinterManufacturer.value == "Samsung" && (printerinfo.PrinterModel.value.ToUpper().Contains("CLX-8640") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("CLX-9201") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("CLX-9301") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("CLX-9251") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("X4220RX") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("X4250LX") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("X4300LX") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("X7400") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("X7500") ||
                                                                  printerinfo.PrinterModel.value.ToUpper().Contains("X7600")))
                            {
                                try
                                {
                                    // The rewrite depends on whether a drum OID has already been
                                    // stored for the colour. For example, if BlackCheck accepts
                                    // two successive IMAGING rows, the first goes to the drum
                                    // section because the black drum OID is still empty. The
                                    // second arrives after that OID is set, is renamed DEVELOPER,
                                    // and is picked up by the developer section. Any exception in
                                    // this block is swallowed, and the label is used as it stood
                                    // at that point.
                                    if (labelInfo.Contains("IMAGING"))
                                    {
                                        if (SupplyPart.BlackCheck(labelInfo) && !string.IsNullOrEmpty(strPartDrumBlack))
                                            labelInfo = labelInfo.Replace("IMAGING", "DEVELOPER");
                                        if (SupplyPart.CyanCheck(labelInfo) && !string.IsNullOrEmpty(strPartDrumCyan))
                                            labelInfo = labelInfo.Replace("IMAGING", "DEVELOPER");
                                        if (SupplyPart.MagentaCheck(labelInfo) && !string.IsNullOrEmpty(strPartDrumMagenta))
                                            labelInfo = labelInfo.Replace("IMAGING", "DEVELOPER");
                                        if (SupplyPart.YellowCheck(labelInfo) && !string.IsNullOrEmpty(strPartDrumYellow))
                                            labelInfo = labelInfo.Replace("IMAGING", "DEVELOPER");
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // C# runs the first case whose constant and when guard both hold, so
                            // at most one case body runs per row and the order of cases for the
                            // same maker matters. Setting labelInfo to an empty string drops the
                            // row. Every keyword below is non-empty, so no category matches, but
                            // the walk still moves on to the next OID.
                            switch (printerinfo.PrinterManufacturer.value)
                            {
                                // For these models every row is blanked, so the walk sets none of
                                // the part OIDs. Each Part property then comes from GetPartsValue
                                // called with empty strings.
                                case "Epson" when ModelMatcher.ModelContains(printerinfo, new[] { "ET-15000", "ET-5850", "L14150", "L5590", "L5190", "L6490" }):
                                    labelInfo = "";
                                    break;
                                // On this model prefix, rows containing BOTTLE are blanked. This
                                // keeps them out of the waste section below, where BOTTLE is one
                                // of the keywords.
                                case "Epson" when ModelMatcher.ModelStartsWith(printerinfo, new[] { "SC-T3100X" }) && labelInfo.Contains("BOTTLE"):
                                    labelInfo = "";
                                    break;
                                // Any of these codes turns the whole label into BLACK WASTE, which
                                // the waste section accepts through its WAST keyword and then
                                // files by colour.
                                case "Epson" when labelInfo.Contains("T6710") || labelInfo.Contains("T6711") || labelInfo.Contains("T6712") || labelInfo.Contains("T6713") || labelInfo.Contains("T6714") || labelInfo.Contains("T6716"):
                                    labelInfo = "BLACK WASTE";
                                    break;
                                // These model tests call Contains on the raw model value with no
                                // ToUpper, so unlike the upper-cased tests elsewhere they are
                                // case-sensitive.
                                case "Epson" when (printerinfo.PrinterModel.value.Contains("AL-M300") || printerinfo.PrinterModel.value.Contains("AL-M310")) && labelInfo.Contains("OPC 1228"):
                                    labelInfo = "Black Drum".ToUpper();
                                    break;
                                case "Epson" when printerinfo.PrinterModel.value.Contains("AL-C9100") && labelInfo.Contains("OPC 1105"):
                                    labelInfo = "Black Drum".ToUpper();
                                    break;
                                // These ifs run in sequence, and each tests the label left by the
                                // one before. None of the new labels contains an OPC code, so at
                                // most one rewrite takes effect.
                                case "Epson" when printerinfo.PrinterModel.value.Contains("AL-C9200"):
                                    if (labelInfo.Contains("OPC 1175"))
                                        labelInfo = "Yellow Drum".ToUpper();
                                    if (labelInfo.Contains("OPC 1176"))
                                        labelInfo = "Magenta Drum".ToUpper();
                                    if (labelInfo.Contains("OPC 1177"))
                                        labelInfo = "Cyan Drum".ToUpper();
                                    if (labelInfo.Contains("OPC 1178"))
                                        labelInfo = "Black Drum".ToUpper();
                                    break;
                                case "Epson" when printerinfo.PrinterModel.value.Contains("AL-C9300"):
                                    // OPC 1210 * 4 + OPC 1209 * 3
                                    if (labelInfo.Contains("OPC 1210"))
                                        labelInfo += " Black Drum".ToUpper();
                                    // Colour words are appended rather than replacing the label,
                                    // so the code stays in it. Tracing the counter: the first such
                                    // row gains CYAN DRUM, the second MAGENTA DRUM and the third
                                    // YELLOW DRUM. A fourth row gains nothing, but the counter
                                    // still goes up.
                                    if (labelInfo.Contains("OPC 1209"))
                                    {
                                        switch (cleaningcartridge)
                                        {
                                            case 0:
                                                labelInfo += " Cyan Drum".ToUpper();
                                                break;
                                            case 1:
                                                labelInfo += " Magenta Drum".ToUpper();
                                                break;
                                            case 2:
                                                labelInfo += " Yellow Drum".ToUpper();
                                                break;
                                        }
                                        cleaningcartridge++;
                                    }

                                    break;
                                // For these controller prefixes, per-colour bottle rows become
                                // colour waste labels, while detail rows and the plain
                                // waste-bottle row are blanked. A rewritten label no longer
                                // contains TONER BOTTLE, so the later ifs in this block cannot
                                // undo an earlier rewrite.
                                case "Develop" when ModelMatcher.ModelStartsWith(printerinfo, new[] { "Fiery CS IC-313", "Fiery CS IC-317", "Fiery ES IC-417" }):
                                    if (labelInfo.Contains("TONER BOTTLE(CYAN)".ToUpper()))
                                        labelInfo = "CYAN WASTE";
                                    if (labelInfo.Contains("TONER BOTTLE(MAGENTA)".ToUpper()))
                                        labelInfo = "MAGENTA WASTE";
                                    if (labelInfo.Contains("TONER BOTTLE(YELLOW)".ToUpper()))
                                        labelInfo = "YELLOW WASTE";
                                    if (labelInfo.Contains("TONER BOTTLE(BLACK)".ToUpper()))
                                        labelInfo = "BLACK WASTE";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(CYAN)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(MAGENTA)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(YELLOW)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(BLACK)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Waste Toner Bottle".ToUpper()))
                                        labelInfo = "";
                                    break;
                                // The model prefix test here is case-sensitive. The new label
                                // contains MAINTENANCE, so the keyword list below files the row as
                                // the maintenance kit, and after the walk the same prefix is
                                // converted in the maintenance_kit mode.
                                case "Lexmark" when (printerinfo.PrinterModel.value.StartsWith("C935")) && labelInfo.Contains("Kit 100 000".ToUpper()):
                                    labelInfo = "MAINTENANCE KIT";
                                    break;
                                // This is an exact match on the whole label, not a substring. The
                                // new label passes the transfer rule below because it contains
                                // TRANSFER and none of the words that rule excludes.
                                case "Lexmark" when labelInfo == "ITU":
                                    labelInfo = "TRANSFER KIT";
                                    break;
                                // Every row for this maker runs through the whole chain. Each
                                // listed word or code becomes the English keyword that the sorting
                                // rules below look for. Replace works on substrings and is
                                // case-sensitive, so each search text is rewritten wherever it
                                // appears in the label.
                                case "HP":
                                    labelInfo = labelInfo.Replace("TROMMEL", "DRUM");
                                    labelInfo = labelInfo.Replace("SVART", "BLACK");
                                    labelInfo = labelInfo.Replace("GUL", "YELLOW");
                                    labelInfo = labelInfo.Replace("OVERFØRINGSSETT", "TRANSFER KIT");
                                    labelInfo = labelInfo.Replace("CE249A", "TRANSFER KIT");
                                    labelInfo = labelInfo.Replace("VARMEELEMENTSETT", "FUSER KIT");
                                    labelInfo = labelInfo.Replace("CE247A", "FUSER KIT");
                                    labelInfo = labelInfo.Replace("CE246A", "FUSER KIT");
                                    labelInfo = labelInfo.Replace("CE506A", "FUSER KIT");
                                    labelInfo = labelInfo.Replace("CE484A", "FUSER KIT");
                                    // TONER COLLECTION is accepted by the waste rule because the
                                    // label holds both COLLECTION and TONER, and WAST at the next
                                    // replacement hits that rule's WAST keyword.
                                    labelInfo = labelInfo.Replace("CE980A", "TONER COLLECTION");
                                    labelInfo = labelInfo.Replace("CE265A", "TONER COLLECTION");
                                    labelInfo = labelInfo.Replace("CE254A", "TONER COLLECTION");
                                    labelInfo = labelInfo.Replace("6SB85A", "TONER COLLECTION");
                                    labelInfo = labelInfo.Replace("B5L09A", "WAST");
                                    // A label reduced to ROLLER reaches the transfer roller rule
                                    // below only if it also contains KIT or the pair TRANSFER and
                                    // ROLL. The transfer rule skips any label containing ROLL.
                                    labelInfo = labelInfo.Replace("B5L52A", "ROLLER");
                                    labelInfo = labelInfo.Replace("C8091A", "STAPLE");
                                    labelInfo = labelInfo.Replace("Z7Y68A", "BLACK DEVELOPER");
                                    labelInfo = labelInfo.Replace("Z7Y69A", "CYAN DEVELOPER");
                                    labelInfo = labelInfo.Replace("Z7Y72A", "MAGENTA DEVELOPER");
                                    labelInfo = labelInfo.Replace("Z7Y73A", "YELLOW DEVELOPER");
                                    labelInfo = labelInfo.Replace("Z7Y70A", "BLACK DEVELOPER");
                                    labelInfo = labelInfo.Replace("Z9M02A", "CYAN DEVELOPER");
                                    labelInfo = labelInfo.Replace("Z7Y82A", "MAGENTA DEVELOPER");
                                    labelInfo = labelInfo.Replace("Z7Y91A", "YELLOW DEVELOPER");
                                    labelInfo = labelInfo.Replace("W9016MC", "BLACK WASTE");
                                    labelInfo = labelInfo.Replace("W9048MC", "BLACK WASTE");
                                    labelInfo = labelInfo.Replace("W9058MC", "BLACK WASTE");
                                    labelInfo = labelInfo.Replace("W1B44A", "BLACK WASTE");
                                    labelInfo = labelInfo.Replace("Z9M04A", "TRANSFER ROLL");
                                    // BELT is accepted by the belt rule below, provided the label
                                    // does not also contain CLEANER.
                                    labelInfo = labelInfo.Replace("Z7Y79A", "BELT");
                                    break;
                                // For this exact model, detail bottle rows become colour waste
                                // labels and the plain bottle rows are blanked. The model after it
                                // uses the opposite mapping.
                                case "Konica Minolta" when ModelMatcher.ModelEquals(printerinfo, "AccurioPress C6100"):
                                    if (labelInfo.Contains("Toner bottle(Cyan)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Toner bottle(Magenta)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Toner bottle(Yellow)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Toner bottle(Black)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Toner bottle detail(Cyan)".ToUpper()))
                                        labelInfo = "WAST CYAN";
                                    if (labelInfo.Contains("Toner bottle detail(Magenta)".ToUpper()))
                                        labelInfo = "WAST MAGENTA";
                                    if (labelInfo.Contains("Toner bottle detail(Yellow)".ToUpper()))
                                        labelInfo = "WAST YELLOW";
                                    if (labelInfo.Contains("Toner bottle detail(Black)".ToUpper()))
                                        labelInfo = "WAST BLACK";
                                    if (labelInfo.Contains("Waste Toner Bottle".ToUpper()))
                                        labelInfo = "";
                                    break;
                                // This is the reverse of the model above: plain bottle rows become
                                // waste labels and detail rows are blanked. BOTTLE( and BOTTLE
                                // DETAIL( never contain each other, so each row matches only one
                                // of its group.
                                case "Konica Minolta" when ModelMatcher.ModelEquals(printerinfo, "AccurioPrint C4065"):
                                    if (labelInfo.Contains("Toner bottle(Cyan)".ToUpper()))
                                        labelInfo = "WASTE CYAN";
                                    if (labelInfo.Contains("Toner bottle(Magenta)".ToUpper()))
                                        labelInfo = "WASTE MAGENTA";
                                    if (labelInfo.Contains("Toner bottle(Yellow)".ToUpper()))
                                        labelInfo = "WASTE YELLOW";
                                    if (labelInfo.Contains("Toner bottle(Black)".ToUpper()))
                                        labelInfo = "WASTE BLACK";
                                    if (labelInfo.Contains("Toner bottle detail(Cyan)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Toner bottle detail(Magenta)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Toner bottle detail(Yellow)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Toner bottle detail(Black)".ToUpper()))
                                        labelInfo = "";
                                    break;
                                // For this model prefix every bottle row is blanked, so none of
                                // them reaches the waste section, where BOTTLE would otherwise
                                // match.
                                case "Konica Minolta" when ModelMatcher.ModelStartsWith(printerinfo, new[] { "AccurioPress C12000" }):
                                    if (labelInfo.Contains("TONER BOTTLE(CYAN)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE(MAGENTA)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE(YELLOW)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE(BLACK)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(CYAN)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(MAGENTA)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(YELLOW)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("TONER BOTTLE DETAIL(BLACK)".ToUpper()))
                                        labelInfo = "";
                                    if (labelInfo.Contains("Waste Toner Bottle".ToUpper()))
                                        labelInfo = "";
                                    break;
                                // Three stacked case labels share one body. The first matches on a
                                // prefix, and the other two need the whole label to be equal.
                                case "Ricoh" when labelInfo.StartsWith("Toner usag".ToUpper()):
                                case "Ricoh" when labelInfo == "Other".ToUpper():
                                case "Ricoh" when labelInfo == "Toner other".ToUpper():
                                    labelInfo = "WASTE BLACK";
                                    break;
                                // The first case for this maker matches a label beginning with
                                // PRINT CARTRIDGE on any model. A label beginning with IMAGING KIT
                                // matches only on the given model prefix.
                                case "Xerox" when labelInfo.StartsWith("Print Cartridge".ToUpper()) ||
                                                  (labelInfo.StartsWith("Imaging kit".ToUpper()) && ModelMatcher.ModelStartsWith(printerinfo, "VersaLink C415")):
                                    labelInfo = "DRUM BLACK";
                                    break;
                                // The part-code cases match by Contains. Because the first
                                // matching case wins, a label holding two listed codes takes the
                                // mapping of the case that comes first.
                                case "Xerox" when labelInfo.Contains("013R00669".ToUpper()):
                                    labelInfo = "DRUM BLACK";
                                    break;
                                case "Xerox" when labelInfo.Contains("108R01121".ToUpper()):
                                    labelInfo = "DRUM BLACK";
                                    break;
                                case "Xerox" when labelInfo.Contains("108R01122".ToUpper()):
                                    labelInfo = "MAINTENANCE KIT";
                                    break;
                                case "Xerox" when labelInfo.Contains("108R01124".ToUpper()):
                                case "Xerox" when labelInfo.Contains("115R00128".ToUpper()):
                                case "Xerox" when labelInfo.Contains("108R01416".ToUpper()):
                                    labelInfo = "WASTE BLACK";
                                    break;
                                case "Xerox" when labelInfo.Contains("108R01485".ToUpper()):
                                    labelInfo = "DRUM CYAN";
                                    break;
                                case "Xerox" when labelInfo.Contains("108R01486".ToUpper()):
                                    labelInfo = "DRUM MAGENTA";
                                    break;
                                case "Xerox" when labelInfo.Contains("108R01487".ToUpper()):
                                    labelInfo = "DRUM YELLOW";
                                    break;
                                case "Xerox" when labelInfo.Contains("108R01488".ToUpper()):
                                    labelInfo = "DRUM BLACK";
                                    break;
                                case "Xerox" when labelInfo.Contains("115R00089".ToUpper()):
                                case "Xerox" when labelInfo.Contains("115R00115".ToUpper()):
                                case "Xerox" when labelInfo.Contains("115R00134".ToUpper()):
                                case "Xerox" when labelInfo.Contains("115R00136".ToUpper()):
                                    labelInfo = "FUSER KIT";
                                    break;
                                // This code blanks the row, so it is dropped from every category.
                                case "Xerox" when labelInfo.Contains("116R00010".ToUpper()):
                                    labelInfo = "";
                                    break;
                                // The new label begins with CLEANING UNIT, which the StartsWith
                                // test further down uses to file the row as the cleaning unit.
                                case "Xerox" when labelInfo.Contains("109R00784".ToUpper()):
                                case "Xerox" when labelInfo.Contains("109R00783".ToUpper()):
                                    labelInfo = "Cleaning Unit".ToUpper();
                                    break;
                            }

                            // Gate for the drum section: the label must contain at least one
                            // drum-like word and none of the fuser or transfer words. For example,
                            // DRUM UNIT passes, while IMAGE TRANSFER BELT is rejected because of
                            // TRANSFER.
                            if (labelInfo.Contains("DRUM") || labelInfo.Contains("IMAGING") || labelInfo.Contains("PHOTOCONDUCTOR") ||
                                labelInfo.Contains("fotoricettore".ToUpper()) || labelInfo.Contains("photor"
                                    .ToUpper()) || labelInfo.Contains("TAMBOUR") || labelInfo.Contains(
                                    "TAMBOR") || labelInfo.Contains("IMAGE"))
                                if (!labelInfo.Contains("FUSER") && !labelInfo.Contains("FUSING") &&
                                    !labelInfo.Contains("TRANSFER") && !labelInfo.Contains("FUSION"))
                                {
                                    // The four colour checks are separate ifs, so a label accepted
                                    // by more than one of them fills each such colour. None of
                                    // them tests for an empty OID first, so a later row of the
                                    // same colour replaces the OIDs from an earlier one.
                                    if (SupplyPart.BlackCheck(labelInfo))
                                    {
                                        if (isEpsonWf)
                                        {
                                            strPartDrumBlackMax = "";
                                            // In this mode only the value OID is kept and the max
                                            // OID is set back to an empty string.
                                            strPartDrumBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                        else
                                        {
                                            // Worked example: with originalOID 1.2.3, maxOID
                                            // 1.2.8, valueOID 1.2.9 and row OID 1.2.3.1.4, this
                                            // gives max 1.2.8.1.4 and value 1.2.9.1.4.
                                            // String.Replace swaps every occurrence of the
                                            // originalOID text, so the row index suffix is kept.
                                            strPartDrumBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                    }

                                    if (SupplyPart.MagentaCheck(labelInfo))
                                    {
                                        if (isEpsonWf)
                                        {
                                            strPartDrumMagentaMax = "";
                                            strPartDrumMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                        else
                                        {
                                            strPartDrumMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                    }

                                    if (SupplyPart.YellowCheck(labelInfo))
                                    {
                                        if (isEpsonWf)
                                        {
                                            strPartDrumYellowMax = "";
                                            strPartDrumYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                        else
                                        {
                                            strPartDrumYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                    }

                                    if (SupplyPart.CyanCheck(labelInfo))
                                    {
                                        if (isEpsonWf)
                                        {
                                            strPartDrumCyanMax = "";
                                            strPartDrumCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                        else
                                        {
                                            strPartDrumCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                    }

                                    // For these two makers, one row whose whole label equals COLOR
                                    // IMAGING KIT fills the cyan, magenta and yellow drums. This
                                    // block sets both OIDs even in the isEpsonWf mode.
                                    if (printerinfo.PrinterManufacturer.value == "Lexmark" || printerinfo.PrinterManufacturer.value == "Sharp")
                                        if (labelInfo == "Color Imaging Kit".ToUpper())
                                        {
                                            strPartDrumCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }

                                    // On this model prefix, a row labelled exactly IMAGING KIT
                                    // fills the three colour drums, leaving black to the other
                                    // rules.
                                    if (printerinfo.PrinterManufacturer.value == "Lexmark" || printerinfo.PrinterManufacturer.value == "Sharp")
                                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("XC213") &&
                                            labelInfo == "Imaging Kit".ToUpper())
                                        {
                                            strPartDrumCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }

                                    // On this model prefix the same IMAGING KIT row also fills
                                    // black, so all four drums read from one row.
                                    if (printerinfo.PrinterManufacturer.value == "Lexmark" || printerinfo.PrinterManufacturer.value == "Sharp")
                                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("XC4240") &&
                                            labelInfo == "Imaging Kit".ToUpper())
                                        {
                                            strPartDrumBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }

                                    // For these two model prefixes, every row that passes the drum
                                    // gate overwrites the cyan, magenta and yellow drum OIDs,
                                    // whatever colour its label names. The last such row in walk
                                    // order supplies all three.
                                    if (printerinfo.PrinterManufacturer.value == "Xerox")
                                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Versalink C400".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("Versalink C405".ToUpper()))
                                        {
                                            strPartDrumCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                            strPartDrumYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }

                                    // Fallback for drum rows that name no colour and are not an
                                    // imaging kit. The Contains tests here also catch labels that
                                    // only include those phrases, which the equality tests above
                                    // did not.
                                    if (!SupplyPart.BlackCheck(labelInfo) && !SupplyPart.MagentaCheck(labelInfo) && !SupplyPart.CyanCheck(labelInfo) &&
                                        !SupplyPart.YellowCheck(labelInfo) && !labelInfo.Contains("Color Imaging Kit".ToUpper()) &&
                                        !labelInfo.Contains("Imaging Kit".ToUpper()))
                                    {
                                        if (printerinfo.PrinterManufacturer.value == "OKI" || printerinfo.PrinterManufacturer.value == "Xerox")
                                        {
                                            // The counter sets the colour by order of arrival. The
                                            // first uncoloured drum row fills black, then cyan,
                                            // magenta and yellow. A fifth or later row fills
                                            // nothing, although the counter keeps rising.
                                            switch (cleaningcartridge)
                                            {
                                                case 0:
                                                    strPartDrumBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                                    strPartDrumBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                                    break;
                                                case 1:
                                                    strPartDrumCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                                    strPartDrumCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                                    break;
                                                case 2:
                                                    strPartDrumMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                                    strPartDrumMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                                    break;
                                                case 3:
                                                    strPartDrumYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                                    strPartDrumYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                                    break;
                                            }

                                            cleaningcartridge++;
                                        }
                                        else if (isEpsonWf)
                                        {
                                            // For other makers an uncoloured drum row is filed as
                                            // black. Without a guard, the last such row wins.
                                            strPartDrumBlackMax = "";
                                            strPartDrumBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                        else
                                        {
                                            strPartDrumBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDrumBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                    }
                                }

                            // Only the first fuser row is kept, because the IsNullOrEmpty guard
                            // skips later matches once strPartFuserKit is set.
                            if (labelInfo.Contains("FUSER") || labelInfo.Contains("FUSING") || labelInfo.Contains("FUSION") || labelInfo.Contains("FUSOR"))
                                if (string.IsNullOrEmpty(strPartFuserKit))
                                {
                                    if (isEpsonWf)
                                    {
                                        strPartFuserKitMax = "";
                                        strPartFuserKit = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strPartFuserKitMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strPartFuserKit = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                            // The keyword list is rebuilt for every row. Exists with Contains
                            // means any keyword found anywhere in the label is enough.
                            var partsKeywords = new List<string>
                                {
                                    "MAINTENANCE", "VEDLIKEHOLDSSETT", "MANUTENÇÃO", "F2G76A", "F2G77A", "CF064A", "CF065A", "L0H24A", "L0H25A", "J8J87A",
                                    "J8J88A"
                                };
                            var labelInfoUpper = labelInfo.ToUpper();

                            // Maintenance Kit.
                            if (string.IsNullOrEmpty(strMaintenance) && partsKeywords.Exists(s => labelInfoUpper.Contains(s)))
                            {
                                // The empty test in the condition above keeps the first matching
                                // row as the maintenance kit. Later matches are ignored.
                                if (isEpsonWf)
                                {
                                    strMaintenanceMax = "";
                                    strMaintenance = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                                else
                                {
                                    strMaintenanceMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                    strMaintenance = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                            }

                            // STAPLE or AGRAFE anywhere in the label selects the staple unit, and
                            // only the first such row is kept.
                            if (labelInfo.Contains("STAPLE") || labelInfo.Contains("AGRAFE"))
                                if (string.IsNullOrEmpty(strStapleUnit))
                                {
                                    if (isEpsonWf)
                                    {
                                        strStapleUnitMax = "";
                                        strStapleUnit = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strStapleUnitMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strStapleUnit = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                            // Developer
                            if (labelInfo.Contains("DEVELOPPER") || labelInfo.Contains("DEVELOPER") || labelInfo.Contains("DÉVELOPPEUR") ||
                                labelInfo.Contains("DÉV.") || ((labelInfo.Contains("ROULEAU") && !labelInfo.Contains("KIT") && !labelInfo.Contains("NETTOY") &&
                                                                !labelInfo.Contains("CLEAN") && !labelInfo.Contains("TRANSF") && !labelInfo.Contains("entraînement".ToUpper()) &&
                                                                !labelInfo.Contains("séparation".ToUpper()))))
                            {
                                // Developer gate: one of the developer words, or ROULEAU without
                                // any of the listed excluded words. The coloured assignments below
                                // have no empty guard, so later rows of the same colour overwrite
                                // earlier ones.
                                if (SupplyPart.BlackCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strPartDevBlackMax = "";
                                        strPartDevBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strPartDevBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strPartDevBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                if (SupplyPart.CyanCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strPartDevCyanMax = "";
                                        strPartDevCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strPartDevCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strPartDevCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                if (SupplyPart.MagentaCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strPartDevMagentaMax = "";
                                        strPartDevMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strPartDevMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strPartDevMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                if (SupplyPart.YellowCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strPartDevYellowMax = "";
                                        strPartDevYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strPartDevYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strPartDevYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                // The label must equal this text exactly after trimming. One row
                                // then fills the three colour developers, and the label is
                                // rewritten before the no-colour fallback below tests it.
                                if (printerinfo.PrinterManufacturer.value == "Lexmark" && labelInfo.Trim() == "Color Developer Kit (CMY)".ToUpper())
                                {
                                    strPartDevCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                    strPartDevCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    strPartDevMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                    strPartDevMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    strPartDevYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                    strPartDevYellow = vb.Oid.ToString().Replace(originalOID, valueOID);

                                    labelInfo = "Developer Cyan Magenta Yellow".ToUpper();
                                }

                                // A developer row naming no colour is filed as black, but only if
                                // black is still empty. This differs from the coloured branches
                                // above, where the last row wins.
                                if (!SupplyPart.BlackCheck(labelInfo) && !SupplyPart.MagentaCheck(labelInfo) && !SupplyPart.CyanCheck(labelInfo) &&
                                    !SupplyPart.YellowCheck(labelInfo))
                                    if (string.IsNullOrEmpty(strPartDevBlack))
                                    {
                                        if (isEpsonWf)
                                        {
                                            strPartDevBlackMax = "";
                                            strPartDevBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                        else
                                        {
                                            strPartDevBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                            strPartDevBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                        }
                                    }
                            }

                            // Waste
                            if (labelInfo.Contains("BOX") && !labelInfo.Contains("PUNCH") || labelInfo.Contains("BOTTLE") || labelInfo.Contains("BOUTEILLE") ||
                                (labelInfo.Contains("BAC") && labelInfo.Contains("TONER")) || labelInfo.Contains("WAST") ||
                                (labelInfo.Contains("COLLECTION") && labelInfo.Contains("TONER")) || (labelInfo.Contains("COLLECTE") && labelInfo.Contains("ENCRE")) ||
                                (labelInfo.Contains("COLLECT") && labelInfo.Contains("INK")) || labelInfo.Contains("BOÃƑÂ®TIER DE RÃƑÂ©CUPÃƑÂ©RATION DE TONER") ||
                                labelInfo.Contains("BOÃ®TIER DE RÃ©CUPÃ©RATION DE TONER") || labelInfo.Contains("EMBALAGEM DE TONER USADO") ||
                                labelInfo.Contains("NER RESIDUAL") || labelInfo.Contains("TONER DI SCARTO") || labelInfo.Contains("RESTTONER") || labelInfo.Contains("廃ﾄﾅｰ") ||
                                labelInfo.Contains("UNITÉ RÉCUPÉRATION DE TONER"))
                            {
                                // Waste gate. In C#, && binds tighter than ||, so the PUNCH
                                // exclusion applies only to the BOX term and not to the other
                                // keywords. The non-ASCII literals are compared exactly as written
                                // against the upper-cased label.
                                if (SupplyPart.BlackCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strWastBlackMax = "";
                                        strWastBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strWastBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strWastBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                if (SupplyPart.CyanCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strWastCyanMax = "";
                                        strWastCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strWastCyanMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strWastCyan = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                if (SupplyPart.MagentaCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strWastMagentaMax = "";
                                        strWastMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strWastMagentaMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strWastMagenta = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                if (SupplyPart.YellowCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strWastYellowMax = "";
                                        strWastYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strWastYellowMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strWastYellow = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                                // A waste row naming no colour is filed as black. With no empty
                                // guard, it also overwrites a black waste row stored earlier.
                                if (!SupplyPart.BlackCheck(labelInfo) && !SupplyPart.MagentaCheck(labelInfo) && !SupplyPart.CyanCheck(labelInfo) &&
                                    !SupplyPart.YellowCheck(labelInfo))
                                {
                                    if (isEpsonWf)
                                    {
                                        strWastBlackMax = "";
                                        strWastBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strWastBlackMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strWastBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }
                            }

                            // OZONE Filter.
                            if (labelInfo.Contains("OZONE") && string.IsNullOrEmpty(strOzoneFilter))
                            {
                                // Only the first row mentioning OZONE is kept as the ozone filter.
                                if (isEpsonWf)
                                {
                                    strOzoneFilterMax = "";
                                    strOzoneFilter = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                                else
                                {
                                    strOzoneFilterMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                    strOzoneFilter = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                            }

                            // Transfer gate: TRANSFER or TRANSF. without any belt, roll, cleaning
                            // or French equivalent words, and only while nothing is stored yet.
                            // For example, TRANSFER KIT qualifies, while TRANSFER ROLLER is left
                            // to the roller rule below.
                            if ((labelInfo.Contains("TRANSFER") ||
                                 labelInfo.Contains("TRANSF.")) && !labelInfo.Contains("BELT") &&
                                !labelInfo.Contains("ROLL") && !labelInfo.Contains("CLEAN") && !labelInfo.Contains("CLEAN") &&
                                !labelInfo.Contains("COURROIE") && !labelInfo.Contains("NETTOY") && !labelInfo.Contains("ROUL") &&
                                string.IsNullOrEmpty(strTransfer))
                            {
                                if (isEpsonWf)
                                {
                                    strTransferMax = "";
                                    strTransfer = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                                else
                                {
                                    strTransferMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                    strTransfer = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                            }

                            // BELT counts unless the label also says CLEANER, and the French pair
                            // needs both words. The first qualifying row wins.
                            if ((labelInfo.Contains("BELT") && !labelInfo.Contains("CLEANER")) ||
                                (labelInfo.Contains("COURROIE") && labelInfo.Contains("TRANSFERT")))
                                if (string.IsNullOrEmpty(strTransfertBelt))
                                {
                                    if (isEpsonWf)
                                    {
                                        strTransfertBeltMax = "";
                                        strTransfertBelt = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strTransfertBeltMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strTransfertBelt = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                            // Any of the three word pairs selects the transfer roller, and the
                            // first qualifying row wins.
                            if ((labelInfo.Contains("TRANSFER") && labelInfo.Contains("ROLL")) ||
                                ((labelInfo.Contains("ROLLER") || labelInfo.Contains("ROULEAU")) && labelInfo.Contains("KIT")) ||
                                (labelInfo.Contains("ROULEAU") && labelInfo.Contains("TRANSFERT")))
                                if (string.IsNullOrEmpty(strTransfertRoller))
                                {
                                    if (isEpsonWf)
                                    {
                                        strTransfertRollerMax = "";
                                        strTransfertRoller = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                    else
                                    {
                                        strTransfertRollerMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                        strTransfertRoller = vb.Oid.ToString().Replace(originalOID, valueOID);
                                    }
                                }

                            // Both PAPER and DUST must appear, and the first such row wins.
                            if (labelInfo.Contains("PAPER") && labelInfo.Contains("DUST") && string.IsNullOrEmpty(strPaperDust))
                            {
                                if (isEpsonWf)
                                {
                                    strPaperDustMax = "";
                                    strPaperDust = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                                else
                                {
                                    strPaperDustMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                    strPaperDust = vb.Oid.ToString().Replace(originalOID, valueOID);
                                }
                            }

                            // These are prefix tests, not substring tests. The last matching row
                            // wins, and both OIDs are set even in the isEpsonWf mode.
                            if (labelInfo.StartsWith("Cleaning Unit".ToUpper()) || labelInfo.StartsWith("DISP. NETT. TÊTE IMPR.".ToUpper()) ||
                                labelInfo.StartsWith("HP W1B43A".ToUpper()) || labelInfo.StartsWith("PRINTHEAD WIPER".ToUpper()))
                            {
                                strCleaningUnitMax = vb.Oid.ToString().Replace(originalOID, maxOID);
                                strCleaningUnit = vb.Oid.ToString().Replace(originalOID, valueOID);
                            }

                            // Only a label exactly equal to this string reaches here. The one row
                            // supplies the value OID for both black waste and maintenance, and
                            // their max strings are left as they were.
                            if (labelInfo == "EPSON-SPLIT-#1")
                            {
                                strWastBlack = vb.Oid.ToString().Replace(originalOID, valueOID);
                                strMaintenance = vb.Oid.ToString().Replace(originalOID, valueOID);
                            }

                            // The walk advances only after every rule has seen the row, so a
                            // blanked row still moves NextOID forward.
                            NextOID = vb.Oid;
                        }
                        else
                        {
                            // The first OID outside the root ends the walk, because the while
                            // condition then fails.
                            NextOID = null;
                        }
                }

                // Reached only when the loop exits without an exception.
                target.Close();
            }
            catch (Exception oex)
            {
                // Only the exception message is logged. Execution then falls through to the
                // conversion below with the OIDs collected so far.
                if (withTrace)
                    TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{oex.Message}]");
            }

            // From here each category becomes a value through GetPartsValue(printerinfo, max,
            // value, mode). Categories with no row found pass empty strings. The drum mode is
            // "drum" for this maker on every model, and for the next maker only on the listed
            // prefixes.
            if (printerinfo.PrinterManufacturer.value == "Konica Minolta")
            {
                printerinfo.PartDrumBlack = GetPartsValue(printerinfo, strPartDrumBlackMax, strPartDrumBlack, "drum");
                printerinfo.PartDrumCyan = GetPartsValue(printerinfo, strPartDrumCyanMax, strPartDrumCyan, "drum");
                printerinfo.PartDrumMagenta = GetPartsValue(printerinfo, strPartDrumMagentaMax, strPartDrumMagenta, "drum");
                printerinfo.PartDrumYellow = GetPartsValue(printerinfo, strPartDrumYellowMax, strPartDrumYellow, "drum");
            }
            else if (printerinfo.PrinterManufacturer.value == "HP")
            {
                // These are model prefixes tested with ModelMatcher.ModelStartsWith. Only those
                // models use the drum mode.
                var hpDrumModels = new[] { "Color LaserJet flow MFP M680", "Color LaserJet flow MFP M880", "Color LaserJet MFP E77" };
                if (ModelMatcher.ModelStartsWith(printerinfo, hpDrumModels))
                {
                    printerinfo.PartDrumBlack = GetPartsValue(printerinfo, strPartDrumBlackMax, strPartDrumBlack, "drum");
                    printerinfo.PartDrumCyan = GetPartsValue(printerinfo, strPartDrumCyanMax, strPartDrumCyan, "drum");
                    printerinfo.PartDrumMagenta = GetPartsValue(printerinfo, strPartDrumMagentaMax, strPartDrumMagenta, "drum");
                    printerinfo.PartDrumYellow = GetPartsValue(printerinfo, strPartDrumYellowMax, strPartDrumYellow, "drum");
                }
                else
                {
                    printerinfo.PartDrumBlack = GetPartsValue(printerinfo, strPartDrumBlackMax, strPartDrumBlack, "");
                    printerinfo.PartDrumCyan = GetPartsValue(printerinfo, strPartDrumCyanMax, strPartDrumCyan, "");
                    printerinfo.PartDrumMagenta = GetPartsValue(printerinfo, strPartDrumMagentaMax, strPartDrumMagenta, "");
                    printerinfo.PartDrumYellow = GetPartsValue(printerinfo, strPartDrumYellowMax, strPartDrumYellow, "");
                }
            }
            else
            {
                printerinfo.PartDrumBlack = GetPartsValue(printerinfo, strPartDrumBlackMax, strPartDrumBlack, "");
                printerinfo.PartDrumCyan = GetPartsValue(printerinfo, strPartDrumCyanMax, strPartDrumCyan, "");
                printerinfo.PartDrumMagenta = GetPartsValue(printerinfo, strPartDrumMagentaMax, strPartDrumMagenta, "");
                printerinfo.PartDrumYellow = GetPartsValue(printerinfo, strPartDrumYellowMax, strPartDrumYellow, "");
            }

            // Developers use the empty mode for every maker.
            printerinfo.PartDevBlack = GetPartsValue(printerinfo, strPartDevBlackMax, strPartDevBlack, "");
            printerinfo.PartDevCyan = GetPartsValue(printerinfo, strPartDevCyanMax, strPartDevCyan, "");
            printerinfo.PartDevMagenta = GetPartsValue(printerinfo, strPartDevMagentaMax, strPartDevMagenta, "");
            printerinfo.PartDevYellow = GetPartsValue(printerinfo, strPartDevYellowMax, strPartDevYellow, "");

            // A list of model prefixes for this maker that the next if passes to
            // ModelMatcher.ModelStartsWith.
            var hpWasteModels = new[]
            {
                "Color LaserJet CM4540 MFP", "Color LaserJet CM6040 MFP", "Color LaserJet CP3520", "Color LaserJet CP3525", "Color LaserJet CP4520",
                "Color LaserJet CP4525", "Color LaserJet CP5520", "Color LaserJet CP5525", "Color LaserJet Flow E778", "Color LaserJet Flow E786",
                "Color LaserJet Flow E87", "Color LaserJet Flow X58045", "Color LaserJet M651", "Color LaserJet MFP E77", "Color LaserJet MFP E78",
                "Color LaserJet MFP E87", "Color LaserJet MFP X58045", "LaserJet 700 color MFP M775", "LaserJet MFP E725", "LaserJet MFP E731",
                "LaserJet MFP E825", "LaserJet MFP E826"
            };

            // HP on the listed models, Jalrovik 8052, Ricoh, Sharp and Generic read waste
            // containers in the "wast" mode. Every other maker uses an empty mode.
            if (printerinfo.PrinterManufacturer.value == "HP" && ModelMatcher.ModelStartsWith(printerinfo, hpWasteModels))
            {
                printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "wast");
                printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "wast");
                printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "wast");
                printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "wast");
            }
            else if (printerinfo.PrinterManufacturer.value == "Jalrovik")
            {
                if (ModelMatcher.ModelStartsWith(printerinfo, new[] { "TASKalfa 8052", "CS 8052" }))
                {
                    printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "wast");
                    printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "wast");
                    printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "wast");
                    printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "wast");
                }
                else
                {
                    printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "");
                    printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "");
                    printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "");
                    printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "");
                }
            }
            else if (printerinfo.PrinterManufacturer.value == "OKI")
            {
                // Models with this prefix, compared in upper case, skip the waste assignment
                // entirely. Their four waste properties keep whatever printerinfo held before this
                // call.
                if (!printerinfo.PrinterModel.value.ToUpper().StartsWith("ES7".ToUpper()))
                {
                    printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "");
                    printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "");
                    printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "");
                    printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "");
                }
            }
            else if (printerinfo.PrinterManufacturer.value == "Ricoh")
            {
                printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "wast");
                printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "wast");
                printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "wast");
                printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "wast");
            }
            else if (printerinfo.PrinterManufacturer.value == "Sharp")
            {
                printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "wast");
                printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "wast");
                printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "wast");
                printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "wast");
            }
            else if (printerinfo.PrinterManufacturer.value == "Generic")
            {
                printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "wast");
                printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "wast");
                printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "wast");
                printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "wast");
            }
            else
            {
                printerinfo.PartWastBlack = GetPartsValue(printerinfo, strWastBlackMax, strWastBlack, "");
                printerinfo.PartWastCyan = GetPartsValue(printerinfo, strWastCyanMax, strWastCyan, "");
                printerinfo.PartWastMagenta = GetPartsValue(printerinfo, strWastMagentaMax, strWastMagenta, "");
                printerinfo.PartWastYellow = GetPartsValue(printerinfo, strWastYellowMax, strWastYellow, "");
            }

            // Must run after the waste assignment above, which for this maker always sets all four
            // properties. Each value swaps 100 and 0 and leaves every other value alone: 100
            // becomes 0, 0 becomes 100, and 35 stays 35.
            if (printerinfo.PrinterManufacturer.value == "Sharp" && printerinfo.PrinterModel.value.ToUpper().Contains("MX-M282"))
            {
                if (printerinfo.PartWastBlack.value == 100)
                    printerinfo.PartWastBlack.value = 0;
                else if (printerinfo.PartWastBlack.value == 0)
                    printerinfo.PartWastBlack.value = 100;

                if (printerinfo.PartWastCyan.value == 100)
                    printerinfo.PartWastCyan.value = 0;
                else if (printerinfo.PartWastCyan.value == 0)
                    printerinfo.PartWastCyan.value = 100;

                if (printerinfo.PartWastMagenta.value == 100)
                    printerinfo.PartWastMagenta.value = 0;
                else if (printerinfo.PartWastMagenta.value == 0)
                    printerinfo.PartWastMagenta.value = 100;

                if (printerinfo.PartWastYellow.value == 100)
                    printerinfo.PartWastYellow.value = 0;
                else if (printerinfo.PartWastYellow.value == 0)
                    printerinfo.PartWastYellow.value = 100;
            }

            // The fuser kit uses the empty mode for every maker.
            printerinfo.PartFuserKit = GetPartsValue(printerinfo, strPartFuserKitMax, strPartFuserKit, "");

            // The case-sensitive prefix matches the earlier rule that renames the KIT 100 000 row,
            // so that maintenance row is converted in the maintenance_kit mode.
            if (printerinfo.PrinterManufacturer.value == "Lexmark" && printerinfo.PrinterModel.value.StartsWith("C935"))
                printerinfo.PartMaintenance = GetPartsValue(printerinfo, strMaintenanceMax, strMaintenance, "maintenance_kit");
            else
                printerinfo.PartMaintenance = GetPartsValue(printerinfo, strMaintenanceMax, strMaintenance, "");

            // The transfer kit uses the empty mode for every maker.
            printerinfo.PartTransferKit = GetPartsValue(printerinfo, strTransferMax, strTransfer, "");

            // The staple mode is used only for this maker on a model starting with the listed
            // name, compared in upper case. Every other case uses the empty mode.
            if (printerinfo.PrinterManufacturer.value == "HP")
            {
                if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Color LaserJet CM4540 MFP".ToUpper()))
                    printerinfo.PartStapleUnit = GetPartsValue(printerinfo, strStapleUnitMax, strStapleUnit, "staple");
                else
                    printerinfo.PartStapleUnit = GetPartsValue(printerinfo, strStapleUnitMax, strStapleUnit, "");
            }
            else
            {
                printerinfo.PartStapleUnit = GetPartsValue(printerinfo, strStapleUnitMax, strStapleUnit, "");
            }

            // The remaining categories use the empty mode. The cleaning unit pair comes from the
            // prefix rule at the end of the row sorting.
            printerinfo.PartOzoneFilter = GetPartsValue(printerinfo, strOzoneFilterMax, strOzoneFilter, "");
            printerinfo.PartTransfertBelt = GetPartsValue(printerinfo, strTransfertBeltMax, strTransfertBelt, "");
            printerinfo.PartTransfertRoller = GetPartsValue(printerinfo, strTransfertRollerMax, strTransfertRoller, "");
            printerinfo.PartPaperDust = GetPartsValue(printerinfo, strPaperDustMax, strPaperDust, "");
            printerinfo.PartCleaningUnit = GetPartsValue(printerinfo, strCleaningUnitMax, strCleaningUnit, "");

            // The end line is written after a failed walk too, but not after the early return when
            // parts analysis is off.
            if (withTrace)
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [{"GetPartsInformation"}] - [{"End"}]");
        }

        #endregion
    }
}
