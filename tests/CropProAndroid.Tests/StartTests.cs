/*
 * Starts the Android app as the launcher would, from a thread that becomes the main looper, then
 * polls FormsTextView's text rendering of the current screen until a button appears. ANDROID_DATA
 * first points at a new temporary folder, so the app has no earlier data. The thread is a
 * background thread, so the endless Looper.Loop does not keep the test process alive.
 */
using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using CropPro_Android.Screens;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace CropProAndroid.Tests
{
    /// <summary>The app as a phone starts it: the launcher starts SplashActivity, which starts MainActivity.</summary>
    public class StartTests
    {
        [Fact]
        public void Splash_starts_the_app_on_its_login_page()
        {
            Environment.SetEnvironmentVariable("ANDROID_DATA", Path.Combine(Path.GetTempPath(), "croppro-android-" + Guid.NewGuid().ToString("N")));
            var started = new ManualResetEventSlim();
            new Thread(() =>
            {
                Looper.PrepareMainLooper();
                Application.Context.StartActivity(new Intent(Application.Context, typeof(SplashActivity)));
                started.Set();
                Looper.Loop();
            }) { IsBackground = true }.Start();
            started.Wait();

            string screen = "";
            // Up to 300 polls of 100 ms each, about 30 s.
            for (int i = 0; i < 300 && !screen.Contains("[button]"); i++)
            {
                Thread.Sleep(100);
                screen = FormsTextView.Show();
            }

            Assert.StartsWith("== LoginPage ==", screen);
            Assert.Contains("[entry] Username or Email: ", screen);
            Assert.Contains("[entry] Password: ", screen);
            Assert.Contains("[button]", screen);
        }
    }
}
