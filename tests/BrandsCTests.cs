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
}
