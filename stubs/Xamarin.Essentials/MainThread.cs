// Stands in for Xamarin.Essentials' MainThread (the served package throws on this platform):
// hands the action to Xamarin.Forms' main-thread queue.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
    }
}
