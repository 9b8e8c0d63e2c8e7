/*
 * Trace message types, made of five base values 0 to 4 and many alias names mapped onto them.
 */
namespace Quaberel.DataCollectionIntelligence.Functions
{
    /// <summary>
    /// Aliases share the base values, so parsing any alias by name gives its base value, while
    /// ToString on such a value may return any name that shares it. Some names differ only in case,
    /// such as ERROR and error.
    /// </summary>
    public enum TypeTrace
    {
        Debug = 0,   
        Information = 1, 
        Warning = 2, 
        Error = 3, 
        Exception = 4,

        // The names the parts write these types under.
        DEBUG = Debug, VERBOSE = Debug, verbose = Debug, Flow = Debug, Trace = Debug, Function = Debug, Data = Debug,
        traceWrite = Debug, LOCALCONFIG = Debug, INIT = Debug,
        INFO = Information, Info = Information, INF = Information, INFORMATION = Information, Msg = Information,
        Important = Information, MSG_INFORMATION = Information, TypeTrace_Information = Information,
        TypeTrace_Success = Information, InformationAndWrite = Information, DebugInfo = Information,
        WARNING = Warning, MSG_WARNING = Warning, DebugWarning = Warning, PROBLEM = Warning, Alert = Warning,
        ERROR = Error, error = Error, ERR = Error, ERRR = Error, MSG_ERROR = Error, TypeTrace_Error = Error,
        DebugError = Error, FAILED = Error,
        EXCEPTION = Exception, MSG_EXCEPTION = Exception
    }
}
