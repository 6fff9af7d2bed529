/*
 * Supplies Android device facts to shared code: a fixed status bar height of 0 and the Android
 * platform value. InitAudio fetches the system AudioManager only once and keeps it in a field.
 */
using BelroVan.ViewModels.Map3D;

using Android.Media;

using BelroVan.Interfaces;

namespace CropPro_Android.Helper
{

    public class DeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Gets the height of the status bar.
        /// </summary>
        public float StatusBarHeight
        {
            get
            {
                // Always 0 here, whatever the device's real status bar height is.
                return 0;
            }
        }

        /// <summary>
        /// Gets the platform.
        /// </summary>
        public MiveNex.Platform DevicePlatform
        {
            get
            {
                return MiveNex.Platform.Android;
            }
        }

        private AudioManager audioManager;
        private MediaPlayer _ringtoneAudioPlayer;

        private void InitAudio()
        {
            if (audioManager == null)
            {
                audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.AudioService);

            }


        }

    }
}
