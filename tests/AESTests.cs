using System.Security.Cryptography;
using System.Text;
using SmartKey;
using Xunit;

namespace SmartKey.Tests
{
    public class AESTests
    {
        // The key as MainWindow.GetPasswordBytes makes it; MainWindow itself is a WPF window and
        // cannot be loaded here.
        private static byte[] PasswordBytes()
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes("SmartKey phrase key"));
        }

        [Theory]
        [InlineData("my phrase, 密碼 + {x}")]
        [InlineData("")]
        public void A_phrase_comes_back_whole(string phrase)
        {
            string cipher = AES.Encrypt(phrase, PasswordBytes());

            Assert.NotEqual(phrase, cipher);
            Assert.Equal(phrase, AES.Decrypt(cipher, PasswordBytes()));
        }

        [Fact]
        public void Another_key_does_not_give_the_phrase_back()
        {
            string cipher = AES.Encrypt("my phrase", PasswordBytes());
            byte[] other = SHA256.HashData(Encoding.UTF8.GetBytes("another key"));

            string result = null;
            try
            {
                result = AES.Decrypt(cipher, other);
            }
            catch (CryptographicException)
            {
            }
            Assert.NotEqual("my phrase", result);
        }
    }
}
