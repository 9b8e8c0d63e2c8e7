/*
 * Reads cartridge install dates over SNMP through IApi and stores them on a JsonSupplyRoot. Each
 * raw value is used as-is when it contains a date-time shaped like "YYYY-MM-DD,HH:MM:SS.S".
 * Otherwise it is read as Unix seconds when it parses as an int, or decoded by TryParseFromHexDate
 * as packed hex year, month and day. A value that fits none of these is dropped. The black date is
 * always queried, while cyan, magenta and yellow are queried only when the audit info reports
 * color support, and each slot's descriptor decides which color setter gets the date.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Quaberel.DataCollectionIntelligence.Enums;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Xerox
{
    public class XeroxSuppliesParser
    {
        /// <summary>
        /// True when a trace was passed in; every log call checks it first, so a null trace is
        /// never dereferenced.
        /// </summary>
        private readonly bool canLog;
        private readonly IApi api;
        private readonly AppTrace trace;

        public XeroxSuppliesParser(AppTrace appTrace, IApi api)
        {
            this.trace = appTrace;
            this.api = api;
            this.canLog = this.trace != null;
        }

        /// <summary>
        /// Writes at most one black date and at most one date per color slot. A setter is called
        /// only when a value parses, so a slot whose value fits no format, or whose descriptor
        /// matches no color check, leaves the JsonSupplyRoot as it was for that slot.
        /// </summary>
        internal void ParseInstallDate(AuditInfo printerInfo, JsonSupplyRoot jsonSupplyRoot)
        {
            var blackInstallDateOid = "1.3.6.1.4.1.253.8.53.20.2.1.9.2.1.57.1";
            var blackInstallDateRawValue = api.GetOid(blackInstallDateOid);

            // A null or empty value from the first OID leads to exactly one read of a second OID;
            // no further fallback follows.
            if (string.IsNullOrEmpty(blackInstallDateRawValue))
            {
                var blackInstallDateOid2 = "1.3.6.1.4.1.253.8.53.20.2.1.9.2.2.57.1";
                blackInstallDateRawValue = api.GetOid(blackInstallDateOid2);
            }

            // Check if it's already a standard date format: "YYYY-MM-DD,HH:MM:SS.S"
            var regex = new Regex(@"\d{4}-\d{2}-\d{2},\d{2}:\d{2}:\d{2}\.\d", RegexOptions.Compiled);
            // A null raw value is treated as empty so that Regex.Match does not throw.
            blackInstallDateRawValue = blackInstallDateRawValue ?? string.Empty;
            // The pattern is not anchored, so a value that merely contains such a date-time is
            // still stored whole, with any surrounding text.
            var match = regex.Match(blackInstallDateRawValue);
            if (match.Success)
            {
                // Already in the correct format, use as-is
                jsonSupplyRoot.SetBlackFirst(blackInstallDateRawValue);
            }
            else
            {
                // Try to parse as decimal timestamp
                if (int.TryParse(blackInstallDateRawValue, out int timestamp))
                {
                    // Only a value that int.TryParse accepts gets here, so an all-digit string
                    // that fits in an int is always read as a timestamp and never reaches the hex
                    // branch. Any exception is logged at INFO and the black date stays unset.
                    try
                    {
                        // The integer is read as seconds since the Unix epoch.
                        jsonSupplyRoot.SetBlackFirst(DateTimeOffset.FromUnixTimeSeconds(timestamp).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    catch (Exception ex)
                    {
                        if (canLog)
                            trace.Log(TTraceLevel.INFO, $"Error parsing timestamp for black install date: {ex.Message}");
                    }
                }
                // Try to parse as hexadecimal date: YYYYMMDD
                else if (TryParseFromHexDate(blackInstallDateRawValue, out string hexParsedDate))
                {
                    jsonSupplyRoot.SetBlackFirst(hexParsedDate);
                }
            }

            // Color dates are read only when ColorSupport is exactly the string "Yes"; any other
            // text, including a different letter case, skips them.
            if (printerInfo.ColorSupport.value == "Yes")
            {
                // The two arrays are parallel: index i pairs a descriptor OID with the
                // install-date OID of the same slot, so their order must stay aligned.
                var colorDescriptorOid = new[] { "1.3.6.1.4.1.253.8.53.20.2.1.10.2.2.57.1", "1.3.6.1.4.1.253.8.53.20.2.1.10.2.3.57.1", "1.3.6.1.4.1.253.8.53.20.2.1.10.2.4.57.1" };
                var colorInstallDateOid = new[] { "1.3.6.1.4.1.253.8.53.20.2.1.9.2.2.57.1", "1.3.6.1.4.1.253.8.53.20.2.1.9.2.3.57.1", "1.3.6.1.4.1.253.8.53.20.2.1.9.2.4.57.1" };

                for (int i = 0; i < colorInstallDateOid.Length; i++)
                {
                    // The descriptor, not the slot position, picks the color. Checks run cyan,
                    // then magenta, then yellow, and the first match wins.
                    string descriptor = api.GetOid(colorDescriptorOid[i]);
                    var colorInstallDateRawValue = api.GetOid(colorInstallDateOid[i]) ?? string.Empty;

                    // Check if it's already a standard date format: "YYYY-MM-DD,HH:MM:SS.S"
                    var cmatch = regex.Match(colorInstallDateRawValue);
                    if (cmatch.Success)
                    {
                        // Already in the correct format, use as-is
                        if (SupplyPart.CyanCheck(descriptor))
                        {
                            jsonSupplyRoot.SetCyanFirst(colorInstallDateRawValue);
                        }
                        else if (SupplyPart.MagentaCheck(descriptor))
                        {
                            jsonSupplyRoot.SetMagentaFirst(colorInstallDateRawValue);
                        }
                        else if (SupplyPart.YellowCheck(descriptor))
                        {
                            jsonSupplyRoot.SetYellowFirst(colorInstallDateRawValue);
                        }
                    }
                    else
                    {
                        // Try to parse as decimal timestamp
                        if (int.TryParse(colorInstallDateRawValue, out int colorTimestamp))
                        {
                            try
                            {
                                string parsedDate = DateTimeOffset.FromUnixTimeSeconds(colorTimestamp).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                                if (SupplyPart.CyanCheck(descriptor))
                                {
                                    jsonSupplyRoot.SetCyanFirst(parsedDate);
                                }
                                else if (SupplyPart.MagentaCheck(descriptor))
                                {
                                    jsonSupplyRoot.SetMagentaFirst(parsedDate);
                                }
                                else if (SupplyPart.YellowCheck(descriptor))
                                {
                                    jsonSupplyRoot.SetYellowFirst(parsedDate);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (canLog)
                                    trace.Log(TTraceLevel.INFO, $"Error parsing timestamp for color install date: {ex.Message}");
                            }
                        }
                        // Try to parse as hexadecimal date: YYYYMMDD
                        else if (TryParseFromHexDate(colorInstallDateRawValue, out string hexParsedDate))
                        {
                            if (SupplyPart.CyanCheck(descriptor))
                            {
                                jsonSupplyRoot.SetCyanFirst(hexParsedDate);
                            }
                            else if (SupplyPart.MagentaCheck(descriptor))
                            {
                                jsonSupplyRoot.SetMagentaFirst(hexParsedDate);
                            }
                            else if (SupplyPart.YellowCheck(descriptor))
                            {
                                jsonSupplyRoot.SetYellowFirst(hexParsedDate);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes spaces, then reads four hex digits as the year and two each as month and day,
        /// ignoring any characters after the eighth. Fewer than eight characters, non-hex text or
        /// an impossible date throw; the exception is logged and the method returns false with
        /// parsedDate null. Example: "ABCD0102" gives year 0xABCD = 43981, beyond DateTime's
        /// maximum year 9999, so the result is false.
        /// </summary>
        private bool TryParseFromHexDate(string hexDate, out string parsedDate)
        {
            parsedDate = null;
            // hexDate must not be null; both callers pass a string already coalesced to empty.
            string cleanHex = hexDate.Replace(" ", "");
            try
            {
                int year = int.Parse(cleanHex.Substring(0, 4), NumberStyles.HexNumber);
                int month = int.Parse(cleanHex.Substring(4, 2), NumberStyles.HexNumber);
                int day = int.Parse(cleanHex.Substring(6, 2), NumberStyles.HexNumber);
                parsedDate = new DateTime(year, month, day).ToString("yyyy-MM-dd");
            }
            catch (Exception ex)
            {
                if (canLog)
                    trace.Log(TTraceLevel.INFO, $"Error parsing hexadecimal string {cleanHex} for date: {ex.Message}");
                return false;
            }
            return true;
        }
    }
}
