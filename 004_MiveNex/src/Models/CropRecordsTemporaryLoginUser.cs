/*
 * Holds the hub connection used before a full user exists, and ConnectionState reports Unknown
 * while no hub is attached. Token and Hub start null and are set by internal library code. The
 * internal extension methods only forward their arguments to that hub and return its results, so
 * the hub must be attached before any of them is called.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MiveNex.SignalR;

namespace MiveNex.Models
{
    public class CropRecordsTemporaryLoginUser
    {
        internal GetTokenResponse Token { get; set; } = null;
        internal CropRecordsOAuthLoginSignalRHub Hub { get; set; } = null;
        public HubConnectionState ConnectionState
        {
            get
            {
                if (Hub != null)
                {
                    return Hub.ConnectionState;
                }
                else
                {
                    return HubConnectionState.Unknown;
                }
            }
        }
    }

    internal static class CropRecordsTemporaryLoginUser_Manager
    {
        /// <summary>
        /// Each of these one-line wrappers awaits the matching hub method with the same arguments
        /// and adds no checks or retries.
        /// </summary>
        internal static async Task<string> TestHub(this CropRecordsTemporaryLoginUser cropRecordsTemporaryLoginUser, string msg) => await cropRecordsTemporaryLoginUser.Hub.TestHub(msg);
        internal static async Task<string> GetJohnDeereLoginURL(this CropRecordsTemporaryLoginUser cropRecordsTemporaryLoginUser) => await cropRecordsTemporaryLoginUser.Hub.GetJohnDeereLoginURL();
        internal static async Task<CreateCropRecordsAccount_Result> CreateCropRecordsAccount(this CropRecordsTemporaryLoginUser cropRecordsTemporaryLoginUser, string email, string firstName, string lastName, string password, string timeZone, bool showInDirectory, string country, string farmName) => await cropRecordsTemporaryLoginUser.Hub.CreateCropRecordsAccount(email, firstName, lastName, password, timeZone, showInDirectory, country, farmName);
        internal static async Task<string> ResetCropRecordsPassword(this CropRecordsTemporaryLoginUser cropRecordsTemporaryLoginUser, string email) => await cropRecordsTemporaryLoginUser.Hub.ResetCropRecordsPassword(email);
    }
}
