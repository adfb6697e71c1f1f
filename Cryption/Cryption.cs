/*
 * Provides static string helpers: an MD5 hex digest and its case-insensitive check, Rijndael
 * encryption to and from hex text, a two-digit version checksum, and a reversible conversion
 * between a 12-hex-digit value and a base-63 string. Encrypt and Decrypt derive their key and IV
 * the same way, so a string round-trips only when both calls get the same key and iv strings.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Li
{
    public class Cryption
    {
        /// <summary>
        /// Returns the 32-character lowercase hex MD5 of the input encoded with Encoding.Default,
        /// so the digest depends on the platform's default encoding.
        /// </summary>
        public static string getMd5Hash(string input)
        {
            MD5 md5Hash = MD5.Create();
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
        // Verify a hash against a string.
        public static bool verifyMd5Hash(string input, string hash)
        {
            // Hash the input.
            string hashOfInput = getMd5Hash(input);

            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // Ordinal ignore-case comparison lets an uppercase hex hash match the lowercase
            // digest.
            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static string Encrypt(string s,string key,string iv)
        {
            using (var rijAlg = new RijndaelManaged())
            {
                MD5 md5 = MD5.Create();
                // Hashing each string gives 16 bytes: a 128-bit key, and an IV that matches
                // Rijndael's default 128-bit block.
                byte[] keyArray = md5.ComputeHash(Encoding.Default.GetBytes(key));
                byte[] ivArray = md5.ComputeHash(Encoding.Default.GetBytes(iv));
                rijAlg.Key = keyArray;
                rijAlg.IV = ivArray;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(s);
                        }
                        // The writer is disposed first so that the CryptoStream flushes its final
                        // padded block before the bytes are read; the output is uppercase hex with
                        // two characters per byte.
                        byte[] b = msEncrypt.ToArray();
                        return BitConverter.ToString(b).Replace("-", "");
                    }
                }
            }
        }
        public static string Decrypt(string s, string key, string iv)
        {
            try
            { 
                // Each pair of hex characters becomes one byte; an odd trailing character is
                // ignored, and a non-hex pair throws into the catch.
                byte[] b = new byte[s.Length / 2];
                for (int i = 0; i < b.Length; i++)
                {
                    string x = s.Substring(2 * i, 2);
                    b[i] = (byte)Convert.ToInt32(x, 16);
                }
                string plaintext = null;
                using (var rijAlg = new RijndaelManaged())
                {
                    MD5 md5 = MD5.Create();
                    byte[] keyArray = md5.ComputeHash(Encoding.Default.GetBytes(key));
                    byte[] ivArray = md5.ComputeHash(Encoding.Default.GetBytes(iv));
                    rijAlg.Key = keyArray;
                    rijAlg.IV = ivArray;

                    // Create a decrytor to perform the stream transform.
                    ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                    // Create the streams used for decryption.
                    using (MemoryStream msDecrypt = new MemoryStream(b))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {

                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }

                        }
                    }
                }
                return plaintext;
            }
            catch (Exception ex)
            {
                // Any failure, such as bad padding from a mismatched key, is printed and reported
                // as a null result.
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Encodes the last two digits of nBase with a random sign from 0 to 98 as ((nBase % 100) *
        /// 20 + sign) * 100 + sign, so nBase 123 with sign 5 gives 46505.
        /// </summary>
        public static int GenVersionSign(int nBase)
        {
            Random r = new Random(1 + DateTime.Now.Millisecond);
            int sign = r.Next(0, 99);
            return ((nBase % 100) * 7 + (nBase % 100) * 13 + sign) * 100 + sign;
        }
        public static bool CheckVersionSign(int versionSign,int nBase)
        {
            // The last two digits recover the sign, and recomputing with it checks the value:
            // 46505 passes for nBase 123 but fails for nBase 124, which would need 48505.
            int sign = versionSign % 100;
            return versionSign == (((nBase % 100) * 7 + (nBase % 100) * 13 + sign) * 100 + sign);
        }


 
        /// <summary>
        /// The 63-symbol alphabet used as digits by Mac2No and No2Mac; the lowercase letter l is
        /// absent.
        /// </summary>
        static string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz-_";
        public static string Mac2No(string mac)
        {
            if(mac.Length!=12)
            {
                return null;
            }
            // Parses the 12 hex digits, where non-hex characters make Parse throw, then emits
            // base-63 digits least significant first; a zero value yields an empty string.
            UInt64 value = UInt64.Parse(mac, System.Globalization.NumberStyles.HexNumber);
            string res = "";
            while(value>0)
            {
                Console.WriteLine("value={0}, res = {1}", value, res);
                // For example, 00000000003F (63) gives digit 0 and then 1, so the result is "01".
                res += chars[(int)(value % (UInt64)chars.Length)];
                value=value/(UInt64)chars.Length;
            }
            Console.WriteLine(res);
            return res;
        }
        public static string No2Mac(string no)
        {
            UInt64 value = 0;
            int[] charValues = new int[no.Length];
            for (int i=0; i<no.Length; i++)
            {
                char c = no[i];
                int tmpValue = 0;
                for( tmpValue = 0; tmpValue < chars.Length; tmpValue++)
                {
                    if (c == chars[tmpValue])
                    {
                        charValues[i] = tmpValue;
                        break;
                    }
                }
                // A character outside the alphabet leaves tmpValue at 63 and makes the whole
                // conversion return null.
                if (tmpValue>=chars.Length)
                {
                    return null;
                }
            }
            // Characters are read from the last one because Mac2No wrote the least significant
            // digit first, so "01" gives 1 * 63 + 0 = 63.
            for(int i= charValues.Length-1; i>=0; i-- )
            {
                value = value * (UInt64)chars.Length + (UInt64)charValues[i];
            }
            Console.WriteLine("value = {0}", value);
            // The value is rendered as lowercase hex padded to 12 digits, so 63 becomes
            // 00000000003f.
            string res = Convert.ToString((Int64)value, 16).PadLeft(12, '0');
            Console.WriteLine("res = {0}", res);
            return res;
        }


    }
}
