/*
 * A self-contained layer row whose four bindable properties feed controls built in the
 * constructor. Each inner binding takes the view itself as its source, so setting LabelText,
 * LayerVisible, Command or CommandParameter from outside updates the label, check box and tap
 * recognizer whatever their BindingContext is. The check box only shows state, and the command
 * decides what a tap does.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace CyvaVan.Pages
{
    /// <summary>
    /// One row of the map's layer list: the layer's name and a tick while it is shown. Tapping the
    /// row runs Command with CommandParameter.
    /// </summary>
    public class LayerView : ContentView
    {
        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(LayerView), null);
        public static readonly BindableProperty LayerVisibleProperty =
            BindableProperty.Create(nameof(LayerVisible), typeof(bool), typeof(LayerView), false);
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(LayerView), null);
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(LayerView), null);

        public LayerView()
        {
            // InputTransparent lets touches on the box fall through to the row's recognizer, so
            // the tick changes only when LayerVisible changes and never from a tap on the box
            // itself.
            var visible = new CheckBox { InputTransparent = true, VerticalOptions = LayoutOptions.Center };
            visible.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(LayerVisible), source: this));
            var label = new Label { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
            var tap = new TapGestureRecognizer();
            // Binding Command and CommandParameter means a later change to either one reaches the
            // recognizer. With no Command set, a tap does nothing.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(CommandParameter), source: this));
            // The recognizer sits on the whole view, so a tap anywhere on the row, label or box,
            // fires it.
            GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { visible, label } };
        }

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public bool LayerVisible
        {
            get => (bool)GetValue(LayerVisibleProperty);
            set => SetValue(LayerVisibleProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }
}
