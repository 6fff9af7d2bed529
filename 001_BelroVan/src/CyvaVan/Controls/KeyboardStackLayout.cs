/*
 * Subclasses StackLayout without adding any behavior; its constructor does nothing beyond the
 * base.
 */
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;

namespace CyvaVan.Controls
{
    public class KeyboardStackLayout : StackLayout
    {
        public KeyboardStackLayout()
        {
        }
    }
}
