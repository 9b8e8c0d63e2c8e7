/*
 * Groups the two device model values into capability sets by typology, paper format, color and
 * duplex. Both models are A4, mono and duplex; one sits in MfpModels and the other in PrnModels.
 * The A3, color and simplex sets are empty, so neither model belongs to them.
 */
using System;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.GG
{
    internal static class DevicesConstants
    {
        public static DeviceModels[] MfpModels { get; } =
        {
            DeviceModels.GM3310Models
        };
        
        public static DeviceModels[] PrnModels { get; } =
        {
            DeviceModels.GP3300Models
        };

        public static DeviceModels[] A4Models { get; } =
        {
            DeviceModels.GM3310Models,
            DeviceModels.GP3300Models
        };

        public static DeviceModels[] A3Models { get; } = Array.Empty<DeviceModels>();

        public static DeviceModels[] MonoModels { get; } =
        {
            DeviceModels.GM3310Models,
            DeviceModels.GP3300Models
        };

        public static DeviceModels[] ColorModels { get; } = Array.Empty<DeviceModels>();

        public static DeviceModels[] DuplexModels { get; } =
        {
            DeviceModels.GM3310Models,
            DeviceModels.GP3300Models
        };

        public static DeviceModels[] SimplexModels { get; } = Array.Empty<DeviceModels>();
    }
}
