using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.Scan.Snmp;
using Quaberel.Tests.Support;
using QUABEREL.Alert;
using QUABEREL.Config;
using QUABEREL.Discovery;
using QUABEREL.Full;
using QUABEREL.Meters;
using QUABEREL.Mibwalk;
using QUABEREL.Parts;
using QUABEREL.Supply;
using QUABEREL.Trace;
using Xunit;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace Quaberel.Tests;

/// <summary>
/// Stand-in printers (stubs/printers/getoid, community "generic") on 127.0.0.41, .42 and .44,
/// and on 127.0.0.1 for the host name "localhost"; 127.0.0.43 answers nothing.
/// </summary>
public class ScanPrinters : IDisposable
{
    /// <summary>
    /// Kept in ascending order: the range discovery test compares the stored list to this array
    /// element by element.
    /// </summary>
    public static readonly string[] Printers = { "127.0.0.41", "127.0.0.42", "127.0.0.44" };
    public const string Silent = "127.0.0.43";

    private readonly SnmpSim sim = new SnmpSim(Path.Combine(SnmpSim.PrintersDir, "getoid"), Printers.Concat(new[] { "127.0.0.1" }));

    public void Dispose() => sim.Dispose();
}

/// <summary>
/// The scans (QUABERELScan.dll through the eight scan parts), on fresh .dtb files beside the
/// assemblies. The result files are encrypted with the placeholder key of the code, which DES
/// refuses: the plain result file stays beside the assemblies and shows what was collected.
/// </summary>
[Collection("bin")]
public class ScanTests : IClassFixture<ScanPrinters>, IDisposable
{
    /// <summary>
    /// Result files are matched by this id prefix, so RemoveResults and Result see only this
    /// class's files.
    /// </summary>
    private const string AgentId = "99999999-0000-0000-0000-000000000007";
    private const string Puk = "PUK-0007";
    private static readonly string[] DtbFiles =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// Started in the constructor before any settings object is built, since each of them takes
    /// this trace.
    /// </summary>
    private readonly AppTrace trace = new AppTrace();
    /// <summary>
    /// Holds both this class's trace files and the .dtb files that were in the assembly folder
    /// before the test.
    /// </summary>
    private readonly string traces = Path.Combine(Path.GetTempPath(), "quaberel-traces-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The SnmpApiFactory instance is not kept; NewApi later calls the static
    /// SnmpApiFactory.Create, so the factory is built here before any test runs. Old results are
    /// removed first because Result expects exactly one file per task.
    /// </summary>
    public ScanTests()
    {
        Directory.CreateDirectory(traces);
        foreach (var name in DtbFiles)
            if (File.Exists(Path.Combine(Bin, name)))
                File.Move(Path.Combine(Bin, name), Path.Combine(traces, name));
        trace.StartTrace(traces, "ScanTests", 0, false);
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        new SnmpApiFactory(services.BuildServiceProvider());
        RemoveResults();
        Settings("127.0.0.1:9");
    }

    public void Dispose()
    {
        trace.StopTrace();
        foreach (var name in DtbFiles)
        {
            // The test's own .dtb files go first, because File.Move does not overwrite an existing
            // target.
            File.Delete(Path.Combine(Bin, name));
            if (File.Exists(Path.Combine(traces, name)))
                File.Move(Path.Combine(traces, name), Path.Combine(Bin, name));
        }
        try { Directory.Delete(traces, true); } catch (IOException) { }
        RemoveResults();
        // A missing Archives folder raises DirectoryNotFoundException, a kind of IOException, so
        // the catch also covers tests that never created it.
        foreach (string folder in new[] { "Meters", "Trace" })
            try { Directory.Delete(Path.Combine(Bin, "Archives", folder), true); } catch (IOException) { }
    }

    private static IApi NewApi() => SnmpApiFactory.Create();

    private static void RemoveResults()
    {
        foreach (string file in Directory.GetFiles(Bin, AgentId + "-*"))
            File.Delete(file);
    }

    /// <summary>Fresh .dtb files; the agent is registered on the given server.</summary>
    private void Settings(string server)
    {
        foreach (string file in DtbFiles)
            File.Delete(Path.Combine(Bin, file));
        // Creates the settings databases anew; the agent's server fields are then read, changed
        // and written back in the order GetServer, assignments, SetServer.
        new SQLLiteDatabase().ConvertConfigToDatabase();
        var agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        agent.AgentServer = server;
        agent.AgentIsRegistered = true;
        agent.AgentId = AgentId;
        agent.AgentPukCode = Puk;
        agent.SetServer();
    }

    private void Collections(params IPCollection[] collections)
    {
        var settings = new QUABERELConfSettings(trace);
        settings.QUABERELCollection.AddRange(collections);
        settings.SetCollections();
    }

    private static IPCollection Collection(TypeIPCollection type, string start, string end = "") =>
        new IPCollection { ObjectType = (int)type, StartIp = start, EndIp = end, SnmpVersion = 2, SnmpCommunity = "generic", SnmpTimeout = 2000, SnmpRetries = 0 };

    /// <summary>Printers a Discovery stored, as if it had run.</summary>
    private void Collected(params string[] ips)
    {
        var confIPs = new QUABERELConfIPs(trace);
        // The same SNMP values as Collection, so stored printers are asked exactly like discovered
        // ones.
        confIPs.QuaberelIPs = ips.Select(ip => new QUABERELScanIP { ip = ip, version = 2, community = "generic", timeout = 2000, retries = 0 }).ToList();
        confIPs.SetIps();
    }

    private string[] StoredIps()
    {
        var confIPs = new QUABERELConfIPs(trace);
        confIPs.GetIps();
        return confIPs.QuaberelIPs.Select(ip => ip.ip).ToArray();
    }

    /// <summary>
    /// Throws rather than returning false, so a part that never ends fails the test with
    /// TimeoutException after three minutes.
    /// </summary>
    private static void WaitUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed > TimeSpan.FromMinutes(3))
                throw new TimeoutException("The scan did not end");
            Thread.Sleep(100);
        }
    }

    /// <summary>Starts the part, checks bIsStarted while it runs and after.</summary>
    private static void Run(Action start, Func<bool> isStarted)
    {
        start();
        // The flag must already be true when start returns; a part that sets it only later on
        // another thread fails here.
        Assert.True(isStarted());
        WaitUntil(() => !isStarted());
    }

    /// <summary>The plain result file of the task: its lines between StartData and EndData, and its header.</summary>
    private static (string[] header, string[] data) Result(Task task)
    {
        // The file name ends with the numeric value of the task, so the result of one part cannot
        // be taken for another's.
        string file = Assert.Single(Directory.GetFiles(Bin, $"{AgentId}-*-{(int)task}.agent.uncrypted"));
        Assert.Empty(Directory.GetFiles(Bin, $"{AgentId}-*.agent.quaberel"));
        string[] lines = File.ReadAllLines(file);
        int start = Array.IndexOf(lines, "StartData");
        Assert.Equal("EndData", lines.Last());
        return (lines.Take(start).ToArray(), lines.Skip(start + 1).Take(lines.Length - start - 2).ToArray());
    }

    /// <summary>
    /// Each data line is a JSON object; only its Ip property is kept, in file order.
    /// </summary>
    private static string[] Ips(string[] data) => data.Select(line => (string)Newtonsoft.Json.Linq.JObject.Parse(line)["Ip"]).ToArray();

    [Fact]
    public void DiscoveryOfARangeStoresExactlyThePrinters()
    {
        Collections(Collection(TypeIPCollection.Range, "127.0.0.41", "127.0.0.44"));
        var discovery = new BririTor(NewApi());

        Run(discovery.Start, () => discovery.bIsStarted);

        // The stored list holds the answering addresses of the range, in order, without the silent
        // one.
        Assert.Equal(ScanPrinters.Printers, StoredIps());
        // The last date at index 1 must differ from the fixed default string once the run ends.
        Assert.NotEqual("1900-01-01 00:00:00", new QUABERELConfLastDate(trace).GetLastDate(1));
    }

    [Fact]
    public void DiscoveryOfSingleIpsAndHostNamesStoresExactlyThePrinters()
    {
        Collections(Collection(TypeIPCollection.IP, "127.0.0.42"), Collection(TypeIPCollection.IP, ScanPrinters.Silent),
            Collection(TypeIPCollection.Host, "localhost"));
        var discovery = new BririTor(NewApi());

        Run(discovery.Start, () => discovery.bIsStarted);

        // Only answering entries are stored, in the order of the collections: the silent IP is
        // left out and localhost is stored as 127.0.0.1.
        Assert.Equal(new[] { "127.0.0.42", "127.0.0.1" }, StoredIps());
    }

    [Fact]
    public void DiscoveryFindingNoPrinterKeepsTheCollectedPrinters()
    {
        Collected("127.0.0.41");
        Collections(Collection(TypeIPCollection.IP, ScanPrinters.Silent));
        var discovery = new BririTor(NewApi());

        Run(discovery.Start, () => discovery.bIsStarted);

        // A run that finds no printer leaves the earlier stored list as it was.
        Assert.Equal(new[] { "127.0.0.41" }, StoredIps());
    }

    /// <summary>
    /// Each case names the part to run, the Type value its header must carry and the last-date
    /// index it must update.
    /// </summary>
    [Theory]
    [InlineData(Task.Meters, "Meters", 2)]
    [InlineData(Task.Supply, "Supply", 3)]
    [InlineData(Task.Parts, "Parts", 4)]
    [InlineData(Task.Alert, "Alert", 5)]
    public void ScanOfTheCollectedPrintersWritesTheirResult(Task task, string type, int lastDate)
    {
        // The silent address is among the stored printers; the data must leave it out while
        // keeping the other two in order.
        Collected("127.0.0.41", ScanPrinters.Silent, "127.0.0.44");
        IApi api = NewApi();
        switch (task)
        {
            case Task.Meters: var meters = new MelvoDex(api); Run(meters.Start, () => meters.bIsStarted); break;
            case Task.Supply: var supply = new SelmeFen(api); Run(supply.Start, () => supply.bIsStarted); break;
            case Task.Parts: var parts = new BrinoVex(api); Run(parts.Start, () => parts.bIsStarted); break;
            case Task.Alert: var alert = new ObsaTia(api); Run(alert.Start, () => alert.bIsStarted); break;
        }

        var (header, data) = Result(task);
        Assert.Contains("AgentID [" + AgentId + "]", header);
        Assert.Contains("Type [" + type + "]", header);
        Assert.Equal(new[] { "127.0.0.41", "127.0.0.44" }, Ips(data));
        Assert.NotEqual("1900-01-01 00:00:00", new QUABERELConfLastDate(trace).GetLastDate(lastDate));
    }

    [Fact]
    public void FileLeftInArchivesIsSentByTheNextRun()
    {
        using var server = new ServerStub(StateWithAgent());
        Settings(server.Address);
        string archive = Path.Combine(Bin, "Archives", "Meters");
        Directory.CreateDirectory(archive);
        // A file named like an earlier result of this agent, waiting in Archives/Meters.
        string left = Path.Combine(archive, AgentId + "-2026-01-01-00-00-00-3.agent.quaberel");
        File.WriteAllText(left, "earlier result");
        var meters = new MelvoDex(NewApi());

        Run(meters.Start, () => meters.bIsStarted);

        // The run sends the waiting file to the stub and removes it from the archive; the stub
        // keeps its content unchanged.
        Assert.False(File.Exists(left));
        Assert.Equal("earlier result", File.ReadAllText(server.UploadedFile(Path.GetFileName(left))));
    }

    /// <summary>
    /// Each listed operation gets type 2 and status 1; Status reads NewStatut back after a part
    /// reports to the stub.
    /// </summary>
    private static XDocument StateWithAgent(params string[] operations)
    {
        XDocument state = ServerStub.DefaultState();
        state.Root.Element("Agents").Add(new XElement("Agent", new XAttribute("PukCode", Puk), new XAttribute("CustomerName", "Scan Customer"),
            new XAttribute("AgentId", AgentId), new XAttribute("Registered", "true"),
            new XElement("Operations", operations.Select(id => new XElement("Operation",
                new XElement("IdOperation", id), new XElement("TypeOperation", 2), new XElement("NewStatut", 1))))));
        return state;
    }

    private static string Status(ServerStub server, string operation) =>
        server.State.Root.Element("Agents").Elements("Agent").Single(a => (string)a.Attribute("AgentId") == AgentId)
            .Element("Operations").Elements().Single(o => o.Element("IdOperation").Value == operation).Element("NewStatut").Value;

    [Fact]
    public void FullScanOfAllDevicesReportsItsOperation()
    {
        using var server = new ServerStub(StateWithAgent("op-full"));
        Settings(server.Address);
        Collected("127.0.0.41", "127.0.0.42");
        // The requester and operation id set here must appear in the result header.
        var full = new DradeVio(NewApi()) { sParameter1 = "", sOperationId = "op-full", sRequester = "Server", sAgentId = AgentId, sPukCode = Puk };

        Run(full.Start, () => full.bIsStarted);

        var (header, data) = Result(Task.Full);
        Assert.Contains("OperationId [op-full]", header);
        Assert.Contains("Requester [Server]", header);
        Assert.Equal(new[] { "127.0.0.41", "127.0.0.42" }, Ips(data));
        // The part reports the operation to the stub, which stores 3 as its status.
        Assert.Equal("3", Status(server, "op-full"));
    }

    [Fact]
    public void FullScanOfOneDeviceReportsItsOperation()
    {
        using var server = new ServerStub(StateWithAgent("op-device"));
        Settings(server.Address);
        Collected("127.0.0.41", "127.0.0.42");
        var full = new DradeVio(NewApi());

        // StartDevice is not followed through bIsStarted; the test waits on the operation's status
        // on the stub instead, and operationParameter1 limits the scan to one of the two stored
        // printers.
        full.StartDevice(new System.Collections.Generic.List<DeviceOperation> { new DeviceOperation {
            operationId = "op-device", operationParameter1 = "127.0.0.42", operationRequest = "Server", agentId = AgentId, pukCode = Puk } });
        WaitUntil(() => Status(server, "op-device") == "3");

        var (header, data) = Result(Task.Full);
        Assert.Contains("OperationId [op-device]", header);
        Assert.Equal(new[] { "127.0.0.42" }, Ips(data));
    }

    [Fact]
    public void MibwalkWritesTheWalkOfOnePrinter()
    {
        Collected("127.0.0.41");
        // sParameter1 selects the printer to walk.
        var mibwalk = new BriveLix(NewApi()) { sParameter1 = "127.0.0.41", sOperationId = "", sRequester = "Client" };

        Run(mibwalk.Start, () => mibwalk.bIsStarted);

        var (header, data) = Result(Task.Mibwalk);
        Assert.Contains("Type [Mibwalk]", header);
        // The first data line carries a numbered OID, a type code, the hex value and its readable
        // text; the walk ends with a line End.
        Assert.Equal("1: 1.3.6.1.2.1.1.1.0|4|47656E65726963 (OctetString): Generic", data[0]);
        Assert.Equal("End", data.Last());
        Assert.True(data.Length > 20);
    }

    [Fact]
    public void LogFilesReachTheServer()
    {
        using var server = new ServerStub(StateWithAgent());
        // The agent is re-registered on a stub with no operations before the part runs, so the zip
        // lands in the stub's uploads folder.
        Settings(server.Address);
        var logFile = new DorviNia(NewApi()) { sParameter1 = "", sOperationId = "", sRequester = "Client" };

        Run(logFile.Start, () => logFile.bIsStarted);

        string zip = Assert.Single(Directory.GetFiles(Path.Combine(server.DataDir, "uploads"), AgentId + "-*-12.zip"));
        // A zip holds the names of its entries as they are.
        Assert.Contains("DorviNia-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(zip)));
    }

    [Fact]
    public void LogFilesTheServerDidNotTakeWaitInArchives()
    {
        var logFile = new DorviNia(NewApi()) { sParameter1 = "", sOperationId = "", sRequester = "Client" };

        Run(logFile.Start, () => logFile.bIsStarted);

        Assert.Single(Directory.GetFiles(Path.Combine(Bin, "Archives", "Trace"), AgentId + "-*-12.zip"));
        Assert.Empty(Directory.GetFiles(Bin, AgentId + "-*"));
    }
}
