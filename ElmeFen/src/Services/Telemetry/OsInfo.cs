/*
 * Works out the operating system's bitness and a readable name and version, which Init stores in
 * static properties. On Windows NT the name comes from the CurrentVersion registry key. On other
 * platforms, or when the lookup throws or gives no product name,
 * Environment.OSVersion.VersionString is used.
 */
using System;
using Microsoft.Win32;
using KDCII = Quaberel.DataCollectionIntelligence;

namespace QUABEREL.Services.Telemetry
{
    public class OsInfo
    {
        public static string Bitness { get; private set; }
        public static string NameAndVersion { get; private set; }

        private KDCII.Functions.AppTrace appTrace { get; set; }

        public OsInfo(KDCII.Functions.AppTrace appTrace)
        {
            this.appTrace = appTrace;
        }

        public void Init()
        {
            Bitness = GetOsBitness();
            NameAndVersion = GetOsNameAndVersion(appTrace);
        }

        /// <summary>
        /// Static, so it works without an instance or Init; it reports the bitness of the OS, not
        /// of the process.
        /// </summary>
        public static string GetOsBitness()
        {
            return Environment.Is64BitOperatingSystem ? "64bit" : "32bit";
        }
        
		private string GetOsNameAndVersion(KDCII.Functions.AppTrace appTrace)
		{
			string os = null;
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				os = GetWindowsNameAndVersion(appTrace);
			}
			else
			{
				os = Environment.OSVersion.VersionString;
			}
			return os;
		}

		private string GetWindowsNameAndVersion(KDCII.Functions.AppTrace appTrace)
		{
			string reg = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
			try
			{
				string name = Registry.GetValue(reg, "ProductName", null)?.ToString();
				if (string.IsNullOrEmpty(name))
				{
					return Environment.OSVersion.VersionString;
				}

				// A product name starting with Windows 10 on build 22000 or later is replaced,
				// edition included; e.g. Windows 10 Pro on build 22621 becomes Windows 11.
				if (name.StartsWith("Windows 10") && Environment.OSVersion.Version.Build >= 22000)
				{
					name = "Windows 11";
				}

				string version = Registry.GetValue(reg, "DisplayVersion", null)?.ToString();
				string releaseid = Registry.GetValue(reg, "ReleaseId", "")?.ToString();
				// DisplayVersion is preferred, and ReleaseId, which defaults to empty, is the
				// fallback; if both are empty the result ends with a space.
				return name + " " + (string.IsNullOrEmpty(version) ? releaseid : version);
			}
			catch (Exception ex)
			{
				appTrace.Write(KDCII.Functions.TypeTrace.Error, $"Unable to get Windows name and version from registry. {ex}");
				return Environment.OSVersion.VersionString;
			}
		}
	}
}
