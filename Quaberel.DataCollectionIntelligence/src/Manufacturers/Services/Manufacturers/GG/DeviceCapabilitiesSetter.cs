/*
 * Sets the GG device traits that follow from the model, checking whether the model is in a pair of
 * DevicesConstants lists. Typology, format, colour and print technology go through
 * api.DefinePrinter, with one positional argument filled and the rest null. Network and duplex
 * support are written straight into AuditInfo with a static origin. The methods do not depend on
 * each other and can run in any order.
 */
using System;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG
{
    /// <summary>
    /// Fills the device traits of GG devices that are not read from the device but follow from the
    /// model family through the lists of DevicesConstants.
    /// </summary>
    internal class DeviceCapabilitiesSetter
    {
        private readonly IApi api;
        private readonly AuditInfo printerInfo;

        public DeviceCapabilitiesSetter(IApi api, AuditInfo printerInfo)
        {
            this.api = api;
            this.printerInfo = printerInfo;
        }

        public void SetNetworkSupport()
        {
            // Every GG device is recorded as networked, with a static origin because the value is
            // not read from the device.
            printerInfo.NetworkSupport.value = "Yes";
            printerInfo.NetworkSupport.origin = Origin.SetStaticOrigin();
        }

        /// <summary>
        /// GG devices are laser devices.
        /// </summary>
        public void SetPrintTechnologie()
        {
            // Only the fifth argument is given. The other setters show that the second argument is
            // typology, the third is A3 format and the fourth is colour.
            api.DefinePrinter(printerInfo, null, null, null, "Yes");
        }

        public void SetTypology(DeviceModels deviceModel)
        {
            // A model in neither list gets no typology. A model in both lists ends as Prn, because
            // that call runs last.
            if (Array.IndexOf(DevicesConstants.MfpModels, deviceModel) >= 0) api.DefinePrinter(printerInfo, "Mfp", null, null, null);
            if (Array.IndexOf(DevicesConstants.PrnModels, deviceModel) >= 0) api.DefinePrinter(printerInfo, "Prn", null, null, null);
        }

        public void SetFormat(DeviceModels deviceModel)
        {
            // The format argument says whether the device is A3, so A4 models pass No.
            if (Array.IndexOf(DevicesConstants.A4Models, deviceModel) >= 0) api.DefinePrinter(printerInfo, null, "No", null, null);
            if (Array.IndexOf(DevicesConstants.A3Models, deviceModel) >= 0) api.DefinePrinter(printerInfo, null, "Yes", null, null);
        }

        public void SetColorSupport(DeviceModels deviceModel)
        {
            if (Array.IndexOf(DevicesConstants.MonoModels, deviceModel) >= 0) api.DefinePrinter(printerInfo, null, null, "No", null);
            if (Array.IndexOf(DevicesConstants.ColorModels, deviceModel) >= 0) api.DefinePrinter(printerInfo, null, null, "Yes", null);
        }

        public void SetDuplexSupport(DeviceModels deviceModel)
        {
            // A model in neither list leaves DuplexSupport as it was. A model in both lists ends
            // as No.
            if (Array.IndexOf(DevicesConstants.DuplexModels, deviceModel) >= 0)
            {
                printerInfo.DuplexSupport.value = "Yes";
                printerInfo.DuplexSupport.origin = Origin.SetStaticOrigin();
            }
            if (Array.IndexOf(DevicesConstants.SimplexModels, deviceModel) >= 0)
            {
                printerInfo.DuplexSupport.value = "No";
                printerInfo.DuplexSupport.origin = Origin.SetStaticOrigin();
            }
        }
    }
}
