using System.Collections.Generic;
using BelroVan;
using Xamarin.Forms;

namespace CyvaVan.Pages
{
    /// <summary>
    /// The pane above the field picker's map: it keeps the farm and field last tapped on the map,
    /// and its subclasses show them with the buttons that open that field's screens.
    /// </summary>
    public class XamarinForms_GoogleMaps_FieldPicker_Preview : ContentView
    {
        protected NavigationCoordinator appNavigation;
        protected FarmDB farm;
        protected FieldDB field;

        public XamarinForms_GoogleMaps_FieldPicker_Preview(NavigationCoordinator appNavigation)
        {
            this.appNavigation = appNavigation;
        }

        public virtual void SetField(FarmDB farm, FieldDB field)
        {
            this.farm = farm;
            this.field = field;
        }
    }

    /// <summary>
    /// The pane used when the caller gives none: the name of the field tapped.
    /// </summary>
    public class XamarinForms_GoogleMaps_FieldPicker_Preview_Default : XamarinForms_GoogleMaps_FieldPicker_Preview
    {
        Label fieldNameLabel = new Label { TextColor = Color.Black, Margin = new Thickness(5), HorizontalTextAlignment = TextAlignment.Center };

        public XamarinForms_GoogleMaps_FieldPicker_Preview_Default(NavigationCoordinator appNavigation) : base(appNavigation)
        {
            Content = fieldNameLabel;
        }

        public override void SetField(FarmDB farm, FieldDB field)
        {
            base.SetField(farm, field);
            fieldNameLabel.Text = farm.farmName + " - " + field.fieldName;
        }
    }

    /// <summary>
    /// Input to XF_FarmSelector.SetArgs: the farms to pick from, and the preview pane that the field
    /// picker opened on the chosen farms shows (null: the default pane).
    /// </summary>
    public class XamarinForms_FarmSelector_Args
    {
        public List<XamarinForms_FarmSelector_Farm> Farms = new List<XamarinForms_FarmSelector_Farm>();
        public XamarinForms_GoogleMaps_FieldPicker_Preview PreviewPane;
        public string Title = "";
    }

    /// <summary>
    /// One row of the farm selector: the farm and whether its switch is on.
    /// </summary>
    public class XamarinForms_FarmSelector_Farm
    {
        public FarmDB FarmDB { get; set; }
        public bool Selected { get; set; }
    }
}
