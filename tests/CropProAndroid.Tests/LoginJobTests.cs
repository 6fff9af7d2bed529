/*
 * Drives the app's login job end to end through its text view. Each TextViewApp starts the host as
 * a separate dotnet process on a new data folder, with its server address set to the shared
 * Servers replacement. A background thread copies the process's output into one buffer. Act reads
 * the latest screen from that buffer, finds the numbered line that shows a target, writes a
 * command to standard input, and waits for text to appear after what was already there. The test
 * runs two instances in turn, so the second starts with no local data and must get the user and
 * farm from the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Server.Tests;
using Xunit;

namespace CropProAndroid.Tests
{
    /// <summary>The login job as the README starts the app (host/, its text view), against the back end's replacement.</summary>
    [Collection("Servers")]
    public class LoginJobTests
    {
        [Fact]
        public void A_new_user_signs_up_syncs_and_gets_the_farm_back_on_a_fresh_data_folder()
        {
            // Twelve hex digits of a new GUID give each run a user the server has not seen. The
            // farm name reuses six of those characters, skipping the leading "u", so the farm's
            // button can be found later.
            string user = "u" + Guid.NewGuid().ToString("N").Substring(0, 12) + "@example.com", farm = "Farm " + user.Substring(1, 6);
            using (var app = new TextViewApp())
            {
                app.Act("tap", "Sign up here");
                // Targets match any screen line that contains them, and the first numbered match
                // wins. That is why the first password entry is written as "[entry] Password:", so
                // it is told apart from "Repeat Password:".
                foreach (var (field, text) in new[] { ("[entry] Email:", user), ("[entry] Password:", "Secret123!"), ("Repeat Password:", "Secret123!"),
                    ("First Name:", "Ann"), ("Last Name:", "Smith"), ("Farm Name:", farm), ("Location:", "Saskatoon") })
                {
                    app.Act("type", field, text);
                }
                app.Act("pick", "Select Country:", "Canada");
                // These taps wait for a named text rather than the default "> " prompt, within
                // Wait's time limit.
                app.Act("tap", "[button] Sign Up", until: "Licence Agreement");
                app.Act("tap", "[button] Accept", until: "[button] " + farm);
                app.Act("tap", "[button] Sync", until: "Sync Complete");
            }
            // This instance has its own new data folder. Its login must therefore go through the
            // server: the wrong password is refused first, then the right one leads back to the
            // synced farm.
            using (var app = new TextViewApp())
            {
                app.Act("type", "Username or Email:", user);
                app.Act("type", "[entry] Password:", "Wrong123!");
                app.Act("tap", "[button] Log in", until: "Unable to log in with specified Username/Password.");
                // A null target gives "answer  Okay". Act collapses the double space to "answer
                // Okay", which dismisses the error message.
                app.Act("answer", null, "Okay");
                app.Act("type", "[entry] Password:", "Secret123!");
                app.Act("tap", "[button] Log in", until: "Licence Agreement");
                app.Act("tap", "[button] Accept", until: "[button] " + farm);
            }
        }

        /// <summary>
        /// The app in its own process and a fresh data folder, started as the README's start command
        /// does, with its server address set to the replacement; its text view is driven line by line.
        /// </summary>
        sealed class TextViewApp : IDisposable
        {
            readonly Process process;
            /// <summary>
            /// Everything the app has printed so far. The reader thread and Text share it, so every
            /// access locks on it.
            /// </summary>
            readonly StringBuilder output = new StringBuilder();
            /// <summary>
            /// Passed to the app as ANDROID_DATA and deleted in Dispose.
            /// </summary>
            readonly string data = Path.Combine(Path.GetTempPath(), "croppro-login-" + Guid.NewGuid().ToString("N"));

            public TextViewApp()
            {
                var bin = new DirectoryInfo(AppContext.BaseDirectory);
                // Climbs five folders from the test's bin/<configuration>/<framework> folder to
                // the repository root. It then reuses the same configuration and framework folder
                // names under host/bin.
                string host = Path.Combine(bin.FullName, "../../../../../host/bin", bin.Parent.Name, bin.Name, "Host.dll");
                var start = new ProcessStartInfo("dotnet", "\"" + host + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
                start.Environment["ANDROID_DATA"] = data;
                start.Environment["CROPPRO_SERVER"] = Servers.Address;
                process = Process.Start(start);
                // Output is read continuously so Wait can poll the buffer while the app runs. The
                // loop ends when Read returns 0 at the end of the stream.
                new Thread(() =>
                {
                    var buffer = new char[4096];
                    for (int n; (n = process.StandardOutput.Read(buffer, 0, buffer.Length)) > 0;)
                    {
                        lock (output) output.Append(buffer, 0, n);
                    }
                }) { IsBackground = true }.Start();
                // The constructor returns only once the login page header has appeared.
                Wait(0, "== LoginPage ==");
            }

            /// <summary>Does "verb N text" on the current screen's line that shows the target, then waits for until (by default the next screen).</summary>
            public void Act(string verb, string target, string text = "", string until = "> ")
            {
                // screen is the text from the last "== " header onward, which is the most recent
                // screen. all's length becomes Wait's start, so output from earlier screens cannot
                // satisfy until.
                string all = Text(), screen = all.Substring(all.LastIndexOf("== ", StringComparison.Ordinal));
                // Takes the leading number from a matching line shaped like "  12 [entry] ...".
                // The result is null when no such line matches, and "" for a null target, which
                // passes the check below.
                string number = target == null ? "" : screen.Split('\n').Where(l => l.Contains(target)).Select(l => Regex.Match(l, @"^\s*(\d+) \[").Groups[1].Value).FirstOrDefault(n => n != "");
                Assert.True(number != null, target + " is not on the screen:\n" + screen);
                process.StandardInput.WriteLine((verb + " " + number + " " + text).Replace("  ", " "));
                Wait(all.Length, until);
            }

            string Text()
            {
                lock (output) return output.ToString();
            }

            void Wait(int from, string until)
            {
                // Polls every 100 ms, up to 900 times (about 90 s). It then asserts, so a timeout
                // fails with the new output in its message.
                for (int i = 0; i < 900 && !Text().Substring(from).Contains(until); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.True(Text().Substring(from).Contains(until), "no \"" + until + "\" in:\n" + Text().Substring(from));
            }

            public void Dispose()
            {
                // Asks the app to quit and kills its process tree if it is still running after 10
                // s. The data folder is removed only after that.
                process.StandardInput.WriteLine("quit");
                if (!process.WaitForExit(10000))
                {
                    process.Kill(true);
                }
                Directory.Delete(data, true);
            }
        }
    }
}
