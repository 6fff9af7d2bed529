/*
 * Represents a signed-in user: the hub connection that every model wrapper routes its calls
 * through, an internal token, and the platform and client device id fixed at construction;
 * ConnectionState reports Unknown until a hub is attached.
 */
using System;
using System.Net.Http;
using MiveNex.SignalR;

namespace MiveNex.Models
{
    public class CropRecordsUser
    {
        public string UserName { get; set; } = "";
        internal GetTokenResponse Token { get; set; } = null;
        internal CropRecordsSignalRHub Hub { get; set; } = null;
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
        internal Platform platform { get; set; } = Platform.Windows;
        internal Guid clientDeviceID { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Hub and Token stay null after construction and are assigned later by internal code.
        /// </summary>
        public CropRecordsUser(Platform platform, Guid clientDeviceID)
        {
            this.platform = platform;
            this.clientDeviceID = clientDeviceID;
        }
    }
}
