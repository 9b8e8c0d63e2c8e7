/*
 * Writes timestamped, level-filtered lines to a text log file through a TextWriterTraceListener
 * and moves to a new file when the calendar date changes. StartTrace or ActivateTrace must run
 * first: they create the named semaphore that Write and Log wait on, store the path, name and
 * level, and open the listener. Level 2 turns file output off, level 1 drops low-severity
 * messages, and other levels keep everything. The static AddInfoTrace helpers format a collected
 * value with its origin and pass the result to Log at INFO.
 */
using System.Globalization;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Functions;

public class AppTrace
{
    /// <summary>
    /// Folder and base name are kept so that Write and Log can call StartTrace again on a date
    /// change; storeFileName holds the full path opened last.
    /// </summary>
    private string storePathLog = string.Empty;
    private string storeFileLog = string.Empty;
    private string storeFileName = string.Empty;
    /// <summary>
    /// Date (yyyy-MM-dd) on which the current file was opened; Write and Log compare it with today
    /// to decide whether to reopen.
    /// </summary>
    private string dateLog = string.Empty;

    /// <summary>
    /// 0 traces everything, 1 skips low-severity messages and 2 turns file output off. Any other
    /// value acts like 0, except that the folder is not created.
    /// </summary>
    private int storeLevelTrace;
    /// <summary>
    /// Chooses the timestamped file-name pattern in StartTrace and is passed back to StartTrace
    /// when the date changes.
    /// </summary>
    private bool storeWithTime;

    public AppTrace()
    {
    }

    #region Déclaration des variables

    /// <summary>
    /// True only after a listener was created; StopTrace clears it.
    /// </summary>
    private bool bTracing;
    private System.Diagnostics.TextWriterTraceListener listener;

    /// <summary>
    /// Named after the log file, so instances using the same fileLog share one system lock around
    /// each written line.
    /// </summary>
    private Semaphore configlock;

    private bool consoleOnly;

    #endregion

    #region Fonctions d'accès

    public void StartTrace(string pathLog, string fileLog, int _levelTrace, bool withTime)
    {
        // Created before the bTracing check, so even a call that returns early replaces the
        // object; because the name is the same, it opens the same system semaphore.
        configlock = new Semaphore(1, 1, fileLog);

        if (bTracing)
        {
            // Le log est déjà activé.
            return;
        }

        storePathLog = pathLog;
        storeFileLog = fileLog;
        storeLevelTrace = _levelTrace;
        storeWithTime = withTime;

        dateLog = DateTime.Now.ToString("yyyy-MM-dd");

        // Returns without a listener, leaving bTracing false; Write and Log return early at level
        // 2, so no listener is needed.
        if (storeLevelTrace == 2)
            // Desactiver les log pour gain de perf
            return;

        // Only levels 0 and 1 create the folder; any other level still opens the file, and that
        // folder must already exist.
        if (storeLevelTrace == 0 || storeLevelTrace == 1)
            // Sélection de l'endroit où mettre le log
            CreateTraceFolder();


        // Example: pathLog "logs" and fileLog "app" give logs\app.yyyy-MM-dd-HH-mm-ss.log with
        // time, or logs\app-yyyy-MM-dd.log without it. The second form keeps one name for the
        // whole day, and the separator is a literal backslash.
        if (withTime)
            storeFileName = storePathLog + "\\" + fileLog + "." +
                            DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture) + ".log";
        else
            storeFileName = storePathLog + "\\" + fileLog + "-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";

        // Creation errors are swallowed and bTracing stays false, so the next Write or Log tries
        // StartTrace again.
        try
        {
            listener = new System.Diagnostics.TextWriterTraceListener(storeFileName, fileLog);
            bTracing = true;
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Opens the log at exactly pathLog\fileLog, with no date or extension added, and always uses
    /// level 0.
    /// </summary>
    public void ActivateTrace(string pathLog, string fileLog)
    {
        configlock = new Semaphore(1, 1, fileLog);

        if (bTracing)
        {
            // Le log est déjà activé.
            return;
        }

        storePathLog = pathLog;
        storeFileLog = fileLog;
        storeLevelTrace = 0;
        // Because storeWithTime is true, a date change in Write or Log reopens through StartTrace,
        // which switches to the timestamped pattern fileLog.yyyy-MM-dd-HH-mm-ss.log.
        storeWithTime = true;

        dateLog = DateTime.Now.ToString("yyyy-MM-dd");

        if (storeLevelTrace == 2)
            // Desactiver les log pour gain de perf
            return;

        if (storeLevelTrace == 0 || storeLevelTrace == 1)
            // Sélection de l'endroit où mettre le log
            CreateTraceFolder();


        storeFileName = storePathLog + "\\" + fileLog;


        try
        {
            listener = new System.Diagnostics.TextWriterTraceListener(storeFileName, fileLog);
            bTracing = true;
        }
        catch (Exception)
        {
        }
    }

    public void StopTrace()
    {
        if (!bTracing) return;

        if (storeLevelTrace == 2)
            // Desactiver les log pour gain de perf
            return;

        // If Flush or Close throws, the error is swallowed, and bTracing stays true with the old
        // listener still held.
        try
        {
            listener.Flush();
            listener.Close();
            listener = null;
            bTracing = false;
        }
        catch (Exception)
        {
        }
    }

    public void Write(TypeTrace typeTrace, string message)
    {
        // When consoleOnly is set, the raw message goes to the console, with no level filter,
        // lock, timestamp or file.
        if (consoleOnly)
        {
            Console.WriteLine(message);
            return;
        }

        if (storeLevelTrace == 2)
            return;

        // Level 1 drops Information and Warning and keeps every other TypeTrace value.
        if (storeLevelTrace == 1)
            if (typeTrace == TypeTrace.Information ||
                typeTrace == TypeTrace.Warning)
                return;

        // configlock is null until StartTrace or ActivateTrace runs, so calling Write earlier
        // throws; the finally block below releases the lock.
        configlock.WaitOne();


        // On a new day the file is closed and reopened under a new name, and a header line marks
        // the start. StartTrace replaces configlock meanwhile, but the shared name makes the later
        // Release reach the semaphore that was waited on.
        if (dateLog != DateTime.Now.ToString("yyyy-MM-dd"))
        {
            // Réinitialisation du log si changement de date
            StopTrace();
            StartTrace(storePathLog, storeFileLog, storeLevelTrace, storeWithTime);
            // Null-conditional because StartTrace may have failed to create the listener.
            listener?.WriteLine(string.Format("{0} - {1} - {2,-11} - {3}",
                DateTime.Now.ToString("yyyy-MM-dd"),
                DateTime.Now.ToString("HH:mm:ss.ffffff"),
                TypeTrace.Information.ToString(),
                "Trace started =================================="));
        }

        // Handles the first line after an open that failed or never happened.
        if (!bTracing)
            // Démarre la trace si elle n'a pas été initialisé
            StartTrace(storePathLog, storeFileLog, storeLevelTrace, storeWithTime);

        try
        {
            // Layout is date, time with microseconds, type left-aligned and padded to 11
            // characters, then the message, so "Warning" gets four trailing spaces. If the
            // listener is still null, the exception is caught and the message is lost.
            listener.WriteLine(string.Format("{0} - {1} - {2,-11} - {3}",
                DateTime.Now.ToString("yyyy-MM-dd"),
                DateTime.Now.ToString("HH:mm:ss.ffffff"),
                typeTrace.ToString(),
                message));

            // Flushing after each line keeps the file current without waiting for StopTrace.
            listener.Flush();
        }
        catch (Exception)
        {
        }
        finally
        {
            configlock.Release();
        }
    }

    /// <summary>
    /// The format string is written with arg applied to it, or as it is when there is no arg.
    /// </summary>
    public void Log(TTraceLevel level, string format, params object[] arg)
    {
        // Same level rules as Write, except that level 1 drops only DEBUG and consoleOnly is not
        // checked.
        if (storeLevelTrace == 2) return;

        if (storeLevelTrace == 1)
            if (level == TTraceLevel.DEBUG) return;

        // Levels not listed below keep this default.
        var typeTrace = "Information";
        if (level is TTraceLevel.DEBUG or TTraceLevel.INFO) typeTrace = "Information";
        if (level == TTraceLevel.WARN) typeTrace = "Warning";
        if (level == TTraceLevel.ERROR) typeTrace = "Error";
        if (level == TTraceLevel.ALERT) typeTrace = "Alert";
        if (level == TTraceLevel.SCREEN) typeTrace = "Information";
        if (level == TTraceLevel.MAX) typeTrace = "Maximum";

        configlock.WaitOne();

        // Same date change as in Write, but the header line carries this message's type name
        // instead of Information.
        if (dateLog != DateTime.Now.ToString("yyyy-MM-dd"))
        {
            // Réinitialisation du log si changement de date
            StopTrace();
            StartTrace(storePathLog, storeFileLog, storeLevelTrace, storeWithTime);
            listener?.WriteLine(string.Format("{0} - {1} - {2,-11} - {3}",
                DateTime.Now.ToString("yyyy-MM-dd"),
                DateTime.Now.ToString("HH:mm:ss.ffffff"),
                typeTrace,
                "Trace started =================================="));
        }

        if (!bTracing)
            // Démarre la trace si elle n'a pas été initialisé
            StartTrace(storePathLog, storeFileLog, storeLevelTrace, storeWithTime);

        try
        {
            // A format whose placeholders do not match arg throws FormatException here; the catch
            // swallows it, so that line is lost.
            listener.WriteLine(string.Format("{0} - {1} - {2,-11} - {3}",
                DateTime.Now.ToString("yyyy-MM-dd"),
                DateTime.Now.ToString("HH:mm:ss.ffffff"),
                typeTrace,
                arg.Length > 0 ? string.Format(format, arg) : format));

            listener.Flush();
        }
        catch (Exception)
        {
        }
        finally
        {
            configlock.Release();
        }
    }

    private void CreateTraceFolder()
    {
        // Called outside StartTrace's try, so an invalid path or access error here goes up to the
        // caller of StartTrace.
        if (!Directory.Exists(storePathLog)) Directory.CreateDirectory(storePathLog);
    }

    #endregion

    #region Traces des informations collectées

    /// <summary>
    /// Static helpers log one collected value as "text: value" plus its origin at INFO; a null
    /// appTrace makes them do nothing.
    /// </summary>
    public static void AddInfoTrace(AppTrace appTrace, string text, string info)
    {
        if (appTrace == null) return;

        var line = string.Format("{0}: {1}", text, info);

        // Passed without arguments, so braces in text or info are written as they are rather than
        // parsed.
        if (!string.IsNullOrEmpty(line)) appTrace.Log(TTraceLevel.INFO, line);
    }

    public static void AddInfoTrace(AppTrace appTrace, string text, Info_Bool info)
    {
        if (appTrace == null) return;

        // Example: text "Count" with value 42 and an Snmp origin whose info is "x" gives "Count:
        // 42 - Snmp/x". Ws adds the url and then the query from origin.info, and None and Static
        // add no origin detail. Any other code gives an empty line, which is not logged.
        var line = info.origin.code switch
        {
            OriginCode.Calc => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Calc", info.origin.calc),
            OriginCode.Html => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Html", info.origin.url),
            OriginCode.None => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "None"),
            OriginCode.Other => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Other", info.origin.info),
            OriginCode.Snmp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Snmp", info.origin.info),
            OriginCode.Static => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "Static"),
            OriginCode.Udp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Udp", info.origin.info),
            OriginCode.Ws => string.Format("{0}: {1} - {2}/{3} - Query: {4}", text, info.value.ToString(), "Ws", info.origin.url, info.origin.info),
            _ => ""
        };

        if (!string.IsNullOrEmpty(line)) appTrace.Log(TTraceLevel.INFO, line);
    }

    public static void AddInfoTrace(AppTrace appTrace, string text, Info_Double info)
    {
        if (appTrace == null) return;

        // Same origin formatting as the Info_Bool overload, applied to this value type.
        var line = info.origin.code switch
        {
            OriginCode.Calc => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Calc", info.origin.calc),
            OriginCode.Html => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Html", info.origin.url),
            OriginCode.None => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "None"),
            OriginCode.Other => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Other", info.origin.info),
            OriginCode.Snmp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Snmp", info.origin.info),
            OriginCode.Static => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "Static"),
            OriginCode.Udp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Udp", info.origin.info),
            OriginCode.Ws => string.Format("{0}: {1} - {2}/{3} - Query: {4}", text, info.value.ToString(), "Ws", info.origin.url, info.origin.info),
            _ => ""
        };

        if (!string.IsNullOrEmpty(line)) appTrace.Log(TTraceLevel.INFO, line);
    }

    public static void AddInfoTrace(AppTrace appTrace, string text, Info_Int info)
    {
        if (appTrace == null) return;

        // Same origin formatting as the Info_Bool overload, applied to this value type.
        var line = info.origin.code switch
        {
            OriginCode.Calc => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Calc", info.origin.calc),
            OriginCode.Html => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Html", info.origin.url),
            OriginCode.None => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "None"),
            OriginCode.Other => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Other", info.origin.info),
            OriginCode.Snmp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Snmp", info.origin.info),
            OriginCode.Static => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "Static"),
            OriginCode.Udp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Udp", info.origin.info),
            OriginCode.Ws => string.Format("{0}: {1} - {2}/{3} - Query: {4}", text, info.value.ToString(), "Ws", info.origin.url, info.origin.info),
            _ => ""
        };

        if (!string.IsNullOrEmpty(line)) appTrace.Log(TTraceLevel.INFO, line);
    }

    public static void AddInfoTrace(AppTrace appTrace, string text, Info_String info)
    {
        if (appTrace == null) return;

        // Same origin formatting as the Info_Bool overload, applied to this value type.
        var line = info.origin.code switch
        {
            OriginCode.Calc => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Calc", info.origin.calc),
            OriginCode.Html => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Html", info.origin.url),
            OriginCode.None => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "None"),
            OriginCode.Other => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Other", info.origin.info),
            OriginCode.Snmp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Snmp", info.origin.info),
            OriginCode.Static => string.Format("{0}: {1} - {2}", text, info.value.ToString(), "Static"),
            OriginCode.Udp => string.Format("{0}: {1} - {2}/{3}", text, info.value.ToString(), "Udp", info.origin.info),
            OriginCode.Ws => string.Format("{0}: {1} - {2}/{3} - Query: {4}", text, info.value.ToString(), "Ws", info.origin.url, info.origin.info),
            _ => ""
        };

        if (!string.IsNullOrEmpty(line)) appTrace.Log(TTraceLevel.INFO, line);
    }

    #endregion
}
