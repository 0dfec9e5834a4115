/*
 * Tests the process-wide BaseAppGlobal and Encryption. Each test first re-initialises the
 * singleton from an in-memory configuration through the shared Init helper. The tests then check
 * Init's error for a null factory, caching and expiry of the super user name, timed cache items, a
 * fixed encryption reference value, and keys longer than 24 characters.
 */
using KeyBLib;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace KeyBLib.Tests
{
    // BaseAppGlobal is one instance for the process: every test that uses it stays in this class.
    public class BaseAppGlobalTests
    {
        /// <summary>
        /// Re-initialises the shared instance with the given key so each test runs on its own
        /// settings whatever ran before. It asserts success with an empty error and returns the
        /// configuration so a test can change values afterwards.
        /// </summary>
        private static IConfigurationRoot Init(string desKey)
        {
            var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["SuperUser:UserName"] = "admin",
                ["DES:KEY"] = desKey,
                ["DES:IV"] = "iv",
            }).Build();
            Assert.True(BaseAppGlobal.Instance().Init(new LoggerFactory(), configuration, out string error));
            Assert.Equal(string.Empty, error);
            return configuration;
        }

        [Fact]
        public void InitSucceedsWithALoggerFactoryAndFailsWithTheMessageForANullOne()
        {
            var configuration = Init("KeyBLib-secret");
            // With a null logger factory, Init returns false and the error text mentions the
            // factory.
            Assert.False(BaseAppGlobal.Instance().Init(null, configuration, out string error));
            Assert.Contains("factory", error);
        }

        [Fact]
        public void SuperUserNameIsCachedUntilSetExpire()
        {
            var configuration = Init("KeyBLib-secret");
            Assert.Equal("admin", BaseAppGlobal.Instance().SuperUserName);
            // Changing the configuration does not alter SuperUserName yet. The next read still
            // returns admin until SetExpire drops the cached entry under
            // BaseAPPConst.KeySuperUserName, after which the name is read again and is root.
            configuration["SuperUser:UserName"] = "root";
            Assert.Equal("admin", BaseAppGlobal.Instance().SuperUserName);
            BaseAppGlobal.Instance().SetExpire(BaseAPPConst.KeySuperUserName);
            Assert.Equal("root", BaseAppGlobal.Instance().SuperUserName);
        }

        [Fact]
        public void ItemSetForATimeSpanIsGoneAfterItWhileAKeptOneStays()
        {
            Init("KeyBLib-secret");
            BaseAppGlobal.Instance().SetCacheItem("short", 1, TimeSpan.FromMilliseconds(200));
            BaseAppGlobal.Instance().SetCacheItem("kept", 2);
            Assert.True(BaseAppGlobal.Instance().TryGetValue("short", out int value));
            Assert.Equal(1, value);
            // The sleep of 1000 ms is five times the 200 ms lifetime, which leaves room for timer
            // delay. The item set without a time span is still present afterwards.
            Thread.Sleep(1000);
            Assert.False(BaseAppGlobal.Instance().TryGetValue("short", out value));
            Assert.True(BaseAppGlobal.Instance().TryGetValue("kept", out value));
            Assert.Equal(2, value);
        }

        [Fact]
        public void EncryptMatchesTheReferenceAndDecryptReadsItBack()
        {
            Init("KeyBLib-secret");
            var encrypted = Encryption.Encrypt("hello world");
            // The expected value is fixed for this key and the iv setting. The three-argument
            // Decrypt takes the key and iv as arguments instead of reading them from
            // configuration.
            Assert.Equal("kZeZyIpl+jIt9F3Kc18JOg==", encrypted);
            Assert.Equal("hello world", Encryption.Decrypt(encrypted));
            Assert.Equal("hello world", Encryption.Decrypt(encrypted, "KeyBLib-secret", "iv"));
        }

        [Fact]
        public void AKeyLongerThan24IsCutToItsFirst24()
        {
            // The configured key has 28 characters, and decrypting with only its first 24 reads
            // the text back, so the characters after the 24th make no difference.
            Init("0123456789abcdefghijklmnTAIL");
            var encrypted = Encryption.Encrypt("hello world");
            Assert.Equal("hello world", Encryption.Decrypt(encrypted, "0123456789abcdefghijklmn", "iv"));
        }
    }
}
