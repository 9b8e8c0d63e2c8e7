using CSnmp;
using Microsoft.Extensions.DependencyInjection;
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.PrintMib.Enums;
using Quaberel.DataCollectionIntelligence.PrintMib.Services;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.Tests.Support;
using Xunit;

namespace Quaberel.Tests;

/// <summary>
/// One snmpsim printer (stubs/printers/api, community and v3 context "public") on 127.0.0.21 for
/// the whole class, with an authPriv v3 user.
/// </summary>
public class ApiPrinterFixture : IDisposable
{
    public const string Address = "127.0.0.21";
    public const string V3User = "qtester";
    public const string V3AuthKey = "authpass123";
    public const string V3PrivKey = "privpass123";

    private readonly SnmpSim sim;

    public ApiPrinterFixture()
    {
        // The v3 user's SHA and AES keys must match what Parameters sends for Ver3, or v3 requests
        // go unanswered.
        sim = new SnmpSim(Path.Combine(SnmpSim.PrintersDir, "api"), new[] { Address },
            new SnmpSim.V3User { Name = V3User, AuthProto = "SHA", AuthKey = V3AuthKey, PrivProto = "AES", PrivKey = V3PrivKey });
    }

    public void Dispose() => sim.Dispose();
}

/// <summary>
/// IClassFixture creates the fixture once for the class, while xUnit still builds a new ApiTests
/// instance per test.
/// </summary>
public class ApiTests : IClassFixture<ApiPrinterFixture>
{
    private const string OidSysName = "1.3.6.1.2.1.1.5.0";
    private const string OidSysLocation = "1.3.6.1.2.1.1.6.0";
    private const string OidSysContact = "1.3.6.1.2.1.1.4.0";
    /// <summary>
    /// prtGeneralSerialNumber of the Printer MIB, row 1.
    /// </summary>
    private const string OidSerial = "1.3.6.1.2.1.43.5.1.1.17.1";
    private const string OidFirmware = "1.3.6.1.2.1.43.15.1.1.6.1.1";
    /// <summary>
    /// The same serial column at row 9, which the simulated printer does not answer, so reads of it
    /// come back empty.
    /// </summary>
    private const string OidMissing = "1.3.6.1.2.1.43.5.1.1.17.9";

    private static SnmpParameters Parameters(SnmpVersion version)
    {
        // For v1 and v2c only version, timeout and retries are set here; the tests that change the
        // community do so on the returned object.
        var parameters = new SnmpParameters { snmpVersion = version, timeout = 2000, retries = 1 };
        if (version == SnmpVersion.Ver3)
        {
            parameters.username = ApiPrinterFixture.V3User;
            // SHA1 and AES128 match the fixture's SHA auth and AES privacy protocols.
            parameters.authentication = AuthenticationDigests.SHA1;
            parameters.password1 = ApiPrinterFixture.V3AuthKey;
            parameters.protocol = PrivacyProtocols.AES128;
            parameters.password2 = ApiPrinterFixture.V3PrivKey;
            // snmpsim serves public.snmprec under the v3 context "public".
            parameters.contextname = "public";
        }
        return parameters;
    }

    private static IApi NewApi(SnmpParameters parameters, string ip = ApiPrinterFixture.Address)
    {
        // A new container per call, so no IApi state carries over between tests.
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        IApi api = services.BuildServiceProvider().GetRequiredService<IApi>();
        api.printerip = ip;
        api.ApplyParameters(parameters);
        return api;
    }

    [Theory]
    [InlineData(SnmpVersion.Ver1)]
    [InlineData(SnmpVersion.Ver2)]
    [InlineData(SnmpVersion.Ver3)]
    public void ReadsThePrinterIdentityAndAlerts(SnmpVersion version)
    {
        IApi api = NewApi(Parameters(version));

        Assert.Equal("PRN-ACCOUNTING", api.GetPrinterName(OidSysName, "").value);
        Assert.Equal("Building B, 2nd floor", api.GetPrinterLocation(OidSysLocation, "").value);
        Assert.Equal("helpdesk@example.test", api.GetPrinterContact(OidSysContact, "").value);
        Assert.Equal("QSN0123456", api.GetSerialNumber(OidSerial, "", "QTest").value);
        // The MAC is read without a given OID; its origin shows it comes from ifPhysAddress,
        // interface 2.
        Assert.Equal("00:11:22:33:44:AA", api.GetMacAddress().value);
        Assert.Equal("V4.2.7", api.GetFirmwareVersion(OidFirmware, "", "", "").value);
        Assert.Contains("\"tracked_alerts_code\":\"coverOpen\"", new PrintMibAlertParser(api).BuildJsonAlertString(api));
    }

    [Theory]
    [InlineData(ApiPrinterFixture.Address, "wrong-community")]
    [InlineData("127.0.0.28", "public")]
    public void AnUnansweredRequestEndsInTheTimeoutPath(string ip, string community)
    {
        var parameters = Parameters(SnmpVersion.Ver2);
        parameters.community = community;
        // A short timeout and no retries keep the unanswered case quick.
        parameters.timeout = 300;
        parameters.retries = 0;
        IApi api = NewApi(parameters, ip);

        // When nothing answers, GetOid returns the default passed in and reports ResultNull.
        Assert.Equal("none", api.GetOid(OidSysName, "none", out SnmpStatus status));
        Assert.Equal(SnmpStatus.ResultNull, status);
        Assert.Equal("", api.GetPrinterName(OidSysName, "").value);
    }

    [Fact]
    public void OriginNamesTheOidThatGaveTheValue()
    {
        IApi api = NewApi(Parameters(SnmpVersion.Ver2));

        Assert.Equal("Snmp/" + OidSysLocation, api.GetPrinterLocation(OidSysLocation, "").origin.ToString());
        // The first OID is not served, so the value comes from the second, and the origin names
        // that second OID.
        Assert.Equal("Snmp/" + OidFirmware, api.GetFirmwareVersion(OidMissing, OidFirmware, "", "").origin.ToString());
        Assert.Equal("Snmp/1.3.6.1.2.1.2.2.1.6.2", api.GetMacAddress().origin.ToString());
    }

    [Fact]
    public void SerialFallsBackToTheSecondOidOnlyWhenTheFirstIsEmpty()
    {
        IApi api = NewApi(Parameters(SnmpVersion.Ver2));

        Info_String fallback = api.GetSerialNumber(OidMissing, OidSerial, "QTest");
        Assert.Equal("QSN0123456", fallback.value);
        Assert.Equal("Snmp/" + OidSerial, fallback.origin.ToString());

        // The first OID answers, so sysName in second place is never used even though the printer
        // serves it.
        Info_String first = api.GetSerialNumber(OidSerial, OidSysName, "QTest");
        Assert.Equal("QSN0123456", first.value);
        Assert.Equal("Snmp/" + OidSerial, first.origin.ToString());

        // When the first OID is empty and no second is given, the value is empty.
        Assert.Equal("", api.GetSerialNumber(OidMissing, "", "QTest").value);
    }

    [Fact]
    public void AlertJsonCarriesEveryRowOfThePrinterMibTable()
    {
        IApi api = NewApi(Parameters(SnmpVersion.Ver2));
        var parser = new PrintMibAlertParser(api);

        Assert.Equal(
            "{\"schema_type\":\"printer_mib\",\"schema_version\":\"1.0\",\"technical_alerts\":[" +
            "{\"tracked_alerts_index\":1,\"tracked_alerts_severity\":\"critical\",\"tracked_alerts_training_level\":\"trained\"," +
            "\"tracked_alerts_group\":\"6\",\"tracked_alerts_group_index\":\"1\",\"tracked_alerts_location\":\"4\"," +
            "\"tracked_alerts_code\":\"coverOpen\",\"tracked_alerts_description\":\"Cover open\",\"tracked_alerts_time\":\"1200\"}," +
            "{\"tracked_alerts_index\":2,\"tracked_alerts_severity\":\"warning\",\"tracked_alerts_training_level\":\"untrained\"," +
            "\"tracked_alerts_group\":\"11\",\"tracked_alerts_group_index\":\"1\",\"tracked_alerts_location\":\"5\"," +
            "\"tracked_alerts_code\":\"markerTonerAlmostEmpty\",\"tracked_alerts_description\":\"Toner low\",\"tracked_alerts_time\":\"3400\"}]}",
            parser.BuildJsonAlertString(api, null));
        // The codes come back in the same row order as the JSON.
        Assert.Equal(new[] { PrtAlertCodes.coverOpen, PrtAlertCodes.markerTonerAlmostEmpty }, parser.GetAlertCodes().ToArray());
        // A maker table the device lacks gives the empty array the callers test for.
        Assert.Contains("\"technical_alerts\":[]", parser.BuildJsonAlertString(api, "1.3.6.1.4.1.1602.1.5.5.3.1.1"));
    }
}

public class ManipulateMetersTests
{
    private static IApi NewApi()
    {
        var services = new ServiceCollection();
        DataCollectionIntelligenceConfig.RegisterServices(services);
        return services.BuildServiceProvider().GetRequiredService<IApi>();
    }

    /// <summary>
    /// Wraps a value as a meter for ManipulateMeters to read and change.
    /// </summary>
    private static Info_Int Meter(int value) => new Info_Int(value);

    [Fact]
    public void WithoutTheCapabilityTheWholeTotalIsOfTheFirstKind()
    {
        Info_Int total = Meter(1000), mono = Meter(0), color = Meter(0);
        // The first two arguments differ, so the capability counts as absent and the whole total
        // of 1000 goes to the first meter.
        NewApi().ManipulateMeters("No", "Yes", total, mono, color, "EngineCount", "TotalMono", "TotalColor");
        Assert.Equal(1000, mono.value);
        Assert.Equal("Calc/EngineCount", mono.origin.ToString());
        Assert.Equal(0, color.value);
    }

    [Fact]
    public void WithTheCapabilityTheMissingPartIsTheRest()
    {
        IApi api = NewApi();
        Info_Int total = Meter(1000), print = Meter(0), copy = Meter(300);
        // Equal capability arguments: the missing print meter becomes 1000 - 300 = 700, and its
        // origin names both meters used.
        api.ManipulateMeters("Mfp", "Mfp", total, print, copy, "EngineCount", "TotalPrint", "TotalCopy");
        Assert.Equal(700, print.value);
        Assert.Equal("Calc/EngineCount-TotalCopy", print.origin.ToString());

        Info_Int simplex = Meter(600), duplex = Meter(0);
        // Here the second meter is the one missing: 1000 - 600 = 400.
        api.ManipulateMeters("Yes", "Yes", total, simplex, duplex, "EngineCount", "TotalSimplex", "TotalDuplex");
        Assert.Equal(400, duplex.value);
        Assert.Equal("Calc/EngineCount-TotalSimplex", duplex.origin.ToString());
    }

    [Fact]
    public void ReadMetersAndPartsAboveTheTotalStayAsTheyAre()
    {
        IApi api = NewApi();
        Info_Int total = Meter(1000), normal = Meter(0), large = Meter(1200);
        // 1000 - 1200 would be -200, so the missing normal meter stays 0.
        api.ManipulateMeters("Yes", "Yes", total, normal, large, "EngineCount", "TotalNormal", "TotalLarge");
        Assert.Equal(0, normal.value);

        Info_Int mono = Meter(10), color = Meter(20);
        // Both meters were already read, so neither is overwritten even without the capability.
        api.ManipulateMeters("No", "Yes", total, mono, color, "EngineCount", "TotalMono", "TotalColor");
        Assert.Equal(10, mono.value);
        Assert.Equal(20, color.value);
    }
}
