// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Text for the error-status values of RFC 3416.
    /// </summary>
    public static class SnmpError
    {
        public static string ErrorMessage(int errorStatus)
        {
            switch ((PduErrorStatus)errorStatus)
            {
                case PduErrorStatus.noError: return "No error";
                case PduErrorStatus.tooBig: return "Response too big";
                case PduErrorStatus.noSuchName: return "No such name";
                case PduErrorStatus.badValue: return "Bad value";
                case PduErrorStatus.readOnly: return "Read only";
                case PduErrorStatus.genErr: return "General error";
                case PduErrorStatus.noAccess: return "No access";
                case PduErrorStatus.wrongType: return "Wrong type";
                case PduErrorStatus.wrongLength: return "Wrong length";
                case PduErrorStatus.wrongEncoding: return "Wrong encoding";
                case PduErrorStatus.wrongValue: return "Wrong value";
                case PduErrorStatus.noCreation: return "No creation";
                case PduErrorStatus.inconsistentValue: return "Inconsistent value";
                case PduErrorStatus.resourceUnavailable: return "Resource unavailable";
                case PduErrorStatus.commitFailed: return "Commit failed";
                case PduErrorStatus.undoFailed: return "Undo failed";
                case PduErrorStatus.authorizationError: return "Authorization error";
                case PduErrorStatus.notWritable: return "Not writable";
                case PduErrorStatus.inconsistentName: return "Inconsistent name";
                default: return "Unknown error " + errorStatus;
            }
        }
    }
}
