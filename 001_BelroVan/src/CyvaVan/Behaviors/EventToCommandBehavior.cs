namespace CyvaVan.Behaviors
{
    /// <summary>
    /// The app's XAML names the behavior under this namespace; it is the toolkit's
    /// EventToCommandBehavior.
    /// </summary>
    public class EventToCommandBehavior : Xamarin.CommunityToolkit.Behaviors.EventToCommandBehavior
    {
    }
}
