/*
 * Collects HP printer supply data over SNMP and writes it into an AuditInfo and into the class's
 * shared jsonSupplyRoot. GetSupply picks one of three paths by model. Listed Dune models are
 * handed to a setter built from an API client and two converters. DesignJet models get fixed color
 * and device-type values, a GetHP call and a decoded install date. Every other model has up to
 * four supply names read from the Printer MIB, each color tied to a slot's capacity and level
 * OIDs, levels read through GetSupplyLevelHP, and a keyword-matching pass mapped into
 * jsonSupplyRoot; GetDetailSupplies then adds per-color details from HP private OIDs, cleaned by
 * GetInfoSupply, while GetWaste turns a 32-bit status word into a coarse waste level.
 */
using System;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models.PrinterItems;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Supplies;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Alerts.Dune;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Supplies.Dune;

namespace Quaberel.DataCollectionIntelligence.Manufacturers;

/// <summary>
/// Hp
/// </summary>
public partial class HP
{
    /// <summary>
    /// Get Waste Size In %
    /// </summary>
    /// <param name="api">valid IApi object</param>
    /// <param name="printerinfo">A valid AuditInfo object</param>
    /// <param name="oidWast">String value of the waste oid</param>
    /// <returns>AuditInfoInt object</returns>
    private Info_Int GetWaste(IApi api, AuditInfo printerinfo, string oidWast)
    {
        //method setting-up    
        Info_Int sinfo = new Info_Int(-1);
        // The -1 result means no usable level, and it carries the SNMP origin even when the read
        // fails or is rejected below.
        sinfo.origin = Origin.SetSnmpOrigin(oidWast);
        string result = string.Empty;

        // Dashes and spaces are stripped so a dump such as "80-00-08-00" becomes "80000800". Only
        // exactly eight hex digits, one 32-bit word, go on to be decoded.
        result = api.GetOid(oidWast).Replace("-", "").Replace(" ", "");
        if (result.Length != 8)
        {
            return sinfo;
        }
        //method setting-up
        bool runparsing = true;
        // Each flag holds one bit of the word, named by its 1-based position counted from the
        // left, so bit1 is the most significant bit.
        int bit1 = 0;
        int bit21 = 0;
        int bit20 = 0;
        int bit18 = 0;
        try
        {
            // Parses the eight hex digits as an Int32 and renders them as a 32-character binary
            // string padded on the left. A word above 7FFFFFFF parses as a negative number whose
            // binary form already has 32 digits. Non-hex characters throw here and are caught
            // below.
            result = Convert.ToString(Convert.ToInt32(result, 16), 2).PadLeft(result.Length * 4, '0');
            // Index i in the binary string is bit 31-i counted from the least significant end. So
            // index 0 is 0x80000000, index 17 is 0x4000, index 19 is 0x1000 and index 20 is
            // 0x0800.
            for (int i = 0; i < result.Length; i++)
            {
                int bit = int.Parse(result[i].ToString());
                if (i == 0)
                {
                    bit1 = (bit & 1);
                }
                if (i == 20)
                {
                    bit21 = (bit & 1);

                }
                if (i == 19)
                {
                    bit20 = (bit & 1);
                }
                if (i == 17)
                {
                    bit18 = (bit & 1);
                }
            }
        }
        catch
        {
            // A failed parse leaves the -1 result rather than a guessed level.
            runparsing = false;
        }

        if (runparsing == false || bit1 == 0)// 0: Low, 1: OK
        {
            return sinfo;
        }

        // This check comes before the fullness bits, so a word with bit18 set returns -1 even when
        // bit21 or bit20 is also set.
        if (bit18 == 1)//1: Independent waste cartridge detected
        {
            return sinfo;
        }

        // Near full is tested before full, so a word with both bits set, such as "80001800",
        // yields 5 and not 0. Traced: "80000800" has the top bit and index 20 set and gives 5;
        // "80001000" gives 0; "80000000" falls through to 100.
        if (bit21 == 1) // Near Full
        {
            sinfo.value = 5;
            return sinfo;
        }
        if (bit20 == 1) // Full
        {
            sinfo.value = 0;
            return sinfo;
        }

        // Reached only when the top bit is set and none of the three other checked bits is set.
        sinfo.value = 100;
        return sinfo;
    }
    /// <summary>
    /// Set the supply
    /// </summary>
    /// <param name="api">A valid IApi object</param>
    /// <param name="printerinfo">A valid AuditInfo object</param>
    public void GetSupply(IApi api, AuditInfo printerinfo)
    {
        // Fills the black, cyan, magenta and yellow levels in printerinfo and the supply list in
        // jsonSupplyRoot. Start and End entries are traced only when withFullTrace is set.
        if (withFullTrace)
        {
            TTrace.Log(
                TTraceLevel.INFO,
                string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "Start"),
                Array.Empty<object>()
            );
        }

        // Listed models are matched by prefix and handled entirely by the Dune setter, which fills
        // printerinfo and jsonSupplyRoot itself. This branch returns before the End trace entry is
        // written.
        if (ModelMatcher.ModelStartsWith(printerinfo, "DesignJet T950", "DesignJet XL 3800", "OfficeJet Pro 9110", "OfficeJet Pro 9120"))
        {
            var fetcher = new HpDuneApiClient(api, TTrace, withFullTrace);
            var supplyConverter = new HpDuneSuppliesConverter(api, TTrace, withFullTrace);
            var alertConverter = new HpDuneAlertsConverter();
            // The setter receives the fetcher and both converters and drives the whole read;
            // nothing else in this method runs for these models.
            var setter = new HpDuneSetter(fetcher, supplyConverter, alertConverter);

            setter.SetSuppliesInfo(printerinfo, jsonSupplyRoot);
            return;
        }

        // Any model containing "designjet", in any case, that the prefix list above did not catch
        // lands here. The Printer MIB supply reads further down are never reached for it.
        if (printerinfo.PrinterModel.value.ToLower().Contains("designjet".ToLower()))
        {
            printerinfo.ColorSupport.value = "Yes";
            printerinfo.ColorSupport.origin = Origin.SetStaticOrigin();
            printerinfo.DeviceType.value = "Prn";
            printerinfo.DeviceType.origin = Origin.SetStaticOrigin();

            GetHP(api, printerinfo);

            string oidInstallDate = "1.3.6.1.4.1.11.2.3.9.4.2.1.1.3.5.0";
            printerinfo.InstallDate.value = api.GetOid(oidInstallDate);

            // The origin is recorded even when the read returns an empty string. A value that does
            // not start with U+FFFD is kept exactly as read.
            printerinfo.InstallDate.origin = Origin.SetSnmpOrigin(oidInstallDate);

            if (printerinfo.InstallDate.value != "")
            {
                // U+FFFD is the Unicode replacement character, which appears where a raw byte
                // could not be decoded as text. When the value starts with it, the first two
                // characters are dropped and the rest is treated as digits laid out year, month,
                // day.
                if (printerinfo.InstallDate.value[0] == 0xFFFD)
                {
                    printerinfo.InstallDate.value = printerinfo.InstallDate.value.Substring(2);
                    // If nothing is left after the two characters are dropped, the empty value
                    // keeps its SNMP origin.
                    if (printerinfo.InstallDate.value.Length > 0)
                    {
                        // Rewrites yyyyMMdd as MM/dd/yyyy, so "20190315" becomes "03/15/2019". A
                        // value that already has a slash, is shorter than eight characters or has
                        // month "00" is cleared instead and its origin reset.
                        if (!printerinfo.InstallDate.value.Contains("/") && printerinfo.InstallDate.value.Length >= 8 && printerinfo.InstallDate.value.Substring(4, 2).PadLeft(2, '0') != "00")
                        {
                            printerinfo.InstallDate.value = printerinfo.InstallDate.value.Substring(4, 2).PadLeft(2, '0') + "/" + printerinfo.InstallDate.value.Substring(6, 2).PadLeft(2, '0') + "/" + printerinfo.InstallDate.value.Substring(0, 4);
                        }
                        else
                        {
                            printerinfo.InstallDate.value = "";
                            printerinfo.InstallDate.origin = Origin.ResetOrigine();
                        }
                    }
                }
            }
            if (withFullTrace)
            {
                TTrace.Log(
                TTraceLevel.INFO,
                string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"),
                Array.Empty<object>()
                );
            }
            return;
        }

        // newOid becomes true only when the slot 1 colorant read is empty. It then switches slots
        // 2 to 4 to the description column, each only if its own colorant read was also empty.
        bool newOid = false;
        // Entries 1 to 4 of the Printer MIB marker-supplies description column, used as the
        // fallback names for the four supply slots.
        string oidSub = "1.3.6.1.2.1.43.11.1.1.6.1.1";
        string oidSub1 = "1.3.6.1.2.1.43.11.1.1.6.1.2";
        string oidSub2 = "1.3.6.1.2.1.43.11.1.1.6.1.3";
        string oidSub3 = "1.3.6.1.2.1.43.11.1.1.6.1.4";

        // Entries 1 to 4 of the Printer MIB marker-colorant value column, the first choice for
        // each slot's name.
        string oidSupBlack = "1.3.6.1.2.1.43.12.1.1.4.1.1";
        string oidSupCyan = "1.3.6.1.2.1.43.12.1.1.4.1.2";
        string oidSupMagenta = "1.3.6.1.2.1.43.12.1.1.4.1.3";
        string oidSupYellow = "1.3.6.1.2.1.43.12.1.1.4.1.4";

        // The model overrides run in order, and a later match replaces an earlier one. These two
        // checks use Contains, while the Deskjet check uses StartsWith.
        if (printerinfo.PrinterModel.value.ToUpper().Contains("Officejet 6500".ToUpper()))
        {
            // For this model the slot names come straight from the description column, the same
            // OIDs as the fallback.
            oidSupBlack = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            oidSupCyan = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            oidSupMagenta = "1.3.6.1.2.1.43.11.1.1.6.1.3";
            oidSupYellow = "1.3.6.1.2.1.43.11.1.1.6.1.4";
        }

        if (printerinfo.PrinterModel.value.ToUpper().Contains("Officejet 4620".ToUpper()))
        {
            // This model is addressed under index 0 instead of 1, and every level OID built for it
            // below also uses .0.n.
            oidSupBlack = "1.3.6.1.2.1.43.11.1.1.6.0.1";
            oidSupCyan = "1.3.6.1.2.1.43.11.1.1.6.0.2";
            oidSupMagenta = "1.3.6.1.2.1.43.11.1.1.6.0.3";
            oidSupYellow = "1.3.6.1.2.1.43.11.1.1.6.0.4";
        }

        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6940".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6980".ToUpper()))
        {
            oidSupBlack = "1.3.6.1.2.1.43.11.1.1.6.1.1";
            oidSupCyan = "1.3.6.1.2.1.43.11.1.1.6.1.2";
            // Only two slots are named for these models; the magenta and yellow name OIDs are left
            // empty.
            oidSupMagenta = "";
            oidSupYellow = "";
        }

        // Each slot name is passed through TryToConvertHexToString before any color comparison is
        // made on it.
        string res1 = api.GetOid(oidSupBlack);
        res1 = Functions.Functions.TryToConvertHexToString(res1);
        string res2 = api.GetOid(oidSupCyan);
        res2 = Functions.Functions.TryToConvertHexToString(res2);
        string res3 = api.GetOid(oidSupMagenta);
        res3 = Functions.Functions.TryToConvertHexToString(res3);
        string res4 = api.GetOid(oidSupYellow);
        res4 = Functions.Functions.TryToConvertHexToString(res4);

        // The fallback is gated on slot 1. If slot 1 returned a name but slot 2 did not, slot 2
        // stays empty and matches no color.
        if (res1 == "")
        {
            res1 = api.GetOid(oidSub);
            res1 = Functions.Functions.TryToConvertHexToString(res1);
            newOid = true;
        }
        if (res2 == "")
        {
            if (newOid == true)
            {
                res2 = api.GetOid(oidSub1);
                res2 = Functions.Functions.TryToConvertHexToString(res2);
            }
        }
        if (res3 == "")
        {
            if (newOid == true)
            {
                res3 = api.GetOid(oidSub2);
                res3 = Functions.Functions.TryToConvertHexToString(res3);
            }
        }
        if (res4 == "")
        {
            if (newOid == true)
            {
                res4 = api.GetOid(oidSub3);
                res4 = Functions.Functions.TryToConvertHexToString(res4);
            }
        }

        // oidX holds a slot's capacity OID (column 8, maximum capacity) and oidX1 its level OID
        // (column 9, current level). An empty string means none was chosen. Each pair is later
        // passed to GetSupplyLevelHP.
        string oidBlack = "";
        string oidCyan = "";
        string oidMagenta = "";
        string oidYellow = "";
        string oidBlack1 = "";
        string oidCyan1 = "";
        string oidMagenta1 = "";
        string oidYellow1 = "";

        // Each slot name is tested against all four colors in slot order, and a later match
        // overwrites an earlier one. So if two slots both pass BlackCheck, the black OIDs point at
        // the later slot. Slot n maps to suffix .1.n, or to .0.n with no capacity OID on the
        // Officejet 4620.
        if (SupplyPart.BlackCheck(res1))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidBlack = "";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.0.1";
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6940".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6980".ToUpper()))
            {
                // These Deskjet models get only a level OID for black, with no capacity OID.
                oidBlack = "";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            else
            {
                oidBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
        }

        if (SupplyPart.CyanCheck(res1))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidCyan = "";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.0.1";
            }
            else
            {
                oidCyan = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
        }
        if (SupplyPart.MagentaCheck(res1))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidMagenta = "";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.0.1";
            }
            else
            {
                oidMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
        }

        if (SupplyPart.YellowCheck(res1))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidYellow = "";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.0.1";
            }
            else
            {
                oidYellow = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
        }

        // On the Deskjet 6940/6980, a tri-color cartridge in a slot makes cyan, magenta and yellow
        // all read that slot's single level OID, with no capacity. This runs after slot 1's
        // separate color checks and so replaces anything they set, but the slot 2 checks that
        // follow can still overwrite it.
        if (res1.ToUpper().Contains("TRI-COLOR"))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6940".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6980".ToUpper()))
            {
                oidCyan = "";
                oidMagenta = "";
                oidYellow = "";

                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
        }

        // Slot 2 repeats the slot 1 rules with suffix .1.2, or .0.2 for the Officejet 4620.
        if (SupplyPart.BlackCheck(res2))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidBlack = "";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.0.2";
            }
            else if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6940".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6980".ToUpper()))
            {
                oidBlack = "";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
            else
            {
                oidBlack = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
        }

        if (SupplyPart.CyanCheck(res2))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidCyan = "";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.0.2";
            }
            else
            {
                oidCyan = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
        }

        if (SupplyPart.MagentaCheck(res2))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidMagenta = "";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.0.2";
            }
            else
            {
                oidMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
        }

        if (SupplyPart.YellowCheck(res2))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidYellow = "";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.0.2";
            }
            else
            {
                oidYellow = "1.3.6.1.2.1.43.11.1.1.8.1.2";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
        }

        if (res2.ToUpper().Contains("TRI-COLOR"))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6940".ToUpper()) || printerinfo.PrinterModel.value.ToUpper().StartsWith("Deskjet 6980".ToUpper()))
            {
                oidCyan = "";
                oidMagenta = "";
                oidYellow = "";

                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.1.2";
            }
        }

        // Slots 3 and 4 have no Deskjet 6940/6980 branch. A match there on those models therefore
        // gets both capacity and level OIDs, using suffixes .1.3 and .1.4.
        if (SupplyPart.BlackCheck(res3))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidBlack = "";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.0.3";
            }
            else
            {
                oidBlack = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
        }

        if (SupplyPart.CyanCheck(res3))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidCyan = "";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.0.3";
            }
            else
            {
                oidCyan = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
        }

        if (SupplyPart.MagentaCheck(res3))
        {

            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidMagenta = "";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.0.3";
            }
            else
            {
                oidMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
        }

        if (SupplyPart.YellowCheck(res3))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidYellow = "";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.0.3";
            }
            else
            {
                oidYellow = "1.3.6.1.2.1.43.11.1.1.8.1.3";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.1.3";
            }
        }

        if (SupplyPart.BlackCheck(res4))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidBlack = "";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.0.4";
            }
            else
            {
                oidBlack = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
        }

        if (SupplyPart.CyanCheck(res4))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidCyan = "";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.0.4";
            }
            else
            {
                oidCyan = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oidCyan1 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
        }

        if (SupplyPart.MagentaCheck(res4))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidMagenta = "";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.0.4";
            }
            else
            {
                oidMagenta = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oidMagenta1 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
        }

        if (SupplyPart.YellowCheck(res4))
        {
            if (printerinfo.PrinterModel.value.ToUpper().StartsWith("OFFICEJET 4620"))
            {
                oidYellow = "";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.0.4";
            }
            else
            {
                oidYellow = "1.3.6.1.2.1.43.11.1.1.8.1.4";
                oidYellow1 = "1.3.6.1.2.1.43.11.1.1.9.1.4";
            }
        }

        // Used only when no black OID of either kind was set by the slot checks. A slot 1 name
        // containing "TONER" or "C4129" is then taken as black at slot 1.
        if (oidBlack == "" && oidBlack1 == "")
        {
            if (res1.ToUpper().Contains("TONER"))
            {
                oidBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
            if (res1.ToUpper().Contains("C4129"))
            {
                oidBlack = "1.3.6.1.2.1.43.11.1.1.8.1.1";
                oidBlack1 = "1.3.6.1.2.1.43.11.1.1.9.1.1";
            }
        }


        // A negative return means no level, and the origin is set only for values of zero or more.
        // The origin is written as the level OID, a slash, then the capacity OID, so an empty
        // capacity leaves a trailing slash.
        printerinfo.Black.value = GetSupplyLevelHP(api, oidBlack, oidBlack1, printerinfo, printerinfo.defaultValue, "black");

        if (printerinfo.Black.value >= 0)
        {
            printerinfo.Black.origin = Origin.SetSnmpOrigin(oidBlack1 + "/" + oidBlack);
        }

        // ColorSupport must already hold "Yes" for the colors to be read. Otherwise cyan, magenta
        // and yellow keep whatever values they already had.
        if (printerinfo.ColorSupport.value == "Yes")
        {
            printerinfo.Cyan.value = GetSupplyLevelHP(api, oidCyan, oidCyan1, printerinfo, printerinfo.defaultValue, "cyan");

            if (printerinfo.Cyan.value >= 0)
            {
                printerinfo.Cyan.origin = Origin.SetSnmpOrigin(oidCyan1 + "/" + oidCyan);
            }

            printerinfo.Magenta.value = GetSupplyLevelHP(api, oidMagenta, oidMagenta1, printerinfo, printerinfo.defaultValue, "magenta");

            if (printerinfo.Magenta.value >= 0)
            {
                printerinfo.Magenta.origin = Origin.SetSnmpOrigin(oidMagenta1 + "/" + oidMagenta);
            }

            printerinfo.Yellow.value = GetSupplyLevelHP(api, oidYellow, oidYellow1, printerinfo, printerinfo.defaultValue, "yellow");

            if (printerinfo.Yellow.value >= 0)
            {
                printerinfo.Yellow.origin = Origin.SetSnmpOrigin(oidYellow1 + "/" + oidYellow);
            }
        }

        // Separately from the four color fields, the whole description, capacity and level columns
        // are walked and matched by keyword. The mapper then writes the resulting list into
        // jsonSupplyRoot.
        var suppliesParser = new SuppliesParser(TTrace, api);
        var suppliesList = suppliesParser.GetSuppliesByKeywordMatching(
            printerinfo,
            "1.3.6.1.2.1.43.11.1.1.6",  // Names (Matching)
            "1.3.6.1.2.1.43.11.1.1.8",  // Capacity
            "1.3.6.1.2.1.43.11.1.1.9",  // Level
            null, null, null, null, // Not needed for HP
            null, // Additional SuppliesTypes - Matching
            null, // Additional SuppliesCapacityMaximums - Matching
            null  // Additional SuppliesLevelCurrents - Matching
            );

        var suppliesMapper = new SuppliesMapper();
        suppliesMapper.MapToJsonSupply(suppliesList, jsonSupplyRoot);

        if (withFullTrace)
        {
            TTrace.Log(
                TTraceLevel.INFO,
                string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, logManufacturer, "GetSupply", "End"),
                Array.Empty<object>()
            );
        }
    }

    /// <summary>
    /// Adds per-cartridge details to jsonSupplyRoot for each color whose supply index
    /// FindSupplyIndex finds. Each template's {0} is filled with that index, and a color whose
    /// index stays empty is skipped. The level passed in is whatever printerinfo already holds,
    /// such as the value GetSupply stored.
    /// </summary>
    private void GetDetailSupplies(IApi api, AuditInfo printerinfo)
    {
        string oidOidCode = "1.3.6.1.2.1.43.11.1.1.6.1.{0}";
        string oidSerieNumber = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.{0}.0";
        string oidFirstInstall = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.8.{0}.0";
        string oidLastInstall = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.9.{0}.0";
        string oidCapacity = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.5.1.4.{0}.0";
        string oidCapacityRemain = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.5.1.1.{0}.0";
        string oidRobot = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.11.{0}.0";

        string blackSupplyIdx = "";
        string cyanSupplyIdx = "";
        string magentaSupplyIdx = "";
        string yellowSupplyIdx = "";

        // The four indexes start empty and are filled by reference; any index not found stays
        // empty.
        FindSupplyIndex(api, ref blackSupplyIdx, ref cyanSupplyIdx, ref magentaSupplyIdx, ref yellowSupplyIdx);
        

        if (String.IsNullOrEmpty(blackSupplyIdx) == false)
        {
            GetDetailSupply(
                api, printerinfo, "black", jsonSupplyRoot.supplies.black, blackSupplyIdx, oidOidCode, oidSerieNumber, oidFirstInstall, oidLastInstall, oidCapacity, oidCapacityRemain, oidRobot, printerinfo.Black.value);

            // Black gets gap filling for capacity, serial, part number, and first and last
            // install. The colors below get gap filling only for capacity.
            if (jsonSupplyRoot.HasBlackCapacity() == false)
            {
                SupplyCapacityCalculator.ComputeSupplyCapacityFromPrivateHpOids(api, printerinfo, jsonSupplyRoot, "black", blackSupplyIdx);
            }

            if (jsonSupplyRoot.HasBlackSerial() == false)
            {
                // These fallback OIDs are the indexed templates with the index segment removed.
                // For example, the serial template ...1.1.3.{0}.0 becomes ...1.1.3.0. Each result
                // is cleaned by GetInfoSupply.
                string basicOidSerial = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.3.0";
                jsonSupplyRoot.SetBlackSerial(GetInfoSupply(api, basicOidSerial));
            }
            if (jsonSupplyRoot.HasBlackPartNumber() == false)
            {
                string basicOidPartNumber = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.1.0";
                jsonSupplyRoot.SetBlackPartNumber(GetInfoSupply(api, basicOidPartNumber));
            }
            if (jsonSupplyRoot.HasBlackFirst() == false)
            {
                string basicOidFirst = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.8.0";
                jsonSupplyRoot.SetBlackFirst(GetInfoSupply(api, basicOidFirst));
            }
            if (jsonSupplyRoot.HasBlackLast() == false)
            {
                string basicOidLast = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.1.1.9.0";
                jsonSupplyRoot.SetBlackLast(GetInfoSupply(api, basicOidLast));
            }
        }

        // Color details are gathered only when ColorSupport is "Yes", the same gate GetSupply uses
        // for the color levels.
        if (printerinfo.ColorSupport.value == "Yes")
        {
            if (!String.IsNullOrEmpty(cyanSupplyIdx))
            {
                GetDetailSupply(
                    api, printerinfo, "cyan", jsonSupplyRoot.supplies.cyan, cyanSupplyIdx, oidOidCode, oidSerieNumber, oidFirstInstall, oidLastInstall, oidCapacity, oidCapacityRemain, oidRobot, printerinfo.Cyan.value);

                if (jsonSupplyRoot.HasCyanCapacity() == false)
                {
                    SupplyCapacityCalculator.ComputeSupplyCapacityFromPrivateHpOids(api, printerinfo, jsonSupplyRoot, "cyan", cyanSupplyIdx);
                }
            }

            if (!String.IsNullOrEmpty(magentaSupplyIdx))
            {
                GetDetailSupply(
                    api, printerinfo, "magenta", jsonSupplyRoot.supplies.magenta, magentaSupplyIdx, oidOidCode, oidSerieNumber, oidFirstInstall, oidLastInstall, oidCapacity, oidCapacityRemain, oidRobot, printerinfo.Magenta.value);

                if (jsonSupplyRoot.HasMagentaCapacity() == false)
                {
                    SupplyCapacityCalculator.ComputeSupplyCapacityFromPrivateHpOids(api, printerinfo, jsonSupplyRoot, "magenta", magentaSupplyIdx);
                }
            }

            if (!String.IsNullOrEmpty(yellowSupplyIdx))
            {
                GetDetailSupply(
                    api, printerinfo, "yellow", jsonSupplyRoot.supplies.yellow, yellowSupplyIdx, oidOidCode, oidSerieNumber, oidFirstInstall, oidLastInstall, oidCapacity, oidCapacityRemain, oidRobot, printerinfo.Yellow.value);

                if (jsonSupplyRoot.HasYellowCapacity() == false)
                {
                    SupplyCapacityCalculator.ComputeSupplyCapacityFromPrivateHpOids(api, printerinfo, jsonSupplyRoot, "yellow", yellowSupplyIdx);
                }
            }
        }
    }

      /// <summary>
      /// Reads an OID as a hex string and returns printable text. The byte prefixes 01 15 and FD E8
      /// are removed before conversion; any other value is converted whole.
      /// </summary>
      private string GetInfoSupply(IApi api, string oid)
    {
        string result = string.Empty;
        result = api.GetOidHexString(oid);

        byte[] hexBytes = Functions.Functions.HexStringToByteArray(result);

        // A null array, or one shorter than two bytes, skips the stripping. An exception during
        // stripping makes the result empty, and that empty string still goes through the
        // conversion below.
        try
        {
            // Check if the byte array starts with "0x01 0x15" or "0xfd 0xe8"
            if (hexBytes != null && hexBytes.Length >= 2)
            {
                if ((hexBytes[0] == 0x01 && hexBytes[1] == 0x15) ||
                    (hexBytes[0] == 0xfd && hexBytes[1] == 0xe8))
                {
                    // Strip the first two bytes
                    byte[] strippedBytes = new byte[hexBytes.Length - 2];
                    // Copies every byte after the first two, so 01 15 41 42 leaves 41 42 to be
                    // turned back into a string.
                    Array.Copy(hexBytes, 2, strippedBytes, 0, strippedBytes.Length);
                    result = Functions.Functions.ByteArrayToString(strippedBytes);
                }
            }
        }
        catch
        {
            result = string.Empty;
        }

        // Stripped and unstripped results both go through the same hex-to-text attempt.
        result = Functions.Functions.TryToConvertHexToString(result);

        // NUL characters and U+FFFD replacement characters are removed from the final text, so
        // neither reaches jsonSupplyRoot.
        return result.Replace("\0", string.Empty).Replace("�", string.Empty);
    }
}
