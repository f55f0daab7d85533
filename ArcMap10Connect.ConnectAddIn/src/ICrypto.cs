namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that provides encryption and decryption services.
    /// </summary>
    public interface ICrypto
    {
        /// <summary>
        /// Encrypts plain text.
        /// </summary>
        /// <param name="clearText">Plain text string.</param>
        /// <returns>Encrypted string.</returns>
        string Encrypt(string clearText);

        /// <summary>
        /// Encrypts a substitution of the plain text.
        /// </summary>
        /// <param name="clearData">Plain text string as a sequence of bytes.</param>
        /// <param name="key">Encrypted key value as a sequence of bytes.</param>
        /// <param name="iv">Initialization vector as a sequence of bytes.</param>
        /// <returns>Encrypted data as a sequence of bytes.</returns>
        byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv);

        /// <summary>
        /// Decrypts encrypted text.
        /// </summary>
        /// <param name="cipherText">Encrypted text.</param>
        /// <returns>Plain text string.</returns>
        string Decrypt(string cipherText);

        /// <summary>
        /// Decrypts encrypted data.
        /// </summary>
        /// <param name="cipherData">Encrypted data.</param>
        /// <param name="key">Encrypted key value as a sequence of bytes.</param>
        /// <param name="iv">Initialization vector as a sequence of bytes.</param>
        /// <returns>Decrypted data as a sequence of bytes.</returns>
        byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv);

        /// <summary>
        /// Computes a hash of message keyed by key. It returns raw bytes rather than text, so a
        /// caller that needs a string must encode the result itself.
        /// </summary>
        byte[] ComputeHash(string message, string key);
    }
}
