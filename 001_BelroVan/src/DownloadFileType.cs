/*
 * Bit flags naming the kinds of files to download. Kinds are combined with bitwise OR.
 */
using CyvaVan.Helper;
using RenraTec;
using RenraTec.Logging;
using MiveNex.Models;
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Collections.Concurrent;



namespace BelroVan
{
    [Flags]
    public enum DownloadFileType
    {
        None = 0,
        WeedObservationMaps = 1, 
        WeedObservationNoteFiles = 2,
        FarmNoteFiles = 4,
        PlantStandImages = 8,
        VRZoneImages = 16,
        VRPrescriptionImages = 32,
        /// <summary>
        /// 255 sets the eight low bits. The six named flags add up to 63, so All also sets 64 and
        /// 128.
        /// </summary>
        All = 255
    }


}
