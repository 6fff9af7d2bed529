/*
 * Edits the local contact record tied to the current farm contact and keeps the user's profile
 * photo in step with the server. The constructor finds the ContactDB record, starts a background
 * fetch of server contact details, then copies the record into bindable properties. SaveCommand
 * copies the properties back onto the same record and saves it. The two photo commands show the
 * chosen picture at once. They upload it as the profile picture only when the server fetch has
 * already filled SettingsContactDetails and a crop records user is signed in, so a photo picked
 * before the fetch finishes is shown locally and not sent.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using MiveNex.Models;
using Xamarin.Forms;

namespace BelroVan
{
	public class UserSettingsContactInfo_ViewModel : ViewModel_Base
	{

        /// <summary>
        /// Stays null when there is no current farm contact or no record is found for it;
        /// RefreshData then leaves every property at null.
        /// </summary>
        private ContactDB _ContactDB;

        /// <summary>
        /// Backing fields for the bindable properties below; each one starts as null until
        /// RefreshData copies values from _ContactDB.
        /// </summary>
        private string firstName = null;
        private string lastName = null;
        private string homePhone = null;
        private string businessPhone = null;
        private string cellular = null;
        private string fax = null;
        private string email1 = null;
        private string email2 = null;
        private string address1 = null;
        private string address2 = null;
        private string city = null;
        private string province = null;
        private string postalCode = null;

        private ImageSource _userPhoto;

        /// <summary>
        /// Filled by GetContactDetailsFromAPI once the server answers; ImagePickerDone reads it to
        /// decide whether to upload a profile picture.
        /// </summary>
        private ContactDetails SettingsContactDetails = null;

        /// <summary>
        /// Every setter in this class raises OnPropertyChanged with its own property name, even
        /// when the value is unchanged, so bound views re-read it on each assignment.
        /// </summary>
        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        public string HomePhone
        {
            get
            {
                return homePhone;
            }

            set
            {
                homePhone = value;
                OnPropertyChanged("HomePhone");
            }
        }

        public string BusinessPhone
        {
            get
            {
                return businessPhone;
            }

            set
            {
                businessPhone = value;
                OnPropertyChanged("BusinessPhone");
            }
        }

        public string Cellular
        {
            get
            {
                return cellular;
            }

            set
            {
                cellular = value;
                OnPropertyChanged("Cellular");
            }
        }

        public string Fax
        {
            get
            {
                return fax;
            }

            set
            {
                fax = value;
                OnPropertyChanged("Fax");
            }
        }

        public string Email1
        {
            get
            {
                return email1;
            }

            set
            {
                email1 = value;
                OnPropertyChanged("Email1");
            }
        }

        public string Email2
        {
            get
            {
                return email2;
            }

            set
            {
                email2 = value;
                OnPropertyChanged("Email2");
            }
        }

        public string Address1
        {
            get
            {
                return address1;
            }

            set
            {
                address1 = value;
                OnPropertyChanged("Address1");
            }
        }

        public string Address2
        {
            get
            {
                return address2;
            }

            set
            {
                address2 = value;
                OnPropertyChanged("Address2");
            }
        }

        public string City
        {
            get
            {
                return city;
            }

            set
            {
                city = value;
                OnPropertyChanged("City");
            }
        }

        public string Province
        {
            get
            {
                return province;
            }

            set
            {
                province = value;
                OnPropertyChanged("Province");
            }
        }

        public string PostalCode
        {
            get
            {
                return postalCode;
            }

            set
            {
                postalCode = value;
                OnPropertyChanged("PostalCode");
            }
        }

        /// <summary>
        /// Written from two places: the local file after a photo is taken or picked, and the cached
        /// thumbnail after the server fetch, so whichever finishes last is shown.
        /// </summary>
        public ImageSource UserPhoto
        {
            get
            {
                return _userPhoto;
            }
            set
            {
                _userPhoto = value;
                OnPropertyChanged("UserPhoto");
            }
        }

        public string ScreenTitle
        {
            get
            {
                return "Edit Contact";
            }
        }

		/// <summary>
		/// The lookup runs twice, once as a null test and once to keep the result; the _args
		/// parameter is not read here.
		/// </summary>
		public UserSettingsContactInfo_ViewModel (NavigationState navigationState, UserSettingsContactInfo_Args _args) : base (navigationState)
		{
            if (navigationState.theFarmContact != null && FarmContactDB_Manager.ContactDB (navigationState.theFarmContact) != null)
            {

                _ContactDB = FarmContactDB_Manager.ContactDB(navigationState.theFarmContact);

                // Not awaited, so it runs only up to its first await and RefreshData below fills
                // the text fields without waiting for the server.
                GetContactDetailsFromAPI();

                RefreshData();
            }
            else
            {
                _ContactDB = null;
            }
		}

        /// <summary>
        /// Maps the record's field names onto the screen's names, e.g. email to Email1 and
        /// addressLine1 to Address1; the same mapping is reversed in SaveCommand.
        /// </summary>
        public override void RefreshData()
        {
            if (_ContactDB != null)
            {
                FirstName = _ContactDB.firstName;
                LastName = _ContactDB.lastName;
                HomePhone = _ContactDB.homePhone;
                BusinessPhone = _ContactDB.businessPhone;
                Cellular = _ContactDB.cellular;
                Fax = _ContactDB.fax;
                Email1 = _ContactDB.email;
                Email2 = _ContactDB.email2;
                Address1 = _ContactDB.addressLine1;
                Address2 = _ContactDB.addressLine2;
                City = _ContactDB.city;
                Province = _ContactDB.province;
                PostalCode = _ContactDB.postalCode;
            }
        }

        /// <summary>
        /// Each read of the property builds a new Command; running it writes all thirteen
        /// properties onto the shared _ContactDB instance before ContactDB_Manager.Save persists
        /// it.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new Command(() =>
                {
                    _ContactDB.firstName = FirstName;
                    _ContactDB.lastName = LastName;
                    _ContactDB.homePhone = HomePhone;
                    _ContactDB.businessPhone = BusinessPhone;
                    _ContactDB.cellular = Cellular;
                    _ContactDB.fax = Fax;
                    _ContactDB.email = Email1;
                    _ContactDB.email2 = Email2;
                    _ContactDB.addressLine1 = Address1;
                    _ContactDB.addressLine2 = Address2;
                    _ContactDB.city = City;
                    _ContactDB.province = Province;
                    _ContactDB.postalCode = PostalCode;

                    ContactDB_Manager.Save(_ContactDB);
                });
            }
        }

        /// <summary>
        /// A null result from TakePhoto ends the command with no change; any exception is caught
        /// and only written to the console, so the user sees no error.
        /// </summary>
        public ICommand TakePhotoCommand
        {
            get
            {
                return new Command(async () => 
                {
                    try
                    {
                        var photoData = await TakePhoto(true);

                        if (photoData != null)
                        {
                            await ImagePickerDone(photoData);
                            // Re-reads every text field from _ContactDB, so edits not yet saved
                            // with SaveCommand are replaced by the stored values.
                            RefreshData();
                        }
                    }
                    catch (Exception pEx)
                    {
                        Console.WriteLine("CapturePhotoAsync THREW: " + pEx.Message);
                    }
                });
            }
        }

        /// <summary>
        /// Works the same way as TakePhotoCommand, but the image comes from AttachPicture; the
        /// console message text is also the same.
        /// </summary>
        public ICommand PickPhotoCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        var photoData = await AttachPicture(true);

                        if (photoData != null)
                        {
                            await ImagePickerDone(photoData);
                            RefreshData();
                        }
                    }
                    catch (Exception pEx)
                    {
                        Console.WriteLine("CapturePhotoAsync THREW: " + pEx.Message);
                    }
                });
            }
        }

        /// <summary>
        /// Looks up the file reference by the numeric ID turned into a string, and shows the
        /// picture from that reference's local file name before any upload starts.
        /// </summary>
        public async Task ImagePickerDone(FileReferenceData photoData)
        {
            var primaryPhotoRef = FileReferenceDB_Manager.getFileReference(photoData.fileReferenceID.ToString());
            UserPhoto = ImageSource.FromFile(FileReferenceDB_Manager.LocalFileName(primaryPhotoRef));

            // The upload is skipped when the server details have not arrived yet or no crop
            // records user is set; the photo stays visible either way.
            if (SettingsContactDetails != null && Global.navigationState.cropRecordsUser != null)
            {
                await ContactDetails_Manager.SetProfilePicture(SettingsContactDetails, photoData.fileReferencePath);
            }
        }

        /// <summary>
        /// Fetches the signed-in user's contact details and caches the profile thumbnail on disk.
        /// Because of ConfigureAwait(false), the code after each await may run off the UI thread,
        /// and SettingsContactDetails and UserPhoto are set from there.
        /// </summary>
        private async void GetContactDetailsFromAPI()
        {
            if (Global.cropRecordsConnection != null && Global.navigationState.cropRecordsUser != null)
            {

                var updatedContactDetails = await CropRecordsUser_Manager.GetContactDetails(Global.navigationState.cropRecordsUser).ConfigureAwait(false);

                SettingsContactDetails = updatedContactDetails;

                // An empty thumbnail key means no profile picture, and UserPhoto keeps its current
                // value.
                if (SettingsContactDetails.ProfilePictureThumbnail_Key.Length > 0)
                {
                    // Key and extension are joined with a dot, e.g. key "abc" and extension "jpg"
                    // give "abc.jpg".
                    string thumbNailKey = SettingsContactDetails.ProfilePictureThumbnail_Key + "." + SettingsContactDetails.ProfilePictureThumbnail_Extension;

                    string fileName = Path.Combine(Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder, thumbNailKey);

                    // The thumbnail is downloaded only the first time; after that the file already
                    // in the storage folder is reused.
                    if (!File.Exists(fileName))
                    {
                        await ContactDetails_Manager.GetProfilePictureThumbnail(SettingsContactDetails, fileName).ConfigureAwait(false);
                    }
                    UserPhoto = ImageSource.FromFile(fileName);
                }
            }
        }
    }
}
