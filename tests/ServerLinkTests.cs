/*
 * Exercises the agent's link to the central server, ElmeFen for calls to the ElmeFen.asmx web
 * service and BriveDex for file uploads, against an in-process ServerStub whose XML State the
 * tests seed and then inspect. The agent keeps its settings in .dtb files in the test assembly's
 * base directory, so the constructor moves any existing ones into a per-test temp folder and
 * Dispose moves them back. The "bin" collection keeps this class from running in parallel with
 * other classes in that collection. Each test first calls Settings to write fresh .dtb files that
 * point at the server. It then drives registration, configuration sync, pending operations, EULA
 * and logo download, upload, telemetry headers or failure paths, checking the local settings and
 * the server state afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.Tests.Support;
using QUABEREL;
using QUABEREL.Config;
using QUABEREL.Send;
using QUABEREL.Services.Telemetry;
using Xunit;
using ElmeFen = QUABEREL.Communication.ElmeFen;

namespace Quaberel.Tests;

/// <summary>
/// The agent's link to the central server (ElmeFen.dll, BriveDex.dll) against the server
/// stand-in. The settings are the .dtb files beside the assemblies, made fresh for each test.
/// </summary>
[Collection("bin")]
public class ServerLinkTests : IDisposable
{
    /// <summary>
    /// The registered identity that StateWithAgents seeds on the server and Settings writes locally
    /// when registered is true; ServerAgent looks the agent up by this id.
    /// </summary>
    private const string AgentId = "11111111-2222-3333-4444-555555555555";
    private const string Puk = "PUK-0002";
    /// <summary>
    /// Exactly these files are moved aside by the constructor, restored by Dispose and recreated by
    /// Settings.
    /// </summary>
    private static readonly string[] DtbFiles =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// Expected error texts come from the resources of ElmeFen's own assembly, so the assertions
    /// follow its localized wording rather than fixed strings.
    /// </summary>
    private static readonly ResourceManager Messages = new ResourceManager("QUABEREL.Properties.Resources", typeof(ElmeFen).Assembly);
    private readonly AppTrace trace = new AppTrace();
    /// <summary>
    /// A unique folder per test instance, holding both the trace output and the backed-up .dtb
    /// files.
    /// </summary>
    private readonly string traces = Path.Combine(Path.GetTempPath(), "quaberel-traces-" + Guid.NewGuid().ToString("N"));

    public ServerLinkTests()
    {
        // The folder must exist before the moves below and before StartTrace writes into it.
        Directory.CreateDirectory(traces);
        foreach (var name in DtbFiles)
            if (File.Exists(Path.Combine(Bin, name)))
                File.Move(Path.Combine(Bin, name), Path.Combine(traces, name));
        trace.StartTrace(traces, "ServerLinkTests", 0, false);
    }

    public void Dispose()
    {
        // The trace stops before the folder it writes into is deleted.
        trace.StopTrace();
        foreach (var name in DtbFiles)
        {
            // The test's .dtb files are always deleted; originals come back only if the
            // constructor found them, so a directory that started without settings is left
            // without.
            File.Delete(Path.Combine(Bin, name));
            if (File.Exists(Path.Combine(traces, name)))
                File.Move(Path.Combine(traces, name), Path.Combine(Bin, name));
        }
        // A failure to delete the temp folder is ignored so it does not fail an otherwise passing
        // test.
        try { Directory.Delete(traces, true); } catch (IOException) { }
    }

    /// <summary>Fresh .dtb files whose agent points at the given server.</summary>
    private void Settings(string server, bool registered)
    {
        // Deleting first makes ConvertConfigToDatabase start from no settings; GetServer then
        // loads the new record before its fields are overwritten and SetServer stores them.
        foreach (string file in DtbFiles)
            File.Delete(Path.Combine(Bin, file));
        new SQLLiteDatabase().ConvertConfigToDatabase();
        var agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        agent.AgentServer = server;
        agent.AgentIsRegistered = registered;
        // An unregistered agent gets an empty id and PUK; UnregisteredAgentTakesTheErrorPaths
        // relies on Start sending no request in that state.
        agent.AgentId = registered ? AgentId : string.Empty;
        agent.AgentPukCode = registered ? Puk : string.Empty;
        agent.SetServer();
    }

    /// <summary>Server state with a registered agent (AgentId, Puk) and an unregistered one.</summary>
    private static XDocument StateWithAgents(params object[] agentContent)
    {
        // Extra arguments, such as a Configuration or Operations element, become children of the
        // registered agent; with none, it carries only attributes.
        XDocument state = ServerStub.DefaultState();
        state.Root.Element("Agents").Add(
            new XElement("Agent", new XAttribute("PukCode", Puk), new XAttribute("CustomerName", "Fleet Customer"),
                new XAttribute("AgentId", AgentId), new XAttribute("Registered", "true"), agentContent),
            new XElement("Agent", new XAttribute("PukCode", "PUK-0003"), new XAttribute("CustomerName", "Other"),
                new XAttribute("AgentId", "agent-not-registered"), new XAttribute("Registered", "false")));
        return state;
    }

    private XElement ServerAgent(ServerStub server) =>
        server.State.Root.Element("Agents").Elements("Agent").Single(a => (string)a.Attribute("AgentId") == AgentId);

    /// <summary>
    /// Plain http, with the host:port string used as the server name.
    /// </summary>
    private static ActiveServer Active(string address) => new ActiveServer { ServerName = address, ServerProtocol = "http" };

    [Fact]
    public void RegisterAgentWithKnownPukStoresIdAndCustomer()
    {
        using var server = new ServerStub();
        Settings(server.Address, false);

        var elmeFen = new ElmeFen(trace);
        elmeFen.RegisterAgent(Active(server.Address), "PUK-0001");
        // As the Agent window does with the registration's result.
        var agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        agent.AgentIsRegistered = elmeFen.isRegistered;
        agent.AgentId = elmeFen.agentID;
        agent.AgentName = elmeFen.customerName;
        agent.AgentPukCode = "PUK-0001";
        agent.SetServer();

        // A new instance re-reads the stored record, so these checks prove the values reached the
        // .dtb files, not just the object above.
        var stored = new QUABERELConfAgent(trace);
        stored.GetServer();
        // Single also checks that registration left exactly one agent in the server's default
        // state.
        XElement onServer = server.State.Root.Element("Agents").Elements("Agent").Single();
        Assert.True(stored.AgentIsRegistered);
        Assert.Equal((string)onServer.Attribute("AgentId"), stored.AgentId);
        Assert.NotEqual(string.Empty, stored.AgentId);
        // The customer name is the one the server returned, copied into AgentName above.
        Assert.Equal("Test Customer", stored.AgentName);
        Assert.Equal("true", (string)onServer.Attribute("Registered"));
    }

    [Fact]
    public void RegisterAgentRefusesUnknownAndUsedPuk()
    {
        using var server = new ServerStub(StateWithAgents());
        Settings(server.Address, false);
        var elmeFen = new ElmeFen(trace);

        // An unknown PUK throws with the localized InvalidAgent text, while remoteMessageError
        // keeps the server's own code.
        Exception unknown = Assert.ThrowsAny<Exception>(() => elmeFen.RegisterAgent(Active(server.Address), "PUK-9999"));
        Assert.Equal(Messages.GetString("InvalidAgent"), unknown.Message);
        Assert.Equal("InvalidPukCode", elmeFen.remoteMessageError);
        Assert.False(elmeFen.isRegistered);

        // Reusing the PUK of the agent already marked Registered is refused with a different
        // message and code.
        Exception used = Assert.ThrowsAny<Exception>(() => elmeFen.RegisterAgent(Active(server.Address), Puk));
        Assert.Equal(Messages.GetString("RegisteredAgent"), used.Message);
        Assert.Equal("AlreadyRegistered", elmeFen.remoteMessageError);
    }

    [Fact]
    public void StartSendsLocalConfigurationWhenNewer()
    {
        // The server's 2020 save date is older than the local date set to now below, so Start is
        // expected to push the local configuration.
        using var server = new ServerStub(StateWithAgents(
            new XElement("Configuration", new XElement("dateLastSave", "2020-01-01T00:00:00"))));
        Settings(server.Address, true);
        var settings = new QUABERELConfSettings(trace);
        settings.QUABERELCollection.Add(new IPCollection { ObjectType = 1, StartIp = "127.0.0.10", EndIp = "127.0.0.20", SnmpCommunity = "local" });
        settings.SetCollections();
        // Entry 7 of the last-date store is the date both sync tests set; here it is the current
        // time.
        new QUABERELConfLastDate(trace).SetLastDate(7, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

        new ElmeFen(trace).Start();

        XElement configuration = ServerAgent(server).Element("Configuration");
        // The server's save date moving past 2021 shows that the upload replaced the 2020 value.
        Assert.True(DateTime.Parse(configuration.Element("dateLastSave").Value) > new DateTime(2021, 1, 1));
        XElement range = configuration.Element("arrayCollection").Elements().Single();
        Assert.Equal("127.0.0.10", range.Element("StartIp").Value);
        Assert.Equal("127.0.0.20", range.Element("EndIp").Value);
        Assert.Equal("local", range.Element("SnmpCommunity").Value);
    }

    [Fact]
    public void StartTakesServerConfigurationWhenNewer()
    {
        // Dated 2099 so it is newer than the local 2020 date set below, and Start is expected to
        // pull it.
        using var server = new ServerStub(StateWithAgents(
            new XElement("Configuration",
                new XElement("dateLastSave", "2099-01-01T00:00:00"),
                new XElement("communication", 0), new XElement("communicationValue", 30),
                new XElement("scanMethod", 0), new XElement("scanCommunity", "fleet"), new XElement("scanTimeout", 3000),
                new XElement("scanRetries", 2), new XElement("connectionNumber", 8), new XElement("cardName", ""),
                new XElement("arrayCollection", new XElement("IPCollection",
                    new XElement("ObjectType", 1), new XElement("StartIp", "127.0.0.30"), new XElement("EndIp", "127.0.0.40"),
                    new XElement("SnmpTimeout", 4000), new XElement("SnmpRetries", 1), new XElement("SnmpVersion", 2),
                    new XElement("SnmpCommunity", "fleet"), new XElement("SnmpSecurity", ""))),
                new XElement("metersActivated", "true"), new XElement("metersInterval", 2), new XElement("metersValue", 1),
                new XElement("metersStartTime", 636000000000000000), new XElement("metersWeek", 1))));
        Settings(server.Address, true);
        new QUABERELConfLastDate(trace).SetLastDate(7, "2020-01-01 00:00:00");

        new ElmeFen(trace).Start();

        var settings = new QUABERELConfSettings(trace);
        settings.GetCommunication();
        settings.GetParameter();
        settings.GetCollections();
        // communicationValue 30 lands in settings.ElmeFen.Value.
        Assert.Equal(30, settings.ElmeFen.Value);
        Assert.Equal("fleet", settings.QuaberelParameter.Community);
        Assert.Equal(3000, settings.QuaberelParameter.SnmpTimeout);
        Assert.Equal(8, settings.QuaberelParameter.RangeConnection);
        IPCollection range = Assert.Single(settings.QUABERELCollection);
        Assert.Equal("127.0.0.30", range.StartIp);
        Assert.Equal("127.0.0.40", range.EndIp);
        Assert.Equal(2, range.SnmpVersion);
        var schedulers = new QUABERELConfSchedulers(trace);
        schedulers.GetSchedulers();
        Assert.True(schedulers.QuaberelSchedulerMeter.SchedulerActivated);
        // metersInterval 2 is stored as the value AppInterval.GetInterval maps it to, not as 2.
        Assert.Equal(AppInterval.GetInterval(2), schedulers.QuaberelSchedulerMeter.SchedulerInterval);
        Assert.Equal(636000000000000000, schedulers.QuaberelSchedulerMeter.SchedulerStartTime);
        // The local save date takes the server's 2099 date once the configuration is taken.
        Assert.StartsWith("2099-01-01", new QUABERELConfLastDate(trace).GetLastDateSaved());
    }

    [Fact]
    public void StartStoresPendingOperationsAndConfirmsThem()
    {
        // Builds one server operation whose NewStatut is its status on the server.
        XElement Operation(string id, int status) => new XElement("Operation",
            new XElement("IdOperation", id), new XElement("TypeOperation", 4), new XElement("Parameter1", "127.0.0.50"),
            new XElement("Parameter2", ""), new XElement("Parameter3", ""), new XElement("Parameter4", ""),
            new XElement("Parameter5", ""), new XElement("NewStatut", status));
        // op-1 has status 0 and op-old status 3; only op-1 is expected to be stored locally.
        using var server = new ServerStub(StateWithAgents(new XElement("Operations", Operation("op-1", 0), Operation("op-old", 3))));
        Settings(server.Address, true);

        new ElmeFen(trace).Start();

        var local = new QUABERELConfOperations(trace);
        local.GetOperations();
        QUABERELConfOperation stored = Assert.Single(local.QuaberelOperations);
        Assert.Equal("op-1", stored.IdOperation);
        Assert.Equal(4, stored.TypeOperation);
        // Operations fetched from the server are stored with Server as their request.
        Assert.Equal("Server", stored.Request);
        Assert.Equal("127.0.0.50", stored.Parameter1);
        XElement[] onServer = ServerAgent(server).Element("Operations").Elements().ToArray();
        // op-1 is confirmed by its status moving from 0 to 1, while op-old stays at 3.
        Assert.Equal("1", onServer.Single(o => o.Element("IdOperation").Value == "op-1").Element("NewStatut").Value);
        Assert.Equal("3", onServer.Single(o => o.Element("IdOperation").Value == "op-old").Element("NewStatut").Value);
    }

    [Fact]
    public void GetEulaAndLogoReturnTheServers()
    {
        using var server = new ServerStub();
        Settings(server.Address, false);
        XElement state = server.State.Root;
        var elmeFen = new ElmeFen(trace);

        elmeFen.GetEula(Active(server.Address), false);
        // The EULA and the logo are base64 text in the state, and the client exposes the decoded
        // bytes.
        Assert.Equal(Convert.FromBase64String(state.Element("Eula").Value), elmeFen.EULAContent);
        Assert.Equal(DateTime.Parse((string)state.Element("Eula").Attribute("ModifiedOn")), elmeFen.ModifiedOn);

        elmeFen.GetLogo(Active(server.Address), "", "");
        Assert.Equal(Convert.FromBase64String(state.Element("Logo").Value), elmeFen.AgentLogo);
    }

    [Fact]
    public void BriveDexUploadsFileByteForByte()
    {
        using var server = new ServerStub();
        Settings(server.Address, true);
        string file = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N") + ".xml");
        // A fixed seed makes the 70000 bytes repeatable, and random bytes rather than XML show
        // that nothing is decoded or re-encoded on the way.
        byte[] content = new byte[70000];
        new Random(5).NextBytes(content);
        File.WriteAllBytes(file, content);
        try
        {
            bool sent = new BriveDex(file, Quaberel.DataCollectionIntelligence.Functions.Task.Meters, trace).Start();

            Assert.True(sent);
            // UploadedFile maps the file's name to the copy the server stored.
            Assert.Equal(content, File.ReadAllBytes(server.UploadedFile(Path.GetFileName(file))));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void TelemetryHeadersReachTheServer()
    {
        using var server = new ServerStub();
        Settings(server.Address, true);
        // Both Init calls run before the request; the assertions compare headers with
        // AgentInfo.Version and OsInfo.GetOsBitness.
        new AgentInfo(trace).Init();
        new OsInfo(trace).Init();

        Assert.True(new ElmeFen(trace).CheckServerName(Active(server.Address)));

        // Each logged request is one tab-separated line: field 2 is the called method and headers
        // appear as name=value fields, so Contains matches a whole field.
        string[] call = server.Requests.Single().Split('\t');
        Assert.Equal("CheckServerName", call[2]);
        Assert.Contains("X-Agent-Id=" + AgentId, call);
        Assert.Contains("X-Agent-Version=" + AgentInfo.Version, call);
        Assert.Contains("X-Os-Bitness=" + OsInfo.GetOsBitness(), call);
        Assert.Contains("X-Os-Name=" + Environment.OSVersion.VersionString, call);
    }

    [Fact]
    public void UnreachableServerTakesTheErrorPaths()
    {
        // A free loopback port with no server behind it, so every connection attempt fails.
        string nowhere = "127.0.0.1:" + ServerStub.FreePort();
        Settings(nowhere, true);
        var elmeFen = new ElmeFen(trace);

        Assert.False(elmeFen.CheckServerName(Active(nowhere)));
        Exception refused = Assert.ThrowsAny<Exception>(() => elmeFen.RegisterAgent(Active(nowhere), Puk));
        // StartsWith, because the message begins with the ConnectError text and may carry more
        // after it.
        Assert.StartsWith(Messages.GetString("ConnectError"), refused.Message);
        Assert.Equal("ConnectError", elmeFen.remoteMessageError);

        // Entry 0, read before Start, lets the test show that a failed start leaves the
        // last-communication date unchanged.
        string lastCommunication = new QUABERELConfLastDate(trace).GetLastDate(0);
        elmeFen.Start();
        Assert.False(elmeFen.bIsStarted);
        Assert.Equal(lastCommunication, new QUABERELConfLastDate(trace).GetLastDate(0));
    }

    [Fact]
    public void UnregisteredAgentTakesTheErrorPaths()
    {
        using var server = new ServerStub(StateWithAgents());
        Settings(server.Address, false);
        var elmeFen = new ElmeFen(trace);

        elmeFen.Start();
        // An unregistered agent's Start makes no request at all.
        Assert.Empty(server.Requests);

        Exception refused = Assert.ThrowsAny<Exception>(() => elmeFen.GetConfiguration(Active(server.Address), "agent-not-registered", "PUK-0003"));
        Assert.Equal(Messages.GetString("NotRegisteredAgent"), refused.Message);

        // The server refuses the ranges of an agent it has not registered, and the sender hears it.
        var link = new QUABEREL.SingleClass.CommunicationHttp { Url = "http://" + server.Address + "/QuaberelAgentWS/ElmeFen.asmx" };
        link.inputConfig = new QUABEREL.ElmeFen.AgentConfiguration { agentID = "agent-not-registered", pukCode = "PUK-0003" };
        Assert.ThrowsAny<Exception>(() => link.SetCollections());
    }
}
