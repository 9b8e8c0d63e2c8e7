/*
 * Reads simulated printers over SNMP v2 on one loopback address, choosing each printer by its
 * community, through the IApi resolved from the library's service registration. GetOidPrinters
 * starts the simulator once for the test class and stops it on disposal. NewApi sets the address
 * and SNMP parameters, and Read adds the task and runs GetOid. The tests check which fields each
 * task fills, how the brand is chosen, how supply percentages are derived, what a device without a
 * printer MIB returns, and how EpureStructurePrinter clears partial data.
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
/// The stand-in printers of stubs/printers/getoid on 127.0.0.31, one community per printer.
/// </summary>
public class GetOidPrinters : IDisposable
{
    public const string Address = "127.0.0.31";

    private readonly SnmpSim sim = new SnmpSim(Path.Combine(SnmpSim.PrintersDir, "getoid"), new[] { Address });

    public void Dispose() => sim.Dispose();
}

public class GetOidTests : IClassFixture<GetOidPrinters>
{
    /// <summary>
    /// A new service provider for each call, so no IApi state carries from one read to the next;
    /// with retries 0 an unanswered request fails after a single timeout.
    /// </summary>
    private static IApi NewApi(string community)
    {
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        IApi api = services.BuildServiceProvider().GetRequiredService<IApi>();
        api.printerip = GetOidPrinters.Address;
        api.ApplyParameters(new SnmpParameters { snmpVersion = CSnmp.SnmpVersion.Ver2, community = community, timeout = 1000, retries = 0 });
        return api;
    }

    private static AuditInfo Read(string community, Task task)
    {
        IApi api = NewApi(community);
        api.task = task;
        return api.GetOid();
    }

    /// <summary>
    /// Levels in the order black, cyan, magenta, yellow, where -1 means no level was read.
    /// </summary>
    private static int[] Levels(AuditInfo info) => new[] { info.Black.value, info.Cyan.value, info.Magenta.value, info.Yellow.value };

    /// <summary>
    /// In each row, -1 marks a colour the device doesn't report, and a null alert code means an
    /// empty technical_alerts list is expected.
    /// </summary>
    [Theory]
    [InlineData("generic", "Generic", "28BW-4", "GSN0000031", "00:11:22:33:44:B1", 12345, 8000, new[] { 25, -1, -1, -1 }, "coverOpen")]
    [InlineData("anyone", "Acme ColorJet 7", "Acme ColorJet 7", "ASN0000032", "00:11:22:33:44:B2", 4321, 0, new[] { 75, 50, 25, 10 }, "markerTonerAlmostEmpty")]
    [InlineData("samsung-color", "Samsung", "CLX-6260 Series", "SSN0000033", "00:11:22:33:44:B3", 1100, 800, new[] { 40, 50, 25, 10 }, null)]
    [InlineData("samsung-mono", "Samsung", "SL-M4070 Series", "SSN0000034", "00:11:22:33:44:B4", 5000, 5000, new[] { 61, -1, -1, -1 }, null)]
    public void GetOidReadsThePrinterForEachTask(string community, string manufacturer, string model, string serial, string mac,
        int engineCount, int totalMono, int[] levels, string alertCode)
    {
        // Discovery fills in the manufacturer but leaves the model empty.
        AuditInfo discovery = Read(community, Task.Discovery);
        Assert.Equal(manufacturer, discovery.PrinterManufacturer.value);
        Assert.Equal("", discovery.PrinterModel.value);

        foreach (Task task in new[] { Task.Meters, Task.Supply, Task.Parts, Task.Alert, Task.Full })
        {
            AuditInfo info = Read(community, task);
            Assert.Equal(GetOidPrinters.Address, info.Ip);
            Assert.Equal(manufacturer, info.PrinterManufacturer.value);
            Assert.Equal(model, info.PrinterModel.value);
            Assert.Equal(serial, info.PrinterSerialNumber.value);
            Assert.Equal(mac, info.MacAddress.value);

            // Full fills every section; any other task fills only its own, so supply levels stay
            // -1 and supplies and alerts stay null or empty.
            bool meters = task == Task.Meters || task == Task.Full;
            bool supply = task == Task.Supply || task == Task.Full;
            bool alert = task == Task.Alert || task == Task.Full;
            if (meters)
            {
                Assert.Equal(engineCount, info.EngineCount.value);
                Assert.Equal(totalMono, info.TotalMono.value);
            }
            Assert.Equal(supply ? levels : new[] { -1, -1, -1, -1 }, Levels(info));
            if (supply)
                Assert.Contains("\"black\":{", info.XmlSupplies);
            else
                Assert.True(string.IsNullOrEmpty(info.XmlSupplies));
            if (alert)
                Assert.Contains(alertCode == null ? "\"technical_alerts\":[]" : "\"tracked_alerts_code\":\"" + alertCode + "\"", info.JsonAlerts);
            else
                Assert.True(string.IsNullOrEmpty(info.JsonAlerts));
        }
    }

    /// <summary>
    /// The device answers SNMP but has no printer MIB: only its MIB description comes back, and the
    /// printer fields keep their defaults.
    /// </summary>
    [Fact]
    public void ADeviceWithoutPrinterMibGivesTheEmptyResult()
    {
        AuditInfo info = Read("noprinter", Task.Full);

        Assert.Equal("Acme Network Switch 24", info.ManufacturerFromMib);
        Assert.Equal("", info.PrinterManufacturer.value);
        Assert.Equal("", info.PrinterModel.value);
        Assert.Equal("", info.PrinterSerialNumber.value);
        Assert.Equal(info.defaultValue, info.EngineCount.value);
        Assert.True(string.IsNullOrEmpty(info.XmlSupplies));
    }

    [Theory]
    [InlineData("generic", "Generic")]            // only the exact description "Generic"
    [InlineData("samsung-by-oid", "Samsung")]     // no brand in the description: the enterprise OID decides
    [InlineData("anyone", "Acme ColorJet 7")]     // no class knows it: Anyone, named after the description
    public void DispatchPicksTheBrandByDescriptionThenEnterpriseOid(string community, string identification)
    {
        Assert.Equal(identification, Read(community, Task.Discovery).IdentificationFunction);
    }

    [Fact]
    public void ColourDevicesReadFourLevelsMonoDevicesOnlyBlack()
    {
        AuditInfo colour = Read("samsung-color", Task.Supply);
        AuditInfo mono = Read("samsung-mono", Task.Supply);

        Assert.Equal("Yes", colour.ColorSupport.value);
        Assert.All(Levels(colour), level => Assert.InRange(level, 0, 100));
        Assert.Contains("\"yellow\":{", colour.XmlSupplies);

        Assert.Equal("No", mono.ColorSupport.value);
        // Black is skipped because it is the one level a mono device reports.
        Assert.Equal(new[] { -1, -1, -1 }, Levels(mono).Skip(1));
        Assert.DoesNotContain("\"cyan\"", mono.XmlSupplies);
    }

    [Fact]
    public void SupplyPercentageIsTheLevelOverTheCapacityTruncated()
    {
        // samsung-mono: prtMarkerSuppliesMaxCapacity 2000, prtMarkerSuppliesLevel 1234.
        AuditInfo info = Read("samsung-mono", Task.Supply);

        // 100 * 1234 / 2000 = 61.7, truncated to 61.
        Assert.Equal(61, info.Black.value);
        Assert.Contains("\"capacity\":\"2000\",\"pages_remaining\":\"1234\"", info.XmlSupplies);
    }

    [Fact]
    public void ANegativeLevelCodeIsNotReportedAsAnEmptyToner()
    {
        // generic-some: prtMarkerSuppliesMaxCapacity 20000, prtMarkerSuppliesLevel -3 ("some
        // remaining"): no level is known (-1); the truncated 100 * -3 / 20000 would say 0 %, empty.
        AuditInfo info = Read("generic-some", Task.Supply);

        Assert.Equal(-1, info.Black.value);
    }

    [Fact]
    public void EpureStructurePrinterDropsPartialLevelsAndUnreadMeters()
    {
        IApi api = NewApi("generic");
        // A fresh AuditInfo with a few fields set by hand, so that nothing but
        // EpureStructurePrinter changes it.
        var info = new AuditInfo();
        info.ColorSupport.value = "Yes";
        info.Black.value = 80;
        info.Cyan.value = 60;
        info.Yellow.value = 40;
        info.TotalMono.value = 500;
        info.MacAddress.value = "00:11:22";
        info.PrinterSerialNumber.value = "xxxxxxxxxx";
        info.PrinterName.value = "PRN\u0007-1";

        api.EpureStructurePrinter(info);

        // Magenta was never read, so none of the four colour levels is kept.
        Assert.Equal(new[] { -1, -1, -1, -1 }, Levels(info));
        // EngineCount was never read, so the meters are cleared.
        Assert.Equal(0, info.TotalMono.value);
        Assert.Equal(0, info.EngineCount.value);
        // The partial address "00:11:22" is cleared, as is the serial made only of x characters.
        Assert.Equal("", info.MacAddress.value);
        Assert.Equal("", info.PrinterSerialNumber.value);
        // The control character is removed and the rest of the name is kept.
        Assert.Equal("PRN-1", info.PrinterName.value);
    }
}
