using ArcMap10Connect.ConnectAddIn;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class CryptoTests
    {
        // The cipher text is kept in the ASCII settings file and decrypted by another instance.
        [Fact]
        public void EncryptedTextDecryptsBackAndIsNotTheClearText()
        {
            const string clearText = "pässwörd ✓";
            string cipherText = new Crypto().Encrypt(clearText);

            Assert.NotEqual(clearText, cipherText);
            Assert.Equal(clearText, new Crypto().Decrypt(cipherText));
        }
    }
}
