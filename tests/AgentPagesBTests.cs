/*
 * Drives the agent window's pages through reflection, reading private controls by field name,
 * calling private handlers directly and reading resource texts by name. The constructor moves the
 * .dtb configuration files out of the bin folder into a per-test work folder, then registers the
 * agent with ServerStub and writes new configuration. Dispose undoes this: it deletes the new
 * files, moves the saved ones back and removes every tracked path. Each test opens a page, sets
 * controls and runs a handler inside Answering, whose timer closes the dialogs it raises. It then
 * checks the recorded dialog texts, the configuration rows, the written files or the requests the
 * server received. The "bin" collection keeps xUnit from running these tests in parallel with
 * other tests that share the bin folder.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win.Misc;
using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Snmp;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinMaskedEdit;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL;
using QUABEREL.Agent;
using QUABEREL.Config;
using QUABEREL.Update;
using Quaberel.Tests.Support;
using Xunit;
using ElmeFen = QUABEREL.Communication.ElmeFen;
using Timer = System.Windows.Forms.Timer;

namespace Quaberel.Tests;

/// <summary>
/// The Agent window's pages Schedulers, Service and Tools (MIB walk, update, configuration file,
/// EULA, tools download), driven through the handlers their buttons and items call, for an agent
/// registered on the server stand-in. The dialogs the code opens are answered by a timer. Needs a
/// display (xvfb-run).
/// </summary>
[Collection("bin")]
public class AgentPagesBTests : IDisposable
{
    /// <summary>
    /// Dispose deletes these from bin and moves the saved copies back, so each test starts from the
    /// rows Register writes.
    /// </summary>
    private static readonly string[] DtbFiles =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    private readonly string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder, which Dispose
    /// deletes at the end.
    /// </summary>
    private readonly string work = Path.Combine(Path.GetTempPath(), "AgentPagesBTests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Paths removed by Dispose in reverse order. Track adds each path together with its ".bak"
    /// sibling.
    /// </summary>
    private readonly List<string> created = new();
    private readonly ServerStub server = new ServerStub();
    private readonly AppTrace trace = new AppTrace();
    /// <summary>
    /// One entry per dialog seen by Answering, in the form "TypeName|Title|control texts".
    /// </summary>
    private readonly List<string> dialogs = new();
    /// <summary>
    /// The field is static and shared with other tests, so its value is saved here and restored in
    /// Dispose.
    /// </summary>
    private readonly string savedInitialDirectory = FormAgent.defaultInitialDirectoryForFileDialogs;
    /// <summary>
    /// Replaced by each Open call. Dispose disposes only the last form.
    /// </summary>
    private FormAgent form;

    public AgentPagesBTests()
    {
        Directory.CreateDirectory(Path.Combine(work, "dtb"));
        // Only files that exist are moved. For a file that did not exist, Dispose deletes what the
        // test created and has nothing to restore.
        foreach (var name in DtbFiles)
            if (File.Exists(Path.Combine(bin, name)))
                File.Move(Path.Combine(bin, name), Path.Combine(work, "dtb", name));
        trace.StartTrace(work, "AgentPagesBTests", 0, false);
        // Tracked only when it is absent now, so a content file that was already there is left
        // alone.
        if (!File.Exists(Path.Combine(bin, "QUABERELEula.Content"))) Track("QUABERELEula.Content");
        Register();
        // File dialogs then start in work, which is where the walk file and the tools zip are
        // expected.
        FormAgent.defaultInitialDirectoryForFileDialogs = work;
    }

    public void Dispose()
    {
        // The form is disposed first, while the trace and server it uses are still running.
        form?.Dispose();
        FormAgent.defaultInitialDirectoryForFileDialogs = savedInitialDirectory;
        trace.StopTrace();
        server.Dispose();
        foreach (var name in DtbFiles)
        {
            File.Delete(Path.Combine(bin, name));
            if (File.Exists(Path.Combine(work, "dtb", name)))
                File.Move(Path.Combine(work, "dtb", name), Path.Combine(bin, name));
        }
        // The order is reversed because File.Delete throws when the parent folder is gone. For
        // example, "Update" is tracked before "Update/V…", so the inner folder must be deleted
        // first.
        foreach (var path in Enumerable.Reverse(created))
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
            else File.Delete(path);
        }
        Directory.Delete(work, true);
    }

    [Fact]
    public void SchedulersGoFromTheFieldsToTheRowsAndTheServerAndBack()
    {
        Open(FormAgent.PageView.Scheduling);
        Get<UltraCheckEditor>("CheckScheduleAlert").Checked = true;
        SelectValue("ComboScheduleIntervalAlert", "intervalMinute");
        Get<UltraMaskedEdit>("TextScheduleValueAlert").Text = "15";
        Get<UltraMaskedEdit>("TextScheduleTimeAlert").Text = "07:45";
        Get<UltraCheckEditor>("CheckScheduleUpdate").Checked = true;
        SelectValue("ComboScheduleIntervalUpdate", "intervalWeek");
        SelectValue("ComboScheduleWeeklyUpdate", "daySunday");
        Get<UltraCheckEditor>("CheckScheduleMeters").Checked = false;

        // Saving shows a confirmation message, so the handler runs inside Answering. MsgSave04 is
        // the text that message is expected to show.
        Answering(() => Invoke("ClickButton_SaveSchedulers", null, EventArgs.Empty));

        Assert.Contains(dialogs, d => d.Contains(Res("MsgSave04")));
        // A fresh configuration object reads the stored rows, independent of the form.
        var rows = new QUABERELConfSchedulers(trace);
        rows.GetSchedulers();
        Assert.True(rows.QuaberelSchedulerDiscovery.SchedulerActivated);
        var alert = rows.QuaberelSchedulerAlert;
        Assert.True(alert.SchedulerActivated);
        // The start time is stored as ticks, so it is converted back to HH:mm for the comparison.
        Assert.Equal(("intervalMinute", 15, "07:45"), (alert.SchedulerInterval, alert.SchedulerValue, new DateTime(alert.SchedulerStartTime).ToString("HH:mm")));
        Assert.Equal(("intervalWeek", "daySunday"), (rows.QuaberelSchedulerUpdate.SchedulerInterval, rows.QuaberelSchedulerUpdate.SchedulerWeek));
        // Unchecking overrides the activated meters row that Register wrote.
        Assert.False(rows.QuaberelSchedulerMeter.SchedulerActivated);
        Assert.Contains(server.Requests, r => r.Contains("SetSchedulers"));
        // Collects the alert* elements of the single Agent that the server stored, keyed by local
        // name.
        var sent = server.State.Descendants("Agent").Single().Descendants().Where(e => e.Name.LocalName.StartsWith("alert")).ToDictionary(e => e.Name.LocalName, e => e.Value);
        Assert.Equal("true", sent["alertActivated"]);
        Assert.Equal("15", sent["alertValue"]);

        // The rows come back into the fields.
        form.Dispose();
        // Reopening the page shows that the stored rows are read back into the controls.
        Open(FormAgent.PageView.Scheduling);
        Assert.True(Get<UltraCheckEditor>("CheckScheduleAlert").Checked);
        Assert.Equal("intervalMinute", Get<UltraComboEditor>("ComboScheduleIntervalAlert").Value);
        Assert.Equal("15", Get<UltraMaskedEdit>("TextScheduleValueAlert").Text);
        Assert.Equal("07:45", Get<UltraMaskedEdit>("TextScheduleTimeAlert").Text);
        Assert.Equal("daySunday", Get<UltraComboEditor>("ComboScheduleWeeklyUpdate").Value);
        Assert.False(Get<UltraCheckEditor>("CheckScheduleMeters").Checked);
    }

    [Fact]
    public void ServiceControlIsWindowsOnly()
    {
        Open(FormAgent.PageView.Service);
        // On Mono the service controller finds no service: Install is offered, and it runs
        // InstallUtil from its Windows folder, which is not there.
        Assert.Equal(Res("ServiceNotInstalled"), Get<UltraTextEditor>("TextServiceStatus").Text);
        Assert.Equal(Res("ButtonInstall"), Get<UltraButton>("ButtonServiceInstall").Text);
        Assert.False(Get<UltraButton>("ButtonServiceStart").Enabled);
        // MethodInfo.Invoke wraps the handler's exception, so the inner exception is the one
        // checked.
        var thrown = Assert.Throws<TargetInvocationException>(() => Invoke("ClickButton_ServiceInstall", null, EventArgs.Empty));
        Assert.IsType<Win32Exception>(thrown.InnerException);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void MibWalkWritesThePrinterToItsFile(int versionIndex)
    {
        var user = new SnmpSim.V3User { Name = "walker", AuthProto = "SHA", AuthKey = "authpass01", PrivProto = "AES", PrivKey = "privpass01" };
        using var printer = new SnmpSim(WalkData(), new[] { "127.0.0.51" }, user);
        Open(FormAgent.PageView.Information);
        Item("KeyMibwalk");
        Get<IpAddressInput.IpAddressControl>("TextMibIpAddress2").stringIP = "127.0.0.51";
        Get<UltraComboEditor>("ComboSnmpVersion").SelectedIndex = versionIndex;
        Get<UltraTextEditor>("TextMibCommunity").Text = "generic";
        Get<UltraTextEditor>("TextUserName").Text = user.Name;
        // Matches the single recording that WalkData provides.
        Get<UltraTextEditor>("TextContextName").Text = "generic";
        Get<UltraComboEditor>("ComboboxAuthentication").Value = "SHA1";
        Get<UltraTextEditor>("TextAuthenticationPassword").Text = user.AuthKey;
        Get<UltraComboEditor>("ComboboxPrivacy").Value = "AES128";
        Get<UltraTextEditor>("TextPrivacyPassword").Text = user.PrivKey;
        Get<UltraNumericEditor>("TextMibTimeout").Value = 1000;
        Get<UltraNumericEditor>("TextMibRetries").Value = 1;

        // The button runs this on a BackgroundWorker; here it runs on the window's thread, where
        // the answering timer answers its save dialog.
        FormAgent.mibWalkIP = Get<IpAddressInput.IpAddressControl>("TextMibIpAddress2").stringIP;
        Answering(() => Invoke("StartMibwalk", Get<BackgroundWorker>("bwMibWalk"), new DoWorkEventArgs(null)));

        // The recorded dialogs are the failure message, so an error dialog shows up in the test
        // output.
        Assert.True(File.Exists(Path.Combine(work, "127.0.0.51.txt")), string.Join("\n", dialogs));
        string walk = File.ReadAllText(Path.Combine(work, "127.0.0.51.txt"));
        // Walk lines take the form "n: oid|value".
        Assert.Contains("1: 1.3.6.1.2.1.1.1.0|", walk);
        Assert.Contains("Generic Laser Printer GL-100", walk);
        Assert.Contains("1.3.6.1.2.1.43.5.1.1.17.1|", walk);
        Assert.Contains("End", walk);
    }

    [Fact]
    public void ConfigFileShowsTheTables()
    {
        Open(FormAgent.PageView.Information);
        Item("KeyConfigFile");
        string text = Get<TextBox>("txtConfigFile").Text;
        // Both values come from the rows Register wrote, so the text shows the stored tables.
        Assert.Contains(server.Address, text);
        Assert.Contains("intervalWeek", text);
        Assert.True(Get<Infragistics.Win.UltraWinTabControl.UltraTabControl>("TabControlApp").Tabs["TabConfigFile"].Visible);
    }

    [Fact]
    public void EulaShowsTheServersText()
    {
        Open(FormAgent.PageView.Information);
        Answering(() => Item("KeyEula"));
        // The server keeps the EULA as base64-encoded UTF-8. The dialog entry must come from
        // MessageEula and contain the decoded text.
        string eula = Encoding.UTF8.GetString(Convert.FromBase64String((string)server.State.Root.Element("Eula")));
        Assert.Contains(dialogs, d => d.StartsWith("MessageEula") && d.Contains(eula));
    }

    [Fact]
    public void UpdateDownloadsTheNewerVersionFromTheServer()
    {
        var current = new Version(FileVersionInfo.GetVersionInfo(Path.Combine(bin, "QUABERELAgent.exe")).FileVersion);
        // The version is one revision above the installed executable, so the update check finds it
        // newer.
        var newer = new Version(current.Major, current.Minor, current.Build, current.Revision + 1);
        // "Update" is tracked only when it is created here. It is tracked before the version
        // folder, so the reverse deletion order works.
        if (!Directory.Exists(Path.Combine(bin, "Update"))) Track("Update");
        Track(Path.Combine("Update", "V" + newer));
        // Also tracked in bin, so Dispose removes the file there if it appears.
        Track("AgentPagesBProbe.txt");
        ServeUpdate(newer, "AgentPagesBProbe.txt");
        Open(FormAgent.PageView.Information);

        // Yes to "update available", No to "start the new version".
        Answering(() => Item("KeyUpdate"), DialogResult.Yes, DialogResult.No);

        Assert.Contains(dialogs, d => d.Contains(Res("UpdateAvailable")));
        Assert.Contains(dialogs, d => d.Contains(Res("StartVersion")));
        // The zip's single file is unpacked into the folder for the new version.
        Assert.True(File.Exists(Path.Combine(bin, "Update", "V" + newer, "AgentPagesBProbe.txt")));
    }

    [Fact]
    public void ToolsDownloadComesFromTheServerThroughTheProxy()
    {
        // The tools address is a fixed outside name: the agent's proxy setting points it at a
        // proxy on loopback that fetches from the server stand-in.
        string folder = Path.Combine(server.FilesDir, "download", "quaberel_tools");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "QUABEREL Tools.zip"), "tools");
        using var proxy = new LoopbackProxy(server.Address);
        var settings = new QUABERELConfProxy(trace);
        // Loads the current settings first, so SetProxy writes them back with only the proxy
        // fields changed.
        settings.GetProxy();
        settings.ProxyUsed = true;
        settings.ProxyName = "127.0.0.52";
        settings.ProxyPort = proxy.Port;
        settings.SetProxy();
        Open(FormAgent.PageView.Information);

        Answering(() =>
        {
            Item("KeyQUABERELTools");
            var wait = Stopwatch.StartNew();
            // Pumps messages so the timer can tick and the download can finish. The loop stops at
            // the completion message or after 30 seconds.
            while (!dialogs.Any(d => d.Contains(Res("QUABERELToolsDownloadMsg"))) && wait.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        });

        // The file is saved through the dialog, which starts in work.
        Assert.Equal("tools", File.ReadAllText(Path.Combine(work, "QUABEREL Tools.zip")));
        // The proxy got exactly one request: the outside address, with the space in the file name
        // escaped.
        Assert.Equal("http://downloads.example/download/quaberel_tools/QUABEREL%20Tools.zip", proxy.Requested.Single());
    }

    private void Open(FormAgent.PageView page)
    {
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        using (new DialogCloser())
        {
            form = new FormAgent((int)page, "", "", trace, services.BuildServiceProvider().GetRequiredService<IApi>());
            form.Show();
        }
        // Twenty DoEvents passes let the page's queued load messages run before the test touches
        // its controls.
        for (int i = 0; i < 20; i++) Application.DoEvents();
    }

    /// <summary>
    /// GetField returns null for an unknown name, so a misspelt field fails with
    /// NullReferenceException.
    /// </summary>
    private T Get<T>(string field) =>
        (T)typeof(FormAgent).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

    /// <summary>
    /// Tests compare against the resource text the form itself shows, not against a literal.
    /// </summary>
    private static string Res(string name) =>
        (string)typeof(FormAgent).Assembly.GetType("QUABEREL.Properties.Resources").GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

    private void Invoke(string handler, params object[] args) =>
        typeof(FormAgent).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);

    private void Item(string key)
    {
        var bar = Get<UltraExplorerBar>("ultraExplorerBar1");
        // Builds the click arguments for an item in the KeyTools group, so every item a test
        // clicks must belong to that group.
        Invoke("ultraExplorerBar1_ItemClick", bar, new ItemEventArgs(bar.Groups["KeyTools"].Items[key]));
    }

    private void SelectValue(string combo, string value)
    {
        var editor = Get<UltraComboEditor>(combo);
        // Single throws unless exactly one item carries that data value.
        editor.SelectedIndex = Enumerable.Range(0, editor.Items.Count).Single(i => (string)editor.Items[i].DataValue == value);
    }

    /// <summary>
    /// Runs the action while a timer answers each dialog it opens: a file dialog is saved as
    /// offered, a yes/no question gets the next of the given answers (Yes when none is left), any
    /// other window is closed with OK. Each dialog's type and texts are kept in dialogs.
    /// </summary>
    private void Answering(Action action, params DialogResult[] answers)
    {
        var queue = new Queue<DialogResult>(answers);
        // A dialog can stay open across several ticks, for example until its queued Save click
        // runs. This set ensures it is recorded and answered only once.
        var seen = new HashSet<Form>();
        // A WinForms timer ticks on the window's thread only while messages are pumped, for
        // example inside a modal ShowDialog or a DoEvents loop.
        using var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && !seen.Contains(f)).ToList())
            {
                seen.Add(dialog);
                // Text boxes keep their text untrimmed, other controls are trimmed, and empty
                // texts are dropped.
                string texts = string.Join("|", Controls(dialog).Select(c => c is RichTextBox || c is TextBox ? c.Text : c.Text.Trim()).Where(t => t.Length > 0));
                dialogs.Add(dialog.GetType().Name + "|" + dialog.Text + "|" + texts);
                // The "&" mnemonic marker is removed before comparing, so "&Save" also counts.
                Button save = Controls(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save");
                if (save != null)
                    dialog.BeginInvoke((Action)save.PerformClick);
                else if (dialog is QUABEREL.Agent.Messages.MessageYesNo)
                    dialog.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.Yes;
                else
                    dialog.DialogResult = DialogResult.OK;
            }
        };
        timer.Start();
        action();
        timer.Stop();
    }

    /// <summary>
    /// Walks depth-first and lists each parent before its children.
    /// </summary>
    private static IEnumerable<Control> Controls(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

    private string Track(string name)
    {
        string path = Path.Combine(bin, name);
        created.Add(path);
        created.Add(path + ".bak");
        return path;
    }

    /// <summary>generic.snmprec alone, so the v3 context is "generic".</summary>
    private string WalkData()
    {
        // The folder holds only this recording, which makes "generic" the only context.
        string dir = Path.Combine(work, "printers");
        Directory.CreateDirectory(dir);
        File.Copy(Path.Combine(SnmpSim.PrintersDir, "generic.snmprec"), Path.Combine(dir, "generic.snmprec"));
        return dir;
    }

    /// <summary>The update manifest and its zip, holding one file, for the given version.</summary>
    private void ServeUpdate(Version version, string file)
    {
        // The updater looks for files under updatev2/Agent/Core/<major version>.
        string folder = Path.Combine(server.FilesDir, "updatev2", "Agent", "Core", version.Major.ToString());
        string source = Path.Combine(work, "zip");
        Directory.CreateDirectory(folder);
        Directory.CreateDirectory(source);
        File.WriteAllText(Path.Combine(source, file), "new");
        ZipFile.CreateFromDirectory(source, Path.Combine(folder, "AgentPagesB.zip"));
        // The manifest name is read from a private field of the updater class, so it matches the
        // name the updater requests.
        string manifest = (string)typeof(MiraVan).GetField("sUpdateUrlFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new MiraVan(false));
        new XElement("app", new XElement("version", version.ToString()), new XElement("file", file + "|file|"), new XElement("zip", "AgentPagesB.zip"))
            .Save(Path.Combine(folder, manifest));
    }

    /// <summary>
    /// Registers the agent on the stand-in and stores it in the .dtb files, with a weekly meters
    /// schedule.
    /// </summary>
    private void Register()
    {
        // The configuration is converted into the database before any rows are written.
        new SQLLiteDatabase().ConvertConfigToDatabase();
        var active = new ActiveServer { ServerName = server.Address, ServerProtocol = "http" };
        var link = new ElmeFen(trace);
        // Registration fills agentID and customerName, which are stored below.
        link.RegisterAgent(active, "PUK-0001");

        var agent = new QUABERELConfAgent(trace);
        // Loads the stored row first, so SetServer keeps the columns that are not set here.
        agent.GetServer();
        agent.AgentServer = server.Address;
        agent.AgentIsRegistered = true;
        agent.AgentId = link.agentID;
        agent.AgentName = link.customerName;
        agent.AgentPukCode = "PUK-0001";
        agent.SetServer();
        new QUABERELConfSettings(trace).SetLanguage("lngUS");

        var schedulers = new QUABERELConfSchedulers(trace);
        schedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler { SchedulerType = 2, SchedulerActivated = true, SchedulerInterval = "intervalWeek", SchedulerValue = 1, SchedulerStartTime = DateTime.Today.AddHours(8).Ticks, SchedulerWeek = "dayFriday" });
        schedulers.SetSchedulers();
        // TypeDate 7: date of the last local save, after the server's, so the local settings stay.
        new QUABERELConfLastDate(trace).SetLastDate(7, DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>
    /// An HTTP proxy on 127.0.0.52 that answers each GET for an outside address with the same path
    /// fetched from the server stand-in.
    /// </summary>
    private sealed class LoopbackProxy : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which Port then reports.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Parse("127.0.0.52"), 0);
        private readonly string target;

        public LoopbackProxy(string target)
        {
            this.target = target;
            listener.Start();
            // A background thread does not keep the test process alive after the run.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
        public List<string> Requested { get; } = new();

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // Handles one request per connection and answers with "Connection: close".
                    using var client = listener.AcceptTcpClient();
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    // The request line's second token is the absolute URL that a client sends to a
                    // proxy.
                    string url = reader.ReadLine().Split(' ')[1];
                    // Skips the header lines up to the blank line that ends them.
                    while (reader.ReadLine()?.Length > 0) { }
                    // Requested is also read on the test thread, so additions are locked.
                    lock (Requested) Requested.Add(url);
                    // Only the path and query are kept, and the host is replaced by the server
                    // address.
                    byte[] body = new WebClient().DownloadData("http://" + target + new Uri(url).PathAndQuery);
                    byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        /// <summary>
        /// Stopping the listener makes AcceptTcpClient throw, which ends the Serve loop.
        /// </summary>
        public void Dispose() => listener.Stop();
    }
}
