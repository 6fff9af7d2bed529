/*
 * Makes sure the back-end servers are reachable at one HTTPS address before the server tests run.
 * If the address does not answer, the start verb of the repository's server script runs, and the
 * fixture records that it did. Dispose then stops only servers this fixture started. xUnit creates
 * one instance for the "Servers" collection and disposes it after the collection's tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The back end's replacement and S3 as .ci/run starts them (stubs/Server/run-servers.sh);
    /// started here, and stopped after, when they are not running yet.
    /// </summary>
    public sealed class Servers : IDisposable
    {
        /// <summary>
        /// Host and port only; BaseURL adds the https scheme.
        /// </summary>
        public static readonly string Address = Environment.GetEnvironmentVariable("SERVER_ADDRESS") ?? "localhost:5443";
        public string BaseURL => "https://" + Address;
        /// <summary>
        /// Keeps already-running servers alive after the tests.
        /// </summary>
        readonly bool started;

        public Servers()
        {
            if (!Answers())
            {
                Script("start");
                started = true;
            }
        }

        /// <summary>
        /// Any exception, such as a refused connection or a certificate error, counts as not
        /// answering.
        /// </summary>
        bool Answers()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    return client.GetAsync(BaseURL + "/").Result.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        static void Script(string verb)
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test binaries' folder until it reaches the folder holding the
            // solution file.
            while (!File.Exists(Path.Combine(dir, "CropPro.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            using (Process process = Process.Start("bash", Path.Combine(dir, "stubs", "Server", "run-servers.sh") + " " + verb))
            {
                // Waits for the script itself to exit before the tests go on.
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
            if (started)
            {
                Script("stop");
            }
        }
    }

    /// <summary>
    /// Ties the fixture to the collection name used by both test classes.
    /// </summary>
    [CollectionDefinition("Servers")]
    public class ServersCollection : ICollectionFixture<Servers> { }
}
