/*
 * An SQLite row describing one user on one client device: identifiers, login and server details,
 * sync settings and relative file paths.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SQLite;
using Plugin.Media;
using MiveNex;
using RenraTec.GIS;
using static System.Net.Mime.MediaTypeNames;
using Xamarin.Essentials;
using Microsoft.Extensions.Logging;
using RenraTec.Models;

namespace BelroVan
{
	public class ClientDeviceUserDB
	{
		/// <summary>
		/// This is the primary key; each new instance gets a fresh Guid, so inserting two new
		/// instances gives two distinct keys.
		/// </summary>
		[PrimaryKey]
		public Guid clientdeviceuserid { get; set; } = Guid.NewGuid();
		public Guid userid { get; set; } = Guid.Empty;
		public Guid clientdeviceid { get; set; } = Guid.NewGuid();
		public Guid contactid { get; set; } = Guid.Empty;

		public string username { get; set; } = "";
		public string password { get; set; } ="";
		public string servername { get; set; } = "";

		/// <summary>
		/// These settings are stored as ints, defaulting to 1 and 0.
		/// </summary>
		public int automaticfiledownload { get; set; } = 1;
		public int acceptlicense { get; set; } = 0;

		public string firebaseToken { get; set; } = "";

		public int defaultnewjobstocomplete { get; set; } = 0;

		public int haveregistered { get; set; } = 0;

		/// <summary>
		/// Sync times are kept as strings and start at "0" before any sync.
		/// </summary>
		public string lastsynctime { get; set; } = "0";
		public string lastsynctimegeneralinformation { get; set; } = "0";


		// File Sync Things

		public string relative_userdbpath { get; set; } = "";
		/// <summary>
		/// Each relative_ path is paired with a relative_target path; both start empty.
		/// </summary>
		public string relative_targetuserdbpath { get; set; } = "";

		public string relative_filestoragefolder { get; set; } = "";
		public string relative_targetfilestoragefolder { get; set; } = "";

		public string relative_filesyncdbpath { get; set; } = "";
		public string relative_targetfilesyncdbpath { get; set; } = "";


	}
}
