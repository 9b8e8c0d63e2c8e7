using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL;
using QUABEREL.Agent;
using QUABEREL.Config;
using Quaberel.Tests.Support;
using Xunit;
using ElmeFen = QUABEREL.Communication.ElmeFen;

namespace Quaberel.Tests;

/// <summary>
/// The Agent window's pages Information, Communication and Settings: the handlers their buttons
/// call, on an agent registered on the server stand-in, with the window's dialogs answered.
/// Needs a display (xvfb-run).
/// </summary>
[Collection("bin")]
public class AgentPagesATests : IDisposable
{
    private static readonly string[] DtbFiles =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    private readonly string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    private readonly string work = Path.Combine(Path.GetTempPath(), "AgentPagesATests-" + Guid.NewGuid().ToString("N"));
    private readonly ServerStub server = new ServerStub();
    private readonly AppTrace trace = new AppTrace();
    private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
    private readonly FormAgent form;
    /// <summary>Messages of the dialogs the window opened, in order.</summary>
    private readonly List<string> dialogs = new List<string>();

    public AgentPagesATests()
    {
        Directory.CreateDirectory(work);
        foreach (var name in DtbFiles)
            if (File.Exists(Path.Combine(bin, name)))
                File.Move(Path.Combine(bin, name), Path.Combine(work, name));
        trace.StartTrace(work, "AgentPagesATests", 0, false);

        new SQLLiteDatabase().ConvertConfigToDatabase();
        var active = new ActiveServer { ServerName = server.Address, ServerProtocol = "http" };
        var link = new ElmeFen(trace);
        link.RegisterAgent(active, "PUK-0001");
        var agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        agent.AgentServer = active.ServerName;
        agent.AgentIsRegistered = true;
        agent.AgentId = link.agentID;
        agent.AgentName = link.customerName;
        agent.AgentPukCode = "PUK-0001";
        agent.SetServer();
        new QUABERELConfSettings(trace).SetLanguage("lngUS");
        new QUABERELConfLastDate(trace).SetLastDate(7, DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));

        using (new DialogCloser()) { form = new FormAgent(0, "", "", trace, null); form.Show(); }
        for (int i = 0; i < 20; i++) Application.DoEvents();
    }

    public void Dispose()
    {
        form.Dispose();
        Thread.CurrentThread.CurrentUICulture = uiCulture;
        trace.StopTrace();
        server.Dispose();
        foreach (var name in DtbFiles)
        {
            File.Delete(Path.Combine(bin, name));
            if (File.Exists(Path.Combine(work, name)))
                File.Move(Path.Combine(work, name), Path.Combine(bin, name));
        }
        Directory.Delete(work, true);
    }

    [Fact]
    public void RangeRowsAreCheckedAndCounted()
    {
        AddRow("range", "127.0.0.1", "127.0.0.10");
        AddRow("range", "127.0.0.20", "127.0.0.10");
        AddRow("range", "127.0.0.1", "");
        AddRow("ip", "127.0.0.5", "");
        AddRow("host", "", "");
        var rows = Rows();

        Assert.Equal(new[] { "", "!", "!", "", "!" }, rows.Select(r => (string)r["KeyWithError"]));
        Assert.Equal(10u, Call("CalculateNumberRange", rows[0]));
        Assert.Equal(0u, Call("CalculateNumberRange", rows[1]));

        // Save refuses the rows marked with '!' with the code's message.
        Assert.False((bool)Answered(() => Call("SaveSettings"), DialogResult.OK));
        Assert.Equal(new[] { "The settings contain errors: check the rows marked with '!'." }, dialogs);
    }

    [Fact]
    public void LanguageChangeIsSavedAndTranslatesThePages()
    {
        Get<UltraComboEditor>("comboBoxLanguage").Value = "lngFR";

        Assert.Equal("lngFR", new QUABERELConfSettings(trace).GetLanguage());
        Assert.Equal("Client", Get<UltraLabel>("LabelCustomerName").Text);
    }

    [Fact]
    public void SaveProxyStoresItAndSendsTheCommunication()
    {
        Get<UltraCheckEditor>("CheckProxyUsed").Checked = true;
        Get<UltraTextEditor>("TextProxyServerName").Text = "127.0.0.9";
        Get<UltraTextEditor>("TextProxyServerPort").Text = "3128";

        Answered(() => Call("ClickButton_SaveProxy", null, EventArgs.Empty), DialogResult.OK);

        var proxy = new QUABERELConfProxy(trace);
        proxy.GetProxy();
        Assert.True(proxy.ProxyUsed);
        Assert.Equal("127.0.0.9", proxy.ProxyName);
        Assert.Equal(3128, proxy.ProxyPort);
        Assert.Contains(server.Requests, r => r.Contains("\tSetCommunication\t"));
        Assert.Equal(new[] { "The communication settings were saved." }, dialogs);
    }

    [Fact]
    public void RowsFilledInTheGridAreSavedAndSentWithTheSettings()
    {
        ShowSettings();
        AddRowInGrid(1, "127.0.0.5", null);
        AddRowInGrid(0, "127.0.0.1", "127.0.0.10");
        AddRowInGrid(2, "printer.local", null);
        // The first row's list opened and left without a pick: the row keeps its type.
        Edit(((DataGridView)Get<UltraGrid>("DatagridCollection")).Rows[0].Cells["KeyType"], combo => Raise(combo, "OnDropDown"));
        Get<UltraTextEditor>("TextSnmpCommunity").Text = "fleet";

        Assert.True((bool)Answered(() => Call("SaveSettings"), DialogResult.OK));

        var settings = new QUABERELConfSettings(trace);
        settings.GetParameter();
        settings.GetCollections();
        Assert.Equal("fleet", settings.QuaberelParameter.Community);
        Assert.Equal(new[] { "1 127.0.0.5- public", "0 127.0.0.1-127.0.0.10 public", "2 printer.local- public" },
            settings.QUABERELCollection.Cast<IPCollection>().Select(c => c.ObjectType + " " + c.StartIp + "-" + c.EndIp + " " + c.SnmpCommunity));
        Assert.Contains(server.Requests, r => r.Contains("\tSetSettings\t"));
        Assert.Contains("printer.local", File.ReadAllText(Path.Combine(server.DataDir, "state.xml")));
        Assert.Equal(new[] { "The settings were saved." }, dialogs);
    }

    [Fact]
    public void CsvSavedRowsLoadBack()
    {
        string csv = Path.Combine(work, "ranges.csv");
        AddRow("range", "127.0.0.1", "127.0.0.10");
        AddRow("host", "printer.local", "");
        Call("AddRow", "ip", "127.0.0.5", "", 2000, 3, 3, "", "user", "ctx", "SHA1", "secret", "AES128", "secret2");
        var saved = Rows().Select(Csv).ToArray();

        Answered(() => Call("ButtonIPSave_Click", null, EventArgs.Empty), DialogResult.OK, csv);
        Get<UltraDataSource>("DatasourceCollection").Rows.Clear();
        Answered(() => Call("ButtonIPLoad_Click", null, EventArgs.Empty), DialogResult.No, csv);

        Assert.Equal(3, File.ReadAllLines(csv).Length);
        Assert.Equal(saved, Rows().Select(Csv));
        Assert.Equal("SNMP v3, user, ctx, SHA1, AES128", Rows()[2]["KeyInfo"]);
    }

    [Fact]
    public void RowSnmpIsSetThroughFormSnmpAndRowsAreDeleted()
    {
        ShowSettings();
        AddRow("range", "127.0.0.1", "127.0.0.10");
        AddRow("ip", "127.0.0.5", "");
        var grid = Get<UltraGrid>("DatagridCollection");

        Answered(() => Call("DatagridCollection_ClickCellButton", grid, new CellEventArgs(grid.Rows[0].Cells["KeySettings"])), DialogResult.Yes,
            prepare: snmp =>
            {
                Field<UltraComboEditor>(snmp, "ComboSnmpVersion").SelectedIndex = 2;
                Field<UltraTextEditor>(snmp, "TextUserName").Text = "user";
                Field<UltraComboEditor>(snmp, "ComboboxAuthentication").Value = "SHA1";
                Field<UltraTextEditor>(snmp, "TextAuthenticationPassword").Text = "authpass";
                Field<UltraComboEditor>(snmp, "ComboboxPrivacy").Value = "AES128";
                Field<UltraTextEditor>(snmp, "TextPrivacyPassword").Text = "privpass";
                Field<UltraButton>(snmp, "ButtonOK").PerformClick();
            });
        // Reopened on its stored passwords: authentication set to None and back leaves both password
        // boxes empty, and they must take new passwords.
        bool editable = false;
        Answered(() => Call("DatagridCollection_ClickCellButton", grid, new CellEventArgs(grid.Rows[0].Cells["KeySettings"])), DialogResult.Yes,
            prepare: snmp =>
            {
                Field<UltraComboEditor>(snmp, "ComboboxAuthentication").Value = "None";
                Field<UltraComboEditor>(snmp, "ComboboxAuthentication").Value = "SHA1";
                Field<UltraComboEditor>(snmp, "ComboboxPrivacy").Value = "AES128";
                editable = !Field<UltraTextEditor>(snmp, "TextAuthenticationPassword").ReadOnly && !Field<UltraTextEditor>(snmp, "TextPrivacyPassword").ReadOnly;
                Field<UltraButton>(snmp, "ButtonCancel").PerformClick();
            });
        Assert.True(editable);
        // The delete button clicked with the mouse: the grid makes its cell current, then raises the click.
        var button = grid.GetCellDisplayRectangle(grid.Columns["KeyDelete"].Index, 1, false);
        Answered(() => typeof(DataGridView).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, button.X + 5, button.Y + 5, 0) }), DialogResult.Yes);

        Assert.Equal(0, grid.HorizontalScrollingOffset); // the '!' and Type columns are still in view
        var row = Assert.Single(Rows());
        Assert.Equal("SNMP v3, user, SHA1, AES128", row["KeyInfo"]);
        Assert.Equal(new object[] { 3, "", "user", "SHA1", "authpass", "AES128", "privpass" },
            new[] { "KeySnmpVersion", "KeyCommunity", "KeyUserName", "KeyAuthenticationAlgorithm", "KeyAuthenticationPassword", "KeyEncryptionAlgorithm", "KeyEncryptionPassword" }.Select(k => row[k]));
    }

    [Fact]
    public void LeavingSettingsWithChangesAsksAndNoDropsThem()
    {
        var bar = Get<Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar>("ultraExplorerBar1");
        ShowSettings();
        Call("ButtonIPAdd_Click", null, EventArgs.Empty);

        Answered(() => Call("ultraExplorerBar1_SelectedGroupChanged", bar, new Infragistics.Win.UltraWinExplorerBar.GroupEventArgs(bar.Groups["KeyInformation"])), DialogResult.No);

        Assert.Equal(new[] { "The settings were changed. Save them?" }, dialogs);
        Assert.Empty(Rows());
    }

    [Fact]
    public void OldUrlIsRestored()
    {
        var agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        agent.CreateTemporaryTableForUrl();
        new QUABERELConfAgent(trace).SetServerName("127.0.0.1:1");
        Call("LoadMainInformation");
        var button = Get<UltraButton>("ButtonRestoreOldUrl");
        Assert.True(button.Visible);

        Answered(() => Call("ButtonRestoreOldUrl_Click", null, EventArgs.Empty), DialogResult.Yes);

        agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        Assert.Equal(server.Address, agent.AgentServer);
        Assert.Equal("", agent.GetOldUrlName());
        Assert.False(button.Visible);
    }

    private static string Csv(UltraDataRow r) =>
        string.Join(";", new[] { "KeyType", "KeyFrom", "KeyTo", "KeySnmpVersion", "KeySnmpRetries", "KeySnmpTimeout", "KeyCommunity", "KeyUserName", "KeyContext", "KeyAuthenticationAlgorithm", "KeyEncryptionAlgorithm" }.Select(k => Convert.ToString(r[k])));

    private void AddRow(string type, string from, string to) =>
        Call("AddRow", type, from, to, 1500, 2, 1, "public", "", "", "", "", "", "");

    private void ShowSettings()
    {
        var bar = Get<Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar>("ultraExplorerBar1");
        Call("ultraExplorerBar1_SelectedGroupChanged", bar, new Infragistics.Win.UltraWinExplorerBar.GroupEventArgs(bar.Groups["KeySettings"]));
    }

    /// <summary>Adds a row with the page's button and fills it in the grid as a user does: types From, picks the type in the cell's list, types To.</summary>
    private void AddRowInGrid(int type, string from, string to)
    {
        Call("ButtonIPAdd_Click", null, EventArgs.Empty);
        Application.DoEvents();
        var grid = (DataGridView)Get<UltraGrid>("DatagridCollection");
        var row = grid.Rows[grid.Rows.Count - 1];
        Edit(row.Cells["KeyFrom"], box => box.Text = from);
        Edit(row.Cells["KeyType"], combo =>
        {
            Raise(combo, "OnDropDown");
            ((ComboBox)combo).SelectedIndex = type;
            Raise(combo, "OnSelectionChangeCommitted");
        });
        if (to != null) Edit(row.Cells["KeyTo"], box => box.Text = to);
    }

    /// <summary>Raises what a click on a list's button (OnDropDown) or on one of its items (OnSelectionChangeCommitted) raises in Mono's ComboBox.</summary>
    private static void Raise(Control combo, string method) =>
        typeof(ComboBox).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });

    private static void Edit(DataGridViewCell cell, Action<Control> edit)
    {
        cell.DataGridView.CurrentCell = cell;
        cell.DataGridView.BeginEdit(true);
        edit(cell.DataGridView.EditingControl);
        cell.DataGridView.EndEdit();
    }

    private UltraDataRow[] Rows() => Get<UltraDataSource>("DatasourceCollection").Rows.Cast<UltraDataRow>().ToArray();

    private T Get<T>(string field) =>
        (T)typeof(FormAgent).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

    private static T Field<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    private static T Private<T>(object o, string field) =>
        (T)typeof(FileDialog).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    private object Call(string method, params object[] args)
    {
        var found = typeof(FormAgent).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
            .Single(m => m.Name == method && m.GetParameters().Length == args.Length
                && m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
        return found.Invoke(form, args);
    }

    /// <summary>
    /// Runs an action of the window, closing each modal dialog it opens with the given answer and
    /// noting its message.
    /// </summary>
    private object Answered(Func<object> action, DialogResult answer, string file = null, Action<Form> prepare = null)
    {
        using var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                if (open != form && open.Modal)
                {
                    if (file != null && open.GetType().Name == "DialogForm")
                    {
                        // Mono's file dialog: type the name and press its Open/Save button.
                        FileDialog dialog = open.Text.StartsWith("Save") ? Get<SaveFileDialog>("saveFileDialog1") : Get<OpenFileDialog>("openFileDialog1");
                        Private<Control>(dialog, "fileNameComboBox").Text = file;
                        Private<Button>(dialog, "openSaveButton").PerformClick();
                        continue;
                    }
                    if (prepare != null && open is FormSnmp)
                    {
                        prepare(open);
                        continue;
                    }
                    dialogs.Add(MessageOf(open));
                    open.DialogResult = answer;
                }
        };
        timer.Start();
        return action();
    }

    private static string MessageOf(Form dialog) =>
        (dialog.GetType().GetField("LabelMessage", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog) as Control)?.Text ?? dialog.Text;
}
