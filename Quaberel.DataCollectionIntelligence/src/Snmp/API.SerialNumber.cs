using System;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;

namespace Quaberel.DataCollectionIntelligence.Snmp
{
    public partial class API : IApi
    {
        /// <summary>
        /// Reads the serial number from serial and falls back to defaultserial only when the first
        /// gives empty text (an empty OID counts as empty). The value is decoded like the contact
        /// (ENTITY-MIB two-byte prefix removed), NULs are dropped and the ends trimmed. The origin
        /// names the OID that was read last. vendor only appears in the trace.
        /// </summary>
        public Info_String GetSerialNumber(string serial, string defaultserial, string vendor)
        {
            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}] - [{3}] - [{4}]", ipIndex, "GetSerialNumber", serial, defaultserial, vendor));
            }

            Info_String result = new Info_String();
            string oid = serial;
            string serialNumber = ReadSerialText(serial);

            if (serialNumber.Length == 0 && !string.IsNullOrEmpty(defaultserial))
            {
                oid = defaultserial;
                serialNumber = ReadSerialText(defaultserial);
            }

            result.value = serialNumber;
            result.origin = string.IsNullOrEmpty(oid) ? Origin.ResetOrigine() : Origin.SetSnmpOrigin(oid);

            if (withTrace)
            {
                TTrace.Log(TTraceLevel.INFO, string.Format("[{0}] - [{1}] - [{2}]", ipIndex, "GetSerialNumber", result.value));
            }

            return result;
        }

        private string ReadSerialText(string oid)
        {
            if (string.IsNullOrEmpty(oid))
                return "";

            string text = "";
            byte[] bytes = Functions.Functions.HexStringToByteArray(GetOidHexString(oid), true);
            if (bytes != null)
            {
                if (bytes.Length >= 2 && (bytes[0] == 1 && bytes[1] == 21 || bytes[0] == 253 && bytes[1] == 232))
                {
                    byte[] clean = new byte[bytes.Length - 2];
                    Array.Copy(bytes, 2, clean, 0, clean.Length);
                    text = Functions.Functions.ByteArrayToString(clean);
                }
                else
                {
                    text = Functions.Functions.ByteArrayToString(bytes);
                }
            }

            return (text ?? "").Replace("\0", "").Trim();
        }

        /// <summary>
        /// Splits meterTotal between meter1 and meter2, filling gaps only (a meter that is not 0
        /// is never overwritten). When dynValue is not fixedValue the device lacks the second kind
        /// (no large format, colour, duplex or copy), so the whole total is of the first kind:
        /// meter1 takes it when both parts are 0. Otherwise a part that is 0 is the total minus
        /// the other part, when that part is positive and not above the total. The origin records
        /// the calculation with the meter names.
        /// </summary>
        public void ManipulateMeters(string dynValue, string fixedValue, Info_Int meterTotal, Info_Int meter1, Info_Int meter2,
            string totalName, string m1Name, string m2Name)
        {
            if (meterTotal.value <= 0)
                return;

            if (dynValue != fixedValue)
            {
                if (meter1.value == 0 && meter2.value == 0)
                {
                    meter1.value = meterTotal.value;
                    meter1.origin = Origin.SetCalcOrigin(totalName);
                }
                return;
            }

            if (meter1.value == 0 && meter2.value > 0 && meter2.value <= meterTotal.value)
            {
                meter1.value = meterTotal.value - meter2.value;
                meter1.origin = Origin.SetCalcOrigin(totalName + "-" + m2Name);
            }
            else if (meter2.value == 0 && meter1.value > 0 && meter1.value <= meterTotal.value)
            {
                meter2.value = meterTotal.value - meter1.value;
                meter2.origin = Origin.SetCalcOrigin(totalName + "-" + m1Name);
            }
        }
    }
}
