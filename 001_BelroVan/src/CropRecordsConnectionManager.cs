/*
 * Opens the SignalR hub connection to the crop records server, either with a token or with a
 * password, and reports the outcome as a bool. Each method builds a new CropRecordsConnection into
 * Global.cropRecordsConnection from the stored client device id, the platform and the key. It then
 * wires the connection's connected and failed events to a TaskCompletionSource and starts the
 * connect on the default scheduler. The bool comes from that source, which the connected handler,
 * the failed handler or the exception catch completes. On connect, the hub user is stored in
 * Global.navigationState.
 */
using System;
using System.Threading.Tasks;
using MiveNex;
using MiveNex.Models;
using MiveNex.SignalR;

namespace BelroVan
{
    static class CropRecordsConnectionManager
    {
        static CropRecordsConnection _cropRecordsConnection;
        public static CropRecordsConnection cropRecordsConnection
        {
            set { _cropRecordsConnection = value; }
            get { return _cropRecordsConnection; }
        }

        public static async Task<bool> ConnectWithToken(string token)
        {
            var tcs = new TaskCompletionSource<bool>();
            Task<bool> t1 = tcs.Task;

            // Any platform value other than "iOS" is treated as Android.
            var devicePlatform = Global.platform == "iOS" ? MiveNex.Platform.iOS : MiveNex.Platform.Android;

            TaskFactory factory = new TaskFactory(TaskScheduler.Default);
            // StartNew with an async lambda yields a nested task, so awaiting it only waits until
            // the lambda reaches its first pending await; the real outcome is read from t1
            // afterwards.
            await factory.StartNew(async () =>
            {
                Global.cropRecordsConnection = new CropRecordsConnection(Global.navigationState.ClientDeviceUserDB.clientdeviceid, Global.navigationState.ClientDeviceUserDB.username, Global.MiveNexKey, devicePlatform);
                Global.cropRecordsConnection.OnHubConnected += async cropRecordsUser =>
                {
                    Global.navigationState.cropRecordsUser = cropRecordsUser;
                    await cropRecordsUser.GetContactDetails().ConfigureAwait(true);
                    Guid deviceid = Global.navigationState.ClientDeviceUserDB.clientdeviceid;
                    // True is set only after contact details and the Firebase token call have both
                    // completed, so a caller seeing success can rely on both having run.
                    await cropRecordsUser.SetFirebaseToken(Global.CRFireBase.GetToken(), deviceid).ConfigureAwait(true);
                    tcs.SetResult(true);
                };
                Global.cropRecordsConnection.OnHubConnectionFailed += () =>
                {
                    tcs.SetResult(false);
                };
                try
                {
                    await Global.cropRecordsConnection.ConnectWithToken(token, "https://" + Global.navigationState.ServerAddress, "https://" + Global.navigationState.ServerAddress + "/login").ConfigureAwait(true);
                }
                catch (Exception)
                {
                    tcs.SetResult(false);
                }
            }).ConfigureAwait(true);
            // Result blocks the calling thread until a handler or the catch completes the source.
            return t1.Result;
        }
        /// <summary>
        /// Unlike the token path, this uses the supplied deviceUser instead of the stored username,
        /// and on connect only stores the hub user.
        /// </summary>
        public static async Task<bool> ConnectWithPassword(string deviceUser, string Password)
        {
            var tcs = new TaskCompletionSource<bool>();
            Task<bool> t1 = tcs.Task;

            var devicePlatform = Global.platform == "iOS" ? MiveNex.Platform.iOS : MiveNex.Platform.Android;

            TaskFactory factory = new TaskFactory(TaskScheduler.Default);
            await factory.StartNew(async () =>
            {

                AccessTokenDetails accessTokenDetails = null;
                Global.cropRecordsConnection = new CropRecordsConnection(Global.navigationState.ClientDeviceUserDB.clientdeviceid, deviceUser, Global.MiveNexKey, devicePlatform);
                Global.cropRecordsConnection.OnHubConnected += cropRecordsUser =>
                {
                    Global.navigationState.cropRecordsUser = cropRecordsUser;
                    tcs.SetResult(true);
                };
                Global.cropRecordsConnection.OnHubConnectionFailed += () =>
                {
                    tcs.SetResult(false);
                };

                var ClientDeviceUserDB = Global.navigationState.ClientDeviceUserDB;
                try
                {
                    accessTokenDetails = await Global.cropRecordsConnection.ConnectWithPassword(Password, "https://" + Global.navigationState.ServerAddress, "https://" + Global.navigationState.ServerAddress + "/login").ConfigureAwait(true);
                }
                catch (Exception ex)
                {
                    tcs.SetResult(false);
                }
            }).ConfigureAwait(true);
            // Blocks in the same way as the token path until the source is completed.
            return t1.Result;
        }
    }
}
