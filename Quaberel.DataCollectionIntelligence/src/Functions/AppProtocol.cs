/*
 * Converts protocol identifiers between numbers, codes and the plain words http and https. Three
 * AppField pairs are declared, but the conversion methods recognise only the HTTP and HTTPS
 * entries and fall back to HTTP for any other input.
 */
namespace Quaberel.DataCollectionIntelligence.Functions;

public class AppProtocol
{
    private static AppField http = new("protocolHTTP", 0);
    private static AppField https = new("protocolHTTPS", 1);
    private static AppField ftp = new("protocolFTP", 2);

    public static string GetHttp()
    {
        return http.code;
    }

    public static string GetHttps()
    {
        return https.code;
    }

    public static string GetFtp()
    {
        return ftp.code;
    }


    /// <summary>
    /// The FTP value 2 is not matched, so GetCode(2) returns the HTTP code, like -1 or 7 would.
    /// </summary>
    public static string GetCode(int communication)
    {
        if (http.value == communication) return http.code;
        if (https.value == communication) return https.code;

        return http.code;
    }

    public static int GetCode(string communication)
    {
        if (http.code == communication) return http.value;
        if (https.code == communication) return https.value;

        return http.value;
    }

    /// <summary>
    /// Compares against lowercase words exactly, so "HTTPS" or "ftp" maps to the HTTP code.
    /// </summary>
    public static string GetCodeWithProtocolWord(string communication)
    {
        if ("http" == communication) return http.code;
        if ("https" == communication) return https.code;

        return http.code;
    }

    public static string GetProtocolName(int communication)
    {
        if (http.value == communication) return "http";
        if (https.value == communication) return "https";

        return "http";
    }

    public static string GetProtocolName(string communication)
    {
        if (http.code == communication) return "http";
        if (https.code == communication) return "https";

        return "http";
    }
}
