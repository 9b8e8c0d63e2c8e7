/*
 * Sets device capabilities that are fixed per model rather than read from the device, by matching
 * the audited model's prefix against hard-coded lists. Network support is always set to Yes.
 * Typology, format and color go through api.DefinePrinter with one argument filled and the others
 * null, while duplex is written directly.
 */
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.Katun;

internal class StaticDeviceParametersSetter
{
    public void SetNetworkSupport(AuditInfo printerInfo)
    {
        printerInfo.NetworkSupport.value = "Yes";
        printerInfo.NetworkSupport.origin = Origin.SetStaticOrigin();
    }

    public void SetTypology(IApi api, AuditInfo printerInfo)
    {
        // Models not in the list leave the typology as it was.
        if (ModelMatcher.ModelStartsWith(printerInfo, mfpModels)) api.DefinePrinter(printerInfo, "Mfp", null, null);
    }

    public void SetFormat(IApi api, AuditInfo printerInfo)
    {
        // The A4 list is empty, so the "No" call never runs; the A3 check runs second and would
        // win for a model listed in both.
        if (ModelMatcher.ModelStartsWith(printerInfo, a4Models)) api.DefinePrinter(printerInfo, null, "No", null);
        if (ModelMatcher.ModelStartsWith(printerInfo, a3Models)) api.DefinePrinter(printerInfo, null, "Yes", null);
    }

    public void SetColorSupport(IApi api, AuditInfo printerInfo)
    {
        if (ModelMatcher.ModelStartsWith(printerInfo, monoModels)) api.DefinePrinter(printerInfo, null, null, "No");
        // No entry appears in both lists, and all entries have the same length, so a model string
        // can match at most one of them.
        if (ModelMatcher.ModelStartsWith(printerInfo, colorModels))
            api.DefinePrinter(printerInfo, null, null, "Yes");
    }

    public void SetDuplexSupport(IApi api, AuditInfo printerInfo)
    {
        // Only listed models get Yes; all others keep whatever DuplexSupport already held rather
        // than being set to No.
        if (ModelMatcher.ModelStartsWith(printerInfo, duplexModels))
        {
            printerInfo.DuplexSupport.value = "Yes";
            printerInfo.DuplexSupport.origin = Origin.SetStaticOrigin();
        }
    }

    private readonly string[] mfpModels =
    {
        "Arivia C2125",
        "Arivia C2130",
        "Arivia C3135",
        "Arivia C3145",
        "Arivia C4155",
        "Arivia C4165",
        "Arivia M2125",
        "Arivia M2130",
        "Arivia M3135",
        "Arivia M3145",
        "Arivia M4155"
    };

    private readonly string[] a4Models = { };

    private readonly string[] a3Models =
    {
        "Arivia C2125",
        "Arivia C2130",
        "Arivia C3135",
        "Arivia C3145",
        "Arivia C4155",
        "Arivia C4165",
        "Arivia M2125",
        "Arivia M2130",
        "Arivia M3135",
        "Arivia M3145",
        "Arivia M4155"
    };

    private readonly string[] monoModels =
    {
        "Arivia M2125",
        "Arivia M2130",
        "Arivia M3135",
        "Arivia M3145",
        "Arivia M4155"
    };
    
    private readonly string[] colorModels =
    {
        "Arivia C2125",
        "Arivia C2130",
        "Arivia C3135",
        "Arivia C3145",
        "Arivia C4155",
        "Arivia C4165"
    };
    
    private readonly string[] duplexModels =
    {
        "Arivia C4165"
    };
}
