using CSnmp;
using Newtonsoft.Json;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.PrintMib.Enums;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.PrintMib.Services;

/// <summary>
/// Reads the Printer-MIB alert table (prtAlertTable, RFC 3805) and gives its rows as the
/// technical_alerts JSON document or as the list of alert codes.
/// </summary>
public class PrintMibAlertParser
{
    /// <summary>
    /// prtAlertEntry; its columns are 2 severity, 3 training level, 4 group, 5 group index,
    /// 6 location, 7 code, 8 description, 9 time, and each row is indexed by hrDeviceIndex and
    /// prtAlertIndex.
    /// </summary>
    public const string OidPrtAlertEntry = "1.3.6.1.2.1.43.18.1.1";
    public const string SchemaType = "printer_mib";

    private readonly IApi api;

    public PrintMibAlertParser(IApi api)
    {
        this.api = api;
    }

    /// <summary>
    /// Builds {"schema_type":..,"schema_version":"1.0","technical_alerts":[..]} with one element
    /// per row. alertEntryOid names another table laid out like prtAlertEntry (a maker's copy);
    /// null or empty reads prtAlertEntry. No row gives "technical_alerts":[].
    /// </summary>
    public string BuildJsonAlertString(IApi api, string alertEntryOid = null)
    {
        JsonAlerts alerts = new JsonAlerts { SchemaType = SchemaType };
        foreach (Dictionary<int, Vb> row in ReadAlertRows(api ?? this.api, string.IsNullOrEmpty(alertEntryOid) ? OidPrtAlertEntry : alertEntryOid))
        {
            JsonAlert alert = new JsonAlert();
            Vb anyColumn = row.Values.First();
            string[] arcs = anyColumn.Oid.ToString().Split('.');
            if (int.TryParse(arcs[arcs.Length - 1], out int alertIndex))
                alert.AlertsIndex = alertIndex;
            alert.AlertsSeverity = EnumText<PrtAlertSeverities>(row, 2);
            alert.AlertsTrainingLevel = EnumText<PrtAlertTrainingLevels>(row, 3);
            alert.AlertsGroup = Text(row, 4);
            alert.AlertsGroupIndex = Text(row, 5);
            alert.AlertsLocation = Text(row, 6);
            alert.AlertsCode = EnumText<PrtAlertCodes>(row, 7);
            alert.AlertsDescription = Text(row, 8)?.Replace("\0", "");
            alert.AlertsTime = Text(row, 9);
            alerts.Alerts.Add(alert);
        }
        return JsonConvert.SerializeObject(alerts);
    }

    /// <summary>
    /// The prtAlertCode of every row of prtAlertTable, in table order.
    /// </summary>
    public List<PrtAlertCodes> GetAlertCodes()
    {
        List<PrtAlertCodes> codes = new List<PrtAlertCodes>();
        foreach (Dictionary<int, Vb> row in ReadAlertRows(api, OidPrtAlertEntry))
        {
            if (row.TryGetValue(7, out Vb code) && int.TryParse(code.Value.ToString(), out int value))
                codes.Add((PrtAlertCodes)value);
        }
        return codes;
    }

    /// <summary>
    /// Walks the entry once and groups the values by row (the arcs after the column number).
    /// </summary>
    private static List<Dictionary<int, Vb>> ReadAlertRows(IApi api, string entryOid)
    {
        List<string> order = new List<string>();
        Dictionary<string, Dictionary<int, Vb>> rows = new Dictionary<string, Dictionary<int, Vb>>();
        foreach (Vb vb in api.GetOidChildren(entryOid))
        {
            string suffix = vb.Oid.ToString().Substring(entryOid.Length).TrimStart('.');
            int dot = suffix.IndexOf('.');
            if (dot <= 0 || !int.TryParse(suffix.Substring(0, dot), out int column))
                continue;
            string rowKey = suffix.Substring(dot + 1);
            if (!rows.TryGetValue(rowKey, out Dictionary<int, Vb> row))
            {
                row = new Dictionary<int, Vb>();
                rows.Add(rowKey, row);
                order.Add(rowKey);
            }
            row[column] = vb;
        }
        return order.Select(k => rows[k]).ToList();
    }

    private static string Text(Dictionary<int, Vb> row, int column)
    {
        return row.TryGetValue(column, out Vb vb) ? vb.Value.ToString() : null;
    }

    /// <summary>
    /// The enum member name of the column value, or the number when the enum does not name it.
    /// </summary>
    private static string EnumText<T>(Dictionary<int, Vb> row, int column) where T : struct
    {
        string text = Text(row, column);
        if (text != null && int.TryParse(text, out int value) && Enum.IsDefined(typeof(T), value))
            return Enum.GetName(typeof(T), value);
        return text;
    }
}
