using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using CSnmp;
using Newtonsoft.Json;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;
using Quaberel.Scan.Snmp;
using QUABEREL.Config;
using QUABEREL.Send;
using Task = Quaberel.DataCollectionIntelligence.Functions.Task;

namespace QUABEREL.Printer
{
    /// <summary>
    /// One scan of the printers for one task, run by the scan parts inside their BackgroundWorker:
    /// every Start* method blocks until the scan is over. Discovery stores the printers it finds in
    /// QUABERELIp.dtb; the other tasks read the printers stored there, write what each one answered
    /// into a result file (the layout of the Manager's server check), encrypt it and send it to the
    /// server. A file that could not be sent waits in Archives\{task} for the next run.
    /// </summary>
    public class QUABERELScan
    {
        #region fields
        // The key the Manager's server check encrypts its file with (010 ExecuteStepCheckProxy).
        private const string sFileKey = "ENCRYPTION_KEY_PLACEHOLDER";
        private const string sOidSysObjectId = "1.3.6.1.2.1.1.2.0";

        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private string sPathArchives = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Archives";
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";

        private string versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

        private AppTrace appTrace = null;
        private IApi api = null;
        private QUABERELConfParameter parameter = new QUABERELConfParameter();
        #endregion

        #region properties
        /// <summary>Devices scanned at once.</summary>
        public int iRangeConnection { get; set; }
        /// <summary>Milliseconds a Discovery waits for a device's first answer.</summary>
        public int iRangeTimeout { get; set; }
        public Task task { get; set; }
        /// <summary>The device (IP or host name) for a Full scan of one device and for a MIB walk.</summary>
        public string sParameter1 { get; set; }
        public string sOperationId { get; set; }
        public string sRequester { get; set; }
        /// <summary>Local address the broadcast goes out from.</summary>
        public string sIPAddress { get; set; }
        public string sSNMPBroadcast { get; set; }
        #endregion

        public QUABERELScan(AppTrace appTrace, IApi api)
        {
            this.appTrace = appTrace;
            this.api = api;
            iRangeConnection = 5;
            iRangeTimeout = 250;
            task = Task.Discovery;
            sParameter1 = "";
            sOperationId = "";
            sRequester = "";
            sIPAddress = "";
            sSNMPBroadcast = "255.255.255.255";
        }

        #region public methods
        /// <summary>
        /// Discovery: scans the collections of the settings and stores the printers found.
        /// Other tasks: scans the stored printers (or the device in sParameter1) and sends the result.
        /// </summary>
        public void StartScanRange()
        {
            appTrace.Write(TypeTrace.Info, string.Format("Start scan [{0}] connections [{1}] timeout [{2}] version [{3}]", TaskName(), iRangeConnection, iRangeTimeout, versionProgramm));
            ReadParameter();

            if (task == Task.Discovery)
            {
                List<QUABERELScanIP> targets = GetCollectionTargets();
                StoreDiscovered(targets, Scan(targets, true));
                return;
            }

            QUABERELConfAgent agent = new QUABERELConfAgent(appTrace);
            agent.GetServer();
            if (agent.AgentId == "")
            {
                appTrace.Write(TypeTrace.Warning, "QUABEREL Agent has no agent id: nothing is scanned");
                return;
            }
            ResendArchived();

            List<QUABERELScanIP> devices;
            if (!string.IsNullOrEmpty(sParameter1))
                devices = new List<QUABERELScanIP> { GetDevice(sParameter1) };
            else
            {
                QUABERELConfIPs confIPs = new QUABERELConfIPs(appTrace);
                confIPs.GetIps();
                devices = confIPs.QuaberelIPs;
            }
            devices.RemoveAll(device => device.ip == "");

            List<AuditInfo> printers = Scan(devices, false);
            List<string> lines = printers.Select(printer => JsonConvert.SerializeObject(printer, Formatting.None)).ToList();
            SendFile(WriteResultFile(agent, lines));
            SetLastDates();
            appTrace.Write(TypeTrace.Info, string.Format("End scan [{0}]: {1} printer(s) of {2} device(s)", TaskName(), printers.Count, devices.Count));
        }

        /// <summary>
        /// Discovery by an SNMP broadcast from sIPAddress to sSNMPBroadcast: every device that
        /// answers within the SNMP timeout is read, and the printers among them are stored.
        /// </summary>
        public void StartScanBroadcast()
        {
            appTrace.Write(TypeTrace.Info, string.Format("Start broadcast scan from [{0}] to [{1}]", sIPAddress, sSNMPBroadcast));
            ReadParameter();

            List<QUABERELScanIP> targets = new List<QUABERELScanIP>();
            using (UdpClient udpClient = new UdpClient(new IPEndPoint(IPAddress.Parse(sIPAddress), 0)))
            {
                udpClient.EnableBroadcast = true;
                byte[] request = GetRequestV1(parameter.Community, sOidSysObjectId);
                udpClient.Send(request, request.Length, new IPEndPoint(IPAddress.Parse(sSNMPBroadcast), 161));

                DateTime end = DateTime.Now.AddMilliseconds(parameter.SnmpTimeout);
                while (DateTime.Now < end)
                {
                    udpClient.Client.ReceiveTimeout = Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
                    IPEndPoint from = null;
                    try
                    {
                        udpClient.Receive(ref from);
                    }
                    catch (SocketException)
                    {
                        break;
                    }
                    if (targets.Find(target => target.ip == from.Address.ToString()) == null)
                        targets.Add(DefaultDevice(from.Address.ToString()));
                }
            }
            appTrace.Write(TypeTrace.Info, string.Format("Broadcast answered by {0} device(s)", targets.Count));
            StoreDiscovered(targets, Scan(targets, false));
        }

        /// <summary>
        /// Walks the whole MIB (from 1.3.6.1) of the device in sParameter1 and sends the walk.
        /// </summary>
        public void StartMibwalk()
        {
            appTrace.Write(TypeTrace.Info, "Start mibwalk of " + sParameter1);
            ReadParameter();
            QUABERELConfAgent agent = new QUABERELConfAgent(appTrace);
            agent.GetServer();
            QUABERELScanIP device = GetDevice(sParameter1);
            if (device.ip == "")
            {
                appTrace.Write(TypeTrace.Error, "Mibwalk: unknown device " + sParameter1);
                return;
            }

            api.TTrace = appTrace;
            api.printerip = device.ip;
            api.printerPort = 161;
            api.task = task;
            SnmpParameters snmpParameters = ToSnmpParameters(device, device.timeout, device.retries);
            api.ApplyParameters(snmpParameters);

            List<string> lines = new List<string>();
            Oid root = new Oid("1.3.6.1");
            Oid oidTmp = (Oid)root.Clone();
            Pdu pdu = new Pdu(PduType.GetNext);
            if (snmpParameters.snmpVersion != SnmpVersion.Ver1)
            {
                pdu = new Pdu(PduType.GetBulk);
                pdu.NonRepeaters = 0;
                pdu.MaxRepetitions = 5;
            }

            UdpTarget target = new UdpTarget(IPAddress.Parse(device.ip), 161, api.GetSnmpTimeout(), api.GetSnmpRetries());
            try
            {
                while (oidTmp != null)
                {
                    pdu.RequestId = 0;
                    pdu.VbList.Clear();
                    pdu.VbList.Add(oidTmp);
                    SnmpPacket result = api.Request(target, pdu);
                    if (result == null)
                    {
                        appTrace.Write(TypeTrace.Warning, "Mibwalk: no answer after " + oidTmp.ToString());
                        break;
                    }
                    // The agent reports an error, or the end of its MIB, instead of a next value.
                    if (result.Pdu.ErrorStatus != 0)
                        break;

                    Oid oidLast = oidTmp;
                    oidTmp = null;
                    foreach (Vb v in result.Pdu.VbList)
                    {
                        if (!root.IsRootOf(v.Oid) || v.Value is NoSuchObject || v.Value is NoSuchInstance || v.Value is EndOfMibView)
                        {
                            oidTmp = null;
                            break;
                        }
                        if (v.Value.Type == AsnType.OCTETSTRING)
                            lines.Add(string.Format("{0}: {1}|{2}|{3} ({4}): {5}", lines.Count + 1, v.Oid.ToString(), v.Value.Type, ((OctetString)v.Value).ToHexStringNoSep(), SnmpConstants.GetTypeName(v.Value.Type), v.Value.ToString()));
                        else
                            lines.Add(string.Format("{0}: {1} ({2}): {3}", lines.Count + 1, v.Oid.ToString(), SnmpConstants.GetTypeName(v.Value.Type), v.Value.ToString()));
                        oidTmp = v.Oid;
                    }
                    // An agent that answers with the OID asked for would be walked forever.
                    if (oidTmp != null && oidTmp == oidLast)
                        break;
                }
            }
            finally
            {
                target.Close();
            }
            lines.Add("End");
            appTrace.Write(TypeTrace.Info, string.Format("End mibwalk of {0}: {1} value(s)", device.ip, lines.Count - 1));

            if (agent.AgentId == "")
            {
                appTrace.Write(TypeTrace.Warning, "QUABEREL Agent has no agent id: the mibwalk is not sent");
                return;
            }
            ResendArchived();
            SendFile(WriteResultFile(agent, lines));
        }

        /// <summary>
        /// Zips the trace files (Traces\*.log) and sends the zip to the server.
        /// </summary>
        public void StartLogFile()
        {
            appTrace.Write(TypeTrace.Info, "Start sending log files");
            QUABERELConfAgent agent = new QUABERELConfAgent(appTrace);
            agent.GetServer();
            if (agent.AgentId == "")
            {
                appTrace.Write(TypeTrace.Warning, "QUABEREL Agent has no agent id: the log files are not sent");
                return;
            }
            ResendArchived();

            string zipFile = string.Format(@"{0}\{1}-{2}-{3}.zip", sPathAbsolute, agent.AgentId, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture), (int)task);
            using (FileStream zipStream = new FileStream(zipFile, FileMode.Create, FileAccess.Write))
            using (ZipArchive zip = new ZipArchive(zipStream, ZipArchiveMode.Create))
            {
                if (Directory.Exists(sPathLogFiles))
                {
                    foreach (string logFile in Directory.GetFiles(sPathLogFiles, "*.log"))
                    {
                        // The traces being written stay open in their AppTrace.
                        using (FileStream log = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (Stream entry = zip.CreateEntry(Path.GetFileName(logFile)).Open())
                        {
                            log.CopyTo(entry);
                        }
                    }
                }
            }
            SendFile(zipFile);
        }
        #endregion

        #region private methods
        /// <summary>
        /// The name the task is written and archived under. Several names stand for the same task
        /// value, so the text is never taken from task.ToString().
        /// </summary>
        private string TaskName()
        {
            switch (task)
            {
                case Task.Discovery: return nameof(Task.Discovery);
                case Task.Meters: return nameof(Task.Meters);
                case Task.Supply: return nameof(Task.Supply);
                case Task.Parts: return nameof(Task.Parts);
                case Task.Alert: return nameof(Task.Alert);
                case Task.Full: return nameof(Task.Full);
                case Task.Mibwalk: return nameof(Task.Mibwalk);
                case Task.Trace: return nameof(Task.Trace);
                default: return ((int)task).ToString();
            }
        }

        private void ReadParameter()
        {
            QUABERELConfSettings settings = new QUABERELConfSettings(appTrace);
            settings.GetParameter();
            parameter = settings.QuaberelParameter;
        }

        /// <summary>A device with the default SNMP settings of the parameters (version 1).</summary>
        private QUABERELScanIP DefaultDevice(string ip)
        {
            QUABERELScanIP device = new QUABERELScanIP();
            device.ip = ip;
            device.timeout = parameter.SnmpTimeout;
            device.retries = parameter.SnmpRetries;
            device.version = 1;
            device.community = parameter.Community;
            return device;
        }

        /// <summary>
        /// One device named by the server or the user: its SNMP settings are those Discovery stored
        /// for it, else the defaults. ip is "" when the name does not resolve.
        /// </summary>
        private QUABERELScanIP GetDevice(string sDevice)
        {
            string ip = (sDevice ?? "").Trim();
            IPAddress address;
            if (ip != "" && !IPAddress.TryParse(ip, out address))
                ip = SeltaVo.ResolveHostnameToIp(ip);
            if (ip == "")
                return DefaultDevice("");

            QUABERELScanIP device = new QUABERELConfIPs(appTrace).GetUniqueIP(ip);
            if (device.ip == "")
                device = DefaultDevice(ip);
            return device;
        }

        /// <summary>
        /// The addresses of the collections in the settings (ranges expanded, host names resolved),
        /// each with its collection's SNMP settings; an address met twice keeps its first collection.
        /// </summary>
        private List<QUABERELScanIP> GetCollectionTargets()
        {
            QUABERELConfSettings settings = new QUABERELConfSettings(appTrace);
            settings.GetCollections();
            List<QUABERELScanIP> targets = new List<QUABERELScanIP>();
            for (int i = 0; i < settings.QUABERELCollection.Count; i++)
            {
                IPCollection collection = settings.QUABERELCollection[i];
                ArrayList addresses = new ArrayList();
                if (collection.ObjectType == (int)TypeIPCollection.Range)
                    addresses = SeltaVo.GetIpAdressFromRange(collection.StartIp, collection.EndIp);
                else if (collection.ObjectType == (int)TypeIPCollection.IP)
                    addresses.Add(collection.StartIp);
                else if (collection.ObjectType == (int)TypeIPCollection.Host)
                {
                    string ip = SeltaVo.ResolveHostnameToIp(collection.StartIp);
                    if (ip == "")
                        appTrace.Write(TypeTrace.Warning, "Host not resolved: " + collection.StartIp);
                    else
                        addresses.Add(ip);
                }

                foreach (string ip in addresses)
                {
                    if (targets.Find(target => target.ip == ip) != null)
                        continue;
                    QUABERELScanIP target = new QUABERELScanIP();
                    target.ip = ip;
                    target.timeout = collection.SnmpTimeout;
                    target.retries = collection.SnmpRetries;
                    target.version = collection.SnmpVersion;
                    target.community = collection.SnmpCommunity;
                    if (collection.SnmpVersion == 3)
                        target.quaberelSnmpSecurity = SeltaVo.DeserializeSnmpSecurity(collection.SnmpSecurity);
                    target.collectionIndex = i;
                    targets.Add(target);
                }
            }
            appTrace.Write(TypeTrace.Info, string.Format("{0} collection(s), {1} address(es) to scan", settings.QUABERELCollection.Count, targets.Count));
            return targets;
        }

        /// <summary>
        /// Stores the printers a Discovery found in place of those stored before. When no address
        /// was scanned, or none answered, the stored printers stay.
        /// </summary>
        private void StoreDiscovered(List<QUABERELScanIP> targets, List<AuditInfo> printers)
        {
            if (printers.Count == 0)
            {
                appTrace.Write(TypeTrace.Warning, string.Format("Discovery found no printer in {0} address(es): the collected printers are kept", targets.Count));
                return;
            }
            QUABERELConfIPs confIPs = new QUABERELConfIPs(appTrace);
            confIPs.QuaberelIPs = printers.Select(printer => targets.Find(target => target.ip == printer.Ip)).ToList();
            confIPs.SetIps();
            SetLastDates();
            appTrace.Write(TypeTrace.Info, string.Format("Discovery found {0} printer(s) in {1} address(es)", printers.Count, targets.Count));
        }

        /// <summary>
        /// Reads every device for the task, iRangeConnection at a time, each with its own IApi;
        /// returns the printers in the order of the devices.
        /// </summary>
        private List<AuditInfo> Scan(List<QUABERELScanIP> devices, bool bProbe)
        {
            AuditInfo[] results = new AuditInfo[devices.Count];
            // Without a host to give each device its own IApi, the devices are read one after
            // another with the IApi of the part.
            if (iRangeConnection <= 1 || SnmpApiFactory.ServiceProvider == null)
            {
                for (int i = 0; i < devices.Count; i++)
                    results[i] = ScanDevice(api, devices[i], i, bProbe);
            }
            else
            {
                using (SemaphoreSlim slots = new SemaphoreSlim(iRangeConnection))
                {
                    List<Thread> workers = new List<Thread>();
                    for (int i = 0; i < devices.Count; i++)
                    {
                        slots.Wait();
                        int index = i;
                        Thread worker = new Thread(() =>
                        {
                            try
                            {
                                results[index] = ScanDevice(SnmpApiFactory.Create(), devices[index], index, bProbe);
                            }
                            finally
                            {
                                slots.Release();
                            }
                        });
                        worker.IsBackground = true;
                        worker.Start();
                        workers.Add(worker);
                    }
                    foreach (Thread worker in workers)
                        worker.Join();
                }
            }
            return results.Where(result => result != null).ToList();
        }

        /// <summary>
        /// What the device answers for the task, or null when it is not a printer, is silent or
        /// fails. With bProbe the device must first answer sysObjectID within iRangeTimeout.
        /// </summary>
        private AuditInfo ScanDevice(IApi deviceApi, QUABERELScanIP device, int index, bool bProbe)
        {
            try
            {
                deviceApi.TTrace = appTrace;
                deviceApi.withTrace = false;
                deviceApi.ipIndex = index;
                deviceApi.printerip = device.ip;
                deviceApi.printerPort = 161;
                deviceApi.task = task;
                deviceApi.G_bAccountPartsAnalyse = (task == Task.Parts || task == Task.Full);
                if (bProbe)
                {
                    deviceApi.ApplyParameters(ToSnmpParameters(device, iRangeTimeout, 0));
                    if (deviceApi.GetOid(sOidSysObjectId) == "")
                        return null;
                }
                deviceApi.ApplyParameters(ToSnmpParameters(device, device.timeout, device.retries));
                AuditInfo info = deviceApi.GetOid();
                if (info.PrinterManufacturer.value == "")
                {
                    appTrace.Write(TypeTrace.Info, string.Format("[{0}] {1}: not a printer", index, device.ip));
                    return null;
                }
                appTrace.Write(TypeTrace.Info, string.Format("[{0}] {1}: {2} {3}", index, device.ip, info.PrinterManufacturer.value, info.PrinterModel.value));
                return info;
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Exception, string.Format("[{0}] {1}: {2}", index, device.ip, ex.Message));
                return null;
            }
        }

        private static SnmpParameters ToSnmpParameters(QUABERELScanIP device, int timeout, int retries)
        {
            SnmpParameters snmpParameters = new SnmpParameters();
            snmpParameters.snmpVersion = device.version == 3 ? SnmpVersion.Ver3 : device.version == 2 ? SnmpVersion.Ver2 : SnmpVersion.Ver1;
            snmpParameters.community = device.community;
            snmpParameters.timeout = timeout;
            snmpParameters.retries = retries;
            if (device.version == 3 && device.quaberelSnmpSecurity != null)
            {
                QUABERELSnmpSecurity security = device.quaberelSnmpSecurity;
                AuthenticationDigests authentication;
                PrivacyProtocols privacy;
                snmpParameters.username = security.username;
                if (Enum.TryParse(SeltaVo.ConvertToExistingAuthenticationAlgorithm(security.authentication), out authentication))
                    snmpParameters.authentication = authentication;
                snmpParameters.password1 = security.password1;
                if (Enum.TryParse(SeltaVo.ConvertToExistingPrivacyAlgorithm(security.protocol), out privacy))
                    snmpParameters.protocol = privacy;
                snmpParameters.password2 = security.password2;
                snmpParameters.contextname = security.contextname;
            }
            return snmpParameters;
        }

        /// <summary>
        /// Writes the result file as the Manager's server check does (header, StartData, the data
        /// lines, EndData) and encrypts it. Returns the encrypted file, or "" when the encryption
        /// wrote nothing: the plain file then stays beside the assemblies.
        /// </summary>
        private string WriteResultFile(QUABERELConfAgent agent, List<string> lines)
        {
            string sName = string.Format(@"{0}\{1}-{2}-{3}", sPathAbsolute, agent.AgentId, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture), (int)task);
            string plainFile = sName + ".agent.uncrypted";
            string encryptFile = sName + ".agent.quaberel";

            TextWriter tw = new StreamWriter(plainFile, false);
            tw.WriteLine("AgentVersion [" + versionProgramm + "]");
            tw.WriteLine("AgentID [" + agent.AgentId + "]");
            tw.WriteLine("PUK [" + agent.AgentPukCode + "]");
            tw.WriteLine("Type [" + TaskName() + "]");
            if (!string.IsNullOrEmpty(sRequester)) tw.WriteLine("Requester [" + sRequester + "]");
            if (!string.IsNullOrEmpty(sOperationId)) tw.WriteLine("OperationId [" + sOperationId + "]");
            tw.WriteLine("Date [" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "]");
            try { tw.WriteLine("TimeZone [" + SeltaVo.GetTimeZone().ToString(new CultureInfo(1033)) + "]"); } catch { }
            tw.WriteLine("StartData");
            foreach (string line in lines)
                tw.WriteLine(line);
            tw.WriteLine("EndData");
            tw.Close();

            SeltaVo.EncryptFile(File.ReadAllText(plainFile), encryptFile, sFileKey);
            if (!File.Exists(encryptFile) || new FileInfo(encryptFile).Length == 0)
            {
                appTrace.Write(TypeTrace.Error, "The result file could not be encrypted, it is kept as " + plainFile);
                try { File.Delete(encryptFile); } catch { }
                return "";
            }
            File.Delete(plainFile);
            return encryptFile;
        }

        /// <summary>
        /// Sends the file to the server; it is deleted when sent, else moved into Archives\{task}.
        /// </summary>
        private void SendFile(string sFile)
        {
            if (sFile == "")
                return;
            bool bSent = new BriveDex(sFile, task, appTrace).Start();
            if (bSent)
            {
                appTrace.Write(TypeTrace.Info, "File sent: " + Path.GetFileName(sFile));
                File.Delete(sFile);
                return;
            }
            string sArchive = sPathArchives + @"\" + TaskName();
            Directory.CreateDirectory(sArchive);
            File.Move(sFile, sArchive + @"\" + Path.GetFileName(sFile));
            appTrace.Write(TypeTrace.Warning, "File not sent, kept in " + sArchive + ": " + Path.GetFileName(sFile));
        }

        /// <summary>
        /// Sends again, oldest first, the files of this task that earlier runs could not send; stops
        /// at the first one that fails.
        /// </summary>
        private void ResendArchived()
        {
            string sArchive = sPathArchives + @"\" + TaskName();
            if (!Directory.Exists(sArchive))
                return;
            List<string> files = Directory.GetFiles(sArchive).OrderBy(file => File.GetLastWriteTime(file)).ToList();
            if (files.Count == 0)
                return;
            appTrace.Write(TypeTrace.Info, string.Format("{0} archived file(s) to send again", files.Count));
            BriveDex send = new BriveDex(files[0], task, appTrace);
            foreach (string file in files)
            {
                if (!send.Start(file))
                {
                    appTrace.Write(TypeTrace.Warning, "Archived file not sent: " + Path.GetFileName(file));
                    return;
                }
                File.Delete(file);
            }
        }

        /// <summary>The task's last-run dates in QUABERELDate.dtb (the slots of QUABERELConfLastDate).</summary>
        private void SetLastDates()
        {
            List<int> slots = new List<int>();
            switch (task)
            {
                case Task.Discovery: slots.Add(1); break;
                case Task.Meters: slots.Add(2); break;
                case Task.Supply: slots.Add(3); break;
                case Task.Parts: slots.Add(4); break;
                case Task.Alert: slots.Add(5); break;
                case Task.Full: slots.AddRange(new[] { 2, 3, 4, 5 }); break;
            }
            QUABERELConfLastDate lastDate = new QUABERELConfLastDate(appTrace);
            string sNow = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            foreach (int slot in slots)
                lastDate.SetLastDate(slot, sNow);
        }

        /// <summary>An SNMPv1 GetRequest for one OID, BER-encoded (RFC 1157).</summary>
        private static byte[] GetRequestV1(string community, string oid)
        {
            List<byte> oidBytes = new List<byte>();
            uint[] arcs = oid.Split('.').Select(uint.Parse).ToArray();
            oidBytes.Add((byte)(arcs[0] * 40 + arcs[1]));
            foreach (uint arc in arcs.Skip(2))
            {
                List<byte> arcBytes = new List<byte> { (byte)(arc & 0x7F) };
                for (uint rest = arc >> 7; rest > 0; rest >>= 7)
                    arcBytes.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                oidBytes.AddRange(arcBytes);
            }
            byte[] varbind = Tlv(0x30, Tlv(0x06, oidBytes.ToArray()), new byte[] { 0x05, 0x00 });
            byte[] requestId = Enumerable.Reverse(BitConverter.GetBytes(new Random().Next(1, 0x7FFFFFFF))).ToArray();
            byte[] pdu = Tlv(0xA0, Tlv(0x02, requestId), new byte[] { 0x02, 0x01, 0x00, 0x02, 0x01, 0x00 }, Tlv(0x30, varbind));
            return Tlv(0x30, new byte[] { 0x02, 0x01, 0x00 }, Tlv(0x04, System.Text.Encoding.ASCII.GetBytes(community)), pdu);
        }

        private static byte[] Tlv(byte tag, params byte[][] contents)
        {
            byte[] content = contents.SelectMany(part => part).ToArray();
            List<byte> tlv = new List<byte> { tag };
            if (content.Length < 0x80)
                tlv.Add((byte)content.Length);
            else
            {
                byte[] length = Enumerable.Reverse(BitConverter.GetBytes(content.Length)).SkipWhile(b => b == 0).ToArray();
                tlv.Add((byte)(0x80 | length.Length));
                tlv.AddRange(length);
            }
            tlv.AddRange(content);
            return tlv.ToArray();
        }
        #endregion
    }
}
