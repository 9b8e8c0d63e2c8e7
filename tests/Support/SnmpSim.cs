// Test support for the printer stand-in: Debian's snmpsim (snmpsimd) serving the .snmprec files
// of stubs/printers on loopback addresses, one address per printer.
using System.Diagnostics;
using System.Net;
using CSnmp;

namespace Quaberel.Tests.Support;

/// <summary>
/// Starts snmpsimd for the .snmprec files of a data directory on the given 127.0.0.x addresses
/// (port 161), waits until each address answers, and stops it on Dispose. snmpsim serves a data
/// file under the v1/v2c community named as the file ("generic" for generic.snmprec), and under
/// the same SNMPv3 context name.
/// </summary>
public sealed class SnmpSim : IDisposable
{
    /// <summary>An SNMPv3 user: AuthProto MD5, SHA, SHA256 or SHA512; PrivProto DES, 3DES, AES, AES192 or AES256.</summary>
    public sealed class V3User
    {
        public string Name { get; set; }
        public string AuthProto { get; set; }
        public string AuthKey { get; set; }
        public string PrivProto { get; set; }
        public string PrivKey { get; set; }
    }

    private readonly Process process;
    private readonly string workDir;

    /// <summary>stubs/printers of the checkout the tests run from.</summary>
    public static string PrintersDir
    {
        get
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "stubs", "printers");
                if (Directory.Exists(candidate))
                    return candidate;
            }
            throw new DirectoryNotFoundException("stubs/printers not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }

    public SnmpSim(string dataDir, IEnumerable<string> addresses, params V3User[] users)
    {
        Addresses = addresses.ToList();
        Communities = Directory.GetFiles(dataDir, "*.snmprec").Select(Path.GetFileNameWithoutExtension).ToList();
        if (Communities.Count == 0)
            throw new ArgumentException("No .snmprec file in " + dataDir);

        // snmpsimd drops to nobody: it gets a world-writable working directory with a copy of
        // the data files, its index cache and its log.
        workDir = Path.Combine(Path.GetTempPath(), "snmpsim-" + Guid.NewGuid().ToString("N"));
        string data = Path.Combine(workDir, "data");
        string cache = Path.Combine(workDir, "cache");
        Directory.CreateDirectory(data);
        Directory.CreateDirectory(cache);
        foreach (string file in Directory.GetFiles(dataDir, "*.snmprec"))
            File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
        bool root = Environment.UserName == "root";
        if (root)
            Run("chmod", "-R a+rwX " + Quote(workDir));

        // The order matters to snmpsimd: data directory, users, then endpoints.
        var args = new List<string>();
        if (root)
        {
            args.Add("--process-user=nobody");
            args.Add("--process-group=nogroup");
        }
        args.Add("--cache-dir=" + Quote(cache));
        args.Add("--logging-method=file:" + Quote(LogFile));
        args.Add("--data-dir=" + Quote(data));
        foreach (V3User user in users)
        {
            args.Add("--v3-user=" + Quote(user.Name));
            if (!string.IsNullOrEmpty(user.AuthProto))
            {
                args.Add("--v3-auth-proto=" + user.AuthProto);
                args.Add("--v3-auth-key=" + Quote(user.AuthKey));
            }
            if (!string.IsNullOrEmpty(user.PrivProto))
            {
                args.Add("--v3-priv-proto=" + user.PrivProto);
                args.Add("--v3-priv-key=" + Quote(user.PrivKey));
            }
        }
        foreach (string address in Addresses)
            args.Add("--agent-udpv4-endpoint=" + address + ":161");

        var start = new ProcessStartInfo("snmpsimd", string.Join(" ", args))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            CreateNoWindow = true
        };
        process = Process.Start(start);
        process.OutputDataReceived += (s, e) => { };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();

        try
        {
            foreach (string address in Addresses)
                WaitForAnswer(address);
        }
        catch
        {
            Dispose();
            throw;
        }
    }

    public IReadOnlyList<string> Addresses { get; }

    /// <summary>The communities (and v3 context names) served: the data file names.</summary>
    public IReadOnlyList<string> Communities { get; }

    public string LogFile => Path.Combine(workDir, "snmpsim.log");

    private void WaitForAnswer(string address)
    {
        var parameters = new AgentParameters(new OctetString(Communities[0])) { Version = SnmpVersion.Ver2 };
        var deadline = Stopwatch.StartNew();
        while (deadline.Elapsed < TimeSpan.FromSeconds(30))
        {
            if (process.HasExited)
                throw new InvalidOperationException("snmpsimd exited: " + LogTail());
            try
            {
                using (var target = new UdpTarget(IPAddress.Parse(address), 161, 300, 0))
                {
                    var pdu = new Pdu(PduType.Get);
                    pdu.VbList.Add("1.3.6.1.2.1.1.1.0");
                    target.Request(pdu, parameters);
                    return;
                }
            }
            catch (SnmpException)
            {
            }
        }
        throw new TimeoutException("snmpsimd does not answer on " + address + ": " + LogTail());
    }

    private string LogTail()
    {
        try
        {
            return string.Join(Environment.NewLine, File.ReadAllLines(LogFile).AsEnumerable().Reverse().Take(5).Reverse());
        }
        catch (IOException)
        {
            return "(no log)";
        }
    }

    private static string Quote(string value)
    {
        return "\"" + value.Replace("\"", "\\\"") + "\"";
    }

    private static void Run(string file, string arguments)
    {
        using (var p = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            p.WaitForExit();
    }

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
        try
        {
            Directory.Delete(workDir, true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
