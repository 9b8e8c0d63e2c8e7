/*
 * Runs one network discovery scan in the background, either an SNMP broadcast scan or a range
 * scan, chosen from configuration read when Start is called. The constructor opens a trace log and
 * wires two BackgroundWorker instances, one per scan kind, each with a DoWork handler and a
 * completion handler. Start loads settings into fields, which the chosen DoWork handler copies
 * into a new QUABERELScan before calling its scan method. The completion handlers clear bIsStarted
 * and stop the trace that the constructor started.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;               // For Path methods
using System.Reflection;       // needed for "Assembly"

using QUABEREL.Config;
using QUABEREL.Printer;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace QUABEREL.Discovery
{
	/// <summary>
    /// Management of schedule for snmp and range discovery 
    /// </summary>
    public class BririTor
    {
		/// <summary>
		/// Each worker runs one kind of scan, and only one of the two is started per Start call.
		/// </summary>
		private BackgroundWorker backgroundWorkerSnmp;
		private BackgroundWorker backgroundWorkerRange;
		
		/// <summary>
		/// Shared by every method here and handed to the config and scan objects, so all of them
		/// write to one trace.
		/// </summary>
		private AppTrace appTrace = new AppTrace();	//for save traces
		private IApi api = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public BririTor(IApi api)
        {
			this.api = api;
			
			//start internal traces
			appTrace.StartTrace(sPathLogFiles, "BririTor", 0, false);			

			//snmp discovery thread
			this.backgroundWorkerSnmp = new BackgroundWorker();
            this.backgroundWorkerSnmp.WorkerReportsProgress = true;
            this.backgroundWorkerSnmp.WorkerSupportsCancellation = true;
			this.backgroundWorkerSnmp.DoWork += new DoWorkEventHandler(this.StartBroadcastDiscovery);
            this.backgroundWorkerSnmp.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.FinishedBroadcastDiscovery);

			//range discovery thread
			this.backgroundWorkerRange = new BackgroundWorker();
            this.backgroundWorkerRange.WorkerReportsProgress = true;
            this.backgroundWorkerRange.WorkerSupportsCancellation = true;
			this.backgroundWorkerRange.DoWork += new DoWorkEventHandler(this.StartRangeDiscovery);
            this.backgroundWorkerRange.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.FinishedRangeDiscovery);
			
			//start app. traces
			appTrace.Write(TypeTrace.Info, "Trace started ==================================");
		    // versionProgramm and the path fields are set by field initialisers, which run before
		    // this constructor body.
		    appTrace.Write (TypeTrace.Info, "Version QUABEREL Discovery: " + versionProgramm);
		}

		/// <summary>
		/// True from Start until a completion handler runs, or until Start finds no network card or
		/// no IP address.
		/// </summary>
		public bool bIsStarted { get; set; }
		public void Start()
		{
			// Set before the checks, so each failure branch below must set it back to false.
			bIsStarted = true;
			
			appTrace.Write(TypeTrace.Info, "===== Discovery scan started =====");
			appTrace.Write(TypeTrace.Info, "Start Discovery scheduler");

			// get parameters
			QUABERELConfSettings appConf = new QUABERELConfSettings(appTrace);
	        appConf.GetParameter();			
			sSNMPCommunity = appConf.QuaberelParameter.Community;
			sSNMPMethod = appConf.QuaberelParameter.Method;
			iSNMPTimeOut = appConf.QuaberelParameter.SnmpTimeout;
			iSNMPRetries = appConf.QuaberelParameter.SnmpRetries;
			
			//check if ar broascast or range
			if (sSNMPMethod == AppMethod.GetBroadcast())
			{
				//check the adapter
				sSNMPCardName = appConf.QuaberelParameter.CardName;
				// With no card name there is no local address to broadcast from, so no worker is
				// started.
				if (sSNMPCardName != "")
				{
					//get local IP from network adapter and start process 
					sIPAddress = SeltaVo.GetIPAddressFromNetworkCard(sSNMPCardName);
					// An empty result means no address was found for the named card.
					if (sIPAddress != "")
					{
						appTrace.Write (TypeTrace.Info, "Current IP Address: " + sIPAddress);
						// RunWorkerAsync throws InvalidOperationException if this worker is still
						// busy from an earlier Start.
						this.backgroundWorkerSnmp.RunWorkerAsync();
					}
					else
					{
						appTrace.Write (TypeTrace.Error, "No IP address");
						bIsStarted = false;
					}	
				}
				else
				{
					appTrace.Write (TypeTrace.Error, "No network card");
					bIsStarted = false;
				}				
			}
			else
			{
				// Every method other than broadcast, including an empty one, takes the range path,
				// and only here are the range defaults replaced.
				iRangeConnection =  appConf.QuaberelParameter.RangeConnection;
				iRangeTimeout =  appConf.QuaberelParameter.RangeTimeout;
				this.backgroundWorkerRange.RunWorkerAsync();
			}

		}

		#region methods

		/// <summary>
		/// Runs on a worker thread, and catching exceptions here means the completion handler
		/// always runs without an Error result.
		/// </summary>
		private void StartBroadcastDiscovery(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			appTrace.Write(TypeTrace.Info, "Start Broadcast Discovery");
			
			QUABERELScan quaberelScan = new QUABERELScan(appTrace, api);
			quaberelScan.sIPAddress = sIPAddress;
			// The limited broadcast address, sent from the adapter address stored in sIPAddress.
			quaberelScan.sSNMPBroadcast = "255.255.255.255";
			quaberelScan.task = Task.Discovery;
			quaberelScan.sParameter1 = "";
			quaberelScan.sOperationId = "";
			quaberelScan.sRequester = "";
			
			try
			{
				quaberelScan.StartScanBroadcast();
			}
			catch (Exception ex) 
			{
				appTrace.Write (TypeTrace.Exception, "Broadcast Discovery exception: " + ex.Message);
			}
		}
		
		
		/// <summary>
		/// Raised after StartBroadcastDiscovery returns, whether or not the scan threw.
		/// </summary>
		private void FinishedBroadcastDiscovery(object sender, RunWorkerCompletedEventArgs e)
        {
			bIsStarted = false;
			
			appTrace.Write(TypeTrace.Info, "End Broadcast Discovery");
			appTrace.Write(TypeTrace.Info, "===== Discovery scan ended =====");
			
			appTrace.StopTrace();
		}
		
		private void StartRangeDiscovery(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			appTrace.Write(TypeTrace.Info, "Start Range Discovery");
			
			QUABERELScan quaberelScan = new QUABERELScan(appTrace, api);
			quaberelScan.iRangeConnection = iRangeConnection;
			quaberelScan.iRangeTimeout = iRangeTimeout;
			quaberelScan.task = Task.Discovery;
			quaberelScan.sParameter1 = "";
			quaberelScan.sOperationId = "";
			quaberelScan.sRequester = "";
			
			try
			{
				quaberelScan.StartScanRange();
			}
			catch (Exception ex) 
			{
				appTrace.Write (TypeTrace.Exception, "Range Discovery exception: " + ex.Message);
			}
		}
		
		
		/// <summary>
		/// Same steps as FinishedBroadcastDiscovery, for the range worker.
		/// </summary>
		private void FinishedRangeDiscovery(object sender, RunWorkerCompletedEventArgs e)
        {
			bIsStarted = false;
			
			appTrace.Write(TypeTrace.Info, "End Range Discovery");
			appTrace.Write(TypeTrace.Info, "===== Discovery scan ended =====");
			
			appTrace.StopTrace();
		}

		#endregion
		
		
		#region fields
		/// <summary>
		/// TrimEnd drops a trailing backslash so that appending a segment yields one separator, for
		/// example "C:\App" plus "\Traces" gives "C:\App\Traces".
		/// </summary>
		private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
		private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
		private string sSNMPCommunity = string.Empty;
		/// <summary>
		/// Defaults used until Start reads the configuration.
		/// </summary>
		private int iSNMPTimeOut = 500;
        private int iSNMPRetries = 0;
		private string sSNMPMethod = string.Empty;
		private string sSNMPCardName = string.Empty;
		
		private string sIPAddress = string.Empty;
		
		private int iRangeConnection = 5;
		private int iRangeTimeout = 250;

		private string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

		#endregion
    }
}
