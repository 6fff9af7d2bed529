/*
 * Hides a Label whose Text is null, empty or only whitespace. While attached, it listens to the
 * label's PropertyChanged events and recomputes IsVisible each time Text changes, so text already
 * set before attaching is not checked until the next change.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace BelroVan.Behaviors
{
    public class HideEmptyLabelBehavior : Xamarin.Forms.Behavior<Label>
    {
        protected override void OnAttachedTo(Label label)
        {
            base.OnAttachedTo(label);
            label.PropertyChanged += Label_OnPropertyChanged;
        }

        protected override void OnDetachingFrom(Label label)
        {
            base.OnDetachingFrom(label);
            label.PropertyChanged -= Label_OnPropertyChanged;
        }

        void Label_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties are ignored, which also stops the IsVisible change made
            // below from looping back here.
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                UpdateVisibility(sender as Label);
            }
        }

        void UpdateVisibility(Label label)
        {
            if (label != null)
            {
                label.IsVisible = !string.IsNullOrWhiteSpace(label.Text);
            }
        }
    }
}
