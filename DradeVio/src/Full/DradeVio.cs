/*
 * Runs a full network scan in the background and reports each operation's progress to the linked
 * server. It scans either the one operation described by the public properties or every item of a
 * device operation list. Start and StartDevice read the linked server, protocol and scan settings
 * from configuration into fields, then hand off to one of two BackgroundWorkers. The DoWork
 * handler builds a QUABERELScan from those fields and runs it, and the completion handler reports
 * the end. An operation with a non-empty id is sent status 2 (Started) before its scan and status
 * 3 (Finished) after, through ElmeFen.SetOperations. The trace opened in the constructor is
 * stopped at the end of each run.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;
using QUABEREL.Config;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using QUABEREL.ElmeFen;
using QUABEREL.Printer;
using QUABEREL.Communication;

namespace QUABEREL.Full
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    public class DradeVio
    {
        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// The log folder is the Traces subfolder beside the running assembly; TrimEnd drops a
        /// trailing backslash so the join does not double the separator, as it would for a root
        /// folder such as C:\.
        /// </summary>
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        private string sSNMPCommunity = string.Empty;
        /// <summary>
        /// Filled with the server name and protocol by Start or StartDevice, then read by every
        /// status update on the worker threads; a later Start or StartDevice overwrites it for any
        /// run still in progress.
        /// </summary>
        private ActiveServer activeServer = new ActiveServer();
        /// <summary>
        /// These are defaults until Start or StartDevice overwrite them from configuration; of the
        /// four, only iRangeConnection and iRangeTimeout are passed on to the scan in this class.
        /// </summary>
        private int iSNMPTimeOut = 500;
        private int iSNMPRetries = 0;
        private int iRangeConnection = 5;
        private int iRangeTimeout = 250;
        private string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + "." + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;
        private AppTrace appTrace = new AppTrace();
        private IApi api = null;
        /// <summary>
        /// Two workers keep the single-run path (Start) and the device-list path (StartDevice)
        /// apart, each with its own handlers; a BackgroundWorker throws if RunWorkerAsync is called
        /// while it is busy, so each path runs one job at a time.
        /// </summary>
        private BackgroundWorker backgroundWorkerRange;
        private BackgroundWorker backgroundWorkerDevice;
        /// <summary>
        /// Replaced by StartDevice and enumerated by both device handlers, so the list must not
        /// change while a device run is active.
        /// </summary>
        public List<DeviceOperation> DeviceOperationList = new List<DeviceOperation>();

        /// <summary>
        /// Set true at the start of Start and cleared by FinishedRangeFull, or at once when no
        /// server is linked; the device path never changes it.
        /// </summary>
        public bool bIsStarted { get; set; }
        public string sParameter1 { get; set; }
        public string sParameter2 { get; set; }
        public string sParameter3 { get; set; }
        public string sParameter4 { get; set; }
        public string sParameter5 { get; set; }
        /// <summary>
        /// The single-run worker reads these when it runs and its completion handler reads
        /// sOperationId again, so they should stay unchanged from Start to the end of that run; an
        /// empty operation id skips both status updates.
        /// </summary>
        public string sOperationId { get; set; }
        public string sRequester { get; set; }
        public string sAgentId { get; set; }
        public string sPukCode { get; set; }

        /// <summary>
        /// Opens the trace in the Traces folder and wires both workers; nothing is scanned until
        /// Start or StartDevice is called.
        /// </summary>
        public DradeVio(IApi api)
        {
            appTrace.StartTrace(sPathLogFiles, "DradeVio", 0, false);
            this.api = api;

            /* Configure background worker Range*/
            this.backgroundWorkerRange = new BackgroundWorker();
            this.backgroundWorkerRange.WorkerReportsProgress = true;
            this.backgroundWorkerRange.WorkerSupportsCancellation = true;
            this.backgroundWorkerRange.DoWork += new DoWorkEventHandler(this.StartRangeFull);
            this.backgroundWorkerRange.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.FinishedRangeFull);

            /* Configure background worker Device*/
            this.backgroundWorkerDevice = new BackgroundWorker();
            this.backgroundWorkerDevice.WorkerReportsProgress = true;
            this.backgroundWorkerDevice.WorkerSupportsCancellation = true;
            this.backgroundWorkerDevice.DoWork += new DoWorkEventHandler(this.StartRangeFullDevice);
            this.backgroundWorkerDevice.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.FinishedRangeFullDevice);

            appTrace.Write(TypeTrace.VERBOSE, "Trace started ==================================");
            appTrace.Write(TypeTrace.VERBOSE, "Version QUABEREL Full: " + versionProgramm);
        }

        /// <summary>
        /// Loads configuration on the calling thread and returns once the worker is queued; the
        /// scan and its status updates run later on the worker.
        /// </summary>
        public void Start()
        {
            appTrace.Write(TypeTrace.VERBOSE, "===== Full scan started =====");
            appTrace.Write(TypeTrace.VERBOSE, "Start Full scan scheduler");
            bIsStarted = true;

            /* Get linked server */
            QUABERELConfAgent confAgentFull = new QUABERELConfAgent(appTrace);
            // GetServer fills AgentServer; an empty name means no linked server, so the run ends
            // before any worker starts and bIsStarted goes back to false.
            confAgentFull.GetServer();
            activeServer.ServerName = confAgentFull.AgentServer;
            if (activeServer.ServerName == "")
            {
                appTrace.Write(TypeTrace.ERROR, "QUABEREL Agent is not linked to a server");
                appTrace.Write(TypeTrace.VERBOSE, "===== Full scan ended =====");
                bIsStarted = false;
                return;
            }

            /* Get server protocol */
            QUABERELConfSettings confSettingsFull = new QUABERELConfSettings(appTrace);
            /* Get protocol */
            activeServer.ServerProtocol = confSettingsFull.GetProtocol();
            // The raw protocol value read from settings is replaced by the name
            // AppProtocol.GetProtocolName maps it to.
            activeServer.ServerProtocol = AppProtocol.GetProtocolName(activeServer.ServerProtocol);

            /* Get parameter */
            QUABERELConfSettings confParams = new QUABERELConfSettings(appTrace);
            confParams.GetParameter();
            sSNMPCommunity = confParams.QuaberelParameter.Community;
            iSNMPTimeOut = confParams.QuaberelParameter.SnmpTimeout;
            iSNMPRetries = confParams.QuaberelParameter.SnmpRetries;
            iRangeConnection = confParams.QuaberelParameter.RangeConnection;
            // The range timeout is fixed at 250 here, while the other values come from the
            // configured parameters.
            iRangeTimeout = 250;

            /* Call start range scan */
            this.backgroundWorkerRange.RunWorkerAsync();
        }

        /// <summary>
        /// Takes the same configuration steps as Start, then keeps the given list and starts the
        /// device worker; unlike Start it leaves bIsStarted unchanged.
        /// </summary>
        public void StartDevice(List<DeviceOperation> deviceOperationList)
        {
            appTrace.Write(TypeTrace.VERBOSE, "===== Full scan device started =====");
            appTrace.Write(TypeTrace.VERBOSE, "Start Full scan device");

            /* Get linked server */
            QUABERELConfAgent confAgentFull = new QUABERELConfAgent(appTrace);
            confAgentFull.GetServer();
            activeServer.ServerName = confAgentFull.AgentServer;
            if (activeServer.ServerName == "")
            {
                appTrace.Write(TypeTrace.ERROR, "QUABEREL Agent is not linked to a server");
                appTrace.Write(TypeTrace.VERBOSE, "===== Full scan device ended =====");
                return;
            }

            /* Get server protocol */
            QUABERELConfSettings confSettingsFull = new QUABERELConfSettings(appTrace);
            /* Get protocol */
            activeServer.ServerProtocol = confSettingsFull.GetProtocol();
            activeServer.ServerProtocol = AppProtocol.GetProtocolName(activeServer.ServerProtocol);

            /* Get parameter */
            QUABERELConfSettings confParams = new QUABERELConfSettings(appTrace);
            confParams.GetParameter();
            sSNMPCommunity = confParams.QuaberelParameter.Community;
            iSNMPTimeOut = confParams.QuaberelParameter.SnmpTimeout;
            iSNMPRetries = confParams.QuaberelParameter.SnmpRetries;
            iRangeConnection = confParams.QuaberelParameter.RangeConnection;
            iRangeTimeout = 250;

            // The caller's list is kept by reference, so the worker enumerates whatever that list
            // holds when the worker runs.
            DeviceOperationList = deviceOperationList;

            /* Call start range scan */
            this.backgroundWorkerDevice.RunWorkerAsync();
        }

        /// <summary>
        /// DoWork handler for the single-run path, run on a pool thread: it copies the settings
        /// into a new scan, reports the operation as started, then runs the scan. An exception from
        /// StartScanRange is not caught here and reaches FinishedRangeFull.
        /// </summary>
        private void StartRangeFull(object sender, DoWorkEventArgs e)
        {
            appTrace.Write(TypeTrace.VERBOSE, "Start Range Full");

            QUABERELScan scan = new QUABERELScan(appTrace, api);
            scan.iRangeConnection = iRangeConnection;
            scan.iRangeTimeout = iRangeTimeout;
            scan.task = Task.Full;
            scan.sParameter1 = sParameter1;
            scan.sOperationId = sOperationId;
            scan.sRequester = sRequester;

            /* set view 'Started' */
            if (sOperationId != "")
            {
                // Status 2 is sent before the scan; a failure to send it is only logged, and the
                // scan still runs.
                appTrace.Write(TypeTrace.VERBOSE, string.Format("Start set operation '{0}' {1} to view 2 [{2}]", "RangeFull", sOperationId, "Started"));
                try
                {
                    ElmeFen operation = new ElmeFen(appTrace);
                    operation.agentID = sAgentId;
                    operation.pukCode = sPukCode;
                    operation.arrayOperation.Clear();

                    Operation operationStatus = new Operation();
                    operationStatus.IdOperation = sOperationId;
                    operationStatus.NewStatut = 2;
                    operation.arrayOperation.Add(operationStatus);
                    operation.SetOperations(activeServer, sAgentId, sPukCode);
                }
                catch (Exception Ex)
                {
                    appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception operation '{0}' view {1} [{2}]: {3}", "RangeFull", 2, "Started", Ex.Message));
                }
                finally
                {
                    appTrace.Write(TypeTrace.VERBOSE, string.Format("End set operation '{0}' {1} to view 2 [{2}]", "RangeFull", sOperationId, "Started"));
                }
            }

            scan.StartScanRange();
        }

        /// <summary>
        /// Runs when StartRangeFull returns, including when it throws: the exception lands in
        /// e.Error, which is logged; the operation is still reported as finished (status 3), the
        /// status every part sends when an operation ends.
        /// </summary>
        private void FinishedRangeFull(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception operation '{0}' {1}: {2}", "RangeFull", sOperationId, e.Error.Message));
            }

            /* set view 'Finished' */
            if (sOperationId != "")
            {
                appTrace.Write(TypeTrace.VERBOSE, string.Format("Start set operation '{0}' {1} to view 3 [{2}]", "RangeFull", sOperationId, "Finished"));
                try
                {
                    ElmeFen operation = new ElmeFen(appTrace);
                    operation.agentID = sAgentId;
                    operation.pukCode = sPukCode;
                    operation.arrayOperation.Clear();

                    Operation operationStatus = new Operation();
                    operationStatus.IdOperation = sOperationId;
                    operationStatus.NewStatut = 3;
                    operation.arrayOperation.Add(operationStatus);
                    operation.SetOperations(activeServer, sAgentId, sPukCode);
                }
                catch (Exception Ex)
                {
                    appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception operation '{0}' view {1} [{2}]: {3}", "RangeFull", 3, "Finished", Ex.Message));
                }
                finally
                {
                    appTrace.Write(TypeTrace.VERBOSE, string.Format("End set operation '{0}' {1} to view 3 [{2}]", "RangeFull", sOperationId, "Finished"));
                }
            }

            // Cleared only after the finished status has been sent, so bIsStarted stays true while
            // that update is in progress.
            bIsStarted = false;
            appTrace.Write(TypeTrace.VERBOSE, "End Range Full");
            appTrace.Write(TypeTrace.VERBOSE, "===== Full scan ended =====");
            // The trace opened in the constructor is stopped here at the end of every single run.
            appTrace.StopTrace();
        }

        /// <summary>
        /// Scans the operations one after another in list order, each with its own scan built from
        /// that item's parameter, id and requester; the configured connection count and timeout are
        /// shared by all.
        /// </summary>
        private void StartRangeFullDevice(object sender, DoWorkEventArgs e)
        {
            appTrace.Write(TypeTrace.VERBOSE, "Start Range Full Device");

            // For a list of operations A, B, C the server sees A=2, scan A, B=2, scan B, C=2, scan
            // C; all status 3 updates come afterwards from FinishedRangeFullDevice, so A stays at
            // 2 while B and C are scanned.
            foreach (DeviceOperation deviceOperation in DeviceOperationList)
            {
                QUABERELScan scan = new QUABERELScan(appTrace, api);
                scan.iRangeConnection = iRangeConnection;
                scan.iRangeTimeout = iRangeTimeout;
                scan.task = Task.Full;
                scan.sParameter1 = deviceOperation.operationParameter1;
                scan.sOperationId = deviceOperation.operationId;
                scan.sRequester = deviceOperation.operationRequest;

                /* set view 'Started' */
                if (deviceOperation.operationId != "")
                {
                    appTrace.Write(TypeTrace.VERBOSE, string.Format("Start set operation '{0}' {1} to view 2 [{2}]", "ScanDevice", deviceOperation.operationId, "Started"));
                    try
                    {
                        ElmeFen operation = new ElmeFen(appTrace);
                        // Each item carries its own agent id and puk code, which are used here in
                        // place of the class properties.
                        operation.agentID = deviceOperation.agentId;
                        operation.pukCode = deviceOperation.pukCode;
                        operation.arrayOperation.Clear();

                        Operation operationStatus = new Operation();
                        operationStatus.IdOperation = deviceOperation.operationId;
                        operationStatus.NewStatut = 2;
                        operation.arrayOperation.Add(operationStatus);
                        operation.SetOperations(activeServer, deviceOperation.agentId, deviceOperation.pukCode);
                    }
                    catch (Exception Ex)
                    {
                        appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception operation '{0}' view {1} [{2}]: {3}", "ScanDevice", 2, "Started", Ex.Message));
                    }
                    finally
                    {
                        appTrace.Write(TypeTrace.VERBOSE, string.Format("End set operation '{0}' {1} to view 2 [{2}]", "ScanDevice", deviceOperation.operationId, "Started"));
                    }
                }

                // An exception from one scan is logged and the loop goes on with the next
                // operation.
                try
                {
                    scan.StartScanRange();
                }
                catch (Exception Ex)
                {
                    appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception operation '{0}' {1}: {2}", "ScanDevice", deviceOperation.operationId, Ex.Message));
                }
            }
        }

        /// <summary>
        /// Runs after the whole list has been scanned and sends status 3 for every item with a
        /// non-empty id, in list order; a failed update is logged and the loop goes on to the next
        /// item.
        /// </summary>
        private void FinishedRangeFullDevice(object sender, RunWorkerCompletedEventArgs e)
        {
            foreach (DeviceOperation deviceOperation in DeviceOperationList)
            {
                /* set view 'Finished' */
                if (deviceOperation.operationId != "")
                {
                    appTrace.Write(TypeTrace.VERBOSE, string.Format("Start set operation '{0}' {1} to view 3 [{2}]", "ScanDevice", deviceOperation.operationId, "Finished"));
                    try
                    {
                        ElmeFen operation = new ElmeFen(appTrace);
                        operation.agentID = deviceOperation.agentId;
                        operation.pukCode = deviceOperation.pukCode;
                        operation.arrayOperation.Clear();

                        Operation operationStatus = new Operation();
                        operationStatus.IdOperation = deviceOperation.operationId;
                        operationStatus.NewStatut = 3;
                        operation.arrayOperation.Add(operationStatus);
                        operation.SetOperations(activeServer, deviceOperation.agentId, deviceOperation.pukCode);
                    }
                    catch (Exception Ex)
                    {
                        appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception operation '{0}' view {1} [{2}]: {3}", "ScanDevice", 3, "Finished", Ex.Message));
                    }
                    finally
                    {
                        appTrace.Write(TypeTrace.VERBOSE, string.Format("End set operation '{0}' {1} to view 3 [{2}]", "ScanDevice", deviceOperation.operationId, "Finished"));
                    }
                }
            }

            appTrace.Write(TypeTrace.VERBOSE, "End Range Full");
            appTrace.Write(TypeTrace.VERBOSE, "===== Full scan ended =====");
            // Stops the trace as FinishedRangeFull does, so both paths end by stopping the trace
            // opened in the constructor.
            appTrace.StopTrace();
        }
    }
}
