using Xamarin.Forms;

namespace BelroVan.Views.Components
{
    /// <summary>
    /// A button with no background of its own.
    /// </summary>
    public class TransparentButton : Button
    {
        public TransparentButton()
        {
            BackgroundColor = Color.Transparent;
        }
    }
}
