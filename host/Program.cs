// The short example that plays Android's part here: it makes this thread the app's main thread,
// starts the head's launcher activity (the one marked MainLauncher, SplashActivity) as Android does
// when the app's icon is tapped, and runs the text view of the screen on standard input and output.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Looper.PrepareMainLooper();
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) =>
            {
                Console.WriteLine("app error: " + e.Exception);
                e.Handled = true;
            };
            Launch();
            FormsTextView.Run(Console.In, Console.Out);
        }

        /// <summary>Starts the activity that the head's manifest names as its launcher.</summary>
        public static void Launch()
        {
            Type launcher = Assembly.Load("CropProAndroid").GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Application.Context.StartActivity(new Intent(Application.Context, launcher));
        }
    }
}
