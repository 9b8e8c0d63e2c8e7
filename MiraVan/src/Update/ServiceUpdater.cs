/*
 * Checks a remote server for a newer release and installs it over the running installation.
 * DetectNewVersion downloads an XML update description, fills the three static lists (files to
 * track, archives, run files) and compares the server version with CurrentVersion. DownloadFiles
 * then calls DownloadInstaller, which runs these phases in order, and any failed phase ends the
 * update with an empty result: download and check the archives, extract them into a versioned
 * Update folder, stop the matching services or processes and rename their executables to .bak,
 * check the extracted files, copy them over the installation and restart the stopped services.
 * InitUpdate must run first, because it sets the trace object and the proxy used by the shared
 * WebClient.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Cache;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace QUABEREL.Update
{
    /// <summary>
    /// Holds the proxy settings, the update server addresses and the per-run lists shared between
    /// DetectNewVersion and DownloadInstaller. Those lists are static, so every instance reads and
    /// clears the same lists.
    /// </summary>
    public class ServiceUpdater
    {

        /// <summary>
        /// One entry per "file" element of the update description. DownloadInstaller looks entries
        /// up by exact, case-sensitive name against extracted archive paths to decide what to stop,
        /// rename and restart.
        /// </summary>
        public static List<UrlFiles> clUrl = new List<UrlFiles>();
        /// <summary>
        /// One entry per "zip" element, in the order they appear in the description; archives are
        /// downloaded, extracted and processed in this order.
        /// </summary>
        public static List<ZipFiles> clZip = new List<ZipFiles>();
        /// <summary>
        /// One entry per "run" element; only the first entry is ever returned, by GetFirstFile and
        /// at the end of DownloadInstaller.
        /// </summary>
        public static List<RunFiles> clRun = new List<RunFiles>();
        /// <summary>
        /// Describes one tracked file. The flags start false and are set during the stop/rename
        /// phase, so that the recovery loops know which executables to move back from .bak and
        /// which services to start again.
        /// </summary>
        public class UrlFiles
        {
            public string exeFileName { get; set; }

            public string typeFile { get; set; }

            public string srvName { get; set; }

            /// <summary>
            /// Set when the executable is found in the installation folder; the recovery loops only
            /// touch entries with this flag.
            /// </summary>
            public bool isExist { get; set; }

            /// <summary>
            /// Set when exactly one process with the executable's base name is running.
            /// </summary>
            public bool isLoaded { get; set; }

            /// <summary>
            /// Set only after the executable was moved to its .bak name, so that recovery only
            /// renames files that this run moved.
            /// </summary>
            public bool isRename { get; set; }

            /// <summary>
            /// Marks a running service that was stopped, or a process left running, so that it can
            /// be brought back; the restart and recovery steps only act on it for "service"
            /// entries.
            /// </summary>
            public bool mustStart { get; set; }
        }
        public class ZipContents
        {
            public string contentFileName { get; set; }
        }
        public class ZipFiles
        {
            public string zipFileName { get; set; }
            /// <summary>
            /// Filled during extraction with each extracted entry path, using forward slashes,
            /// which is what later phases match against UrlFiles.exeFileName.
            /// </summary>
            public List<ZipContents> zipContent = new List<ZipContents>();
            public bool isDownloaded { get; set; }
        }

        /// <summary>
        /// Names a file to launch after the update, relative to the installation folder.
        /// </summary>
        public class RunFiles
        {
            public string runFileName { get; set; }
        }

        #region fields

        private bool m_bIsProxy;
        private string m_sProxyServerName;
        private int m_iProxyServerPort;
        private bool m_bProxyHttp10;
        private bool m_bProxyUserAgent;
        private bool m_bIsAuthentication;
        private string m_sProxyDomain;
        private string m_sProxyLogin;
        private string m_sProxyPassword;
        /// <summary>
        /// Relative name of the update description; it is appended directly to UpdateServer for the
        /// URL and to the installation folder for the local copy.
        /// </summary>
        private string m_sUpdateUrlFile;
        /// <summary>
        /// When true, running "app" processes are killed during the update and the run file is
        /// started by DownloadFiles; when false, running apps are only flagged and nothing is
        /// launched.
        /// </summary>
        private bool m_bAutomaticUpdate;

        /// <summary>
        /// Folder of the executing assembly, with its trailing path separator trimmed, so paths
        /// below can be built by adding a single separator and a name.
        /// </summary>
        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\u005C');
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\u005C') + "\\Traces";
        /// <summary>
        /// Set by DetectNewVersion to the installation folder plus "\Update\V" plus the server
        /// version; DownloadInstaller downloads and extracts into it, so DetectNewVersion must
        /// succeed before downloading.
        /// </summary>
        private string sPathUpdate = String.Empty;

        /// <summary>
        /// Stays null until InitUpdate is called; every other method writes to it without a null
        /// check.
        /// </summary>
        private AppTrace appTrace = null;

        /// <summary>
        /// A single client reused for the description and all archives, so the proxy and User-Agent
        /// set by InitUpdate apply to every download.
        /// </summary>
        private WebClient Client = new WebClient();

        #endregion

        public ServiceUpdater()
        {
        }

        #region properties


        public bool IsProxy
        {
            get
            {
                return m_bIsProxy;
            }
            set
            {
                m_bIsProxy = value;
            }
        }
        public string ProxyServerName
        {
            get
            {
                return m_sProxyServerName;
            }
            set
            {
                m_sProxyServerName = value;
            }
        }

        public bool ProxyHttp10
        {
            get
            {
                return m_bProxyHttp10;
            }
            set
            {
                m_bProxyHttp10 = value;
            }
        }

        public bool ProxyUserAgent
        {
            get
            {
                return m_bProxyUserAgent;
            }
            set
            {
                m_bProxyUserAgent = value;
            }
        }

        public int ProxyServerPort
        {
            get
            {
                return m_iProxyServerPort;
            }
            set
            {
                m_iProxyServerPort = value;
            }
        }
        public bool ProxyAuthentication
        {
            get
            {
                return m_bIsAuthentication;
            }
            set
            {
                m_bIsAuthentication = value;
            }
        }
        public string ProxyDomain
        {
            get
            {
                return m_sProxyDomain;
            }
            set
            {
                m_sProxyDomain = value;
            }
        }
        public string ProxyLogin
        {
            get
            {
                return m_sProxyLogin;
            }
            set
            {
                m_sProxyLogin = value;
            }
        }
        public string ProxyPassword
        {
            get
            {
                return m_sProxyPassword;
            }
            set
            {
                m_sProxyPassword = value;
            }
        }

        /// <summary>
        /// Base URL, joined to file names by plain string concatenation, so it must end with a
        /// separator. DetectNewVersion may replace it with FallbackUpdateServer, and
        /// DownloadInstaller then also downloads from the fallback.
        /// </summary>
        public string UpdateServer { get; set; }

        /// <summary>
        /// URL to use if the call to the update URL (managed by adapter configuration) return 404
        /// Usefull only for URL call taht can be 404: update, update check
        /// </summary>
        public string FallbackUpdateServer { get; set; }

        public string UpdateUrlFile
        {
            get
            {
                return m_sUpdateUrlFile;
            }
            set
            {
                m_sUpdateUrlFile = value;
            }
        }

        /// <summary>
        /// Read by DownloadInstaller for "app" entries and by DownloadFiles before launching the
        /// run file.
        /// </summary>
        public bool AutomaticUpdate
        {
            get
            {
                return m_bAutomaticUpdate;
            }
            set
            {
                m_bAutomaticUpdate = value;
            }
        }

        /// <summary>
        /// Must be set before DetectNewVersion; if it is null, the comparison throws and the check
        /// returns -1.
        /// </summary>
        public Version CurrentVersion { get; set; }

        #endregion


        /// <summary>
        /// Methode d'initialisation des variables de mise a jour, a effectuer avant detection new version et download files
        /// </summary>
        public void InitUpdate(AppTrace _appTrace)
        {
            // The trace object must be stored before any other method runs, since all of them log
            // through it.
            appTrace = _appTrace;

            // Permet de récupérer le contenu des URL HTTP1.1 en GET
            if (m_bProxyHttp10)
                ServicePointManager.Expect100Continue = false;
            // Configuration de proxy
            if (m_bIsProxy)
            {
                // Emulation du User-Agent
                if (m_bProxyUserAgent)
                    Client.Headers["User-Agent"] = "QUABEREL Agent Communicator";
                //Initialize webproxy
                WebProxy p = new WebProxy(m_sProxyServerName, m_iProxyServerPort);
                //Do not proxy the local connection
                p.BypassProxyOnLocal = true;
                //Proxy authentification
                if (m_bIsAuthentication)
                {
                    // Only an exact empty string selects the credential without a domain; any
                    // other value, including null, is passed as the domain.
                    if (m_sProxyDomain == "")
                    {
                        p.Credentials = new NetworkCredential(m_sProxyLogin, m_sProxyPassword);
                    }
                    else
                    {
                        p.Credentials = new NetworkCredential(m_sProxyLogin, m_sProxyPassword, m_sProxyDomain);
                    }
                }
                else
                {
                    // Without explicit proxy authentication, the proxy is given the credentials of
                    // the account running the process.
                    p.Credentials = CredentialCache.DefaultCredentials;
                }
                // Add the proxy to the client live update
                Client.Proxy = p;
            }
        }

        /// <summary>
        /// Methode de recuperation d'une update
        /// </summary>
        public int DetectNewVersion()
        {
            // Stays null if the description has no "version" text.
            Version vServerVersion = null;

            // The lists are static and persist between calls, so each check starts by clearing
            // them; a description missing from the server then leaves them empty rather than
            // stale.
            clUrl.Clear();
            foreach (ZipFiles cz in clZip)
            {
                cz.zipContent.Clear();
            }
            clZip.Clear();
            clRun.Clear();


            try
            {

                string sUpdatePath = UpdateServer + m_sUpdateUrlFile;
                string sUpdateFile = sPathAbsolute + "\\" + m_sUpdateUrlFile;

                // A copy left by an earlier run is removed, so that the reader can only see the
                // file downloaded now.
                if (File.Exists(sUpdateFile)) File.Delete(sUpdateFile);

                // Download the update config from server
                try
                {
                    Client.DownloadFile(sUpdatePath, sUpdateFile);
                }
                catch (System.Net.WebException ex) when ((ex.Response as System.Net.HttpWebResponse)?.StatusCode == System.Net.HttpStatusCode.NotFound && !string.IsNullOrEmpty(FallbackUpdateServer))
                {
                    appTrace.Write(TypeTrace.WARNING, $"Default update URL return 404, use the fallback URL {FallbackUpdateServer}");
                    // The exception filter only catches a 404 when a fallback is configured; any
                    // other failure goes to the outer handler and the check returns -1. The switch
                    // is kept on the instance, so later archive downloads also use the fallback.
                    UpdateServer = FallbackUpdateServer;

                    sUpdatePath = UpdateServer + m_sUpdateUrlFile;
                    Client.DownloadFile(sUpdatePath, sUpdateFile);
                }

                //* Load the local files and verify modification

                // Construction d'un flux XML
                XmlTextReader textReader = new XmlTextReader(sUpdateFile);
                // With no resolver, the reader does not fetch external DTDs or entities that the
                // downloaded document references.
                textReader.XmlResolver = null;
                textReader.MoveToContent();

                // Lecture dans le flux XML
                string sValue = "";

                // The data is only read when the root element is named "app"; any other root
                // leaves the lists empty and the version null.
                if (textReader.NodeType == XmlNodeType.Element && textReader.Name == "app")
                {
                    while (textReader.Read())
                    {
                        if (textReader.NodeType == XmlNodeType.Element)
                        {
                            // Remembers the most recent element name, so that the next text node
                            // is read as that element's value. Text directly under a parent
                            // element keeps the last child element name.
                            sValue = textReader.Name;
                        }
                        else
                        {
                            if ((textReader.NodeType == XmlNodeType.Text) && (textReader.HasValue))
                            {
                                switch (sValue)
                                {
                                    case "version":
                                        // Throws on text that is not a valid version string; the
                                        // outer handler then returns -1.
                                        vServerVersion = new Version(textReader.Value);
                                        break;
                                    case "zip":
                                        string sZipFile = textReader.Value.ToString();
                                        clZip.Add(new ZipFiles() { zipFileName = sZipFile, isDownloaded = false });
                                        break;
                                    case "run":
                                        string sRunFile = textReader.Value.ToString();
                                        clRun.Add(new RunFiles() { runFileName = sRunFile });
                                        break;
                                    case "file":
                                        string[] tSplitValue = textReader.Value.ToString().Split('|');
                                        // The value must have at least three '|'-separated parts:
                                        // executable path, type ("service", "app" or "exe") and
                                        // service name. Example: "Agent.exe|service|AgentSvc".
                                        // With fewer than three parts, indexing throws and the
                                        // whole check returns -1.
                                        clUrl.Add(new UrlFiles() { exeFileName = tSplitValue[0], typeFile = tSplitValue[1], srvName = tSplitValue[2], isExist = false, isLoaded = false, mustStart = false, isRename = false });
                                        break;
                                }
                            }
                        }
                    }
                }

                // Close le flux
                textReader.Close();

                // The local copy is only deleted after the reader is closed, because the open
                // reader keeps the file locked.
                if (File.Exists(sUpdateFile))
                {
                    File.Delete(sUpdateFile);
                }
            }
            catch (Exception ex1)
            {
                // Download, XML and parse failures all end here; the lists may be partly filled
                // when -1 is returned.
                appTrace.Write(TypeTrace.ERROR, $"An error occur during update check: {ex1.Message}");
                return -1; // Une erreur c'est produite
            }

            try
            {
                // Construit le chemin de mise a jour
                this.sPathUpdate = sPathAbsolute + "\\Update\\V" + vServerVersion;

                appTrace.Write(TypeTrace.INFORMATION, $"Local version {CurrentVersion} - Server version {vServerVersion}");

                //* Compare with the current version
                if (CurrentVersion.CompareTo(vServerVersion) < 0) return 1;

                // 0 means no newer version, 1 means an update is available and -1 means an error.
                return 0; // Pas de mise a jour disponible
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.ERROR, $"An error occur during update check: {ex.Message}");
                return -1; // Une erreur c'est produite
            }

        }

        /// <summary>
        /// Methode permettant d'avoir un nom de fichier d'installation
        /// </summary>
        /// <returns>nom de fichier</returns>
        public string GetFirstFile()
        {
            if (clRun.Count > 0)
            {
                return clRun[0].runFileName;
            }
            else
                return "";
        }

        /// <summary>
        /// Methode privee de recuperation des fichiers depuis le serveur de mise a jour et d'installation de la mise a jour
        /// </summary>
        /// <returns>chemin et nom de l'installer, '' sinon</returns>
        private string DownloadInstaller()
        {
            // A single flag, reset at the start of each phase; any failure in a phase makes the
            // method return an empty string before the next phase starts.
            bool bOk = true; //* La detection de la mise a jour s'est bien passee

            //* Download all files from server

            foreach (ZipFiles cz in clZip)
            {
                // Once an archive has failed there is no update, and the flag must stay false.
                if (!bOk) break;
                appTrace.Write(TypeTrace.INFORMATION, $"Start download file {cz.zipFileName}");
                // The archive name may contain subfolders; its folder under sPathUpdate is created
                // first, so that the download has a place to go.
                FileInfo f = new FileInfo(sPathUpdate + "\\" + cz.zipFileName);
                string sPath = f.DirectoryName;

                try
                {
                    // Verification de l'existance du chemin
                    if (!Directory.Exists(sPath))
                    {
                        appTrace.Write(TypeTrace.INFORMATION, String.Format("Create path {0}", sPath));
                        Directory.CreateDirectory(sPath);
                    }

                    // An archive left by an earlier attempt is deleted, so that the corruption
                    // check below only sees what this attempt downloads.
                    if (File.Exists(sPathUpdate + "\\" + cz.zipFileName))
                    {
                        appTrace.Write(TypeTrace.INFORMATION, String.Format("Delete Zip file {0}", sPathUpdate + "\\" + cz.zipFileName));
                        File.Delete(sPathUpdate + "\\" + cz.zipFileName);
                    }

                    // Download patchs from server
                    int i = 0;
                    bool bDownload = false;
                    // Up to three attempts per archive; setting i to 3 on success ends the loop,
                    // and each exception counts as one failed attempt.
                    while (i < 3)
                    {
                        try
                        {
                            appTrace.Write(TypeTrace.INFORMATION, $"Start downloading file {cz.zipFileName}");
                            Client.DownloadFile(UpdateServer + cz.zipFileName, sPathUpdate + "\\" + cz.zipFileName);
                            i = 3;
                            bDownload = true;

                            cz.isDownloaded = true;
                        }
                        catch (Exception e)
                        {
                            appTrace.Write(TypeTrace.ERROR, $"Error downloading file {e.ToString()}");
                            i += 1;
                        }
                        finally
                        {
                            appTrace.Write(TypeTrace.INFORMATION, $"End downloading file {cz.zipFileName}");
                        }
                    }

                    // Reflects the final outcome of the retry loop, whatever the loop set on each
                    // attempt.
                    cz.isDownloaded = bDownload;

                    if (!bDownload)
                    {
                        bOk = false;
                    }

                    //* Detect if file is corrupted
                    if (bOk)
                    {
                        // Checks the first 9 bytes, which is the length of the HTML doctype marker
                        // compared in DetectFirstBytes; a server error page saved as the archive
                        // is treated as a failed download.
                        bool isOk = DetectFirstBytes(sPathUpdate + "\\" + cz.zipFileName, 9);

                        if (!isOk)
                        {
                            bOk = false;
                        }
                    }


                    if (!bOk)
                    {
                        // Second chance for a failed or HTML-only archive: the same name with
                        // ".exe" added is fetched from the server but saved under the archive
                        // name, with the same three attempts and the same check.
                        bOk = true;
                        try
                        {
                            // Download patchs from server
                            i = 0;
                            bDownload = false;
                            while (i < 3)
                            {
                                try
                                {
                                    appTrace.Write(TypeTrace.INFORMATION, $"Start downloading file {UpdateUrlFile}");
                                    // The log lines in this loop name the description file, not
                                    // the archive being fetched.
                                    Client.DownloadFile(UpdateServer + cz.zipFileName + ".exe", sPathUpdate + "\\" + cz.zipFileName);
                                    i = 3;
                                    bDownload = true;
                                    cz.isDownloaded = true;
                                }
                                catch (Exception e)
                                {
                                    appTrace.Write(TypeTrace.ERROR, $"Error downloading file {e.ToString()}");
                                    i += 1;
                                }
                                finally
                                {
                                    appTrace.Write(TypeTrace.INFORMATION, $"End downloading file {UpdateUrlFile}");
                                }
                            }

                            if (!bDownload)
                            {
                                bOk = false;
                            }

                            //* Detect if file is corrupted
                            if (bOk)
                            {
                                bool isOk = DetectFirstBytes(sPathUpdate + "\\" + cz.zipFileName, 9);

                                if (!isOk)
                                {
                                    bOk = false;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            appTrace.Write(TypeTrace.ERROR, $"Error download file {UpdateUrlFile}: {e.ToString()}");
                            bOk = false;
                        }
                        finally
                        {
                            appTrace.Write(TypeTrace.INFORMATION, $"End download file {UpdateUrlFile}");
                        }
                    }
                }
                catch (Exception e1)
                {
                    appTrace.Write(TypeTrace.ERROR, $"Error download file {cz.zipFileName}: {e1.ToString()}");
                    bOk = false;
                }
                finally
                {
                    appTrace.Write(TypeTrace.INFORMATION, $"End download file {cz.zipFileName}");
                }
            }

            // Reached when an archive failed both its normal and its ".exe" download; later
            // archives were not tried because of the break at the top of the loop.
            if (!bOk)
            {
                appTrace.Write(TypeTrace.ERROR, string.Format("Downloading error: one file has not been downloaded, NO UPDATE!"));
                return "";
            }

            //* Load zip file et dezip file
            bOk = true;

            // Archives are extracted in list order into the same folder, so a later archive
            // overwrites files with the same path from an earlier one.
            foreach (ZipFiles cz in clZip)
            {
                if (cz.isDownloaded)
                {
                    appTrace.Write(TypeTrace.INFORMATION, $"Start uncompress zip file {cz.zipFileName}");
                    string archiveFileName = sPathUpdate + "\\" + cz.zipFileName;
                    // The full path ends with a separator, so the prefix test below cannot accept
                    // a sibling folder whose name only starts with the same text.
                    string destinationFolder = Path.GetFullPath(sPathUpdate);

                    if (!destinationFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                        destinationFolder += Path.DirectorySeparatorChar;

                    // Unzip file
                    using (System.IO.Compression.ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(archiveFileName))
                    {
                        foreach (System.IO.Compression.ZipArchiveEntry entry in archive.Entries)
                        {
                            string filePath = entry.FullName;
                            appTrace.Write(TypeTrace.INFORMATION, $"Extract file {filePath}");

                            //Get full path
                            if (string.IsNullOrWhiteSpace(entry.Name) && entry.FullName.EndsWith("/"))
                            {
                                // this is directory, already exists (we create from parent)
                                continue;
                            }

                            //  Remove file
                            var fullPath = Path.Combine(sPathUpdate, filePath);
                            // Deletion errors are ignored here; a file that cannot be deleted
                            // makes ExtractToFile throw below, and that exception leaves this
                            // method.
                            try
                            {
                                if (File.Exists(fullPath) && Path.GetFullPath(fullPath).StartsWith(destinationFolder, StringComparison.Ordinal))
                                    File.Delete(fullPath);
                            }
                            catch
                            {
                            }

                            // The entry path is resolved to a full path, so that ".." segments are
                            // applied before the prefix test. Entries that resolve outside the
                            // update folder are skipped and never recorded.
                            string directoryPath = Path.GetFullPath(Path.Combine(destinationFolder, entry.FullName));
                            string parentDirectoryPath = Path.GetDirectoryName(directoryPath);

                            // sanitize then extract
                            if (directoryPath.StartsWith(destinationFolder, StringComparison.Ordinal))
                            {
                                // Creates any subfolders of the entry, since directory entries
                                // were skipped above.
                                if (parentDirectoryPath.Length > 0)
                                    Directory.CreateDirectory(parentDirectoryPath);

                                // Extraction without overwrite; the earlier delete is what allows
                                // an existing file at this path to be replaced.
                                entry.ExtractToFile(directoryPath);

                                appTrace.Write(TypeTrace.INFORMATION, $"End uncompress zip file {cz.zipFileName}");
                                // Only the entries actually extracted are recorded; the later
                                // phases work from this list alone.
                                cz.zipContent.Add(new ZipContents() { contentFileName = entry.FullName.Replace("\\", "/") });
                            }
                        }
                    }
                }
            }

            if (!bOk)
            {
                appTrace.Write(TypeTrace.ERROR, string.Format("Uncompress error: one file has not been uncompressed, NO UPDATE!"));
                return "";
            }


            //* Kill Task
            bOk = true;

            // For each extracted file that matches a tracked entry and already exists in the
            // installation folder, any running instance is handled and the file is moved to .bak,
            // so that the copy phase can write the new version in its place.
            foreach (ZipFiles cz in clZip)
            {
                foreach (ZipContents myContent in cz.zipContent)
                {
                    appTrace.Write(TypeTrace.INFORMATION, $"Analyze file {myContent.contentFileName}");
                    // Matching is by exact, case-sensitive string equality between the archive
                    // path, with forward slashes, and the name from the description.
                    UrlFiles mIdentity = clUrl.Find(cl => cl.exeFileName == myContent.contentFileName);

                    if (mIdentity != null)
                    {
                        string sExe = sPathAbsolute + "\\" + mIdentity.exeFileName;
                        string sBak = sPathAbsolute + "\\" + mIdentity.exeFileName + ".bak";

                        // A tracked file not yet in the installation folder is only logged as new
                        // and is neither stopped nor renamed.
                        if (File.Exists(sExe))
                        {
                            try
                            {
                                mIdentity.isExist = true;
                                //* If service
                                if (mIdentity.typeFile.ToLower() == "service" || mIdentity.typeFile.ToLower() == "app")
                                {
                                    // The process name is the file name with ".exe" removed; a
                                    // name with a folder part will not match any process.
                                    Process[] ProcessArray = Process.GetProcessesByName(mIdentity.exeFileName.Replace(".exe", ""));
                                    // Only a single running instance is handled; with zero or
                                    // several matches, nothing is stopped and the rename below may
                                    // fail because the file is in use.
                                    if (ProcessArray.Length == 1)
                                    {
                                        mIdentity.isLoaded = true;
                                        if (mIdentity.typeFile.ToLower() == "service")
                                        {
                                            // The service is only stopped when it is installed and
                                            // Running; mustStart is set first, so that recovery
                                            // restarts it even if stopping fails.
                                            var resService = ServiceInstaller.ServiceIsInstalled(mIdentity.srvName);

                                            if (resService == true)
                                            {
                                                appTrace.Write(TypeTrace.INFORMATION, $"Arrêt du service {mIdentity.srvName}");
                                                var status = ServiceInstaller.GetServiceStatus(mIdentity.srvName);
                                                if (status == System.ServiceProcess.ServiceControllerStatus.Running)
                                                {
                                                    // When stopping throws, the process found above is
                                                    // killed instead; a stop that merely times out in
                                                    // WaitForServiceStatus is counted as success.
                                                    bool bIsOk = false;
                                                    try
                                                    {
                                                        mIdentity.mustStart = true;
                                                        ServiceInstaller.StopService(mIdentity.srvName);
                                                        WaitForServiceStatus(mIdentity.srvName, System.ServiceProcess.ServiceControllerStatus.Stopped);
                                                        bIsOk = true;
                                                    }
                                                    catch (Exception ex1)
                                                    {
                                                        appTrace.Write(TypeTrace.ERROR, $"Impossible to stop service {mIdentity.srvName}: {ex1.ToString()}");
                                                    }
                                                    if (!bIsOk)
                                                    {
                                                        appTrace.Write(TypeTrace.WARNING, $"Service is not stoppped, try to kill the process {mIdentity.srvName}");
                                                        //* Try to kill service
                                                        ProcessArray[0].Kill();
                                                    }
                                                    // Read again after the stop or kill, only for the
                                                    // log.
                                                    status = ServiceInstaller.GetServiceStatus(mIdentity.srvName);

                                                    appTrace.Write(TypeTrace.INFORMATION, $"Status of the service {status.ToString()}");
                                                }
                                            }
                                        }
                                        //* If app
                                        if (mIdentity.typeFile.ToLower() == "app")
                                        {
                                            //* Try to kill app
                                            try
                                            {
                                                // With automatic update the app is killed so its
                                                // file can be replaced; otherwise it keeps running
                                                // and is only flagged.
                                                if (m_bAutomaticUpdate)
                                                {
                                                    appTrace.Write(TypeTrace.INFORMATION, $"Arrêt du processus {mIdentity.exeFileName}");
                                                    ProcessArray[0].Kill();
                                                }
                                                else
                                                {
                                                    // In manual mode the app keeps the file open, so the
                                                    // rename below may fail and send the update into
                                                    // recovery.
                                                    mIdentity.isLoaded = true;
                                                    mIdentity.mustStart = true;
                                                }
                                            }
                                            catch (Exception ex1)
                                            {
                                                appTrace.Write(TypeTrace.ERROR, $"Impossible to stop process {mIdentity.exeFileName}: {ex1.ToString()}");
                                            }
                                        }
                                    }
                                }

                                //* If general exe file
                                if (mIdentity.typeFile.ToLower() == "exe")
                                {
                                    // "exe" entries are never stopped; a running instance is only
                                    // flagged.
                                    Process[] ProcessArray = Process.GetProcessesByName(mIdentity.exeFileName.Replace(".exe", ""));
                                    if (ProcessArray.Length == 1)
                                    {
                                        mIdentity.isLoaded = true;
                                        mIdentity.mustStart = true;
                                    }

                                }

                                /* Delete bak file */
                                if (File.Exists(sBak))
                                {
                                    try
                                    {
                                        File.Delete(sBak);
                                        appTrace.Write(TypeTrace.INFORMATION, $"Delete file {sBak}");
                                    }
                                    catch
                                    {
                                    }
                                }

                                /* Rename exe file to bak file */
                                try
                                {
                                    // A leftover .bak was deleted above so the move can succeed; a
                                    // move failure marks the phase failed, but the loop goes on
                                    // with the other files.
                                    File.Move(sExe, sBak);
                                    mIdentity.isRename = true;

                                }
                                catch (Exception e1)
                                {
                                    appTrace.Write(TypeTrace.ERROR, $"Error renaminig file {sExe}: {e1.ToString()}");
                                    bOk = false;
                                }
                            }
                            catch (Exception e1)
                            {
                                appTrace.Write(TypeTrace.ERROR, $"Error stopping/killing process {mIdentity.exeFileName}: {e1.ToString()}");
                                bOk = false;
                            }
                            finally
                            {
                            }
                        }
                        else
                        {
                            appTrace.Write(TypeTrace.INFORMATION, $"File {myContent.contentFileName} is a new file");
                        }
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.WARNING, $"File {myContent.contentFileName} has no description");
                    }
                }
            }

            // Recovery: every tracked file moved to .bak is moved back, and every stopped service
            // is started again, reinstalling it if it is no longer registered.
            if (!bOk)
            {
                appTrace.Write(TypeTrace.ERROR, $"Error after killing/stopping process, try to recover old state!");
                //* Recover old state
                foreach (UrlFiles tl in clUrl)
                {
                    // Only entries that existed before the update, and were renamed by this run,
                    // are restored.
                    if (tl.isExist)
                    {
                        if (tl.isRename)
                        {
                            string sExe = sPathAbsolute + "\\" + tl.exeFileName;
                            string sBak = sPathAbsolute + "\\" + tl.exeFileName + ".bak";
                            if (File.Exists(sBak))
                            {
                                try
                                {
                                    File.Move(sBak, sExe);
                                }
                                catch (Exception e1)
                                {
                                    appTrace.Write(TypeTrace.ERROR, $"Error restore file '{sBak}': {e1.ToString()}");
                                }
                            }
                        }
                        // Services are stopped first if running, so that each flagged service ends
                        // up freshly started; each wait lasts at most about 30 seconds.
                        if (tl.typeFile.ToLower() == "service" && tl.mustStart)
                        {
                            var resService = ServiceInstaller.ServiceIsInstalled(tl.srvName);
                            if (resService == false)
                            {
                                // The executable name is passed as given in the description, and
                                // the install output goes to install.log.
                                ServiceInstaller.Install(tl.exeFileName, "install.log");
                                WaitForServiceStatus(tl.srvName, System.ServiceProcess.ServiceControllerStatus.Stopped);
                            }

                            var status = ServiceInstaller.GetServiceStatus(tl.srvName);
                            if (status == System.ServiceProcess.ServiceControllerStatus.Running)
                            {
                                ServiceInstaller.StopService(tl.srvName);
                                WaitForServiceStatus(tl.srvName, System.ServiceProcess.ServiceControllerStatus.Stopped);
                            }
                            ServiceInstaller.StartService(tl.srvName);
                            WaitForServiceStatus(tl.srvName, System.ServiceProcess.ServiceControllerStatus.Running);
                        }
                    }
                }
                appTrace.Write(TypeTrace.ERROR, $"Error after killing/stopping process, NO UPDATE!");
                return "";
            }


            //*Test if all files exist
            bOk = true;

            // Checks that each extracted file is still in the update folder just before copying,
            // since another program may have removed it after extraction.
            foreach (ZipFiles cz in clZip)
            {
                foreach (ZipContents myContent in cz.zipContent)
                {
                    appTrace.Write(TypeTrace.INFORMATION, $"Check if file {myContent.contentFileName} exists");
                    try
                    {
                        string sFileUpdate = sPathUpdate + "\\" + myContent.contentFileName;

                        // A missing file marks the phase failed; an exception while checking is
                        // only logged and does not stop the update.
                        if (!File.Exists(sFileUpdate))
                        {
                            appTrace.Write(TypeTrace.ERROR, $"File {myContent.contentFileName} does not exist any more, FIREWALL, ANTIVIRUS !");
                            bOk = false;
                        }
                    }
                    catch (Exception e1)
                    {
                        appTrace.Write(TypeTrace.ERROR, $"Error while copying file: {e1.ToString()}");
                    }
                }
            }

            // Same recovery as after the stop phase: renamed executables are moved back and
            // flagged services restarted before returning an empty string.
            if (!bOk)
            {
                appTrace.Write(TypeTrace.ERROR, $"Error existing file, try to recover old state!");
                //* Recover old state
                foreach (UrlFiles tl in clUrl)
                {
                    if (tl.isExist)
                    {
                        if (tl.isRename)
                        {
                            string sExe = sPathAbsolute + "\\" + tl.exeFileName;
                            string sBak = sPathAbsolute + "\\" + tl.exeFileName + ".bak";
                            if (File.Exists(sBak))
                            {
                                try
                                {
                                    File.Move(sBak, sExe);
                                }
                                catch (Exception e1)
                                {
                                    appTrace.Write(TypeTrace.ERROR, $"Error restore file {sBak}: {e1.ToString()}");
                                }
                            }
                        }


                        if (tl.typeFile.ToLower() == "service" && tl.mustStart)
                        {
                            var resService = ServiceInstaller.ServiceIsInstalled(tl.srvName);
                            if (resService == false)
                            {
                                ServiceInstaller.Install(tl.exeFileName, "install.log");
                                WaitForServiceStatus(tl.srvName, System.ServiceProcess.ServiceControllerStatus.Stopped);
                            }

                            var status = ServiceInstaller.GetServiceStatus(tl.srvName);
                            if (status == System.ServiceProcess.ServiceControllerStatus.Running)
                            {
                                ServiceInstaller.StopService(tl.srvName);
                                WaitForServiceStatus(tl.srvName, System.ServiceProcess.ServiceControllerStatus.Stopped);
                            }
                            ServiceInstaller.StartService(tl.srvName);
                            WaitForServiceStatus(tl.srvName, System.ServiceProcess.ServiceControllerStatus.Running);
                        }
                    }
                }
                appTrace.Write(TypeTrace.ERROR, $"Error existing file, NO UPDATE!");
                return "";
            }

            //* Copy files
            foreach (ZipFiles cz in clZip)
            {
                foreach (ZipContents myContent in cz.zipContent)
                {
                    try
                    {
                        // Each file keeps its relative path from the archive, so its subfolders
                        // are created under the installation folder first.
                        FileInfo f = new FileInfo(sPathAbsolute + "\\" + myContent.contentFileName);
                        string sPath = f.DirectoryName;

                        // Verification de l'existance du chemin
                        if (!Directory.Exists(sPath))
                        {
                            Directory.CreateDirectory(sPath);
                        }
                        string sFrom = sPathUpdate + "\\" + myContent.contentFileName;
                        string sTo = sPathAbsolute + "\\" + myContent.contentFileName;

                        appTrace.Write(TypeTrace.INFORMATION, $"Copy file from '{sFrom}' to '{sTo}'");

                        // Overwrites an existing target; for renamed executables the target was
                        // freed by the move to .bak.
                        File.Copy(sFrom, sTo, true);

                    }
                    catch (Exception e1)
                    {
                        appTrace.Write(TypeTrace.ERROR, $"Error while copying file: '{e1.ToString()}'");
                        // The old file, renamed to .bak above, is put back in its place.
                        string sTo = sPathAbsolute + "\\" + myContent.contentFileName;
                        // Only puts the .bak back when the copy left no file at the target; a
                        // failed copy does not stop the other files or the restart phase.
                        if (!File.Exists(sTo) && File.Exists(sTo + ".bak")) File.Move(sTo + ".bak", sTo);
                    }
                }
            }

            //* Restart service or app
            try
            {
                // Restarts only "service" entries flagged mustStart, reinstalling a service that
                // is no longer registered; apps and exes are not restarted here.
                foreach (ZipFiles cz in clZip)
                {
                    foreach (ZipContents myContent in cz.zipContent)
                    {
                        UrlFiles mIdentity = clUrl.Find(cl => cl.exeFileName == myContent.contentFileName);
                        if (mIdentity != null)
                        {
                            if (mIdentity.typeFile.ToLower() == "service")
                            {
                                appTrace.Write(TypeTrace.INFORMATION, $"Looking if service {mIdentity.exeFileName} must be restarted");
                                // mustStart is set only for services that were Running before the
                                // update, so stopped services stay stopped.
                                if (mIdentity.mustStart == true)
                                {
                                    var resService = ServiceInstaller.ServiceIsInstalled(mIdentity.srvName);
                                    appTrace.Write(TypeTrace.INFORMATION, $"Is service {mIdentity.srvName} installed: {resService}");

                                    if (resService == false)
                                    {
                                        appTrace.Write(TypeTrace.INFORMATION, $"Service {mIdentity.srvName} not installed trying to install it, check install.log ");
                                        ServiceInstaller.Install(mIdentity.exeFileName, "install.log");
                                        WaitForServiceStatus(mIdentity.srvName, System.ServiceProcess.ServiceControllerStatus.Stopped);
                                    }

                                    // A service found Running is stopped and started again, so
                                    // that it runs the newly copied executable.
                                    var status = ServiceInstaller.GetServiceStatus(mIdentity.srvName);
                                    appTrace.Write(TypeTrace.INFORMATION, $"Checking service {status} status:");
                                    if (status == System.ServiceProcess.ServiceControllerStatus.Running)
                                    {
                                        appTrace.Write(TypeTrace.INFORMATION, $"Service {mIdentity.srvName} running, trying to stop it");
                                        ServiceInstaller.StopService(mIdentity.srvName);
                                        WaitForServiceStatus(mIdentity.srvName, System.ServiceProcess.ServiceControllerStatus.Stopped);
                                    }
                                    appTrace.Write(TypeTrace.INFORMATION, $"Service {mIdentity.srvName} restarting");
                                    ServiceInstaller.StartService(mIdentity.srvName);
                                    WaitForServiceStatus(mIdentity.srvName, System.ServiceProcess.ServiceControllerStatus.Running);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                appTrace.Write(TypeTrace.ERROR, "Exception downloadintaller: " + e.ToString());
            }


            // The run file is returned with a ".\" prefix, relative to the installation folder;
            // with no run file, an empty string is returned even though the update succeeded.
            if (clRun.Count > 0)
            {
                return ".\\" + clRun[0].runFileName;
            }
            else
                return "";
        }

        /// <summary>
        /// Methode permettant de tester si le fichier n'est pas une page HTML (denotant une erreur http en general)
        /// </summary>
        private bool DetectFirstBytes(string filePath, int numRead)
        {
            // Reads the first numRead bytes; a shorter file leaves trailing zero bytes, so it can
            // never equal the marker.
            byte[] bData = ReadFile(filePath, numRead);
            byte[] bExpect = System.Text.Encoding.Default.GetBytes("<!DOCTYPE");

            // Both sides are decoded with the system default encoding and compared as strings,
            // case-sensitively; a file starting with the HTML doctype marker is reported as bad
            // (false).
            if (System.Text.Encoding.Default.GetString(bData) == System.Text.Encoding.Default.GetString(bExpect))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Methode permettant de lire un fichier sur les x premiers bytes
        /// </summary>
        private byte[] ReadFile(string filePath, int numRead)
        {
            byte[] bBytes;

            // Throws if the file is missing or locked; callers catch this in their surrounding
            // handler.
            System.IO.FileStream oFileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            try
            {
                // Lecture des X premiers bytes
                bBytes = new byte[numRead];
                // A single read, so fewer bytes than requested may be filled; the array is still
                // returned at full length.
                oFileStream.Read(bBytes, 0, numRead);
            }
            finally
            {
                // fermeture du fichier
                oFileStream.Close();
            }

            return bBytes;
        }

        /// <summary>
        /// Methode de creation recursive d'une arborescence de repertoire
        /// </summary>
        /// <param name="sDestFolder">chemin a creer</param>
        /// <returns>true: ok, false sinon</returns>
        private bool CreateRecursiveFolder(string sDestFolder)
        {
            bool bResult = false;
            int iPos = 0;
            string sNewPath = "";

            try
            {
                // Scans backwards for the last backslash. Example: "C:\a\b\c" gives "C:\a\b", so
                // the last segment itself is not created; with a trailing backslash, "C:\a\b\"
                // gives "C:\a\b".
                iPos = sDestFolder.Length - 1;
                for (int i = iPos; i >= 0; i--)
                {
                    if (sDestFolder.Substring(i, 1) == "\\")
                    {
                        sNewPath = sDestFolder.Substring(0, i);
                        break;
                    }
                }

                // A path without a backslash has no parent and returns false.
                if (sNewPath == "")
                {
                    // The path is incorrect
                    bResult = false;
                    return bResult;
                }

                // Missing ancestors are created first by recursion; the recursion stops at a
                // folder that exists or at a path without a backslash.
                if (!Directory.Exists(sNewPath))
                {
                    if (!CreateRecursiveFolder(sNewPath))
                    {
                        // Root Directory cannot be created
                        bResult = false;
                        return bResult;
                    }
                }

                // Also reached when the folder already exists; creating an existing folder does
                // nothing.
                Directory.CreateDirectory(sNewPath);
                bResult = true;
                return bResult;
            }
            catch
            {
                bResult = false;
                return bResult;
            }
        }

        /// <summary>
        /// Methode utilisee pour attendre un statut defini d'un service
        /// </summary>
        /// <param name="sServiceName">nom du service</param>
        /// <param name="iStatus">status a atteindre</param>
        private void WaitForServiceStatus(string sServiceName, System.ServiceProcess.ServiceControllerStatus iStatus)
        {
            // Polls up to 30 times, 1 second apart, so it waits about 30 seconds at most. On
            // timeout it returns silently, and callers go on as if the status had been reached.
            for (short i = 0; i < 30; i++)
            {

                System.ServiceProcess.ServiceControllerStatus status = ServiceInstaller.GetServiceStatus(sServiceName);

                if (status == iStatus)
                {
                    return;
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Public entry for the install phase, to be called after DetectNewVersion has returned 1.
        /// Exceptions are logged rather than thrown.
        /// </summary>
        public void DownloadFiles()
        {
            try
            {
                string sInstallerPath = "";
                try
                {
                    // An empty result means the update stopped at some phase or no run file was
                    // listed; in both cases nothing is launched.
                    sInstallerPath = DownloadInstaller();

                    // the automatic update starts the run file itself (the Agent asks first and starts it)
                    if (m_bAutomaticUpdate && !string.IsNullOrEmpty(sInstallerPath))
                    {
                        appTrace.Write(TypeTrace.INFORMATION, $"Start run file {sInstallerPath}");
                        // The ".\" prefix keeps the path relative after the join, so the run file
                        // is started from the installation folder.
                        Process.Start(Path.Combine(sPathAbsolute, sInstallerPath));
                    }
                }
                catch (Exception ex)
                {
                    appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception on downloadFiles method {0}", ex.ToString()));
                    sInstallerPath = null;
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.EXCEPTION, string.Format("Exception on downloadFiles method {0}", ex.ToString()));
            }
        }
    }
}
