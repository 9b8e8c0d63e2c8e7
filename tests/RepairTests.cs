/*
 * Runs TalveRen.exe /Auto under Mono in the test output folder and checks what it did to the files
 * there. Each test first sets aside any .dtb files found there, serves a zip of chosen files from
 * a ServerStub, writes settings registering an agent on that stub, then runs the program and
 * compares file contents. RegisterAgent reads the stub's address, so a test calls ServeZip or
 * ServeZipAt, then RegisterAgent, then RunTalveRen. Dispose puts the saved .dtb files back and
 * deletes every path handed to Track.
 */
using System.Diagnostics;
using System.IO.Compression;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Repair.Config;
using Quaberel.Tests.Support;
using Xunit;

namespace Quaberel.Tests;

/// <summary>
/// TalveRen.exe /Auto run beside bin/ against a registered agent, with the server stand-in on
/// 127.0.0.1 serving updatev2/Agent/Core/&lt;major&gt;/TalveRen.zip.
/// </summary>
[Collection("bin")]
public class RepairTests : IDisposable
{
    private static readonly string[] DtbFiles =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    /// <summary>
    /// Trailing separator removed; this path is handed to SQLLiteDatabase and QUABERELConfAgent and
    /// is TalveRen's working folder.
    /// </summary>
    private readonly string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    private readonly string work = Path.Combine(Path.GetTempPath(), "RepairTests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Paths for Dispose to delete; Track adds each name twice, plain and with .bak appended.
    /// </summary>
    private readonly List<string> created = new();
    /// <summary>
    /// Set only by ServeZipAt, so it stays null in UnregisteredAgentIsNotRepaired, hence the
    /// null-conditional call in Dispose.
    /// </summary>
    private ServerStub server;

    public RepairTests()
    {
        Directory.CreateDirectory(Path.Combine(work, "dtb"));
        foreach (var name in DtbFiles)
            if (File.Exists(Path.Combine(bin, name)))
                File.Move(Path.Combine(bin, name), Path.Combine(work, "dtb", name));
    }

    public void Dispose()
    {
        server?.Dispose();
        foreach (var name in DtbFiles)
        {
            // The test's own .dtb files go first, because File.Move does not overwrite an existing
            // target.
            File.Delete(Path.Combine(bin, name));
            if (File.Exists(Path.Combine(work, "dtb", name)))
                File.Move(Path.Combine(work, "dtb", name), Path.Combine(bin, name));
        }
        // A tracked path may be a folder, a file or absent; File.Delete does nothing for a missing
        // file.
        foreach (var path in created)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
            else File.Delete(path);
        }
        Directory.Delete(work, true);
    }

    [Fact]
    public void AutoReplacesFileFromServerZip()
    {
        File.WriteAllText(Track("RepairProbe.txt"), "old");
        ServeZip(("RepairProbe.txt", "new"));
        RegisterAgent();

        RunTalveRen();

        Assert.Equal("new", File.ReadAllText(Path.Combine(bin, "RepairProbe.txt")));
        // The replaced file's earlier content is kept under RepairAgent/Backup.
        Assert.Equal("old", File.ReadAllText(Path.Combine(bin, "RepairAgent", "Backup", "RepairProbe.txt")));
    }

    [Fact]
    public void MissingVersionFolderFallsBackToCoreFolder()
    {
        File.WriteAllText(Track("RepairProbe.txt"), "old");
        // The stub holds no folder for the major version, only the zip directly under Core.
        ServeZipAt("/updatev2/Agent/Core/TalveRen.zip", ("RepairProbe.txt", "new"));
        RegisterAgent();

        RunTalveRen();

        Assert.Equal("new", File.ReadAllText(Path.Combine(bin, "RepairProbe.txt")));
    }

    [Fact]
    public void FailedCopyRestoresBackedUpFiles()
    {
        File.WriteAllText(Track("RepairProbe.txt"), "old");
        // A folder where the zip holds a file: its copy fails, so the check fails.
        Directory.CreateDirectory(Path.Combine(Track("RepairProbeDir"), "RepairBlocked.txt"));
        ServeZip(("RepairProbe.txt", "new"), ("RepairProbeDir/RepairBlocked.txt", "x"));
        RegisterAgent();

        RunTalveRen();

        // The zip's content was unpacked to RepairAgent/Source, yet the file in bin is back at its
        // earlier content.
        Assert.Equal("new", File.ReadAllText(Path.Combine(bin, "RepairAgent", "Source", "RepairProbe.txt")));
        Assert.Equal("old", File.ReadAllText(Path.Combine(bin, "RepairProbe.txt")));
    }

    [Fact]
    public void UnregisteredAgentIsNotRepaired()
    {
        Track("RepairAgent");
        new SQLLiteDatabase(bin).ConvertConfigToDatabase();
        // Length of today's trace before the run, so the check below reads only what this run
        // appended; 0 when the file does not exist yet.
        var traced = File.Exists(TraceFile()) ? File.ReadAllText(TraceFile()).Length : 0;

        RunTalveRen();

        Assert.False(Directory.Exists(Path.Combine(bin, "RepairAgent")));
        Assert.Contains("Agent is not linked to a server", File.ReadAllText(TraceFile()).Substring(traced));
    }

    private string Track(string name)
    {
        var path = Path.Combine(bin, name);
        created.Add(path);
        created.Add(path + ".bak");
        return path;
    }

    private string TraceFile() =>
        Path.Combine(bin, "Traces", "TalveRen-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");

    /// <summary>
    /// Needs server set by ServeZip or ServeZipAt first, since it reads server.Address; the agent
    /// is stored as repair-test, registered on that stub.
    /// </summary>
    private void RegisterAgent()
    {
        new SQLLiteDatabase(bin).ConvertConfigToDatabase();
        var trace = new AppTrace();
        trace.StartTrace(work, "RepairTests", 0, false);
        var agent = new QUABERELConfAgent(trace, bin);
        agent.GetServer();
        agent.AgentServer = server.Address;
        agent.AgentId = "repair-test";
        agent.AgentIsRegistered = true;
        agent.SetServer();
        trace.StopTrace();
    }

    /// <summary>Serves a zip of the given files at updatev2/Agent/Core/&lt;major of TalveRen&gt;/TalveRen.zip.</summary>
    private void ServeZip(params (string name, string text)[] files) =>
        ServeZipAt($"/updatev2/Agent/Core/{typeof(SQLLiteDatabase).Assembly.GetName().Version.Major}/TalveRen.zip", files);

    /// <summary>
    /// Example: urlPath /updatev2/Agent/Core/&lt;major&gt;/TalveRen.zip puts the zip at
    /// DataDir/files/updatev2/Agent/Core/&lt;major&gt;/TalveRen.zip; entries keep their relative
    /// names, so RepairProbeDir/RepairBlocked.txt stays in its subfolder.
    /// </summary>
    private void ServeZipAt(string urlPath, params (string name, string text)[] files)
    {
        var source = Path.Combine(work, "zip");
        foreach (var (name, text) in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(source, name)));
            File.WriteAllText(Path.Combine(source, name), text);
        }
        server = new ServerStub();
        var zip = Path.Combine(server.DataDir, "files", urlPath.TrimStart('/'));
        Directory.CreateDirectory(Path.GetDirectoryName(zip));
        ZipFile.CreateFromDirectory(source, zip);
        // Tracked so Dispose removes them from bin if the run leaves them there.
        Track("TalveRen.zip");
        Track("RepairAgent");
    }

    private void RunTalveRen()
    {
        var start = new ProcessStartInfo("mono", $"\"{Path.Combine(bin, "TalveRen.exe")}\" /Auto")
        {
            UseShellExecute = false,
            WorkingDirectory = bin,
        };
        // MONO_IOMAP=all lets Mono resolve paths case-insensitively and with backslashes.
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        using var process = Process.Start(start);
        // A run still going after two minutes is killed and the test fails instead of hanging.
        if (!process.WaitForExit(120000))
        {
            process.Kill();
            Assert.Fail("TalveRen.exe /Auto did not end within 2 minutes");
        }
    }
}
