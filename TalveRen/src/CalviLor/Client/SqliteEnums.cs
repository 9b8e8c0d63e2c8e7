using System.Data.Common;

namespace CalviLor.Client
{
    /// <summary>
    /// Used to respond to uSQLite provider related events generated during synchronization operations.
    /// </summary>
    public delegate void SqliteRowUpdatedEventHandler(object sender, RowUpdatedEventArgs e);

    /// <summary>
    /// Used to respond to uSQLite provider related events generated during synchronization operations.
    /// </summary>
    public delegate void SqliteRowUpdatingEventHandler(object sender, RowUpdatingEventArgs e);

    /// <summary>
    /// Represents the return value of the internal sqlite3_prepare_v2(), sqlite3_step(), sqlite3_reset(), sqlite3_finalize(), and sqlite3_open() functions.
    /// </summary>
    internal enum SqliteError
    {
        /// <summary>
        /// Successful result
        /// </summary>
        OK = 0,
        /// <summary>
        /// SQL error or missing database
        /// </summary>
        ERROR = 1,
        /// <summary>
        /// Internal logic error in SQLite
        /// </summary>
        INTERNAL = 2,
        /// <summary>
        /// Access permission denied
        /// </summary>
        PERM = 3,
        /// <summary>
        /// Callback routine requested an abort
        /// </summary>
        ABORT = 4,
        /// <summary>
        /// The database file is locked
        /// </summary>
        BUSY = 5,
        /// <summary>
        /// A table in the database is locked
        /// </summary>
        LOCKED = 6,
        /// <summary>
        /// A malloc() failed
        /// </summary>
        NOMEM = 7,
        /// <summary>
        /// Attempt to write a readonly database
        /// </summary>
        READONLY = 8,
        /// <summary>
        /// Operation terminated by sqlite3_interrupt()
        /// </summary>
        INTERRUPT = 9,
        /// <summary>
        /// Some kind of disk I/O error occurred
        /// </summary>
        IOERR = 10,
        /// <summary>
        /// The database disk image is malformed
        /// </summary>
        CORRUPT = 11,
        /// <summary>
        /// Database table or record not found
        /// </summary>
        NOTFOUND = 12,
        /// <summary>
        /// Insertion failed because database is full
        /// </summary>
        FULL = 13,
        /// <summary>
        /// Unable to open the database file
        /// </summary>
        CANTOPEN = 14,
        /// <summary>
        /// Database lock protocol error
        /// </summary>
        PROTOCOL = 15,
        /// <summary>
        /// Database is empty
        /// </summary>
        EMPTY = 16,
        /// <summary>
        /// The database schema changed
        /// </summary>
        SCHEMA = 17,
        /// <summary>
        /// Too much data for one uSQLite row
        /// </summary>
        TOOBIG = 18,
        /// <summary>
        /// Abort due to constraint violation
        /// </summary>
        CONSTRAINT = 19,
        /// <summary>
        /// Data type mismatch
        /// </summary>
        MISMATCH = 20,
        /// <summary>
        /// Library used incorrectly
        /// </summary>
        MISUSE = 21,
        /// <summary>
        /// Uses OS features not supported on host
        /// </summary>
        NOLFS = 22,
        /// <summary>
        /// Authorization denied
        /// </summary>
        AUTH = 23,
        /// <summary>
        /// Auxiliary database format error
        /// </summary>
        FORMAT = 24,
        /// <summary>
        /// 2nd parameter to sqlite3_bind out of range
        /// </summary>
        RANGE = 25,
        /// <summary>
        /// File opened that is not a database file
        /// </summary>
        NOTADB = 26,
        /// <summary>
        /// sqlite3_step() has another row ready
        /// </summary>
        ROW = 100,
        /// <summary>
        /// sqlite3_step() has finished executing
        /// </summary>
        DONE = 101
    }
}
