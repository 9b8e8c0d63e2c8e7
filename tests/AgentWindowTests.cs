/*
 * Tests that open the Agent window (FormAgent) on each start page after registering an agent
 * against a ServerStub and writing its configuration into the .dtb databases. The window's private
 * editor fields are then read by reflection and compared with the saved values. The constructor
 * moves any existing databases out of bin into a per-test temporary directory. Dispose deletes
 * what the test wrote and moves the originals back. xUnit runs classes of the same collection one
 * at a time, which matters because every test moves files in and out of the shared bin directory.
 */
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL;
using QUABEREL.Agent;
using QUABEREL.Config;
using Quaberel.Tests.Support;
using Xunit;
using ElmeFen = QUABEREL.Communication.ElmeFen;

namespace Quaberel.Tests;

/// <summary>
/// The Agent window (FormAgent) of an agent registered on the server stand-in, opened on each start
/// page; its fields come from the .dtb files beside bin/. Needs a display (xvfb-run).
/// </summary>
[Collection("bin")]
public class AgentWindowTests : IDisposable
{
    /// <summary>
    /// The databases the test replaces; the constructor and Dispose both walk this list, so a file
    /// added here is saved and restored alike.
    /// </summary>
    private static readonly string[] DtbFiles =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    private readonly string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
    /// <summary>
    /// xUnit builds a new instance for each test case, so the GUID gives every case its own work
    /// directory.
    /// </summary>
    private readonly string work = Path.Combine(Path.GetTempPath(), "AgentWindowTests-" + Guid.NewGuid().ToString("N"));
    private readonly ServerStub server = new ServerStub();
    private readonly AppTrace trace = new AppTrace();

    public AgentWindowTests()
    {
        Directory.CreateDirectory(work);
        // Only files that exist are moved; a missing one is just created fresh by the test.
        foreach (var name in DtbFiles)
            if (File.Exists(Path.Combine(bin, name)))
                File.Move(Path.Combine(bin, name), Path.Combine(work, name));
        // The trace writes under the work directory, which is why Dispose stops it before that
        // directory is deleted.
        trace.StartTrace(work, "AgentWindowTests", 0, false);
    }

    public void Dispose()
    {
        trace.StopTrace();
        server.Dispose();
        foreach (var name in DtbFiles)
        {
            // File.Delete does nothing when the file is absent. Removing the test's copy first
            // lets File.Move restore the original, since File.Move without overwrite fails on an
            // existing target.
            File.Delete(Path.Combine(bin, name));
            if (File.Exists(Path.Combine(work, name)))
                File.Move(Path.Combine(work, name), Path.Combine(bin, name));
        }
        Directory.Delete(work, true);
    }

    [Theory]
    [InlineData(FormAgent.PageView.Information, "TabInformation")]
    [InlineData(FormAgent.PageView.Communication, "TabCommunication")]
    [InlineData(FormAgent.PageView.Configuration, "TabSettings")]
    [InlineData(FormAgent.PageView.Scheduling, "TabSchedulers")]
    [InlineData(FormAgent.PageView.Service, "TabService")]
    public void OpensOnStartPageWithFieldsFilled(FormAgent.PageView page, string tab)
    {
        // The databases must be filled before the form is built, because the form reads its fields
        // from them.
        string agentId = RegisterWithCollections();

        FormAgent form;
        // The DialogCloser scope covers only construction and Show and is disposed as soon as Show
        // returns.
        using (new DialogCloser()) { form = new FormAgent((int)page, "", "", trace, null); form.Show(); }
        // Disposes the form at the end of the test even when an assertion throws first.
        using var opened = form;
        // Pumps the message loop so work queued while the form was shown is done before the fields
        // are read.
        for (int i = 0; i < 20; i++) Application.DoEvents();

        var tabs = Get<UltraTabControl>(form, "TabControlApp").Tabs;
        // Exactly one tab stays visible, the one whose key matches the requested start page.
        Assert.Equal(new[] { tab }, tabs.Where(t => t.Visible).Select(t => t.Key));
        Assert.Equal("Test Customer", Get<UltraTextEditor>(form, "TextCustomerName").Text);
        Assert.Equal(server.Address, Get<UltraTextEditor>(form, "TextServerName").Text);
        Assert.Equal(agentId, Get<UltraTextEditor>(form, "TextAgentId").Text);
        Assert.Equal("PUK-0001", Get<UltraTextEditor>(form, "TextPukCode").Text);
        Assert.Equal("lngUS", Get<UltraComboEditor>(form, "comboBoxLanguage").Value);
        Assert.Equal("http", Get<UltraComboEditor>(form, "ComboProtocol").SelectedItem.DisplayText.ToLower());
        Assert.Equal("fleet", Get<UltraTextEditor>(form, "TextSnmpCommunity").Text);
        Assert.Equal(2, Get<UltraDataSource>(form, "DatasourceCollection").Rows.Count);
        Assert.Equal("Number of IP's : 10 / Number of hostname : 1", Get<Infragistics.Win.Misc.UltraLabel>(form, "LabelNumberIPs").Text);
        Assert.True(Get<UltraCheckEditor>(form, "CheckScheduleMeters").Checked);
        Assert.Equal("intervalWeek", Get<UltraComboEditor>(form, "ComboScheduleIntervalMeters").Value);
        Assert.Equal("dayFriday", Get<UltraComboEditor>(form, "ComboScheduleWeeklyMeters").Value);
        // Only non-empty is checked, since the status text depends on the machine running the
        // test.
        Assert.NotEqual("", Get<UltraTextEditor>(form, "TextServiceStatus").Text);
        form.Close();
    }

    /// <summary>
    /// GetField looks only for non-public instance fields declared on FormAgent. A misspelled name
    /// makes it return null, and the call then throws.
    /// </summary>
    private static T Get<T>(Form form, string field) =>
        (T)typeof(FormAgent).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

    /// <summary>
    /// Registers the agent on the stand-in with its PUK code, stores it in the .dtb files with two
    /// collections and a weekly meters schedule, saved after the server's configuration so they stay.
    /// </summary>
    private string RegisterWithCollections()
    {
        new SQLLiteDatabase().ConvertConfigToDatabase();
        var server = new ActiveServer { ServerName = this.server.Address, ServerProtocol = "http" };
        var link = new ElmeFen(trace);
        // Registration fills link.agentID and link.customerName, which are copied into the agent
        // record below.
        link.RegisterAgent(server, "PUK-0001");

        var agent = new QUABERELConfAgent(trace);
        // Loads the stored record so that only the fields set next change before SetServer writes
        // it back.
        agent.GetServer();
        agent.AgentServer = server.ServerName;
        agent.AgentIsRegistered = true;
        agent.AgentId = link.agentID;
        agent.AgentName = link.customerName;
        agent.AgentPukCode = "PUK-0001";
        agent.SetServer();

        var settings = new QUABERELConfSettings(trace);
        settings.SetLanguage("lngUS");
        // The same read, change and write pattern keeps the other stored parameters intact while
        // Community becomes fleet.
        settings.GetParameter();
        settings.QuaberelParameter.Community = "fleet";
        settings.SetParameter();
        settings.QUABERELCollection.Add(new IPCollection { ObjectType = 0, StartIp = "127.0.0.1", EndIp = "127.0.0.10", SnmpTimeout = 1500, SnmpRetries = 2, SnmpVersion = 2, SnmpCommunity = "public", SnmpSecurity = "" });
        settings.QUABERELCollection.Add(new IPCollection { ObjectType = 2, StartIp = "printer.local", EndIp = "", SnmpTimeout = 1500, SnmpRetries = 2, SnmpVersion = 1, SnmpCommunity = "public", SnmpSecurity = "" });
        settings.SetCollections();

        var schedulers = new QUABERELConfSchedulers(trace);
        // A weekly meters schedule on Friday at 08:00 today, which the window should show as the
        // checked weekly meters schedule.
        schedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler { SchedulerType = 2, SchedulerActivated = true, SchedulerInterval = "intervalWeek", SchedulerValue = 1, SchedulerStartTime = DateTime.Today.AddHours(8).Ticks, SchedulerWeek = "dayFriday" });
        schedulers.SetSchedulers();

        // TypeDate 7: date of the last local save.
        new QUABERELConfLastDate(trace).SetLastDate(7, DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
        // The id is returned so the test can compare it with the window's agent id field.
        return link.agentID;
    }
}
