/*
 * Holds the crop-name-to-colour pairs shown by the legend page and raises a change notification
 * whenever the dictionary is replaced, so bound views refresh.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelroVan.Views.FarmView
{
    public class FarmViewLegend_ViewModel : ViewModel_Base
    {
        private Dictionary<string, Color> cropColors;
        public Dictionary<string, Color> CropColors
        {
            get
            {
                return cropColors;
            }
            set
            {
                cropColors = value;
                OnPropertyChanged("CropColors");
            }
        }

        /// <summary>
        /// Stores the passed dictionary through the property, so the notification fires at
        /// construction.
        /// </summary>
        public FarmViewLegend_ViewModel(NavigationState navigationState, Dictionary<string, Color> colorKey) : base(navigationState)
        {
            CropColors = colorKey;
        }
    }
}
