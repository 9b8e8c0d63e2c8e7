/*
 * Translates between network method numbers and codes for range (0) and broadcast (1), with range
 * as the fallback in both directions.
 */
namespace Quaberel.DataCollectionIntelligence.Functions;

public class AppMethod
{
    private static AppField range = new("networkRange", 0);
    private static AppField broadcast = new("networkBroadcast", 1);

    public static string GetRange()
    {
        return range.code;
    }

    public static string GetBroadcast()
    {
        return broadcast.code;
    }


    /// <summary>
    /// Only 1 yields the broadcast code; every other number, such as 2 or -1, yields the range
    /// code.
    /// </summary>
    public static string GetMethod(int method)
    {
        if (broadcast.value == method) return broadcast.code;

        return range.code;
    }

    /// <summary>
    /// Any string other than the exact broadcast code, including null, returns 0.
    /// </summary>
    public static int GetMethod(string method)
    {
        if (broadcast.code == method) return broadcast.value;

        return range.value;
    }
}
