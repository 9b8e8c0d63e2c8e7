/*
 * Tests the configuration classes against their .dtb databases. The constructor moves any existing
 * files into a temporary folder for each test, each test then builds fresh databases with
 * ConvertConfigToDatabase, and Dispose deletes what the test created and moves the kept files
 * back. Values are written through one config object and read back through a new one, so each
 * assertion checks what reached the database rather than what an object holds in memory. Execute
 * opens the files directly with raw SQL to give them an older layout before a conversion. Tests in
 * the "bin" collection don't run in parallel with each other, which they need because they share
 * one directory.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using CalviLor.Client;
using QUABEREL.Config;
using Quaberel.DataCollectionIntelligence.Functions;
using Xunit;

namespace Quaberel.Tests;

// The config classes keep their .dtb files beside GaldeRex.dll (bin/): each test starts from none.
[Collection("bin")]
public class ConfigTests : IDisposable
{
    /// <summary>
    /// The database files that setup moves aside and cleanup deletes and restores; a file missing
    /// from this list would carry over from one test to the next.
    /// </summary>
    private static readonly string[] Files =
        { "QUABERELServer.dtb", "QUABERELSettings.dtb", "QUABERELSchedulers.dtb", "QUABERELIp.dtb", "QUABERELDate.dtb" };

    /// <summary>
    /// The directory of the assembly that defines SQLLiteDatabase; every path to a .dtb file here
    /// is built from it.
    /// </summary>
    private readonly string dir = Path.GetDirectoryName(typeof(SQLLiteDatabase).Assembly.Location);
    /// <summary>
    /// One trace object, started in the constructor, is handed to every config object a test
    /// creates.
    /// </summary>
    private readonly AppTrace trace = new AppTrace();
    /// <summary>Where the .dtb files found beside the assemblies wait for the end of the test.</summary>
    private readonly string kept = Path.Combine(Path.GetTempPath(), "ConfigTests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The files are moved, not copied, so each test starts with none of them and
    /// ConvertConfigToDatabase runs as if for the first time.
    /// </summary>
    public ConfigTests()
    {
        Directory.CreateDirectory(kept);
        foreach (string file in Files)
            if (File.Exists(Path.Combine(dir, file)))
                File.Move(Path.Combine(dir, file), Path.Combine(kept, file));
        // Level 2 writes no trace file.
        trace.StartTrace(Path.Combine(dir, "Traces"), "ConfigTests", 2, false);
    }

    /// <summary>
    /// The test's files are deleted before the kept ones come back, because File.Move throws when
    /// its destination already exists.
    /// </summary>
    public void Dispose()
    {
        DeleteFiles();
        foreach (string file in Files)
            if (File.Exists(Path.Combine(kept, file)))
                File.Move(Path.Combine(kept, file), Path.Combine(dir, file));
        // Deleted recursively: the folder is empty by now unless a move back failed.
        Directory.Delete(kept, true);
    }

    /// <summary>
    /// File.Delete does nothing for a missing file, so this works when a test created only some of
    /// the five.
    /// </summary>
    private void DeleteFiles()
    {
        foreach (string file in Files)
            File.Delete(Path.Combine(dir, file));
    }

    private void Execute(string file, string sql)
    {
        // One connection for each statement, disposed at once, so no handle stays open when the
        // config classes next open the same file.
        using (var connection = new SqliteConnection("Version=3,busy_timeout=1000,uri=file:" + dir + "\\" + file))
        {
            connection.Open();
            IDbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }
    }

    [Fact]
    public void ConvertCreatesTheDatabasesAndASecondCallKeepsThem()
    {
        // On an empty directory the first conversion returns false and creates all five files.
        Assert.False(new SQLLiteDatabase().ConvertConfigToDatabase());
        Assert.All(Files, file => Assert.True(File.Exists(Path.Combine(dir, file)), file));

        var agent = new QUABERELConfAgent(trace);
        agent.GetServer();
        agent.AgentServer = "http://127.0.0.1:8080/";
        agent.AgentIsRegistered = true;
        agent.AgentId = "agent-1";
        agent.AgentName = "Fleet";
        agent.AgentPukCode = "1234";
        agent.SetServer();
        var proxy = new QUABERELConfProxy(trace) { ProxyUsed = true, ProxyName = "127.0.0.1", ProxyPort = 3128 };
        proxy.SetProxy();
        new QUABERELConfIPs(trace) { QuaberelIPs = { new QUABERELScanIP { ip = "127.0.0.5", community = "public", version = 1, timeout = 1000, retries = 1 } } }.SetIps();

        // A second conversion must keep the rows just written; its return value isn't checked.
        new SQLLiteDatabase().ConvertConfigToDatabase();

        var agentRead = new QUABERELConfAgent(trace);
        agentRead.GetServer();
        Assert.Equal(new object[] { "http://127.0.0.1:8080/", true, "agent-1", "Fleet", "1234" },
            new object[] { agentRead.AgentServer, agentRead.AgentIsRegistered, agentRead.AgentId, agentRead.AgentName, agentRead.AgentPukCode });
        Assert.Equal(new Uri("http://127.0.0.1:3128/"), new QUABERELConfProxy(trace).ReadProxy().Address);
        var settings = new QUABERELConfSettings(trace);
        settings.GetCommunication();
        settings.GetParameter();
        // These are the defaults that the conversion writes, since this test never sets
        // communication or parameters.
        Assert.Equal(("protocolHTTP", 15, "networkRange", 1500), (settings.ElmeFen.Protocol, settings.ElmeFen.Value, settings.QuaberelParameter.Method, settings.QuaberelParameter.SnmpTimeout));
        var ips = new QUABERELConfIPs(trace);
        ips.GetIps();
        Assert.Equal("127.0.0.5", Assert.Single(ips.QuaberelIPs).ip);
        // Each call records the versions of sibling dlls found beside GaldeRex.dll, so these are set after it.
        new QUABERELVersions(trace) { InterfaceVersion = "3.0.0.0", ScanVersion = "3.0.0.1" }.SetVersions();
        var versions = new QUABERELVersions(trace);
        versions.GetVersions();
        Assert.Equal(("3.0.0.0", "3.0.0.1"), (versions.InterfaceVersion, versions.ScanVersion));
        var dates = new QUABERELConfLastDate(trace);
        dates.GetLastDates();
        // The conversion's default value; nothing in this test sets a date.
        Assert.Equal("1900-01-01 00:00:00", dates.LastDateCommunication);
    }

    [Fact]
    public void OldRangesAndHostsBecomeCollectionsByType()
    {
        new SQLLiteDatabase().ConvertConfigToDatabase();
        // A settings file from before Collections: one range, one range with equal ends, one host.
        Execute("QUABERELSettings.dtb", "drop table Collections");
        Execute("QUABERELSettings.dtb", "insert into Ranges (Id, RangeName) values (0, '127.0.0.1-127.0.0.9'), (1, '127.0.0.7-127.0.0.7')");
        Execute("QUABERELSettings.dtb", "insert into Hosts (Id, HostName) values (0, 'localhost')");

        // True here marks a conversion that migrated old rows, unlike the false of a first
        // creation.
        Assert.True(new SQLLiteDatabase().ConvertConfigToDatabase());

        var settings = new QUABERELConfSettings(trace);
        settings.GetCollections();
        // Types are 0 range, 1 IP, 2 host: a range with equal ends becomes a single IP with an
        // empty EndIp, and a host keeps its name in StartIp.
        Assert.Equal(new[] { "0 127.0.0.1-127.0.0.9", "1 127.0.0.7-", "2 localhost-" },
            settings.QUABERELCollection.Select(c => c.ObjectType + " " + c.StartIp + "-" + c.EndIp));
        // Each migrated collection gets the same SNMP settings: timeout 1500, retries 2, version
        // 1, community "public".
        Assert.All(settings.QUABERELCollection, c => Assert.Equal((1500, 2, 1, "public"), (c.SnmpTimeout, c.SnmpRetries, c.SnmpVersion, c.SnmpCommunity)));
        string text = settings.GetCommunicationConfigurationAsText();
        // The text lists collections under one heading for each type, with each entry indented by
        // a tab.
        Assert.Contains("Collection - Range" + Environment.NewLine + "\t127.0.0.1 - 127.0.0.9 - ", text);
        Assert.Contains("Collection - IP" + Environment.NewLine + "\t127.0.0.7 - ", text);
        Assert.Contains("Collection - Host" + Environment.NewLine + "\tlocalhost - ", text);
    }

    [Fact]
    public void SchedulerRowsMapByTypeAndAreReplacedOnSave()
    {
        new SQLLiteDatabase().ConvertConfigToDatabase();
        var schedulers = new QUABERELConfSchedulers(trace);
        schedulers.GetSchedulers();
        var all = new[] { schedulers.QuaberelSchedulerDiscovery, schedulers.QuaberelSchedulerMeter, schedulers.QuaberelSchedulerSupply,
            schedulers.QuaberelSchedulerPart, schedulers.QuaberelSchedulerAlert, schedulers.QuaberelSchedulerUpdate };
        // Without a legacy XML only discovery (every 8 hours) and update (daily) start activated.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, all.Select(s => s.SchedulerType));
        // Index 0 is discovery and index 5 is update, matching the order of the array built above.
        Assert.Equal(new[] { true, false, false, false, false, true }, all.Select(s => s.SchedulerActivated));
        Assert.Equal(("intervalHour", 8), (all[0].SchedulerInterval, all[0].SchedulerValue));
        Assert.Equal(("intervalDay", 1), (all[5].SchedulerInterval, all[5].SchedulerValue));

        // A new object holds only the meter row, and SetSchedulers replaces the stored rows with
        // it.
        var save = new QUABERELConfSchedulers(trace);
        save.QuaberelSchedulers.Add(new QUABERELConfScheduler { SchedulerType = 2, SchedulerActivated = true, SchedulerInterval = "intervalWeek", SchedulerValue = 1, SchedulerStartTime = 638000000000000000L, SchedulerWeek = "dayFriday" });
        save.SetSchedulers();
        var read = new QUABERELConfSchedulers(trace);
        read.GetSchedulers();
        Assert.Equal((2, true, "intervalWeek", 638000000000000000L, "dayFriday"),
            (read.QuaberelSchedulerMeter.SchedulerType, read.QuaberelSchedulerMeter.SchedulerActivated, read.QuaberelSchedulerMeter.SchedulerInterval,
             read.QuaberelSchedulerMeter.SchedulerStartTime, read.QuaberelSchedulerMeter.SchedulerWeek));
        // The other rows were deleted by the save, so their fields keep the constructor values.
        Assert.Equal(0, read.QuaberelSchedulerDiscovery.SchedulerType);
    }

    [Fact]
    public void LastDatesFillTheirSlots()
    {
        new SQLLiteDatabase().ConvertConfigToDatabase();
        var dates = new QUABERELConfLastDate(trace);
        // Slot 2 reads back as LastDateMeter.
        dates.SetLastDate(2, "2026-12-01 10:00:00");
        // Slot 8 (EULA) is not created by the conversion: the first set inserts it.
        dates.SetLastDate(8, "2026-11-30 09:00:00");

        var read = new QUABERELConfLastDate(trace);
        read.GetLastDates();
        Assert.Equal(("1900-01-01 00:00:00", "2026-12-01 10:00:00", "2026-11-30 09:00:00"), (read.LastDateDiscovery, read.LastDateMeter, read.LastDateEula));
        // Nothing was set for this slot, so it keeps the conversion's default value.
        Assert.Equal("1900-01-01 00:00:00", read.GetLastDateSaved());
        // Slot 9 has no row and reads as an empty string.
        Assert.Equal(string.Empty, read.GetLastDate(9));
    }

    [Fact]
    public void ValuesWithAQuoteAreStoredAsGiven()
    {
        new SQLLiteDatabase().ConvertConfigToDatabase();
        // A single quote in each value checks that it neither ends the stored text early nor makes
        // the write fail.
        var agent = new QUABERELConfAgent(trace) { AgentServer = "http://127.0.0.1/o'k", AgentName = "O'Brien", AgentId = "", AgentPukCode = "" };
        agent.SetServer();
        var settings = new QUABERELConfSettings(trace);
        settings.QUABERELCollection.Add(new IPCollection { ObjectType = (int)TypeIPCollection.IP, StartIp = "127.0.0.2", SnmpCommunity = "pub'lic" });
        settings.SetCollections();
        var operation = new QUABERELConfOperation(trace);
        // Type 3 with IdOperation "op'1" and Parameter1 "a'b"; SaveOperartion writes it, and
        // QUABERELConfOperations reads it back.
        operation.AddOperation(3, "Server", "op'1", "a'b", "", "", "", "");
        operation.SaveOperartion();

        var agentRead = new QUABERELConfAgent(trace);
        agentRead.GetServer();
        Assert.Equal(("http://127.0.0.1/o'k", "O'Brien"), (agentRead.AgentServer, agentRead.AgentName));
        var settingsRead = new QUABERELConfSettings(trace);
        settingsRead.GetCollections();
        Assert.Equal("pub'lic", Assert.Single(settingsRead.QUABERELCollection).SnmpCommunity);
        var operations = new QUABERELConfOperations(trace);
        operations.GetOperations();
        var op = Assert.Single(operations.QuaberelOperations);
        Assert.Equal((3, "op'1", "a'b"), (op.TypeOperation, op.IdOperation, op.Parameter1));
    }
}
