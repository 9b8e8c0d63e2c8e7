/*
 * Enumerates model groups for GG devices, with Unknown as the zero default.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG;

internal enum DeviceModels
{
    Unknown = 0,
    GM3310Models = 1,
    GP3300Models = 2
}
