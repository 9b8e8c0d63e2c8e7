/*
 * Enums for printer alert severity, alert training level and media size units, with explicit
 * values that are not contiguous; severity has no 2, and the units start at 3.
 */
namespace Quaberel.DataCollectionIntelligence.PrintMib.Enums;

public enum PrtAlertSeverities
{
    other = 1,
    critical = 3,
    warning = 4,
    warningBinaryChangeEvent = 5
}

public enum PrtAlertTrainingLevels
{
    other = 1,
    unknown = 2,
    untrained = 3,
    trained = 4,
    fieldService = 5,
    management = 6
}

public enum PrtMediaPathMediaSizeUnits
{
    tenThousandthsOfInches = 3,
    micrometers = 4
}
