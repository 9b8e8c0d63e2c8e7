/*
 * Fills the identity and descriptive fields of an AuditInfo for one vendor's devices by querying
 * SNMP through IApi, then tidies the raw values. Each method stands alone and writes its own
 * fields. Some assign what IApi returns, and others let IApi write into the AuditInfo they pass to
 * it. Several methods try again when the first result is empty. Text fields are cleaned by string
 * replacement, for example by turning 'unknown' into an empty string.
 */
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using System;
using System.Linq;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm
{
    internal class GeneralInformationSetter
    {
        /// <summary>
        /// GetPrinterModel writes into printerinfo itself. The model value is checked afterwards,
        /// and if it is still empty a second query is made with one OID and an empty second OID.
        /// </summary>
        public void SetPrinterModel(IApi api, AuditInfo printerinfo, string vendorname) 
        {
            var owner = "1.3.6.1.4.1.2699.1.2.1.2.1.1.2.1";
            var description = "1.3.6.1.4.1.2699.1.2.1.2.1.1.3.1";
            api.GetPrinterModel(owner, description, printerinfo, vendorname);
            if (string.IsNullOrEmpty(printerinfo.PrinterModel.value))
            {
                api.GetPrinterModel("1.3.6.1.2.1.1.5.0", "", printerinfo, vendorname);
            }
        }

        public void SetSerialNumber(IApi api, AuditInfo printerinfo, string vendorname)
        {
            var serialnumberoid = "1.3.6.1.4.1.297.1.111.1.121.960.1.3.0";
            var serialnumberoid1 = "1.3.6.1.2.1.43.5.1.1.17.1";
            printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialnumberoid, serialnumberoid1, vendorname);
            // An empty serial triggers one more call with exactly the same arguments.
            if (printerinfo.PrinterSerialNumber.value.Length == 0)
            {
                printerinfo.PrinterSerialNumber = api.GetSerialNumber(serialnumberoid, serialnumberoid1, vendorname);
                
            }
        }

        public void SetMacAddress(IApi api, AuditInfo printerinfo)
        {
            printerinfo.MacAddress = api.GetMacAddress(true, printerinfo.Ip);
        }

        public void SetHostname(IApi api, AuditInfo printerinfo)
        {
            var oid1 = "1.3.6.1.2.1.1.5.0";
            var oid2 = "1.3.6.1.2.1.43.14.1.1.9.1.12";
            printerinfo.PrinterName =  api.GetPrinterName(oid1, oid2, "", "");

            var name = printerinfo.PrinterName.value;

            var nameAux = name.Replace("/ipp", "");
            nameAux = nameAux.Replace("URI=http://", "");
            nameAux = nameAux.Replace("rdh.fujixerox.co.jp.", "");

            printerinfo.PrinterName.value = nameAux;
        }

        public void SetInstallationDate(IApi api, AuditInfo printerinfo)
        {
            var locationoid = "";
            api.GetInstallDate(locationoid, printerinfo);
        }

        public void SetModelNumber(IApi api, AuditInfo printerinfo)
        {
            var locationoid = "";
            printerinfo.PrinterModelNumber = api.GetPrinterModelNumber(locationoid);
        }

        //"System 8_84_00;print3.47;scan0.89;Web Admin1.11.1;LOC_1030;
        public void SetFirmware(IApi api, AuditInfo printerinfo)
        {
            //Firmwareversion
            var firmwareversionoid = "1.3.6.1.4.1.297.1.111.1.31.10.0";
            printerinfo.FirmwareVersion = api.GetFirmwareVersion(firmwareversionoid, "", "", "");
            var firmwareVersion = printerinfo.FirmwareVersion.value;

            String firmwareContext = null;

            //Search firmware of System
            var arrayFirmwareSplit = firmwareVersion.Split(';');
            // Each ';'-separated part that contains 'System' has 'System ' removed, and the last
            // such part wins. The sample string above yields '8_84_00'.
            foreach (var item in arrayFirmwareSplit)
            {
                if (item.Contains("System"))
                    firmwareContext = item.Replace("System ", "");
            }

            // When no part matches, the whole raw firmware string stays in place.
            if (string.IsNullOrEmpty(firmwareContext))
                return;

            printerinfo.FirmwareVersion.value = firmwareContext;
        }

        public void SetAdministratorContact(IApi api, AuditInfo printerinfo)
        {
            // The contact is only queried while it is empty, so a value set earlier is kept.
            if (string.IsNullOrEmpty(printerinfo.PrinterContact.value))
            {
                //Administrator contact
                var contactoid = "1.3.6.1.2.1.1.4.0";
                printerinfo.PrinterContact = api.GetPrinterContact(contactoid, "");
                if (printerinfo.PrinterContact.value == "unknown")
                    printerinfo.PrinterContact.value = string.Empty;
            }
        }

        public void SetLocation(IApi api, AuditInfo printerinfo)
        {
            var locationoid = "1.3.6.1.2.1.1.6.0";
            printerinfo.PrinterLocation = api.GetPrinterLocation(locationoid, "");
            if (printerinfo.PrinterLocation.value == "unknown")
                printerinfo.PrinterLocation.value = string.Empty;
        }

        public void SetLargeSupport(IApi api, AuditInfo printerinfo)
        {
            var prtMediaPathParser = new PrtMediaPathParser(api);
            var largeSupport = prtMediaPathParser.IsLargeSupportFromMediaPath();
            // A null result leaves LargeSupport as it was.
            if (largeSupport != null)
            {
                printerinfo.LargeSupport.value = (largeSupport.IsLargeSupport ? "Yes" : "No");
                printerinfo.LargeSupport.origin = Origin.SetSnmpOrigin(largeSupport.Oid);
            }
        }
    }
}
