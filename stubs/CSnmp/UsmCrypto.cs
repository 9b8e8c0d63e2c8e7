// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Security.Cryptography;

namespace CSnmp
{
    /// <summary>
    /// User-based Security Model algorithms: key derivation and localization (RFC 3414 A.2,
    /// RFC 7860 for SHA-2), authentication (HMAC-MD5-96, HMAC-SHA-96, HMAC-192-SHA-256,
    /// HMAC-384-SHA-512), privacy (CBC-DES, RFC 3414 8; CFB128-AES, RFC 3826, with the key
    /// extension of draft-reeder-snmpv3-usm-3desede for 192 and 256 bit keys; 3DES-EDE-CBC per
    /// that draft).
    /// </summary>
    internal static class UsmCrypto
    {
        private const int PasswordExpansion = 1048576;

        internal static HashAlgorithm CreateHash(AuthenticationDigests digest)
        {
            switch (digest)
            {
                case AuthenticationDigests.MD5: return MD5.Create();
                case AuthenticationDigests.SHA1: return SHA1.Create();
                case AuthenticationDigests.SHA256: return SHA256.Create();
                case AuthenticationDigests.SHA512: return SHA512.Create();
                default: throw new SnmpException("No authentication digest", AsyncRequestResult.AuthenticationError);
            }
        }

        private static HMAC CreateHmac(AuthenticationDigests digest, byte[] key)
        {
            switch (digest)
            {
                case AuthenticationDigests.MD5: return new HMACMD5(key);
                case AuthenticationDigests.SHA1: return new HMACSHA1(key);
                case AuthenticationDigests.SHA256: return new HMACSHA256(key);
                case AuthenticationDigests.SHA512: return new HMACSHA512(key);
                default: throw new SnmpException("No authentication digest", AsyncRequestResult.AuthenticationError);
            }
        }

        /// <summary>Length of msgAuthenticationParameters for the digest.</summary>
        internal static int AuthParametersLength(AuthenticationDigests digest)
        {
            switch (digest)
            {
                case AuthenticationDigests.MD5:
                case AuthenticationDigests.SHA1: return 12;
                case AuthenticationDigests.SHA256: return 24;
                case AuthenticationDigests.SHA512: return 48;
                default: return 0;
            }
        }

        /// <summary>Ku: the hash of the password repeated over 1 MB.</summary>
        internal static byte[] PasswordToKey(AuthenticationDigests digest, byte[] password)
        {
            if (password == null || password.Length == 0)
                throw new SnmpException("Empty USM secret", AsyncRequestResult.AuthenticationError);
            using (HashAlgorithm hash = CreateHash(digest))
            {
                byte[] chunk = new byte[64];
                int index = 0;
                for (int count = 0; count < PasswordExpansion; count += chunk.Length)
                {
                    for (int i = 0; i < chunk.Length; i++)
                        chunk[i] = password[index++ % password.Length];
                    hash.TransformBlock(chunk, 0, chunk.Length, null, 0);
                }
                hash.TransformFinalBlock(new byte[0], 0, 0);
                return hash.Hash;
            }
        }

        /// <summary>Kul = H(Ku || engineID || Ku).</summary>
        internal static byte[] Localize(AuthenticationDigests digest, byte[] ku, byte[] engineId)
        {
            byte[] buffer = new byte[ku.Length * 2 + engineId.Length];
            ku.CopyTo(buffer, 0);
            engineId.CopyTo(buffer, ku.Length);
            ku.CopyTo(buffer, ku.Length + engineId.Length);
            using (HashAlgorithm hash = CreateHash(digest))
                return hash.ComputeHash(buffer);
        }

        internal static byte[] LocalizedKey(AuthenticationDigests digest, byte[] password, byte[] engineId)
        {
            return Localize(digest, PasswordToKey(digest, password), engineId);
        }

        /// <summary>Key bytes the privacy protocol takes (pre-IV included for DES and 3DES).</summary>
        internal static int PrivacyKeyLength(PrivacyProtocols privacy)
        {
            switch (privacy)
            {
                case PrivacyProtocols.DES: return 16;
                case PrivacyProtocols.AES128: return 16;
                case PrivacyProtocols.AES192: return 24;
                case PrivacyProtocols.AES256: return 32;
                case PrivacyProtocols.TripleDES: return 32;
                default: return 0;
            }
        }

        /// <summary>
        /// Localized privacy key, extended when the digest is shorter than the protocol needs:
        /// each further block is the previous block taken as a password, turned into a key and
        /// localized again.
        /// </summary>
        internal static byte[] PrivacyKey(AuthenticationDigests digest, PrivacyProtocols privacy, byte[] password, byte[] engineId)
        {
            int needed = PrivacyKeyLength(privacy);
            byte[] block = LocalizedKey(digest, password, engineId);
            List<byte> key = new List<byte>(block);
            while (key.Count < needed)
            {
                block = LocalizedKey(digest, block, engineId);
                key.AddRange(block);
            }
            return key.Take(needed).ToArray();
        }

        /// <summary>Truncated HMAC of the whole message, computed with zeros in the MAC field.</summary>
        internal static byte[] Authenticate(AuthenticationDigests digest, byte[] authKey, byte[] message, int length)
        {
            using (HMAC hmac = CreateHmac(digest, authKey))
            {
                byte[] mac = hmac.ComputeHash(message, 0, length);
                return mac.Take(AuthParametersLength(digest)).ToArray();
            }
        }

        internal static byte[] Encrypt(PrivacyProtocols privacy, byte[] key, int boots, int time, ulong salt, byte[] plain, out byte[] privParameters)
        {
            switch (privacy)
            {
                case PrivacyProtocols.DES:
                case PrivacyProtocols.TripleDES:
                {
                    // salt = engineBoots || local 32-bit counter.
                    privParameters = ToBigEndian(((ulong)(uint)boots << 32) | (uint)salt);
                    byte[] padded = new byte[(plain.Length + 7) / 8 * 8];
                    plain.CopyTo(padded, 0);
                    using (SymmetricAlgorithm alg = CreateCbc(privacy, key, privParameters))
                    using (ICryptoTransform t = alg.CreateEncryptor())
                        return t.TransformFinalBlock(padded, 0, padded.Length);
                }
                case PrivacyProtocols.AES128:
                case PrivacyProtocols.AES192:
                case PrivacyProtocols.AES256:
                    privParameters = ToBigEndian(salt);
                    return AesCfb(key, AesIv(boots, time, privParameters), plain, true);
                default:
                    throw new SnmpException("No privacy protocol", AsyncRequestResult.PrivacyError);
            }
        }

        internal static byte[] Decrypt(PrivacyProtocols privacy, byte[] key, int boots, int time, byte[] privParameters, byte[] cipher)
        {
            if (privParameters == null || privParameters.Length != 8)
                throw new SnmpException("Invalid msgPrivacyParameters", AsyncRequestResult.PrivacyError);
            switch (privacy)
            {
                case PrivacyProtocols.DES:
                case PrivacyProtocols.TripleDES:
                    if (cipher.Length % 8 != 0)
                        throw new SnmpException("Encrypted data is not a multiple of 8 octets", AsyncRequestResult.PrivacyError);
                    using (SymmetricAlgorithm alg = CreateCbc(privacy, key, privParameters))
                    using (ICryptoTransform t = alg.CreateDecryptor())
                        return t.TransformFinalBlock(cipher, 0, cipher.Length);
                case PrivacyProtocols.AES128:
                case PrivacyProtocols.AES192:
                case PrivacyProtocols.AES256:
                    return AesCfb(key, AesIv(boots, time, privParameters), cipher, false);
                default:
                    throw new SnmpException("No privacy protocol", AsyncRequestResult.PrivacyError);
            }
        }

        private static SymmetricAlgorithm CreateCbc(PrivacyProtocols privacy, byte[] key, byte[] salt)
        {
            int keyLength = privacy == PrivacyProtocols.DES ? 8 : 24;
            SymmetricAlgorithm alg = privacy == PrivacyProtocols.DES ? (SymmetricAlgorithm)DES.Create() : TripleDES.Create();
            alg.Mode = CipherMode.CBC;
            alg.Padding = PaddingMode.None;
            alg.Key = key.Take(keyLength).ToArray();
            // IV = pre-IV XOR salt; the pre-IV follows the key bytes.
            byte[] iv = new byte[8];
            for (int i = 0; i < 8; i++)
                iv[i] = (byte)(key[keyLength + i] ^ salt[i]);
            alg.IV = iv;
            return alg;
        }

        private static byte[] AesIv(int boots, int time, byte[] salt)
        {
            byte[] iv = new byte[16];
            ToBigEndian((ulong)(uint)boots << 32 | (uint)time).CopyTo(iv, 0);
            salt.CopyTo(iv, 8);
            return iv;
        }

        /// <summary>AES in 128-bit cipher feedback mode, no padding.</summary>
        private static byte[] AesCfb(byte[] key, byte[] iv, byte[] input, bool encrypt)
        {
            byte[] output = new byte[input.Length];
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.BlockSize = 128;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                using (ICryptoTransform e = aes.CreateEncryptor())
                {
                    byte[] feedback = (byte[])iv.Clone();
                    byte[] stream = new byte[16];
                    for (int offset = 0; offset < input.Length; offset += 16)
                    {
                        e.TransformBlock(feedback, 0, 16, stream, 0);
                        int n = Math.Min(16, input.Length - offset);
                        for (int i = 0; i < n; i++)
                            output[offset + i] = (byte)(input[offset + i] ^ stream[i]);
                        if (n == 16)
                            Array.Copy(encrypt ? output : input, offset, feedback, 0, 16);
                    }
                }
            }
            return output;
        }

        private static byte[] ToBigEndian(ulong value)
        {
            byte[] b = new byte[8];
            for (int i = 0; i < 8; i++)
                b[i] = (byte)(value >> (8 * (7 - i)));
            return b;
        }
    }
}
