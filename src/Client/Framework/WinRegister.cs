/*
 * Reads, writes and deletes string values under a fixed vendor path below Software, in the
 * current-user or the local-machine hive. Write, Read, DeleteKey and DeleteValue open the hive in
 * the 64-bit view on a 64-bit OS and in the 32-bit view otherwise, so a 32-bit process reaches the
 * same keys as a 64-bit one. EnumKey instead goes through Registry.CurrentUser with no view
 * choice. Values can be stored encrypted. Encrypt and Decrypt form a pair: the key comes from an
 * embedded resource text plus a random salt per value, and the salt is stored in front of the
 * ciphertext.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Galritec.Model;

namespace Galritec.Client.Framework
{
    public static class WinRegister
    {
        /// <summary>
        /// Its ASCII bytes are the AES initialization vector for both Encrypt and Decrypt. With the
        /// default 128-bit block, it must yield 16 bytes.
        /// </summary>
        private static readonly string VIKey = "<IV-PLACEHOLDER>";

        public enum WinRegLocationEnum
        {
            CurrentUser,
            LocalMachine
        }

        /// <summary>
        /// Stores the value as a string. With encrypt set, the stored text is the salt-plus-Base64
        /// form from Encrypt, so Read must be called with decrypt set to get it back. Writing under
        /// the local-machine hive normally needs administrator rights, and errors reach the caller.
        /// </summary>
        public static void Write(WinRegLocationEnum local, String key, String registry, String value, String folder, bool encrypt = false)
        {
            try
            {
                RegistryKey winRegKey = null;

                if (Environment.Is64BitOperatingSystem)
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                    }
                }
                else
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
                    }
                }

                // CreateSubKey creates each missing level, e.g. folder App and key Settings end at
                // App\Settings below the vendor key.
                var regKey = winRegKey.CreateSubKey("Software\\Único Sistemas\\" + folder + "\\" + key);

                if (regKey == null)
                {
                    throw new Exception("Não foi possível gravar no registro.");
                }

                regKey.SetValue(registry, (encrypt) ? Encrypt(value) : value);
                regKey.Flush();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns an empty string when the key is missing. A non-empty value is passed to Decrypt
        /// only when decrypt is set.
        /// </summary>
        public static String Read(WinRegLocationEnum local, String key, String registry, String folder, bool decrypt = false)
        {
            var got = "";
            try
            {
                RegistryKey winRegKey = null;
                RegistryKey registryKey = null;

                if (Environment.Is64BitOperatingSystem)
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                    }
                }
                else
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
                    }
                }

                registryKey = winRegKey.OpenSubKey("Software\\Único Sistemas\\" + folder + "\\" + key, RegistryKeyPermissionCheck.ReadSubTree);

                if (registryKey == null)
                {
                    return "";
                }

                // The default of "" covers a missing value name. ToString turns non-string data
                // into text, e.g. a DWORD 5 becomes "5".
                got = registryKey.GetValue(registry, "").ToString();

                if (decrypt && !got.IsNullOrEmpty())
                {
                    Decrypt(ref got);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (got);
        }

        /// <summary>
        /// Lists the value names of the key, not its subkeys, and returns an empty list when the
        /// key is missing.
        /// </summary>
        public static List<String> EnumKey(String key, String folder)
        {
            var registryKey = Registry.CurrentUser.OpenSubKey("Software\\Único Sistemas\\" + folder + "\\" + key);

            if (registryKey == null)
            {
                return (new List<String>());
            }

            return (new List<String>(registryKey.GetValueNames()));
        }

        /// <summary>
        /// Removes every value of the key and then the key itself. A missing key returns without
        /// error.
        /// </summary>
        public static void DeleteKey(WinRegLocationEnum local, String key, String folder)
        {
            try
            {
                RegistryKey winRegKey = null;
                RegistryKey registryKey = null;

                if (Environment.Is64BitOperatingSystem)
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                    }
                }
                else
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
                    }
                }
                registryKey = winRegKey.OpenSubKey("Software\\Único Sistemas\\" + folder + "\\" + key, RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (registryKey == null)
                {
                    return;
                }

                var valueNames = registryKey.GetValueNames();

                foreach (var valueName in valueNames)
                {
                    registryKey.DeleteValue(valueName);
                }

                // Passing false ignores a missing key, but DeleteSubKey still throws if the key
                // has subkeys of its own.
                winRegKey.DeleteSubKey("Software\\Único Sistemas\\" + folder + "\\" + key, false);
                winRegKey.Flush();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes one value if the key exists; a missing key or value is not an error.
        /// </summary>
        public static void DeleteValue(WinRegLocationEnum local, String key, String value, String folder = "")
        {
            try
            {
                RegistryKey winRegKey = null;
                RegistryKey registryKey = null;

                if (Environment.Is64BitOperatingSystem)
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                    }
                }
                else
                {
                    if (local == WinRegLocationEnum.LocalMachine)
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    }
                    else
                    {
                        winRegKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
                    }
                }

                registryKey = winRegKey.OpenSubKey("Software\\Único Sistemas\\" + folder + "\\" + key, RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (registryKey != null)
                {
                    registryKey.DeleteValue(value, false);

                    registryKey.Flush();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The UTF-8 text of this resource is the password for key derivation. Replacing the
        /// resource makes every stored encrypted value unreadable.
        /// </summary>
        private static String GetKey()
        {
            using (Stream file = Assembly.GetExecutingAssembly().GetManifestResourceStream("Galritec.Client.Framework.SignKeyPublic.xml"))
            {
                var bytes = new byte[file.Length];
                file.Read(bytes, 0, bytes.Length);
                return (Encoding.UTF8.GetString(bytes));
            }
        }

		public static String Encrypt(String sourceText)
		{
		    // The salt is a random file name padded and cut to 8 characters. Decrypt strips
		    // exactly 8 characters, so this length must stay 8.
		    String keyStr = GetKey(),
		           saltStr = Path.GetRandomFileName().PadCenter(8, 'x').Left(8);

		    var clearBytes = Encoding.UTF8.GetBytes(sourceText);
		    byte[] encryptedBytes;
		    using (var aes = new RijndaelManaged())
		    {
		        // Rfc2898DeriveBytes, with its default 1000 SHA-1 iterations, turns the resource
		        // text and the salt into a 32-byte key for AES-256.
		        var cryptoKey = new Rfc2898DeriveBytes(keyStr, Encoding.ASCII.GetBytes(saltStr)).GetBytes(32);
		        aes.Mode = CipherMode.CBC;
		        // Zero padding fills the last 16-byte block with zero bytes. For example, "abc"
		        // becomes one 16-byte block, 24 Base64 characters, and 32 stored characters with
		        // the salt. Decrypt uses no padding and trims trailing NULs to undo this, so a
		        // value that itself ends in NUL characters loses them.
		        aes.Padding = PaddingMode.Zeros;

		        using (var encryptor = aes.CreateEncryptor(cryptoKey, Encoding.ASCII.GetBytes(VIKey)))
		        using (var memoryStream = new MemoryStream())
		        {
		            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
		            {
		                cryptoStream.Write(clearBytes, 0, clearBytes.Length);
		                cryptoStream.FlushFinalBlock();
		                // The array is taken after FlushFinalBlock so that the final padded block
		                // is included.
		                encryptedBytes = memoryStream.ToArray();
		                cryptoStream.Close();
		            }
		            memoryStream.Close();
                }
		    }

		    return saltStr + Convert.ToBase64String(encryptedBytes);
		}

		public static bool Decrypt(ref string sourceText)
		{
		    try
		    {
                // The first 8 characters are the salt, and the rest must be Base64 that decodes to
                // a whole number of 16-byte blocks.
                String keyStr = GetKey(),
                saltStr = sourceText.Left(8);

                sourceText = sourceText.Remove(0, 8);

                var encryptedBytes = Convert.FromBase64String(sourceText);
                var cryptoKey = new Rfc2898DeriveBytes(keyStr, Encoding.ASCII.GetBytes(saltStr)).GetBytes(32);
                using (var aes = new RijndaelManaged())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.None;

                    using (var memoryStream = new MemoryStream(encryptedBytes))
                    using (var decryptor = aes.CreateDecryptor(cryptoKey, Encoding.ASCII.GetBytes(VIKey)))
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {

                            // With no padding, the plaintext is no longer than the ciphertext, so
                            // a buffer of that size holds it.
                            var clearBytes = new byte[encryptedBytes.Length];
                            var decryptedCount = cryptoStream.Read(clearBytes, 0, clearBytes.Length);
                            cryptoStream.Close();

                            sourceText = Encoding.UTF8.GetString(clearBytes, 0, decryptedCount).TrimEnd("\0".ToCharArray());
                        }
                        memoryStream.Close();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, e.g. text shorter than 8 characters or invalid Base64, returns
                // false instead of throwing.
                return false;
            }
        }
    }
}
