namespace RenraTec.Models.Messaging
{
    // the specific application messaging code runs in
    public interface IMessagingApp
    {
        /// <summary>
        /// Called to tell the app there are updates to display.
        /// </summary>
        void NotifyApp();
    }
}
