/*
 * Shows the tagged points saved for one farm. The user can view a point on a map, delete one after
 * confirming, or add one at the device's current location. RefreshData fills AllPoints from the
 * farm's tagged points. Each FarmNavigationPoint writes Description edits straight back to its
 * stored point. Adds and deletes change both the stored point and AllPoints, so the list stays in
 * step without a full refresh.
 */
using RenraTec.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenraTec;
using RenraTec.Models.FileSync;
using Xamarin.Essentials;
using System.ComponentModel;

namespace BelroVan
{
    public class Navigation_Farm_ViewModel : ViewModel_Base
    {
        public string ScreenTitle
        {
            get { return "Farm"; }
        }
        public ObservableCollection<FarmNavigationPoint> AllPoints { get; set; }

        private FarmDB _FarmDB;
        List<TaggedPointDB> _TaggedPoints = new List<TaggedPointDB>();

        public Navigation_Farm_ViewModel(NavigationState navigationState, Navigation_Farm_Args _args) : base(navigationState)
        {
            // _args must not be null. A null farm is allowed and results in an empty point list.
            _FarmDB = _args.farm;
            AllPoints = new ObservableCollection<FarmNavigationPoint>();
            RefreshData();
        }

        public override void RefreshData()
        {
            AllPoints.Clear();
            _cells.Clear();
            if (_FarmDB != null)
            {
                // Reads the user database from Global.navigationState rather than from this
                // screen's navigationState field.
                UserDatabase userDatabase = Global.navigationState.userDatabase;
                _TaggedPoints = FarmDB_Manager.TaggedPoints(_FarmDB, userDatabase);
                if (_TaggedPoints.Count > 0)
                {
                    foreach (TaggedPointDB taggedPoint in _TaggedPoints)
                    {
                        FarmNavigationPoint farmNavigationPoint = new FarmNavigationPoint();
                        // TaggedPoint is assigned before Description because the Description
                        // setter writes into it. As a result, every refresh also saves each point
                        // again with its unchanged description.
                        farmNavigationPoint.TaggedPoint = taggedPoint;
                        farmNavigationPoint.Description = taggedPoint.description;
                        AllPoints.Add(farmNavigationPoint);
                    }
                }
            }
        }
        public System.Windows.Input.ICommand OnTaggedPointCellPressed
        {
            get
            {
                return new Xamarin.Forms.Command<object>((tag) =>
                {
                    if (tag is TaggedPointDB)
                    {
                        TaggedPointDB theTaggedPoint = (TaggedPointDB)tag;
                        List<TaggedPointDB_MapDisplay> taggedPointsInfo = new List<TaggedPointDB_MapDisplay>();
                        var taggedPointInfo = new TaggedPointDB_MapDisplay(theTaggedPoint, true, true);
                        taggedPointsInfo.Add(taggedPointInfo);
                        var genericFiles = new List<GenericMap_File>();
                        var gisPoints = new List<CRGIS_Point>();
                        // Opens the map screen titled with the point's description, showing only
                        // the pressed point and passing empty file and GIS point lists.
                        navigationState.navigationCoordinator.DisplayXAMLMapScreen(screenDataContext, theTaggedPoint.description, genericFiles, gisPoints, taggedPointsInfo, true, false, false);
                    }
                });
            }
        }
        public System.Windows.Input.ICommand OnDeletePointPressed
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (tag) =>
                {
                    if (tag is TaggedPointDB)
                    {
                        TaggedPointDB theTaggedPoint = (TaggedPointDB)tag;
                        // Deletion happens inside the delegate handed to DisplayMessage, not
                        // directly in this command.
                        await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this point?", "Yes", "No", delegate
                        {
                            // Matches points by taggedPointID rather than by reference. The delete
                            // runs only if the point is still listed, so a second confirmation for
                            // the same point does nothing.
                            FarmNavigationPoint farmNavigationPoint = AllPoints.Where(x => x.TaggedPoint.taggedPointID == theTaggedPoint.taggedPointID).FirstOrDefault();
                            if (farmNavigationPoint != null)
                            {
                                TaggedPointDB_Manager.Delete(theTaggedPoint);
                                AllPoints.Remove(farmNavigationPoint);
                            }
                        }, null);
                    }
                });
            }
        }
        public System.Windows.Input.ICommand AddPointPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    // The new point belongs to this farm, is placed at the current location with
                    // the text "new location", and records the current farm contact and that
                    // contact's full name as its creator.
                    Location tempLoc = await Geolocation.GetLocationAsync();
                    TaggedPointDB taggedPointDB = new TaggedPointDB();
                    taggedPointDB.parentObjectID = _FarmDB.farmID;
                    taggedPointDB.parentObjectType = "farm";
                    taggedPointDB.description = "new location";
                    taggedPointDB.latitude = tempLoc.Latitude;
                    taggedPointDB.longitude = tempLoc.Longitude;
                    var tempVal = FarmContactDB_Manager.ContactDB(navigationState.theFarmContact);
                    taggedPointDB.contactID = tempVal.contactID;
                    taggedPointDB.createdBy = ContactDB_Manager.FullName(tempVal);
                    // Saves the point once here; the Description assignment below saves it again
                    // with the same text.
                    TaggedPointDB_Manager.Save(taggedPointDB);
                    FarmNavigationPoint farmNavigationPoint = new FarmNavigationPoint();
                    farmNavigationPoint.TaggedPoint = taggedPointDB;
                    farmNavigationPoint.Description = taggedPointDB.description;
                    AllPoints.Add(farmNavigationPoint);
                });
            }
        }
    }

    /// <summary>
    /// One row in the farm's point list. Setting Description saves the change immediately.
    /// </summary>
    public class FarmNavigationPoint
    {
        public TaggedPointDB TaggedPoint { get; set; }

        private string description;
        public string Description
        {
            get => description;
            set
            {
                description = value;
                // TaggedPoint must be set before Description is assigned, or this line throws.
                TaggedPoint.description = value;
                TaggedPointDB_Manager.Save(TaggedPoint);
            } 
        }
        public Xamarin.Forms.Color BgColor
        {
            get;
            set;
        }
    }
}
