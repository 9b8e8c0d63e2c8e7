/*
 * Reads printer data over SNMP: consumable levels as percentages, alert and front-panel text,
 * contact and location strings, and the model, serial number and sometimes the manufacturer. The
 * text readers share one decoding path. Each fetches an OID as a hex string and turns it into
 * bytes. It drops one of two fixed two-byte prefixes when present and decodes the rest, or decodes
 * all the bytes when that yields nothing. GetPartsValue turns a current and a maximum reading into
 * a level, then applies vendor and model rules to the negative codes devices return. It reads the
 * manufacturer and model held in the AuditInfo, which GetPrinterModel writes into that same
 * object, so the model-specific rules only match once those fields are filled.
 */
using System;
using System.Linq;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;
using Quaberel.DataCollectionIntelligence.Manufacturers;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;
using Microsoft.Extensions.DependencyInjection;

namespace Quaberel.DataCollectionIntelligence.Snmp
{
    using M = Quaberel.DataCollectionIntelligence.Functions.Functions;
    public partial class API : IApi
    {
        /// <summary>
        /// Computes a part's level as a percentage of its maximum, or a vendor-specific substitute
        /// when a reading is negative or missing. The sign of the maximum picks the branch:
        /// positive gives a ratio, negative gives per-vendor handling, and zero is only handled for
        /// two Canon models. Epson WF models skip the maximum entirely. Every OID read that returns
        /// exactly 0 is queried once more and the second answer is kept as it is.
        /// </summary>
        public Info_Int GetPartsValue(AuditInfo printerinfo, string maxValueMib, string currentValueMib, string part)
        {
            // Tracing only runs when withTrace is set; each entry is tagged with ipIndex, and
            // start and end entries bracket the method.
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPartsValue", "Start"));
            }
            // The result starts at -1, and any path below that assigns nothing returns it
            // unchanged, for example a vendor with no rule for a negative maximum.
            Info_Int result = new Info_Int(-1);
            int iMaxValue = 0;
            int iCurrentValue = -1;

            // Epson WF models are read from the current OID alone, and its reading is the value.
            // This branch returns early, so neither the clamp to 100 nor the End trace at the
            // bottom runs for it.
            if ((printerinfo.PrinterManufacturer.value == "Epson") && (printerinfo.PrinterModel.value.ToUpper().StartsWith("WF")))
            {
                // With no current OID there is nothing to query, so the result is -1 with a reset
                // origin.
                if (currentValueMib == "")
                {
                    result.value = -1;
                    result.origin = Origin.ResetOrigine();
                    return result;
                }
                else
                {
                    iCurrentValue = GetOidNumber(currentValueMib);
                    // A reading of 0 gets one more query, so a single 0 answer is not final; if
                    // the second query also gives 0, the value is 0.
                    if (iCurrentValue == 0) //retry
                    {
                        iCurrentValue = GetOidNumber(currentValueMib);
                    }

                    result.value = iCurrentValue;
                    result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                    // With no maximum to interpret it against, any negative reading becomes -1 and
                    // its origin is cleared.
                    if (iCurrentValue < 0)
                    {
                        result.value = -1;
                        result.origin = Origin.ResetOrigine();
                    }

                    return result;
                }
            }
            else
            {
                // All other vendors start from the maximum, read with the same single retry on 0.
                iMaxValue = GetOidNumber(maxValueMib);
                if (iMaxValue == 0) //retry
                {
                    iMaxValue = GetOidNumber(maxValueMib);
                }

                // Positive maximum: read the current level, then either remap a negative code per
                // vendor or compute the ratio.
                if (iMaxValue > 0)
                {
                    iCurrentValue = GetOidNumber(currentValueMib);
                    if (iCurrentValue == 0) //retry
                    {
                        iCurrentValue = GetOidNumber(currentValueMib);
                    }

                    // The raw reading, with the current OID as origin, is the default. Vendors not
                    // listed below, and codes their rules do not cover, keep this raw negative
                    // value.
                    result.value = iCurrentValue;
                    result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                    if (iCurrentValue < 0)
                    {
                        // Lexmark C935 maintenance kits only turn -3 into 100 and keep other
                        // negatives raw. The model test is an exact match after uppercasing. Every
                        // other Lexmark part maps -2 to 100, -3 to 5, and anything else to -1 with
                        // a cleared origin.
                        if (printerinfo.PrinterManufacturer.value == "Lexmark")
                        {
                            if (printerinfo.PrinterModel.value.ToUpper() == "C935".ToUpper() &&  part == "maintenance_kit")
                            {
                                if (iCurrentValue == -3)
                                {
                                    result.value = 100;
                                }
                            }
                            else
                            {
                                if (iCurrentValue == -2)    //Unknown
                                {
                                    result.value = 100;
                                }
                                else if (iCurrentValue == -3)
                                {
                                    result.value = 5;
                                }
                                else
                                {
                                    result.value = -1;
                                    result.origin = Origin.ResetOrigine();
                                }
                            }
                        }
                        else if (printerinfo.PrinterManufacturer.value == "Panasonic")
                        {
                            // Every negative code from Panasonic becomes 100.
                            result.value = 100;
                        }
                        else if (printerinfo.PrinterManufacturer.value == "Toshiba")
                        {
                            // Toshiba maps -3 to 100; every other negative code is discarded as -1
                            // with no origin.
                            if (iCurrentValue == -3)
                            {
                                result.value = 100;
                            }
                            else
                            {
                                result.value = -1;
                                result.origin = Origin.ResetOrigine();
                            }
                        }
                        else if (printerinfo.PrinterManufacturer.value == "OKI")
                        {
                            // For OKI, codes below -2 become 0, while -1 and -2 stay as read.
                            if (iCurrentValue < -2)
                            {
                                result.value = 0;
                            }
                        }
                        else if (printerinfo.PrinterManufacturer.value == "HP")
                        {
                            // HP drums that report -2 become 0; other HP negatives stay raw.
                            if ((part == "drum") && (iCurrentValue == -2))    //Unknown
                            {
                                result.value = 0;
                            }
                        }
                        else if (printerinfo.PrinterManufacturer.value == "Xerox")
                        {
                            // Xerox maps -3 to 100 and keeps other negatives raw.
                            if (iCurrentValue == -3)
                            {
                                result.value = 100;
                            }
                        }
                        else if (printerinfo.PrinterManufacturer.value == "Samsung")
                        {
                            // Samsung replaces the whole result object, so the SNMP origin set
                            // above is replaced along with the value.
                            result = new Info_Int(-1);
                        }
                    }
                    else
                    {
                        // HP waste readings of exactly 0 are reported as 100 instead of going
                        // through the ratio, and the origin then names only the current OID.
                        if ((printerinfo.PrinterManufacturer.value == "HP") && (part == "wast"))
                        {
                            if (iCurrentValue == 0)
                            {
                                result.value = 100;
                            }
                            else
                            {
                                // The percentage is integer math and truncates. Current 1999 with
                                // maximum 4000 gives 199900 / 4000 = 49, and 3500 of 7000 gives
                                // 50. A current above the maximum gives more than 100, which the
                                // clamp at the end cuts back to 100.
                                result.value = ((100 * iCurrentValue) / iMaxValue);
                                result.origin = Origin.SetSnmpOrigin([$"{currentValueMib}/{maxValueMib}"]);
                            }
                        }
                        else
                        {
                            // Every other part and vendor uses the same truncating ratio, with an
                            // origin that lists both OIDs as "current/max".
                            result.value = ((100 * iCurrentValue) / iMaxValue);
                            result.origin = Origin.SetSnmpOrigin([$"{currentValueMib}/{maxValueMib}"]);
                        }
                    }
                }
                else if (iMaxValue != 0)
                {
                    // Negative maximum. The blocks below are separate ifs keyed on distinct
                    // manufacturer names, so at most one of them runs. Canon is handled without
                    // reading the current level. Several vendors read it only when the maximum is
                    // -2, and any case not handled keeps -1.
                    if (printerinfo.PrinterManufacturer.value == "Konica Minolta")
                    {
                        // Konica Minolta reads the current level whatever the negative maximum is.
                        // It maps -3 to 100 and 1 to 5, and passes other readings, including other
                        // negatives, through raw.
                        iCurrentValue = GetOidNumber(currentValueMib);
                        if (iCurrentValue == 0) //retry
                        {
                            iCurrentValue = GetOidNumber(currentValueMib);
                        }

                        result.value = iCurrentValue;
                        result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                        if (iCurrentValue == -3)
                        {
                            result.value = 100;
                        }
                        if (iCurrentValue == 1)
                        {
                            result.value = 5;
                        }
                        if (iCurrentValue == 0)
                        {
                            result.value = 0;
                        }

                        // For the bizhub 20 drum, the reading is scaled against a fixed 24000 and
                        // this overrides the mapping above: 12000 gives 1200000 / 24000 = 50. The
                        // integer division truncates before Math.Round sees the value, so 11999
                        // gives 49, and a -3 reading gives -300 / 24000 = 0.
                        if ((printerinfo.PrinterModel.value.ToUpper() == "bizhub 20".ToUpper()) &&
                            (part == "drum"))
                        {
                            try
                            {
                                result.value = (int)Math.Round(((double)((iCurrentValue * 100) / 24000)), 0);
                            }
                            catch
                            {
                                result.value = -1;
                                result.origin = Origin.ResetOrigine();
                            }
                        }

                    }
                    if (printerinfo.PrinterManufacturer.value == "Canon")
                    {
                        // Canon models in this list that return -2 as the maximum are reported at
                        // 100 without any current read, so the origin stays as the result was
                        // created. The IR-ADV names are matched with StartsWith after uppercasing,
                        // and the last three names with Contains.
                        if (printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV 400") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV 4225") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV 65") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV 85") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C20") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C22") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C25") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C35") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C33") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C50") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C52") ||
                            printerinfo.PrinterModel.value.ToUpper().StartsWith("IR-ADV C55") ||
                            printerinfo.PrinterModel.value.ToUpper().Contains("IR2530") ||
                            printerinfo.PrinterModel.value.ToUpper().Contains("IR2535") ||
                            printerinfo.PrinterModel.value.ToUpper().Contains("IR3245"))
                        {
                            if (iMaxValue == -2)
                            {
                                result.value = 100;
                            }
                        }
                        // These three LBP models map a maximum of -3 to 100, also without a
                        // current read.
                        if (printerinfo.PrinterModel.value.ToUpper().Contains("LBP5460") ||
                            printerinfo.PrinterModel.value.ToUpper().Contains("LBP7700") ||
                            printerinfo.PrinterModel.value.ToUpper().Contains("LBP7750"))
                        {
                            if (iMaxValue == -3)
                            {
                                result.value = 100;
                            }
                        }
                    }
                    if (printerinfo.PrinterManufacturer.value == "Xerox")
                    {
                        // Xerox with a maximum of -2 takes the current reading as the value and
                        // maps -3 to 100; any other maximum leaves -1.
                        if (iMaxValue == -2)//NC check
                        {
                            iCurrentValue = GetOidNumber(currentValueMib);
                            if (iCurrentValue == 0) //retry
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                            }

                            result.value = iCurrentValue;
                            result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                            if (iCurrentValue == -3)
                            {
                                result.value = 100;
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "Ricoh")
                    {
                        // Ricoh applies the same rule as Xerox, but only to the part "wast".
                        if (part == "wast")
                        {
                            if (iMaxValue == -2)//NC check
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                                if (iCurrentValue == 0) //retry
                                {
                                    iCurrentValue = GetOidNumber(currentValueMib);
                                }

                                result.value = iCurrentValue;
                                result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                                if (iCurrentValue == -3)
                                {
                                    result.value = 100;
                                }
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "Olivetti")
                    {
                        // Olivetti follows the Xerox rule: with a maximum of -2 the reading is
                        // used raw and -3 becomes 100.
                        if (iMaxValue == -2)//NC check
                        {
                            iCurrentValue = GetOidNumber(currentValueMib);
                            if (iCurrentValue == 0) //retry
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                            }

                            result.value = iCurrentValue;
                            result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                            if (iCurrentValue == -3)
                            {
                                result.value = 100;
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "Sharp")
                    {
                        // Sharp with a maximum of -2 keeps readings in 0 to 100 as they are.
                        // Out-of-range readings become -1 with no origin, except where a model or
                        // part turns -3 into 5.
                        if (iMaxValue == -2) //NC check
                        {
                            // Waste part: -3 becomes 5 with the SNMP origin, 0 to 100 is taken as
                            // read, and anything else is -1.
                            if (part == "wast")
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                                if (iCurrentValue == 0) //retry
                                {
                                    iCurrentValue = GetOidNumber(currentValueMib);
                                }

                                if (iCurrentValue == -3)
                                {
                                    result.value = 5;
                                    result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                                }
                                else if (iCurrentValue >= 0 && iCurrentValue <= 100)
                                {
                                    result.value = iCurrentValue;
                                    result.origin = Origin.SetSnmpOrigin([currentValueMib]);
                                }
                                else
                                {
                                    result.value = -1;
                                    result.origin = Origin.ResetOrigine();
                                }
                            }
                            else
                            {
                                // MX-M282 models also map -3 to 5. Other Sharp models have no such
                                // mapping, so their -3 falls outside 0 to 100 and becomes -1.
                                if (printerinfo.PrinterModel.value.ToUpper().Contains("MX-M282"))
                                {
                                    iCurrentValue = GetOidNumber(currentValueMib);
                                    if (iCurrentValue == 0) //retry
                                    {
                                        iCurrentValue = GetOidNumber(currentValueMib);
                                    }

                                    result.value = iCurrentValue;
                                    result.origin = Origin.SetSnmpOrigin([currentValueMib]);
                                    if (iCurrentValue == -3)
                                    {
                                        result.value = 5;
                                    }
                                    else if (iCurrentValue < 0 || iCurrentValue > 100)
                                    {
                                        result.value = -1;
                                        result.origin = Origin.ResetOrigine();
                                    }
                                }
                                else
                                {
                                    iCurrentValue = GetOidNumber(currentValueMib);
                                    if (iCurrentValue == 0) //retry
                                    {
                                        iCurrentValue = GetOidNumber(currentValueMib);
                                    }

                                    result.value = iCurrentValue;
                                    result.origin = Origin.SetSnmpOrigin([currentValueMib]);
                                    if (iCurrentValue < 0 || iCurrentValue > 100)
                                    {
                                        result.value = -1;
                                        result.origin = Origin.ResetOrigine();
                                    }
                                }
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "Triumph Adler")
                    {
                        // Triumph Adler with a maximum of -2 takes the reading raw; -3 becomes 5
                        // for CDC 1930 models and 100 for all others.
                        if (iMaxValue == -2) //NC check
                        {
                            iCurrentValue = GetOidNumber(currentValueMib);
                            if (iCurrentValue == 0) //retry
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                            }

                            result.value = iCurrentValue;
                            result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                            if (printerinfo.PrinterModel.value.ToUpper().Contains("CDC 1930"))
                            {
                                if (iCurrentValue == -3)
                                {
                                    result.value = 5;
                                }
                            }
                            else
                            {
                                if (iCurrentValue == -3)
                                {
                                    result.value = 100;
                                }
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "HP")
                    {
                        // HP waste and staple parts read the current level for any negative
                        // maximum, and the raw reading is the value. Only the combination of a -2
                        // maximum and a -3 reading is promoted to 100.
                        if ((part == "wast") || (part == "staple"))
                        {
                            iCurrentValue = GetOidNumber(currentValueMib);
                            if (iCurrentValue == 0) //retry
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                            }

                            result.value = iCurrentValue;
                            result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                            if (iMaxValue == -2) //NC check
                            {
                                //needed to calculate wastebox percentage with full default transformed in iCurrentValue (iMaxValue = -2)
                                if (iCurrentValue == -3)
                                {
                                    result.value = 100;
                                }
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "Jalrovik")
                    {
                        string[] models = new string[] { "TASKALFA", "CS ", "ECOSYS M5521" };
                        // The Jalrovik rule applies only to these model prefixes. Note the trailing
                        // space in "CS ", which stops it matching longer words that begin with
                        // "CS".
                        if (ModelMatcher.ModelStartsWith(printerinfo, models))
                        {
                            // For the listed models with a maximum of -2, the reading is taken raw
                            // and -3 becomes 100.
                            if (iMaxValue == -2) //NC check
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                                if (iCurrentValue == 0) //retry
                                {
                                    iCurrentValue = GetOidNumber(currentValueMib);
                                }

                                result.value = iCurrentValue;
                                result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                                if (iCurrentValue == -3)
                                {
                                    result.value = 100;
                                }

                                // The 8052 models also turn a waste reading of -1 into 5; this
                                // check runs after the -3 rule above.
                                if (ModelMatcher.ModelStartsWith(printerinfo, ["TASKalfa 8052", "CS 8052"]))
                                {
                                    if ((part == "wast") && (iCurrentValue == -1))
                                    {
                                        result.value = 5;
                                    }
                                }
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "Develop")
                    {
                        // Develop follows the Xerox rule for a maximum of -2.
                        if (iMaxValue == -2) //NC check
                        {
                            iCurrentValue = GetOidNumber(currentValueMib);
                            if (iCurrentValue == 0) //retry
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                            }

                            result.value = iCurrentValue;
                            result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                            if (iCurrentValue == -3)
                            {
                                result.value = 100;
                            }
                        }
                    }

                    if (printerinfo.PrinterManufacturer.value == "Generic")
                    {
                        if (part == "wast")
                        {
                            // Generic applies the same rule, but only to the part "wast".
                            if (iMaxValue == -2) //NC check
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                                if (iCurrentValue == 0) //retry
                                {
                                    iCurrentValue = GetOidNumber(currentValueMib);
                                }

                                result.value = iCurrentValue;
                                result.origin = Origin.SetSnmpOrigin([currentValueMib]);

                                if (iCurrentValue == -3)
                                {
                                    result.value = 100;
                                }
                            }
                        }
                    }
                }
                else //max value == 0
                {
                    // A maximum still 0 after the retry is handled only for Canon IR2545 and
                    // IR2520, which read the current level directly. There, -2 becomes 100, values
                    // outside 0 to 100 become -1, and every other vendor keeps -1.
                    if (printerinfo.PrinterManufacturer.value == "Canon")
                    {
                        if (printerinfo.PrinterModel.value.ToUpper().Contains("IR2545") || printerinfo.PrinterModel.value.ToUpper().Contains("IR2520"))
                        {
                            iCurrentValue = GetOidNumber(currentValueMib);
                            if (iCurrentValue == 0) //retry
                            {
                                iCurrentValue = GetOidNumber(currentValueMib);
                            }

                            result.value = iCurrentValue;
                            result.origin = Origin.SetSnmpOrigin([currentValueMib]);
                            if (iCurrentValue == -2)
                            {
                                result.value = 100;
                            }
                            else if (iCurrentValue < 0 || iCurrentValue > 100)
                            {
                                result.value = -1;
                                result.origin = Origin.ResetOrigine();
                            }
                        }
                    }

                }
            }

            // The clamp applies to every path except the early Epson WF return. Negative values
            // are left alone, so callers can still receive raw codes such as -2 from vendors whose
            // rules do not remap them.
            if (result.value > 100)
            {
                result.value = 100;
            }

            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetPartsValue", "End", result.value));
            }
            return result;
        }

        /// <summary>
        /// Reads alert text with GetNextOidHexString on alert1, where the other text readers here
        /// use GetOidHexString. The text is decoded through the shared prefix check, with an
        /// optional Japanese charset pass. The value is "" when nothing could be read, but the
        /// origin always names alert1.
        /// </summary>
        public Info_String GetPrinterAlert(string alert1, string language = null)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterAlert", alert1));
            }

            Info_String result = new Info_String();
            string hexOidValue = "";
            string printerAlert = "";

            hexOidValue = GetNextOidHexString(alert1);
            // An empty hex string skips decoding entirely, leaving the alert empty.
            if (hexOidValue != "")
            {
                byte[] hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
                if (hexOidBytes != null)
                {

                    // The prefix test needs at least two bytes. Shorter arrays go straight to the
                    // full decode below, which also keeps the copy length from going negative.
                    if (hexOidBytes.Length >= 2)
                    {
                        // When the value begins with either of these two byte pairs, those two
                        // bytes are dropped and only the rest is decoded: a 10-byte value gives an
                        // 8-byte copy from index 2.
                        if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                        {
                            byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                            Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                            printerAlert = M.ByteArrayToString(cleanHexOidBytes);
                        }

                        // For "ja", the whole array, prefix included, is decoded again with the
                        // panel charset from languageHelper, replacing any prefix-stripped text.
                        // Arrays shorter than two bytes never reach this pass.
                        if (language == "ja")
                        {
                            printerAlert = M.ByteArrayToStringWithSpecificEncoding(hexOidBytes, languageHelper.getPanelCharset(this, language));
                        }
                    }

                    // Fallback when no prefix matched or decoding produced an empty string: all
                    // bytes are decoded with the default conversion.
                    if (string.IsNullOrEmpty(printerAlert))
                    {
                        printerAlert = M.ByteArrayToString(hexOidBytes);
                    }
                }
            }

            // NUL characters are removed and newlines turned into spaces, so the alert ends up on
            // one line.
            printerAlert = printerAlert.Replace("\0", "");
            printerAlert = printerAlert.Replace("\n", " ");
            result.value = printerAlert;
            result.origin = Origin.SetSnmpOrigin([alert1]);

            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterAlert", result.value));
            }

            return result;
        }

        /// <summary>
        /// Reads contact1 first and queries contact2 only when the first gave an empty string and
        /// contact2 is non-empty. The origin names whichever OID was queried last, so it is
        /// contact2 whenever the fallback ran, even if that also returned nothing.
        /// </summary>
        public Info_String GetPrinterContact(string contact1, string contact2)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetPrinterContact", contact1, contact2));
            }

            Info_String result = new Info_String();
            string hexOidValue = "";
            string printerContact = "";
            string oid = "";

            oid = contact1;
            hexOidValue = GetOidHexString(contact1);
            byte[] hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
            // Only a null byte array skips decoding; the text then stays empty, which triggers the
            // contact2 fallback below.
            if (hexOidBytes != null)
            {
                if (hexOidBytes.Length >= 2)
                {
                    // Same two-byte prefix check as in the alert reader; this is done three times
                    // here, twice per OID.
                    if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                    {
                        byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                        Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                        printerContact = M.ByteArrayToString(cleanHexOidBytes);
                    }
                }

                if (string.IsNullOrEmpty(printerContact))
                {
                    printerContact = M.ByteArrayToString(hexOidBytes);
                }
            }

            // contact2 goes through the same steps. An empty or null contact2 ends the search with
            // an empty result.
            if (string.IsNullOrEmpty(printerContact) && !string.IsNullOrEmpty(contact2))
            {
                oid = contact2;
                hexOidValue = GetOidHexString(contact2);
                hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
                if (hexOidBytes != null)
                {
                    if (hexOidBytes.Length >= 2)
                    {
                        if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                        {
                            byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                            Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                            printerContact = M.ByteArrayToString(cleanHexOidBytes);
                        }
                    }

                    if (string.IsNullOrEmpty(printerContact))
                    {
                        printerContact = M.ByteArrayToString(hexOidBytes);
                    }
                }
            }

            printerContact = printerContact.Replace("\0", "");
            // Besides NULs, the Unicode replacement character U+FFFD is stripped. Newlines are
            // kept here, unlike in the alert and front-panel text.
            printerContact = printerContact.Replace("�", "");
            result.value = printerContact;
            result.origin = Origin.SetSnmpOrigin([oid]);

            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterContact", result.value));
            }

            return result;
        }

        /// <summary>
        /// Uses the same decoding as GetPrinterAlert, including the "ja" charset pass and the
        /// newline-to-space cleanup, but fetches frontpanel1 with GetOidHexString instead of
        /// GetNextOidHexString.
        /// </summary>
        public Info_String GetPrinterFrontPanel(string frontpanel1, string language = null)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterFrontPanel", frontpanel1));
            }

            Info_String result = new Info_String();
            string hexOidValue = "";
            string printerFrontPanel = "";

            hexOidValue = GetOidHexString(frontpanel1);
            // An empty hex string leaves the panel text empty, and the origin still names
            // frontpanel1.
            if (hexOidValue != "")
            {
                byte[] hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
                if (hexOidBytes != null)
                {
                    if (hexOidBytes.Length >= 2)
                    {
                        if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                        {
                            byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                            Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                            printerFrontPanel = M.ByteArrayToString(cleanHexOidBytes);
                        }

                        if (language == "ja")
                        {
                            printerFrontPanel = M.ByteArrayToStringWithSpecificEncoding(hexOidBytes, languageHelper.getPanelCharset(this, language));
                        }
                    }

                    if (string.IsNullOrEmpty(printerFrontPanel))
                    {
                        printerFrontPanel = M.ByteArrayToString(hexOidBytes);
                    }
                }
            }

            // NULs are removed and newlines become spaces, matching the alert cleanup.
            printerFrontPanel = printerFrontPanel.Replace("\0", "");
            printerFrontPanel = printerFrontPanel.Replace("\n", " ");
            result.value = printerFrontPanel;
            result.origin = Origin.SetSnmpOrigin([frontpanel1]);

            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterFrontPanel", result.value));
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetPrinterContact with location1 and location2. The second OID is read only when
        /// the first yields empty text. The origin names the last OID queried, and NULs and U+FFFD
        /// are removed at the end.
        /// </summary>
        public Info_String GetPrinterLocation(string location1, string location2)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterLocation", location1, location2));
            }

            Info_String result = new Info_String();
            string hexOidValue = "";
            string printerLocation = "";

            string oid = "";

            hexOidValue = GetOidHexString(location1);
            oid = location1;

            byte[] hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
            if (hexOidBytes != null)
            {
                if (hexOidBytes.Length >= 2)
                {
                    if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                    {
                        byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                        Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                        printerLocation = M.ByteArrayToString(cleanHexOidBytes);
                    }
                }

                if (string.IsNullOrEmpty(printerLocation))
                {
                    printerLocation = M.ByteArrayToString(hexOidBytes);
                }
            }

            // The fallback runs only when location1 gave no text and location2 is non-empty.
            if (string.IsNullOrEmpty(printerLocation) && !string.IsNullOrEmpty(location2))
            {
                hexOidValue = GetOidHexString(location2);
                oid = location2;

                hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
                if (hexOidBytes != null)
                {
                    if (hexOidBytes.Length >= 2)
                    {
                        if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                        {
                            byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                            Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                            printerLocation = M.ByteArrayToString(cleanHexOidBytes);
                        }
                    }

                    if (string.IsNullOrEmpty(printerLocation))
                    {
                        printerLocation = M.ByteArrayToString(hexOidBytes);
                    }
                }
            }

            printerLocation = printerLocation.Replace("\0", "");
            printerLocation = printerLocation.Replace("�", "");
            result.value = printerLocation;
            result.origin = Origin.SetSnmpOrigin([oid]);

            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterLocation", result.value));
            }

            return result;
        }

        /// <summary>
        /// Writes the model, and sometimes the serial number and manufacturer, into printerinfo
        /// instead of returning them. model2 is read first, as a list of "KEY:value" fields
        /// separated by ';'. When that leaves no model, model's OID is read and its first field
        /// used. The result is then cleaned and stripped of a leading vendor name.
        /// </summary>
        public void GetPrinterModel(string model, string model2, AuditInfo printerinfo, string vendor)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}]", ipIndex, "GetPrinterModel", model, model2));
            }

            //set the default
            printerinfo.PrinterModel.value = "";
            // The reset ensures that a model already held in printerinfo never survives when both
            // OIDs give nothing.
            printerinfo.PrinterModel.origin = Origin.ResetOrigine();

            // An empty model2 skips straight to the model OID below.
            if (model2.Length > 0)
            {
                string hexOidValue = "";
                string printerModel = "";

                hexOidValue = GetOidHexString(model2);
                if (!string.IsNullOrEmpty(hexOidValue))
                {
                    byte[] hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
                    if (hexOidBytes != null)
                    {
                        if (hexOidBytes.Length >= 2)
                        {
                            if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                            {
                                byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                                Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                                printerModel = M.ByteArrayToString(cleanHexOidBytes);
                            }
                        }

                        if (string.IsNullOrEmpty(printerModel))
                        {
                            printerModel = M.ByteArrayToString(hexOidBytes);
                        }
                    }
                }

                string[] info_split;
                // Fields are handled in order and later ones overwrite earlier ones, so
                // "MDL:A;MODEL:B" ends as "B". Each key match is case-sensitive and must begin the
                // field, so " MDL:A" with a leading space is ignored.
                info_split = printerModel.Split(';');

                for (int i = 0; i < info_split.Length; i++)
                {
                    if (info_split[i].StartsWith("SN:"))
                    {
                        // Substring(3) drops the "SN:" key; a serial number found here always
                        // overwrites the one held, with model2 as origin.
                        printerinfo.PrinterSerialNumber.value = info_split[i].Substring(3);
                        printerinfo.PrinterSerialNumber.origin = Origin.SetSnmpOrigin([model2]);
                    }
                    if (info_split[i].StartsWith("MDL:"))
                    {
                        printerinfo.PrinterModel.value = info_split[i].Substring(4);
                        printerinfo.PrinterModel.origin = Origin.SetSnmpOrigin([model2]);
                    }
                    if (info_split[i].StartsWith("MODEL:"))
                    {
                        printerinfo.PrinterModel.value = info_split[i].Substring(6);
                        printerinfo.PrinterModel.origin = Origin.SetSnmpOrigin([model2]);
                    }
                    // For HP, a DES field replaces the model when none is set yet or when it
                    // extends the current one: after "MDL:X100", "DES:X100 Pro" gives "X100 Pro",
                    // but "DES:Other" is ignored. A DES that comes before MDL is later overwritten
                    // by MDL.
                    if ((vendor == "HP") && (info_split[i].StartsWith("DES:")))
                    {
                        //for HP (but not for others) information in DES is better than nothing
                        string tempmodel = info_split[i].Substring(4);
                        if (string.IsNullOrEmpty(printerinfo.PrinterModel.value) || tempmodel.StartsWith(printerinfo.PrinterModel.value))
                        {
                            printerinfo.PrinterModel.value = tempmodel;
                            printerinfo.PrinterModel.origin = Origin.SetSnmpOrigin([model2]);
                        }
                    }

                    // The uppercased MANUFACTURER value is compared with vendor as passed, not
                    // uppercased, so a vendor of "Epson" still differs from "EPSON". Only "EPSON"
                    // changes anything: it sets the manufacturer to "Epson" with model2 as origin,
                    // which can steer GetPartsValue into its Epson WF branch.
                    if (info_split[i].StartsWith("MANUFACTURER:") && (info_split[i].Substring(13).ToUpper() != vendor))
                    {
                        //for Epson HL for example
                        string tempmodel = info_split[i].Substring(13).ToUpper();
                        if (tempmodel == "EPSON")
                        {
                            printerinfo.PrinterManufacturer.value = "Epson";
                            printerinfo.PrinterManufacturer.origin = Origin.SetSnmpOrigin(new[] { model2 });
                        }
                    }

                }
            }

            // This fallback runs when model2 was empty or gave no MDL, MODEL or DES field.
            if (string.IsNullOrEmpty(printerinfo.PrinterModel.value))
            {
                string hexOidValue = "";
                string printerModel = "";

                hexOidValue = GetOidHexString(model);
                if (!string.IsNullOrEmpty(hexOidValue))
                {
                    byte[] hexOidBytes = M.HexStringToByteArray(hexOidValue, true);
                    if (hexOidBytes != null)
                    {
                        if (hexOidBytes.Length >= 2)
                        {
                            if (hexOidBytes[0] == 1 && hexOidBytes[1] == 21 || hexOidBytes[0] == 253 && hexOidBytes[1] == 232)
                            {
                                byte[] cleanHexOidBytes = new byte[hexOidBytes.Length - 2];
                                Array.Copy(hexOidBytes, 2, cleanHexOidBytes, 0, cleanHexOidBytes.Length);
                                printerModel = M.ByteArrayToString(cleanHexOidBytes);
                            }
                        }

                        if (string.IsNullOrEmpty(printerModel))
                        {
                            printerModel = M.ByteArrayToString(hexOidBytes);
                        }
                    }
                }

                string[] model_split;
                // Only the first ';' field and, within it, the first ',' piece are used, so
                // "Vnd,M5;extra" first gives "Vnd". Split always returns at least one element, so
                // index 0 exists even for an empty string.
                model_split = printerModel.Split(';');
                string[] model_split_start;
                model_split_start = model_split[0].Split(',');
                printerinfo.PrinterModel.value = model_split_start[0];
                printerinfo.PrinterModel.origin = Origin.SetSnmpOrigin([model]);
                // When that first piece starts with the vendor (ignoring case) and a second comma
                // piece exists, the second piece is used. With vendor "Vnd", "Vnd, M5" gives "
                // M5", which is trimmed below to "M5". Without a second piece, the vendor-prefixed
                // text is kept and left to the prefix stripping below.
                if (model_split_start[0].ToUpper().StartsWith(vendor.ToUpper()))
                {
                    // some printers says 'HP ... ' in 1st field
                    if (model_split_start.Length > 1)
                    {
                        printerinfo.PrinterModel.value = model_split_start[1];
                    }
                }
                else
                {
                    printerinfo.PrinterModel.value = model_split_start[0];
                }

            }

            //clean the results
            printerinfo.PrinterModel.value = printerinfo.PrinterModel.value.Replace("\0", "");
            // Newlines become spaces before trimming, so a value ending in a newline loses it
            // through the Trim.
            printerinfo.PrinterModel.value = printerinfo.PrinterModel.value.Replace("\n", " ");
            printerinfo.PrinterModel.value = printerinfo.PrinterModel.value.Trim();

            //some printers, prefix the details with the vendor name, which we remove for neatness for hp
            if (vendor.ToUpper() != printerinfo.PrinterModel.value.ToUpper() && vendor.Length > 0 && printerinfo.PrinterModel.value.ToUpper().StartsWith(vendor.ToUpper()))
            {
                // When the model starts with the vendor name, ignoring case, but is not just that
                // name, the vendor and one following character are cut off. The character is taken
                // as a separator: vendor "HP" and "HP X1" give Substring(3) = "X1".
                printerinfo.PrinterModel.value = printerinfo.PrinterModel.value.Substring(vendor.Length + 1);
            }

            //some printers, prefix the details with the vendor name, which we remove for neatness for hp
            if (vendor.ToUpper() != printerinfo.PrinterModel.value.ToUpper() && vendor.Length > 0 && printerinfo.PrinterModel.value.ToUpper().StartsWith(vendor.ToUpper()))
            {
                // The same step runs a second time, so a doubled prefix such as "HP HP X1" ends as
                // "X1", while a model without the prefix is untouched both times. No Trim follows,
                // so a second space after the vendor would stay at the front.
                printerinfo.PrinterModel.value = printerinfo.PrinterModel.value.Substring(vendor.Length + 1);
            }

            // Passing the cleaned text through RemoveControlCharacters is the last change, and its
            // result is the stored model.
            printerinfo.PrinterModel.value = RemoveControlCharacters(printerinfo.PrinterModel.value);
                        
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetPrinterModel", printerinfo.PrinterModel.value));
            }
            
        }
    }
}
