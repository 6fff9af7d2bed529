using System;
using System.IO;
using BelroVan;
using RenraTec;

namespace BelroVan
{
	[CRTestFixture]
	public class CRDirectoryInfo_UnitTest
	{
		public CRDirectoryInfo_UnitTest()
		{
		}

		[CRTest]
		public void CRDirectoryInfo_UnitTest1()
		{
			//Notes: 
			//The DirectoryIO class needs to use a DirectoryInfo object. The caseInsensitiveness of the input path
			//must be preserved in the Directory info object. Otherwise, SharpSVN will not match files correctly
			//when using export/import of a directory



			CRDirectoryIO dio = new CRDirectoryIO();

			string dataDirPath = Global.dataDirectory;
			Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
			// A GUID subfolder gives each run a fresh directory, so earlier runs cannot affect the
			// result.
			string testSubPath = Path.Combine("UnitTests", Guid.NewGuid().ToString());
			string testPath = Path.Combine(dataDirPath, testSubPath);
			Directory.CreateDirectory(testPath);
			string directoryPath1 = Path.Combine(testSubPath, "Folder1");
			Directory.CreateDirectory(CRPath.ToDeviceSpecificPath(Path.Combine(testPath, "Folder1")));

			RenraTec.Models.ICRDirectoryInfo directoryInfo1 = dio.GetDirectoryInfo(new RenraTec.Models.FilePathApp(directoryPath1));
			CRAssert.AreEqual(true, directoryInfo1.Exists, "directoryInfo1.exists != true");

			//now try the same path, but with a case change
			string directoryPath2 = Path.Combine(testSubPath, "folder1");
			RenraTec.Models.ICRDirectoryInfo directoryInfo2 = dio.GetDirectoryInfo(new RenraTec.Models.FilePathApp(directoryPath2));
			CRAssert.AreEqual(true, directoryInfo2.Exists, "directoryInfo2.exists != true");
			// Name echoes the requested "folder1" casing, as the notes above require.
			CRAssert.AreEqual("folder1", directoryInfo2.Name, "directoryInfo2.Name != folder1");


		}

	}
}
