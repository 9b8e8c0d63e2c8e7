/*
 * Static helpers for a data-collection agent, grouped by region: local network discovery, IPv4
 * parsing and ranges, password-based Rijndael and DES encryption of strings and files, and SNMP
 * credential storage. GetNetworkCardInfo walks the native adapter list from GetAdaptersAddresses
 * and looks up each adapter's addresses in the registry. It builds a '|'-separated "FriendlyName
 * (ip)" string, which GetIPAddressFromNetworkCard searches by name prefix. The SNMP pair
 * serializes QUABERELSnmpSecurity to JSON, encrypts it with EncryptRijndael using a key and IV
 * derived from a fixed password, and Base64-encodes it, and the reverse path undoes each step.
 * Many methods catch exceptions and return an empty string, null, false or a default object
 * instead of throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Xml;
using Newtonsoft.Json;
using System.Net.Security;
using System.Reflection;

namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class SeltaVo
    {
        public static readonly string sClePrive = "YOUR_PRIVATE_KEY";
        public static readonly string sAgentLogin = "YOUR_AGENT_LOGIN";
        public static readonly string sAgentPassword = "YOUR_AGENT_PASSWORD";

        #region "Network"

        /// <summary>
        /// P/Invoke into the Windows IP helper library. GetNetworkCardInfo passes Family and flags
        /// as 0 and a caller-allocated buffer, whose size goes in and comes back through
        /// pOutBufLen.
        /// </summary>
        [DllImport("Iphlpapi.dll")]
        public static extern uint GetAdaptersAddresses(uint Family, uint flags, IntPtr Reserved, IntPtr PAdaptersAddresses, ref uint pOutBufLen);

        /// <summary>
        /// Managed mirror of one native adapter record, filled by Marshal.PtrToStructure. The
        /// layout is sequential, so field order and types must not change or every later field is
        /// read from the wrong offset. Next points to the following record and is IntPtr.Zero at
        /// the end of the list.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class IP_Adapter_Addresses
        {
            public uint Length;
            public uint IfIndex;

            public IntPtr Next;

            public IntPtr AdapterName;
            public IntPtr FirstUnicastAddress;
            public IntPtr FirstAnycastAddress;
            public IntPtr FirstMulticastAddress;
            public IntPtr FirstDnsServerAddress;
            public IntPtr DnsSuffix;
            public IntPtr Description;
            public IntPtr FriendlyName;

            /// <summary>
            /// Fixed inline 8-byte array, so the marshaller reserves exactly 8 bytes here and the
            /// fields after it keep their offsets.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] PhysicalAddress;

            public uint PhysicalAddressLength;
            public uint flags;
            public uint Mtu;
            public uint IfType;
            public uint OperStatus;
            public uint Ipv6IfIndex;
            public uint ZoneIndices;
            public IntPtr FirstPrefix;
        }

        /// <summary>
        /// Returns the IP of the first entry in GetNetworkCardInfo's list whose text starts with
        /// sSNMPCard, or an empty string when none matches. Matching is a case-sensitive prefix
        /// test, so "Ethernet" also matches "Ethernet 2" if that entry comes first.
        /// </summary>
        public static string GetIPAddressFromNetworkCard(string sSNMPCard)
        {
            string sAddress = "";

            string sNetworkCardInfo = GetNetworkCardInfo();
            string[] sNetworkCardInfoList = sNetworkCardInfo.Split('|');
            foreach (string sNetworkCardInfoIP in sNetworkCardInfoList)
            {
                if (sNetworkCardInfoIP.ToString().StartsWith(sSNMPCard))
                {
                    int iIndex = sNetworkCardInfoIP.ToString().IndexOf('(');
                    string sIP = sNetworkCardInfoIP.ToString().Substring(iIndex);
                    sIP = sIP.TrimStart('(');
                    sAddress = sIP.TrimEnd(')');

                    break;
                }
            }

            return sAddress;
        }

        /// <summary>
        /// Builds a '|'-separated list of "FriendlyName (ip)" entries, one per address, for each
        /// adapter whose Tcpip interface registry key holds a DHCP or static address. Returns an
        /// empty string when no address is found or anything throws.
        /// </summary>
        public static string GetNetworkCardInfo()
        {
            //Get network card information
            try
            {
                IntPtr pAddresses = IntPtr.Zero;

                int numInterfaces = 0;
                // The first call uses a 100-byte buffer, and if the adapter list does not fit, the
                // call writes the needed size into iBuf.
                uint iBuf = 100;

                pAddresses = Marshal.AllocHGlobal((int)100);

                uint reqd = GetAdaptersAddresses(0, 0, IntPtr.Zero, pAddresses, ref iBuf);
                // On a return of 111, the block is freed, reallocated at the size now in iBuf, and
                // the call is made again.
                if (reqd == 111)
                {
                    Marshal.FreeHGlobal(pAddresses);
                    pAddresses = Marshal.AllocHGlobal((int)iBuf);

                    reqd = GetAdaptersAddresses(0, 0, IntPtr.Zero, pAddresses, ref iBuf);
                }

                string sNetworkCardInfo = "";
                // One instance is reused for every node, and PtrToStructure overwrites its fields
                // on each pass.
                IP_Adapter_Addresses adapterAddresses = new IP_Adapter_Addresses();
                IntPtr pIntPtr = pAddresses;

                while (pIntPtr != IntPtr.Zero)
                {
                    Marshal.PtrToStructure(pIntPtr, adapterAddresses);
                    // AdapterName is used as the registry subkey name under the Tcpip Interfaces
                    // key, and FriendlyName is the text that callers match against.
                    string strAdapterName = Marshal.PtrToStringAnsi(adapterAddresses.AdapterName);
                    string strFriendlyName = Marshal.PtrToStringAuto(adapterAddresses.FriendlyName);

                    RegistryKey registryKey = Registry.LocalMachine;
                    // The key is opened from HKLM on each pass. If it were missing, SubKey would
                    // be null and the resulting exception would make the method return an empty
                    // string.
                    RegistryKey SubKey = registryKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces");

                    RegistryKey SubSubKey = SubKey.OpenSubKey(strAdapterName);
                    bool isAddressFind = false;
                    if (SubSubKey != null)
                    {
                        if (SubSubKey.GetValue("DhcpIPAddress") != null)
                        {
                            string sIP = (string)SubSubKey.GetValue("DhcpIPAddress");
                            if (sIP != null)
                            {
                                string sDhcpIPAddress = (string)SubSubKey.GetValue("DhcpIPAddress", SubSubKey);
                                if (sDhcpIPAddress != "0.0.0.0")
                                {
                                    sNetworkCardInfo += strFriendlyName.ToString() + " (" + sDhcpIPAddress + ")";
                                    numInterfaces++;
                                    isAddressFind = true;
                                }
                            }
                        }
                        else if (SubSubKey.GetValue("IPAddress") != null)
                        {
                            // IPAddress is read as a string array, so each address becomes its own
                            // entry under the same friendly name, with '|' between them.
                            string[] sIP = (string[])SubSubKey.GetValue("IPAddress", SubSubKey);
                            for (int i = 0; i < sIP.Length; i++)
                            {
                                if (i > 0) sNetworkCardInfo += "|";
                                sNetworkCardInfo += strFriendlyName.ToString() + " (" + sIP[i] + ")";
                                numInterfaces++;
                                isAddressFind = true;
                            }
                        }
                    }

                    pIntPtr = adapterAddresses.Next;

                    if (isAddressFind) sNetworkCardInfo += "|";
                }

                if (numInterfaces == 0)
                    return "";
                else
                    return sNetworkCardInfo;
            }
            catch (Exception exception)
            {
                string error = exception.Message;
            }

            return "";
        }

        /// <summary>
        /// Lists every dotted IPv4 address from sFromIP to sToIP inclusive, as strings in ascending
        /// order. Returns an empty list if either string fails IPAddress.TryParse or the start is
        /// above the end. Both strings are indexed as four dot-separated parts.
        /// </summary>
        public static ArrayList GetIpAdressFromRange(string sFromIP, string sToIP)
        {
            ArrayList alIP = new ArrayList();
            System.Net.IPAddress x;
            if (System.Net.IPAddress.TryParse(sFromIP, out x))
            {
                if (System.Net.IPAddress.TryParse(sToIP, out x))
                {
                    string[] sFromIPSplit = sFromIP.Split('.');
                    string[] sToIPSplit = sToIP.Split('.');
                    string s1 = null, s2 = null, s3 = null, s4 = null;

                    int i1 = System.Convert.ToInt32(sFromIPSplit[0]), i2 = System.Convert.ToInt32(sFromIPSplit[1]), i3 = 1, i4 = 1;
                    int i5 = System.Convert.ToInt32(sToIPSplit[0]), i6 = 255, i7 = 255, i8 = 255;

                    for (int i = i1; i <= i5; i++)
                    {
                        s1 = i.ToString();
                        i2 = (i == (System.Convert.ToInt32(sFromIPSplit[0])) ? System.Convert.ToInt32(sFromIPSplit[1]) : 0);
                        i6 = (i == System.Convert.ToInt32(sToIPSplit[0]) ? System.Convert.ToInt32(sToIPSplit[1]) : 255);
                        for (int j = i2; j <= i6; j++)
                        {
                            s2 = j.ToString();
                            i3 = (i == System.Convert.ToInt32(sFromIPSplit[0]) && j == System.Convert.ToInt32(sFromIPSplit[1]) ? System.Convert.ToInt32(sFromIPSplit[2]) : 0);
                            i7 = (i == System.Convert.ToInt32(sToIPSplit[0]) && j == System.Convert.ToInt32(sToIPSplit[1]) ? System.Convert.ToInt32(sToIPSplit[2]) : 255);
                            for (int k = i3; k <= i7; k++)
                            {
                                s3 = k.ToString();
                                i4 = (i == System.Convert.ToInt32(sFromIPSplit[0]) && j == System.Convert.ToInt32(sFromIPSplit[1]) && k == System.Convert.ToInt32(sFromIPSplit[2]) ? System.Convert.ToInt32(sFromIPSplit[3]) : 0);
                                i8 = (i == System.Convert.ToInt32(sToIPSplit[0]) && j == System.Convert.ToInt32(sToIPSplit[1]) && k == System.Convert.ToInt32(sToIPSplit[2]) ? System.Convert.ToInt32(sToIPSplit[3]) : 255);

                                for (int l = i4; l <= i8; l++)
                                {
                                    s4 = l.ToString();
                                    alIP.Add(s1 + "." + s2 + "." + s3 + "." + s4);
                                }
                            }
                        }
                    }
                }
            }

            return alIP;
        }

        /// <summary>
        /// Returns the first address DNS gives for sHostName as text, or an empty string when the
        /// lookup throws or returns none. The list is not filtered, so the result can be an IPv6
        /// address.
        /// </summary>
        public static string ResolveHostnameToIp(string sHostName)
        {
            // Get the IP
            string sRes = string.Empty;
            try
            {
                System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(sHostName);
                if (hostEntry.AddressList.Length > 0)
                    sRes = hostEntry.AddressList[0].ToString();
                else
                    sRes = string.Empty;
            }
            catch(Exception ex)
            {
                sRes = string.Empty;
                string sTempo = ex.Message;
            }

            return sRes;
        }

        /// <summary>
        /// True when DNS resolves sHostName to at least one address, and false when it returns none
        /// or throws. It tests only name resolution, not whether the host answers.
        /// </summary>
        public static bool ResolveHostname(string sHostName)
        {
            // Get the IP
            bool bUp = true;
            try
            {
                System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(sHostName);
                if (hostEntry.AddressList.Length > 0)
                    bUp = true;
                else
                    bUp = false;
            }
            catch (Exception ex)
            {
                bUp = false;

                string sTempo = ex.Message;
            }
            return bUp;
        }

        public static bool ValidateIp(string strIPAddressField)
        {
            Regex rValidateIpAddress = new Regex("^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$");

            if (!rValidateIpAddress.IsMatch(strIPAddressField))
                return false;

            return true;
        }

        public static uint parseIP(string IPNumber)
        {
            uint res = 0;
            string[] s = IPNumber.Split(new Char[] { '.' });
            if (s.Length == 4)
            {
                res = (uint)Convert.ToInt32(s[0]) << 24;
                res += (uint)Convert.ToInt32(s[1]) << 16;
                res += (uint)Convert.ToInt32(s[2]) << 8;
                res += (uint)Convert.ToInt32(s[3]);
            }
            return res;
        }

        public static uint GetIPRange(IPAddress startIP, IPAddress endIP)
        {
            uint start = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(startIP.GetAddressBytes(), 0));
            uint end = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(endIP.GetAddressBytes(), 0));

            uint ipRange = end >= start ? end - start + 1 : 0;

            return ipRange;
        }
        #endregion

        #region "Encryption"
        /// <summary>
        /// Rijndael with the library's default mode and padding. If Key or IV has a size Rijndael
        /// rejects, the exception is caught and null is returned.
        /// </summary>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                Rijndael alg = Rijndael.Create();

                alg.Key = Key;
                alg.IV = IV;

                CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);

                cs.Write(clearData, 0, clearData.Length);

                // Closing the CryptoStream writes the final padded block into ms, so reading ms
                // before this would miss the last block.
                cs.Close();

                byte[] encryptedData = ms.ToArray();

                return encryptedData;
            }
            catch (Exception ex)
            {
                string sTempo = ex.Message;
            }

            return null;
        }

        /// <summary>
        /// Encrypts the UTF-16 bytes of clearText and returns Base64. The key is the first 32 bytes
        /// from PasswordDeriveBytes and the IV the next 16, because arguments are evaluated left to
        /// right. Decrypt(string, string) derives them in the same order, which lets it reverse
        /// this. If the inner Encrypt returns null, ToBase64String throws.
        /// </summary>
        public static string Encrypt(string clearText, string Password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
            byte[] saltBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

            byte[] encryptedData = Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            return Convert.ToBase64String(encryptedData);
        }


        /// <summary>
        /// Same password derivation as the string overload, applied to raw bytes. Returns the
        /// ciphertext, or null when encryption fails.
        /// </summary>
        public static byte[] Encrypt(byte[] clearData, string Password)
        {
            byte[] salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);

            return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        /// <summary>
        /// Mirror of the byte-array Encrypt. A wrong key or IV normally surfaces as a padding error
        /// on Close, which is caught and turned into null.
        /// </summary>
        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                Rijndael alg = Rijndael.Create();

                alg.Key = Key;
                alg.IV = IV;

                CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

                cs.Write(cipherData, 0, cipherData.Length);

                cs.Close();

                byte[] decipheredData = ms.ToArray();

                return decipheredData;
            }
            catch (Exception ex)
            {
                string sTempo = ex.Message;
            }

            return null;
        }

        /// <summary>
        /// Reverses Encrypt(string, string) by decoding Base64, deriving the same key and IV, and
        /// decoding UTF-16. An empty input gives an empty string. Bad Base64 or a wrong password
        /// also gives an empty string, because a null from the inner Decrypt makes GetString throw
        /// into the catch.
        /// </summary>
        public static string Decrypt(string cipherText, string Password)
        {
            try
            {
                if (cipherText == "")
                    return "";
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                byte[] saltBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, saltBytes);

                byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));

                return System.Text.Encoding.Unicode.GetString(decryptedData);
            }
            catch (Exception ex)
            {
                string sTempo = ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Private copy of the byte-array Decrypt, used by DecryptSnmpSecurity, which returns null
        /// on failure.
        /// </summary>
        private static byte[] DecryptRijndael(byte[] cipherData, byte[] Key, byte[] IV)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                Rijndael alg = Rijndael.Create();

                alg.Key = Key;
                alg.IV = IV;

                CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

                cs.Write(cipherData, 0, cipherData.Length);

                cs.Close();

                byte[] decipheredData = ms.ToArray();

                return decipheredData;
            }
            catch (Exception ex)
            {
                string sTempo = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Private copy of the byte-array Encrypt, used by EncryptSnmpSecurity, which returns null
        /// on failure.
        /// </summary>
        private static byte[] EncryptRijndael(byte[] clearData, byte[] Key, byte[] IV)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                Rijndael alg = Rijndael.Create();

                alg.Key = Key;
                alg.IV = IV;

                CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(clearData, 0, clearData.Length);

                cs.Close();

                byte[] encryptedData = ms.ToArray();

                return encryptedData;
            }
            catch (Exception ex)
            {
                string sTempo = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Returns the local UTC offset in hours for the current moment, including daylight saving.
        /// For example, +05:30 gives 5.5 and -05:00 gives -5, and the result is 0 if the lookup
        /// throws.
        /// </summary>
        public static double GetTimeZone()
        {
            double iUTCOffsetInSecond = 0;
            try
            {
                iUTCOffsetInSecond = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
            }
            catch
            {
                iUTCOffsetInSecond = 0;
            }

            return iUTCOffsetInSecond;
        }
        #endregion

        #region "EncryptFile"
        /// <summary>
        /// Writes toencrypt as UTF-8, DES-encrypted, to sOutputFilename, replacing any existing
        /// file. Key and IV are both the ASCII bytes of sKey, so sKey must yield the 8 bytes DES
        /// needs. Any failure is retried, up to three attempts with a one-second pause between
        /// them, and then the method returns without reporting the error.
        /// </summary>
        public static void EncryptFile(string toencrypt, string sOutputFilename, string sKey)
        {
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    UTF8Encoding utf8encoder = new UTF8Encoding();
                    FileStream fsOutput = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
                    DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                    des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
                    des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);

                    ICryptoTransform desencrypt = des.CreateEncryptor();
                    CryptoStream cryptostream = new CryptoStream(fsOutput, desencrypt, CryptoStreamMode.Write);
                    byte[] bytearrayinput = utf8encoder.GetBytes(toencrypt);

                    cryptostream.Write(bytearrayinput, 0, bytearrayinput.Length);
                    cryptostream.Close();
                    fsOutput.Close();
                    fsOutput.Dispose();

                    // Leaves the retry loop once the file has been fully written and closed.
                    break;
                }
                catch
                {
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }
            }
        }

        /// <summary>
        /// Opens sInputFilename and returns a reader that decrypts as it is read, using the same
        /// key and IV rule as EncryptFile. Exceptions are not caught here. The caller owns the
        /// reader, and disposing it closes the crypto stream and the file.
        /// </summary>
        public static StreamReader DecryptFile(string sInputFilename, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
            des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);

            FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
            ICryptoTransform desdecrypt = des.CreateDecryptor();
            CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read);
            StreamReader xmlReader = new StreamReader(cryptostreamDecr);

            return xmlReader;
        }

        /// <summary>
        /// Decrypts a file written by EncryptFile and returns an XmlReader over its text. Returns
        /// null when the text is empty or any step throws.
        /// </summary>
        public static XmlReader DecryptFileXml(string sInputFilename, string sKey)
        {
            XmlReader xmlReader = null;
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Key = System.Text.Encoding.ASCII.GetBytes(sKey);
                des.IV = System.Text.Encoding.ASCII.GetBytes(sKey);

                FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
                ICryptoTransform desdecrypt = des.CreateDecryptor();
                CryptoStream cryptostreamDecr = new CryptoStream(fsread, desdecrypt, CryptoStreamMode.Read);
                StreamReader rdr = new StreamReader(cryptostreamDecr);
                // The whole plaintext is read into memory so the file can be closed before
                // returning. The XmlReader then reads from a StringReader and needs no open file.
                string readString = rdr.ReadToEnd();
                if (string.IsNullOrEmpty(readString))
                {
                    xmlReader = null;
                }
                else
                {
                    xmlReader = XmlReader.Create(new StringReader(readString));
                }

                rdr.Close();
                rdr.Dispose();
            }
            catch
            {
                xmlReader = null;
            }
            return xmlReader;
        }

        #endregion

        /// <summary>
        /// Returns the text from the first '[' with leading '[' and trailing ']' characters
        /// removed, so "  Name [abc]  " gives "abc". A line without '[' or a null line ends in the
        /// catch and yields an empty string.
        /// </summary>
        public static string ExtractValueFromLine(string lineRead)
        {
            string sValue = string.Empty;
            try
            {
                lineRead = lineRead.Trim();
                int iIndex = lineRead.IndexOf('[');
                sValue = lineRead.Substring(iIndex);
                sValue = sValue.TrimStart('[');
                sValue = sValue.TrimEnd(']');
            }
            catch (Exception ex)
            {
                sValue = string.Empty;
                string sMessage = ex.Message;
            }

            return sValue;
        }

        #region SNMP
        /// <summary>
        /// Turns a stored Base64 credential string back into QUABERELSnmpSecurity through
        /// DecryptSnmpSecurity and JSON. An empty input, a decryption failure or bad JSON all give
        /// a fresh default instance instead of an exception.
        /// </summary>
        public static QUABERELSnmpSecurity DeserializeSnmpSecurity(string cryptedString)
        {
            if (string.IsNullOrEmpty(cryptedString))
            {
                return new QUABERELSnmpSecurity();
            }
            try
            {
                return JsonConvert.DeserializeObject<QUABERELSnmpSecurity>(DecryptSnmpSecurity(cryptedString));
            }
            catch
            {
                return new QUABERELSnmpSecurity();
            }
        }

        /// <summary>
        /// Inverse of DeserializeSnmpSecurity: serializes to JSON first, then calls
        /// EncryptSnmpSecurity. Any failure gives an empty string, which DeserializeSnmpSecurity
        /// maps back to a default instance.
        /// </summary>
        public static string SerializeSnmpSecurity(QUABERELSnmpSecurity quaberelSnmpSecurity)
        {
            try
            {
                return EncryptSnmpSecurity(JsonConvert.SerializeObject(quaberelSnmpSecurity));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Case-insensitive match to the spellings "None", "MD5" and "SHA1". Anything else,
        /// including null, empty or "sha256", gives an empty string.
        /// </summary>
        public static string ConvertToExistingAuthenticationAlgorithm(string AuthenticationAlgorithm)
        {
            if (string.IsNullOrEmpty(AuthenticationAlgorithm)) return string.Empty;

            string sAuthenticationAlgorithm = AuthenticationAlgorithm.ToLower();

            if (sAuthenticationAlgorithm == "None".ToString().ToLower())
            {
                return "None";
            }

            if (sAuthenticationAlgorithm == "MD5".ToLower())
            {
                return "MD5";
            }

            if (sAuthenticationAlgorithm == "SHA1".ToLower())
            {
                return "SHA1";
            }

            return string.Empty;
        }

        /// <summary>
        /// Case-insensitive match to the six PrivacyProtocols member names, returned in that exact
        /// spelling, so "aes128" gives "AES128". Anything else gives an empty string.
        /// </summary>
        public static string ConvertToExistingPrivacyAlgorithm(string PrivacyAlgorithm)
        {
            if (string.IsNullOrEmpty(PrivacyAlgorithm)) return string.Empty;

            string sPrivacyAlgorithm = PrivacyAlgorithm.ToLower();

            if (sPrivacyAlgorithm == "None".ToLower())
            {
                return "None";
            }

            if (sPrivacyAlgorithm == "DES".ToLower())
            {
                return "DES";
            }

            if (sPrivacyAlgorithm == "AES128".ToLower())
            {
                return "AES128";
            }

            if (sPrivacyAlgorithm == "AES192".ToLower())
            {
                return "AES192";
            }

            if (sPrivacyAlgorithm == "AES256".ToLower())
            {
                return "AES256";
            }

            if (sPrivacyAlgorithm == "TripleDES".ToLower())
            {
                return "TripleDES";
            }
            return string.Empty;
        }
        #endregion

        public static string GetVersion(AssemblyName assembly)
        {
            try
            {
                return assembly.Version.Major.ToString() + "." + assembly.Version.Minor.ToString() + "." + assembly.Version.Build.ToString() + "." + assembly.Version.MinorRevision.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        #region Private methods
        /// <summary>
        /// Decodes Base64, derives a 32-byte key and 16-byte IV from the fixed password and salt,
        /// decrypts with DecryptRijndael, and decodes with Encoding.Default. Nothing is caught
        /// here: bad Base64 throws, and a failed decryption returns null, which makes GetString
        /// throw. DeserializeSnmpSecurity catches both cases.
        /// </summary>
        private static string DecryptSnmpSecurity(string cryptedString)
        {
            string decryptedString = "";
            SecureKey key = new SecureKey();

            //convert a base 64 string to an array of bytes
            byte[] readBytes = Convert.FromBase64String(cryptedString);

            //Used to decrypt the block.            
            key.Password = "YOUR_SNMP_SECURITY_PASSWORD";

            key.Salt = new byte[] {
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

            // Call your method to build              
            // a hash based on your key              
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(key.Password, key.Salt);

            // Key first, then IV. EncryptSnmpSecurity derives them in the same order, and swapping
            // the calls on either side would stop stored strings from decrypting.
            key.Key = pdb.GetBytes(32);
            key.IV = pdb.GetBytes(16);

            byte[] clearBytes = DecryptRijndael(readBytes, key.Key, key.IV);

            // Encryption also uses Encoding.Default, so text round-trips only when both sides run
            // with the same default encoding.
            decryptedString = Encoding.Default.GetString(clearBytes);

            return decryptedString;
        }

        /// <summary>
        /// Mirror of DecryptSnmpSecurity: gets Encoding.Default bytes, derives the same key and IV,
        /// encrypts with EncryptRijndael, and encodes to Base64. A null from EncryptRijndael makes
        /// ToBase64String throw, which SerializeSnmpSecurity turns into an empty string.
        /// </summary>
        private static string EncryptSnmpSecurity(string clearText)
        {
            string cryptedString = "";
            SecureKey key = new SecureKey();

            byte[] clearBytes = Encoding.Default.GetBytes(clearText);

            key.Password = "YOUR_SNMP_SECURITY_PASSWORD";

            key.Salt = new byte[] {
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};

            // Call your method to build              
            // a hash based on your key              
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(key.Password, key.Salt);

            key.Key = pdb.GetBytes(32);
            key.IV = pdb.GetBytes(16);

            byte[] cryptedBytes = EncryptRijndael(clearBytes, key.Key, key.IV);

            cryptedString = Convert.ToBase64String(cryptedBytes);
            return cryptedString;
        }

        /// <summary>
        /// True only when the Release value under the NDP v4 Full key exists, is an int, and is at
        /// least 378389. A missing key or value, a non-int value or any registry error gives false.
        /// </summary>
        public static bool Get45PlusFromRegistry()
        {
            bool bRes = false;
            try
            {
                using (RegistryKey ndpKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
                {
                    if (ndpKey != null && ndpKey.GetValue("Release") != null)
                    {
                        int versionNumber = (int)ndpKey.GetValue("Release");
                        if (versionNumber >= 378389)
                        {
                            bRes = true;
                        }
                    }
                }
            }
            catch
            {
            }

            return bRes;
        }

        #endregion
    }


}
