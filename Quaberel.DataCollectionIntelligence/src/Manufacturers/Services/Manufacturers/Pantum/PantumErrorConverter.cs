/*
 * Turns a device's five numeric status codes into one readable error message. ConvertError checks
 * the codes in a fixed priority and returns the text for the first one that HasAlertError treats
 * as an alert, or an empty string when there is none. The public Convert methods map single codes
 * to fixed phrases, with a catch-all text for codes that are not listed.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Pantum;

public class PantumErrorConverter
{
    public string ConvertError(int errorFlagErrorCode, int paperEmptyErrorCode, int paperJamErrorCode,
        int cartridgeStatusErrorCode, int fatalErrorCode)
    {
        // The order is paper empty, paper jam, cartridge, fatal and then the general error flag,
        // so the flag is reported only when every specific code is clear.
        if (HasAlertError(paperEmptyErrorCode))
        {
            return ConvertPaperEmptyError(paperEmptyErrorCode);
        }

        if(HasAlertError(paperJamErrorCode))
        {
            return ConvertPaperJamError(paperJamErrorCode);
        }

        if(HasAlertError(cartridgeStatusErrorCode))
        {
            return ConvertCartridgeStatus(cartridgeStatusErrorCode);
        }

        if(HasAlertError(fatalErrorCode))
        {
            // Fatal codes are not translated, so code 7 gives "Fatal error : 7".
            return "Fatal error : " + fatalErrorCode.ToString();
        }
        
        if(HasAlertError(errorFlagErrorCode))
        {
            return ConvertErrorFlagError(errorFlagErrorCode);
        }

        return string.Empty;
    }

    public bool HasAlertError(int alertErrorCode)
    {
        // Both 0 and -1 mean no alert, and any other value counts, negative ones included.
        return alertErrorCode != 0 && alertErrorCode != -1;
    }

    public string ConvertPaperEmptyError(int paperEmptyErrorCode)
    {
        switch (paperEmptyErrorCode)
        {
            case 1:
                return "The multipurpose input tray is out of paper";
            case 2:
                return "The automatic feeder is out of paper";
            case 3:
                return "The optional tray 1 is out of paper";
            case 4:
                return "The optional tray 2 is out of paper";
            default:
                return "Unknown paper empty error";
        }
    }

    public string ConvertPaperJamError(int paperJamErrorCode)
    {
        // The prefix names the tray from the tens range and the switch names the fault from the
        // same code. So 42 gives "Optional Tray 1 - Paper jam in the paper inlet", and 3 gives
        // "Middle jam" with no prefix.
        var errorMessagePrefix = GetPaperJamErrorPrefix(paperJamErrorCode);
        
        switch (paperJamErrorCode)
        {
            case 1:
            case 11:
            case 21:
            case 41:
            case 81:
                return errorMessagePrefix + "Paper feeding failed";
            case 2:
            case 12:
            case 22:
            case 42:
            case 82:
                return errorMessagePrefix + "Paper jam in the paper inlet";
            case 3:
            case 13:
            case 23:
            case 43:
            case 83:
                return errorMessagePrefix + "Middle jam";
            case 4:
            case 14:
            case 24:
            case 44:
            case 84:
                return errorMessagePrefix + "Paper jam at exit";
            case 5:
            case 15:
            case 25:
            case 45:
            case 85:
                return errorMessagePrefix + "Duplex unit jam";
            // A code such as 16 falls outside both the prefix ranges and the cases, so it gets no
            // prefix and the unknown text.
            default:
                return errorMessagePrefix + "Unknown paper jam error";
        }
    }

    public string GetPaperJamErrorPrefix(int paperJamErrorCode)
    {
        if(paperJamErrorCode >= 11 && paperJamErrorCode <= 15)
        {
            return "Multipurpose input tray - ";
        }
        if(paperJamErrorCode >= 21 && paperJamErrorCode <= 25)
        {
            return "Automatic feeder tray - ";
        }
        if(paperJamErrorCode >= 41 && paperJamErrorCode <= 45)
        {
            return "Optional Tray 1 - ";
        }
        if(paperJamErrorCode >= 81 && paperJamErrorCode <= 85)
        {
            return "Optional Tray 2 - ";
        }
        // Codes outside the four ranges, including the bare 1 to 5, get no tray prefix.
        return string.Empty;
    }
    
    public string ConvertErrorFlagError(int errorFlagErrorCode)
    {
        // The flag values are negative, which HasAlertError accepts as long as the value is not
        // -1.
        switch (errorFlagErrorCode)
        {
            case -2:
                return "Fatal error";
            case -3:
                return "Open cover error";
            case -5:
                return "Powder box status";
            case -9:
                return "Out of paper error";
            case -17:
                return "Paper jam error";
            case -33:
                return "Paper type mismatch";
            case -65:
                return "Paper source mismatch";
            default:
                return "Unknown error flag";
        }
    }

    public string ConvertCartridgeStatus(int cartridgeStatusErrorCode)
    {
        switch (cartridgeStatusErrorCode)
        {
            case 1:
                return "No toner cartridge installed";
            case 2:
                return "Toner Cartridge mismatch";
            case 3:
                return "The Powder box runs out";
            default:
                return "Unknown cartridge status";
        }
    }

}
