using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Quaberel.DataCollectionIntelligence.Functions
{

    public class Functions
    {

        /// <summary>
        /// Se recibe un array de byte y se retorna un string UTF8 construido a partir de dichos bytes
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteArrayToString(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return string.Empty;

            var chars = Encoding.UTF8.GetChars(bytes);
            return new string(chars);
        }

        /// <summary>
        /// Se recibe un array de byte y se retorna un string construido a partir de dichos bytes con la codificación indicada
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteArrayToStringWithSpecificEncoding(byte[] bytes, Encoding encoding)
        {
            if (bytes == null || bytes.Length == 0)
                return string.Empty;

            var chars = encoding.GetChars(bytes);
            return new string(chars);
        }

        public static byte[] StringToByteArray(string str)
        {
            if (string.IsNullOrEmpty(str))
                return new byte[0];

            // Empty or null input gives an empty array rather than null.
            return Encoding.UTF8.GetBytes(str); ;
        }

        /// <summary>
        /// Convert a hex string to a byte array (Binary)
        /// </summary> 
        public static byte[] HexStringToByteArray(string hex, bool forwardnull = true)
        {
            if (string.IsNullOrEmpty(hex))
                return new byte[0];

                // Spaces are removed, so input such as "4A 42" is accepted. An odd trailing digit
                // is dropped; for example, "ABC" becomes one byte, 0xAB.
                hex = hex.Replace(" ", "");
                hex = hex.ToUpper();
                if (hex.Length % 2 == 1)
                    hex = hex.Remove(hex.Length - 1);
                
                byte[] arr = new byte[hex.Length >> 1];
                for (int i = 0; i < hex.Length >> 1; ++i)
                {
                    // Each pair becomes one byte, high nibble first. Non-hex characters are not
                    // rejected and produce arbitrary values.
                    arr[i] = (byte)((QuickGetHexVal(hex[i << 1]) << 4) + (QuickGetHexVal(hex[(i << 1) + 1])));
                }
                return arr;
        }


        /// <summary>
        /// Se recibe un array de bytes y se retorna verdadero si la cadena de bytes que se puede construir no tiene
        /// ningún caracter no imprimible
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static bool ByteArrayIsStringeable(byte[] bytes)
        {
            if (bytes == null)
                return false;

            // if there are some unprintable chars return false
            var unPrintableCharFound = false;
            foreach (byte b in bytes)
            {
                // Control bytes below 32 and DEL count as unprintable. Bytes of 128 and above
                // pass, so multibyte text is allowed. An empty array returns true.
                if (b < 32 || b == 127)
                {
                    unPrintableCharFound = true;
                    break;
                }
            }
            return !unPrintableCharFound;
        }

        /// <summary>
        /// Se recibe un array de bytes y se retorna su representación en "hex" en forma de cadena.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteArrayToHexString(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return string.Empty;

            var builder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // Single digits get a leading '0'. For example, bytes {0x0A, 0xFF} give "0A FF",
                // with single spaces between bytes and none at the end.
                var num = bytes[i] & 0xff;
                if (num < 16)
                    builder.Append((char)(48));
                builder.Append(Convert.ToString(num, 16).ToUpper());
                if (i < bytes.Length - 1)
                    builder.Append(' ');
            }

            return builder.ToString();
        }

        private static int QuickGetHexVal(char hex)
        {
            int val = (int)hex;
            // ASCII '0'–'9' map to 0–9 and uppercase 'A'–'F' map to 10–15. The input must already
            // be uppercase, which HexStringToByteArray ensures.
            return val - (val < 58 ? 48 : 55);
        }


        public static string TryToConvertHexToString(string hexString)
        {
            bool bIsSnmpOctetSring = true;
            string resultado = hexString;
            try
            {
                var arrayHexChars = resultado.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (arrayHexChars.Length > 0)
                {
                    for (int i = 0; i < arrayHexChars.Length; i++)
                    {
                        // Text is decoded only when every space-separated token is exactly two hex
                        // digits. For example, "48 69" becomes "Hi". Any other token returns the
                        // input unchanged.
                        if (arrayHexChars[i].Length != 2)
                        {
                            bIsSnmpOctetSring = false;
                            break;
                        }
                        else
                        {
                            if (!Regex.IsMatch(arrayHexChars[i], @"\A\b[0-9a-fA-F]+\b\Z"))
                            {
                                bIsSnmpOctetSring = false;
                                break;
                            }
                        }
                    }
                    if (bIsSnmpOctetSring)
                    {
                        // Decoding is done as UTF-8, whatever encoding the device uses.
                        resultado = ByteArrayToString(HexStringToByteArray(resultado));
                    }
                }
            }
            catch
            {
                resultado = hexString;
            }
            return resultado;
        }

    }
}
