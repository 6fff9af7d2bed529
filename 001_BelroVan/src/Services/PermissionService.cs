/*
 * Asks the user, one at a time, for storage write and read, camera, microphone, photos and in-use
 * location access. The whole sequence is posted to the main thread, where the platform prompts are
 * shown, and the results of the requests are not kept or returned.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelroVan.Services
{
    public static class PermissionService
    {
        public static async Task CheckPermissions()
        {
            // The work is posted, not awaited, so the task from CheckPermissions completes before
            // any prompt is answered, and callers cannot wait for the outcome.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // Each permission is checked first so a prompt appears only when it is not already
                // granted; a denied status still leads to a new request.
                PermissionStatus storageStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (storageStatus != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.StorageWrite>();
                }

                storageStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (storageStatus != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.StorageRead>();
                }

                PermissionStatus cameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (cameraStatus != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.Camera>();
                }

                PermissionStatus microphoneStatus = await Permissions.CheckStatusAsync<Permissions.Microphone>();
                if (microphoneStatus != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.Microphone>();
                }

                PermissionStatus photosStatus = await Permissions.CheckStatusAsync<Permissions.Photos>();
                if (photosStatus != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.Photos>();
                }

                // Only in-use location is requested here, not background location.
                PermissionStatus locationWhenInUseStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (locationWhenInUseStatus != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                }
            });
        }
    }
}
