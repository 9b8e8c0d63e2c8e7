/*
 * Sets device capabilities that are fixed per model rather than read from the device, by matching
 * the audited model against hard-coded name lists. Each method tests one or two lists with
 * ModelMatcher.ModelStartsWith. On a match, it records the value through IApi.DefinePrinter, or
 * directly with a static origin. Models that are in no list leave the matching field untouched.
 */
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm
{
    internal class StaticDeviceParametersSetter
    {
        /// <summary>
        /// Every model here also appears in exactly one format list and exactly one color list.
        /// </summary>
        private readonly string[] _mfpModels = { "Apeos C2360", "Apeos C2560", "Apeos C4570", "Apeos C5240", "Apeos 7580", "ApeosPro C810" };
        private readonly string[] _a4Models = { "Apeos C5240" };
        private readonly string[] _a3Models = { "Apeos C2360", "Apeos C2560", "Apeos C4570", "Apeos 7580", "ApeosPro C810" };
        private readonly string[] _monoModels = { "Apeos 7580" };
        private readonly string[] _colorModels = { "Apeos C2360", "Apeos C2560", "Apeos C4570", "Apeos C5240", "ApeosPro C810" };
        private readonly string[] _duplexModels = { "Apeos C2360", "Apeos C2560", "Apeos 7580", "ApeosPro C810" };

        public void SetNetworkSupport(AuditInfo printerinfo)
        {
            printerinfo.NetworkSupport.value = "Yes";
            printerinfo.NetworkSupport.origin = Origin.SetStaticOrigin();
        }

        public void SetTypology(IApi api, AuditInfo printerinfo)
        {
            //Set Typology
            if (ModelMatcher.ModelStartsWith(printerinfo, _mfpModels))
                api.DefinePrinter(printerinfo, DeviceType: "Mfp");
        }

        public void SetFormat(IApi api, AuditInfo printerinfo)
        {
            //Set Format
            if (ModelMatcher.ModelStartsWith(printerinfo, _a4Models))
                api.DefinePrinter(printerinfo, A4OrA3: "No");

            // The A4 and A3 lists share no entry. If both ever matched, this later call would be
            // the last one to run.
            if (ModelMatcher.ModelStartsWith(printerinfo, _a3Models))
                api.DefinePrinter(printerinfo, A4OrA3: "Yes");
        }

        public void SetColorSupport(IApi api, AuditInfo printerinfo)
        {
            //Set Color Support
            if (ModelMatcher.ModelStartsWith(printerinfo, _monoModels))
                api.DefinePrinter(printerinfo, MonoOrColor: "No");

            // The mono and color lists are likewise disjoint.
            if (ModelMatcher.ModelStartsWith(printerinfo, _colorModels))
                api.DefinePrinter(printerinfo, MonoOrColor: "Yes");
        }

        public void SetDuplexSupport(IApi api, AuditInfo printerinfo)
        {
            //Set Duplex Support
            if (ModelMatcher.ModelStartsWith(printerinfo, _duplexModels))
            {
                printerinfo.DuplexSupport.value = "Yes";
                printerinfo.DuplexSupport.origin = Origin.SetStaticOrigin();
            }
        }
    }
}
