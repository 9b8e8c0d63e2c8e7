/*
 * Repairs an installed application by downloading a package, unpacking it under a RepairAgent
 * folder beside the running assembly, and copying it over the application folder. The constructor
 * copies proxy and update settings, InitUpdate configures the shared WebClient and stores the
 * trace, then DownloadFiles runs everything through DownloadInstaller, so InitUpdate must come
 * first or the trace calls fail on null. DownloadInstaller downloads with retries, rejects HTML
 * replies, extracts the zip, stops the named Windows service and two processes, copies files with
 * backups, verifies them, restores backups on failure, and restarts the service if it had been
 * running.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Functions;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using QUABEREL.Models;
using QUABEREL.Repair;

namespace QUABEREL.Classes
{
    internal class ServiceRepair
    {
        public bool IsProxy { get; set; }
        public string ProxyServerName { get; set; }
        public bool ProxyHttp10 { get; set; }
        public bool ProxyUserAgent { get; set; }
        public int ProxyServerPort { get; set; }
        public bool ProxyAuthentication { get; set; }
        public string ProxyDomain { get; set; }
        public string ProxyLogin { get; set; }
        public string ProxyPassword { get; set; }
        /// <summary>
        /// Base address; the download URL is UpdateServer + UpdateUrlFile by plain concatenation,
        /// so the base needs its own trailing slash, e.g. a base ending in "/" plus "pkg.zip". A
        /// 404 during download can replace it with FallbackUpdateServer for the rest of the
        /// instance's life.
        /// </summary>
        public string UpdateServer { get; set; }
        public string FallbackUpdateServer { get; set; }
        public string UpdateUrlFile { get; set; }
        public string LocalUrlFile { get; set; }
        public string BelveRixName { get; set; }
        /// <summary>
        /// Optional; every progress message checks it for null, so the class also works without a
        /// form.
        /// </summary>
        public FormRepair formRepair { get; set; }

        /// <summary>
        /// Directory of the executing assembly with any trailing backslash removed, so appending
        /// "\\RepairAgent" gives exactly one separator, e.g. C:\App\ becomes C:\App and then
        /// C:\App\RepairAgent. It is also the target folder the package is copied into.
        /// </summary>
        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');

        private string sPathRepair = string.Empty;

        /// <summary>
        /// Set only by InitUpdate; every trace call in the repair path dereferences it without a
        /// null check.
        /// </summary>
        private AppTrace appTrace = null;

        /// <summary>
        /// One WebClient serves every download; InitUpdate sets its proxy and User-Agent header,
        /// and both stay for the life of the instance.
        /// </summary>
        private WebClient Client = new WebClient();

        /// <summary>
        /// Target paths written by CopyAllFiles; cleared before each copy run and then checked for
        /// existence to decide whether the backups must be restored.
        /// </summary>
        private List<string> copyFileList = new List<string>();

        public ServiceRepair(ProxySettings proxySettings, UpdateSettings updateSettings, string belveRixName, FormRepair formRepair)
        {
            // Working folder for the package; DownloadInstaller deletes and recreates it with
            // Backup and Source subfolders.
            this.sPathRepair = this.sPathAbsolute + "\\RepairAgent";
            this.IsProxy = proxySettings.IsProxyEnabled;
            this.ProxyServerName = proxySettings.ProxyServerName;
            this.ProxyHttp10 = proxySettings.ProxyHttp10;
            this.ProxyUserAgent = proxySettings.ProxyUserAgent;
            this.ProxyServerPort = proxySettings.ProxyServerPort;
            this.ProxyAuthentication = proxySettings.ProxyAuthentication;
            this.ProxyDomain = proxySettings.ProxyDomain;
            this.ProxyLogin = proxySettings.ProxyLogin;
            this.ProxyPassword = proxySettings.ProxyPassword;
            this.UpdateServer = updateSettings.UpdateServer;
            this.FallbackUpdateServer = updateSettings.FallbackUpdateServer;
            this.UpdateUrlFile = updateSettings.UpdateUrlFile;
            this.LocalUrlFile = updateSettings.LocalUrlFile;
            this.BelveRixName = belveRixName;
            this.formRepair = formRepair;
        }

        /// <summary>
        /// Stores the trace and applies the proxy settings to the shared client; it must run before
        /// DownloadFiles.
        /// </summary>
        public void InitUpdate(AppTrace _appTrace)
        {
            this.appTrace = _appTrace;

            // ServicePointManager.Expect100Continue is process-wide, so this affects every HTTP
            // request in the process, not only this client.
            if (this.ProxyHttp10) ServicePointManager.Expect100Continue = false;

            if (this.IsProxy)
            {
                // The custom User-Agent header is set only when a proxy is enabled as well.
                if (this.ProxyUserAgent) this.Client.Headers["User-Agent"] = "QUABEREL Agent Communicator";

                var _proxy = new WebProxy(this.ProxyServerName, this.ProxyServerPort);
                // Local addresses go direct instead of through the proxy.
                _proxy.BypassProxyOnLocal = true;
                if (this.ProxyAuthentication)
                {
                    // An empty domain uses the two-argument credential; any other value, null
                    // included, goes to the overload with a domain.
                    if (this.ProxyDomain == "")
                    {
                        _proxy.Credentials = new NetworkCredential(this.ProxyLogin, ProxyPassword);
                    }
                    else
                    {
                        _proxy.Credentials = new NetworkCredential(this.ProxyLogin, ProxyPassword, ProxyDomain);
                    }
                }
                else
                {
                    // Without an explicit proxy login, the proxy receives the credentials of the
                    // account the process runs as.
                    _proxy.Credentials = CredentialCache.DefaultCredentials;
                }

                this.Client.Proxy = _proxy;
            }
        }

        /// <summary>
        /// Entry point for the repair; every exception thrown by DownloadInstaller, including those
        /// from folder cleanup and extraction, is caught here and only logged, so callers get no
        /// result.
        /// </summary>
        public void DownloadFiles()
        {
            try
            {
                //DOWNLOAD THE INSTALLER
                string responseStr;
                try
                {
                    responseStr = DownloadInstaller();
                    // Logged even when DownloadInstaller ended early, since it returns an empty
                    // string on every path.
                    appTrace.Write(TypeTrace.Information, "End of Download Installer");
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll("End of Download Installer");
                }
                catch (Exception ex)
                {
                    this.appTrace.Write(TypeTrace.Error, "Exception while downloading files: " + ex.Message);
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Exception while downloading files: " + ex.Message);
                    responseStr = null;
                }
            }
            catch (Exception ex)
            {
                this.appTrace.Write(TypeTrace.Error, "Exception while downloading files: " + ex.Message);
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Exception while downloading files: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs each repair step in order and returns an empty string from every exit, so the
        /// outcome is visible only in the trace and form. Later steps rely on earlier ones:
        /// extraction needs a download that passed the HTML check, and copying needs the service
        /// and processes stopped.
        /// </summary>
        private string DownloadInstaller()
        {
            bool bSuccess = true;
            try
            {
                // A recursive delete removes leftovers from a previous run; if it throws, for
                // example on a locked file, the code falls back to emptying the folder instead.
                if (Directory.Exists(this.sPathRepair))
                {
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Try to delete folder {0}", this.sPathRepair));
                    Directory.Delete(this.sPathRepair, true);
                }
            }
            catch (Exception ex)
            {
                this.appTrace.Write(TypeTrace.Error, string.Format("1-Impossible to prepare folder {0}", ex.Message));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("1-Impossible to prepare folder {0}", ex.Message));
                bSuccess = false;
            }
            if (!bSuccess)
            {
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Try to clean folder {0}", this.sPathRepair));
                // clearFolder is outside any try here, so a failure while emptying propagates to
                // DownloadFiles.
                this.clearFolder(this.sPathRepair);
            }
            try
            {
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Try to create folder {0}", this.sPathRepair));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Try to create folder {0}", this.sPathRepair + "\\Backup"));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Try to create folder {0}", this.sPathRepair + "\\Source"));
                // CreateDirectory does nothing for a folder that already exists, which is the case
                // when clearFolder kept the root.
                Directory.CreateDirectory(this.sPathRepair);
                Directory.CreateDirectory(this.sPathRepair + "\\Backup");
                Directory.CreateDirectory(this.sPathRepair + "\\Source");
            }
            catch (Exception ex)
            {
                this.appTrace.Write(TypeTrace.Error, string.Format("2-Impossible to prepare folder {0}", ex.Message));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("2-Impossible to prepare folder {0}", ex.Message));
                // Without the folders nothing can be stored, so the repair stops before touching
                // the network.
                return "";
            }

            // LocalUrlFile may contain subfolders, e.g. "pkg\\a.zip" needs Source\pkg, so the
            // file's own directory is created when missing.
            FileInfo file = new FileInfo(this.sPathRepair + "\\Source\\" + this.LocalUrlFile);
            var dir = file.DirectoryName;
            if (!Directory.Exists(dir))
            {
                this.appTrace.Write(TypeTrace.Information, string.Format("Create path {0}", dir));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Create path {0}", dir));
                Directory.CreateDirectory(dir);
            }

            // A package left from an earlier run is removed so the first-bytes check below reads
            // only the new download.
            if (File.Exists(this.sPathRepair + "\\Source\\" + this.LocalUrlFile))
            {
                this.appTrace.Write(TypeTrace.Information, string.Format("Delete Zip file {0}", this.sPathRepair + "\\" + this.LocalUrlFile));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Delete Zip file {0}", this.sPathRepair + "\\" + this.LocalUrlFile));
                File.Delete(this.sPathRepair + "\\Source\\" + this.LocalUrlFile);
            }

            bSuccess = true;
            try
            {
                // Up to three attempts: success forces iAttempts to 3 to leave the loop and only a
                // failure increments it, so the loop ends after one success or three failures.
                int iAttempts = 0;
                bool bDownload = false;
                while (iAttempts < 3)
                {
                    try
                    {
                        this.appTrace.Write(TypeTrace.Information, string.Format("Start downloading file {0}", this.UpdateUrlFile));
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Start downloading file {0}", this.UpdateUrlFile));
                        try
                        {
                            // The remote file is saved under LocalUrlFile whatever its remote name
                            // is.
                            this.Client.DownloadFile(this.UpdateServer + this.UpdateUrlFile, this.sPathRepair + "\\Source\\" + this.LocalUrlFile);
                        }
                        catch (WebException ex) when (ex.Response is HttpWebResponse response
                            && response.StatusCode == HttpStatusCode.NotFound
                            && !string.IsNullOrEmpty(this.FallbackUpdateServer))
                        {
                            // A 404 with a fallback configured switches UpdateServer to the
                            // fallback for good, so later attempts and the ".exe" retry also use
                            // it; any other error, or a 404 without a fallback, reaches the catch
                            // below and counts as a failed attempt.
                            this.appTrace.Write(TypeTrace.Warning,
                                string.Format("Default repair URL return 404, use the fallback URL {0}", this.FallbackUpdateServer));
                            this.UpdateServer = this.FallbackUpdateServer;
                            this.Client.DownloadFile(this.UpdateServer + this.UpdateUrlFile, this.sPathRepair + "\\Source\\" + this.LocalUrlFile);
                        }
                        iAttempts = 3;
                        bDownload = true;
                    }
                    catch (Exception ex)
                    {
                        this.appTrace.Write(TypeTrace.Alert, string.Format("Error downloading file {0}", ex.Message));
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Error downloading file {0}", ex.Message));
                        iAttempts++;
                    }
                    finally
                    {
                        this.appTrace.Write(TypeTrace.Information, string.Format("End downloading file {0}", this.UpdateUrlFile));
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("End downloading file {0}", this.UpdateUrlFile));
                    }
                }

                if (!bDownload)
                {
                    bSuccess = false;
                }

                if (bSuccess)
                {
                    // A server can answer with an HTML page instead of the package; the first nine
                    // bytes, the length of "<!DOCTYPE", are compared with that marker and a match
                    // marks the download as failed.
                    bool bOk = this.DetectFirstBytes(this.sPathRepair + "\\Source\\" + this.LocalUrlFile, 9);

                    if (!bOk)
                    {
                        bSuccess = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.appTrace.Write(TypeTrace.Alert, string.Format("Error download file {0}: {1}", this.UpdateUrlFile, ex.Message));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Error download file {0}: {1}", this.UpdateUrlFile, ex.Message));
                bSuccess = false;
            }
            finally
            {
                this.appTrace.Write(TypeTrace.Information, string.Format("End download file {0}", this.UpdateUrlFile));
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("End download file {0}", this.UpdateUrlFile));
            }

            if (!bSuccess)
            {
                bSuccess = true;

                // Second chance: the same name with ".exe" appended, fetched from the current
                // UpdateServer with the same three-attempt loop but no 404 fallback. The suffix
                // stays on UpdateUrlFile, so later log lines and any further call on this instance
                // use the suffixed name.
                this.UpdateUrlFile += ".exe";
                try
                {
                    int iAttempts = 0;
                    bool bDownload = false;
                    while (iAttempts < 3)
                    {
                        try
                        {
                            this.appTrace.Write(TypeTrace.Information, string.Format("Start downloading file {0}", this.UpdateUrlFile));
                            if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Start downloading file {0}", this.UpdateUrlFile));
                            this.Client.DownloadFile(this.UpdateServer + this.UpdateUrlFile, this.sPathRepair + "\\Source\\" + this.LocalUrlFile);
                            iAttempts = 3;
                            bDownload = true;
                        }
                        catch (Exception ex)
                        {
                            this.appTrace.Write(TypeTrace.Alert, string.Format("Error downloading file {0}", ex.Message));
                            if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Error downloading file {0}", ex.Message));
                            iAttempts++;
                        }
                        finally
                        {
                            this.appTrace.Write(TypeTrace.Information, string.Format("End downloading file {0}", this.UpdateUrlFile));
                            if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("End downloading file {0}", this.UpdateUrlFile));
                        }
                    }

                    if (!bDownload)
                    {
                        bSuccess = false;
                    }

                    if (bSuccess)
                    {
                        bool bOk = this.DetectFirstBytes(this.sPathRepair + "\\Source\\" + this.LocalUrlFile, 9);

                        if (!bOk)
                        {
                            bSuccess = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.appTrace.Write(TypeTrace.Alert, string.Format("Error download file {0}: {1}", this.UpdateUrlFile, ex.Message));
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Error download file {0}: {1}", this.UpdateUrlFile, ex.Message));
                    bSuccess = false;
                }
                finally
                {
                    this.appTrace.Write(TypeTrace.Information, string.Format("End download file {0}", this.UpdateUrlFile));
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("End download file {0}", this.UpdateUrlFile));
                }
            }

            // Both download rounds failed or returned HTML; no service, process or application
            // file has been touched yet.
            if (!bSuccess)
            {
                return "";
            }

            // UNCOMPRESS FILES

            string zipPath = this.sPathRepair + "\\Source\\" + this.LocalUrlFile;
            // Full path ending in a separator so the prefix checks cannot match a sibling folder:
            // C:\App\RepairAgent\Source\ is not a prefix of C:\App\RepairAgent\Source2\x.dll,
            // while the bare C:\App\RepairAgent\Source would be.
            string extractPath = Path.GetFullPath(this.sPathRepair + "\\Source");

            if (!extractPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                extractPath += Path.DirectorySeparatorChar;
            }

            // OpenRead throws InvalidDataException when the download is not a valid zip, which
            // ends the repair through the catch in DownloadFiles.
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Entries with an empty Name are folder entries such as "bin/"; folders are
                    // created further down from the file paths instead.
                    if (String.IsNullOrEmpty(entry.Name))
                    {
                        continue;
                    }

                    var sFileName = entry.FullName;

                    // Entries whose resolved path leaves the extract folder are skipped, e.g.
                    // "..\x.dll" resolves to C:\App\RepairAgent\x.dll, which does not start with
                    // the Source\ prefix.
                    if (!Path.GetFullPath(Path.Combine(extractPath, sFileName)).StartsWith(extractPath, StringComparison.Ordinal)) continue;

                    this.appTrace.Write(TypeTrace.Information, string.Format("Extract file {0}", sFileName));

                    var destinationFile = Path.Combine(this.sPathRepair + "\\Source", sFileName);
                    // An existing file at the Source destination is removed first, because
                    // ExtractToFile without the overwrite flag throws IOException when the target
                    // exists; delete errors are ignored, so such a clash still ends the repair
                    // through that exception.
                    try
                    {
                        if (File.Exists(destinationFile)) { File.Delete(destinationFile); }
                    }
                    catch { }
                    var destinationDirec = Path.GetDirectoryName(destinationFile);

                    // The same relative path under the RepairAgent root is also removed, again
                    // ignoring errors.
                    destinationFile = Path.Combine(this.sPathRepair, sFileName);
                    try
                    {
                        if (File.Exists(destinationFile)) File.Delete(destinationFile);
                    }
                    catch { }

                    var destinationPath = Path.GetFullPath(Path.Combine(extractPath, entry.FullName));
                    destinationDirec = Path.GetDirectoryName(destinationPath);

                    // Creates the entry's folder chain, e.g. Source\bin for "bin/a.dll"; existing
                    // folders are left as they are.
                    if (destinationDirec.Length > 0) Directory.CreateDirectory(destinationDirec);

                    if (destinationPath.StartsWith(extractPath, StringComparison.Ordinal))
                    {
                        entry.ExtractToFile(destinationPath);
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Extract file {0}", sFileName));

                        this.appTrace.Write(TypeTrace.Information, string.Format("End uncompress zip file {0}", sFileName));
                    }
                }
            }

            if (!bSuccess)
            {
                return "";
            }

            // QUABEREL SERVICE IS STARTED

            bool bServiceInstalled = BelveRixInstalled();
            // If the service is installed and running it is stopped and must reach Stopped,
            // otherwise the repair ends with application files unchanged; bWorking remembers that
            // it was running so every later exit path restarts it.
            bool bWorking = false;
            if (bServiceInstalled)
            {
                bWorking = BelveRixStarted();
                if (bWorking)
                {
                    bool bStop = BelveRixStop();
                    if (!bStop)
                    {
                        this.appTrace.Write(TypeTrace.Alert, "Impossible to stop QUABEREL Service");
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Impossible to stop QUABEREL Service");
                        return "";
                    }
                }
            }

            this.appTrace.Write(TypeTrace.Information, "Try to detect QUABEREL Manager.exe");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Try to detect QUABEREL Manager.exe");
            //stop the Manager, if found, to be able to update
            Process[] _processQuaberelManager = Process.GetProcessesByName("QUABERELManager");
            // Every process named QUABERELManager is killed; the first one that cannot be killed
            // ends the repair after restarting the service if it was running, and processes
            // already killed are not restarted.
            if (_processQuaberelManager.Length > 0)
            {
                foreach (Process p in _processQuaberelManager)
                {
                    try
                    {
                        p.Kill();
                        this.appTrace.Write(TypeTrace.Information, "Kill QUABEREL Manager.exe");
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Kill QUABEREL Manager.exe");
                    }
                    catch (Exception ex)
                    {
                        this.appTrace.Write(TypeTrace.Error, "Error-Impossible to kill QUABEREL Manager: " + ex.Message);
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Error-Impossible to kill QUABEREL Manager: " + ex.Message);
                        if (bWorking) { BelveRixStart(); }
                        return "";
                    }
                }
            }

            this.appTrace.Write(TypeTrace.Information, "Try to detect QUABEREL Agent.exe");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Try to detect QUABEREL Agent.exe");
            //stop the Agent, if found, to be able to update
            Process[] Process_QuaberelAgent = Process.GetProcessesByName("QUABERELAgent");
            // Same handling for QUABERELAgent processes, reached only once every manager process
            // was killed.
            if (Process_QuaberelAgent.Length > 0)
            {
                foreach (Process p in Process_QuaberelAgent)
                {
                    try
                    {
                        p.Kill();
                        this.appTrace.Write(TypeTrace.Information, "Kill QUABEREL Agent.exe");
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Kill QUABEREL Agent.exe");
                    }
                    catch (Exception ex)
                    {
                        this.appTrace.Write(TypeTrace.Error, "Error-Impossible to kill QUABEREL Agent: " + ex.Message);
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Error-Impossible to kill QUABEREL Agent: " + ex.Message);
                        if (bWorking) { BelveRixStart(); }
                        return "";
                    }
                }
            }

            // Cleared so the verification below only sees paths from this run.
            this.copyFileList.Clear();
            // Copies Source into the application folder while saving replaced files into Backup;
            // these paths are built from sPathAbsolute and name the same folders as sPathRepair.
            bSuccess = this.CopyAllFiles(this.sPathAbsolute + "\\RepairAgent\\Source", this.sPathAbsolute, this.sPathAbsolute + "\\RepairAgent\\Backup");

            // The existence checks run only after a fixed five-second pause.
            Thread.Sleep(5000);

            this.appTrace.Write(TypeTrace.Information, "Start verify file ====================================================");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Start verify file ====================================================");
            // Verification tests only that each target path exists, not its contents; a missing
            // file sets bSuccess to false, as does a false result from CopyAllFiles, and either
            // triggers the restore.
            foreach (string sFile in copyFileList)
            {
                if (File.Exists(sFile))
                {
                    this.appTrace.Write(TypeTrace.Information, "File OK: " + sFile);
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll("File OK: " + sFile);
                }
                else
                {
                    this.appTrace.Write(TypeTrace.Alert, "File KO: " + sFile);
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll("File KO: " + sFile);
                    bSuccess = false;
                }
            }
            this.appTrace.Write(TypeTrace.Information, "End verify file ====================================================");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("End verify file ====================================================");

            if (!bSuccess)
            {
                this.appTrace.Write(TypeTrace.Warning, "Start restore old files ====================================================");
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Start restore old files ====================================================");
                // Copies everything in Backup over the application folder; files that were new in
                // the package have no backup and stay in place, as do the .bak copies made during
                // the copy run.
                this.RestoreOldFiles(this.sPathAbsolute + "\\RepairAgent\\Backup", this.sPathAbsolute);
                this.appTrace.Write(TypeTrace.Warning, "End restore old files ====================================================");
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("End restore old files ====================================================");
            }

            // The service is restarted only if it was running before the repair, whether or not
            // files were restored.
            if (bWorking)
            {
                BelveRixStart();
                this.appTrace.Write(TypeTrace.Information, "End starting QUABEREL Service");
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("End starting QUABEREL Service");
            }

            return "";
        }

        /// <summary>
        /// Returns false only when the first numRead bytes decode to exactly "&lt;!DOCTYPE", with
        /// Encoding.Default used on both sides. A file shorter than numRead leaves trailing zero
        /// bytes that never match, so it counts as a valid package.
        /// </summary>
        private Boolean DetectFirstBytes(String filePath, int numRead)
        {
            byte[] fileContent = ReadFile(filePath, numRead);

            var byteRead = Encoding.Default.GetBytes("<!DOCTYPE");
            if (Encoding.Default.GetString(fileContent) == Encoding.Default.GetString(byteRead)) //is not the file but HTML
            {
                return false;
            }
            else return true;

        }

        /// <summary>
        /// Reads up to numRead bytes into a zero-filled buffer; the count that Read returns is not
        /// used, so positions it did not fill stay zero. The stream is closed in finally even when
        /// Read throws, and a missing file throws from the FileStream constructor.
        /// </summary>
        private byte[] ReadFile(string filePath, int numRead)
        {
            byte[] buffer;
            FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            try
            {
                buffer = new byte[numRead];
                stream.Read(buffer, 0, numRead);
            }
            finally
            {
                stream.Close();
            }
            return buffer;
        }

        /// <summary>
        /// Empties a folder but keeps it: files are deleted, then each subfolder is emptied
        /// recursively before its own non-recursive Delete, which needs it empty. Any failure
        /// throws to the caller.
        /// </summary>
        private void clearFolder(string FolderName)
        {
            DirectoryInfo dir = new DirectoryInfo(FolderName);

            foreach (FileInfo fi in dir.GetFiles())
            {
                fi.Delete();
            }

            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                clearFolder(di.FullName);
                di.Delete();
            }
        }

        /// <summary>
        /// Asks ServiceInstaller whether a service named BelveRixName is installed and logs the
        /// answer.
        /// </summary>
        private bool BelveRixInstalled()
        {
            bool bRet = false;

            this.appTrace.Write(TypeTrace.Information, "Try to detect if QUABEREL Service is installed");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Try to detect if QUABEREL Service is installed");
            bRet = ServiceInstaller.ServiceIsInstalled(this.BelveRixName);

            this.appTrace.Write(TypeTrace.Information, "Is QUABEREL Service installed: " + bRet.ToString());
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Is QUABEREL Service installed: " + bRet.ToString());

            return bRet;
        }

        /// <summary>
        /// True only when the status is Running; pending or paused states count as not running, and
        /// a failed query also yields false, so such a service is neither stopped nor restarted by
        /// the repair.
        /// </summary>
        private bool BelveRixStarted()
        {
            bool bRet = false;

            this.appTrace.Write(TypeTrace.Information, "Detect QUABEREL Service status");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Detect QUABEREL Service status");
            try
            {
                ServiceControllerStatus _serviceControllerStatus = ServiceInstaller.GetServiceStatus(BelveRixName);
                this.appTrace.Write(TypeTrace.Information, "QUABEREL Service status: " + _serviceControllerStatus.ToString());
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("QUABEREL Service status: " + _serviceControllerStatus.ToString());
                if (_serviceControllerStatus == ServiceControllerStatus.Running)
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                this.appTrace.Write(TypeTrace.Error, "Error detecting QUABEREL Service status: " + ex.Message);
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Error detecting QUABEREL Service status: " + ex.Message);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Requests the stop and then waits for Stopped; the result is true only when both calls
        /// return without throwing.
        /// </summary>
        private bool BelveRixStop()
        {
            bool bRet = false;

            this.appTrace.Write(TypeTrace.Information, "Try to stop QUABEREL Service");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Try to stop QUABEREL Service");
            try
            {
                ServiceInstaller.StopService(BelveRixName);
                ServiceInstaller.WaitForServiceStatus(BelveRixName, ServiceControllerStatus.Stopped);

                bRet = true;
            }
            catch (Exception ex)
            {
                this.appTrace.Write(TypeTrace.Error, "Error stopping QUABEREL Service: " + ex.Message);
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Error stopping QUABEREL Service: " + ex.Message);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Sends the start request without waiting for Running; the "is starting" message is logged
        /// even after a failure, and every caller ignores the returned flag.
        /// </summary>
        private bool BelveRixStart()
        {
            bool bRet = false;

            this.appTrace.Write(TypeTrace.Information, "Try to start QUABEREL Service");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Try to start QUABEREL Service");
            try
            {
                ServiceInstaller.StartService(BelveRixName);

                bRet = true;
            }
            catch (Exception ex)
            {
                this.appTrace.Write(TypeTrace.Error, "Error starting QUABEREL Service: " + ex.Message);
                if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Error starting QUABEREL Service: " + ex.Message);
                bRet = false;
            }

            this.appTrace.Write(TypeTrace.Information, "QUABEREL Service is starting");
            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("QUABEREL Service is starting");

            return bRet;
        }

        /// <summary>
        /// Mirrors sourceDir into targetDir recursively, creating missing folders. Each file
        /// already in the target is copied to backupDir, then renamed to name.bak after any older
        /// .bak is deleted, before the new file is copied in. A failed backup or new copy returns
        /// false at once, leaving files already processed replaced; rename and .bak delete failures
        /// are only logged.
        /// </summary>
        private bool CopyAllFiles(string sourceDir, string targetDir, string backupDir)
        {
            bool bRet = true;

            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }

            if (!Directory.Exists(backupDir))
            {
                Directory.CreateDirectory(backupDir);
            }

            foreach (string file in Directory.GetFiles(sourceDir))
            {
                if (File.Exists(Path.Combine(targetDir, Path.GetFileName(file))))
                {
                    this.appTrace.Write(TypeTrace.Information, string.Format("Copy file {0} to backup folder", Path.Combine(targetDir, Path.GetFileName(file))));
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Copy file {0} to backup folder", Path.Combine(targetDir, Path.GetFileName(file))));
                    try
                    {
                        File.Copy(Path.Combine(targetDir, Path.GetFileName(file)), Path.Combine(backupDir, Path.GetFileName(file)), true);
                    }
                    catch (Exception ex)
                    {
                        this.appTrace.Write(TypeTrace.Error, "Failed to copy file to backup folder: " + ex.Message);
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Failed to copy file to backup folder: " + ex.Message);
                        return false;
                    }

                    // Example: C:\App\a.dll is copied to Backup\a.dll, any C:\App\a.dll.bak is
                    // deleted, and C:\App\a.dll becomes C:\App\a.dll.bak; the copy below then
                    // creates a fresh C:\App\a.dll.
                    var sFileName = Path.Combine(targetDir, Path.GetFileName(file));
                    var sBakFileName = sFileName + ".bak";

                    if (File.Exists(sBakFileName))
                    {
                        this.appTrace.Write(TypeTrace.Information, string.Format("Delete file {0}", sBakFileName));
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Delete file {0}", sBakFileName));
                        try
                        {
                            File.Delete(sBakFileName);
                        }
                        catch (Exception ex)
                        {
                            this.appTrace.Write(TypeTrace.Error, "Failed to delete file: " + ex.Message);
                            if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Failed to delete file: " + ex.Message);
                        }
                    }

                    try
                    {
                        File.Move(sFileName, sBakFileName);
                    }
                    catch (Exception ex)
                    {
                        this.appTrace.Write(TypeTrace.Error, "Failed to rename file: " + ex.Message);
                        if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Failed to rename file: " + ex.Message);
                    }
                }

                // The target path is recorded before the copy, so the verification sees it even if
                // this copy fails; in that case the method has already returned false.
                copyFileList.Add(Path.Combine(targetDir, Path.GetFileName(file)));
                try
                {
                    this.appTrace.Write(TypeTrace.Information, string.Format("Copy file {0} to application folder", file));
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Copy file {0} to application folder", file));
                    // Overwrite lets the copy succeed when the rename above failed and the old
                    // file is still present.
                    File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)), true);
                }
                catch (Exception ex)
                {
                    this.appTrace.Write(TypeTrace.Error, "Failed to copy file to application folder: " + ex.Message);
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Failed to copy file to application folder: " + ex.Message);
                    return false;
                }
            }

            foreach (string directory in Directory.GetDirectories(sourceDir))
            {
                // Each subfolder maps to the same name under the target and the backup, e.g.
                // Source\bin goes to C:\App\bin with backups in Backup\bin.
                bRet = this.CopyAllFiles(directory, Path.Combine(targetDir, Path.GetFileName(directory)), Path.Combine(backupDir, Path.GetFileName(directory)));
                if (!bRet)
                {
                    return false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Copies the backup tree over targetDir recursively with overwrite and stops at the first
        /// failed copy; its caller ignores the result.
        /// </summary>
        private bool RestoreOldFiles(string sourceDir, string targetDir)
        {
            bool bRet = true;

            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }

            foreach (string file in Directory.GetFiles(sourceDir))
            {
                try
                {
                    this.appTrace.Write(TypeTrace.Information, string.Format("Copy file {0} to application folder", file));
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll(string.Format("Copy file {0} to application folder", file));
                    File.Copy(file, Path.Combine(targetDir, Path.GetFileName(file)), true);
                }
                catch (Exception ex)
                {
                    this.appTrace.Write(TypeTrace.Error, "Failed to copy file to application folder: " + ex.Message);
                    if (this.formRepair != null) this.formRepair.AppendTextAndScroll("Failed to copy file to application folder: " + ex.Message);
                    return false;
                }
            }

            foreach (string directory in Directory.GetDirectories(sourceDir))
            {
                bRet = this.RestoreOldFiles(directory, Path.Combine(targetDir, Path.GetFileName(directory)));
                if (!bRet)
                {
                    return false;
                }
            }

            return bRet;
        }
    }
}
