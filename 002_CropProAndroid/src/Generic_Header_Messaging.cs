using Android.OS;
using Xamarin.Forms;
using CropRecords;
using BelroVan;
using BelroVan.Services;
using CropPro_Android.Helpers.StartUp;
using CropPro_Android.Helpers;
using Android.Content;
using Android.Preferences;
using CropPro_Android.Screens;
using CropRecords.Messages;
using RenraTec.GIS;
using Xamarin.Forms.GoogleMaps;
using RenraTec;
using BelroVan.LoadData;

namespace CropPro_Android{
	/// <summary>
	/// Has no state or behaviour. The constructor takes no arguments and does nothing.
	/// </summary>
	public class Generic_Header_Messaging{
		public Generic_Header_Messaging(){
		}

	}
}
