/*
 * Fills the identity fields of an AuditInfo record through IApi calls: model, serial number, MAC
 * address, host name, firmware, contact and location. Each public method stands alone and writes
 * onto the record it is given, and several pass IApi a primary OID together with an alternative
 * one. Some methods then clean the raw text: they strip fixed fragments from the host name, keep
 * one segment of the firmware string and turn the literal "unknown" into an empty string.
 */
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Katun;

internal class GeneralInformationSetter
{
    public void SetPrinterModel(IApi api, AuditInfo printerInfo, string vendorName)
    {
        const string modelOid = "1.3.6.1.4.1.2699.1.2.1.2.1.1.2.1";
        const string modelOidAlt = "1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1";

        api.GetPrinterModel(modelOid, modelOidAlt, printerInfo, vendorName);
    }

    public void SetSerialNumber(IApi api, AuditInfo printerInfo, string vendorName)
    {
        const string serialOid = "1.3.6.1.4.1.297.1.111.1.121.960.1.3.0";
        const string serialOidAlt = "1.3.6.1.2.1.43.5.1.1.17.1";

        printerInfo.PrinterSerialNumber = api.GetSerialNumber(serialOid, serialOidAlt, vendorName);

        // When the first read gives an empty value, the same read is issued once more, and
        // whatever the second read returns is kept, empty or not.
        if (printerInfo.PrinterSerialNumber.value.Length == 0)
            printerInfo.PrinterSerialNumber = api.GetSerialNumber(serialOid, serialOidAlt, vendorName);
    }

    public void SetMacAddress(IApi api, AuditInfo printerInfo)
    {
        printerInfo.MacAddress = api.GetMacAddress(true, printerInfo.Ip);
    }

    public void SetHostname(IApi api, AuditInfo printerInfo)
    {
        const string hostnameOid = "1.3.6.1.2.1.1.5.0";
        const string hostnameOidAlt = "1.3.6.1.2.1.43.14.1.1.9.1.12";
        printerInfo.PrinterName = api.GetPrinterName(hostnameOid, hostnameOidAlt, string.Empty, string.Empty);

        var value = printerInfo.PrinterName.value;

        var cleanValue = value.Replace("/ipp", "")
            .Replace("URI=http://", "")
            .Replace("katun.net.Katun-", "");

        printerInfo.PrinterName.value = cleanValue;
    }

    public void SetInstallationDate(IApi api, AuditInfo printerInfo)
    {
        var oid = string.Empty;

        api.GetInstallDate(oid, printerInfo);
    }

    public void SetModelNumber(IApi api, AuditInfo printerInfo)
    {
        var oid = string.Empty;

        printerInfo.PrinterModelNumber = api.GetPrinterModelNumber(oid);
    }

    public void SetFirmware(IApi api, AuditInfo printerInfo)
    {
        const string firmwareOid = "1.3.6.1.4.1.297.1.111.1.31.10.0";

        printerInfo.FirmwareVersion = api.GetFirmwareVersion(firmwareOid, string.Empty, string.Empty, string.Empty);

        var value = printerInfo.FirmwareVersion.value;
        string final = null;
        // The value is split on semicolons, and each segment that contains "System"
        // (case-sensitive) overwrites final, so the last such segment wins: "Boot 1.0;System 2.3"
        // yields "2.3".
        var firmwares = value.Split(new[] { ';' });
        foreach (var firmware in firmwares)
        {
            if (firmware.Contains("System")) final = firmware.Replace("System ", "");
        }

        // With no "System" segment, the raw firmware text is left in place.
        if (string.IsNullOrEmpty(final)) return;
        printerInfo.FirmwareVersion.value = final;
    }

    public void SetAdministratorContact(IApi api, AuditInfo printerInfo)
    {
        // The contact is only queried when none is present yet, so an earlier value is never
        // replaced.
        if (string.IsNullOrEmpty(printerInfo.PrinterContact.value))
        {
            const string contactOid = "1.3.6.1.2.1.1.4.0";

            printerInfo.PrinterContact = api.GetPrinterContact(contactOid, string.Empty);
            if (printerInfo.PrinterContact.value == "unknown") 
                printerInfo.PrinterContact.value = string.Empty;
        }
    }

    public void SetLocation(IApi api, AuditInfo printerInfo)
    {
        const string locationOid = "1.3.6.1.2.1.1.6.0";

        printerInfo.PrinterLocation = api.GetPrinterLocation(locationOid, string.Empty);

        if (printerInfo.PrinterLocation.value == "unknown")
            printerInfo.PrinterLocation.value = string.Empty;
    }
}
