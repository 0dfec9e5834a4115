/*
 * Loads appsettings.json from the program's base directory and initialises the process-wide
 * BaseAppGlobal with it. It then prints the configured super user name and round-trips each
 * command-line argument through Encryption.Encrypt and Decrypt.
 */
using KeyBLib;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;

namespace KeyBLib.Example
{
    public class Program
    {
        public static int Main(string[] args)
        {
            var configuration = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();
            // Init runs before any Encryption call, because the tests show that the cipher text
            // depends on the configuration passed to Init. On failure the error text is printed
            // and the exit code is 1.
            if (!BaseAppGlobal.Instance().Init(new LoggerFactory(), configuration, out string error))
            {
                Console.WriteLine("Init failed: " + error);
                return 1;
            }
            Console.WriteLine("Super user: " + BaseAppGlobal.Instance().SuperUserName);
            foreach (var text in args)
            {
                var encrypted = Encryption.Encrypt(text);
                // Each argument is printed as the original, the cipher text and the decrypted
                // text, so any difference between the first and last shows a failed round trip.
                Console.WriteLine(text + " -> " + encrypted + " -> " + Encryption.Decrypt(encrypted));
            }
            return 0;
        }
    }
}
