/*
 * Origin records where a collected value came from, and the Info_* wrappers pair a value with such
 * an origin. Each static factory builds a new Origin with one code and fills the text field that
 * ToString shows for that code. A plain new Origin has the enum default code and empty strings.
 */
namespace Quaberel.DataCollectionIntelligence.Models;

/// <summary>
/// Where a collected value came from: its code and, by code, the OIDs (info), the page (url) or the
/// calculation (calc) that gave it.
/// </summary>
[Serializable]
public class Origin
{
    public OriginCode code;
    public string url = "";
    public string info = "";
    public string calc = "";

    public static Origin ResetOrigine() => new Origin();

    public static Origin SetStaticOrigin() => new Origin { code = OriginCode.Static };

    public static Origin SetCalcOrigin(string calc) => new Origin { code = OriginCode.Calc, calc = calc ?? "" };

    public static Origin SetHtmlOrigin(string url) => new Origin { code = OriginCode.Html, url = url ?? "" };

    /// <summary>
    /// A null array gives empty info.
    /// </summary>
    public static Origin SetSnmpOrigin(params string[] oids) => new Origin { code = OriginCode.Snmp, info = string.Join(", ", oids ?? new string[0]) };

    public static Origin SetWSOrigin(string query, string url) => new Origin { code = OriginCode.Ws, url = url ?? "", info = query ?? "" };

    public static Origin AddSnmpOrigin(Origin prev, string oid)
    {
        // Only an existing Snmp origin with OIDs is extended, so info "a" plus "b" gives "a, b".
        // Any other previous origin is replaced.
        if (prev == null || prev.code != OriginCode.Snmp || prev.info == "") return SetSnmpOrigin(oid);
        return SetSnmpOrigin(prev.info, oid);
    }

    public static Origin AddOrigin(Origin prev, string text)
    {
        // Copies prev so the caller's origin stays unchanged, and a shallow copy is enough because
        // every field is a string or an enum. Without prev, the code is Other.
        var origin = prev == null ? new Origin { code = OriginCode.Other } : (Origin)prev.MemberwiseClone();
        origin.info = origin.info == "" ? text : origin.info + ", " + text;
        return origin;
    }

    /// <summary>
    /// Each code prints the field its factory fills, so a Ws origin prints as Ws/&lt;url&gt; -
    /// Query: &lt;info&gt;.
    /// </summary>
    public override string ToString() => code switch
    {
        OriginCode.Calc => $"{code}/{calc}",
        OriginCode.Html => $"{code}/{url}",
        OriginCode.Ws => $"{code}/{url} - Query: {info}",
        OriginCode.None or OriginCode.Static => code.ToString(),
        _ => $"{code}/{info}"
    };
}

[Serializable]
public class Info_Int
{
    public int value;
    /// <summary>
    /// Each wrapper starts with its own Origin, so origin.code can be read before any setter runs.
    /// </summary>
    public Origin origin = new Origin();

    public Info_Int() { }

    public Info_Int(int defaultValue) { value = defaultValue; }
}

[Serializable]
public class Info_String
{
    public string value = "";
    public Origin origin = new Origin();
}

[Serializable]
public class Info_Double
{
    public double value;
    public Origin origin = new Origin();
}

[Serializable]
public class Info_Bool
{
    public bool value;
    public Origin origin = new Origin();
}
