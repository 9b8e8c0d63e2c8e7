/*
 * Maps interval numbers 0 (minute) to 4 (month) to string codes and back through five private
 * AppField pairs. There is one getter per interval, and the two GetInterval overloads scan the
 * pairs from minute to month.
 */
namespace Quaberel.DataCollectionIntelligence.Functions;

public class AppInterval
{
    private static AppField minute = new("intervalMinute", 0);
    private static AppField heure = new("intervalHour", 1);
    private static AppField jour = new("intervalDay", 2);
    private static AppField semaine = new("intervalWeek", 3);
    private static AppField mois = new("intervalMonth", 4);


    public static string GetMinute()
    {
        return minute.code;
    }

    public static string GetHour()
    {
        return heure.code;
    }

    public static string GetDay()
    {
        return jour.code;
    }

    public static string GetWeek()
    {
        return semaine.code;
    }

    public static string GetMonth()
    {
        return mois.code;
    }


    /// <summary>
    /// Unknown numbers, for example 5 or -1, return an empty string.
    /// </summary>
    public static string GetInterval(int interval)
    {
        if (minute.value == interval) return minute.code;
        if (heure.value == interval) return heure.code;
        if (jour.value == interval) return jour.code;
        if (semaine.value == interval) return semaine.code;
        if (mois.value == interval) return mois.code;
        return "";
    }

    /// <summary>
    /// An unknown or null code returns 0, the same value as the minute entry, so the result alone
    /// does not show whether the lookup matched.
    /// </summary>
    public static int GetInterval(string interval)
    {
        if (minute.code == interval) return minute.value;
        if (heure.code == interval) return heure.value;
        if (jour.code == interval) return jour.value;
        if (semaine.code == interval) return semaine.value;
        if (mois.code == interval) return mois.value;
        return 0;
    }
}
