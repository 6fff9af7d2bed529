/*
 * Holds the field work order record passed to the crop planting selection view model.
 */
using BelroVan.ResX;
using Xamarin.Forms.GoogleMaps;
using Newtonsoft.Json.Linq;
using Xamarin.CommunityToolkit.ObjectModel;
using System.Windows;
using Xamarin.Forms;

namespace BelroVan
{
	public class FieldWorkOrderSelectCropPlanting_ViewModel_Args
	{
		public FieldWorkOrderDB fieldWorkOrderDB;
	}
}
