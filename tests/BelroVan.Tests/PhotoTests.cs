using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BelroVan.Tests
{
    public class PhotoTests
    {
        class Screen : ViewModel_Base
        {
            public Screen(NavigationState navigationState) : base(navigationState) { }
        }

        /// <summary>
        /// A photo taken on a screen (the camera stand-in gives a blank picture): it is copied into
        /// the user's file folder under a new ID with a record of it, and the camera's own file goes.
        /// </summary>
        [Fact]
        public async Task TakenPhotoIsStoredAndRecordedAndTheCameraFileDeleted()
        {
            await AppUnitTestsTests.SignIn();
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder));
            string cameraFolder = Path.Combine(Path.GetTempPath(), "Plugin.Media");
            string[] before = Directory.Exists(cameraFolder) ? Directory.GetFiles(cameraFolder) : new string[0];

            FileReferenceData photo = await new Screen(Global.navigationState).TakePhoto(false);

            Assert.Equal(photo.fileReferenceID + ".jpg", Path.GetFileName(photo.fileReferencePath));
            Assert.True(File.Exists(photo.fileReferencePath));
            Assert.Equal(photo.fileReferencePath, FileReferenceDB_Manager.getFileReference(photo.fileReferenceID.ToString()).LocalFileName());
            Assert.Empty(Directory.GetFiles(cameraFolder).Except(before));
        }
    }
}
