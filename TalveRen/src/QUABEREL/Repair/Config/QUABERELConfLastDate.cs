/*
 * Keeps nine last-run timestamps as text, each tied to an integer key, both in public properties
 * and in a SQLite file. The constructor gives every property a 1900-01-01 00:00:00 placeholder and
 * builds the single connection string that the other methods share. GetLastDates copies all stored
 * rows into the properties, and GetConfigurationAsText reloads them and formats them for display.
 * GetLastDateSaved and GetLastDate read one row straight from the file and return it without
 * touching the properties. SetLastDate updates or inserts one row. Every method that touches the
 * database opens and closes its own connection, and logs errors from that work instead of throwing
 * them.
 */
using System;
using System.Reflection;
using System.Data;
using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Repair.Config
{
	/// <summary>
	/// Holds the last-run date of each activity, stored as text rows in the Dates table of
	/// QUABERELDate.dtb beside the executable, keyed by an integer TypeDate from 0 to 8.
	/// </summary>
	public class QUABERELConfLastDate
	{
        /// <summary>
        /// Folder of the running assembly with any trailing backslash trimmed, so that appending
        /// "\\" plus a file name gives exactly one separator.
        /// </summary>
        private String sAbsolutePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private string sPathLogFiles = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\" + "Traces";
        private string sLogFileName = string.Empty;

		/// <summary>
		/// Each property stands for one TypeDate key, in declaration order from 0
		/// (LastDateCommunication) to 8 (LastDateEula). Values stay as the stored text and are
		/// never parsed as dates.
		/// </summary>
		public string LastDateCommunication { get; set; }
		public string LastDateDiscovery { get; set; }
		public string LastDateMeter { get; set; }
		public string LastDateSupply { get; set; }
		public string LastDatePart { get; set; }
		public string LastDateAlert { get; set; }
		public string LastDateUpdate { get; set; }
		public string LastDateLastSave { get; set; }
		public string LastDateEula { get; set; }
        /// <summary>
        /// Set once in the constructor and shared by every database method below.
        /// </summary>
        private string sConnexion = string.Empty;

        /// <summary>
        /// Each method in this class calls Write on this without a null check, so the constructor
        /// needs a non-null trace.
        /// </summary>
        AppTrace appTrace = null;

        public QUABERELConfLastDate(AppTrace _appTrace)
		{
            appTrace = _appTrace;
            // These placeholders survive for any key that has no row, and for every property when
            // the load fails before reaching its row.
            this.LastDateCommunication = "1900-01-01 00:00:00";
			this.LastDateDiscovery = "1900-01-01 00:00:00";
			this.LastDateMeter = "1900-01-01 00:00:00";
			this.LastDateSupply = "1900-01-01 00:00:00";
			this.LastDatePart = "1900-01-01 00:00:00";
			this.LastDateAlert = "1900-01-01 00:00:00";
			this.LastDateUpdate = "1900-01-01 00:00:00";
			this.LastDateLastSave = "1900-01-01 00:00:00";
			this.LastDateEula = "1900-01-01 00:00:00";
            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\" + "QUABERELDate.dtb";
		}

		/// <summary>
		/// Reads every row in ascending key order, and each row overwrites the property that
		/// matches its key. Keys outside 0 to 8 are ignored. If two rows shared a key, the one read
		/// last would win. If an error occurs partway, the properties already assigned keep their
		/// new values and the rest keep their earlier ones.
		/// </summary>
		public void GetLastDates()
		{
            appTrace.Write(TypeTrace.INFO, "GetLastDates");

            CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
			dbconn.ConnectionString = sConnexion;
			String sSQLRequest = String.Empty;
			try
			{
				dbconn.Open();

				sSQLRequest = "select * from Dates order by TypeDate asc";
				IDbCommand dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = sSQLRequest;
				IDataReader reader = dbcmd.ExecuteReader();
				while (reader.Read())
				{
					int indexTypeDate = reader.GetInt32(reader.GetOrdinal("TypeDate"));
					string sValue = reader.GetString(reader.GetOrdinal("LastDate"));
					if (indexTypeDate == 0) this.LastDateCommunication = sValue; ;
					if (indexTypeDate == 1) this.LastDateDiscovery = sValue;
					if (indexTypeDate == 2) this.LastDateMeter = sValue; ;
					if (indexTypeDate == 3) this.LastDateSupply = sValue; ;
					if (indexTypeDate == 4) this.LastDatePart = sValue; ;
					if (indexTypeDate == 5) this.LastDateAlert = sValue; ;
					if (indexTypeDate == 6) this.LastDateUpdate = sValue; ;
					if (indexTypeDate == 7) this.LastDateLastSave = sValue; ;
					if (indexTypeDate == 8) this.LastDateEula = sValue; ;
				}
				reader.Close();
				reader.Dispose();
				dbcmd.Dispose();
			}
			catch (Exception ex)
            {
                appTrace.Write(TypeTrace.ERR, "GetLastDates error: " + ex.Message);
			}
			finally
			{
				// Checking the state first means a failed Open does not cause a second error in
				// the finally block.
				if (dbconn.State == ConnectionState.Open) dbconn.Close();
			}

			appTrace.Write(TypeTrace.INFO, string.Format("GetLastDates '{0}' '{1}' '{2}' '{3}' '{4}' '{5}' '{6}' '{7}'",
                LastDateCommunication , LastDateDiscovery , LastDateMeter , LastDateSupply , LastDatePart , LastDateAlert , LastDateUpdate, LastDateLastSave)
			);
		}

        /// <summary>
        /// Calls GetLastDates first, so the text shows the database as it is at this call rather
        /// than older in-memory values. The result is a "LastDate" header followed by tab-indented
        /// "name: value" lines. For example, with no row for key 2 the text contains
        /// "\tLastDateMeter: 1900-01-01 00:00:00". LastDateLastSave is printed under the label
        /// LastDateSaved.
        /// </summary>
        public string GetConfigurationAsText()
        {
            appTrace.Write(TypeTrace.INFO, "GetConfigurationAsText start");
            string sRet = string.Empty;
            GetLastDates();
            sRet += "LastDate" + System.Environment.NewLine;
            sRet += "\tLastDateCommunication: " + LastDateCommunication + System.Environment.NewLine;
            sRet += "\tLastDateDiscovery: " + LastDateDiscovery + System.Environment.NewLine;
            sRet += "\tLastDateMeter: " + LastDateMeter + System.Environment.NewLine;
            sRet += "\tLastDateSupply: " + LastDateSupply + System.Environment.NewLine;
            sRet += "\tLastDatePart: " + LastDatePart + System.Environment.NewLine;
            sRet += "\tLastDateAlert: " + LastDateAlert + System.Environment.NewLine;
            sRet += "\tLastDateUpdate: " + LastDateUpdate + System.Environment.NewLine;
            sRet += "\tLastDateSaved: " + LastDateLastSave + System.Environment.NewLine;
            appTrace.Write(TypeTrace.INFO, "GetConfigurationAsText end");
            return sRet;
        }

        /// <summary>
        /// Reads key 7 directly and leaves the LastDateLastSave property unchanged. When there is
        /// no row, or on any error, it returns an empty string and not the 1900 placeholder.
        /// </summary>
        public string GetLastDateSaved()
		{
            appTrace.Write(TypeTrace.INFO, "GetLastDateSaved");

            string sLastDateSaved = "";
			CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
			dbconn.ConnectionString = sConnexion;
			String sSQLRequest = String.Empty;
			try
			{
				dbconn.Open();
				sSQLRequest = "select LastDate from Dates where TypeDate = 7";
				IDbCommand dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = sSQLRequest;
				IDataReader reader = dbcmd.ExecuteReader();
				if (reader.Read())
				{
					sLastDateSaved = reader.GetString(reader.GetOrdinal("LastDate"));
				}
				reader.Close();
				reader.Dispose();
				dbcmd.Dispose();
			}
			catch (Exception ex)
			{
                appTrace.Write(TypeTrace.ERR, "GetLastDateSaved error: " + ex.Message);
				// Resetting here means an error thrown after the value was read, for example while
				// closing the reader, still produces an empty result.
				sLastDateSaved = "";
			}
			finally
			{
				if (dbconn.State == ConnectionState.Open) dbconn.Close();
			}

            appTrace.Write(TypeTrace.INFO, string.Format("GetLastDateSaved {0}", sLastDateSaved));

            return sLastDateSaved;
        }

        /// <summary>
        /// Works like GetLastDateSaved but for any key. It returns only the first row read. Because
        /// typeDate is an int, the query text holds only its digits, so GetLastDate(2) runs "...
        /// where TypeDate = 2".
        /// </summary>
        public string GetLastDate(int typeDate)
        {
            appTrace.Write(TypeTrace.INFO, "GetLastDate");

            string sLastDateSaved = "";
            CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
            dbconn.ConnectionString = sConnexion;
            String sSQLRequest = String.Empty;
            try
            {
                dbconn.Open();
                sSQLRequest = "select LastDate from Dates where TypeDate = " + typeDate.ToString();
                IDbCommand dbcmd = dbconn.CreateCommand();
                dbcmd.CommandText = sSQLRequest;
                IDataReader reader = dbcmd.ExecuteReader();
                if (reader.Read())
                {
                    sLastDateSaved = reader.GetString(reader.GetOrdinal("LastDate"));
                }
                reader.Close();
                reader.Dispose();
                dbcmd.Dispose();
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.ERR, "GetLastDate error: " + ex.Message);
                sLastDateSaved = "";
            }
            finally
            {
                if (dbconn.State == ConnectionState.Open) dbconn.Close();
            }

            appTrace.Write(TypeTrace.INFO, string.Format("GetLastDate {0}", sLastDateSaved));

            return sLastDateSaved;
        }

        /// <summary>
        /// Upserts one key: it counts the rows for the key, then updates or inserts on the same
        /// connection, reusing a single command object. The in-memory properties are not changed,
        /// so call GetLastDates afterward to see the new value. A null LastDate is stored as an
        /// empty string.
        /// </summary>
        public void SetLastDate(int TypeDate, string LastDate)
		{
            appTrace.Write(TypeTrace.INFO, "SetLastDate");

            CalviLor.Client.SqliteConnection dbconn = new CalviLor.Client.SqliteConnection();
			dbconn.ConnectionString = sConnexion;
			String sSQLRequest = String.Empty;
			try
			{
				dbconn.Open();
				sSQLRequest = string.Format("select count(*) from Dates where TypeDate = {0}", TypeDate);
				IDbCommand dbcmd = dbconn.CreateCommand();
				dbcmd.CommandText = sSQLRequest;
				sSQLRequest = string.Empty;
				int Count = Convert.ToInt32(dbcmd.ExecuteScalar());
				// Doubling each single quote keeps the value inside the SQL string literal. For
				// example, a'b is written as 'a''b'.
				string sLastDate = (LastDate ?? string.Empty).Replace("'", "''");
				// The update sets every row that carries this key, not just one.
				if (Count > 0)
				{
					sSQLRequest = string.Format("update Dates set LastDate = '{0}' where TypeDate = {1}", sLastDate, TypeDate);
				}
				else
				{
					sSQLRequest = string.Format("insert into Dates (TypeDate, LastDate) values ({0}, '{1}')", TypeDate, sLastDate);
				}
                // Logs the complete statement, including the value being written.
                appTrace.Write(TypeTrace.INFO, "SetLastDate: " + sSQLRequest);
                dbcmd.CommandText = sSQLRequest;
				dbcmd.ExecuteNonQuery();
				dbcmd.Dispose();
			}
			catch (Exception ex)
			{
                appTrace.Write(TypeTrace.ERR, "SetLastDate error: " + ex.Message);
			}
			finally
			{
				if (dbconn.State == ConnectionState.Open) dbconn.Close();
			}
		}
	}
}
