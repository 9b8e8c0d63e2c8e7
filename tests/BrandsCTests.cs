using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.Tests.Support;
using Xunit;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.Tests;

/// <summary>
/// The stand-in printers of stubs/printers/brandsc (Canon, FujiFilm, Xerox, Develop, Riso, Zebra,
/// Pantum, Katun, G&amp;G): one snmpsimd answering every community on 127.0.3.1-9, each brand read
/// on its own address; a brand whose code reads web pages gets them from stubs/printers/brandsc/web/&lt;brand&gt;,
/// served on its address, port 80.
/// </summary>
public class BrandsCPrinters : IDisposable
{
    public static readonly Dictionary<string, string> Addresses = new Dictionary<string, string>
    {
        { "canon", "127.0.3.1" }, { "fujifilm", "127.0.3.2" }, { "xerox", "127.0.3.3" },
        { "develop", "127.0.3.4" }, { "riso", "127.0.3.5" }, { "zebra", "127.0.3.6" },
        { "pantum", "127.0.3.7" }, { "katun", "127.0.3.8" }, { "gg", "127.0.3.9" },
    };

    private readonly SnmpSim sim;
    private readonly List<ServerStub> webServers = new List<ServerStub>();

    public BrandsCPrinters()
    {
        string dir = Path.Combine(SnmpSim.PrintersDir, "brandsc");
        sim = new SnmpSim(dir, Addresses.Values.Distinct());
        try
        {
            string web = Path.Combine(dir, "web");
            foreach (string brandDir in Directory.GetDirectories(web))
            {
                var server = new ServerStub(null, Addresses[Path.GetFileName(brandDir)], 80);
                webServers.Add(server);
                Copy(brandDir, server.FilesDir);
            }
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        foreach (string sub in Directory.GetDirectories(from))
            Copy(sub, Path.Combine(to, Path.GetFileName(sub)));
    }

    public void Dispose()
    {
        foreach (ServerStub server in webServers)
            server.Dispose();
        sim?.Dispose();
    }
}

public class BrandsCTests : IClassFixture<BrandsCPrinters>
{
    private static AuditInfo Read(string brand, Task task = Task.Full)
    {
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        IApi api = services.BuildServiceProvider().GetRequiredService<IApi>();
        api.printerip = BrandsCPrinters.Addresses[brand];
        api.ApplyParameters(new SnmpParameters { snmpVersion = CSnmp.SnmpVersion.Ver2, community = brand, timeout = 1000, retries = 0 });
        api.task = task;
        return api.GetOid();
    }

    [Fact]
    public void GgSumsTheOmPageCountersIntoItsEngineCountAndScalesTheTonerLevel()
    {
        AuditInfo info = Read("gg");

        Assert.Equal("GG", info.IdentificationFunction);
        Assert.Equal("G&G", info.PrinterManufacturer.value);
        Assert.Equal("GM3310ADN", info.PrinterModel.value);
        Assert.Equal("GGSN00009", info.PrinterSerialNumber.value);
        // GM3310: the engine counter (3000) excludes the copies of the OM page (200).
        Assert.Equal(3200, info.EngineCount.value);
        Assert.Equal(3200, info.TotalMono.value);
        Assert.Equal(3000, info.TotalPrint.value);
        // Several OM keys feed one counter: A4 120 + Legal 30, flatbed 10 + ADF 5.
        Assert.Equal(150, info.NormalCopy.value);
        Assert.Equal(15, info.TotalScan.value);
        // Level 1290 of 3000 rounds to 43 %.
        Assert.Equal(43, info.Black.value);
        Assert.Contains("\"black\":{\"description\":\"Toner Carride\"", info.XmlSupplies);
    }
    [Fact]
    public void PantumCm1100TakesColourLevelsFromTheOmPageAndDerivesMonoFromTheEngineCount()
    {
        AuditInfo info = Read("pantum");

        Assert.Equal("Pantum", info.IdentificationFunction);
        Assert.Equal("CM1100ADW", info.PrinterModel.value);
        Assert.Equal("PNSN00007", info.PrinterSerialNumber.value);
        Assert.Equal("00:11:22:33:C3:07", info.MacAddress.value);
        Assert.Equal("1.3.6.1.4.1.40093.1.1.2.6", info.MacAddress.origin.info);
        Assert.Equal("Yes", info.ColorSupport.value);
        // No mono counter on a colour device: engine 5000 - colour 1200.
        Assert.Equal(5000, info.EngineCount.value);
        Assert.Equal(1200, info.TotalColor.value);
        Assert.Equal(3800, info.TotalMono.value);
        // Black 1250 of 3000 truncates to 41 %; the colour levels are the OM page's toner keys
        // (blue = cyan, red = magenta).
        Assert.Equal(new[] { 41, 70, 55, 30 }, new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value });
        Assert.Contains("\"part_number\":\"CTL-1100K\"", info.XmlSupplies);
        Assert.Contains("\"yellow\":{\"description\":\"\",\"part_number\":\"\",\"serial\":\"\",\"first\":\"\",\"last\":\"\",\"capacity\":\"1500\"", info.XmlSupplies);
    }

    [Fact]
    public void KatunReadsTheBillingTableByTypeAndAddsPrintAndCopyTotals()
    {
        AuditInfo info = Read("katun");

        Assert.Equal("Katun", info.IdentificationFunction);
        Assert.Equal("Arivia C3135", info.PrinterModel.value);
        Assert.Equal("KTSN00008", info.PrinterSerialNumber.value);
        // The host name is the sysName instance (1.3.6.1.2.1.1.5.0).
        Assert.Equal("PRN-KATUN", info.PrinterName.value);
        // Billing rows typed 1 (colour), 2 (mono) and 8 (engine).
        Assert.Equal(1800, info.TotalColor.value);
        Assert.Equal(4200, info.TotalMono.value);
        Assert.Equal(6000, info.EngineCount.value);
        Assert.Equal(3900 + 1500, info.TotalPrint.value);
        Assert.Equal(300 + 300, info.TotalCopy.value);
        // Levels of 120: 37 -> 30 %, 90 -> 75 %, -3 (some left) -> 100 %, 6 -> 5 %.
        Assert.Equal(new[] { 30, 75, 100, 5 }, new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value });
        Assert.Contains("\"magenta\":{\"description\":\"Magenta Toner\"", info.XmlSupplies);
    }

    [Fact]
    public void FujiFilmMonoA3DerivesEngineCountAndLargePrintFromItsCounters()
    {
        AuditInfo info = Read("fujifilm");

        Assert.Equal("FujiFilm", info.IdentificationFunction);
        Assert.Equal("Apeos 7580", info.PrinterModel.value);
        Assert.Equal("FFSN00002", info.PrinterSerialNumber.value);
        Assert.Equal("No", info.ColorSupport.value);
        Assert.Equal("Yes", info.LargeSupport.value);
        // No engine row in the billing table: colour 0 + mono 52000.
        Assert.Equal(52000, info.EngineCount.value);
        Assert.Equal(52000, info.TotalMono.value);
        // Large mono 9000 less large copies 2500.
        Assert.Equal(6500, info.PrintMonoLarge.value);
        Assert.Equal(2500, info.LargeCopy.value);
        Assert.Equal(7000, info.TotalDuplex.value);
        // An unlabelled toner on a mono device is black: 100 of 120 truncates to 83 %.
        Assert.Equal(83, info.Black.value);
        Assert.Equal(new[] { -1, -1, -1 }, new[] { info.Cyan.value, info.Magenta.value, info.Yellow.value });
        Assert.Contains("\"black\":{\"description\":\"Toner Cartridge\"", info.XmlSupplies);
    }
    [Fact]
    public void ZebraCardPrinterReadsItsEngineCountAndConvertsTheLabelTables()
    {
        AuditInfo info = Read("zebra");

        Assert.Equal("Zebra", info.IdentificationFunction);
        Assert.Equal("ZXP Series 7", info.PrinterModel.value);
        Assert.Equal("ZBSN00006", info.PrinterSerialNumber.value);
        Assert.Equal("Lbp", info.DeviceType.value);
        // Only the ZXP Series 7 card printers read an engine counter.
        Assert.Equal(15320, info.EngineCount.value);
        // Codes become words: media type 1, print method 1, host status 3, roll loaded 1, cart type 3.
        Assert.Contains("\"settings_media_type\":\"label\",\"settings_print_method\":\"thermal-transfer\",\"printer_status\":\"idle\"", info.JsonLabelPrinter);
        Assert.Contains("\"supplies_media_roll\": [{\"supplies_media_roll_index\": 1,\"supplies_media_roll_loaded\":\"yes\"", info.JsonLabelPrinter);
        Assert.Contains("\"supplies_media_roll_labels_remain\": 170}]", info.JsonLabelPrinter);
        Assert.Contains("\"supplies_ribbon_cart_type\":\"wax-resin\"", info.JsonLabelPrinter);
        Assert.Contains("\"supplies_media_cart\": null", info.JsonLabelPrinter);
    }

    [Fact]
    public void RisoSumsMonoAndColourIntoTheEngineCountAndDoublesLargeCountersOfTypeB()
    {
        AuditInfo info = Read("riso");

        Assert.Equal("Riso", info.IdentificationFunction);
        Assert.Equal("ComColor FW5230", info.PrinterModel.value);
        Assert.Equal("RSSN00005", info.PrinterSerialNumber.value);
        Assert.Equal("B", info.RisoType.value);
        // The MIB engine counter is kept as the service count; EngineCount becomes mono + colour.
        Assert.Equal(12000, info.RisoServiceCount.value);
        Assert.Equal(7000 + 3000, info.EngineCount.value);
        // Type B doubles the large counters: 500 -> 1000, 250 -> 500.
        Assert.Equal(1000, info.LargeMono.value);
        Assert.Equal(500, info.LargeColor.value);
        Assert.Equal(1500, info.TotalLarge.value);
        Assert.Equal(6000 + 2500, info.TotalNormal.value);
        Assert.Equal(5000 + 2000, info.TotalPrint.value);
        Assert.Equal(2000 + 1000, info.TotalCopy.value);
        Assert.Equal(4000 + 25, info.TotalScan.value);
        // Rows found by colorant name, levels of 1000 truncated: 750, 500, 999, 100.
        Assert.Equal(new[] { 75, 50, 99, 10 }, new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value });
        Assert.Contains("\"yellow\":{\"description\":\"Yellow Ink\"", info.XmlSupplies);
    }
    [Fact]
    public void XeroxFindsItsCountersByLabelAndDerivesColourFromTheEngineCount()
    {
        AuditInfo info = Read("xerox");

        Assert.Equal("Xerox", info.IdentificationFunction);
        Assert.Equal("AltaLink C8145", info.PrinterModel.value);
        Assert.Equal("XRSN00003", info.PrinterSerialNumber.value);
        // Rows picked by their label in the usage table; no colour row: 20000 - 14000.
        Assert.Equal(20000, info.EngineCount.value);
        Assert.Equal(14000, info.TotalMono.value);
        Assert.Equal(6000, info.TotalColor.value);
        // The limited-visible-colour meter is added to the colour prints: 4500 + 500.
        Assert.Equal(5000, info.TotalPrintColor.value);
        Assert.Equal(11000 + 5000, info.TotalPrint.value);
        Assert.Equal(3000 + 1000, info.TotalCopy.value);
        Assert.Equal(200 + 50, info.TotalScan.value);
        // Levels over capacities 26000/15000: 13000 -> 50 %, -3 (some left) -> 100 %, 4500 -> 30 %, 1500 -> 10 %.
        Assert.Equal(new[] { 50, 100, 30, 10 }, new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value });
        // Part number after "Reorder Number", black install date from the private table.
        Assert.Contains("\"part_number\":\"006R01697\",\"serial\":\"\",\"first\":\"2026-01-15,10:30:00.0\"", info.XmlSupplies);
    }
    [Fact]
    public void DevelopSplitsNormalAndLargeCountersOfARenamedGenericModel()
    {
        AuditInfo info = Read("develop");

        // "Generic 28BW-4" is routed to Develop, read as its "ineo 283", then reported as the
        // Generic device it names.
        Assert.Equal("Develop", info.IdentificationFunction);
        Assert.Equal("Generic", info.PrinterManufacturer.value);
        Assert.Equal("28BW-4", info.PrinterModel.value);
        Assert.Equal("DVSN00004", info.PrinterSerialNumber.value);
        Assert.Equal(30000, info.EngineCount.value);
        // Mono total from print 18000 + copy 10000 + fax 2000.
        Assert.Equal(30000, info.TotalMono.value);
        // Normal = total - large for print (18000 - 3000) and copy (10000 - 1000), plus fax less
        // large fax (2000 - 500); large = 3000 + 1000 + 500.
        Assert.Equal(15000, info.PrintMonoNormal.value);
        Assert.Equal(9000, info.CopyMonoNormal.value);
        Assert.Equal(25500, info.NormalMono.value);
        Assert.Equal(4500, info.LargeMono.value);
        Assert.Equal(30000 - 6000, info.TotalSimplex.value);
        // 9600 of 24000.
        Assert.Equal(40, info.Black.value);
        Assert.Contains("\"black\":{\"description\":\"Toner (Black)\"", info.XmlSupplies);
    }
    [Fact]
    public void CanonTs9500BuildsItsTotalsFromTheCountTableAndReadsInkLevelsFromItsIndexPage()
    {
        AuditInfo info = Read("canon");

        Assert.Equal("Canon", info.IdentificationFunction);
        Assert.Equal("TS9500 series", info.PrinterModel.value);
        Assert.Equal("CNSN00001", info.PrinterSerialNumber.value);
        // Count table: colour = 122 + 123 (400 + 1800), mono = 108; the engine count (101: 5300)
        // is replaced by mono + colour.
        Assert.Equal(2200, info.TotalColor.value);
        Assert.Equal(3000, info.TotalMono.value);
        Assert.Equal(5200, info.EngineCount.value);
        // Copies 201 less colour copies 232; print mono = mono - copy mono; print = mono + colour prints (149).
        Assert.Equal(1200 - 500, info.TotalCopyMono.value);
        Assert.Equal(3000 - 700, info.TotalPrintMono.value);
        Assert.Equal(2300 + 1700, info.TotalPrint.value);
        // "InkArea Ink<colour> Lv<nnn>" blocks of /index.html.
        Assert.Equal(new[] { 50, 80, 20, 100 }, new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value });
        Assert.Equal("index.html", info.Black.origin.url);
    }
}
