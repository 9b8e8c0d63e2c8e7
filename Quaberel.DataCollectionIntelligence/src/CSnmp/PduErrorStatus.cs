/*
 * PDU error-status codes, where noError is 0 and the rest count up from 1 to 18 in declared order,
 * so reordering members renumbers them.
 */
namespace CSnmp
{
    public enum PduErrorStatus
    {
        noError = 0,
        tooBig,
        noSuchName,
        badValue,
        readOnly,
        genErr,
        noAccess,
        wrongType,
        wrongLength,
        wrongEncoding,
        wrongValue,
        noCreation,
        inconsistentValue,
        resourceUnavailable,
        commitFailed,
        undoFailed,
        authorizationError,
        notWritable,
        inconsistentName
    }
}
