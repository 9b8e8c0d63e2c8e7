/*
 * Reads up to three startup arguments (start page, server URL and PUK), builds a
 * dependency-injection host and starts a trace log. It then converts configuration into a database
 * and initialises agent and OS telemetry. Finally it opens the agent window modally with the
 * parsed values. The host's service provider is kept in a static property so the window's API
 * service, and any other code, can be resolved from it.
 */
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;
using QUABEREL.Config;
using Quaberel.Scan.Snmp;
using QUABEREL.Services.Telemetry;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;


namespace QUABEREL.Agent;

internal static class Program
{
    /// <summary>
    /// Null until Main has built the host; set only there.
    /// </summary>
    public static IServiceProvider? ServiceProvider { get; private set; }



    /// <summary>
    ///  The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        int pageToView = 0;
        string quaberelUrl = string.Empty;
        string quaberelPuk = string.Empty;

        /// Process the call arguments
        if (args != null)
        {
            // Arguments are positional and used only when exactly three are given; any other count
            // keeps the defaults of page 0 and empty URL and PUK.
            if (args.Length == 3)
            {
                if (args[0].ToUpper().StartsWith("Startup".ToUpper()))
                {
                    // For example "startup=Service" becomes "SERVICE" and selects the Service
                    // page, while an unknown name leaves pageToView at 0.
                    string pageName = args[0].ToUpper().Replace("Startup=".ToUpper(), "");
                    if (pageName == "Information".ToUpper())
                    {
                        // Page 0 is also the default, so this branch changes nothing.
                        pageToView = 0;
                    }

                    if (pageName == "Communication".ToUpper())
                    {
                        pageToView = (int)FormAgent.PageView.Communication;
                    }

                    if (pageName == "Parameters".ToUpper())
                    {
                        pageToView = (int)FormAgent.PageView.Configuration;
                    }

                    if (pageName == "Schedulers".ToUpper())
                    {
                        pageToView = (int)FormAgent.PageView.Scheduling;
                    }

                    if (pageName == "Service".ToUpper())
                    {
                        pageToView = (int)FormAgent.PageView.Service;
                    }
                }

                if (args[1].StartsWith("QuaberelUrl"))
                {
                    // Unlike the other two prefixes, this check is case-sensitive, so
                    // "quaberelurl=..." is ignored.
                    quaberelUrl = args[1].Replace("QuaberelUrl=", "");
                }

                if (args[2].ToUpper().StartsWith("QuaberelPuk".ToUpper()))
                {
                    // The prefix test ignores case but the removal does not, so "quaberelpuk=abc"
                    // leaves the whole text as the PUK.
                    quaberelPuk = args[2].Replace("QuaberelPuk=", "");
                }
            }


        }


        // Applies the WinForms application settings before any form is constructed.
        ApplicationConfiguration.Initialize();
        try
        {
            // Get current culture > select with user language. If exception select system culture.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
            try
            {
                // Falls back to the UI culture when the input language cannot supply one.
                culture = Application.CurrentInputLanguage.Culture;
            }
            catch (Exception ex)
            {
                culture = System.Globalization.CultureInfo.CurrentUICulture;
            }

            ///Services injections
            var builder = CreateHostBuilder();
            var host = builder.Build();
            // Stored before FormAgent is created because the API service passed to it is resolved
            // through this provider.
            ServiceProvider = host.Services;
            var snmpApiFactory = new SnmpApiFactory(host.Services);

            // Start trace
            AppTrace appTrace = new AppTrace();
            // Writes to the Traces folder beside the executable.
            appTrace.StartTrace(pathLogFiles, "LansaVo", 0, false);
            appTrace.Write(TypeTrace.Flow, "Trace started QUABEREL Agent UI ==================================");

            

            CreateDatabaseFiles();

            // AgentInfo is initialised before OsInfo, as the order note in BuildTelemetryInfo
            // requires.
            BuildTelemetryInfo(appTrace);

            // GetRequiredService throws if IApi is not registered, which lands in the catch below
            // without the window opening.
            FormAgent formMain = new FormAgent(pageToView, quaberelUrl, quaberelPuk, appTrace,
                ServiceProvider.GetRequiredService<IApi>());
            // Blocks until the window closes, after which Main returns.
            formMain.ShowDialog();
        }
        catch (System.Exception ex)
        {
            string error = ex.ToString();
        }

    }

    static IHostBuilder CreateHostBuilder()
    {
        // Adds the data-collection services and FormAgent to the default host configuration.
        return Host.CreateDefaultBuilder()
            .ConfigureServices((context, services) =>
            {
                DataCollectionIntelligenceConfig.RegisterServices(services);
                services.AddTransient<FormAgent>();
            });
    }

    /// <summary>
    /// Method to create config and registers data bases
    /// </summary>
    public static void CreateDatabaseFiles()
    {
        SQLLiteDatabase database = new SQLLiteDatabase();
        bool result = database.ConvertConfigToDatabase();
    }

    /// <summary>
    /// Update telemetry info
    /// </summary>
    private static void BuildTelemetryInfo(AppTrace appTrace)
    {
        // Subsystem info update (don´t change order of these functions)
        AgentInfo agentInfo = new AgentInfo(appTrace);
        agentInfo.Init();

        OsInfo osInfo = new OsInfo(appTrace);
        osInfo.Init();
    }

    /// <summary>
    /// Static fields initialise in textual order, so this must stay above pathLogFiles; trimming
    /// the trailing backslash keeps a single separator before "Traces".
    /// </summary>
    public static string pathAbsolute = Path.GetDirectoryName(
    System.Reflection.Assembly.GetExecutingAssembly().Location
    )?.TrimEnd('\\') ?? string.Empty;

    public static string pathLogFiles = pathAbsolute + @"\Traces";
}
