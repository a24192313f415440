using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Obtevia
{
    /// <summary>
    /// Flags passed to the auth client's SignIn; when SilentOnly is set, PromptLogin is ignored.
    /// </summary>
    public class SignInOptions
    {
        /// <summary>
        /// Will only sign in with the refresh token, ignoring any token from the memory. <br/>
        /// Will not always refresh the access <br/>
        /// This is intended to be used when we want to check if the user is signed in without opening the browser <br/>
        /// </summary>
        public bool SilentOnly { get; set; }

        /// <summary>
        /// Will open the browser with the sign up page
        /// </summary>
        public bool SignUp { get; set; }

        /// <summary>
        /// Forcefully go though the login process even if there is an existing token <br/>
        /// SilentOnly overrides this value
        /// </summary>
        public bool PromptLogin { get; set; }

        /// <summary>
        /// Ignore the access token
        /// </summary>
        public bool IgnoreCache { get; set; }
    }

    /// <summary>
    /// Each key is stored as one file in the storage folder, holding a plain random IV followed by
    /// the AES ciphertext of the text.
    /// </summary>
    public class SecureStorage
    {
        private readonly string _secureStoragePath;

        private readonly byte[] _savedKey = Encoding.ASCII.GetBytes("REPLACE_WITH_KEY");

        public SecureStorage(string secureStoragePath)
        {
            _secureStoragePath = secureStoragePath;
            // Creates the folder up front; this does nothing if it already exists.
            Directory.CreateDirectory(_secureStoragePath);
        }

        public string GetValue(string key)
        {
            // The key is used as the file name, so it must be a valid file name.
            return ReadFile(QPath.Combine(_secureStoragePath, key));
        }

        public void SetValue(string key, string value)
        {
            WriteFile(QPath.Combine(_secureStoragePath, key), value);
        }

        /// <summary>
        /// Returns null if the file is missing, shorter than an IV, or fails to decrypt or decode;
        /// callers can't tell these cases apart.
        /// </summary>
        private string ReadFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            using var fileStream = new FileStream(filePath, FileMode.Open);
            var aes = Aes.Create();
            // The IV length comes from a new Aes instance (16 bytes for AES), matching the IV that
            // WriteFile puts at the start of the file.
            var iv = new byte[aes.IV.Length];
            var numBytesToRead = aes.IV.Length;
            if (fileStream.Read(iv, 0, numBytesToRead) != numBytesToRead)
            {
                return null;
            }

            try
            {
                // Decryption starts right after the IV, where the stream position now sits.
                using var cryptoStream = new CryptoStream(fileStream, aes.CreateDecryptor(_savedKey, iv), CryptoStreamMode.Read);
                using var reader = new StreamReader(cryptoStream);
                return reader.ReadToEnd();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each new Aes instance has a fresh random IV, so the same text encrypts differently on
        /// every write; FileMode.Create truncates any old file.
        /// </summary>
        private void WriteFile(string filePath, string text)
        {
            var aes = Aes.Create();
            var encryptedData = aes.IV;

            using var fileStream = new FileStream(filePath, FileMode.Create);
            // The IV must go first and stay unencrypted, because ReadFile reads it back from the
            // start before decrypting.
            fileStream.Write(encryptedData, 0, encryptedData.Length);

            using var cryptoStream = new CryptoStream(fileStream, aes.CreateEncryptor(_savedKey, aes.IV), CryptoStreamMode.Write);
            // The writer and crypto stream close before the file stream, which flushes the final
            // padded block; closing the file first would drop it.
            using var writer = new StreamWriter(cryptoStream);
            writer.Write(text);
        }
    }
}
