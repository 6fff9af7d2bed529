/*
 * An Editor that calls InvalidateMeasure on every text change, so its layout size is recalculated
 * as the content grows or shrinks.
 */
using Xamarin.Forms;

namespace BelroVan.Views.Components
{
    public class ExpandableEditor : Editor
    {
        public ExpandableEditor()
        {
            TextChanged += OnTextChanged;
        }
        ~ExpandableEditor()
        {
            TextChanged -= OnTextChanged;
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            InvalidateMeasure();
        }
    }
}
