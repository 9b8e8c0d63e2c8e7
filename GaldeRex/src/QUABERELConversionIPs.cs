// Copy of TalveRen's QUABEREL.Repair.Config.QUABERELConversionIPs, which SQLLiteDatabase calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Linq;
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;

namespace QUABEREL.Config
{
	/// <summary>
	/// Reads the discovered device addresses from the Ips table in QUABERELIp.dtb beside the
	/// executable.
	/// </summary>
	public class QUABERELConversionIPs
	{
        private String sAbsolutePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private string sPathLogFiles = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\" + "Traces";
        private string sLogFileName = string.Empty;
        private string connexionDtbIp = string.Empty;
        AppTrace appTrace = null;


        public QUABERELConversionIPs(AppTrace _appTrace)
		{
            appTrace = _appTrace;
            // Built once here from the executable's folder. Its trailing backslash was trimmed, so
            // the join below gives a single separator. Every GetIps call opens a new connection
            // with this string.
            connexionDtbIp = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\" + "QUABERELIp.dtb";
        }

        /// <summary>
        /// Holds the result of the last GetIps call. It is empty before the first call and after
        /// any failed one.
        /// </summary>
        public List<string> QuaberelIPs = new List<string>();

		public void GetIps()
		{
            if (appTrace != null) appTrace.Write(TypeTrace.INFO, "GetIps");

            // Cleared first so that a repeated call replaces the previous addresses instead of
            // appending to them.
            QuaberelIPs.Clear();
			CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
			dbconn.ConnectionString = connexionDtbIp;
			String sSQLRequest = String.Empty;
			try
			{
				dbconn.Open();
				sSQLRequest = "select distinct(IpAddress) as 'IpAddress' from Ips order by Id asc";
				IDbCommand dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = sSQLRequest;
				IDataReader reader = dbcmd.ExecuteReader();
				while (reader.Read())
				{
					string sValue = reader.GetString(reader.GetOrdinal("IpAddress"));
					// Empty addresses are skipped, so the count traced at the end can be lower
					// than the number of rows returned.
					if (!string.IsNullOrEmpty(sValue))
					{
						QuaberelIPs.Add(sValue);
					}
				}
				reader.Close();
				reader.Dispose();
				dbcmd.Dispose();
			}
			catch (Exception ex)
			{
                if (appTrace != null) appTrace.Write(TypeTrace.ERR, "GetIps error: " + ex.Message);
				// Any exception from opening, querying or reading ends up here and empties the
				// list, so callers get no partial set.
				QuaberelIPs.Clear();
			}
			finally
			{
				if (dbconn.State == ConnectionState.Open) dbconn.Close();
			}

            if (appTrace != null) appTrace.Write(TypeTrace.INFO, string.Format("GetIps {0}", QuaberelIPs.Count));

        }
		}
	}
