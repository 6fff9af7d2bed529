/*
 * Grid subclass whose empty constructor adds no layout or behavior.
 */
using Xamarin.Forms;
using BelroVan.Helper;

namespace BelroVan.Views.Components
{
    public class KeyboardView : Grid
    {
        public KeyboardView()
        {
        }
    }
}
