using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;

namespace Quaberel.Tests.Support;

/// <summary>
/// Runs the central-server stand-in (QuaberelServerStub.exe, built beside the tests) on
/// 127.0.0.1 (or the given loopback address) and a free (or the given) port, with its own data
/// folder, and ends it (and removes the folder) on Dispose. Address is what the agent stores as
/// its server name.
/// </summary>
public sealed class ServerStub : IDisposable
{
    private readonly Process process;

    public int Port { get; }
    public string DataDir { get; }
    public string Host { get; }
    public string Address => Host + ":" + Port;

    /// <param name="state">Data file to start from; null for the stand-in's default state.</param>
    /// <param name="address">Loopback address to listen on (a printer's own address for its web pages).</param>
    /// <param name="port">Port to listen on; 0 for a free one.</param>
    public ServerStub(XDocument state = null, string address = "127.0.0.1", int port = 0)
    {
        Host = address;
        DataDir = Path.Combine(Path.GetTempPath(), "quaberel-server-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        state?.Save(Path.Combine(DataDir, "state.xml"));
        Port = port == 0 ? FreePort() : port;

        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuaberelServerStub.exe");
        var start = new ProcessStartInfo("mono", $"\"{exe}\" --address {Host} --port {Port} --data \"{DataDir}\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        process = Process.Start(start);
        process.ErrorDataReceived += (s, e) => { };
        process.BeginErrorReadLine();
        var ready = process.StandardOutput.ReadLineAsync();
        if (!ready.Wait(TimeSpan.FromSeconds(30)) || ready.Result == null || !ready.Result.StartsWith("Listening"))
        {
            Dispose();
            throw new InvalidOperationException("The server stand-in did not start");
        }
    }

    /// <summary>The stand-in's default data file, for a test to change before starting it.</summary>
    public static XDocument DefaultState() => QuaberelServerStub.ServerState.Default();

    public XDocument State => XDocument.Load(Path.Combine(DataDir, "state.xml"));

    /// <summary>One line per SOAP call received: time, path, operation, X- headers.</summary>
    public string[] Requests
    {
        get
        {
            string log = Path.Combine(DataDir, "requests.log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }
    }

    public string UploadedFile(string name) => Path.Combine(DataDir, "uploads", name);

    /// <summary>Files the stand-in serves on GET, at their path under this folder.</summary>
    public string FilesDir => Path.Combine(DataDir, "files");

    public void Dispose()
    {
        try
        {
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit(10000);
            }
        }
        catch (InvalidOperationException)
        {
        }
        process.Dispose();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
