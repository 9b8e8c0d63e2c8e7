/*
 * Maps weekday numbers 1 (Monday) to 7 (Sunday) to string codes and back, using seven private
 * AppField pairs. Each fixed getter returns one code, and the two GetDay overloads scan the pairs
 * from Monday to Sunday and return the first match.
 */
namespace Quaberel.DataCollectionIntelligence.Functions;

public class AppDays
{
    private static AppField monday = new("dayMonday", 1);
    private static AppField tuesday = new("dayTuesday", 2);
    private static AppField wednesday = new("dayWednesday", 3);
    private static AppField thursday = new("dayThursday", 4);
    private static AppField friday = new("dayFriday", 5);
    private static AppField saturday = new("daySaturday", 6);
    private static AppField sunday = new("daySunday", 7);

    public static string GetMonday()
    {
        return monday.code;
    }

    public static string GetTuesday()
    {
        return tuesday.code;
    }

    public static string GetWednesday()
    {
        return wednesday.code;
    }

    public static string GetThursday()
    {
        return thursday.code;
    }

    public static string GetFriday()
    {
        return friday.code;
    }

    public static string GetSaturday()
    {
        return saturday.code;
    }

    public static string GetSunday()
    {
        return sunday.code;
    }


    /// <summary>
    /// Returns the code whose value equals day; any number outside 1 to 7, such as 0 or 8, falls
    /// through to an empty string.
    /// </summary>
    public static string GetDay(int day)
    {
        if (monday.value == day) return monday.code;
        if (tuesday.value == day) return tuesday.code;
        if (wednesday.value == day) return wednesday.code;
        if (thursday.value == day) return thursday.code;
        if (friday.value == day) return friday.code;
        if (saturday.value == day) return saturday.code;
        if (sunday.value == day) return sunday.code;
        return "";
    }

    /// <summary>
    /// Reverse lookup by exact, case-sensitive equality, so "DayMonday" does not match; an unknown,
    /// empty or null code returns 0, which no weekday uses, so 0 means not found.
    /// </summary>
    public static int GetDay(string day)
    {
        if (monday.code == day) return monday.value;
        if (tuesday.code == day) return tuesday.value;
        if (wednesday.code == day) return wednesday.value;
        if (thursday.code == day) return thursday.value;
        if (friday.code == day) return friday.value;
        if (saturday.code == day) return saturday.value;
        if (sunday.code == day) return sunday.value;
        return 0;
    }
}
