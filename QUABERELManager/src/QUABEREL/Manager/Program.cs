/*
 * Runs as a long-lived agent process that keeps a set of named timed schedules in step with stored
 * configuration and fires scan, communication, update and trace-cleanup steps from them. Main
 * builds a dependency-injection host, caches its singleton components in static fields, prepares
 * folders and the database, attaches two file watchers, reads the configuration once and then
 * blocks in the host. Most step methods check a component's bIsStarted flag before calling Start,
 * and the meter, supply, part and alert steps first run or await Discovery when no IPs are
 * collected. ReadConfigFile compares stored settings with static QUABERELScheduler fields,
 * rebuilds changed schedules and drains queued remote operations.
 */
using Quaberel.DataCollectionIntelligence;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Alert;
using QUABEREL.Communication;
using QUABEREL.Config;
using QUABEREL.Discovery;
using QUABEREL.Full;
using QUABEREL.ElmeFen;
using QUABEREL.Manager.Classes;
using QUABEREL.Meters;
using QUABEREL.Mibwalk;
using QUABEREL.Parts;
using Quaberel.Scan.Snmp;
using QUABEREL.Send;
using QUABEREL.Services.Telemetry;
using QUABEREL.Supply;
using QUABEREL.Trace;
using QUABEREL.Update;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;

namespace QUABEREL.Manager
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    /// <summary>
    /// All state here is static: component references, applied scheduler settings, re-entrance
    /// guards and file watchers are shared by the schedule callbacks, the watcher handlers and
    /// Main, which all run the static methods below.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Re-entrance guard for ExecuteStepLog. It is set while DeleteOldTraces runs and cleared
        /// afterwards, so a Log trigger arriving during cleanup only traces the next run time and
        /// returns.
        /// </summary>
        public static bool LogStarted = false;

        /// <summary>
        /// Schedule names double as keys. QUABERELScheduler receives them, Scheduler.RemoveSchedule
        /// and GetSchedule look schedules up by them, and the Create*Schedule methods compare the
        /// name against these constants to choose which ExecuteStep* callback to attach. Renaming
        /// one changes the lookup and the dispatch together.
        /// </summary>
        public static readonly string sScheduleNameLog = "Log";
        public static readonly string sScheduleNameCommunication = "Communication";
        public static readonly string sScheduleNameDiscovery = "Discovery";
        public static readonly string sScheduleNameMeters = "Meters";
        public static readonly string sScheduleNameSupply = "Supply";
        public static readonly string sScheduleNameParts = "Parts";
        public static readonly string sScheduleNameAlert = "Alert";
        public static readonly string sScheduleNameUpdate = "Update";

        /// <summary>
        /// Folder of the running assembly with any trailing backslash trimmed, so every path built
        /// below by appending a backslash and a name gets a single separator between folder and
        /// name.
        /// </summary>
        private static string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)?.TrimEnd('\\');
        /// <summary>
        /// Trace folder; Main creates it when absent and DeleteOldTraces lists the .log files in
        /// it.
        /// </summary>
        private static string sPathLogFiles = sPathAbsolute + @"\Traces";
        /// <summary>
        /// Root of the archive tree; Main creates it and one subfolder for each Task name it lists.
        /// </summary>
        private static string sPathArchivesFiles = sPathAbsolute + @"\Archives";
        /// <summary>
        /// Result file of the server access check. ExecuteStepCheckProxy rewrites it with an OK or
        /// KO line on each run, including the early return for an empty server name and the
        /// exception path.
        /// </summary>
        private static string sServiceResult = $@"{sPathAbsolute}\belverix.proxy.test";

        /// <summary>
        /// Re-entrance guard for ReadConfigFile: a call made while it is true returns at once. It
        /// is cleared on the two unregistered-agent paths and right after remote operations are
        /// copied out of storage, before they are executed, so the operations themselves run
        /// outside the guard.
        /// </summary>
        private static bool readingInProgress = false;

        // AddFsFileWatcher
        public static FileSystemWatcher schedulersConfigFileSystemWatcher = new FileSystemWatcher();
        /// <summary>
        /// Both watchers are static so their event handlers can switch EnableRaisingEvents off and
        /// back on for the very instance that raised the event.
        /// </summary>
        public static FileSystemWatcher serviceHealthcheckFileSystemWatcher = new FileSystemWatcher();

        // A trace handler
        private static AppTrace appTrace = new AppTrace();

        // All quaberel scheduler
        public static QUABERELScheduler myLog = new QUABERELScheduler(sScheduleNameLog);
        /// <summary>
        /// Each static QUABERELScheduler holds the settings last applied to its live schedule.
        /// ReadConfigFile compares freshly read values with these fields and rebuilds a schedule
        /// only when one of them differs, then copies the new values in.
        /// </summary>
        public static QUABERELScheduler myCommunicationServer = new QUABERELScheduler(sScheduleNameCommunication);
        public static QUABERELScheduler myScanDiscovery = new QUABERELScheduler(sScheduleNameDiscovery);
        public static QUABERELScheduler myScanMeters = new QUABERELScheduler(sScheduleNameMeters);
        public static QUABERELScheduler myScanSupply = new QUABERELScheduler(sScheduleNameSupply);
        public static QUABERELScheduler myScanParts = new QUABERELScheduler(sScheduleNameParts);
        public static QUABERELScheduler myScanAlert = new QUABERELScheduler(sScheduleNameAlert);
        public static QUABERELScheduler myScanUpdate = new QUABERELScheduler(sScheduleNameUpdate);

        // All quaberel components
        private static ElmeFen myCommunication = null;
        /// <summary>
        /// Assigned in Main before the first configuration read creates any schedule; the step
        /// methods that use these references dereference them without a null check, so that order
        /// must be kept.
        /// </summary>
        private static BririTor myDiscovery = null;
        private static MelvoDex myMeters = null;
        private static SelmeFen mySupply = null;
        private static BrinoVex myParts = null;
        private static ObsaTia myAlert = null;
        private static MiraVan myUpdate = null;
        private static DradeVio myFull = null;
        private static BriveLix myMibwalk = null;
        private static DorviNia myTrace = null;

        /// <summary>
        /// Healthcheck handshake: creating the .go file in the assembly folder makes the watcher
        /// run a server access check, and the .ok file is written there only when that check
        /// succeeds.
        /// </summary>
        public static readonly string serviceHealthcheckGoFileName = @"serviceHealthcheck.go";
        public static readonly string serviceHealthcheckOkFileName = @"serviceHealthcheck.ok";

        /// <summary>
        /// Communication step fired by its schedule. When the shared ElmeFen reports bIsStarted it
        /// only traces; otherwise it calls Start synchronously on the scheduler callback and traces
        /// the end. This method does not set bIsStarted itself before Start; it only clears the
        /// flag when Start throws, so a failed run does not block later triggers.
        /// </summary>
        public static void ExecuteStepCommunication(string schedulename)
        {
            string TraceMessage1 = "Communication scheduler";
            if (myCommunication.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
                // Reading the next run time goes through a schedule lookup by name; it is wrapped
                // so any failure there only produces an error trace and never escapes into the
                // scheduler callback.
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 1 in {TraceMessage1}: {ex.Message}"); }
            }
            else
            {
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    myCommunication.Start();

                    appTrace.Write(TypeTrace.DEBUG, $@"End {TraceMessage1}");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myCommunication.bIsStarted = false; }
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 3 in {TraceMessage1}: {ex.Message}"); }
            }
        }

        /// <summary>
        /// Discovery step fired by its schedule. Start is called without setting bIsStarted here,
        /// while the meter, supply, part, alert and full scan paths set myDiscovery.bIsStarted
        /// themselves before starting discovery and then poll it; the flag returning to false is
        /// what releases every step waiting on discovery.
        /// </summary>
        public static void ExecuteStepDiscovery(string schedulename)
        {
            string TraceMessage1 = "Discovery Scan";
            if (myDiscovery.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 1 in {TraceMessage1}: {ex.Message}"); }
            }
            else
            {
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    myDiscovery.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myDiscovery.bIsStarted = false; }
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 3 in {TraceMessage1}: {ex.Message}"); }
            }
        }

        /// <summary>
        /// Meter scan step. The flag is claimed first so a second trigger during the IP check or
        /// the discovery wait is turned away by the test above. When the collected IP count is 0 it
        /// starts a discovery if none is flagged, or joins the running one, then polls every second
        /// until myDiscovery.bIsStarted is false. Only then is myMeters.Start called, synchronously
        /// on this thread.
        /// </summary>
        public static void ExecuteStepMeters(string schedulename)
        {
            string TraceMessage1 = "Meter Scan";
            if (myMeters.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 1 in {TraceMessage1}: {ex.Message}"); }
            }
            else
            {
                // Claimed before the discovery wait, which can last as long as a whole discovery
                // run, so the rejection check above covers that wait as well.
                myMeters.bIsStarted = true;
                appTrace.Write(TypeTrace.DEBUG, $@"Check IP collection before {TraceMessage1}");
                // A new config reader is built on each trigger, so the count reflects the IP
                // collection as stored at this moment.
                QUABERELConfIPs myQuaberelConfIPs = new QUABERELConfIPs(appTrace);
                int iCountIPs = myQuaberelConfIPs.GetCollectedIpCount();
                if (iCountIPs == 0)
                {
                    // Records whether this step launched discovery itself; it only selects which
                    // trace message is written after the wait.
                    bool bStartDiscovery = false;
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection is empty, need to start a Discovery Scan before");
                    if (myDiscovery.bIsStarted == false)
                    {
                        bStartDiscovery = true;
                        // Raised before Start so that another step checking at the same moment
                        // sees a discovery in progress and waits for it instead of launching a
                        // second one.
                        myDiscovery.bIsStarted = true;
                        try
                        {
                            appTrace.Write(TypeTrace.DEBUG, $@"Start Discovery Scan from {TraceMessage1}");
                            myDiscovery.Start();
                            appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is now running from {TraceMessage1}");
                        }
                        catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception while launching Discovery Scan from {TraceMessage1}: {ex.Message}"); }
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is processing, wait for the end of the Discovery Scan");
                    }
                    // Blocking poll with a one second sleep; it ends once myDiscovery.bIsStarted
                    // is false, whichever step or schedule started the discovery.
                    while (myDiscovery.bIsStarted == true)
                    {
                        Thread.Sleep(1000);
                    }

                    if (bStartDiscovery == true)
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from {TraceMessage1}");
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from another Scan");
                    }
                }
                else
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection contains " + iCountIPs.ToString() + " ips");
                }
                // The meter scan is started after the wait without counting the IPs again, so it
                // runs even if discovery found none.
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    myMeters.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myMeters.bIsStarted = false; }
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 3 in {TraceMessage1}: {ex.Message}"); }
            }
        }

        /// <summary>
        /// Supply scan step, in the same order as the meter step: claim mySupply.bIsStarted, make
        /// sure the IP collection is non-empty by running or joining a discovery, then call
        /// mySupply.Start. This method clears the flag only when Start throws; after a normal run
        /// it leaves the flag as it is.
        /// </summary>
        public static void ExecuteStepSupply(string schedulename)
        {
            string TraceMessage1 = "Supply Scan";
            if (mySupply.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 1 in {TraceMessage1}: {ex.Message}"); }
            }
            else
            {
                // Set before the IP check so a supply trigger arriving during a long discovery
                // wait is rejected as already running.
                mySupply.bIsStarted = true;
                appTrace.Write(TypeTrace.DEBUG, $@"Check IP collection before {TraceMessage1}");
                QUABERELConfIPs myQuaberelConfIPs = new QUABERELConfIPs(appTrace);
                // A count of 0 sends the step through discovery before collecting supply data; any
                // other count goes straight to Start.
                int iCountIPs = myQuaberelConfIPs.GetCollectedIpCount();
                if (iCountIPs == 0)
                {
                    bool bStartDiscovery = false;
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection is empty, need to start a Discovery Scan before");
                    // Only one caller launches discovery; if another step or the Discovery
                    // schedule already raised the flag, this step just waits on it.
                    if (myDiscovery.bIsStarted == false)
                    {
                        bStartDiscovery = true;
                        myDiscovery.bIsStarted = true;
                        try
                        {
                            appTrace.Write(TypeTrace.DEBUG, $@"Start Discovery Scan from {TraceMessage1}");
                            myDiscovery.Start();
                            appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is now running from {TraceMessage1}");
                        }
                        catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception while launching Discovery Scan from {TraceMessage1}: {ex.Message}"); }
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is processing, wait for the end of the Discovery Scan");
                    }
                    // Both branches above converge on this wait, so the trace lines after it are
                    // only written once discovery has cleared its flag.
                    while (myDiscovery.bIsStarted == true)
                    {
                        Thread.Sleep(1000);
                    }

                    if (bStartDiscovery == true)
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from {TraceMessage1}");
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from another Scan");
                    }
                }
                else
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection contains " + iCountIPs.ToString() + " ips");
                }
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    // Runs synchronously; the next-run trace below is written only after Start
                    // returns or throws.
                    mySupply.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); mySupply.bIsStarted = false; }
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 3 in {TraceMessage1}: {ex.Message}"); }
            }
        }

        /// <summary>
        /// Part scan step, following the meter step: claim myParts.bIsStarted, ensure discovery has
        /// run when no IPs are collected, then call myParts.Start, clearing the flag only on an
        /// exception.
        /// </summary>
        public static void ExecuteStepParts(string schedulename)
        {
            string TraceMessage1 = "Part Scan";
            if (myParts.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 1 in {TraceMessage1}: {ex.Message}"); }
            }
            else
            {
                // Claimed before any waiting so repeated part triggers during a discovery wait do
                // not stack up on further threads.
                myParts.bIsStarted = true;
                appTrace.Write(TypeTrace.DEBUG, $@"Check IP collection before {TraceMessage1}");
                QUABERELConfIPs myQuaberelConfIPs = new QUABERELConfIPs(appTrace);
                int iCountIPs = myQuaberelConfIPs.GetCollectedIpCount();
                // An empty IP collection is the only case that involves discovery; otherwise the
                // count is traced and the scan starts at once.
                if (iCountIPs == 0)
                {
                    bool bStartDiscovery = false;
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection is empty, need to start a Discovery Scan before");
                    if (myDiscovery.bIsStarted == false)
                    {
                        bStartDiscovery = true;
                        myDiscovery.bIsStarted = true;
                        try
                        {
                            appTrace.Write(TypeTrace.DEBUG, $@"Start Discovery Scan from {TraceMessage1}");
                            myDiscovery.Start();
                            appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is now running from {TraceMessage1}");
                        }
                        catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception while launching Discovery Scan from {TraceMessage1}: {ex.Message}"); }
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is processing, wait for the end of the Discovery Scan");
                    }
                    // Same one-second poll as the other scan steps; this thread is held until
                    // discovery ends.
                    while (myDiscovery.bIsStarted == true)
                    {
                        Thread.Sleep(1000);
                    }

                    if (bStartDiscovery == true)
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from {TraceMessage1}");
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from another Scan");
                    }
                }
                else
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection contains " + iCountIPs.ToString() + " ips");
                }
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    // Part scan starts only after the IP check and any discovery wait have
                    // finished.
                    myParts.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myParts.bIsStarted = false; }
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 3 in {TraceMessage1}: {ex.Message}"); }
            }
        }

        /// <summary>
        /// Alert scan step, with the same claim, IP check, discovery wait and Start sequence as the
        /// meter step, applied to myAlert.
        /// </summary>
        public static void ExecuteStepAlert(string schedulename)
        {
            string TraceMessage1 = "Alert Scan";
            if (myAlert.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 1 in {TraceMessage1}: {ex.Message}"); }
            }
            else
            {
                // Claimed first, so the already-running branch above also covers the time spent
                // waiting on discovery.
                myAlert.bIsStarted = true;
                appTrace.Write(TypeTrace.DEBUG, $@"Check IP collection before {TraceMessage1}");
                QUABERELConfIPs myQuaberelConfIPs = new QUABERELConfIPs(appTrace);
                int iCountIPs = myQuaberelConfIPs.GetCollectedIpCount();
                // With no collected IPs the alert scan is held back until a discovery has
                // completed.
                if (iCountIPs == 0)
                {
                    bool bStartDiscovery = false;
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection is empty, need to start a Discovery Scan before");
                    if (myDiscovery.bIsStarted == false)
                    {
                        bStartDiscovery = true;
                        myDiscovery.bIsStarted = true;
                        try
                        {
                            appTrace.Write(TypeTrace.DEBUG, $@"Start Discovery Scan from {TraceMessage1}");
                            myDiscovery.Start();
                            appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is now running from {TraceMessage1}");
                        }
                        catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception while launching Discovery Scan from {TraceMessage1}: {ex.Message}"); }
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is processing, wait for the end of the Discovery Scan");
                    }
                    // Blocking one-second poll on the shared discovery flag.
                    while (myDiscovery.bIsStarted == true)
                    {
                        Thread.Sleep(1000);
                    }

                    if (bStartDiscovery == true)
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from {TraceMessage1}");
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from another Scan");
                    }
                }
                else
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"IP collection contains " + iCountIPs.ToString() + " ips");
                }

                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    // Synchronous call; an exception clears myAlert.bIsStarted in the catch so the
                    // next trigger can retry.
                    myAlert.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myAlert.bIsStarted = false; }
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 3 in {TraceMessage1}: {ex.Message}"); }
            }
        }

        /// <summary>
        /// Scheduled update check, the one-argument overload used as a schedule callback. Start is
        /// called with true, and Stop is called after the next-run trace whatever happened in
        /// Start, including when it threw, so every trigger not rejected as already running ends by
        /// stopping myUpdate.
        /// </summary>
        public static void ExecuteStepUpdate(string schedulename)
        {
            string TraceMessage1 = "Update scheduler";
            if (myUpdate.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 1 in {TraceMessage1}: {ex.Message}"); }
            }
            else
            {
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    // Synchronous; Stop below runs only after this returns or throws.
                    myUpdate.Start(true);
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myUpdate.bIsStarted = false; }
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next {TraceMessage1}: {Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()}"); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 3 in {TraceMessage1}: {ex.Message}"); }
                // Placed after both try blocks, so it is reached on success and on failure alike.
                myUpdate.Stop();
            }
        }

        /// <summary>
        /// Runs a mibwalk for a remote operation. The request fields are copied onto the shared
        /// BriveLix instance before Start, so they are held on the component when Start runs; only
        /// the first element of sParameter is used. An empty sParameter array makes the indexer
        /// throw inside the try, which traces the error and clears the flag. No schedule is
        /// involved, so no next-run time is traced.
        /// </summary>
        public static void ExecuteStepMibwalk(string sRequester, string sOperationId, string sAgentId, string sPukCode, params string[] sParameter)
        {
            string TraceMessage1 = "Mibwalk";
            if (myMibwalk.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
            }
            else
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1} (request by {sRequester})");
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    myMibwalk.sRequester = sRequester;
                    myMibwalk.sOperationId = sOperationId;
                    // Index 0 must exist; ReadConfigFile passes exactly one parameter and only
                    // when it is non-empty.
                    myMibwalk.sParameter1 = sParameter[0];
                    myMibwalk.sAgentId = sAgentId;
                    myMibwalk.sPukCode = sPukCode;
                    myMibwalk.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myMibwalk.bIsStarted = false; }
            }
        }

        /// <summary>
        /// Sends a trace file for a remote operation, using the shared DorviNia the same way the
        /// mibwalk step uses BriveLix: fields copied onto the component, then Start, with the flag
        /// cleared on failure. ReadConfigFile calls this for type 4 without the non-empty parameter
        /// check it applies to mibwalk, so sParameter1 may be an empty string here.
        /// </summary>
        public static void ExecuteStepLogFile(string sRequester, string sOperationId, string sAgentId, string sPukCode, params string[] sParameter)
        {
            string TraceMessage1 = "Log file";
            if (myTrace.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
            }
            else
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1} (request by {sRequester})");
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    myTrace.sRequester = sRequester;
                    myTrace.sOperationId = sOperationId;
                    myTrace.sParameter1 = sParameter[0];
                    myTrace.sAgentId = sAgentId;
                    myTrace.sPukCode = sPukCode;
                    myTrace.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myTrace.bIsStarted = false; }
            }
        }

        /// <summary>
        /// Restarts the configured service for a remote operation. Nothing happens when the agent
        /// has no server, and because the whole restart sits inside the operation-id test, nothing
        /// happens either when sOperationId is empty. Otherwise it reports status 2, stops the
        /// service, blocks until it reports Stopped, starts it, and reports status 3. Failures in
        /// status reporting are only traced, so the restart proceeds even when the server cannot be
        /// reached.
        /// </summary>
        public static void ExecuteStepRestartService(string sRequester, string sOperationId, string sAgentId, string sPukCode, params string[] sParameter)
        {
            QUABERELConfAgent myQuaberelConfAgent = new QUABERELConfAgent(appTrace);
            string sServiceName = myQuaberelConfAgent.GetBelveRixName();
            // GetServer loads the server details; AgentServer is read only after it.
            myQuaberelConfAgent.GetServer();
            ActiveServer myActiveServer = new ActiveServer();
            myActiveServer.ServerName = myQuaberelConfAgent.AgentServer;
            // An empty server name is the not-linked case and ends the method after a warning.
            if (myActiveServer.ServerName == "")
            {
                appTrace.Write(TypeTrace.WARNING, $@"QUABEREL Agent is not linked to a server");
            }
            else
            {
                QUABERELConfSettings myQuaberelConfSettings = new QUABERELConfSettings(appTrace);
                // The stored protocol value is read first and then replaced by the name
                // AppProtocol.GetProtocolName maps it to, in the same property.
                myActiveServer.ServerProtocol = myQuaberelConfSettings.GetProtocol();
                myActiveServer.ServerProtocol = AppProtocol.GetProtocolName(myActiveServer.ServerProtocol);
                appTrace.Write(TypeTrace.DEBUG, $@"Start Restart Service (request by {sRequester})");
                if (sOperationId != "")
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start set operation 'StartService' {sOperationId} to view 2 [Started]");
                    try
                    {
                        // A new ElmeFen is built just for this status update, its operation list
                        // cleared and holding this single operation, separate from the shared
                        // myCommunication.
                        ElmeFen elmeFen = new ElmeFen(appTrace);
                        elmeFen.agentID = sAgentId;
                        elmeFen.pukCode = sPukCode;
                        elmeFen.arrayOperation.Clear();
                        Operation operation0 = new Operation();
                        operation0.IdOperation = sOperationId;
                        // Status 2 is posted before the work and 3 after it; the trace text calls
                        // them Started and Finished.
                        operation0.NewStatut = 2;
                        elmeFen.arrayOperation.Add(operation0);
                        elmeFen.SetOperations(myActiveServer, elmeFen.agentID, elmeFen.pukCode);
                    }
                    catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception operation 'StartService' view 2 [Started]: {ex.Message}"); }
                    finally { appTrace.Write(TypeTrace.DEBUG, $@"End set operation 'StartService' {sOperationId} to view 2 [Started]"); }

                    appTrace.Write(TypeTrace.DEBUG, $@"QUABEREL Service is stopping");
                    ServiceController svc = new ServiceController(sServiceName);
                    try
                    {
                        svc.Stop();
                        // WaitForStatus without a timeout holds this thread until the service
                        // reports Stopped; Start is issued only after that state has been
                        // observed.
                        svc.WaitForStatus(ServiceControllerStatus.Stopped);
                        svc.Start();
                        appTrace.Write(TypeTrace.DEBUG, $@"QUABEREL Service is restarting");

                    }
                    catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Error while restarting QUABEREL Service: {ex.Message}"); }

                    // Reached whether or not the restart threw, because the restart error is only
                    // traced.
                    appTrace.Write(TypeTrace.DEBUG, $@"Start set operation 'StartService' {sOperationId} to view 3 [Finished]");
                    try
                    {
                        ElmeFen elmeFen = new ElmeFen(appTrace);
                        elmeFen.agentID = sAgentId;
                        elmeFen.pukCode = sPukCode;
                        elmeFen.arrayOperation.Clear();
                        Operation operation0 = new Operation();
                        operation0.IdOperation = sOperationId;
                        operation0.NewStatut = 3;
                        elmeFen.arrayOperation.Add(operation0);
                        elmeFen.SetOperations(myActiveServer, elmeFen.agentID, elmeFen.pukCode);
                    }
                    catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception operation 'StartService' view 3 [Finished]: {ex.Message}"); }
                    finally { appTrace.Write(TypeTrace.DEBUG, $@"End set operation 'StartService' {sOperationId} to view 3 [Finished]"); }
                }
            }
        }

        /// <summary>
        /// Tests whether the configured server can be reached by sending a small encrypted agent
        /// file, and records the outcome as text in the result file. It writes a plain header file,
        /// reads it back, encrypts the text into a second file, sends that with BriveDex and takes
        /// the result of its Start as the status. It returns false when the server name is empty,
        /// when the send reports failure, or when an exception occurs before the send result is
        /// stored.
        /// </summary>
        public static bool ExecuteStepCheckProxy(string sRequester, string sOperationId, string sAgentId, string sPukCode, params string[] sParameter)
        {
            appTrace.Write(TypeTrace.DEBUG, $@"Execute Step check server access");
            // Starts false, so the empty-server return and any exception before the send report no
            // access.
            bool bAccessStatus = false;
            try
            {
                QUABERELConfAgent myQuaberelConfAgent = new QUABERELConfAgent(appTrace);
                myQuaberelConfAgent.GetServer();
                string sServer = myQuaberelConfAgent.AgentServer;
                // Without a server there is nothing to test: the result file is replaced with the
                // KO line and false is returned before any temporary file is created.
                if (sServer == "")
                {
                    if (System.IO.File.Exists(sServiceResult)) File.Delete(sServiceResult);
                    appTrace.Write(TypeTrace.WARNING, $@"Server name is empty");
                    System.IO.File.WriteAllText(sServiceResult, "QUABEREL Test KO");
                    return bAccessStatus;
                }

                // Construire la version avec 4 composants (x.x.x.x)
                string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "."
                    + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "."
                    + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "."
                    + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

                // Both names combine the agent id, the current time to the second with the
                // invariant culture, and a fixed -7 part; the plain file ends in .agent.uncrypted
                // and the encrypted one in .agent.quaberel, both in the assembly folder.
                string testFile = $@"{sPathAbsolute}\{sAgentId}-{DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture)}-7.agent.uncrypted";
                string encryptFile = $@"{sPathAbsolute}\{sAgentId}-{DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture)}-7.agent.quaberel";
                // The header is written as lines of the form Key [value]; StartData and EndData
                // enclose an empty body, so the file carries only identification fields.
                TextWriter tw = new StreamWriter(testFile, false);
                tw.WriteLine("AgentVersion [" + currentVersion + "]");
                tw.WriteLine("AgentID [" + sAgentId + "]");
                tw.WriteLine("PUK [" + sPukCode + "]");
                tw.WriteLine("Type [" + Task.CheckProxy.ToString() + "]");
                // The Requester line is written only for a non-empty requester; the first-run and
                // healthcheck calls pass Client, so their files include it.
                if (sRequester != "") tw.WriteLine("Requester [" + sRequester + "]");
                tw.WriteLine("Date [" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "]");
                // The time zone text is formatted with a fixed culture so it does not follow the
                // machine locale, and any failure only drops this line rather than aborting the
                // test.
                try { tw.WriteLine("TimeZone [" + SeltaVo.GetTimeZone().ToString(new CultureInfo(1033)) + "]"); } catch { }
                tw.WriteLine("StartData");
                tw.WriteLine("EndData");
                // The writer is closed before the file is read back so its buffered lines are on
                // disk when ReadAllText runs.
                tw.Close();

                // Lire le contenu du fichier test
                string testFileContent = File.ReadAllText(testFile);

                // Chiffrer le fichier test
                SeltaVo.EncryptFile(testFileContent, encryptFile, "ENCRYPTION_KEY_PLACEHOLDER");

                // Envoyer le fichier test
                BriveDex mySend = new BriveDex(encryptFile, Task.CheckProxy, appTrace);
                // The send result is the whole outcome of the test: it selects the OK or KO text
                // below and is the method's return value.
                bAccessStatus = mySend.Start();

                // Ecrire le résultat du test dans le fichier belverix.proxy.test
                if (System.IO.File.Exists(sServiceResult)) File.Delete(sServiceResult);
                if (bAccessStatus == true)
                {
                    System.IO.File.WriteAllText(sServiceResult, "QUABEREL Test OK");
                }
                else
                {
                    System.IO.File.WriteAllText(sServiceResult, "QUABEREL Test KO");
                }
                // Both temporary files are deleted once the result has been written.
                if (System.IO.File.Exists(testFile)) File.Delete(testFile);
                if (System.IO.File.Exists(encryptFile)) File.Delete(encryptFile);
            }
            catch (Exception e)
            {
                // e.ToString includes the stack trace, unlike the Message-only traces used in most
                // other handlers.
                appTrace.Write(TypeTrace.ERROR, $@"Error while testing server access: " + e.ToString());
                // Any error during the test rewrites the result file with the KO line.
                System.IO.File.WriteAllText(sServiceResult, "QUABEREL Test KO");
            }
            return bAccessStatus;
        }

        /// <summary>
        /// Daily housekeeping callback for the Log schedule. LogStarted is held for the duration of
        /// DeleteOldTraces and the next-run trace, so a trigger that arrives meanwhile is reported
        /// as already running and skipped.
        /// </summary>
        public static void ExecuteStepLog(string schedulename)
        {
            if (LogStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Scheduler " + schedulename + " is already running");
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next scheduler " + schedulename + " : " + Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception {schedulename}: {ex.Message}"); }
            }
            else
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Start scheduler " + schedulename);
                LogStarted = true;
                // Runs synchronously on the scheduler callback before the guard is released.
                DeleteOldTraces();
                try { appTrace.Write(TypeTrace.DEBUG, $@"Next scheduler " + schedulename + " : " + Scheduler.GetSchedule(schedulename).NextInvokeTime.ToString()); } catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception {schedulename}: {ex.Message}"); }
                LogStarted = false;
                appTrace.Write(TypeTrace.DEBUG, $@"End scheduler " + schedulename);
            }
        }

        /// <summary>
        /// Deletes .log files in the trace folder whose last write time is more than one calendar
        /// month before now; at 10:00 on some day, a file last written at 09:59 on the same day of
        /// the previous month is removed, one written at 10:01 is kept. A file that cannot be read
        /// or deleted is skipped silently, so one locked log does not stop the rest. The folder
        /// must exist, because GetFiles throws otherwise.
        /// </summary>
        private static void DeleteOldTraces()
        {
            // Only the top folder is searched; subfolders are not included.
            string[] files = Directory.GetFiles(sPathLogFiles, "*.log");
            foreach (string file in files)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(file);
                    // AddMonths(-1) clamps to the last day of a shorter month, so on the 31st the
                    // cutoff falls on the last day of the previous month when that month has fewer
                    // days.
                    if (fileInfo.LastWriteTime < DateTime.Now.AddMonths(-1))
                    {
                        fileInfo.Delete();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Remote update operation, the four-argument overload. It reports status 2, returns
        /// without launching anything if a process named MiraVan is running or the process list
        /// cannot be read, otherwise starts MiraVanExe.exe from the assembly folder with /Auto and
        /// reports status 3. The launch does not wait: status 3 is sent right after Process.Start
        /// returns. On the early returns no status 3 is sent for that operation.
        /// </summary>
        public static void ExecuteStepUpdate(string sRequester, string sOperationId, string sAgentId, string sPukCode)
        {
            QUABERELConfAgent myQuaberelConfAgent = new QUABERELConfAgent(appTrace);
            myQuaberelConfAgent.GetServer();
            ActiveServer myActiveServer = new ActiveServer();
            myActiveServer.ServerName = myQuaberelConfAgent.AgentServer;
            if (myActiveServer.ServerName == "")
            {
                appTrace.Write(TypeTrace.WARNING, $@"QUABEREL Agent is not linked to a server");
            }
            else
            {
                QUABERELConfSettings myQuaberelConfSettings = new QUABERELConfSettings(appTrace);
                myActiveServer.ServerProtocol = myQuaberelConfSettings.GetProtocol();
                myActiveServer.ServerProtocol = AppProtocol.GetProtocolName(myActiveServer.ServerProtocol);
                // Status updates are only sent for operations that carry an id.
                if (sOperationId != "")
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start set operation 'Update' {sOperationId} to view 2 [Started]");
                    try
                    {
                        ElmeFen elmeFen = new ElmeFen(appTrace);
                        elmeFen.agentID = sAgentId;
                        elmeFen.pukCode = sPukCode;
                        elmeFen.arrayOperation.Clear();
                        Operation operation0 = new Operation();
                        operation0.IdOperation = sOperationId;
                        operation0.NewStatut = 2;
                        elmeFen.arrayOperation.Add(operation0);
                        elmeFen.SetOperations(myActiveServer, elmeFen.agentID, elmeFen.pukCode);
                    }
                    catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception operation 'Update' view 2 [Started]: {ex.Message}"); }
                    finally { appTrace.Write(TypeTrace.DEBUG, $@"End set operation 'Update' {sOperationId} to view 2 [Started]"); }
                }

                appTrace.Write(TypeTrace.DEBUG, $@"Execute Step Agent Update");
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Detect if another MiraVan is running");
                    // GetProcessesByName matches process names without the .exe extension.
                    Process[] processes = Process.GetProcessesByName("MiraVan");
                    if (processes.Length > 0)
                    {
                        appTrace.Write(TypeTrace.INFO, $@"Another MiraVan is running, Stop.");
                        // Returning here skips the status 3 update further down.
                        return; // Ne pas lancer un second updater
                    }
                }
                catch (Exception ex)
                {
                    appTrace.Write(TypeTrace.ERROR, $@"Failed to detect another instance: " + ex.Message);
                    return;
                }

                try
                {
                    // A missing executable is traced as INFO and the method still goes on to
                    // report status 3 below.
                    if (File.Exists(sPathAbsolute + @"\MiraVanExe.exe"))
                    {
                        // Process.Start returns as soon as the process is launched; the update
                        // runs in that separate process.
                        Process.Start(Path.Combine(sPathAbsolute, "MiraVanExe.exe"), "/Auto");
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.INFO, $@"MiraVanExe.exe does not exist, Stop.");
                    }
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Failed to launch MiraVan: " + ex.Message); }

                if (sOperationId != "")
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start set operation 'Update' {sOperationId} to view 3 [Finished]");
                    try
                    {
                        ElmeFen elmeFen = new ElmeFen(appTrace);
                        elmeFen.agentID = sAgentId;
                        elmeFen.pukCode = sPukCode;
                        elmeFen.arrayOperation.Clear();
                        Operation operation0 = new Operation();
                        operation0.IdOperation = sOperationId;
                        operation0.NewStatut = 3;
                        elmeFen.arrayOperation.Add(operation0);
                        elmeFen.SetOperations(myActiveServer, elmeFen.agentID, elmeFen.pukCode);
                    }
                    catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception operation 'Update' view 3 [Finished]: {ex.Message}"); }
                    finally { appTrace.Write(TypeTrace.DEBUG, $@"End set operation 'Update' {sOperationId} to view 3 [Finished]"); }
                }
            }
        }

        /// <summary>
        /// Remote repair operation with the same flow as the remote update, using TalveRen.exe:
        /// status 2, a check that no TalveRen process is running, a launch with /Auto from the
        /// assembly folder without waiting, then status 3. As in the update, an empty server name
        /// ends the method before anything is launched.
        /// </summary>
        public static void ExecuteStepRepair(string sRequester, string sOperationId, string sAgentId, string sPukCode)
        {
            ActiveServer myActiveServer = new ActiveServer();
            QUABERELConfAgent myQuaberelConfAgent = new QUABERELConfAgent(appTrace);
            myQuaberelConfAgent.GetServer();
            myActiveServer.ServerName = myQuaberelConfAgent.AgentServer;
            if (myActiveServer.ServerName == "")
            {
                appTrace.Write(TypeTrace.WARNING, $@"QUABEREL Agent is not linked to a server");
            }
            else
            {
                QUABERELConfSettings myQuaberelConfSettings = new QUABERELConfSettings(appTrace);
                myActiveServer.ServerProtocol = myQuaberelConfSettings.GetProtocol();
                myActiveServer.ServerProtocol = AppProtocol.GetProtocolName(myActiveServer.ServerProtocol);
                if (sOperationId != "")
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start set operation 'Repair' {sOperationId} to view 2 [Started]");
                    try
                    {
                        ElmeFen elmeFen = new ElmeFen(appTrace);
                        elmeFen.agentID = sAgentId;
                        elmeFen.pukCode = sPukCode;
                        elmeFen.arrayOperation.Clear();
                        Operation operation0 = new Operation();
                        operation0.IdOperation = sOperationId;
                        operation0.NewStatut = 2;
                        elmeFen.arrayOperation.Add(operation0);
                        elmeFen.SetOperations(myActiveServer, elmeFen.agentID, elmeFen.pukCode);
                    }
                    catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception operation 'Repair' view 2 [Started]: {ex.Message}"); }
                    finally { appTrace.Write(TypeTrace.DEBUG, $@"End set operation 'Repair' {sOperationId} to view 2 [Started]"); }
                }
                appTrace.Write(TypeTrace.DEBUG, $@"Execute Step Agent Repair");
                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Detect if another TalveRen is running");
                    // Process names are matched without the .exe extension; any running TalveRen
                    // ends the method before a second repair is launched.
                    Process[] processes = Process.GetProcessesByName("TalveRen");
                    if (processes.Length > 0)
                    {
                        appTrace.Write(TypeTrace.INFO, $@"Another TalveRen is running, Stop.");
                        // Returning here skips the status 3 update further down.
                        return; // Ne pas lancer un second repair
                    }
                }
                catch (Exception ex)
                {
                    appTrace.Write(TypeTrace.ERROR, $@"Failed to detect another instance: " + ex.Message);
                    return;
                }

                try
                {
                    // A missing TalveRen.exe is traced as INFO and status 3 is still reported
                    // below.
                    if (File.Exists(sPathAbsolute + @"\TalveRen.exe"))
                    {
                        Process.Start(Path.Combine(sPathAbsolute, "TalveRen.exe"), "/Auto");
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.INFO, $@"TalveRen.exe does not exist, Stop.");
                    }
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Failed to launch TalveRen: " + ex.Message); }

                if (sOperationId != "")
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start set operation 'Repair' {sOperationId} to view 3 [Finished]");
                    try
                    {
                        ElmeFen elmeFen = new ElmeFen(appTrace);
                        elmeFen.agentID = sAgentId;
                        elmeFen.pukCode = sPukCode;
                        elmeFen.arrayOperation.Clear();
                        Operation operation0 = new Operation();
                        operation0.IdOperation = sOperationId;
                        operation0.NewStatut = 3;
                        elmeFen.arrayOperation.Add(operation0);
                        elmeFen.SetOperations(myActiveServer, elmeFen.agentID, elmeFen.pukCode);
                    }
                    catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception operation 'Repair' view 3 [Finished]: {ex.Message}"); }
                    finally { appTrace.Write(TypeTrace.DEBUG, $@"End set operation 'Repair' {sOperationId} to view 3 [Finished]"); }
                }
            }
        }

        /// <summary>
        /// Full scan for remote operations 1 and 6. Discovery is run or awaited first unless both
        /// sOperationId and sParameter[0] are non-empty; both callers in ReadConfigFile pass an
        /// empty parameter, so for them it always happens. Example: id 42 with an empty parameter
        /// gives true; an empty id gives true without reading sParameter; id 42 with parameter X
        /// skips discovery. The request fields are then copied onto the shared DradeVio before
        /// Start, and its flag is cleared only if that throws.
        /// </summary>
        public static void ExecuteStepFull(string sRequester, string sOperationId, string sAgentId, string sPukCode, params string[] sParameter)
        {
            string TraceMessage1 = "Full Scan";
            if (myFull.bIsStarted == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is already running");
            }
            else
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1} (request by {sRequester})");
                bool bStartFullScan = false;
                // When the operation id is empty the parameter is not read at this point.
                if (string.IsNullOrEmpty(sOperationId))
                {
                    bStartFullScan = true;
                }
                else
                {
                    if (string.IsNullOrEmpty(sParameter[0]))
                    {
                        bStartFullScan = true;
                    }
                }
                if (bStartFullScan)
                {
                    bool bStartDiscovery = false;
                    appTrace.Write(TypeTrace.DEBUG, $@"Need to start a Discovery Scan before full scan");
                    if (myDiscovery.bIsStarted == false)
                    {
                        bStartDiscovery = true;
                        myDiscovery.bIsStarted = true;
                        try
                        {
                            appTrace.Write(TypeTrace.DEBUG, $@"Start Discovery Scan from {TraceMessage1}");
                            myDiscovery.Start();
                            appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is now running from {TraceMessage1}");
                        }
                        catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception while launching Discovery Scan from {TraceMessage1}: {ex.Message}"); }
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is processing, wait for the end of the Discovery Scan");
                    }
                    // Same one-second blocking poll as the scan steps; this thread waits until the
                    // shared discovery flag is false.
                    while (myDiscovery.bIsStarted == true)
                    {
                        Thread.Sleep(1000);
                    }

                    if (bStartDiscovery == true)
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from {TraceMessage1}");
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Discovery Scan is finished from another Scan");
                    }
                }
                else
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"No need to start a Discovery Scan before full scan");
                }

                try
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                    myFull.sRequester = sRequester;
                    myFull.sOperationId = sOperationId;
                    // sParameter[0] is read here on every path, inside the try, so an empty array
                    // is traced as an error and clears myFull.bIsStarted.
                    myFull.sParameter1 = sParameter[0];
                    myFull.sAgentId = sAgentId;
                    myFull.sPukCode = sPukCode;
                    myFull.Start();
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
                }
                catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); myFull.bIsStarted = false; }
            }
        }

        /// <summary>
        /// Hands all collected per-device full scan requests to myFull.StartDevice in one call.
        /// There is no bIsStarted check here and no flag is cleared on failure; an exception is
        /// only traced.
        /// </summary>
        public static void ExecuteStepFullDevice(List<DeviceOperation> deviceOperationList)
        {
            string TraceMessage1 = "Full Scan Devices";
            appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1} (request on {deviceOperationList.Count} devices)");
            try
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Start {TraceMessage1}");
                myFull.StartDevice(deviceOperationList);
                appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage1} is now running");
            }
            catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Exception 2 in {TraceMessage1}: {ex.Message}"); }
        }

        #region AddFsFileWatcher
        /// <summary>
        /// Watches the assembly folder for QUABERELSchedulers.dtb. Only the Changed event is
        /// subscribed, so creating, deleting or renaming the file raises nothing here even though
        /// FileName is part of the notify filter. A setup failure is traced and the process
        /// continues without reloading on config edits.
        /// </summary>
        public static void CreateSchedulersConfigFileWatcher()
        {
            appTrace.Write(TypeTrace.DEBUG, $@"Create File Watcher for QUABERELSchedulers.dtb");
            try
            {
                // Create a new FileSystemWatcher and set its properties.
                schedulersConfigFileSystemWatcher.Path = sPathAbsolute;
                // LastWrite is what raises Changed for ordinary edits; a single save can raise
                // several Changed events, and OnChangedConfigFile turns raising off while it
                // reloads.
                schedulersConfigFileSystemWatcher.NotifyFilter = NotifyFilters.FileName| NotifyFilters.DirectoryName| NotifyFilters.LastWrite;
                schedulersConfigFileSystemWatcher.Filter = "QUABERELSchedulers.dtb";

                // Add event handler.
                schedulersConfigFileSystemWatcher.Changed += new FileSystemEventHandler(OnChangedConfigFile);

                // Begin watching.
                schedulersConfigFileSystemWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e) { appTrace.Write(TypeTrace.ERROR, $@"Create File Watcher for QUABERELSchedulers.dtb Exception : " + e.Message); }
        }

        /// <summary>
        /// Handles a config change by rereading the configuration synchronously on the watcher's
        /// callback. Raising is turned off during the read and turned back on in finally, so no
        /// further events are raised while the reload runs, and a failed read still leaves the
        /// watcher enabled.
        /// </summary>
        public static void OnChangedConfigFile(object source, FileSystemEventArgs e)
        {
            try
            {
                schedulersConfigFileSystemWatcher.EnableRaisingEvents = false;
                appTrace.Write(TypeTrace.DEBUG, $@"Config file QUABERELSchedulers.dtb has been modified");
                // false selects the reread path: no access test and no Log schedule, and
                // Communication is rebuilt only when its interval changed.
                ReadConfigFile(false);
            }
            catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"On Changed Config File QUABERELSchedulers.dtb exception: " + ex.Message); }
            finally { schedulersConfigFileSystemWatcher.EnableRaisingEvents = true; }
        }

        /// <summary>
        /// Watches the assembly folder for the creation of serviceHealthcheck.go. Only Created is
        /// subscribed, so writing to an existing .go file raises nothing; the file must be removed
        /// and created again to request another check.
        /// </summary>
        public static void CreateServiceHealthcheckFileWatcher()
        {
            appTrace.Write(TypeTrace.DEBUG, $@"Create File Watcher for "+ serviceHealthcheckGoFileName);
            try
            {
                // Create a new FileSystemWatcher and set its properties.
                serviceHealthcheckFileSystemWatcher.Path = sPathAbsolute;
                serviceHealthcheckFileSystemWatcher.NotifyFilter = NotifyFilters.FileName| NotifyFilters.DirectoryName| NotifyFilters.LastWrite| NotifyFilters.CreationTime;
                serviceHealthcheckFileSystemWatcher.Filter = serviceHealthcheckGoFileName;

                // Add event handler.
                serviceHealthcheckFileSystemWatcher.Created += new FileSystemEventHandler(OnChangedServiceHealthcheckFile);

                // Begin watching.
                serviceHealthcheckFileSystemWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e) { appTrace.Write(TypeTrace.ERROR, $@"Create File Watcher for serviceHealthcheckGoFileName Exception : " + e.ToString()); }
        }

        /// <summary>
        /// Runs a server access check when the .go file appears and writes the .ok file with the OK
        /// text only on success. On failure nothing is written by this handler, so an .ok file from
        /// an earlier success is left in place; the KO outcome goes to the result file written by
        /// ExecuteStepCheckProxy. Raising is suspended during the check and restored in finally.
        /// </summary>
        public static void OnChangedServiceHealthcheckFile(object source, FileSystemEventArgs e)
        {
            try
            {
                serviceHealthcheckFileSystemWatcher.EnableRaisingEvents = false;
                appTrace.Write(TypeTrace.DEBUG, $@"OnChangedServiceHealthcheckFile : Service healthcheck file has been created");
                QUABERELConfAgent myQuaberelConfAgent = new QUABERELConfAgent(appTrace);
                myQuaberelConfAgent.GetServer();
                string sAgentId = myQuaberelConfAgent.AgentId;
                string sAgentPukCode = myQuaberelConfAgent.AgentPukCode;
                bool bAgentIsRegistered = myQuaberelConfAgent.AgentIsRegistered;
                // The requester is passed as Client, which ExecuteStepCheckProxy writes into the
                // Requester line of the test file; the operation id is empty.
                bool bAccess = ExecuteStepCheckProxy("Client", "", sAgentId, sAgentPukCode, "");
                if (bAccess == true)
                {
                    System.IO.File.WriteAllText(sPathAbsolute + "\\" + serviceHealthcheckOkFileName, "QUABEREL Test OK");
                }
            }
            catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"OnChangedServiceHealthcheckFile : Service healthcheck file exception: " + ex.ToString()); }
            finally { serviceHealthcheckFileSystemWatcher.EnableRaisingEvents = true; }
        }

        #endregion

        #region Trace
        /// <summary>
        /// Applies stored configuration to the live schedules, then carries out queued remote
        /// operations. It returns at once while another read holds readingInProgress, and only
        /// traces when the agent id is empty or the agent is not registered. On the first run it
        /// also tests server access and schedules daily trace cleanup. Each schedule is compared
        /// with its static QUABERELScheduler and rebuilt through CreateScheduler only when
        /// something differs.
        /// </summary>
        public static void ReadConfigFile(bool bFirstRun)
        {
            string TraceMessage = string.Empty;
            // A call made while a read is in progress returns immediately; nothing is queued to
            // repeat it later.
            if (readingInProgress == true) return;
            readingInProgress = true;
            
            if (bFirstRun == true)
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Read Config File for the first time");
            }
            else
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Read Config File after a modification");
            }
            
            QUABERELConfAgent myQuaberelConfAgent = new QUABERELConfAgent(appTrace);
            myQuaberelConfAgent.GetServer();
            string sAgentId = myQuaberelConfAgent.AgentId;
            string sAgentPukCode = myQuaberelConfAgent.AgentPukCode;
            bool bAgentIsRegistered = myQuaberelConfAgent.AgentIsRegistered;
            // An empty agent id ends the method after the guard is cleared; all remaining work
            // sits in the else block.
            if (sAgentId == "")
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Agent is not registered");
                readingInProgress = false;
            }
            else
            {
                // An id without the registered flag stops here too; the guard has to be cleared
                // before this return or every later read would be rejected.
                if (bAgentIsRegistered == false)
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"Agent is not registered");
                    readingInProgress = false;
                    return;
                }

                if (bFirstRun == true)
                {
                    // First run only: the returned status is discarded here, but the call still
                    // rewrites the result file.
                    _ = ExecuteStepCheckProxy("Client", "", sAgentId, sAgentPukCode, "");
                    myLog.bIsActivated = true;
                    myLog.iSchedulerValue = 0;
                    // The Log schedule is daily, starting 20 seconds from now; CreatedDaySchedule
                    // keeps only the clock time, so a first run at 14:00:05 gives a first cleanup
                    // at 14:00:25 and then one at that time each day.
                    myLog.sSchedulerInterval = AppInterval.GetDay();
                    // The tick count is turned into a string and parsed straight back, which
                    // leaves the value unchanged; start times are held as tick counts.
                    myLog.iSchedulerStartTime = Convert.ToInt64((DateTime.Now.AddSeconds(20)).Ticks.ToString());
                    TraceMessage = $@"Log scheduler: Activated [{myLog.bIsActivated}] - Interval [{myLog.sSchedulerInterval}] - Value [{myLog.iSchedulerValue}] - Day [{myLog.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myLog.iSchedulerStartTime).ToShortTimeString()}]";
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    CreateScheduler(myLog);
                }

                // Read and compare the communication scheduler
                QUABERELConfSettings myQuaberelConfSettings = new QUABERELConfSettings(appTrace);
                // GetCommunication loads the communication settings whose ElmeFen.Value is read
                // below.
                myQuaberelConfSettings.GetCommunication();

                // One scratch QUABERELScheduler is reused for every comparison below; each scan
                // block overwrites all five compared fields before comparing, so no value carries
                // over from one schedule to the next.
                QUABERELScheduler myQuaberelScheduler = new QUABERELScheduler();
                myQuaberelScheduler.bIsActivated = true;
                myQuaberelScheduler.sSchedulerInterval = AppInterval.GetMinute();
                myQuaberelScheduler.iSchedulerValue = myQuaberelConfSettings.ElmeFen.Value;
                // A stored value of 0 becomes 15 minutes.
                if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 15; // Defaut value 15 minutes

                // Only the value is compared for Communication; bFirstRun forces a rebuild so the
                // schedule is always created on startup.
                if (myQuaberelScheduler.iSchedulerValue != myCommunicationServer.iSchedulerValue || bFirstRun == true)
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"==> Scheduler Communication has been modified");
                    myCommunicationServer.bIsActivated = true;
                    myCommunicationServer.iSchedulerValue = myQuaberelScheduler.iSchedulerValue;
                    if (myCommunicationServer.iSchedulerValue == 0) myCommunicationServer.iSchedulerValue = 15; // Defaut value 15 minutes
                    myCommunicationServer.sSchedulerInterval = AppInterval.GetMinute();
                    // Each rebuild restarts Communication 10 seconds from now.
                    // CreateMinuteSchedule keeps only the clock time and steps forward from
                    // yesterday in whole intervals: rebuilt at 09:00:00 with 15 minutes, the start
                    // 09:00:10 yesterday is stepped 96 times to 09:00:10 today, the first run.
                    myCommunicationServer.iSchedulerStartTime = Convert.ToInt64((DateTime.Now.AddSeconds(10)).Ticks.ToString());
                    TraceMessage = $@"Communication scheduler: Activated [{myCommunicationServer.bIsActivated}] - Interval [{myCommunicationServer.sSchedulerInterval}] - Value [{myCommunicationServer.iSchedulerValue}] - Day [{myCommunicationServer.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myCommunicationServer.iSchedulerStartTime).ToShortTimeString()}]";
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    CreateScheduler(myCommunicationServer);
                }

                // Read and compare the schedulers config
                QUABERELConfSchedulers myQuaberelConfSchedulers = new QUABERELConfSchedulers(appTrace);
                // GetSchedulers fills the per-schedule sections read below; it must run before any
                // of them is accessed.
                myQuaberelConfSchedulers.GetSchedulers();

                // Read and compare the discovery scheduler
                myQuaberelScheduler.bIsActivated = true;
                // Discovery is always treated as activated here; no activation flag is read for
                // it, unlike the other scan schedules.
                myQuaberelScheduler.sSchedulerInterval = myQuaberelConfSchedulers.QuaberelSchedulerDiscovery.SchedulerInterval;
                myQuaberelScheduler.iSchedulerValue = myQuaberelConfSchedulers.QuaberelSchedulerDiscovery.SchedulerValue;
                myQuaberelScheduler.iSchedulerStartTime = myQuaberelConfSchedulers.QuaberelSchedulerDiscovery.SchedulerStartTime;
                myQuaberelScheduler.sSchedulerDayWeek = myQuaberelConfSchedulers.QuaberelSchedulerDiscovery.SchedulerWeek;

                // Any of the five fields differing triggers a rebuild; when all match, the running
                // schedule is left untouched along with its next run time.
                if ((myQuaberelScheduler.bIsActivated != myScanDiscovery.bIsActivated)
                    || (myQuaberelScheduler.iSchedulerValue != myScanDiscovery.iSchedulerValue)
                    || (myQuaberelScheduler.sSchedulerDayWeek != myScanDiscovery.sSchedulerDayWeek)
                    || (myQuaberelScheduler.sSchedulerInterval != myScanDiscovery.sSchedulerInterval)
                    || (myQuaberelScheduler.iSchedulerStartTime != myScanDiscovery.iSchedulerStartTime))
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"==> Scheduler Discovery has been modified");
                    myScanDiscovery.bIsActivated = myQuaberelScheduler.bIsActivated;
                    if (myScanDiscovery.bIsActivated == true)
                    {
                        // Defaults apply only when activated and only for Minute or Hour: 0
                        // minutes becomes 30 and 0 hours becomes 1. They keep the interval
                        // positive for the stepping loops in CreateMinuteSchedule and
                        // CreateHourSchedule.
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetMinute())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 30;
                        }
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetHour())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 1;
                        }
                    }
                    // Copied after defaulting, so the static holds the value that was actually
                    // scheduled.
                    myScanDiscovery.iSchedulerValue = myQuaberelScheduler.iSchedulerValue;
                    myScanDiscovery.sSchedulerDayWeek = myQuaberelScheduler.sSchedulerDayWeek;
                    myScanDiscovery.sSchedulerInterval = myQuaberelScheduler.sSchedulerInterval;
                    myScanDiscovery.iSchedulerStartTime = myQuaberelScheduler.iSchedulerStartTime;
                    if (myScanDiscovery.bIsActivated == true)
                    {
                        TraceMessage = $@"Discovery scheduler: Activated [{myScanDiscovery.bIsActivated}] - Interval [{myScanDiscovery.sSchedulerInterval}] - Value [{myScanDiscovery.iSchedulerValue}] - Day [{myScanDiscovery.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myScanDiscovery.iSchedulerStartTime).ToShortTimeString()}]";
                    }
                    else
                    {
                        TraceMessage = $@"Discovery scheduler: Activated [{myScanDiscovery.bIsActivated}]";
                    }
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    // CreateScheduler removes the old schedule by name first, so a deactivated
                    // entry ends with no schedule at all.
                    CreateScheduler(myScanDiscovery);
                }

                // Read and compare the meters scheduler
                myQuaberelScheduler.bIsActivated = myQuaberelConfSchedulers.QuaberelSchedulerMeter.SchedulerActivated;
                // Meters reads its own activation flag, so its schedule can be switched off from
                // configuration.
                myQuaberelScheduler.sSchedulerInterval = myQuaberelConfSchedulers.QuaberelSchedulerMeter.SchedulerInterval;
                myQuaberelScheduler.iSchedulerValue = myQuaberelConfSchedulers.QuaberelSchedulerMeter.SchedulerValue;
                myQuaberelScheduler.iSchedulerStartTime = myQuaberelConfSchedulers.QuaberelSchedulerMeter.SchedulerStartTime;
                myQuaberelScheduler.sSchedulerDayWeek = myQuaberelConfSchedulers.QuaberelSchedulerMeter.SchedulerWeek;

                // Rebuilds only when activation, value, weekday, interval or start time differ
                // from what was last applied.
                if ((myQuaberelScheduler.bIsActivated != myScanMeters.bIsActivated)
                    || (myQuaberelScheduler.iSchedulerValue != myScanMeters.iSchedulerValue)
                    || (myQuaberelScheduler.sSchedulerDayWeek != myScanMeters.sSchedulerDayWeek)
                    || (myQuaberelScheduler.sSchedulerInterval != myScanMeters.sSchedulerInterval)
                    || (myQuaberelScheduler.iSchedulerStartTime != myScanMeters.iSchedulerStartTime))
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"==> Scheduler Meter has been modified");
                    myScanMeters.bIsActivated = myQuaberelScheduler.bIsActivated;
                    if (myScanMeters.bIsActivated == true)
                    {
                        // Same Minute and Hour defaults as for Discovery, applied only when the
                        // meter schedule is activated.
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetMinute())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 30;
                        }
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetHour())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 1;
                        }
                    }
                    myScanMeters.iSchedulerValue = myQuaberelScheduler.iSchedulerValue;
                    myScanMeters.sSchedulerDayWeek = myQuaberelScheduler.sSchedulerDayWeek;
                    myScanMeters.sSchedulerInterval = myQuaberelScheduler.sSchedulerInterval;
                    myScanMeters.iSchedulerStartTime = myQuaberelScheduler.iSchedulerStartTime;
                    if (myScanMeters.bIsActivated == true)
                    {
                        TraceMessage = $@"Meters scheduler: Activated [{myScanMeters.bIsActivated}] - Interval [{myScanMeters.sSchedulerInterval}] - Value [{myScanMeters.iSchedulerValue}] - Day [{myScanMeters.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myScanMeters.iSchedulerStartTime).ToShortTimeString()}]";
                    }
                    else
                    {
                        TraceMessage = $@"Meters scheduler: Activated [{myScanMeters.bIsActivated}]";
                    }
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    // Rebuilding replaces the schedule, so the next meter run time is recomputed
                    // from the configured start time.
                    CreateScheduler(myScanMeters);
                }

                // Read and compare the supply scheduler
                myQuaberelScheduler.bIsActivated = myQuaberelConfSchedulers.QuaberelSchedulerSupply.SchedulerActivated;
                // Supply takes activation, interval, value, start time and weekday from its own
                // section.
                myQuaberelScheduler.sSchedulerInterval = myQuaberelConfSchedulers.QuaberelSchedulerSupply.SchedulerInterval;
                myQuaberelScheduler.iSchedulerValue = myQuaberelConfSchedulers.QuaberelSchedulerSupply.SchedulerValue;
                myQuaberelScheduler.iSchedulerStartTime = myQuaberelConfSchedulers.QuaberelSchedulerSupply.SchedulerStartTime;
                myQuaberelScheduler.sSchedulerDayWeek = myQuaberelConfSchedulers.QuaberelSchedulerSupply.SchedulerWeek;

                // No rebuild, and no trace, when the stored supply settings match the applied
                // ones.
                if ((myQuaberelScheduler.bIsActivated != myScanSupply.bIsActivated)
                    || (myQuaberelScheduler.iSchedulerValue != myScanSupply.iSchedulerValue)
                    || (myQuaberelScheduler.sSchedulerDayWeek != myScanSupply.sSchedulerDayWeek)
                    || (myQuaberelScheduler.sSchedulerInterval != myScanSupply.sSchedulerInterval)
                    || (myQuaberelScheduler.iSchedulerStartTime != myScanSupply.iSchedulerStartTime))
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"==> Scheduler Supply has been modified");
                    myScanSupply.bIsActivated = myQuaberelScheduler.bIsActivated;
                    if (myScanSupply.bIsActivated == true)
                    {
                        // A zero value is replaced only for Minute and Hour; Day ignores the value
                        // and Month uses it as a day of the month.
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetMinute())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 30;
                        }
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetHour())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 1;
                        }
                    }
                    myScanSupply.iSchedulerValue = myQuaberelScheduler.iSchedulerValue;
                    myScanSupply.sSchedulerDayWeek = myQuaberelScheduler.sSchedulerDayWeek;
                    myScanSupply.sSchedulerInterval = myQuaberelScheduler.sSchedulerInterval;
                    myScanSupply.iSchedulerStartTime = myQuaberelScheduler.iSchedulerStartTime;
                    if (myScanSupply.bIsActivated == true)
                    {
                        TraceMessage = $@"Supply scheduler: Activated [{myScanSupply.bIsActivated}] - Interval [{myScanSupply.sSchedulerInterval}] - Value [{myScanSupply.iSchedulerValue}] - Day [{myScanSupply.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myScanSupply.iSchedulerStartTime).ToShortTimeString()}]";
                    }
                    else
                    {
                        TraceMessage = $@"Supply scheduler: Activated [{myScanSupply.bIsActivated}]";
                    }
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    CreateScheduler(myScanSupply);
                }

                // Read and compare the parts scheduler
                myQuaberelScheduler.bIsActivated = myQuaberelConfSchedulers.QuaberelSchedulerPart.SchedulerActivated;
                // Parts are loaded from their own section with the same five fields.
                myQuaberelScheduler.sSchedulerInterval = myQuaberelConfSchedulers.QuaberelSchedulerPart.SchedulerInterval;
                myQuaberelScheduler.iSchedulerValue = myQuaberelConfSchedulers.QuaberelSchedulerPart.SchedulerValue;
                myQuaberelScheduler.iSchedulerStartTime = myQuaberelConfSchedulers.QuaberelSchedulerPart.SchedulerStartTime;
                myQuaberelScheduler.sSchedulerDayWeek = myQuaberelConfSchedulers.QuaberelSchedulerPart.SchedulerWeek;

                // Field-by-field comparison against the applied part settings decides whether the
                // schedule is rebuilt.
                if ((myQuaberelScheduler.bIsActivated != myScanParts.bIsActivated)
                    || (myQuaberelScheduler.iSchedulerValue != myScanParts.iSchedulerValue)
                    || (myQuaberelScheduler.sSchedulerDayWeek != myScanParts.sSchedulerDayWeek)
                    || (myQuaberelScheduler.sSchedulerInterval != myScanParts.sSchedulerInterval)
                    || (myQuaberelScheduler.iSchedulerStartTime != myScanParts.iSchedulerStartTime))
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"==> Scheduler Part has been modified");
                    myScanParts.bIsActivated = myQuaberelScheduler.bIsActivated;
                    if (myScanParts.bIsActivated == true)
                    {
                        // Same zero-value defaults as the other scan schedules.
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetMinute())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 30;
                        }
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetHour())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 1;
                        }
                    }
                    myScanParts.iSchedulerValue = myQuaberelScheduler.iSchedulerValue;
                    myScanParts.sSchedulerDayWeek = myQuaberelScheduler.sSchedulerDayWeek;
                    myScanParts.sSchedulerInterval = myQuaberelScheduler.sSchedulerInterval;
                    myScanParts.iSchedulerStartTime = myQuaberelScheduler.iSchedulerStartTime;
                    if (myScanParts.bIsActivated == true)
                    {
                        TraceMessage = $@"Parts scheduler: Activated [{myScanParts.bIsActivated}] - Interval [{myScanParts.sSchedulerInterval}] - Value [{myScanParts.iSchedulerValue}] - Day [{myScanParts.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myScanParts.iSchedulerStartTime).ToShortTimeString()}]";
                    }
                    else
                    {
                        TraceMessage = $@"Parts scheduler: Activated [{myScanParts.bIsActivated}]";
                    }
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    CreateScheduler(myScanParts);
                }

                // Read and compare the alert scheduler
                myQuaberelScheduler.bIsActivated = myQuaberelConfSchedulers.QuaberelSchedulerAlert.SchedulerActivated;
                // Alert settings come from their own section.
                myQuaberelScheduler.sSchedulerInterval = myQuaberelConfSchedulers.QuaberelSchedulerAlert.SchedulerInterval;
                myQuaberelScheduler.iSchedulerValue = myQuaberelConfSchedulers.QuaberelSchedulerAlert.SchedulerValue;
                myQuaberelScheduler.iSchedulerStartTime = myQuaberelConfSchedulers.QuaberelSchedulerAlert.SchedulerStartTime;
                myQuaberelScheduler.sSchedulerDayWeek = myQuaberelConfSchedulers.QuaberelSchedulerAlert.SchedulerWeek;

                // A change to any compared alert field rebuilds its schedule.
                if ((myQuaberelScheduler.bIsActivated != myScanAlert.bIsActivated)
                    || (myQuaberelScheduler.iSchedulerValue != myScanAlert.iSchedulerValue)
                    || (myQuaberelScheduler.sSchedulerDayWeek != myScanAlert.sSchedulerDayWeek)
                    || (myQuaberelScheduler.sSchedulerInterval != myScanAlert.sSchedulerInterval)
                    || (myQuaberelScheduler.iSchedulerStartTime != myScanAlert.iSchedulerStartTime))
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"==> Scheduler Alert has been modified");
                    myScanAlert.bIsActivated = myQuaberelScheduler.bIsActivated;
                    if (myScanAlert.bIsActivated == true)
                    {
                        // A zero Minute value becomes 30 and a zero Hour value becomes 1, as for
                        // the other scans.
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetMinute())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 30;
                        }
                        if (myQuaberelScheduler.sSchedulerInterval == AppInterval.GetHour())
                        {
                            if (myQuaberelScheduler.iSchedulerValue == 0) myQuaberelScheduler.iSchedulerValue = 1;
                        }
                    }
                    myScanAlert.iSchedulerValue = myQuaberelScheduler.iSchedulerValue;
                    myScanAlert.sSchedulerDayWeek = myQuaberelScheduler.sSchedulerDayWeek;
                    myScanAlert.sSchedulerInterval = myQuaberelScheduler.sSchedulerInterval;
                    myScanAlert.iSchedulerStartTime = myQuaberelScheduler.iSchedulerStartTime;
                    if (myScanAlert.bIsActivated == true)
                    {
                        TraceMessage = $@"Alert scheduler: Activated [{myScanAlert.bIsActivated}] - Interval [{myScanAlert.sSchedulerInterval}] - Value [{myScanAlert.iSchedulerValue}] - Day [{myScanAlert.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myScanAlert.iSchedulerStartTime).ToShortTimeString()}]";
                    }
                    else
                    {
                        TraceMessage = $@"Alert scheduler: Activated [{myScanAlert.bIsActivated}]";
                    }
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    CreateScheduler(myScanAlert);
                }

                // Read and compare the update scheduler
                myQuaberelScheduler.bIsActivated = myQuaberelConfSchedulers.QuaberelSchedulerUpdate.SchedulerActivated;
                // Update settings come from their own section.
                myQuaberelScheduler.sSchedulerInterval = myQuaberelConfSchedulers.QuaberelSchedulerUpdate.SchedulerInterval;
                myQuaberelScheduler.iSchedulerValue = myQuaberelConfSchedulers.QuaberelSchedulerUpdate.SchedulerValue;
                myQuaberelScheduler.iSchedulerStartTime = myQuaberelConfSchedulers.QuaberelSchedulerUpdate.SchedulerStartTime;
                myQuaberelScheduler.sSchedulerDayWeek = myQuaberelConfSchedulers.QuaberelSchedulerUpdate.SchedulerWeek;

                // Update is rebuilt on the same five-field comparison, but no zero-value default
                // is applied before scheduling.
                if ((myQuaberelScheduler.bIsActivated != myScanUpdate.bIsActivated)
                    || (myQuaberelScheduler.iSchedulerValue != myScanUpdate.iSchedulerValue)
                    || (myQuaberelScheduler.sSchedulerDayWeek != myScanUpdate.sSchedulerDayWeek)
                    || (myQuaberelScheduler.sSchedulerInterval != myScanUpdate.sSchedulerInterval)
                    || (myQuaberelScheduler.iSchedulerStartTime != myScanUpdate.iSchedulerStartTime))
                {
                    appTrace.Write(TypeTrace.DEBUG, $@"==> Scheduler Update has been modified");
                    myScanUpdate.bIsActivated = myQuaberelScheduler.bIsActivated;
                    myScanUpdate.iSchedulerValue = myQuaberelScheduler.iSchedulerValue;
                    myScanUpdate.sSchedulerDayWeek = myQuaberelScheduler.sSchedulerDayWeek;
                    myScanUpdate.sSchedulerInterval = myQuaberelScheduler.sSchedulerInterval;
                    myScanUpdate.iSchedulerStartTime = myQuaberelScheduler.iSchedulerStartTime;
                    if (myScanUpdate.bIsActivated == true)
                    {
                        TraceMessage = $@"Update scheduler: Activated [{myScanUpdate.bIsActivated}] - Interval [{myScanUpdate.sSchedulerInterval}] - Value [{myScanUpdate.iSchedulerValue}] - Day [{myScanUpdate.sSchedulerDayWeek}] - StartTime [{new System.DateTime(myScanUpdate.iSchedulerStartTime).ToShortTimeString()}]";
                    }
                    else
                    {
                        TraceMessage = $@"Update scheduler: Activated [{myScanUpdate.bIsActivated}]";
                    }
                    appTrace.Write(TypeTrace.DEBUG, $@"{TraceMessage}");
                    CreateScheduler(myScanUpdate);
                }

                // Read and execute remote operations
                QUABERELConfOperations myQuaberelConfOperations = new QUABERELConfOperations(appTrace);
                // GetOperations loads the queued remote operations into QuaberelOperations.
                myQuaberelConfOperations.GetOperations();
                // Operations are copied into a local list so the stored queue can be removed with
                // DeleteOperations before any of them runs.
                List<OperationToDo> myOperations = new List<OperationToDo>();
                int iOperationCount = myQuaberelConfOperations.QuaberelOperations.Count;
                if (iOperationCount > 0)
                {
                    for (int ticpt = 0; ticpt < iOperationCount; ticpt++)
                    {
                        int iType = myQuaberelConfOperations.QuaberelOperations[ticpt].TypeOperation;
                        string sDemandeur = myQuaberelConfOperations.QuaberelOperations[ticpt].Request;
                        string sIdOperation = myQuaberelConfOperations.QuaberelOperations[ticpt].IdOperation;
                        string sParam1 = myQuaberelConfOperations.QuaberelOperations[ticpt].Parameter1;
                        string sParam2 = myQuaberelConfOperations.QuaberelOperations[ticpt].Parameter2;
                        string sParam3 = myQuaberelConfOperations.QuaberelOperations[ticpt].Parameter3;
                        string sParam4 = myQuaberelConfOperations.QuaberelOperations[ticpt].Parameter4;
                        string sParam5 = myQuaberelConfOperations.QuaberelOperations[ticpt].Parameter5;

                        // Add operation in array
                        OperationToDo operationStruct = new OperationToDo();
                        operationStruct.operationType = iType;
                        operationStruct.operationRequest = sDemandeur;
                        operationStruct.operationId = sIdOperation;
                        operationStruct.operationParameter1 = sParam1;
                        operationStruct.operationParameter2 = sParam2;
                        operationStruct.operationParameter3 = sParam3;
                        operationStruct.operationParameter4 = sParam4;
                        operationStruct.operationParameter5 = sParam5;
                        myOperations.Add(operationStruct);
                    }
                    // Deletion happens only when at least one operation was read.
                    myQuaberelConfOperations.DeleteOperations();
                }
                // Released before execution, so long operations such as a full scan with its
                // discovery wait run outside the guard and a config change during them can start a
                // new read.
                readingInProgress = false;

                // Type 2 requests are gathered here and handed over in one call after the loop.
                List<DeviceOperation> myOperationsDevices = new List<DeviceOperation>();

                // Operations run in stored order and synchronously on this thread, so one with a
                // wait, such as a full scan waiting on discovery, delays all later ones. A type
                // number matching no branch is skipped, and it is not kept because the queue was
                // already deleted.
                for (int ticpt = 0; ticpt < myOperations.Count; ticpt++)
                {
                    if (myOperations[ticpt].operationType == 1) // Full scan all devices
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Start operation full scan request by " + myOperations[ticpt].operationRequest);
                        ExecuteStepFull(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode, "");
                    }
                    if (myOperations[ticpt].operationType == 2) // Full scan one device
                    {
                        // A device request with an empty first parameter is dropped without a
                        // trace entry.
                        if (myOperations[ticpt].operationParameter1 != "")
                        {
                            myOperationsDevices.Add(new DeviceOperation
                            {
                                agentId= sAgentId,
                                pukCode= sAgentPukCode,
                                operationRequest = myOperations[ticpt].operationRequest,
                                operationId = myOperations[ticpt].operationId,
                                operationParameter1 = myOperations[ticpt].operationParameter1,
                            });
                            appTrace.Write(TypeTrace.DEBUG, $@"Start operation full scan on device request by " + myOperations[ticpt].operationRequest);
                        }
                    }

                    if (myOperations[ticpt].operationType == 3) // Mibwalk
                    {
                        // A mibwalk request with an empty first parameter is dropped without a
                        // trace entry.
                        if (myOperations[ticpt].operationParameter1 != "")
                        {
                            appTrace.Write(TypeTrace.DEBUG, $@"Start operation mibwalk request by " + myOperations[ticpt].operationRequest);
                            ExecuteStepMibwalk(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode, myOperations[ticpt].operationParameter1);
                        }
                    }
                    if (myOperations[ticpt].operationType == 4) // Log File
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Start operation Log file request by " + myOperations[ticpt].operationRequest);
                        // Log file requests are passed on even when the parameter is empty.
                        ExecuteStepLogFile(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode, myOperations[ticpt].operationParameter1);
                    }
                    if (myOperations[ticpt].operationType == 5) // Restart Agent Service
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Start operation Restart Service request by " + myOperations[ticpt].operationRequest);
                        ExecuteStepRestartService(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode, myOperations[ticpt].operationParameter1);
                    }
                    if (myOperations[ticpt].operationType == 6) // Full rescan
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Start operation full rescan request by " + myOperations[ticpt].operationRequest);
                        // Full rescan takes the same call as type 1 with the same empty parameter,
                        // so it also runs or awaits discovery first.
                        ExecuteStepFull(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode, "");
                    }
                    if (myOperations[ticpt].operationType == 7) // Check proxy/firewall
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Start operation check proxy request by " + myOperations[ticpt].operationRequest);
                        // The returned status is ignored; the outcome goes to the result file.
                        ExecuteStepCheckProxy(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode, "");
                    }
                    if (myOperations[ticpt].operationType == 8) // Quaberel Agent wants to update
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Start operation update request by " + myOperations[ticpt].operationRequest);
                        // The four-argument overload: a remote update, not the scheduled one.
                        ExecuteStepUpdate(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode);
                    }
                    if (myOperations[ticpt].operationType == 9) // Quaberel Agent wants to repair
                    {
                        appTrace.Write(TypeTrace.DEBUG, $@"Start operation repair request by " + myOperations[ticpt].operationRequest);
                        ExecuteStepRepair(myOperations[ticpt].operationRequest, myOperations[ticpt].operationId, sAgentId, sAgentPukCode);
                    }
                }
                // One StartDevice call covers every type 2 request from this read.
                if(myOperationsDevices.Count > 0)
                {
                    ExecuteStepFullDevice(myOperationsDevices);
                }
            }
        }

        /// <summary>
        /// Rebuilds one named schedule from a QUABERELScheduler. The old schedule is removed first
        /// and any error from that removal is ignored, so the same call serves first creation and
        /// updates. A deactivated scheduler ends with none. Otherwise the interval string picks a
        /// builder, each receiving the stored start ticks as a DateTime; an interval matching none
        /// of the five names also leaves the schedule removed.
        /// </summary>
        private static void CreateScheduler(QUABERELScheduler myScheduler)
        {
            // Delete existing scheduler
            try { Scheduler.RemoveSchedule(myScheduler.sSchedulerName); } catch (Exception ex) { string message = ex.Message; }

            // Check if activated
            if (myScheduler.bIsActivated == true)
            {
                // Create new schedule
                if (myScheduler.sSchedulerInterval == AppInterval.GetMinute())
                {
                    CreateMinuteSchedule(myScheduler.sSchedulerName, new System.DateTime(myScheduler.iSchedulerStartTime), myScheduler.iSchedulerValue);
                }
                if (myScheduler.sSchedulerInterval == AppInterval.GetHour())
                {
                    CreateHourSchedule(myScheduler.sSchedulerName, new System.DateTime(myScheduler.iSchedulerStartTime), myScheduler.iSchedulerValue);
                }
                if (myScheduler.sSchedulerInterval == AppInterval.GetDay())
                {
                    // Day schedules ignore iSchedulerValue; only the clock time of the start ticks
                    // is used.
                    CreatedDaySchedule(myScheduler.sSchedulerName, new System.DateTime(myScheduler.iSchedulerStartTime), "");
                }
                if (myScheduler.sSchedulerInterval == AppInterval.GetWeek())
                {
                    // Week uses the weekday string, which must equal one of the AppDays names or
                    // no schedule is added.
                    CreateWeekSchedule(myScheduler.sSchedulerName, new System.DateTime(myScheduler.iSchedulerStartTime), myScheduler.sSchedulerDayWeek);
                }
                if (myScheduler.sSchedulerInterval == AppInterval.GetMonth())
                {
                    // For Month, iSchedulerValue is passed as the day of the month.
                    CreateMonthSchedule(myScheduler.sSchedulerName, new System.DateTime(myScheduler.iSchedulerStartTime), myScheduler.iSchedulerValue);
                }
            }
        }
        #endregion

        #region Scheduler_Manager

        /// <summary>
        /// Entry point. Components are resolved before the single-instance test, so a second copy
        /// still builds the host before exiting with code 0. After setting up the trace and archive
        /// folders and the database, it installs both watchers, runs the first ReadConfigFile,
        /// initialises telemetry and blocks in bundle.Run until the host stops; an exception in
        /// that last phase is traced and Main returns.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            string sVersionQUABEREL = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "."
            + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "."
            + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "."
            + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();
            // Tracing is started before anything else so the rest of startup is logged.
            appTrace.StartTrace(sPathLogFiles, "ZenvoNor", 0, false);
            appTrace.Write(TypeTrace.DEBUG, $@"Trace started ==================================");
            appTrace.Write(TypeTrace.DEBUG, $@"Version QUABEREL Manager: " + sVersionQUABEREL);
            appTrace.Write(TypeTrace.DEBUG, $@"Start QUABEREL Manager");

            // Build creates the service provider used below; the host itself is started only by
            // bundle.Run at the end.
            var bundle = CreateHostBuilder().Build();

            // Initialize SnmpApi with the service provider
            var snmpApi = new SnmpApiFactory(bundle.Services);

            // Init all services
            myCommunication = new ElmeFen(appTrace);
            // Resolved from the container as singletons, so these static references are the same
            // instances the container hands to any other consumer; ElmeFen and MiraVan are
            // constructed directly instead.
            myDiscovery = bundle.Services.GetRequiredService<BririTor>();
            myMeters = bundle.Services.GetRequiredService<MelvoDex>();
            mySupply = bundle.Services.GetRequiredService<SelmeFen>();
            myParts = bundle.Services.GetRequiredService<BrinoVex>();
            myAlert = bundle.Services.GetRequiredService<ObsaTia>();
            myUpdate = new MiraVan(true);
            myFull = bundle.Services.GetRequiredService<DradeVio>();
            myMibwalk = bundle.Services.GetRequiredService<BriveLix>();
            myTrace = bundle.Services.GetRequiredService<DorviNia>();

            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("QUABERELManager");
            // The count includes this process, so more than one means another copy is running;
            // that copy keeps running and this one exits with code 0.
            if (processes.Length > 1) Environment.Exit(0); // QUABEREL Manager is already running

            // Created here because DeleteOldTraces lists this folder and throws if it is missing.
            if (!Directory.Exists(sPathLogFiles)) Directory.CreateDirectory(sPathLogFiles); // Create log directory

            // Create GaldeRex database
            try
            {
                appTrace.Write(TypeTrace.DEBUG, $@"Database verification");
                SQLLiteDatabase mySql = new SQLLiteDatabase();
                // A failure is traced and startup continues.
                mySql.ConvertConfigToDatabase();
            }
            catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Impossible to create database: " + ex.Message); }

            if (!Directory.Exists(sPathArchivesFiles)) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles}"); Directory.CreateDirectory(sPathArchivesFiles); }
            // One archive subfolder per Task value, named by the enum's ToString and created only
            // when absent.
            if (!Directory.Exists(sPathArchivesFiles + @"\" + Task.Supply.ToString())) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles + @"\" + Task.Supply.ToString()}"); Directory.CreateDirectory(sPathArchivesFiles + @"\" + Task.Supply.ToString()); }
            if (!Directory.Exists(sPathArchivesFiles + @"\" + Task.Full.ToString())) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles + @"\" + Task.Full.ToString()}"); Directory.CreateDirectory(sPathArchivesFiles + @"\" + Task.Full.ToString()); }
            if (!Directory.Exists(sPathArchivesFiles + @"\" + Task.Mibwalk.ToString())) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles + @"\" + Task.Mibwalk.ToString()}"); Directory.CreateDirectory(sPathArchivesFiles + @"\" + Task.Mibwalk.ToString()); }
            if (!Directory.Exists(sPathArchivesFiles + @"\" + Task.Meters.ToString())) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles + @"\" + Task.Meters.ToString()}"); Directory.CreateDirectory(sPathArchivesFiles + @"\" + Task.Meters.ToString()); }
            if (!Directory.Exists(sPathArchivesFiles + @"\" + Task.CheckProxy.ToString())) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles + @"\" + Task.CheckProxy.ToString()}"); Directory.CreateDirectory(sPathArchivesFiles + @"\" + Task.CheckProxy.ToString()); }
            if (!Directory.Exists(sPathArchivesFiles + @"\" + Task.Alert.ToString())) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles + @"\" + Task.Alert.ToString()}"); Directory.CreateDirectory(sPathArchivesFiles + @"\" + Task.Alert.ToString()); }
            if (!Directory.Exists(sPathArchivesFiles + @"\" + Task.Update.ToString())) { appTrace.Write(TypeTrace.DEBUG, $@"Create folder {sPathArchivesFiles + @"\" + Task.Update.ToString()}"); Directory.CreateDirectory(sPathArchivesFiles + @"\" + Task.Update.ToString()); }

            // Launch Manager
            try
            {
                // Add FileSystemWatcher for config file
                CreateSchedulersConfigFileWatcher();
                CreateServiceHealthcheckFileWatcher();

                // Read config for the first time
                ReadConfigFile(true);

                BuildTelemetryInfo(appTrace);

                // Blocks the main thread until the host shuts down, keeping the process alive for
                // the schedules and watchers.
                bundle.Run();//manage all services with their own job/cron setups
            }
            catch (Exception ex) { appTrace.Write(TypeTrace.ERROR, $@"Error in QUABEREL Manager: {ex.Message}"); }
        }

        /// <summary>
        /// Default host with the data collection services from DataCollectionIntelligenceConfig
        /// plus the scan components as singletons. Singleton lifetime matters: the bIsStarted flags
        /// read by the step methods live on these instances, so one instance per type is what makes
        /// the already-running checks meaningful.
        /// </summary>
        private static IHostBuilder CreateHostBuilder()
        {
            return Host.CreateDefaultBuilder()
                .ConfigureServices((context, services) =>
                {
                    DataCollectionIntelligenceConfig.RegisterServices(services);

                    services.AddSingleton<ObsaTia>();
                    services.AddSingleton<BririTor>();
                    services.AddSingleton<MelvoDex>();
                    services.AddSingleton<SelmeFen>();
                    services.AddSingleton<BrinoVex>();
                    services.AddSingleton<DradeVio>();
                    services.AddSingleton<BriveLix>();
                    services.AddSingleton<DorviNia>();
                });
        }

        /// <summary>
        /// Initialises agent and OS telemetry once, after the first configuration read.
        /// </summary>
        private static void BuildTelemetryInfo(AppTrace appTrace)
        {
            new AgentInfo(appTrace).Init();
            new OsInfo(appTrace).Init();
        }
        #endregion

        #region Schedule
        /// <summary>
        /// Adds an interval schedule that fires every iNumberMinutes minutes on all weekdays. Only
        /// the clock time of dtStartDateTime is kept: the candidate is set to that time yesterday
        /// and stepped forward in whole intervals until it is after now, so run times stay on the
        /// grid of the configured time. Example: 08:00, 15 minutes, now 10:07 gives 10:15.
        /// iNumberMinutes must be positive for the loop to advance. Log has no callback branch
        /// here.
        /// </summary>
        public static void CreateMinuteSchedule(String sSchedulename, DateTime dtStartDateTime, int iNumberMinutes)
        {
            try
            {
                // SetStartTime set exact time but date n the past
                DateTime dtStartTimeExact = dtStartDateTime;
                // Starting from yesterday makes the candidate begin in the past whatever the
                // configured clock time.
                DateTime dtStartYesterday = DateTime.Now.AddDays(-1);
                dtStartDateTime = new System.DateTime(dtStartYesterday.Year, dtStartYesterday.Month, dtStartYesterday.Day, dtStartTimeExact.Hour, dtStartTimeExact.Minute, dtStartTimeExact.Second);

                // Make start date in the future
                while (dtStartDateTime.CompareTo(DateTime.Now) <= 0)
                {
                    dtStartDateTime = dtStartDateTime.AddMinutes(iNumberMinutes);
                }

                // The interval is passed as iNumberMinutes * 60, for example 900 for 15 minutes,
                // with a window from 00:00:00 to 23:59:59.
                Schedule Schedule = new IntervalSchedule(sSchedulename, dtStartDateTime, iNumberMinutes * 60, new TimeSpan(0, 0, 0), new TimeSpan(23, 59, 59));
                Schedule.SetAllWeekDays(true);
                if (sSchedulename == sScheduleNameCommunication)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepCommunication);
                }
                else if (sSchedulename == sScheduleNameDiscovery)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepDiscovery);
                }
                else if (sSchedulename == sScheduleNameMeters)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepMeters);
                }
                else if (sSchedulename == sScheduleNameSupply)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepSupply);
                }
                else if (sSchedulename == sScheduleNameParts)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepParts);
                }
                else if (sSchedulename == sScheduleNameAlert)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepAlert);
                }
                else if (sSchedulename == sScheduleNameUpdate)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepUpdate);
                }
                // AddSchedule sits inside the try, so any failure up to here leaves no schedule
                // and no trace entry; the catch only reads the message.
                Scheduler.AddSchedule(Schedule);
                appTrace.Write(TypeTrace.DEBUG, $@"Next scheduler " + sSchedulename + " : " + Schedule.StartTime.ToString());
            }
            catch (Exception ex) { string message = ex.Message; }
        }

        /// <summary>
        /// Hourly counterpart of CreateMinuteSchedule with the same yesterday-then-step alignment.
        /// Example: 06:30, 4 hours, now 15:00: yesterday 06:30 steps through 10:30, 14:30, 18:30,
        /// 22:30, 02:30, 06:30, 10:30 and 14:30 to 18:30 today. iNumberHours must be positive for
        /// the loop to advance.
        /// </summary>
        public static void CreateHourSchedule(String sSchedulename, DateTime dtStartDateTime, int iNumberHours)
        {
            try
            {
                // SetStartTime set exact time but date n the past
                DateTime dtStartTimeExact = dtStartDateTime;
                DateTime dtStartYesterday = DateTime.Now.AddDays(-1);
                dtStartDateTime = new System.DateTime(dtStartYesterday.Year, dtStartYesterday.Month, dtStartYesterday.Day, dtStartTimeExact.Hour, dtStartTimeExact.Minute, dtStartTimeExact.Second);
                // Make start date in the future
                while (dtStartDateTime.CompareTo(DateTime.Now) <= 0)
                {
                    dtStartDateTime = dtStartDateTime.AddHours(iNumberHours);
                }
                // iNumberHours * 3600, for example 7200 for 2 hours, with the same all-day window
                // as the minute schedule.
                Schedule Schedule = new IntervalSchedule(sSchedulename, dtStartDateTime, iNumberHours * 60 * 60, new TimeSpan(0, 0, 0), new TimeSpan(23, 59, 59));
                Schedule.SetAllWeekDays(true);
                if (sSchedulename == sScheduleNameCommunication)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepCommunication);
                }
                else if (sSchedulename == sScheduleNameDiscovery)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepDiscovery);
                }
                else if (sSchedulename == sScheduleNameMeters)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepMeters);
                }
                else if (sSchedulename == sScheduleNameSupply)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepSupply);
                }
                else if (sSchedulename == sScheduleNameParts)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepParts);
                }
                else if (sSchedulename == sScheduleNameAlert)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepAlert);
                }
                else if (sSchedulename == sScheduleNameUpdate)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepUpdate);
                }
                Scheduler.AddSchedule(Schedule);
                appTrace.Write(TypeTrace.DEBUG, $@"Next scheduler " + sSchedulename + " : " + Schedule.StartTime.ToString());
            }
            catch (Exception ex) { string message = ex.Message; }
        }

        /// <summary>
        /// Adds a daily schedule at the clock time of dtStartDateTime. The candidate is today at
        /// that time, moved to tomorrow if it is not after now: 02:00 with now 09:00 gives tomorrow
        /// 02:00. This builder alone has a callback branch for the Log schedule, which
        /// ReadConfigFile always creates with the Day interval.
        /// </summary>
        public static void CreatedDaySchedule(String sSchedulename, DateTime dtStartDateTime, string sNoParam)
        {
            try
            {
                // SetStartTime set exact time but date n the past
                DateTime dtStartTimeExact = dtStartDateTime;
                dtStartDateTime = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, dtStartTimeExact.Hour, dtStartTimeExact.Minute, dtStartTimeExact.Second);
                // Make start date in the future
                while (dtStartDateTime.CompareTo(DateTime.Now) <= 0)
                {
                    // The loop runs at most once, since today at any clock time plus one day is
                    // always after now.
                    dtStartDateTime = dtStartDateTime.AddDays(1);
                }
                Schedule Schedule = new DailySchedule(sSchedulename, dtStartDateTime);
                Schedule.SetAllWeekDays(true);
                if (sSchedulename == sScheduleNameCommunication)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepCommunication);
                }
                else if (sSchedulename == sScheduleNameDiscovery)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepDiscovery);
                }
                else if (sSchedulename == sScheduleNameMeters)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepMeters);
                }
                else if (sSchedulename == sScheduleNameSupply)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepSupply);
                }
                else if (sSchedulename == sScheduleNameParts)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepParts);
                }
                else if (sSchedulename == sScheduleNameAlert)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepAlert);
                }
                else if (sSchedulename == sScheduleNameUpdate)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepUpdate);
                }
                else if (sSchedulename == sScheduleNameLog)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepLog);
                }
                // Failures up to here are caught and dropped without a trace entry.
                Scheduler.AddSchedule(Schedule);
                appTrace.Write(TypeTrace.DEBUG, $@"Next scheduler " + sSchedulename + " : " + Schedule.StartTime.ToString());
            }
            catch (Exception ex) { string message = ex.Message; }
        }

        /// <summary>
        /// Maps the weekday name to a DayOfWeek number, Sunday 0 and Monday to Saturday 1 to 6 as
        /// in System.DayOfWeek, and hands it to AddDailySchedule. The string is compared for
        /// equality with each name, so one weekly schedule on one day is created, and an unmatched
        /// or empty string creates none.
        /// </summary>
        public static void CreateWeekSchedule(String sSchedulename, DateTime dtStartDateTime, string sWeekDays)
        {
            try
            {
                if (sWeekDays == AppDays.GetMonday())
                {
                    AddDailySchedule(sSchedulename, dtStartDateTime, 1);
                }
                if (sWeekDays == AppDays.GetTuesday())
                {
                    AddDailySchedule(sSchedulename, dtStartDateTime, 2);
                }
                if (sWeekDays == AppDays.GetWednesday())
                {
                    AddDailySchedule(sSchedulename, dtStartDateTime, 3);
                }
                if (sWeekDays == AppDays.GetThursday())
                {
                    AddDailySchedule(sSchedulename, dtStartDateTime, 4);
                }
                if (sWeekDays == AppDays.GetFriday())
                {
                    AddDailySchedule(sSchedulename, dtStartDateTime, 5);
                }
                if (sWeekDays == AppDays.GetSaturday())
                {
                    AddDailySchedule(sSchedulename, dtStartDateTime, 6);
                }
                if (sWeekDays == AppDays.GetSunday())
                {
                    AddDailySchedule(sSchedulename, dtStartDateTime, 0);
                }
            }
            catch (Exception ex) { string message = ex.Message; }
        }
        /// <summary>
        /// Builds a WeeklySchedule on one weekday. The start date is moved forward to the next date
        /// on that weekday, keeping the clock time, then by whole weeks until it is after now.
        /// Example: start on a Wednesday (3) for Monday (1): 1 - 3 = -2, so 7 - 2 = 5 days forward
        /// reaches Monday; a Monday start for Monday adds 0 days.
        /// </summary>
        private static void AddDailySchedule(String sSchedulename, DateTime dtStartDateTime, int iWeekOfDay)
        {
            try
            {
                // Set start date at first day of the week event
                int i = iWeekOfDay - (int)dtStartDateTime.DayOfWeek;

                // A negative difference means the target weekday is earlier in the week, so it is
                // reached by wrapping into the next week.
                if (i < 0)
                    dtStartDateTime = dtStartDateTime.AddDays(7 + i);
                else
                    dtStartDateTime = dtStartDateTime.AddDays(i);

                // Make start date in the future
                while (dtStartDateTime.CompareTo(DateTime.Now) <= 0)
                {
                    // Stepping by 7 days keeps the weekday fixed while moving past now.
                    dtStartDateTime = dtStartDateTime.AddDays(7);
                }

                Schedule Schedule = new WeeklySchedule(sSchedulename, dtStartDateTime);
                // The weekday number is cast straight to System.DayOfWeek, which is why Sunday is
                // passed as 0.
                Schedule.SetWeekDay((System.DayOfWeek)iWeekOfDay, true);
                if (sSchedulename == sScheduleNameCommunication)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepCommunication);
                }
                else if (sSchedulename == sScheduleNameDiscovery)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepDiscovery);
                }
                else if (sSchedulename == sScheduleNameMeters)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepMeters);
                }
                else if (sSchedulename == sScheduleNameSupply)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepSupply);
                }
                else if (sSchedulename == sScheduleNameParts)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepParts);
                }
                else if (sSchedulename == sScheduleNameAlert)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepAlert);
                }
                else if (sSchedulename == sScheduleNameUpdate)
                {
                    Schedule.OnTrigger += new InvokeMySelf(ExecuteStepUpdate);
                }
                Scheduler.AddSchedule(Schedule);
                appTrace.Write(TypeTrace.DEBUG, $@"Next scheduler " + sSchedulename + " : " + Schedule.StartTime.ToString());
            }
            catch (Exception ex) { string message = ex.Message; }
        }

        // iStartDay is the day of the month
        public static void CreateMonthSchedule(String sSchedulename, DateTime dtStartDateTime, int iStartDay)
        {
            // Aligns the start to day iStartDay of the start month through DayOfMonth, then adds
            // months until it is after now: day 10 at 08:00 with the 10th already past gives the
            // 10th of the next month. AddMonths keeps the day when it can, so a day 31 clamped to
            // the 30th stays on the 30th in a following 31-day month.
            try
            {
                // Set start date at right day of the month
                dtStartDateTime = DayOfMonth(dtStartDateTime, iStartDay);

                // Make start date in the future
                while (dtStartDateTime.CompareTo(DateTime.Now) <= 0)
                {
                    dtStartDateTime = dtStartDateTime.AddMonths(1);
                }

                // No weekday setting is applied to this schedule, unlike the interval, daily and
                // weekly ones.
                Schedule schedule = new MonthlySchedule(sSchedulename, dtStartDateTime);

                if (sSchedulename == sScheduleNameCommunication)
                {
                    schedule.OnTrigger += new InvokeMySelf(ExecuteStepCommunication);
                }
                else if (sSchedulename == sScheduleNameDiscovery)
                {
                    schedule.OnTrigger += new InvokeMySelf(ExecuteStepDiscovery);
                }
                else if (sSchedulename == sScheduleNameMeters)
                {
                    schedule.OnTrigger += new InvokeMySelf(ExecuteStepMeters);
                }
                else if (sSchedulename == sScheduleNameSupply)
                {
                    schedule.OnTrigger += new InvokeMySelf(ExecuteStepSupply);
                }
                else if (sSchedulename == sScheduleNameParts)
                {
                    schedule.OnTrigger += new InvokeMySelf(ExecuteStepParts);
                }
                else if (sSchedulename == sScheduleNameAlert)
                {
                    schedule.OnTrigger += new InvokeMySelf(ExecuteStepAlert);
                }
                else if (sSchedulename == sScheduleNameUpdate)
                {
                    schedule.OnTrigger += new InvokeMySelf(ExecuteStepUpdate);
                }
                Scheduler.AddSchedule(schedule);
                appTrace.Write(TypeTrace.DEBUG, $@"Next scheduler " + sSchedulename + " : " + schedule.StartTime.ToString());
            }
            catch (Exception ex) { string message = ex.Message; }
        }

        /// <summary>
        /// Returns dtDate moved to day iDay of its month with the same clock time. When that day
        /// does not exist the DateTime constructor throws and the catch returns the month's last
        /// day instead, computed as the first of the month plus one month minus one day. Example:
        /// day 31 in a 30-day month gives the 30th; day 0 also throws and yields the last day.
        /// </summary>
        private static DateTime DayOfMonth(DateTime dtDate, int iDay)
        {
            try
            {
                DateTime d = new DateTime(dtDate.Year, dtDate.Month, iDay, dtDate.Hour, dtDate.Minute, dtDate.Second);
                return d;
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
                DateTime d = new DateTime(dtDate.Year, dtDate.Month, 1, dtDate.Hour, dtDate.Minute, dtDate.Second);

                // From the 1st, adding a month and subtracting a day always lands on the last day
                // of the original month.
                return d.AddMonths(1).AddDays(-1);
            }
        }
        #endregion

    }
}
