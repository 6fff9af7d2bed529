// Stand-in for Mono.Android's Android.App: activities with their lifecycle (run by StartActivity on
// the main looper, newest on top; a NoHistory activity is finished once another covers it; when the
// last one finishes the main looper quits, as the app leaves the screen), services, notifications
// (kept in the manager's list) and the attributes that go into the manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        public static Context Context { get; } = Start();

        /// <summary>
        /// As the Android runtime does when the app's process starts, HOME becomes the app's own
        /// files folder (data/PACKAGE/files under ANDROID_DATA, by default under the user's local
        /// application data) and the Personal folder (HOME/Documents on .NET 8 and later, which
        /// GetFolderPath answers only when it exists) is where the app keeps its files.
        /// </summary>
        static Context Start()
        {
            var application = new Application();
            string data = System.Environment.GetEnvironmentVariable("ANDROID_DATA")
                ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "android");
            string files = Path.Combine(data, "data", application.PackageName, "files");
            Directory.CreateDirectory(Path.Combine(files, "Documents"));
            System.Environment.SetEnvironmentVariable("HOME", files);
            return application;
        }
    }

    public class Activity : ContextWrapper
    {
        static readonly List<Activity> stack = new List<Activity>();
        readonly LinearLayout content;
        bool finished;

        public Activity()
        {
            content = new LinearLayout(this);
        }

        public Intent Intent { get; set; }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        internal static void Launch(Intent intent)
        {
            Activity below = stack.Count > 0 ? stack[stack.Count - 1] : null;
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            stack.Add(activity);
            activity.OnCreate(null);
            if (!activity.finished)
            {
                activity.OnStart();
                activity.OnResume();
            }
            // Android pauses the activity below before the new one's onCreate, onStart and
            // onResume run, and then stops it. Here the new one is created and resumed first, the
            // one below is paused afterwards, and no onStop is ever called.
            if (below != null && !below.finished)
            {
                below.OnPause();
                if (below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    below.Finish();
                }
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            if (finished)
            {
                return;
            }
            finished = true;
            bool wasTop = stack.Count > 0 && stack[stack.Count - 1] == this;
            stack.Remove(this);
            // On Android, finish only asks for the activity to close, and onPause and onDestroy
            // come later on the main thread. Here OnDestroy runs at once inside Finish, the
            // finishing activity gets no OnPause, and the activity it uncovers gets only OnResume.
            OnDestroy();
            if (stack.Count == 0)
            {
                Looper.MainLooper?.Quit();
            }
            else if (wasTop)
            {
                stack[stack.Count - 1].OnResume();
            }
        }

        public void FinishAffinity()
        {
            foreach (Activity activity in stack.ToArray())
            {
                activity.Finish();
            }
        }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            // The feature is ignored and true always comes back. Android reports whether the
            // feature is supported, and throws if this is called after content has been set.
            return true;
        }

        public void SetContentView(int layoutResID)
        {
            content.RemoveAllViews();
            content.AddView(LayoutInflater.Inflate(layoutResID, content, false));
        }

        public T FindViewById<T>(int id) where T : View
        {
            return content.FindViewById<T>(id);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public abstract class Service : ContextWrapper
    {
    }

    public class Dialog : Java.Lang.Object
    {
    }

    public class DatePickerDialog : Dialog
    {
        /// <summary>
        /// Every argument is dropped and the dialog keeps nothing, so OnDateSet is never called.
        /// Android's dialog keeps the listener and the starting date.
        /// </summary>
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth)
        {
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(Android.Widget.DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    public class DialogFragment : Java.Lang.Object
    {
        public Activity Activity { get; set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog();
        }
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public Dictionary<int, Notification> Active { get; } = new Dictionary<int, Notification>();

        public static NotificationManager FromContext(Context context)
        {
            return (NotificationManager)context.GetSystemService(Context.NotificationService);
        }

        public void Notify(int id, Notification notification)
        {
            Active[id] = notification;
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // Context, request code and flags are ignored, so OneShot has no effect and each call
            // gives a new object. Android matches and reuses pending intents by request code and
            // intent, and the flags change that.
            return new PendingIntent { Intent = intent };
        }
    }
}
