/*
 * Stores one date string per collection task in a SQLite table and mirrors nine of them in the
 * public properties. GetLastDates copies every stored row into its matching property, while
 * GetLastDate and GetLastDateSaved query one row and return it without touching the properties.
 * SetLastDate writes one row straight to the database and leaves the properties as they were, so a
 * later GetLastDates is needed to see the change through them. Dates are kept as text exactly as
 * given and nothing here parses them. Every method traces through appTrace without a null check,
 * so the object needs a non-null trace.
 */
using System;
using System.Text;
using System.Data;
using System.Reflection;
using System.IO;

using CalviLor.Client;

using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Config
{
    /// <summary>
    /// Holds the last run date of each collection task, stored in the Dates table of
    /// QUABERELDate.dtb. Each row is keyed by TypeDate, from 0 to 8, in the order of the properties
    /// below.
    /// </summary>
    public class QUABERELConfLastDate
    {
        #region Properties
        public string LastDateCommunication { get; set; }
        public string LastDateDiscovery { get; set; }
        public string LastDateMeter { get; set; }
        public string LastDateSupply { get; set; }
        public string LastDatePart { get; set; }
        public string LastDateAlert { get; set; }
        public string LastDateUpdate { get; set; }
        public string LastDateLastSave { get; set; }
        public string LastDateEula { get; set; }

        // Attributs
        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion  = string.Empty;
        AppTrace appTrace = null;
        #endregion

        #region Constructors
        public QUABERELConfLastDate(AppTrace _appTrace)
        {
            appTrace = _appTrace;
            // A default stays in place for any task that has no row in Dates, because GetLastDates
            // only overwrites properties it finds rows for and never resets the others.
            LastDateCommunication = "1900-01-01 00:00:00";
            LastDateDiscovery = "1900-01-01 00:00:00";
            LastDateMeter = "1900-01-01 00:00:00";
            LastDateSupply = "1900-01-01 00:00:00";
            LastDatePart = "1900-01-01 00:00:00";
            LastDateAlert = "1900-01-01 00:00:00";
            LastDateUpdate = "1900-01-01 00:00:00";
            LastDateLastSave = "1900-01-01 00:00:00";
            LastDateEula = "1900-01-01 00:00:00";

            // As in the other configuration classes, the trimmed assembly folder plus a leading
            // backslash gives the database path.
            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELDate.dtb";
        }
        #endregion

        #region Public_Functions
       
        public void GetLastDates()
        {
            appTrace.Write(TypeTrace.Info, "GetLastDates local");
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = string.Empty;
            try
            {
                connection.Open();
                // Rows come in TypeDate order; if a TypeDate appears on two rows, the one read
                // last wins.
                sQuery = "select * from Dates order by TypeDate asc";
                System.Data.IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                System.Data.IDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // TypeDate values outside 0 to 8 fall to the default branch and are ignored.
                    int myTypeDate = dr.GetInt32(dr.GetOrdinal("TypeDate"));
                    string myDate = dr.GetString(dr.GetOrdinal("LastDate"));
                    switch (myTypeDate)
                    {
                        case 0: LastDateCommunication = myDate; break;
                        case 1: LastDateDiscovery = myDate; break;
                        case 2: LastDateMeter = myDate; break;
                        case 3: LastDateSupply = myDate; break;
                        case 4: LastDatePart = myDate; break;
                        case 5: LastDateAlert = myDate; break;
                        case 6: LastDateUpdate = myDate; break;
                        case 7: LastDateLastSave = myDate; break;
                        case 8: LastDateEula = myDate; break;
                        default: break;
                    }
                }
                dr.Close();
                dr.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                // A failure part way through leaves the earlier rows applied and the later
                // properties at their previous values.
                appTrace.Write(TypeTrace.Error, "GetLastDates error: " + ex.Message);
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            // Only the first eight properties are in this trace; LastDateEula is not logged.
            appTrace.Write(TypeTrace.Info, String.Format("GetLastDates '{0}' '{1}' '{2}' '{3}' '{4}' '{5}' '{6}' '{7}'",
                                                                LastDateCommunication,
                                                                LastDateDiscovery,
                                                                LastDateMeter,
                                                                LastDateSupply,
                                                                LastDatePart,
                                                                LastDateAlert,
                                                                LastDateUpdate,
                                                                LastDateLastSave));
        }
        public string GetLastDateConfigurationAsText()
        {
            appTrace.Write(TypeTrace.Info, "GetConfigurationAsText start");
            string sConfiguration = string.Empty;
            // Reloads from the database first, so the text shows stored values. LastDateEula is
            // not listed, and LastDateLastSave appears under the label LastDateSaved.
            GetLastDates();
            sConfiguration += "LastDate" + Environment.NewLine;
            sConfiguration += "\tLastDateCommunication: " + LastDateCommunication + Environment.NewLine;
            sConfiguration += "\tLastDateDiscovery: " + LastDateDiscovery + Environment.NewLine;
            sConfiguration += "\tLastDateMeter: " + LastDateMeter + Environment.NewLine;
            sConfiguration += "\tLastDateSupply: " + LastDateSupply + Environment.NewLine;
            sConfiguration += "\tLastDatePart: " + LastDatePart + Environment.NewLine;
            sConfiguration += "\tLastDateAlert: " + LastDateAlert + Environment.NewLine;
            sConfiguration += "\tLastDateUpdate: " + LastDateUpdate + Environment.NewLine;
            sConfiguration += "\tLastDateSaved: " + LastDateLastSave + Environment.NewLine;
            appTrace.Write(TypeTrace.Info, "GetConfigurationAsText end");
            return sConfiguration;
        }
        /// <summary>
        /// Reads TypeDate 7 directly, the row GetLastDates puts in LastDateLastSave. It returns the
        /// same as GetLastDate(7) and leaves the properties alone.
        /// </summary>
        public string GetLastDateSaved()
        {
            // Return date of last time entirely saved
            appTrace.Write(TypeTrace.Info, "GetLastDateSaved local");
            string sDate = string.Empty;
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = string.Empty;
            try
            {
                connection.Open();
                sQuery = "select LastDate from Dates where TypeDate = 7";
                System.Data.IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                System.Data.IDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    sDate = dr.GetString(dr.GetOrdinal("LastDate"));
                }
                dr.Close();
                dr.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "GetLastDateSaved error: " + ex.Message);
                // An empty string means either no row for TypeDate 7 or a failed read; callers get
                // neither the constructor default nor a way to tell the two apart.
                sDate = string.Empty;
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            appTrace.Write(TypeTrace.Info, string.Format("GetLastDateSaved {0}", sDate));
            return sDate;
        }
        /// <summary>
        /// typeDate is an int, so concatenating it into the query cannot break the SQL. Any number
        /// is accepted, and one with no row returns an empty string.
        /// </summary>
        public string GetLastDate(int typeDate)
        {
            appTrace.Write(TypeTrace.Info, "GetLastDate local");
            string sDate = "";
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = string.Empty;
            try
            {
                connection.Open();
                sQuery = "select LastDate from Dates where TypeDate = " + typeDate.ToString();
                System.Data.IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                System.Data.IDataReader dr = cmd.ExecuteReader();
                if (dr.Read())
                {
                    sDate = dr.GetString(dr.GetOrdinal("LastDate"));
                }
                dr.Close();
                dr.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.Error, "GetLastDate error: " + ex.Message);
                sDate = string.Empty;
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            appTrace.Write(TypeTrace.Info, string.Format("GetLastDate {0}", sDate));
            return sDate;
        }
        /// <summary>
        /// Count-then-write upsert: one query checks whether the TypeDate row exists, then the same
        /// command is reused for an update or an insert. Called on its own, it creates at most one
        /// row per TypeDate.
        /// </summary>
        public void SetLastDate(int TypeDate, string LastDate)
        {
            appTrace.Write(TypeTrace.Info, "SetLastDate local");
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = string.Empty;
            try
            {
                connection.Open();
                sQuery = string.Format("select count(*) from Dates where TypeDate = {0}", TypeDate);
                IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                sQuery = string.Empty;
                int iCount = Convert.ToInt32(cmd.ExecuteScalar());
                if (iCount > 0)
                {
                    // LastDate is stored as given after doubling its quotes, so a'b is stored as
                    // a'b. A null LastDate becomes an empty literal, and nothing checks that the
                    // value is a date.
                    sQuery = string.Format("update Dates set LastDate = '{0}' where TypeDate = {1}", EscapeSqlText(LastDate), TypeDate);
                }
                else
                {
                    sQuery = string.Format("insert into Dates (TypeDate, LastDate) values ({0}, '{1}')", TypeDate, EscapeSqlText(LastDate));
                }

                // The full statement, date included, goes to the trace before it runs.
                appTrace.Write(TypeTrace.Info, "SetLastDate: " + sQuery);
                cmd.CommandText = sQuery;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                // Failures are only traced; the method returns nothing the caller could check.
                appTrace.Write(TypeTrace.Error, "SetLastDate error: " + ex.Message);
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
        }
        #endregion

        #region Private_Functions
        private static string EscapeSqlText(string value)
        {
            // change ' into '' so the value stays inside its sqlite string literal
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
