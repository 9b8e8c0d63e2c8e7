/*
 * Reads usage counters into AuditInfo over SNMP, one method per counter family. Each method builds
 * an OID by appending a row number to a common base and passes it with the target Info_Int to
 * CounterSetter. The reads depend on capability strings already stored in AuditInfo (LargeSupport,
 * ColorSupport, DuplexSupport, DeviceType), so those must be filled before these methods run.
 */
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.FujiFilm.Counters
{
    internal class StandardUsageCounterParser
    {
        private readonly CounterSetter _counterSetter = new CounterSetter();
        /// <summary>
        /// Ends with a dot, so each call appends only the row number; for example, adding "4" reads
        /// the base plus ".4".
        /// </summary>
        private readonly string _baseUsageCounterOid = "1.3.6.1.4.1.297.1.111.1.43.1.1.2.";

        public void SetMainCounters(IApi api, Models.AuditInfo printerinfo)
        {
            // Capability checks compare exact strings: "Yes" for support flags and "Mfp" for the
            // device type. Any other value, including a different letter case, skips the reads.
            if (printerinfo.LargeSupport.value == "Yes")
            {
                _counterSetter.SetCounterFromOid(api, printerinfo.TotalLarge, _baseUsageCounterOid + "4");
                _counterSetter.SetCounterFromOid(api, printerinfo.LargeMono, _baseUsageCounterOid + "6");
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    _counterSetter.SetCounterFromOid(api, printerinfo.LargeColor, _baseUsageCounterOid + "5");
                }
            }
        }

        /// <summary>
        /// The mono print counter is read for every device; the colour and large-format colour rows
        /// need the matching flags.
        /// </summary>
        public void SetPrintCounters(IApi api, Models.AuditInfo printerinfo)
        {
            _counterSetter.SetCounterFromOid(api, printerinfo.TotalPrintMono, _baseUsageCounterOid + "8");
            if (printerinfo.ColorSupport.value == "Yes")
            {
                _counterSetter.SetCounterFromOid(api, printerinfo.TotalPrintColor, _baseUsageCounterOid + "7");
                if (printerinfo.LargeSupport.value == "Yes")
                {
                    _counterSetter.SetCounterFromOid(api, printerinfo.PrintColorLarge, _baseUsageCounterOid + "26");
                }
            }
        }

        public void SetCopyCounters(IApi api, Models.AuditInfo printerinfo)
        {
            // Copy counters are read only for Mfp devices. Large-format copy rows also need
            // LargeSupport, and their colour row needs ColorSupport as well.
            if (printerinfo.DeviceType.value == "Mfp")
            {
                _counterSetter.SetCounterFromOid(api, printerinfo.TotalCopyMono, _baseUsageCounterOid + "29");
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    _counterSetter.SetCounterFromOid(api, printerinfo.TotalCopyColor, _baseUsageCounterOid + "28");
                }

                if (printerinfo.LargeSupport.value == "Yes")
                {
                    _counterSetter.SetCounterFromOid(api, printerinfo.CopyMonoLarge, _baseUsageCounterOid + "37");
                    if (printerinfo.ColorSupport.value == "Yes")
                    {
                        _counterSetter.SetCounterFromOid(api, printerinfo.CopyColorLarge, _baseUsageCounterOid + "36");
                    }
                }
            }
        }

        public void SetDuplexCounters(IApi api, Models.AuditInfo printerinfo)
        {
            // Without duplex support no duplex counter is touched, so earlier values stay as they
            // were.
            if (printerinfo.DuplexSupport.value != "Yes")
            {
                return;
            }

            _counterSetter.SetCounterFromOid(api, printerinfo.TotalDuplex, _baseUsageCounterOid + "10");
            _counterSetter.SetCounterFromOid(api, printerinfo.PrintDuplexMono, _baseUsageCounterOid + "25");
            _counterSetter.SetCounterFromOid(api, printerinfo.DuplexPrint, _baseUsageCounterOid + "12");
            if (printerinfo.ColorSupport.value == "Yes")
            {
                _counterSetter.SetCounterFromOid(api, printerinfo.PrintDuplexColor, _baseUsageCounterOid + "24");
            }

            if (printerinfo.DeviceType.value == "Mfp")
            {
                _counterSetter.SetCounterFromOid(api, printerinfo.CopyDuplexMono, _baseUsageCounterOid + "35");
                _counterSetter.SetCounterFromOid(api, printerinfo.DuplexCopy, _baseUsageCounterOid + "33");
                if (printerinfo.ColorSupport.value == "Yes")
                {
                    _counterSetter.SetCounterFromOid(api, printerinfo.CopyDuplexColor, _baseUsageCounterOid + "34");
                }
            }
        }

        public void SetScanCounters(IApi api, Models.AuditInfo printerinfo)
        {
            // A scan total already above zero is kept; the SNMP row is read only when the field is
            // zero or below.
            if (printerinfo.TotalScan.value > 0)
            {
                return;
            }

            _counterSetter.SetCounterFromOid(api, printerinfo.TotalScan, _baseUsageCounterOid + "21");
        }
    }
}
