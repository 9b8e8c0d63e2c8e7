using System.Diagnostics;
using System.IO.Compression;
using System.Reflection;
using System.Xml.Linq;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Config;
using QUABEREL.Update;
using Quaberel.Tests.Support;
using Xunit;

namespace Quaberel.Tests;

/// <summary>
/// The updater (MiraVan.dll) for a registered agent, with the server stand-in on 127.0.0.1 serving
/// the update manifest and its zip under updatev2/Agent/Core/&lt;major&gt;/. MiraVan keeps its
/// config, Traces\ and Update\ beside its assembly (bin/) and replaces files there.
/// </summary>
[Collection("bin")]
public class UpdaterTests : IDisposable
{
    private static readonly string[] DtbFiles =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    private const string Probe = "UpdaterProbe.txt";

    private readonly string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    private readonly string work = Path.Combine(Path.GetTempPath(), "UpdaterTests-" + Guid.NewGuid().ToString("N"));
    private readonly List<string> created = new();
    private readonly Version current;
    private readonly Version newer;
    private ServerStub server;

    public UpdaterTests()
    {
        Directory.CreateDirectory(Path.Combine(work, "dtb"));
        foreach (var name in DtbFiles)
            if (File.Exists(Path.Combine(bin, name)))
                File.Move(Path.Combine(bin, name), Path.Combine(work, "dtb", name));

        // The installed version is read from QUABERELAgent.exe; an assembly of this build stands
        // in for it when the Agent is not built.
        string agentExe = Path.Combine(bin, "QUABERELAgent.exe");
        if (!File.Exists(agentExe))
            File.Copy(typeof(MiraVan).Assembly.Location, Track("QUABERELAgent.exe"));
        current = new Version(FileVersionInfo.GetVersionInfo(agentExe).FileVersion);
        newer = new Version(current.Major, current.Minor, current.Build, current.Revision + 1);
        if (!Directory.Exists(Path.Combine(bin, "Update")))
            Track("Update");
        Track(Path.Combine("Update", "V" + newer));

        var state = ServerStub.DefaultState();
        var agent = state.Root.Element("Agents").Element("Agent");
        agent.SetAttributeValue("AgentId", "updater-test");
        agent.SetAttributeValue("Registered", "true");
        server = new ServerStub(state);
        RegisterAgent(agent);
    }

    public void Dispose()
    {
        server?.Dispose();
        foreach (var name in DtbFiles)
        {
            File.Delete(Path.Combine(bin, name));
            if (File.Exists(Path.Combine(work, "dtb", name)))
                File.Move(Path.Combine(work, "dtb", name), Path.Combine(bin, name));
        }
        foreach (var path in Enumerable.Reverse(created))
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
            else File.Delete(path);
        }
        Directory.Delete(work, true);
    }

    [Fact]
    public void DetectNewVersionComparesServerVersionWithInstalledOne()
    {
        // The Agent window's path: Start() sends the check date and prepares the check.
        var miraVan = new MiraVan(false);
        miraVan.Start();

        Serve(miraVan, current);
        Assert.Equal(0, miraVan.DetectNewVersion());
        Serve(miraVan, newer);
        Assert.Equal(1, miraVan.DetectNewVersion());
        Assert.NotEmpty(server.State.Descendants("LastDate").Single(d => (string)d.Attribute("Type") == "7").Value);

        server.Dispose();
        server = null;
        Assert.Equal(-1, miraVan.DetectNewVersion());
        miraVan.Stop();
    }

    [Fact]
    public void AutomaticUpdateExtractsBacksUpAndReplacesFiles()
    {
        File.WriteAllText(Track(Probe), "old");
        // What MiraVanExe.exe /Auto runs.
        var miraVan = new MiraVan(true);
        Serve(miraVan, newer, (Probe, "new"));

        miraVan.Start(true);
        miraVan.Stop();

        Assert.Equal("new", File.ReadAllText(Path.Combine(bin, "Update", "V" + newer, Probe)));
        Assert.Equal("new", File.ReadAllText(Path.Combine(bin, Probe)));
        Assert.Equal("old", File.ReadAllText(Path.Combine(bin, Probe + ".bak")));
    }

    [Fact]
    public void AnArchiveFoundOnlyUnderItsFallbackNameIsInstalled()
    {
        File.WriteAllText(Track(Probe), "old");
        var miraVan = new MiraVan(true);
        Serve(miraVan, newer, (Probe, "new"));
        string zip = Path.Combine(Folder(newer), "UpdaterTest.zip");
        File.Move(zip, zip + ".exe");

        miraVan.Start(true);
        miraVan.Stop();

        Assert.Equal("new", File.ReadAllText(Path.Combine(bin, Probe)));
    }

    [Fact]
    public void AnArchiveTheServerLacksStopsTheUpdate()
    {
        File.WriteAllText(Track(Probe), "old");
        var miraVan = new MiraVan(true);
        Serve(miraVan, newer, (Probe, "new"));
        // A first archive the server does not have; the second is also served under its fallback name.
        string zip = Path.Combine(Folder(newer), "UpdaterTest.zip");
        File.Copy(zip, zip + ".exe");
        string manifest = Directory.GetFiles(Folder(newer)).Single(f => !f.Contains(".zip"));
        XDocument app = XDocument.Load(manifest);
        app.Root.Element("zip").AddBeforeSelf(new XElement("zip", "Missing.zip"));
        app.Save(manifest);

        miraVan.Start(true);
        miraVan.Stop();

        Assert.Equal("old", File.ReadAllText(Path.Combine(bin, Probe)));
    }

    private string Folder(Version version) =>
        Path.Combine(server.DataDir, "files", "updatev2", "Agent", "Core", version.Major.ToString());

    private string Track(string name)
    {
        var path = Path.Combine(bin, name);
        created.Add(path);
        created.Add(path + ".bak");
        return path;
    }

    private void RegisterAgent(XElement serverAgent)
    {
        new SQLLiteDatabase(bin).ConvertConfigToDatabase();
        var trace = new AppTrace();
        trace.StartTrace(work, "UpdaterTests", 0, false);
        var agent = new QUABERELConfAgent(trace, bin);
        agent.GetServer();
        agent.AgentServer = server.Address;
        agent.AgentId = (string)serverAgent.Attribute("AgentId");
        agent.AgentPukCode = (string)serverAgent.Attribute("PukCode");
        agent.AgentIsRegistered = true;
        agent.SetServer();
        trace.StopTrace();
    }

    /// <summary>
    /// Serves the manifest the updater reads (its own file name) for the given version, with one
    /// zip of the given files, each listed as a file to back up.
    /// </summary>
    private void Serve(MiraVan miraVan, Version version, params (string name, string text)[] files)
    {
        string folder = Folder(version);
        Directory.CreateDirectory(folder);
        var manifest = new XElement("app", new XElement("version", version.ToString()));
        if (files.Length > 0)
        {
            var source = Path.Combine(work, "zip");
            // An empty folder gives the zip a directory entry, as update zips have.
            Directory.CreateDirectory(Path.Combine(source, "fr"));
            foreach (var (name, text) in files)
            {
                File.WriteAllText(Path.Combine(source, name), text);
                manifest.Add(new XElement("file", name + "|file|"));
            }
            File.Delete(Path.Combine(folder, "UpdaterTest.zip"));
            ZipFile.CreateFromDirectory(source, Path.Combine(folder, "UpdaterTest.zip"));
            manifest.Add(new XElement("zip", "UpdaterTest.zip"));
        }
        string manifestName = (string)typeof(MiraVan).GetField("sUpdateUrlFile", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(miraVan);
        manifest.Save(Path.Combine(folder, manifestName));
    }
}
