using System;
using Quaberel.DataCollectionIntelligence.Manufacturers.Json;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Supplies
{
    /// <summary>
    /// Estimates a cartridge capacity, in pages, when the device does not give it directly.
    /// </summary>
    public static class SupplyCapacityCalculator
    {
        /// <summary>
        /// HP private cartridge table: pages the cartridge can still print, at the supply index.
        /// </summary>
        private const string OidCapacityRemain = "1.3.6.1.4.1.11.2.3.9.4.2.1.4.1.10.5.1.1.{0}.0";

        /// <summary>
        /// The capacity is the remaining pages divided by the remaining level of the colour
        /// (Black/Cyan/Magenta/Yellow percentage already read). Nothing is set when either is
        /// unknown or the level is 0.
        /// </summary>
        public static void ComputeSupplyCapacityFromPrivateHpOids(IApi api, AuditInfo printerinfo, JsonSupplyRoot jsonSupplyRoot, string color, string supplyIndex)
        {
            int level;
            switch (color)
            {
                case "black": level = printerinfo.Black.value; break;
                case "cyan": level = printerinfo.Cyan.value; break;
                case "magenta": level = printerinfo.Magenta.value; break;
                case "yellow": level = printerinfo.Yellow.value; break;
                default: return;
            }
            if (level <= 0 || level > 100) return;

            int remaining = api.GetOidNumber(string.Format(OidCapacityRemain, supplyIndex), -1);
            if (remaining <= 0) return;

            string capacity = ((int)Math.Round(remaining * 100.0 / level)).ToString();
            switch (color)
            {
                case "black": jsonSupplyRoot.SetBlackCapacity(capacity); break;
                case "cyan": jsonSupplyRoot.SetCyanCapacity(capacity); break;
                case "magenta": jsonSupplyRoot.SetMagentaCapacity(capacity); break;
                case "yellow": jsonSupplyRoot.SetYellowCapacity(capacity); break;
            }
        }
    }
}
