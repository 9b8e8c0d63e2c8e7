/*
 * Declares the device audit surface: SNMP reads by OID in the same shapes as ISnmpCollector, plus
 * a parameterless GetOid returning an AuditInfo, helpers that build Info_String or Info_Int fields
 * or fill an AuditInfo from raw strings, methods taking a host and URL for HTTP and HTTPS, text
 * conversions (hex, byte arrays, HTML stripping, control characters), SNMP timeout and retry
 * getters, and SSL on and off switches.
 */
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Snmp;

public interface IApi
{
    /// <summary>
    /// These seven properties match the first seven of ISnmpCollector by name and type, so a class
    /// implementing both interfaces can satisfy them with one set of properties.
    /// </summary>
    AppTrace TTrace { get; set; }
    bool withTrace { get; set; }
    int ipIndex { get; set; }
    string? printerip { get; set; }
    int printerPort { get; set; }
    Functions.Task task { get; set; }
    bool G_bAccountPartsAnalyse { get; set; }
    string AnalyzeAreaContent(string inputString, AuditInfo? auditItem);

    void ApplyParameters(SnmpParameters? _snmpParameters);

    string ByteArrayToString(byte[] bytes);

    double ConvertHexaToDoubleForHp(string inputString);

    /// <summary>
    /// The two DefinePrinter overloads differ only by LaserOrOther. A call giving all four first
    /// arguments takes this form; a call giving fewer takes the five-parameter form.
    /// </summary>
    void DefinePrinter(AuditInfo printerinfo, string? DeviceType, string? A4OrA3,
        string? MonoOrColor);

    void DefinePrinter(AuditInfo printerinfo, string? DeviceType = null, string? A4OrA3 = null,
        string? MonoOrColor = null, string? LaserOrOther = null);

    void EpureStructurePrinter(AuditInfo printerinfo);

    void excludeUnwantedSerialNumbers(AuditInfo printerinfo);

    bool ExistExactOid(string oid);

    bool ExistOid(string oid);

    Info_String GetColorSupport(string colorsupport1, string colorsupport2, AuditInfo printerinfo);

    Info_String GetDeviceType(string mfpsupport, string mfpsupport2, AuditInfo printerinfo);

    Info_String GetDuplexSupport();

    Info_String GetFirmwareVersion(string firmware1, string firmware2, string firmware3, string firmware4);

    string GetHPModel(string model);

    /// <summary>
    /// The encoding default 65001 is the UTF-8 code page; GetHTTPURI uses the same default.
    /// </summary>
    string GetHTTPSURI(string host, string url, int encoding = 65001);

    string GetHTTPURI(string host, string url, int encoding = 65001);

    void GetInstallDate(string installdate, AuditInfo printerinfo);

    Info_String GetLaserSupport(string lasersupport1, string lasersupport2, string lasersupport3, AuditInfo printerinfo);

    /// <summary>
    /// Overload choice: GetMacAddress() binds here with false and null, while GetMacAddress("1.3")
    /// binds to the string oid form because a string does not convert to bool.
    /// </summary>
    Info_String GetMacAddress(bool shouldTryTomatchIpToInterfaceMac = false, string ip = null);

    string GetMacAddress(string oid);
    string? GetNextOidHexString(string oid);

    int GetNextOidNumber(string oid);

    /// <summary>
    /// Unlike the string overloads, this parameterless form returns an AuditInfo.
    /// </summary>
    AuditInfo GetOid();

    string GetOid(string oid);

    string GetOid(string oid, string? defaultValue, out SnmpStatus snmpStatus);

    byte[] GetOidByte(string oid);

    List<Vb> GetOidChildren(string rootOid);

    double GetOidDoubleForHP(string oid);

    string GetOidHexString(string oid);

    /// <summary>
    /// Three GetOidNumber forms: OID only, OID with a default, and OID with a default plus an out
    /// SnmpStatus.
    /// </summary>
    int GetOidNumber(string oid);

    int GetOidNumber(string oid, int iDefaultValue);

    int GetOidNumber(string oid, int defaultValue, out SnmpStatus snmpStatus);

    int GetOidNumberForHP(string oid, bool authorizeGaugeType = false);

    void GetPartsInformation(AuditInfo printerinfo, string originalOID, string maxOID, string valueOID);

    Info_Int GetPartsValue(AuditInfo printerinfo, string maxValueMib, string currentValueMib, string part);

    /// <summary>
    /// language defaults to null here and in GetPrinterFrontPanel, while GetPrinterName defaults
    /// manufacturer and model to empty strings.
    /// </summary>
    Info_String GetPrinterAlert(string? alert1, string language = null);

    Info_String GetPrinterContact(string contact1, string contact2);

    Info_String GetPrinterFrontPanel(string? frontpanel1, string language = null);

    Info_String GetPrinterLocation(string location1, string location2);
    void GetPrinterModel(string model, string model2, AuditInfo printerinfo, string vendor);

    Info_String GetPrinterModelNumber(string? modelnumber);

    Info_String GetPrinterName(string hostname1, string hostname2, string manufacturer = "", string model = "");

    Info_String GetSerialNumber(string serial, string defaultserial, string vendor);

    int GetSnmpRetries();

    int GetSnmpTimeout();

    bool GetSubOid(string oid);

    string HEX2ASCII(string hex);

    /// <summary>
    /// The three Info_Int meters are passed as objects, each paired with its own name argument.
    /// </summary>
    void ManipulateMeters(string dynValue, string fixedValue, Info_Int meterTotal, Info_Int meter1, Info_Int meter2,
        string totalName, string m1Name, string m2Name);

    string RemoveControlCharacters(string oldFieldValue);

    SnmpPacket? Request(UdpTarget? localtarget, Pdu? pdu);

    void SSLStatusOff();

    void SSLStatusOn();

    string StripHTML(string source);
}
