/*
 * Empty class with only a parameterless constructor; it holds no state and does nothing.
 */
using Android.OS;
using Xamarin.Forms;
using BelroVan;
using BelroVan.Services;
using Android.Content;
using CropPro_Android.Screens;
using RenraTec.GIS;
using Xamarin.Forms.GoogleMaps;
using RenraTec;

namespace CropPro_Android{
	public class Generic_Header_Messaging{
		public Generic_Header_Messaging(){
		}

	}
}
