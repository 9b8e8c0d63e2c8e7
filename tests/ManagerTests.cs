using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using IPCChannelRemoting;
using Newtonsoft.Json;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.Tests.Support;
using QUABEREL.Agent;
using QUABEREL.Config;
using Remoteable;
using Xunit;

namespace Quaberel.Tests;

/// <summary>
/// The Manager (QUABERELManager.exe, 010) against the server stand-in: its remoting object (which
/// writes its trace to Traces\ beside the assemblies), and the program itself, run as a process
/// from a copy of the binaries in a folder of its own.
/// </summary>
[Collection("bin")]
public class ManagerTests : IDisposable
{
    private const string AgentId = "aaaaaaaa-2222-3333-4444-555555555555";
    private const string Puk = "PUK-0010";
    private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    private static readonly string[] Databases = { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    private readonly string dir = Path.Combine(Path.GetTempPath(), "quaberel-manager-" + Guid.NewGuid().ToString("N"));
    /// <summary>Where the .dtb files found in bin/ wait for the end of the test.</summary>
    private readonly string kept = Path.Combine(Path.GetTempPath(), "quaberel-dtb-" + Guid.NewGuid().ToString("N"));
    private Process manager;

    public ManagerTests()
    {
        Directory.CreateDirectory(kept);
        foreach (string file in Databases)
            if (File.Exists(Path.Combine(Bin, file)))
                File.Move(Path.Combine(Bin, file), Path.Combine(kept, file));
    }

    public void Dispose()
    {
        if (manager != null)
        {
            try { if (!manager.HasExited) { manager.Kill(); manager.WaitForExit(10000); } } catch (InvalidOperationException) { }
            manager.Dispose();
        }
        foreach (string file in Databases)
        {
            File.Delete(Path.Combine(Bin, file));
            if (File.Exists(Path.Combine(kept, file)))
                File.Move(Path.Combine(kept, file), Path.Combine(Bin, file));
        }
        Directory.Delete(kept, true);
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    private static XElement Operation(string id, int type, string parameter1 = "") => new XElement("Operation",
        new XElement("IdOperation", id), new XElement("TypeOperation", type), new XElement("Parameter1", parameter1),
        new XElement("Parameter2", ""), new XElement("Parameter3", ""), new XElement("Parameter4", ""),
        new XElement("Parameter5", ""), new XElement("NewStatut", 0));

    private static XDocument RegisteredAgent(params XElement[] operations)
    {
        XDocument state = ServerStub.DefaultState();
        state.Root.Element("Agents").Add(new XElement("Agent", new XAttribute("PukCode", Puk), new XAttribute("CustomerName", "Fleet Customer"),
            new XAttribute("AgentId", AgentId), new XAttribute("Registered", "true"), new XElement("Operations", operations)));
        return state;
    }

    /// <summary>Stores the settings of an agent registered on the server in the .dtb files in bin/.</summary>
    private void StoreAgent(ServerStub server, Action<AppTrace> settings = null)
    {
        var trace = new AppTrace();
        trace.StartTrace(Path.Combine(dir, "Traces"), "ManagerTests", 0, false);
        foreach (string file in Databases) File.Delete(Path.Combine(Bin, file));
        new SQLLiteDatabase().ConvertConfigToDatabase();
        var agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        agent.AgentServer = server.Address;
        agent.AgentIsRegistered = true;
        agent.AgentId = AgentId;
        agent.AgentPukCode = Puk;
        agent.SetServer();
        settings?.Invoke(trace);
        trace.StopTrace();
    }

    /// <summary>
    /// Copies the binaries and the settings of an agent registered on the server into the
    /// Manager's folder, and starts the Manager (or the given program) there.
    /// </summary>
    private void StartManager(ServerStub server, Action<AppTrace> settings = null, Action<string> prepare = null, string program = "mono", string arguments = null)
    {
        StoreAgent(server, settings);
        Directory.CreateDirectory(dir);
        foreach (string file in Directory.GetFiles(Bin).Where(f => Path.GetFileName(f) != "QuaberelServerStub.exe"
                 && (f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".config") || f.EndsWith(".dtb"))))
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        foreach (string file in Databases) File.Delete(Path.Combine(Bin, file));
        prepare?.Invoke(dir);
        Start(program, arguments ?? $"\"{Path.Combine(dir, "QUABERELManager.exe")}\"", dir);
    }

    private void Start(string program, string arguments, string folder)
    {
        var start = new ProcessStartInfo(program, arguments)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = folder,
        };
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        manager = Process.Start(start);
        manager.OutputDataReceived += (s, e) => { };
        manager.ErrorDataReceived += (s, e) => { };
        manager.BeginOutputReadLine();
        manager.BeginErrorReadLine();
    }

    private static bool WaitFor(Func<bool> condition, int seconds)
    {
        var watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds)
        {
            try { if (condition()) return true; } catch (IOException) { }
            Thread.Sleep(250);
        }
        return condition();
    }

    private string ManagerTrace(string name = "ZenvoNor", string folder = null)
    {
        string traces = Path.Combine(folder ?? dir, "Traces");
        if (!Directory.Exists(traces)) return string.Empty;
        return string.Join("\n", Directory.GetFiles(traces, name + "*").Select(f =>
        {
            using var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            return reader.ReadToEnd();
        }));
    }

    /// <summary>The processes that run this test's QUABERELManager.exe (under Mono all are named mono-sgen).</summary>
    private int[] ManagerPids() => Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(p => p.All(char.IsDigit)).Where(p =>
    {
        try { return File.ReadAllText($"/proc/{p}/cmdline").Contains(Path.Combine(dir, "QUABERELManager.exe")); }
        catch (IOException) { return false; }
    }).Select(int.Parse).ToArray();

    private static string Status(ServerStub server, string id) =>
        server.State.Root.Element("Agents").Elements("Agent").Single(a => (string)a.Attribute("AgentId") == AgentId)
            .Element("Operations").Elements().Single(o => o.Element("IdOperation").Value == id).Element("NewStatut").Value;

    [Fact]
    public void ManagerRunsCommunicationAndTheServersOperations()
    {
        using var server = new ServerStub(RegisteredAgent(Operation("op-restart", 5), Operation("op-update", 8), Operation("op-repair", 9)));
        StartManager(server);

        foreach (Task task in new[] { Task.Supply, Task.Full, Task.Mibwalk, Task.Meters, Task.CheckProxy, Task.Alert, Task.Update })
            Assert.True(WaitFor(() => Directory.Exists(Path.Combine(dir, "Archives", task.ToString())), 30), task.ToString());
        // The start-up server check writes its result.
        Assert.True(WaitFor(() => File.Exists(Path.Combine(dir, "belverix.proxy.test")), 30));

        // The Communication step fires 10 s after the start, fetches the operations, and the
        // Manager runs them: the Windows service control fails on Mono; the updater and the
        // repair start beside the Manager and each writes its own trace (/Auto traces the updater
        // as MiraVanManual): the updater asks the stand-in for its manifest, the repair for its zip.
        Assert.True(WaitFor(() => Status(server, "op-restart") == "3" && Status(server, "op-update") == "3" && Status(server, "op-repair") == "3", 60), ManagerTrace());
        Assert.Contains(server.Requests, r => r.Split('\t')[2] == "GetOperations");
        Assert.Contains("Error while restarting QUABEREL Service", ManagerTrace());
        Assert.True(WaitFor(() => ManagerTrace("MiraVanManual").Contains("===== Check Update ended ====="), 30), ManagerTrace());
        Assert.Contains($"Default update URL return 404, use the fallback URL http://{server.Address}/updatev2/Agent/Core/", ManagerTrace("MiraVanManual"));
        Assert.True(WaitFor(() => ManagerTrace("TalveRen").Contains("End repair QUABEREL Agent"), 30), ManagerTrace());
        Assert.Contains($"Update URL Path: http://{server.Address}/updatev2/Agent/Core/3/", ManagerTrace("TalveRen"));
        Assert.False(manager.HasExited);
    }

    [Fact]
    public void ManagerRunsScanOperationsAndTheScheduledMeterScan()
    {
        using var printers = new SnmpSim(Path.Combine(SnmpSim.PrintersDir, "getoid"), new[] { "127.0.0.51", "127.0.0.52" });
        using var server = new ServerStub(RegisteredAgent(Operation("op-scan", 1), Operation("op-device", 2, "127.0.0.52"),
            Operation("op-walk", 3, "127.0.0.51"), Operation("op-log", 4)));
        StartManager(server, settings: trace =>
        {
            var settings = new QUABERELConfSettings(trace);
            settings.QUABERELCollection.Add(new IPCollection { ObjectType = (int)TypeIPCollection.Range, StartIp = "127.0.0.50", EndIp = "127.0.0.52", SnmpVersion = 2, SnmpCommunity = "generic", SnmpTimeout = 2000, SnmpRetries = 0 });
            settings.SetCollections();
        }, prepare: folder =>
        {
            // The meter scan every minute, the first one 25 s from now.
            using var connection = new CalviLor.Client.SqliteConnection("Version=3,busy_timeout=1000,uri=file:" + Path.Combine(folder, "QUABERELSchedulers.dtb"));
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "update Scheduler set Activated = 1, Interval = @interval, Value = 1, StartTime = @start where TypeScheduler = 2";
            foreach (var (name, value) in new (string, object)[] { ("@interval", AppInterval.GetMinute()), ("@start", DateTime.Now.AddSeconds(25).Ticks) })
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = value;
                command.Parameters.Add(parameter);
            }
            Assert.Equal(1, command.ExecuteNonQuery());
        });

        // 1 scans all devices (after a Discovery), 2 one device, 3 walks one device, 4 sends the log files;
        // each reports its end (status 3) to the server.
        foreach (string id in new[] { "op-scan", "op-device", "op-walk", "op-log" })
            Assert.True(WaitFor(() => Status(server, id) == "3", 120), id + " " + Status(server, id) + "\n" + ManagerTrace());

        using (var connection = new CalviLor.Client.SqliteConnection("Version=3,busy_timeout=1000,uri=file:" + Path.Combine(dir, "QUABERELIp.dtb")))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "select IpAddress from CollectIp order by IpAddress";
            using var reader = command.ExecuteReader();
            var ips = new System.Collections.Generic.List<string>();
            while (reader.Read()) ips.Add(reader.GetString(0));
            Assert.Equal(new[] { "127.0.0.51", "127.0.0.52" }, ips);
        }
        Assert.Single(Directory.GetFiles(Path.Combine(server.DataDir, "uploads"), AgentId + "-*-12.zip"));
        // The placeholder key stops the encryption: the plain results of the scans stay beside the Manager.
        Assert.NotEmpty(Directory.GetFiles(dir, AgentId + "-*-17.agent.uncrypted"));
        Assert.NotEmpty(Directory.GetFiles(dir, AgentId + "-*-18.agent.uncrypted"));
        // The meter scan read from QUABERELSchedulers.dtb fires at its time.
        Assert.True(WaitFor(() => Directory.GetFiles(dir, AgentId + "-*-3.agent.uncrypted").Any(), 60), ManagerTrace());
        Assert.Contains("Start Meter Scan", ManagerTrace());
    }

    [Fact]
    public void ManagerWatchesItsFilesAndCleansOldTraces()
    {
        using var server = new ServerStub(RegisteredAgent());
        string old = null, recent = null;
        StartManager(server, prepare: folder =>
        {
            string traces = Path.Combine(folder, "Traces");
            Directory.CreateDirectory(traces);
            old = Path.Combine(traces, "Old.log");
            recent = Path.Combine(traces, "Recent.log");
            File.WriteAllText(old, "old");
            File.WriteAllText(recent, "recent");
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-40));
            File.SetLastWriteTime(recent, DateTime.Now.AddDays(-20));
        });
        // Edits made while the first read runs are not read again (its re-entrancy guard): wait for its end.
        Assert.True(WaitFor(() => ManagerTrace().Contains("Discovery scheduler: Activated"), 30), ManagerTrace());
        Thread.Sleep(1000);
        string result = Path.Combine(dir, "belverix.proxy.test");
        File.Delete(result);

        // A new operation in QUABERELSchedulers.dtb is read and run (7: server check).
        using (var connection = new CalviLor.Client.SqliteConnection("Version=3,busy_timeout=1000,uri=file:" + Path.Combine(dir, "QUABERELSchedulers.dtb")))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "insert into Operation (TypeOperation, Request, IdOperation, Parameter1, Parameter2, Parameter3, Parameter4, Parameter5) values (7, 'Client', 'op-check', '', '', '', '', '')";
            command.ExecuteNonQuery();
        }
        Assert.True(WaitFor(() => ManagerTrace().Contains("Start operation check proxy request by Client"), 30), ManagerTrace());
        Assert.True(WaitFor(() => File.Exists(result), 30));

        // serviceHealthcheck.go runs the server check, which rewrites its result file. (With the
        // placeholder encryption key it says KO or OK, see README, so serviceHealthcheck.ok, written
        // only on OK, is not looked for.)
        File.Delete(result);
        File.WriteAllText(Path.Combine(dir, "serviceHealthcheck.go"), "");
        Assert.True(WaitFor(() => ManagerTrace().Contains("Service healthcheck file has been created"), 30), ManagerTrace());
        Assert.True(WaitFor(() => File.Exists(result), 30), ManagerTrace());

        // The Log step (20 s after the start, then daily) deletes the traces older than a month.
        Assert.True(WaitFor(() => !File.Exists(old), 40), ManagerTrace());
        Assert.True(File.Exists(recent));
    }

    [Fact]
    public void BelveRixStartsTheManagerAndRestoresAMissingFile()
    {
        using var server = new ServerStub(RegisteredAgent());
        string lockFile = Path.Combine(dir, "BelveRix.lock");
        string update = Path.Combine(dir, "Update", "V" + AssemblyName.GetAssemblyName(Path.Combine(Bin, "BelveRix.exe")).Version);
        // QUABERELAgent.dll, on BelveRix's list, is only in Update\V<version>.
        StartManager(server, prepare: folder =>
        {
            Directory.CreateDirectory(update);
            File.Move(Path.Combine(folder, "QUABERELAgent.dll"), Path.Combine(update, "QUABERELAgent.dll"));
        }, program: "mono-service", arguments: $"-l:{lockFile} \"{Path.Combine(dir, "BelveRix.exe")}\"");
        try
        {
            Assert.True(WaitFor(() => ManagerTrace().Contains("Read Config File for the first time"), 30), ManagerTrace("BelveRix"));
            int length = ManagerTrace().Length;
            Assert.True(WaitFor(() => ManagerTrace().Length > length, 30));
            Assert.Single(ManagerPids());
            Assert.True(File.Exists(Path.Combine(dir, "QUABERELAgent.dll")));
        }
        finally
        {
            if (File.Exists(lockFile)) Process.GetProcessById(int.Parse(File.ReadAllText(lockFile))).Kill();
            foreach (int pid in ManagerPids()) Process.GetProcessById(pid).Kill();
        }
    }

    [Fact]
    public void AgentScanNowIsRunByAManagerFoundUnderItsName()
    {
        using var server = new ServerStub(RegisteredAgent());
        StoreAgent(server);
        // Mono names a process after its executable: run by a copy of Mono named QUABERELManager,
        // the Manager is found under the name the Agent's Scan now looks for. It runs in bin/,
        // beside the .dtb files the Agent window (in this process) queues the scan in.
        string mono = Path.Combine(dir, "QUABERELManager");
        File.Copy("/proc/self/exe", mono);
        int seen = ManagerTrace(folder: Bin).Length;
        Start(mono, $"\"{Path.Combine(Bin, "QUABERELManager.exe")}\"", Bin);
        var trace = new AppTrace();
        trace.StartTrace(Path.Combine(dir, "Traces"), "ManagerTests", 0, false);
        try
        {
            Assert.True(WaitFor(() => ManagerTrace(folder: Bin).Substring(seen).Contains("Discovery scheduler: Activated"), 30), ManagerTrace(folder: Bin));
            Thread.Sleep(1000);
            using (new DialogCloser())
            using (var form = new FormAgent((int)FormAgent.PageView.Configuration, "", "", trace, null))
            {
                form.Show();
                typeof(FormAgent).GetMethod("ClickButton_ScanNow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            }
            // Operation 1: a Discovery, then the scan of all devices, whose plain result stays beside the Manager.
            Assert.True(WaitFor(() => Directory.GetFiles(Bin, AgentId + "-*-17.agent.uncrypted").Any(), 60), ManagerTrace(folder: Bin).Substring(seen));
            Assert.Contains("Start operation full scan request by Client", ManagerTrace(folder: Bin).Substring(seen));
        }
        finally
        {
            trace.StopTrace();
            manager.Kill();
            manager.WaitForExit(10000);
            foreach (string file in Directory.GetFiles(Bin, AgentId + "-*").Concat(new[] { "belverix.proxy.test", "QUABERELEula.Content", "QUABERELLogo.Content" }.Select(f => Path.Combine(Bin, f))))
                File.Delete(file);
        }
    }

    private static ChannelAgent Register(ISharedAssemblyInterface remote, string address, string puk) =>
        JsonConvert.DeserializeObject<ChannelAgent>(remote.RegisterAgent("http", address, puk));

    [Fact]
    public void RemoteObjectRegistersAndMapsRefusals()
    {
        using var server = new ServerStub();
        ISharedAssemblyInterface remote = new MyRemoteObject();

        Assert.True(remote.CheckServerName("http", server.Address));
        ChannelAgent agent = Register(remote, server.Address, "PUK-0001");
        Assert.Equal(0, agent.agentRegister);
        Assert.Equal((string)server.State.Root.Element("Agents").Element("Agent").Attribute("AgentId"), agent.agentId);
        Assert.Equal("Test Customer", agent.agentName);

        // 2 connect error, 3 invalid PUK, 4 already registered
        Assert.Equal(4, Register(remote, server.Address, "PUK-0001").agentRegister);
        Assert.Equal(3, Register(remote, server.Address, "PUK-9999").agentRegister);
        string nowhere = "127.0.0.1:" + ServerStub.FreePort();
        Assert.False(remote.CheckServerName("http", nowhere));
        Assert.Equal(2, Register(remote, nowhere, "PUK-0001").agentRegister);
    }

    [Fact]
    public void RemoteObjectSetsAndGetsConfiguration()
    {
        using var server = new ServerStub();
        ISharedAssemblyInterface remote = new MyRemoteObject();
        ChannelAgent agent = Register(remote, server.Address, "PUK-0001");

        var sent = new ChannelConfiguration
        {
            agentID = agent.agentId,
            dateLastSave = new DateTime(2026, 5, 1, 12, 0, 0),
            communicationValue = 20,
            scanCommunity = "fleet",
            metersActivated = true,
            metersInterval = 2,
            metersValue = 3,
        };
        sent.arrayCollection.Add(new ChannelCollection { ObjectType = 1, StartIp = "127.0.0.10", EndIp = "127.0.0.20", SnmpCommunity = "fleet" });
        remote.SetConfiguration("http", server.Address, agent.agentId, "PUK-0001", JsonConvert.SerializeObject(sent));

        var got = JsonConvert.DeserializeObject<ChannelConfiguration>(remote.GetConfiguration("http", server.Address, agent.agentId, "PUK-0001"));
        Assert.Equal(sent.dateLastSave, got.dateLastSave);
        Assert.Equal(20, got.communicationValue);
        Assert.Equal("fleet", got.scanCommunity);
        Assert.True(got.metersActivated);
        Assert.Equal(3, got.metersValue);
        ChannelCollection range = Assert.Single(got.arrayCollection);
        Assert.Equal("127.0.0.20", range.EndIp);

        // A configuration for another agent id is not sent.
        sent.agentID = "someone-else";
        sent.communicationValue = 45;
        remote.SetConfiguration("http", server.Address, agent.agentId, "PUK-0001", JsonConvert.SerializeObject(sent));
        got = JsonConvert.DeserializeObject<ChannelConfiguration>(remote.GetConfiguration("http", server.Address, agent.agentId, "PUK-0001"));
        Assert.Equal(20, got.communicationValue);
    }
}
