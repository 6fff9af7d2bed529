using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Xamarin.Forms.GoogleMaps;
using Polygon = Xamarin.Forms.GoogleMaps.Polygon;

namespace BelroVan
{
	/// <summary>
	/// This static class presents the controller interface for a WeedObservationObject instance.
	/// </summary>
	/// It provides methods for reading weed observation information from, and writing data to, the database.
	public static class WeedObservationObject_Manager
	{
		/// <summary>
		/// Loads this WeedObservationObject instance from the provided weedObservationDB record
		/// </summary>
		/// <param name="weedObservationObject">The WeedObservationObject instance to be loaded from the WeedObservationDB instance</param>
		/// <param name="weedObservationDB">The WeedObservationDB instance which provides all necessary data for a weed observation event</param>
		public static void LoadFromWeedObservationDB(this WeedObservationObject weedObservationObject, WeedObservationDB weedObservationDB, bool isAdd)
		{
			// For a new record the snapshot is taken before anything is loaded, so every loaded
			// detail list and note later counts as a change and gets saved by SaveChanges.
			if (isAdd) weedObservationObject.Original = weedObservationObject.Clone(); // save original data values, to be updated or returned to when Done or Cancel chosen.
			// Weed observation variables
			weedObservationObject.weedObservation = weedObservationDB;
			// Related data references
			CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(weedObservationDB.cropPlantingID);
			weedObservationObject.cropPlanting = cropPlantingDB;
			// Farm and field are only looked up when the planting row exists; otherwise they keep
			// whatever value they had before, and field is set to null.
			if (cropPlantingDB != null) weedObservationObject.farm = FarmDB_Manager.getFarm(weedObservationObject.cropPlanting.farmID, Global.navigationState.userDatabase);
			FieldDB fieldDB = null;
			if (cropPlantingDB != null) fieldDB = FieldDB_Manager.getField(cropPlantingDB.fieldID);
			weedObservationObject.field = fieldDB;
			// An all-zero Guid string means no location is linked, so gpsLocation is left as it
			// was rather than looked up.
			if (weedObservationDB.GPSLocationID != default(Guid).ToString()) weedObservationObject.gpsLocation = GPSLocationDB_Manager.getGPSLocation(weedObservationDB.GPSLocationID);
			weedObservationObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
			// Starts from an empty list so the variety list is never null when the planting is
			// missing.
			if (cropPlantingDB != null) weedObservationObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB); 
			weedObservationObject.cropHealthObservationDetailList = weedObservationDB.getCropHealthObservationDetails();
			weedObservationObject.diseaseObservationDetailList = weedObservationDB.getDiseaseObservationDetails();
			weedObservationObject.insectObservationDetailList = weedObservationDB.getInsectObservationDetails();
			weedObservationObject.weedObservationDetailList = weedObservationDB.getWeedObservationDetails();
			weedObservationObject.weedObservationCropStageList = weedObservationDB.getWeedObservationCropStages();
			// An empty user id is passed here; GetNoteObjectList forwards it to
			// WeedObservationDB_Manager.Notes unchanged.
			weedObservationObject.noteObjectList = weedObservationObject.GetNoteObjectList("");
			foreach (NoteObject noteObject in weedObservationObject.noteObjectList)
			{
				// Each note keeps its own snapshot, so NoteObject.SaveChanges can later tell which
				// notes were edited.
				noteObject.SaveCopy();
			}
			// For an existing record the snapshot is taken after loading, so ChangesExist starts
			// out false until the user edits something.
			if (!isAdd) weedObservationObject.Original = weedObservationObject.Clone(); // save original data values, to be updated or returned to when Done or Cancel chosen.
		}

		/// <summary>
		/// Saves details which are considered as "related observation data"
		/// </summary>
		/// <param name="weedObsObj">Weed observation object which contains the data</param>
		/// <exception cref="Exception">throws exception if a database error occurs</exception>
		public static void SaveRelatedObservationDetails(WeedObservationObject weedObsObj)
		{
			// Saves every row in each list without comparing to the original, and removes none, so
			// rows taken out of a list stay in storage.
			try
			{
				foreach (WeedObservationCropStageDB cp in weedObsObj.weedObservationCropStageList)
				{
					WeedObservationCropStageDB_Manager.Save(cp);
				}
				foreach (CropHealthObservationDetailDB cropHealthObsDetailDB in weedObsObj.cropHealthObservationDetailList)
				{
					CropHealthObservationDetailDB_Manager.Save(cropHealthObsDetailDB);
				}
				foreach (DiseaseObservationDetailDB diseaseObsDetailDB in weedObsObj.diseaseObservationDetailList)
				{
					DiseaseObservationDetailDB_Manager.Save(diseaseObsDetailDB);
				}
				foreach (InsectObservationDetailDB insectObsDetailDB in weedObsObj.insectObservationDetailList)
				{
					InsectObservationDetailDB_Manager.Save(insectObsDetailDB);
				}
				foreach (WeedObservationDetailDB weedObsDetailDB in weedObsObj.weedObservationDetailList)
				{
					WeedObservationDetailDB_Manager.Save(weedObsDetailDB);
				}
			}
			catch (Exception exc)
			{
				// Only the message of the inner exception is kept; its type and stack trace are
				// dropped.
				throw new Exception("Exception occurred in WeedObservationController.SaveRelatedObservationDetails(): " + exc.Message);
			}
		}
		
		/// <summary>
		/// Saves information about a file associated with a weed observation.
		/// </summary>
		/// <param name="fileRef">The object containing the file reference info to be saved</param>
		/// <exception cref="Exception">throws exception if a database error occurs</exception>
		public static void SaveFileReference(FileReferenceDB fileRef)
		{
			try
			{
				FileReferenceDB_Manager.Save(fileRef);
			}
			catch (Exception exc)
			{
				throw new Exception("Exception occurred in WeedObservationController.SaveFileReference(): " + exc.Message);
			}
		}

		/// <summary>
		/// Creates a copy of the WeedObservationObject instance.
		/// </summary>
		public static void SaveCopy(this WeedObservationObject weedObservationObject)
		{
			// Replaces the snapshot with the current data, so ChangesExist becomes false until the
			// next edit.
			weedObservationObject.Original = weedObservationObject.Clone();
		}

		/// <summary>
		/// Inserts a new GPSLocationDB instance into the SQLite database
		/// </summary>
		public static void InsertGPSLocation(this WeedObservationObject weedObservationObject)
		{
			if (weedObservationObject.gpsLocation != null) GPSLocationDB_Manager.Save(weedObservationObject.gpsLocation);
		}

		/// <summary>
		/// Commits in-memory weed observation changes to storage
		/// </summary>
		public static void SaveChanges(this WeedObservationObject weedObservationObject)
		{
			// The GPS location is saved on every call, even when ChangesExist reports nothing
			// changed.
			InsertGPSLocation(weedObservationObject);
			// Without an Original snapshot ChangesExist is false, so nothing below runs.
			if (weedObservationObject.ChangesExist())
			{
				// The parent record is saved before its detail rows, which refer to it.
				WeedObservationDB_Manager.Save(weedObservationObject.weedObservation);
				try
				{
					// Loop through rows, deleting rows from SQLite if they don't exist
					// among the weedObservationCropStageList's values
					foreach (WeedObservationCropStageDB weedObsCropStageDB in weedObservationObject.Original.weedObservationCropStageList)
					{
						List<WeedObservationCropStageDB> objects = weedObservationObject.weedObservationCropStageList
							.Where(t => t.weedObservationCropStageID == weedObsCropStageDB.weedObservationCropStageID).ToList();
						if (objects == null || objects.Count == 0)
						{
							WeedObservationCropStageDB_Manager.Delete(weedObsCropStageDB);
						}
					}

					// Now loop through the weedObservationCropStageList record values, 
					// either updating existing data, or inserting new data, as needed
					foreach (WeedObservationCropStageDB cp in weedObservationObject.weedObservationCropStageList)
					{
						WeedObservationCropStageDB_Manager.Save(cp);
					}

					// 2) cropHealthObservationDetailList
					// delete loop
					foreach (CropHealthObservationDetailDB cropHealthObsDetailDB in weedObservationObject.Original.cropHealthObservationDetailList)
					{
						List<CropHealthObservationDetailDB> objects = weedObservationObject.cropHealthObservationDetailList
							.Where(t => t.cropHealthObservationDetailID == cropHealthObsDetailDB.cropHealthObservationDetailID).ToList();
						if (objects == null || objects.Count == 0)
						{
							CropHealthObservationDetailDB_Manager.Delete(cropHealthObsDetailDB);
						}
					}
					// insert/update loop
					foreach (CropHealthObservationDetailDB cropHealthObsDetailDB in weedObservationObject.cropHealthObservationDetailList)
					{
						CropHealthObservationDetailDB_Manager.Save(cropHealthObsDetailDB);
					}

					// 3) diseaseObservationDetailList
					// delete loop
					foreach (DiseaseObservationDetailDB diseaseObsDetailDB in weedObservationObject.Original.diseaseObservationDetailList)
					{
						List<DiseaseObservationDetailDB> objects = weedObservationObject.diseaseObservationDetailList
							.Where(t => t.diseaseObservationDetailID == diseaseObsDetailDB.diseaseObservationDetailID).ToList();
						if (objects == null || objects.Count == 0)
						{
							DiseaseObservationDetailDB_Manager.Delete(diseaseObsDetailDB);
						}
					}
					// insert/update loop
					foreach (DiseaseObservationDetailDB diseaseObsDetailDB in weedObservationObject.diseaseObservationDetailList)
					{
						DiseaseObservationDetailDB_Manager.Save(diseaseObsDetailDB);
					}

					// 4) insectObservationDetailList
					// delete loop
					foreach (InsectObservationDetailDB insectObsDetailDB in weedObservationObject.Original.insectObservationDetailList)
					{
						List<InsectObservationDetailDB> objects = weedObservationObject.insectObservationDetailList
							.Where(t => t.insectObservationDetailID == insectObsDetailDB.insectObservationDetailID).ToList();
						if (objects == null || objects.Count == 0)
						{
							InsectObservationDetailDB_Manager.Delete(insectObsDetailDB);
						}
					}
					// insert/update loop
					foreach (InsectObservationDetailDB insectObsDetailDB in weedObservationObject.insectObservationDetailList)
					{
						InsectObservationDetailDB_Manager.Save(insectObsDetailDB);
					}

					// 5) weedObservationDetailList
					// delete loop
					foreach (WeedObservationDetailDB weedObsDetailDB in weedObservationObject.Original.weedObservationDetailList)
					{
						List<WeedObservationDetailDB> objects = weedObservationObject.weedObservationDetailList
							.Where(t => t.weedObservationDetailID == weedObsDetailDB.weedObservationDetailID).ToList();
						if (objects == null || objects.Count == 0)
						{
							WeedObservationDetailDB_Manager.Delete(weedObsDetailDB);
						}
					}
					// insert/update loop
					foreach (WeedObservationDetailDB weedObsDetailDB in weedObservationObject.weedObservationDetailList)
					{
						WeedObservationDetailDB_Manager.Save(weedObsDetailDB);
					}

					// 8) noteObjectList
					// update loop
					foreach (NoteObject noteObject in weedObservationObject.noteObjectList)
					{
						// Notes are saved before removed ones are deleted, which is the reverse of
						// the detail lists above; each note decides for itself whether it changed.
						noteObject.SaveChanges();
					}
					// delete loop
					foreach (NoteObject origNoteObject in weedObservationObject.Original.noteObjectList)
					{
						// Notes are matched by noteID, so a note whose ID was changed is treated
						// as removed and its original is deleted.
						if (!weedObservationObject.noteObjectList.Any(n => n.note.noteID == origNoteObject.note.noteID))
						{
							origNoteObject.Delete();
						}
					}

				}
				catch (Exception exc)
				{
					// All detail saves share one try block, so a failure part way through leaves
					// the earlier lists already written.
					throw new Exception("Exception occurred in WeedObservationObject_Manager.SaveChanges(): " + exc.Message);
				}
			}
		}

		/// <summary>
		/// Deletes the data for a weed observation
		/// </summary>
		public static void Delete(this WeedObservationObject weedObservationObject)
		{
			// Only the parent record is deleted here; detail rows, notes and the GPS location are
			// not touched by this method.
			WeedObservationDB_Manager.Delete(weedObservationObject.weedObservation);
		}
		
		/// <summary>
		/// Clones the data from the source object
		/// </summary>
		/// <param name="source">weed observation object representing this observation.</param>
		/// <returns>a copy of the source weed observation object</returns>
		public static WeedObservationObject Clone(this WeedObservationObject source)
		{
			// The new object's lists are added to directly, so its constructor must create them
			// empty.
			WeedObservationObject dest = new WeedObservationObject();
			dest.weedObservation = WeedObservationDB_Manager.Clone(source.weedObservation);
			// The crop planting and varieties are shallow copies; field, farm and gpsLocation are
			// not copied and stay null in the clone.
			dest.cropPlanting = CropPlantingDB_Manager.ShallowClone(source.cropPlanting);
			foreach (CropHealthObservationDetailDB cropHealthObsDetailDB in source.cropHealthObservationDetailList)
			{
				CropHealthObservationDetailDB objCopy = CropHealthObservationDetailDB_Manager.Clone(cropHealthObsDetailDB);
				dest.cropHealthObservationDetailList.Add(objCopy);
			}
			foreach (CropPlantingVarietyDB cropPlantingVarietyDB in source.cropPlantingVarietyList)
			{
				CropPlantingVarietyDB objCopy = CropPlantingVarietyDB_Manager.ShallowClone(cropPlantingVarietyDB);
				dest.cropPlantingVarietyList.Add(objCopy);
			}
			foreach (DiseaseObservationDetailDB diseaseObsDetailDB in source.diseaseObservationDetailList)
			{
				DiseaseObservationDetailDB objCopy = DiseaseObservationDetailDB_Manager.Clone(diseaseObsDetailDB);
				dest.diseaseObservationDetailList.Add(objCopy);
			}
			foreach (InsectObservationDetailDB insectObsDetailDB in source.insectObservationDetailList)
			{
				InsectObservationDetailDB objCopy = InsectObservationDetailDB_Manager.Clone(insectObsDetailDB);
				dest.insectObservationDetailList.Add(objCopy);
			}
			foreach (WeedObservationDetailDB weedObsDetailDB in source.weedObservationDetailList)
			{
				WeedObservationDetailDB objCopy = WeedObservationDetailDB_Manager.Clone(weedObsDetailDB);
				dest.weedObservationDetailList.Add(objCopy);
			}
			foreach (WeedObservationCropStageDB weedObservationCropStageDB in source.weedObservationCropStageList)
			{
				WeedObservationCropStageDB objCopy = WeedObservationCropStageDB_Manager.Clone(weedObservationCropStageDB);
				dest.weedObservationCropStageList.Add(objCopy);
			}
			foreach (NoteObject noteObject in source.noteObjectList)
			{
			    NoteObject objCopy = NoteObject_Manager.Clone(noteObject);
			    dest.noteObjectList.Add(objCopy);
			}
			return dest;
		}

		/// <summary>
		/// Checks the weed observation data for changes from the original
		/// </summary>
		/// <param name="weedObservationObject">The weed observation object to check for changes</param>
		/// <returns>True if there are changes between the weed observation object and its original, false otherwise.</returns>
		public static bool ChangesExist(this WeedObservationObject weedObservationObject)
		{
			bool returnVal = false;
			// With no snapshot the object is treated as unchanged.
			if (weedObservationObject.Original != null)
			{
				returnVal = !DataUnchanged(weedObservationObject, weedObservationObject.Original);
			}
			return returnVal;
		}

		/// <summary>
		/// Determines if the weed observation data are the same as the original
		/// </summary>
		/// <param name="weedObservationObject">the weed observation object to be compared to the original</param>
		/// <param name="origWeedObservationObject">the original weed observation object with which to compare the weedObservationObject instance</param>
		/// <returns>True if the weedObservationObject is the same as the original</returns>
		public static bool DataUnchanged(WeedObservationObject weedObservationObject, WeedObservationObject origWeedObservationObject)
		{
			WeedObservationDB wo = weedObservationObject.weedObservation;
			// Checks stop at the first difference found: the parent record, then crop stages, crop
			// health, insects, diseases, weeds and finally notes.
			if (!WeedObservationDB_Manager.DataIsTheSameAs(origWeedObservationObject.weedObservation, wo)) return false;
			// check each list within weedObservationObject
			// along with its original, origWeedObservationObject
			List<WeedObservationCropStageDB> origWOCPList = origWeedObservationObject.weedObservationCropStageList;
			List<WeedObservationCropStageDB> newWOCPList = weedObservationObject.weedObservationCropStageList;
			var weedObsCropStageTypeComparer = new WeedObservationCropStageDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged<WeedObservationCropStageDB>(origWOCPList, newWOCPList, weedObsCropStageTypeComparer)) return false;
			List<CropHealthObservationDetailDB> origCHList = origWeedObservationObject.cropHealthObservationDetailList;
			List<CropHealthObservationDetailDB> newCHList = weedObservationObject.cropHealthObservationDetailList;
			var cropHealthObsDetailTypeComparer = new CropHealthObservationDetailDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged<CropHealthObservationDetailDB>(origCHList, newCHList, cropHealthObsDetailTypeComparer)) return false;
			List<InsectObservationDetailDB> origIList = origWeedObservationObject.insectObservationDetailList;
			List<InsectObservationDetailDB> newIList = weedObservationObject.insectObservationDetailList;
			var insectObsDetailTypeComparer = new InsectObservationDetailDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged<InsectObservationDetailDB>(origIList, newIList, insectObsDetailTypeComparer)) return false;
			List<DiseaseObservationDetailDB> origDList = origWeedObservationObject.diseaseObservationDetailList;
			List<DiseaseObservationDetailDB> newDList = weedObservationObject.diseaseObservationDetailList;
			var diseaseObsDetailTypeComparer = new DiseaseObservationDetailDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged<DiseaseObservationDetailDB>(origDList, newDList, diseaseObsDetailTypeComparer)) return false;
			List<WeedObservationDetailDB> origWList = origWeedObservationObject.weedObservationDetailList;
			List<WeedObservationDetailDB> newWList = weedObservationObject.weedObservationDetailList;
			var weedObsDetailTypeComparer = new WeedObservationDetailDB_Comparer();
			if (!DetailsComparer.DetailsUnchanged<WeedObservationDetailDB>(origWList, newWList, weedObsDetailTypeComparer)) return false;
			if (!NoteObject_Manager.NoteObjectsUnchanged(weedObservationObject.noteObjectList, origWeedObservationObject.noteObjectList)) return false;
			return true;
		}

		/// <summary>
		/// Returns a NoteObject list of notes (and their files) associated with this weed observation object.
		/// </summary>
		/// <returns>list of note objects for this weed observation</returns>
		public static List<NoteObject> GetNoteObjectList(this WeedObservationObject weedObservationObject, string userId)
		{
			List<NoteObject> noteObjectList = new List<NoteObject>();
			List<NoteDB> noteList = WeedObservationDB_Manager.Notes(weedObservationObject.weedObservation, false, userId);
			foreach (NoteDB note in noteList)
			{
				NoteObject noteObject = new NoteObject();
				noteObject.note = note;
				// Each NoteFileDB adds one entry to fileReferenceList in the same order, and that
				// entry may be null if no file reference matches.
				noteObject.noteFileList = NoteDB_Manager.NoteFiles(note);
				foreach (NoteFileDB noteFile in noteObject.noteFileList)
				{
					noteObject.fileReferenceList.Add(FileReferenceDB_Manager.getFileReference(noteFile.fileReferenceID));
				}
				noteObjectList.Add(noteObject);
			}
			return noteObjectList;
		}

		/// <summary>
		/// Removes the weed observation crop stage from the list
		/// </summary>
		/// <param name="WeedObservationCropStageID">weed observation crop stage ID</param>
		/// <returns>True if the crop stage is in the list</returns>
		public static bool RemoveWeedObservationCropStage(this WeedObservationObject weedObservationObject, String WeedObservationCropStageID)
		{
			bool obj = false;
			List<WeedObservationCropStageDB> cropStageDBList = weedObservationObject.weedObservationCropStageList;
			// ToList copies the matches first, so removing them from cropStageDBList does not
			// change a sequence that is still being enumerated; every row with a duplicate ID is
			// removed.
			List<WeedObservationCropStageDB> wocpDBList = cropStageDBList.Where(s => s.weedObservationCropStageID == WeedObservationCropStageID).ToList();

			if (wocpDBList != null)
			{
				foreach (WeedObservationCropStageDB wocp in wocpDBList)
				{
					cropStageDBList.Remove(wocp);
					obj = true;
				}
			}
			// The result is false when no row matched, and nothing is removed in that case.
			return obj;
		}

		/// <summary>
		/// Removes the weed observation detail from the list
		/// </summary>
		/// <param name="WeedObservationDetailID">weed observation detail ID</param>
		/// <returns>True if the weed observation detail is in the list</returns>
		public static bool RemoveWeedObservationDetail(this WeedObservationObject weedObservationObject, String WeedObservationDetailID)
		{
			bool obj = false;
			List<WeedObservationDetailDB> wodDBList = weedObservationObject.weedObservationDetailList;
			// Every detail with this ID is removed; the result is false only when none matched.
			List<WeedObservationDetailDB> wodList = wodDBList.Where(s => s.weedObservationDetailID == WeedObservationDetailID).ToList();

			if (wodList != null)
			{
				foreach (WeedObservationDetailDB wod in wodList)
				{
					wodDBList.Remove(wod);
					obj = true;
				}
			}
			return obj;
		}

		/// <summary>
		/// Removes the insect observation detail from the list
		/// </summary>
		/// <param name="InsectObservationDetailID">insect observation detail ID</param>
		/// <returns>True if the InsectObservationDetail is in the list</returns>
		public static bool RemoveInsectObservationDetail(this WeedObservationObject weedObservationObject, String InsectObservationDetailID)
		{
			bool obj = false;
			List<InsectObservationDetailDB> iodDBList = weedObservationObject.insectObservationDetailList;
			// Same as the crop stage removal: every match is removed, and the result is false when
			// none matched.
			List<InsectObservationDetailDB> iodList = iodDBList.Where(s => s.insectObservationDetailID == InsectObservationDetailID).ToList();

			if (iodList != null)
			{
				foreach (InsectObservationDetailDB iod in iodList)
				{
					iodDBList.Remove(iod);
					obj = true;
				}
			}
			return obj;
		}

		/// <summary>
		/// Removes the crop health observation detail from the list
		/// </summary>
		/// <param name="CropHealthObservationDetailID">crop health observation detail ID</param>
		/// <returns>True if the cropHealthObservationDetail is in the list</returns>
		public static bool RemoveCropHealthObservationDetail(this WeedObservationObject weedObservationObject, String CropHealthObservationDetailID)
		{
			bool obj = false;
			List<CropHealthObservationDetailDB> chodDBList = weedObservationObject.cropHealthObservationDetailList;
			// Same as the crop stage removal: every match is removed, and the result is false when
			// none matched.
			List<CropHealthObservationDetailDB> chodList = chodDBList.Where(s => s.cropHealthObservationDetailID == CropHealthObservationDetailID).ToList();

			if (chodList != null)
			{
				foreach (CropHealthObservationDetailDB chod in chodList)
				{
					chodDBList.Remove(chod);
					obj = true;
				}
			}
			return obj;
		}

		/// <summary>
		/// Removes the disease observation detail from the list
		/// </summary>
		/// <param name="DiseaseObservationDetailID">disease observation detail ID</param>
		/// <returns>True is the disease observation detail is in the list</returns>
		public static bool RemoveDiseaseObservationDetail(this WeedObservationObject weedObservationObject, String DiseaseObservationDetailID)
		{
			bool obj = false;
			List<DiseaseObservationDetailDB> dodDBList = weedObservationObject.diseaseObservationDetailList;
			// Same as the crop stage removal: every match is removed, and the result is false when
			// none matched.
			List<DiseaseObservationDetailDB> dodList = dodDBList.Where(s => s.diseaseObservationDetailID == DiseaseObservationDetailID).ToList();

			if (dodList != null)
			{
				foreach (DiseaseObservationDetailDB dod in dodList)
				{
					dodDBList.Remove(dod);
					obj = true;
				}
			}
			return obj;
		}
		
		/// <summary>
		/// Removes the note from the list
		/// </summary>
		/// <param name="NoteID">note ID</param>
		/// <returns>True if the note is int the list</returns>
		public static bool RemoveNote(this WeedObservationObject weedObservationObject, String NoteID)
		{
			bool obj = false;
			List<NoteObject> noteDBList = weedObservationObject.noteObjectList;
			// Removal only changes the in-memory list; SaveChanges deletes the stored note later,
			// when the snapshot holds it.
			List<NoteObject> noteList = noteDBList.Where(s => s.note.noteID == NoteID).ToList();

			if (noteList != null)
			{
				foreach (NoteObject note in noteList)
				{
					noteDBList.Remove(note);
					obj = true;
				}
			}
			return obj;
		}

		/// <summary>
		/// This method grabs the newest field map, if a previous one exists,
		/// and assigns its database id to the weedObservationObject field map file reference ID.
		/// </summary>
		/// <returns>true if previous field map present and its ID successfully assigned to the
		/// weed observation object</returns>
		public static bool UsePreviousMap(this WeedObservationObject weedObservationObject)
		{
			bool exists = false;
			try
			{
				// Only the first row returned is used; an empty result leaves
				// fieldMapFileReferenceID unchanged and returns false.
				foreach (FileReferenceDB fileRef in FileReferenceDB_Manager.getNewestFileReferenceByField(weedObservationObject.weedObservation.fieldID))
				{
					weedObservationObject.weedObservation.fieldMapFileReferenceID = fileRef.fileReferenceID;
					exists = true;
					break;
				}
			}
			catch
			{
			}
			// Any exception, including a null weedObservation, is swallowed and reported as false.
			return exists;
		}
	}
}
