using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.Tests.Support;
using Xunit;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.Tests;

/// <summary>
/// The brand stand-in printers of stubs/printers/brands on 127.0.0.32, one community per brand.
/// </summary>
public class BrandPrinters : IDisposable
{
    public const string Address = "127.0.0.32";

    private readonly SnmpSim sim = new SnmpSim(Path.Combine(SnmpSim.PrintersDir, "brands"), new[] { Address });

    public void Dispose() => sim.Dispose();
}

public class BrandTests : IClassFixture<BrandPrinters>
{
    private static AuditInfo ReadFull(string community)
    {
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        IApi api = services.BuildServiceProvider().GetRequiredService<IApi>();
        api.printerip = BrandPrinters.Address;
        api.ApplyParameters(new SnmpParameters { snmpVersion = CSnmp.SnmpVersion.Ver2, community = community, timeout = 1000, retries = 0 });
        api.task = Task.Full;
        return api.GetOid();
    }

    private static int[] Levels(AuditInfo info) => new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value };

    [Fact]
    public void XeroxAddsTheColourPrintArrayAndDerivesTheTotals()
    {
        AuditInfo info = ReadFull("xerox");

        Assert.Equal("Xerox", info.PrinterManufacturer.value);
        Assert.Equal("VersaLink C405", info.PrinterModel.value);
        Assert.Equal(20000, info.EngineCount.value);
        Assert.Equal(4000 + 300, info.TotalPrintColor.value);
        Assert.Equal(12000 + 4300, info.TotalPrint.value);
        Assert.Equal(3000 + 1000, info.TotalCopy.value);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }

    [Fact]
    public void DellDerivesMonoFromEngineAndColour()
    {
        AuditInfo info = ReadFull("dell");

        Assert.Equal("Dell", info.PrinterManufacturer.value);
        Assert.Equal("DELLSN01", info.PrinterSerialNumber.value);
        Assert.Equal(15000, info.EngineCount.value);
        Assert.Equal(6000, info.TotalColor.value);
        Assert.Equal(15000 - 6000, info.TotalMono.value);
        Assert.Equal("Calc/EngineCount-TotalColor", info.TotalMono.origin.ToString());
        // 1999 of 8000 is 24.99 %, truncated.
        Assert.Equal(new[] { 75, 75, 24, 10 }, Levels(info));
    }

    [Fact]
    public void KonicaSumsPrintCopyAndDuotoneIntoColourAndDerivesMono()
    {
        AuditInfo info = ReadFull("konica");

        Assert.Equal("Konica Minolta", info.PrinterManufacturer.value);
        Assert.Equal("bizhub C300i", info.PrinterModel.value);
        Assert.Equal(11000, info.EngineCount.value);
        Assert.Equal(2500 + 3000, info.TotalPrintColor.value);
        Assert.Equal(5500 + 500, info.TotalColor.value);
        Assert.Equal(11000 - 6000, info.TotalMono.value);
        Assert.Equal(4000 + 5500, info.TotalPrint.value);
        Assert.Contains("\"capacity\":\"12000\",\"pages_remaining\":\"9000\"", info.XmlSupplies);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }
    [Fact]
    public void OlivettiAddsFaxToMonoAndSumsColour()
    {
        AuditInfo info = ReadFull("olivetti");

        Assert.Equal("Olivetti", info.PrinterManufacturer.value);
        Assert.Equal("d-Color MF3302", info.PrinterModel.value);
        Assert.Equal(3200 + 800 + 30, info.TotalMono.value);
        Assert.Equal(1600 + 400, info.TotalColor.value);
        Assert.Equal(3200 + 1600, info.TotalPrint.value);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }

    [Fact]
    public void DevelopSumsBothFaxLinesIntoMono()
    {
        AuditInfo info = ReadFull("develop");

        Assert.Equal("Develop", info.PrinterManufacturer.value);
        Assert.Equal(30 + 5, info.TotalFax.value);
        Assert.Equal(3200 + 800 + 35, info.TotalMono.value);
        Assert.Equal(1600 + 400, info.TotalColor.value);
        Assert.Equal(1000, info.TotalScan.value);
    }

    [Fact]
    public void IbmSumsTheCopyCounters()
    {
        AuditInfo info = ReadFull("ibm");

        Assert.Equal("IBM", info.PrinterManufacturer.value);
        Assert.Equal(7000, info.TotalMono.value);
        Assert.Equal(500 + 250, info.TotalCopy.value);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }

    [Fact]
    public void EpsonDerivesMonoFromTheMarkerCountAndColourPrints()
    {
        AuditInfo info = ReadFull("epson");

        Assert.Equal("Epson", info.PrinterManufacturer.value);
        Assert.Equal("ET-4750 Series", info.PrinterModel.value);
        Assert.Equal(10000, info.EngineCount.value);
        Assert.Equal(2500, info.TotalColor.value);
        Assert.Equal(10000 - 2500, info.TotalMono.value);
        Assert.Equal(6000 + 2500, info.TotalPrint.value);
    }

    [Fact]
    public void OkiReadsItsOwnEngineAndColourCounters()
    {
        AuditInfo info = ReadFull("oki");

        Assert.Equal("OKI", info.PrinterManufacturer.value);
        Assert.Equal(5000, info.EngineCount.value);
        Assert.Equal(3500, info.TotalMono.value);
        Assert.Equal(1500, info.TotalColor.value);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }

    [Fact]
    public void ToshibaSumsTheJobTableByColourAndKind()
    {
        AuditInfo info = ReadFull("toshiba");

        Assert.Equal("Toshiba", info.PrinterManufacturer.value);
        Assert.Equal("e-STUDIO2505AC", info.PrinterModel.value);
        Assert.Equal(100 + 200, info.TotalColor.value);
        Assert.Equal(300, info.TotalMono.value);
        Assert.Equal(1000 + 2000, info.TotalOtherColor.value);
        Assert.Equal(6000, info.TotalOther.value);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }
    [Fact]
    public void RicohFindsItsCountersByLabelAndMapsTheLevelCodes()
    {
        AuditInfo info = ReadFull("ricoh");

        Assert.Equal("Ricoh", info.PrinterManufacturer.value);
        Assert.Equal("MP C3004", info.PrinterModel.value);
        Assert.Equal(20000, info.EngineCount.value);
        Assert.Equal(7000 + 6000, info.TotalMono.value);
        Assert.Equal(3000 + 4000, info.TotalColor.value);
        Assert.Equal(7000 + 3000, info.TotalPrint.value);
        // -100 (almost empty) reads as 5 and -3 (some left) as 100.
        Assert.Equal(new[] { 60, 5, 100, 30 }, Levels(info));
    }

    [Fact]
    public void BrotherMapsTheMeterTableByKindAndDerivesMono()
    {
        AuditInfo info = ReadFull("brother");

        Assert.Equal("Brother", info.PrinterManufacturer.value);
        Assert.Equal("HL-L8360CDW series", info.PrinterModel.value);
        Assert.Equal(4000, info.TotalPrintMono.value);
        Assert.Equal(2000, info.TotalPrintColor.value);
        Assert.Equal(700, info.TotalCopyMono.value);
        Assert.Equal(2000 + 200, info.TotalColor.value);
        Assert.Equal(10000 - 2200, info.TotalMono.value);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }

    [Fact]
    public void JalrovikPicksThePrintCountersOfItsSecondTable()
    {
        AuditInfo info = ReadFull("jalrovik");

        Assert.Equal("Jalrovik", info.PrinterManufacturer.value);
        Assert.Equal(8000, info.TotalMono.value);
        Assert.Equal(2000, info.TotalColor.value);
        Assert.Equal(3000, info.TotalPrintMono.value);
        Assert.Equal(500, info.TotalPrintColor.value);
        Assert.Equal(new[] { 75, 75, 25, 10 }, Levels(info));
    }
}
