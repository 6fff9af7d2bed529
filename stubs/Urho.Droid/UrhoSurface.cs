// Stands in for UrhoSharp's Android surface (Urho.Droid). The placeholder is a plain view that draws
// nothing; Show creates the app and runs its loop (Start, then frame updates) on a background thread.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Views;

namespace Urho.Droid
{
    public static class UrhoSurface
    {
        public static UrhoSurfacePlaceholder CreateSurface(Activity activity) => new UrhoSurfacePlaceholder(activity);
    }

    public class UrhoSurfacePlaceholder : View
    {
        public UrhoSurfacePlaceholder(Android.Content.Context context) : base(context) { }

        public Application Application { get; private set; }

        public Task<Application> Show(Type applicationType, ApplicationOptions options, bool finishActivityOnExit = false)
        {
            Application = (Application)Activator.CreateInstance(applicationType, options);
            var app = Application;
            Task.Run(() => app.Run());
            return Task.FromResult(app);
        }
    }
}
