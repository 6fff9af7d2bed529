namespace BelroVan
{
    /// <summary>
    /// The app's one event hub (CREventSource raises its named events here): a shared
    /// Xamarin.Forms WeakEventManager, so listeners do not keep their sources alive.
    /// </summary>
    public static class WeakEventManager
    {
        static readonly Xamarin.Forms.WeakEventManager manager = new Xamarin.Forms.WeakEventManager();

        public static void HandleEvent(object sender, object args, string eventName)
        {
            manager.HandleEvent(sender, args, eventName);
        }
    }
}
