/*
 * Runs the agent's full data collection against simulated SNMP printers, one community string per
 * brand, and checks the identity, page counters and supply levels that each brand's reading logic
 * produces. BrandsAPrinters starts one SnmpSim answering on three loopback addresses, plus a web
 * server on port 80 for each of the two brands that also read HTML pages. xUnit builds that
 * fixture once and shares it with every test in BrandsATests through IClassFixture. Each test
 * calls Read, which points a fresh IApi at an address with SNMP v2c parameters and a full task.
 * The test then compares the resulting AuditInfo fields with sums spelled out from the simulated
 * data.
 */
using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.Tests.Support;
using Xunit;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.Tests;

/// <summary>
/// The stand-in printers of stubs/printers/brandsa (one community per brand) on 127.0.1.1; the
/// Ricoh and Brother printers, which also read web pages, answer on their own addresses too, where
/// the server stand-in serves their pages (stubs/printers/brandsa/web/<brand>) on port 80.
/// </summary>
public class BrandsAPrinters : IDisposable
{
    /// <summary>
    /// The community string, not the address, picks which brand's data answers here; tests that
    /// pass no address use this one.
    /// </summary>
    public const string Address = "127.0.1.1";
    /// <summary>
    /// This address and the next are also given to the simulator in the constructor, so SNMP and
    /// HTTP for these brands reach the same host.
    /// </summary>
    public const string RicohAddress = "127.0.1.4";
    public const string BrotherAddress = "127.0.1.9";

    private readonly SnmpSim sim;
    /// <summary>
    /// Every web server started so far, filled as each starts, so Dispose can stop those already
    /// running even when a later one fails.
    /// </summary>
    private readonly List<ServerStub> web = new List<ServerStub>();

    public BrandsAPrinters()
    {
        string data = Path.Combine(SnmpSim.PrintersDir, "brandsa");
        // The simulator starts before the web servers, so a failure in the try below finds it
        // running and Dispose stops it.
        sim = new SnmpSim(data, new[] { Address, RicohAddress, BrotherAddress });
        try
        {
            ServeWebPages(Path.Combine(data, "web", "ricoh"), RicohAddress);
            ServeWebPages(Path.Combine(data, "web", "brother"), BrotherAddress);
        }
        catch
        {
            // A constructor that throws leaves no object for xUnit to dispose, so cleanup happens
            // here before the exception is rethrown.
            Dispose();
            throw;
        }
    }

    private void ServeWebPages(string pages, string address)
    {
        var server = new ServerStub(null, address, 80);
        // The server joins the list before any copying, so a failing copy still leaves it for
        // Dispose to stop.
        web.Add(server);
        foreach (string file in Directory.GetFiles(pages, "*", SearchOption.AllDirectories))
        {
            // Substring drops the pages folder and its separator to keep the relative path, e.g.
            // pages/css/a.css becomes css/a.css under FilesDir; folders are created first because
            // File.Copy does not create them.
            string target = Path.Combine(server.FilesDir, file.Substring(pages.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    public void Dispose()
    {
        // Web servers stop before the simulator, the reverse of the order they were started in.
        foreach (ServerStub server in web)
            server.Dispose();
        sim.Dispose();
    }
}

public class BrandsATests : IClassFixture<BrandsAPrinters>
{
    private static AuditInfo Read(string community, string address = BrandsAPrinters.Address)
    {
        // A new container is built on every call, so no IApi state carries over from one brand's
        // test to the next.
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        IApi api = services.BuildServiceProvider().GetRequiredService<IApi>();
        api.printerip = address;
        // A 1000 ms timeout with no retries keeps an OID the simulation does not answer from
        // stalling a test for long.
        api.ApplyParameters(new SnmpParameters { snmpVersion = CSnmp.SnmpVersion.Ver2, community = community, timeout = 1000, retries = 0 });
        // Task resolves to the library's Functions.Task through the alias at the top, not to
        // System.Threading.Tasks.Task.
        api.task = Task.Full;
        return api.GetOid();
    }

    /// <summary>
    /// Levels come out in black, cyan, magenta, yellow order, the order every expected array below
    /// uses.
    /// </summary>
    private static int[] Levels(AuditInfo info) => new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value };

    private static void AssertIdentity(AuditInfo info, string manufacturer, string model, string serial)
    {
        Assert.Equal(manufacturer, info.PrinterManufacturer.value);
        Assert.Equal(model, info.PrinterModel.value);
        Assert.Equal(serial, info.PrinterSerialNumber.value);
    }

    [Fact]
    public void OlivettiAddsTheExtraColumnsAndSumsMonoFromPrintCopyAndFax()
    {
        AuditInfo info = Read("olivetti");

        // The serial is cut at its first '-'.
        AssertIdentity(info, "Olivetti", "d-Color MF3000", "OSN0000101");
        Assert.Equal(5210, info.EngineCount.value);
        Assert.Equal(1000 + 100, info.TotalPrintMono.value);
        Assert.Equal(300 + 30, info.TotalCopyMono.value);
        Assert.Equal(2000 + 400, info.TotalPrintColor.value);
        // Mono total adds print mono 1100, copy mono 330 and fax 60, giving 1490.
        Assert.Equal(1100 + 330 + 60, info.TotalMono.value);
        // Levels are truncated, not rounded: 11999/12000 gives 99 and 1300/12000 gives 10.
        Assert.Equal(2400 + 220, info.TotalColor.value);
        // Levels from the colorant rows: 6000/24000, 9000/12000, 1300/12000, 11999/12000.
        Assert.Equal(new[] { 25, 75, 10, 99 }, Levels(info));
        // The supplies JSON keeps capacity and remaining pages as strings; this is the row that
        // gives magenta its 10.
        Assert.Contains("\"capacity\":\"12000\",\"pages_remaining\":\"1300\"", info.XmlSupplies);
    }

    [Fact]
    public void ToshibaSumsTheColourColumnsOfItsCounterTable()
    {
        AuditInfo info = Read("toshiba");

        AssertIdentity(info, "Toshiba", "e-STUDIO3515AC", "TSN0000102");
        Assert.Equal(2030, info.TotalMono.value);
        // Colour columns 1, 5, 6, 7 and 2 of each function row are added up.
        Assert.Equal(2010 + 2050 + 2060 + 2070 + 2020, info.TotalColor.value);
        Assert.Equal(3010 + 3050 + 3060 + 3070 + 3020, info.TotalPrintColor.value);
        Assert.Equal(4010 + 4050 + 4060 + 4070 + 4020, info.TotalCopyColor.value);
        // Total print is 3030 plus 15210, so 18240; truncation also makes 100/33600 a level of 0.
        Assert.Equal(3030 + 15210, info.TotalPrint.value);
        // Capacities above 100 make the level current/max: 19200/38400, 3360/33600, 33000/33600, 100/33600.
        Assert.Equal(new[] { 50, 10, 98, 0 }, Levels(info));
    }

    [Fact]
    public void JalrovikTaskalfaSumsTwoPrintColumnsAndTheScanCounters()
    {
        AuditInfo info = Read("jalrovik");

        AssertIdentity(info, "Jalrovik", "TASKalfa 3552ci", "JSN0000103");
        Assert.Equal(6100, info.EngineCount.value);
        Assert.Equal(1000 + 2500, info.TotalPrintMono.value);
        Assert.Equal(500, info.TotalPrintColor.value);
        // Total print is the 3500 mono from the two print columns plus the 500 colour.
        Assert.Equal(3500 + 500, info.TotalPrint.value);
        Assert.Equal(1700 + 100, info.TotalCopy.value);
        // Three scan counters of 40, 50 and 60 give 150.
        Assert.Equal(40 + 50 + 60, info.TotalScan.value);
        Assert.Equal(new[] { 25, 50, 5, 91 }, Levels(info));
        // The black toner and the black drum share colorant 1: the toner's row is the one read.
        Assert.Contains("\"black\":{\"description\":\"Black Toner\"", info.XmlSupplies);
    }

    [Fact]
    public void RicohFindsItsCountersByLabelAndMapsTheLevelCodesOrReadsTheStatusPage()
    {
        AuditInfo info = Read("ricoh", BrandsAPrinters.RicohAddress);

        AssertIdentity(info, "Ricoh", "MP C3004", "RSN0000104");
        Assert.Equal(9000, info.EngineCount.value);
        // "Total Prints: Black & White" stands twice; the first row that is not 0 is taken.
        Assert.Equal(3500, info.TotalMono.value);
        Assert.Equal(2000, info.TotalPrintMono.value);
        Assert.Equal(1400, info.TotalCopyMono.value);
        Assert.Equal(100, info.TotalFax.value);
        // Cyan -100 means nearly empty (5), magenta -3 means full (100), yellow, described in
        // supply row 2, is read from that row's level (70); black -2 is unknown, so it comes from
        // the status page, whose black bar is 72 wide: 72 / 1.6.
        Assert.Equal(new[] { 45, 5, 100, 70 }, Levels(info));
        // ColorSupport holds the text Yes or No, not a bool.
        Assert.Equal("Yes", info.ColorSupport.value);
    }

    [Fact]
    public void DellDerivesMonoAsEngineCountLessColour()
    {
        AuditInfo info = Read("dell");

        AssertIdentity(info, "Dell", "Color MFP E525w", "DSN0000105");
        Assert.Equal(8000, info.EngineCount.value);
        Assert.Equal(3000, info.TotalColor.value);
        // Mono is not read but derived: the 8000 engine count less the 3000 colour leaves 5000.
        Assert.Equal(8000 - 3000, info.TotalMono.value);
        Assert.Equal(new[] { 25, 50, 10, 92 }, Levels(info));
    }

    [Fact]
    public void LexmarkWalksItsPageCountTableByCode()
    {
        AuditInfo info = Read("lexmark");

        AssertIdentity(info, "Lexmark", "CX725", "LSN0000106");
        Assert.Equal(12000, info.EngineCount.value);
        // Codes 3 and 64 both add to mono, 17 and 65 to print mono, 49 and 50 to fax.
        Assert.Equal(5000 + 1000, info.TotalMono.value);
        Assert.Equal(3000 + 500, info.TotalPrintMono.value);
        Assert.Equal(100 + 50, info.TotalFax.value);
        Assert.Equal(6000, info.TotalColor.value);
        // Code 2 of type 5 (9000 sides): simplex 9000-(12000-9000), duplex (12000-9000)*2.
        Assert.Equal(6000, info.TotalSimplex.value);
        Assert.Equal(6000, info.TotalDuplex.value);
        Assert.Equal(new[] { 25, 50, 10, 92 }, Levels(info));
    }

    [Fact]
    public void SharpFindsItsCountersByLabelAndAddsTwoColourCopies()
    {
        AuditInfo info = Read("sharp");

        AssertIdentity(info, "Sharp", "MX-C304W", "SSN0000107");
        Assert.Equal(5300, info.TotalMono.value);
        Assert.Equal(3850, info.TotalColor.value);
        Assert.Equal(4100 + 3000, info.TotalPrint.value);
        // Colour copies add two counter rows, 800 and 50, giving 850.
        Assert.Equal(800 + 50, info.TotalCopyColor.value);
        Assert.Equal(70 + 30, info.TotalScan.value);
        // Unlike most brands here, cyan and magenta share a level of 25.
        Assert.Equal(new[] { 25, 25, 99, 1 }, Levels(info));
    }

    [Fact]
    public void KonicaBuildsColourFromItsPartsAndMonoFromTheRest()
    {
        AuditInfo info = Read("konica");

        AssertIdentity(info, "Konica Minolta", "bizhub C300i", "KSN0000108");
        Assert.Equal(10000, info.EngineCount.value);
        Assert.Equal(2000 + 100 + 50, info.TotalPrintColor.value);
        Assert.Equal(1500 + 30 + 20, info.TotalCopyColor.value);
        // Colour total is print colour 2150 plus copy colour 1550 plus 10 from a third part, 3710,
        // which the next assertion subtracts from the 10000 engine count to leave 6290 mono.
        Assert.Equal(2150 + 1550 + 10, info.TotalColor.value);
        Assert.Equal(10000 - 3710, info.TotalMono.value);
        Assert.Equal(40, info.TotalFax.value);
        Assert.Equal(new[] { 25, 25, 99, 1 }, Levels(info));
    }

    [Fact]
    public void BrotherDecodesItsCounterBlobAndReadsTheTonerGaugeFromItsWebPage()
    {
        AuditInfo info = Read("brother", BrandsAPrinters.BrotherAddress);

        AssertIdentity(info, "Brother", "HL-5370DW series", "BSN0000109");
        // A printer reporting no colour support is expected to leave the three colour levels at
        // -1.
        Assert.Equal("No", info.ColorSupport.value);
        // Records 00 (engine) and 01 (mono) of the hex page-count blob: 0x2EE0 and 0x251C.
        Assert.Equal(12000, info.EngineCount.value);
        Assert.Equal(9500, info.TotalMono.value);
        // SNMP gives no black level, so /printer/configu.html is read: 7 filled squares of 10.
        Assert.Equal(new[] { 70, -1, -1, -1 }, Levels(info));
    }

    [Fact]
    public void SamsungCountsLargeSheetsTwiceInItsTotals()
    {
        AuditInfo info = Read("samsung");

        AssertIdentity(info, "Samsung", "CLX-9301 Series", "SSN0000110");
        Assert.Equal(950, info.TotalMono.value);
        Assert.Equal(450, info.TotalColor.value);
        // Rows: 300 normal mono prints, 50 large colour prints, 200 colour duplex copies.
        Assert.Equal(300 + 50 * 2, info.TotalPrint.value);
        // The 50 large colour prints count twice in print colour, giving 100, while TotalLarge
        // keeps the plain sheet count of 50.
        Assert.Equal(50 * 2, info.TotalPrintColor.value);
        Assert.Equal(50, info.TotalLarge.value);
        // Duplex holds the 200 colour duplex copies row as it stands.
        Assert.Equal(200, info.TotalDuplex.value);
        Assert.Equal(new[] { 25, 100, 50, 20 }, Levels(info));
    }
}
