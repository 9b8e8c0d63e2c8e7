/*
 * Holds one year of eco counters as twelve month objects, each with six double counters. Every
 * month starts as a new EcoMonth, so no month is null after construction. The public get/set
 * properties and [Serializable] let the whole year be written and read back as one object.
 */
using System;

namespace Quaberel.DataCollectionIntelligence.Manufacturers
{
    /// <summary>
    /// Twelve months of eco counters read from a Konica device, serialised as XML into
    /// AuditInfo.EcoCounter.
    /// </summary>
    [Serializable]
    public class EcoData
    {
        /// <summary>
        /// A month that was never read still has an object, with all six counters at 0.
        /// </summary>
        public EcoMonth January { get; set; } = new EcoMonth();
        public EcoMonth February { get; set; } = new EcoMonth();
        public EcoMonth March { get; set; } = new EcoMonth();
        public EcoMonth April { get; set; } = new EcoMonth();
        public EcoMonth May { get; set; } = new EcoMonth();
        public EcoMonth June { get; set; } = new EcoMonth();
        public EcoMonth July { get; set; } = new EcoMonth();
        public EcoMonth August { get; set; } = new EcoMonth();
        public EcoMonth September { get; set; } = new EcoMonth();
        public EcoMonth October { get; set; } = new EcoMonth();
        public EcoMonth November { get; set; } = new EcoMonth();
        public EcoMonth December { get; set; } = new EcoMonth();
    }

    /// <summary>
    /// One month of eco counters.
    /// </summary>
    [Serializable]
    public class EcoMonth
    {
        public double ConnexionElectrique { get; set; }
        public double ModeVeille { get; set; }
        public double ModeEco { get; set; }
        public double ModeWork { get; set; }
        public double Consommation { get; set; }
        public double CO2 { get; set; }
    }
}
