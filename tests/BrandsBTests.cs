using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.Tests.Support;
using Xunit;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.Tests;

/// <summary>
/// The stand-in printers of stubs/printers/brandsb on 127.0.2.1, one community per brand, and
/// the HP printer's web pages (stubs/printers/brandsb/hp-web) on the same address, port 80.
/// 127.0.2.2 answers SNMP only: an HP printer there serves no web pages.
/// </summary>
public class BrandsBPrinters : IDisposable
{
    public const string Address = "127.0.2.1";
    public const string NoWebAddress = "127.0.2.2";

    private readonly SnmpSim sim;
    private readonly ServerStub web;

    public BrandsBPrinters()
    {
        string data = Path.Combine(SnmpSim.PrintersDir, "brandsb");
        sim = new SnmpSim(data, new[] { Address, NoWebAddress });
        try
        {
            web = new ServerStub(null, Address, 80);
            CopyTree(Path.Combine(data, "hp-web"), web.FilesDir);
        }
        catch
        {
            web?.Dispose();
            sim.Dispose();
            throw;
        }
    }

    private static void CopyTree(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, file.Substring(from.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    public void Dispose()
    {
        web.Dispose();
        sim.Dispose();
    }
}

/// <summary>
/// GetOid against one stand-in printer per brand (OKI, OCE, IBM, Epson, Panasonic, Monarch,
/// Elite, Fiery, Sato, HP): the dispatch reaches the brand class, which reads model, serial and
/// MAC and computes the counters and supply levels from the data file.
/// </summary>
public class BrandsBTests : IClassFixture<BrandsBPrinters>
{
    private static AuditInfo ReadFull(string community, string address = BrandsBPrinters.Address)
    {
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        IApi api = services.BuildServiceProvider().GetRequiredService<IApi>();
        api.printerip = address;
        api.ApplyParameters(new SnmpParameters { snmpVersion = CSnmp.SnmpVersion.Ver2, community = community, timeout = 1000, retries = 0 });
        api.task = Task.Full;
        return api.GetOid();
    }

    private static void AssertIdentity(AuditInfo info, string identification, string manufacturer, string model, string serial, string mac)
    {
        Assert.Equal(identification, info.IdentificationFunction);
        Assert.Equal(manufacturer, info.PrinterManufacturer.value);
        Assert.Equal(model, info.PrinterModel.value);
        Assert.Equal(serial, info.PrinterSerialNumber.value);
        Assert.Equal(mac, info.MacAddress.value);
    }

    private static int[] Levels(AuditInfo info) => new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value };

    [Fact]
    public void OkiSumsPrintAndCopyMetersAndScalesTonerByCapacity()
    {
        AuditInfo info = ReadFull("oki");

        AssertIdentity(info, "OKI", "OKI", "MC573", "AK12345678", "00:25:36:01:02:03");
        Assert.Equal(5000, info.EngineCount.value);
        Assert.Equal(3500, info.TotalPrint.value);    // print mono 2000 + print colour 1500
        Assert.Equal(1500, info.TotalCopy.value);     // copy mono 1000 + copy colour 500
        Assert.Equal(3000, info.NormalMono.value);    // print mono + copy mono
        Assert.Equal(5000, info.TotalNormal.value);
        // Colorant table: black 2100/7000, cyan 4500/6000, magenta 1199/6000, yellow 60/6000.
        Assert.Equal(new[] { 30, 75, 19, 1 }, Levels(info));
        Assert.Contains("\"black\":{\"capacity\":\"7000\",\"pages_remaining\":\"2100\"}", info.XmlSupplies);
    }

    [Fact]
    public void OceDerivesMonoFromEngineMinusPrintAndCopyColour()
    {
        AuditInfo info = ReadFull("oce");

        AssertIdentity(info, "Oce", "Oce", "CS665", "OCESN00002", "00:20:6B:0A:0B:0C");
        Assert.Equal(12000, info.EngineCount.value);
        Assert.Equal(4000, info.TotalColor.value);    // print colour 2500 + copy colour 1500
        Assert.Equal(8000, info.TotalMono.value);     // engine - colour
        Assert.Equal(8500, info.TotalPrint.value);
        Assert.Equal(500, info.TotalScan.value);      // two scan counters
        // No colorant table: descriptions place black at index 4 (1500/2000).
        Assert.Equal(new[] { 75, 55, 33, 9 }, Levels(info));
        Assert.Contains("\"description\":\"Toner (Black)\"", info.XmlSupplies);
    }

    [Fact]
    public void IbmDerivesMonoFromTheEngineCountAndSumsCopiesAndScans()
    {
        AuditInfo info = ReadFull("ibm");

        AssertIdentity(info, "IBM", "IBM", "Infoprint Color 1567", "IBM0567SN3", "00:04:5A:0D:0E:0F");
        Assert.Equal(10000, info.EngineCount.value);
        Assert.Equal(3000, info.TotalColor.value);
        Assert.Equal(7000, info.TotalMono.value);     // engine - colour, no mono counter
        Assert.Equal(2000, info.TotalCopy.value);     // copy mono 1200 + copy colour 800
        Assert.Equal(300, info.TotalScan.value);
        Assert.Equal(new[] { 75, 33, 99, 5 }, Levels(info));
    }

    [Fact]
    public void EpsonWorkForceSplitsPrintAndCopyTotalsAndPicksInkByDescription()
    {
        AuditInfo info = ReadFull("epson");

        AssertIdentity(info, "Epson", "Epson", "WF-C5790 Series", "X3B7004567", "00:26:AB:10:11:12");
        Assert.True(info.WorkForceModel);
        Assert.Equal(6700, info.TotalPrint.value);        // two print counters 6000 + 700
        Assert.Equal(2700, info.TotalPrintColor.value);   // 2500 + 200
        Assert.Equal(4000, info.TotalPrintMono.value);    // print - print colour
        Assert.Equal(1200, info.TotalCopyMono.value);     // copy 2000 - copy colour 800
        Assert.Equal(240, info.TotalScan.value);          // 150 + 90
        Assert.Equal(5500, info.NormalMono.value);
        // Vendor ink table, slots matched to colours by their descriptions.
        Assert.Equal(new[] { 62, 45, 38, 12 }, Levels(info));
        Assert.Contains("\"description\":\"Black Ink Pack\"", info.XmlSupplies);
    }

    [Fact]
    public void PanasonicFindsMetersByLabelAndSumsTheColourCounters()
    {
        AuditInfo info = ReadFull("panasonic");

        AssertIdentity(info, "Panasonic", "Panasonic", "DP-C323", "PANSN00005", "00:80:F0:13:14:15");
        Assert.Equal(12000, info.TotalMono.value);
        Assert.Equal(8000, info.TotalColor.value);        // 4C 7000 + 1C 600 + 2C 400
        Assert.Equal(5500, info.TotalPrintColor.value);   // 4C 5000 + 1C 500
        Assert.Equal(14500, info.TotalPrint.value);
        Assert.Equal(5500, info.TotalCopy.value);
        Assert.Equal(12, info.QuantityBlack.value);       // image area 1234 / 100
        Assert.Equal(new[] { 40, 75, 5, 99 }, Levels(info));
    }

    [Fact]
    public void MonarchCountsTheEngineAsMonoAndScalesTheRibbon()
    {
        AuditInfo info = ReadFull("monarch");

        // Monarch names no serial OID, so the serial stays empty.
        AssertIdentity(info, "Monarch", "Monarch", "9855", "", "00:A0:F8:16:17:18");
        Assert.Equal("No", info.ColorSupport.value);
        Assert.Equal(48000, info.TotalMono.value);
        Assert.Equal(new[] { 30, -1, -1, -1 }, Levels(info));    // 135 / 450
        Assert.Contains("\"description\":\"Black Ribbon\"", info.XmlSupplies);
    }

    [Fact]
    public void EliteReportsAsGccAndMatchesTonersByColorant()
    {
        AuditInfo info = ReadFull("elite");

        AssertIdentity(info, "GCC", "GCC", "Elite Image Color 3000", "ELISN00007", "00:00:AA:19:1A:1B");
        Assert.Equal(7777, info.TotalMono.value);
        // Colorants cyan, magenta, yellow, black at indexes 1-4.
        Assert.Equal(new[] { 50, 25, 99, 5 }, Levels(info));
        Assert.Contains("\"black\":{\"capacity\":\"16000\",\"pages_remaining\":\"8000\"}", info.XmlSupplies);
    }

    [Fact]
    public void FieryOnAKonicaEngineSumsPrintAndCopyAndSplitsLargeSizes()
    {
        AuditInfo info = ReadFull("fiery");

        AssertIdentity(info, "Fiery", "Fiery", "IC-417", "FIESN00008", "00:20:6B:1C:1D:1E");
        Assert.Equal(13000, info.TotalPrintMono.value);   // 12000 + 1000
        Assert.Equal(16500, info.TotalMono.value);        // print mono + copy mono 3000 + 500
        Assert.Equal(14000, info.TotalColor.value);       // print colour 10000 + copy colour 4000
        Assert.Equal(11000, info.PrintMonoNormal.value);  // print mono - large 2000
        Assert.Equal(3500, info.TotalLarge.value);
        Assert.Equal(27000, info.TotalNormal.value);
        Assert.Equal(new[] { 25, 99, 65, 10 }, Levels(info));
    }

    [Fact]
    public void SatoIsRecognisedByItsPrivateOidAndReadsNoCountersOrSupplies()
    {
        AuditInfo info = ReadFull("sato");

        // sysDescr names no brand: the SATO-PRINTER private OID routes it to Sato.
        AssertIdentity(info, "Sato", "Sato", "CL4NX 203dpi", "", "00:19:98:1F:20:21");
        Assert.Equal("Lbp", info.DeviceType.value);
        Assert.Equal("No", info.ColorSupport.value);
        // No counter is read, so the clean-up leaves the meters at 0.
        Assert.Equal(0, info.EngineCount.value);
        Assert.Equal(0, info.TotalMono.value);
        Assert.True(string.IsNullOrEmpty(info.XmlSupplies));
    }

    [Fact]
    public void HpReadsMetersFromItsWebPagesAndSuppliesOverSnmp()
    {
        AuditInfo info = ReadFull("hp");

        // The MAC comes from the UUID of ProductConfigDyn.xml: the data file has no ifTable.
        AssertIdentity(info, "HP", "HP", "Color LaserJet MFP M477fdw", "CNB9K01234", "3C:2A:F4:22:23:24");
        Assert.Equal("Yes", info.DuplexSupport.value);
        Assert.Equal(15000, info.EngineCount.value);
        Assert.Equal(7000, info.TotalPrintMono.value);    // mono 9000 - copy mono 1500 - fax 500
        Assert.Equal(5000, info.TotalPrintColor.value);   // colour 6000 - copy colour 1000
        Assert.Equal(5000, info.TotalDuplex.value);       // 2500 duplex sheets, 2 pages each
        Assert.Equal(10000, info.TotalSimplex.value);
        Assert.Equal(1000, info.TotalScan.value);         // ADF 700 + flatbed 300
        Assert.Equal(new[] { 44, 50, 10, 86 }, Levels(info));
        Assert.Contains("\"pages_remaining\":\"1100\"", info.XmlSupplies);
    }

    [Fact]
    public void HpWithoutWebPagesSumsTheMarkerCountersOverSnmp()
    {
        AuditInfo info = ReadFull("hp-legacy", BrandsBPrinters.NoWebAddress);

        AssertIdentity(info, "HP", "HP", "LaserJet P3015", "VNB3R04321", "3C:2A:F4:25:26:27");
        Assert.Equal("No", info.ColorSupport.value);
        Assert.Equal(21500, info.EngineCount.value);      // walk of prtMarkerLifeCount: 20000 + 1500
        Assert.Equal(21500, info.TotalNormal.value);
        Assert.Equal(new[] { 25, -1, -1, -1 }, Levels(info));    // 3125 / 12500
    }
}
