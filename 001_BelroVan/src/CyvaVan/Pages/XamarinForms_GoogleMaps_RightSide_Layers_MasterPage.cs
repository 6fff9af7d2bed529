using BelroVan;
using SlideOverKit;

namespace CyvaVan.Pages
{
    /// <summary>
    /// The menu that slides in from the right of XamarinForms_GoogleMaps_RightSide_LayersPage: the map's layer list.
    /// </summary>
    public class XamarinForms_GoogleMaps_RightSide_Layers_MasterPage : SlideMenuView
    {
        public XamarinForms_GoogleMaps_RightSide_Layers_MasterPage()
        {
            Content = new LayerListView();
        }
    }
}
