/*
 * Each new ComponentButtonText is copied into Text. Setting Text directly does not flow back, and
 * the null default leaves Text untouched until a value is set.
 */
using Xamarin.Forms;

namespace BelroVan.Views.Components
{
    /// <summary>
    /// A button whose caption is set through ComponentButtonText.
    /// </summary>
    public class ComponentButton : Button
    {
        public static readonly BindableProperty ComponentButtonTextProperty =
            BindableProperty.Create(nameof(ComponentButtonText), typeof(string), typeof(ComponentButton), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ComponentButton)bindable).Text = (string)newValue);

        public string ComponentButtonText
        {
            get => (string)GetValue(ComponentButtonTextProperty);
            set => SetValue(ComponentButtonTextProperty, value);
        }
    }
}
