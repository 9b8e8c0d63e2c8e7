/*
 * Turns values read from a printer over SNMP into fields of an AuditInfo record. It cuts a "#SN:"
 * serial tag out of free text, re-reads HP byte strings as floating-point numbers, and derives
 * Yes/No flags for color, multifunction, duplex and laser support, a firmware string and an
 * install date. Most methods read OID strings through GetOidNumber, GetOidHexString or GetSubOid
 * and return an Info_String whose origin records either the OID that decided the value or a static
 * origin; AnalyzeAreaContent and GetInstallDate write into the passed record. The shared withTrace
 * and ipIndex fields serve only to log through TTrace. Several results depend on fields filled
 * earlier: GetLaserSupport reads ColorSupport, GetDeviceType reads the copy, fax and scan counters
 * and the model, and most methods read PrinterManufacturer.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Quaberel.DataCollectionIntelligence.Manufacturers;
using Quaberel.DataCollectionIntelligence.Manufacturers.Services;

namespace Quaberel.DataCollectionIntelligence.Snmp;

public partial class API : IApi
{
    #region Public Members

    /// <summary>
    /// Removes the first "#SN:" segment (matched case-insensitively) from the text and returns the
    /// rest trimmed. The segment runs up to the next '#' or to the end of the text. The text after
    /// the four-character tag becomes the serial number, but only when auditItem has no serial yet.
    /// Example: "ABC #SN:X12 #DEF" gives position 4 and toPosition 12, so strSerial is "#SN:X12",
    /// the serial becomes "X12" and "ABC  #DEF" is returned.
    /// </summary>
    public string AnalyzeAreaContent(string inputString, AuditInfo auditItem)
    {
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [AnalyzeAreaContent] - [Start] - [{inputString}]");
        }

        int position = 0, toPosition = 0;
        // Empty input returns "" at once, without searching or touching the serial.
        if (inputString.Length == 0)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [AnalyzeAreaContent] - [End] - [{inputString}]");
            }
            return "";
        }

        string area = inputString;

        try
        {

            if (area.ToUpper().Contains("#SN:"))
            {
                position = area.ToUpper().IndexOf("#SN:");
                // The search for the closing '#' starts one past the tag's own '#', so the tag
                // itself is never taken as its end.
                toPosition = area.ToUpper().IndexOf("#", position + 1);
                if (toPosition < 0){
                    toPosition = area.Length;
                }

                // The indexes come from an upper-cased copy but are applied to the original text;
                // ToUpper maps each character to one character, so the lengths match.
                string strSerial = area.Substring(position, (toPosition-position)).Trim();
                if (auditItem.PrinterSerialNumber.value.Trim().Length == 0) {
                    // Substring(4) drops the "#SN:" prefix. An existing non-blank serial is never
                    // overwritten, although the segment is still removed from the text.
                    auditItem.PrinterSerialNumber.value = strSerial.Substring(4);
                }
                // Replace removes every occurrence of the trimmed segment, not only the first one.
                area = area.Replace(strSerial, "").Trim();
            }
        }
        catch (Exception e)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [AnalyzeAreaContent] - [{e.Message}]");
            }
            // If anything throws, the untouched input is returned, trimmed below.
            area = inputString;
        }
        area = area.Trim();

        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [AnalyzeAreaContent] - [End] - [{area}]");
        }
        return area;
    }

    /// <summary>
    /// Reads the input as the four bytes of a 32-bit float and rounds it to the nearest whole
    /// number. Input of up to four characters is taken as raw bytes, with the first character as
    /// the most significant byte. Longer input is taken as hex digits after its spaces are removed.
    /// Example: "AB" is padded to 41 42 00 00, so the text becomes "41420000"; reading those bits
    /// as a float gives 12.125, which returns 12. Any failure, such as more than eight hex digits
    /// overflowing uint, returns 0.
    /// </summary>
    private int ConvertHexaToDecimalForHp(string sColorAccent)
    {
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [ConvertHexaToDecimalForHp] - [Start] - [{sColorAccent}]");
        }
        int numResult = 0;
        try
        {
            // The input string is first turned into one char per byte of the Latin-1 code
            // page, so a value that arrived as up to four raw bytes can be re-read as the four
            // bytes of a float.
            byte[] utf8Bytes = Encoding.UTF8.GetBytes(sColorAccent);
            byte[] bytes = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding("ISO-8859-1"), utf8Bytes);
            sColorAccent = string.Empty;
            foreach (byte t in bytes)
            {
                sColorAccent += (char)t;
            }

            if (sColorAccent.Length <= 4)
            {
                string withPadding = sColorAccent.PadRight(4, '\0');
                string result = string.Empty;

                char[] chArray = withPadding.ToCharArray();
                foreach (char c in chArray)
                {
                    // After the Latin-1 step each character is at most 0xFF, so "{0:X}" padded to
                    // two places always yields exactly two hex digits per character.
                    result += string.Format("{0:X}", Convert.ToInt32(c)).PadLeft(2, '0');
                }

                sColorAccent = result.PadRight(8, '0');
            }
            else
            {
                // Spaced hex such as "41 42 00 00" collapses to "41420000" and then gives the same
                // 12.125 as the raw-byte path.
                sColorAccent = sColorAccent.Replace(" ", "");
            }

            uint number = uint.Parse(sColorAccent, NumberStyles.AllowHexSpecifier);
            // GetBytes followed by ToSingle keeps the uint's bit pattern in machine byte order, so
            // the float has exactly the bits of the parsed hex value.
            byte[] floatVals = BitConverter.GetBytes(number);
            var ff = BitConverter.ToSingle(floatVals, 0);
            // AwayFromZero rounds halves outward: 2.5 gives 3 and -2.5 gives -3.
            numResult = (int)Math.Round(ff, 0, MidpointRounding.AwayFromZero);
        }
        catch (Exception e)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [ConvertHexaToDecimalForHp] - [{e.Message}]");
            }
            numResult = 0;
        }
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [ConvertHexaToDecimalForHp] - [End] - [{numResult}]");
        }
        return numResult;
    }

    /// <summary>
    /// Returns the input as an ordinary number when it parses as one. Otherwise it re-reads the
    /// input as float bits, the same way as ConvertHexaToDecimalForHp, but keeps the fraction
    /// instead of rounding. Because the plain parse is tried first, hex text made only of decimal
    /// digits, such as "41420000", returns 41420000 and not 12.125. Spaced hex such as "41 42 00
    /// 00" fails the plain parse and goes on to the byte path. A failure on both paths returns 0.
    /// </summary>
    public double ConvertHexaToDoubleForHp(string inputString)
    {
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [ConvertHexaToDoubleForHp] - [Start] - [{inputString}]");
        }
        double numResult = 0;
        try
        {
            // Culture 1033 makes '.' the decimal separator and ',' the group separator whatever
            // the machine's culture is, so "12.5" is read as 12.5.
            numResult = Convert.ToDouble(inputString, new CultureInfo(1033));
            return numResult;
        }
        catch
        {
        }

        // Reached only when the numeric parse threw; that exception is swallowed without being
        // logged.
        try
        {
            byte[] utf8Bytes = Encoding.UTF8.GetBytes(inputString);
            byte[] bytes = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding("ISO-8859-1"), utf8Bytes);
            inputString = string.Empty;
            foreach (byte t in bytes)
            {
                inputString += (char)t;
            }

            if (inputString.Length <= 4)
            {
                string withPadding = inputString.PadRight(4, '\0');
                string result = string.Empty;

                char[] chArray = withPadding.ToCharArray();
                foreach (char c in chArray)
                {
                    result += string.Format("{0:X}", Convert.ToInt32(c)).PadLeft(2, '0');
                }

                inputString = result.PadRight(8, '0');
            }
            else
            {
                inputString = inputString.Replace(" ", "");
            }

            uint number = uint.Parse(inputString, NumberStyles.AllowHexSpecifier);
            byte[] floatVals = BitConverter.GetBytes(number);
            // The float widens to double without rounding, so 0x41420000 returns 12.125.
            numResult = BitConverter.ToSingle(floatVals, 0);
        }
        catch (Exception e)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.ERROR, $"[{ipIndex}] - [ConvertHexaToDoubleForHp] - [{e.Message}]");
            }
            numResult = 0;
        }
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [ConvertHexaToDoubleForHp] - [End] - [{numResult}]");
        }

        return numResult;
    }

    /// <summary>
    /// Decides color support from two OIDs. A number above 1 from colorsupport1 means Yes, exactly
    /// 1 means No, and 0 or less leaves the answer undecided. When the answer is not Yes and the
    /// manufacturer is not exactly "Brother", colorsupport2 decides instead: 3, 5, 12 or 21 mean
    /// Yes and any other number means No. Example: colorsupport1 gives 1 and colorsupport2 gives 5
    /// on a non-Brother device, so the result is Yes with colorsupport2 as origin.
    /// </summary>
    public Info_String GetColorSupport(string colorsupport1, string colorsupport2, AuditInfo printerinfo)
    {
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetColorSupport] - [{colorsupport1}] - [{colorsupport2}]");
        }
        
        var resultString = "No";
        string tmpResultString = "";
        var result = new Info_String();
        int iresult = GetOidNumber(colorsupport1);
    
        if (iresult > 1)
        {
            resultString = "Yes";
            tmpResultString = colorsupport1;
        }
        else
        {
            if (iresult == 1) {
                resultString = "No";
                tmpResultString = colorsupport1;
            } else {
                // An empty resultString marks the first OID as undecided. For a Brother device it
                // stays empty, and the returned Info_String then has neither value nor origin set.
                resultString = "";
            }
        }

        if (resultString != "Yes")
        {
            // The comparison is exact and case-sensitive, so a value such as "Brother Industries"
            // takes the second-OID path.
            if (printerinfo.PrinterManufacturer.value == "Brother")
            {
                // do nothing
            } else {
                iresult = GetOidNumber(colorsupport2);
                switch (iresult)
                {
                    case 3:
                    case 5:
                    case 21:
                    case 12:
                        resultString = "Yes";
                        tmpResultString = colorsupport2;
                        break;
                    default:
                        resultString = "No";
                        tmpResultString = colorsupport2;
                        break;
                }
            }

        }

        // Value and origin are set together, and only when an answer was reached.
        if (!string.IsNullOrEmpty(resultString))
        {
            result.value = resultString;
            result.origin = Origin.SetSnmpOrigin(tmpResultString);
        }
        
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetColorSupport] - [{result.value}]");
        }
        
        return result;
    }

    /// <summary>
    /// Classifies the device as "Mfp" or "Prn" and always sets a value. An HP device whose model
    /// contains "MFP" (case-sensitive), or any copy, fax or scan counter above zero, gives Mfp with
    /// a static origin. Those counters must therefore be filled before this call. Otherwise
    /// GetSubOid is tried on mfpsupport and then on mfpsupport2, and the first one that succeeds
    /// becomes the SNMP origin. If neither succeeds, the result is Prn with a static origin.
    /// </summary>
    public Info_String GetDeviceType(string mfpsupport, string mfpsupport2, AuditInfo printerinfo)
    {
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetDeviceType] - [{mfpsupport}] - [{mfpsupport2}]");
        }

        var resultString = "Prn";
        var result = new Info_String();
        result.origin = Origin.SetStaticOrigin();
        
        if (printerinfo.PrinterManufacturer.value == "HP" && printerinfo.PrinterModel.value.Contains("MFP"))
        {
            resultString = "Mfp";
            result.origin = Origin.SetStaticOrigin();
        }
        else if (printerinfo.TotalCopyMono.value > 0 || printerinfo.TotalCopyColor.value > 0 || printerinfo.TotalFax.value > 0 || printerinfo.TotalScan.value > 0)
        {
            resultString = "Mfp";
            result.origin = Origin.SetStaticOrigin();
        }
        else
        {
            if (GetSubOid(mfpsupport))
            {
                resultString = "Mfp";
                result.origin = Origin.SetSnmpOrigin(mfpsupport);
            }
            else if (GetSubOid(mfpsupport2))
            {
                resultString = "Mfp";
                result.origin = Origin.SetSnmpOrigin(mfpsupport2);
            }
        }
        result.value = resultString;

        if (withTrace) {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetDeviceType] - [{result.value}]");
        }
        return result;
    }

    /// <summary>
    /// Reports duplex support from three fixed OIDs, checked in list order. The first one whose
    /// number equals sidesPerSheet2 or sidesPerSheet gives Yes, with that OID as origin, and
    /// returns at once. If none matches, the result is No with the first OID as origin, whichever
    /// OID was actually read.
    /// </summary>
    public Info_String GetDuplexSupport()
    {
        int sidesPerSheet2 = 3; //OID 2
        int sidesPerSheet = 4;  //OID 3
        List<string> oids = new List<string>() { "1.3.6.1.2.1.43.13.4.1.9.1.2", "1.3.6.1.2.1.43.13.4.1.9.1.3", "1.3.6.1.2.1.43.13.4.1.9.1.4" };

        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetDuplexSupport] - [1.3.6.1.2.1.43.13.4.1.9.1.2, 1.3.6.1.2.1.43.13.4.1.9.1.3, 1.3.6.1.2.1.43.13.4.1.9.1.4]");
        }

        var result = new Info_String();
        result.origin = Origin.SetStaticOrigin();
        foreach (var item in oids)
        {
            int iresult = GetOidNumber(item);
            if (iresult == sidesPerSheet2 || iresult == sidesPerSheet)
            {
                result.origin = Origin.SetSnmpOrigin(item);
                result.value = "Yes";
                if (withTrace)
                {
                    TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetDuplexSupport] - [{result.value}]");
                }
                return result;
            }
        }

        // The No origin is fixed to the first OID even when later OIDs were queried.
        result.origin = Origin.SetSnmpOrigin("1.3.6.1.2.1.43.13.4.1.9.1.2");
        result.value = "No";

        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetDuplexSupport] - [{result.value}]");
        }
        return result;
    }

    /// <summary>
    /// Builds a firmware string from up to four OIDs in priority order. firmware1 is used first,
    /// with firmware2 appended when firmware2 is not empty. If firmware1 is empty, firmware2 is
    /// used alone. If both are empty, firmware3 is used, with firmware4 appended when it is not
    /// empty. Each hex value becomes bytes, and two leading bytes 01 15 or FD E8 are dropped before
    /// decoding. When all four are empty, the value is "" and no origin is set.
    /// </summary>
    public Info_String GetFirmwareVersion(string firmware1, string firmware2, string firmware3, string firmware4) {
        if (withTrace) {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetFirmwareVersion] - [{firmware1}] - [{firmware2}] - [{firmware3}] - [{firmware4}]");
        }
        var result = new Info_String();
        string FirmwareString = "";
        string StringVersion1 = "";
        string StringVersion11 = "";
        string StringVersion2 = "";
        string StringVersion22 = "";
        
        // first serie
        StringVersion1 = GetOidHexString(firmware1);
        // The first non-empty source fixes the branch, and later sources are only read as its
        // companion.
        if (StringVersion1 != "")
        {
            var checkArray = Functions.Functions.HexStringToByteArray(StringVersion1, true);
            if (checkArray != null){
                if (checkArray.Length >= 2) {
                    // The prefix is stripped only when both of its bytes match, which needs at
                    // least two bytes.
                    if ((checkArray[0] == 0x01 && checkArray[1] == 0x15) || (checkArray[0] == 0xFD && checkArray[1] == 0xE8))
                    {
                        byte[] destinationArray = new byte[checkArray.Length - 2];
                        Array.Copy(checkArray, 2, destinationArray, 0, destinationArray.Length);
                        StringVersion11 = Functions.Functions.ByteArrayToString(destinationArray);
                    }
                }
                // If the stripped decode is empty, for example when the array held just the two
                // prefix bytes, the whole array including the prefix is decoded instead.
                if (String.IsNullOrEmpty(StringVersion11)) {
                    StringVersion11 = Functions.Functions.ByteArrayToString(checkArray);
                }
            }

            StringVersion2 = GetOidHexString(firmware2);
            if (StringVersion2 != "")
            {
                var checkArray2 = Functions.Functions.HexStringToByteArray(StringVersion2, true);
                if (checkArray2 != null){
                    if (checkArray2.Length >= 2) {
                        if ((checkArray2[0] == 0x01 && checkArray2[1] == 0x15) || (checkArray2[0] == 0xFD && checkArray2[1] == 0xE8))
                        {
                            byte[] destinationArray = new byte[checkArray2.Length - 2];
                            Array.Copy(checkArray2, 2, destinationArray, 0, destinationArray.Length);
                            StringVersion22 = Functions.Functions.ByteArrayToString(destinationArray);
                        }
                    }
                    if (String.IsNullOrEmpty(StringVersion22)) {
                        StringVersion22 = Functions.Functions.ByteArrayToString(checkArray2);
                    }
                }
                // The parts are joined with one space; an empty first part leaves a leading space,
                // which is trimmed at the end.
                FirmwareString = StringVersion11 + " " + StringVersion22;
                result.origin = Origin.SetSnmpOrigin(firmware1, firmware2);

            } else {
                // With no firmware2 value only firmware1 counts, and the origin names only that
                // OID.
                FirmwareString = StringVersion11;
                result.origin = Origin.SetSnmpOrigin(firmware1);
            }
        } else {
            // firmware2 is reused here as the standalone fallback, with no companion appended.
            StringVersion1 = GetOidHexString(firmware2);
            if (StringVersion1 != "")
            {
                var checkArray = Functions.Functions.HexStringToByteArray(StringVersion1, true);
                if (checkArray != null){
                    if (checkArray.Length >= 2) {
                        if ((checkArray[0] == 0x01 && checkArray[1] == 0x15) || (checkArray[0] == 0xFD && checkArray[1] == 0xE8))
                        {
                            byte[] destinationArray = new byte[checkArray.Length - 2];
                            Array.Copy(checkArray, 2, destinationArray, 0, destinationArray.Length);
                            StringVersion11 = Functions.Functions.ByteArrayToString(destinationArray);
                        }
                    }
                    if (String.IsNullOrEmpty(StringVersion11)) {
                        StringVersion11 = Functions.Functions.ByteArrayToString(checkArray);
                    }
                }
                // The fallback branch sets only firmware2 as the origin.
                FirmwareString = StringVersion11;
                result.origin = Origin.SetSnmpOrigin(firmware2);
            } else {
                StringVersion1 = GetOidHexString(firmware3);
                if (StringVersion1 != "")
                {
                    var checkArray = Functions.Functions.HexStringToByteArray(StringVersion1, true);
                    if (checkArray != null){
                        if (checkArray.Length >= 2) {
                            if ((checkArray[0] == 0x01 && checkArray[1] == 0x15) || (checkArray[0] == 0xFD && checkArray[1] == 0xE8))
                            {
                                byte[] destinationArray = new byte[checkArray.Length - 2];
                                Array.Copy(checkArray, 2, destinationArray, 0, destinationArray.Length);
                                StringVersion11 = Functions.Functions.ByteArrayToString(destinationArray);
                            }
                        }
                        if (String.IsNullOrEmpty(StringVersion11)) {
                            StringVersion11 = Functions.Functions.ByteArrayToString(checkArray);
                        }
                    }

                    // firmware4 is read only as the companion of firmware3, never on its own.
                    StringVersion2 = GetOidHexString(firmware4);
                    if (StringVersion2 != "")
                    {
                        var checkArray2 = Functions.Functions.HexStringToByteArray(StringVersion2, true);
                        if (checkArray2 != null){
                            if (checkArray2.Length >= 2) {
                                if ((checkArray2[0] == 0x01 && checkArray2[1] == 0x15) || (checkArray2[0] == 0xFD && checkArray2[1] == 0xE8))
                                {
                                    byte[] destinationArray = new byte[checkArray2.Length - 2];
                                    Array.Copy(checkArray2, 2, destinationArray, 0, destinationArray.Length);
                                    StringVersion22 = Functions.Functions.ByteArrayToString(destinationArray);
                                }
                            }
                            if (String.IsNullOrEmpty(StringVersion22)) {
                                StringVersion22 = Functions.Functions.ByteArrayToString(checkArray2);
                            }
                        }
                        FirmwareString = StringVersion11 + " " + StringVersion22;
                        result.origin = Origin.SetSnmpOrigin(firmware3, firmware4);
                    } else {
                        FirmwareString = StringVersion11;
                        result.origin = Origin.SetSnmpOrigin(firmware3);
                    }
                }
            }
        }
        // The clean-up removes NUL and 'ÿ' characters, the literal "Processor v" and every '*'
        // anywhere in the string. For example, "Processor v2.1*" becomes "2.1".
        FirmwareString = FirmwareString.Replace("\0", "");
        FirmwareString = FirmwareString.Replace("ÿ", "");
        FirmwareString = FirmwareString.Replace("Processor v", "");
        FirmwareString = FirmwareString.Replace("*", "");
        // Only the space character is trimmed at either end; tabs and other whitespace stay.
        FirmwareString = FirmwareString.TrimStart(' ');
        FirmwareString = FirmwareString.TrimEnd(' ');
        result.value = FirmwareString;
        if (withTrace) {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetFirmwareVersion] - [{result.value}]");
        }
        return result;
    }

    /// <summary>
    /// Writes the install date straight into printerinfo.InstallDate and returns nothing. The OID's
    /// value is handled as space-separated hex bytes, as the "FD E8" and Substring(6) handling
    /// shows. Manufacturer-specific decoders run first, then a generic text decoder. Whatever path
    /// runs, any character left other than digits and '/' clears both the value and the origin.
    /// </summary>
    public void GetInstallDate(string installdate, AuditInfo printerinfo) {
        if (withTrace) {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetInstallDate] - [{installdate}]");
        }
        // An empty OID string clears the date and resets its origin.
        if (installdate != "")
        {
            printerinfo.InstallDate.value = GetOidHexString(installdate);
            printerinfo.InstallDate.origin = Origin.SetSnmpOrigin(installdate);
            if (printerinfo.InstallDate.value.StartsWith("FD E8") || printerinfo.InstallDate.value.StartsWith("01 15"))
            {
                try
                {
                    // Substring(6) removes the two prefix bytes and their separating spaces, "FD
                    // E8 ". A value exactly "FD E8" is shorter than six characters, so it throws
                    // and the date is cleared.
                    printerinfo.InstallDate.value = printerinfo.InstallDate.value.Substring(6);
                }
                catch
                {
                    printerinfo.InstallDate.value = "";
                    printerinfo.InstallDate.origin = Origin.ResetOrigine();
                }
            }
            // Manufacturer tests in this method use Contains, so any manufacturer value containing
            // "Xerox" matches here, unlike the exact comparisons in the other methods.
            if (printerinfo.PrinterManufacturer.value.Contains("Xerox") && printerinfo.InstallDate.value.Length >= 10)
            {
                // The Xerox layout is year bytes at 0 and 3, month at 6 and day at 9, printed
                // without zero padding. Example: "07 D0 05 1A" gives 5/26/2000.
                printerinfo.InstallDate.value = int.Parse(printerinfo.InstallDate.value.Substring(6, 2), System.Globalization.NumberStyles.AllowHexSpecifier).ToString() + "/" + int.Parse(printerinfo.InstallDate.value.Substring(9, 2), System.Globalization.NumberStyles.AllowHexSpecifier).ToString() + "/" + int.Parse(printerinfo.InstallDate.value.Substring(0, 2) + printerinfo.InstallDate.value.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier).ToString();
                if (printerinfo.InstallDate.value == "0/0/0")
                {
                    printerinfo.InstallDate.value = "";
                    printerinfo.InstallDate.origin = Origin.ResetOrigine();
                }
            }
            else if (printerinfo.PrinterManufacturer.value.Contains("Samsung") && printerinfo.InstallDate.value.Length >= 10)
            {
                // This layout is two year bytes followed by month and day, and it needs at least
                // five space-separated tokens. Example: "07 E4 03 0F 00" gives year 0x07E4 = 2020,
                // month 3 and day 15, so the date is "03/15/2020".
                string[] Result = printerinfo.InstallDate.value.Split(' ');
                if (Result.Length >= 5) {
                    string sYear = Result[0] + Result[1];
                    string sMonth = Result[2];
                    string sDay = Result[3];

                    try
                    {
                        printerinfo.InstallDate.value =
                            int.Parse(sMonth, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sDay, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sYear, System.Globalization.NumberStyles.HexNumber).ToString("0000");
                        // Years before 1980 are treated as unset and cleared.
                        if (int.Parse(sYear, System.Globalization.NumberStyles.HexNumber) < 1980)
                        {
                            printerinfo.InstallDate.value = "";
                            printerinfo.InstallDate.origin = Origin.ResetOrigine();
                        }
                    }
                    catch
                    {
                        // Any hex parse failure clears the date instead of leaving a partial
                        // value.
                        printerinfo.InstallDate.value = "";
                        printerinfo.InstallDate.origin = Origin.ResetOrigine();
                    }
                }
            }
            else if (printerinfo.PrinterManufacturer.value.Contains("Lexmark") &&
                     printerinfo.InstallDate.value.Length >= 10)
            {
                // Lexmark uses the same decoding as the Samsung branch: year from two bytes, then
                // month and day, with years before 1980 cleared.
                string[] Result = printerinfo.InstallDate.value.Split(' ');
                if (Result.Length >= 5) {
                    string sYear = Result[0] + Result[1];
                    string sMonth = Result[2];
                    string sDay = Result[3];

                    try
                    {
                        printerinfo.InstallDate.value =
                            int.Parse(sMonth, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sDay, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sYear, System.Globalization.NumberStyles.HexNumber).ToString("0000");
                        if (int.Parse(sYear, System.Globalization.NumberStyles.HexNumber) < 1980)
                        {
                            printerinfo.InstallDate.value = "";
                            printerinfo.InstallDate.origin = Origin.ResetOrigine();
                        }
                    }
                    catch
                    {
                        printerinfo.InstallDate.value = "";
                        printerinfo.InstallDate.origin = Origin.ResetOrigine();
                    }
                }
            }
            else if (printerinfo.PrinterManufacturer.value.Contains("Develop") &&
                     printerinfo.InstallDate.value.Length >= 10)
            {
                // Develop uses the same decoding as the Samsung branch.
                string[] Result = printerinfo.InstallDate.value.Split(' ');
                if (Result.Length >= 5) {
                    string sYear = Result[0] + Result[1];
                    string sMonth = Result[2];
                    string sDay = Result[3];

                    try
                    {
                        printerinfo.InstallDate.value =
                            int.Parse(sMonth, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sDay, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sYear, System.Globalization.NumberStyles.HexNumber).ToString("0000");
                        if (int.Parse(sYear, System.Globalization.NumberStyles.HexNumber) < 1980)
                        {
                            printerinfo.InstallDate.value = "";
                            printerinfo.InstallDate.origin = Origin.ResetOrigine();
                        }
                    }
                    catch
                    {
                        printerinfo.InstallDate.value = "";
                        printerinfo.InstallDate.origin = Origin.ResetOrigine();
                    }
                }
            }
            else if (printerinfo.PrinterManufacturer.value.Contains("Toshiba") &&
                     printerinfo.InstallDate.value.Length >= 10 &&
                     (
                         printerinfo.PrinterModel.value.Contains("e-STUDIO305CS") ||
                         printerinfo.PrinterModel.value.Contains("e-STUDIO385P") ||
                         ModelMatcher.ModelStartsWith(printerinfo, "e-STUDIO449S")
                     )
                    )
            {
                // Toshiba uses the Samsung decoding only for the listed e-STUDIO models; other
                // Toshiba models fall to the generic branch below.
                string[] Result = printerinfo.InstallDate.value.Split(' ');
                if (Result.Length >= 5) {
                    string sYear = Result[0] + Result[1];
                    string sMonth = Result[2];
                    string sDay = Result[3];

                    try
                    {
                        printerinfo.InstallDate.value =
                            int.Parse(sMonth, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sDay, System.Globalization.NumberStyles.HexNumber).ToString("00") + "/" +
                            int.Parse(sYear, System.Globalization.NumberStyles.HexNumber).ToString("0000");
                        if (int.Parse(sYear, System.Globalization.NumberStyles.HexNumber) < 1980)
                        {
                            printerinfo.InstallDate.value = "";
                            printerinfo.InstallDate.origin = Origin.ResetOrigine();
                        }
                    }
                    catch
                    {
                        printerinfo.InstallDate.value = "";
                        printerinfo.InstallDate.origin = Origin.ResetOrigine();
                    }
                }
            }
            else if (printerinfo.InstallDate.value.Length > 0)
            {
                // Generic path: the hex bytes are turned back into text, and a compact YYYYMMDD
                // date is reordered to MM/DD/YYYY. Example: "20190314" becomes "03/14/2019". A
                // month field of "00" is taken as no date.
                printerinfo.InstallDate.value = Functions.Functions.ByteArrayToString(Functions.Functions.HexStringToByteArray(printerinfo.InstallDate.value, true));
                if (!printerinfo.InstallDate.value.Contains("/") && printerinfo.InstallDate.value.Length >= 8 && printerinfo.InstallDate.value.Substring(4, 2).PadLeft(2, '0') != "00")
                {
                    printerinfo.InstallDate.value = printerinfo.InstallDate.value.Substring(4, 2).PadLeft(2, '0') + "/" + printerinfo.InstallDate.value.Substring(6, 2).PadLeft(2, '0') + "/" + printerinfo.InstallDate.value.Substring(0, 4);
                }
                else if (printerinfo.InstallDate.value.Length == 12 && printerinfo.InstallDate.value.Substring(4, 2).PadLeft(2, '0') != "00") 
                {
                    // Reached only when the text already contains '/' and is exactly 12 characters
                    // long; the same positions are reordered. Any other shape, including a
                    // 10-character value with slashes, is cleared.
                    printerinfo.InstallDate.value = printerinfo.InstallDate.value.Substring(4, 2).PadLeft(2, '0') + "/" + printerinfo.InstallDate.value.Substring(6, 2).PadLeft(2, '0') + "/" + printerinfo.InstallDate.value.Substring(0, 4);
                }
                else
                {
                    printerinfo.InstallDate.value = "";
                    printerinfo.InstallDate.origin = Origin.ResetOrigine();
                }
            }
        }
        else
        {
            printerinfo.InstallDate.value = "";
            printerinfo.InstallDate.origin = Origin.ResetOrigine();
        }

        if (printerinfo.InstallDate.value.Length > 0)
        {
            // Final check over every branch: a value such as "2019-03-14" contains '-' and is
            // cleared. Output such as "5/26/2000" passes.
            for (int i = 0; i < printerinfo.InstallDate.value.Length; i++)
            {
                if ("0123456789/".IndexOf(printerinfo.InstallDate.value[i].ToString()) == -1)
                {
                    printerinfo.InstallDate.value = "";
                    printerinfo.InstallDate.origin = Origin.ResetOrigine();
                    break;
                }
            }
        }

        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetDuplexSupport] - [{printerinfo.InstallDate.value}]");
        }
    }

    /// <summary>
    /// Decides laser support. When lasersupport1 gives a positive number, 4 or 13 mean Yes. 3 also
    /// means Yes for the listed manufacturers and for the one Konica Minolta model, all matched
    /// exactly. When lasersupport1 gives 0 or less, the third OID is used for color devices and the
    /// second otherwise, and 3 or 21 mean Yes. ColorSupport must therefore already be set. Example:
    /// lasersupport1 gives 0, ColorSupport is "Yes" and lasersupport3 gives 21, so the result is
    /// Yes with lasersupport3 as origin.
    /// </summary>
    public Info_String GetLaserSupport(string lasersupport1, string lasersupport2, string lasersupport3, AuditInfo printerinfo)
    {
        if (withTrace) {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetLaserSupport] - [{lasersupport1}] - [{lasersupport2}] - [{lasersupport3}]");
        }
        var result = new Info_String();

        string oid = "No";
        string oidReferencer = "";
        int iReferencer = 0;

        oidReferencer = lasersupport1;
        iReferencer = GetOidNumber(lasersupport1);
        if (iReferencer > 0) {
            if (iReferencer == 4 || iReferencer == 13) {
                oid = "Yes";
            } else {
                oid = "No";
            }
            if ((printerinfo.PrinterManufacturer.value == "Toshiba" || printerinfo.PrinterManufacturer.value == "Oce" || printerinfo.PrinterManufacturer.value == "OKI" || printerinfo.PrinterManufacturer.value == "FujiFilm" || printerinfo.PrinterManufacturer.value == "Katun" || (printerinfo.PrinterManufacturer.value == "Konica Minolta" && printerinfo.PrinterModel.value == "AccurioPress C14000")) && iReferencer == 3) {
                oid = "Yes";
            }
        } else {
            if (printerinfo.ColorSupport.value == "Yes") {
                oidReferencer = lasersupport3;
                iReferencer = GetOidNumber(lasersupport3);
            } else {
                oidReferencer = lasersupport2;
                iReferencer = GetOidNumber(lasersupport2);
            }
            if (iReferencer == 3 || iReferencer == 21) {
                oid = "Yes";
            } else {
                oid = "No";
            }
        }
        // An HP model whose name contains "laser" in any letter case is forced to Yes. The origin
        // still names the OID last consulted.
        if (oid == "No" && printerinfo.PrinterManufacturer.value == "HP" && printerinfo.PrinterModel.value.ToLower().Contains("laser")) {
            oid = "Yes";
        }
        result.value = oid;
        result.origin = Origin.SetSnmpOrigin(oidReferencer);
        if (withTrace)
        {
            TTrace.Log(TTraceLevel.INFO, $"[{ipIndex}] - [GetLaserSupport] - [{result.value}]");
        }
        return result;
    }

    #endregion
}
