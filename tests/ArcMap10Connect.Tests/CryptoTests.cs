using System.Linq;
using ArcMap10Connect.ConnectAddIn;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class CryptoTests
    {
        // The cipher text is kept in the ASCII settings file and decrypted by another instance.
        [Theory]
        [InlineData("s3cret pass")]
        [InlineData("")]
        [InlineData("pässwörd ✓")]
        public void EncryptedTextDecryptsBackAndIsNotTheClearText(string clearText)
        {
            string cipherText = new Crypto().Encrypt(clearText);

            Assert.NotEqual(clearText, cipherText);
            Assert.True(cipherText.All(c => c < 128), cipherText);
            Assert.Equal(clearText, new Crypto().Decrypt(cipherText));
        }
    }
}
