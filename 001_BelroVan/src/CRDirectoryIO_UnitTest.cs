/*
 * Exercises CRDirectoryIO against the real file system. The tests check that lookups, creation,
 * listing, moving, renaming, deletion and lock detection accept paths whose casing differs from
 * the folder on disk. Every test makes sure Global.dataDirectory/UnitTests exists and then creates
 * a fresh subfolder named by a new Guid, so runs never share folders. Setup mostly goes through
 * System.IO with full paths, while the calls under test get paths relative to the data directory
 * wrapped in FilePathApp, so each test checks that the two views agree. Each assertion states
 * which casing it expects in the reported names and paths.
 */
using RenraTec.Models;
using System;
using System.Linq;

namespace BelroVan
{
    /// <summary>
    /// Groups the CRTest methods; every test is static, builds its own Guid-named folder and shares
    /// no state with the others, so they can run in any order.
    /// </summary>
    [CRTestFixture]
    public class CRDirectoryIO_UnitTest
    {
        public CRDirectoryIO_UnitTest()
        {
        }

        /// <summary>
        /// Creates Folder1 directly on disk. It then expects Exists to be true for both Folder1 and
        /// folder1, and false for folder2, which is never created.
        /// </summary>
        [CRTest]
        public static void Exists_UnitTest()
        {
            CRDirectoryIO directoryio = new CRDirectoryIO();

            string dataDirectory = Global.dataDirectory;

            // Directory.CreateDirectory returns the existing directory instead of failing, so
            // calling it on every run is harmless once UnitTests is there.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));
            
            // A new Guid per run means folders left by earlier runs can neither satisfy nor break
            // these assertions.
            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

            // Full path for System.IO setup; the relative form above is the one handed to
            // CRDirectoryIO.
            string dataUnitTestDirectory_Full = System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory);

            System.IO.Directory.CreateDirectory(dataUnitTestDirectory_Full);

            string directorypath1_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            // Made through System.IO in the device's path form, so Exists is checked against a
            // directory CRDirectoryIO did not create itself.
            System.IO.Directory.CreateDirectory(CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(dataUnitTestDirectory_Full,"Folder1")));
            
						// Same folder in different casing; the test expects it to be found even
						// though no folder1 was ever created with that spelling.
						string directorypath2_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");

            string directorypath3_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "folder2");
            
            CRAssert.AreEqual(true, directoryio.Exists(new FilePathApp(directorypath1_Relative)), "directoryio.Exists(directorypath1_Relative) != true");
            CRAssert.AreEqual(true, directoryio.Exists(new FilePathApp(directorypath2_Relative)), "directoryio.Exists(directorypath2_Relative) != true");
            CRAssert.AreEqual(false, directoryio.Exists(new FilePathApp(directorypath3_Relative)), "directoryio.Exists(directorypath3_Relative) != true");
        }

        /// <summary>
        /// Expects GetDirectoryInfo to find a folder whatever the casing, and to report Name in the
        /// casing that was asked for, folder1 rather than the on-disk Folder1.
        /// </summary>
        [CRTest]
        public static void GetDirectoryInfo_UnitTest()
        {
            CRDirectoryIO directoryio = new CRDirectoryIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string dataUnitTestDirectory_Full = System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory);

            System.IO.Directory.CreateDirectory(dataUnitTestDirectory_Full);

            string directorypath1_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            System.IO.Directory.CreateDirectory(CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(dataUnitTestDirectory_Full, "Folder1")));
           
            string directorypath2_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");

            ICRDirectoryInfo directoryInfo1 = directoryio.GetDirectoryInfo(new FilePathApp(directorypath1_Relative));
            CRAssert.AreEqual(true, directoryInfo1.Exists, "directoryInfo1.Exists != true");

            ICRDirectoryInfo directoryInfo2 = directoryio.GetDirectoryInfo(new FilePathApp( directorypath2_Relative ));
            CRAssert.AreEqual(true, directoryInfo2.Exists, "directoryInfo2.Exists != true");
            // The expected name is the requested spelling, not the one stored on disk.
            CRAssert.AreEqual("folder1", directoryInfo2.Name, "directoryinfo2.Name != Folder1");
        }

        /// <summary>
        /// Creates Folder1 through CRDirectoryIO, then asks it to create FOLDER1, and expects the
        /// existing folder to be reused so that no second directory appears.
        /// </summary>
        [CRTest]
        public static void CreateDirectory_UnitTest()
        {
            CRDirectoryIO directoryio = new CRDirectoryIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string dataUnitTestDirectory_Full = System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory);

            System.IO.Directory.CreateDirectory(dataUnitTestDirectory_Full);

            string directorypath1_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            // Full form of Folder1 kept for comparison; the assertions below work only on relative
            // paths and the FOLDER1 full path.
            string directorypath1_Full = CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(dataUnitTestDirectory_Full, "Folder1"));

            directoryio.CreateDirectory(new FilePathApp( directorypath1_Relative ));

            CRAssert.AreEqual(true, directoryio.Exists( new FilePathApp( directorypath1_Relative ) ), "Directoryio.Exists( directorypath1_Relative )");
           
            string directorypath2_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");
            CRAssert.AreEqual(true, directoryio.Exists(new FilePathApp( directorypath2_Relative )), "Directoryio.Exists( directorypath2_Relative )");

            string directorypath3_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "FOLDER1");
            string directorypath3_Full = CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(dataUnitTestDirectory_Full, "FOLDER1"));

            // Folder1 already exists at this point, so this call targets an existing folder under
            // another spelling.
            directoryio.CreateDirectory(new FilePathApp( directorypath3_Relative ));

            // The direct System.IO check runs only on iOS; there a literal FOLDER1 must not exist
            // on disk, which shows CRDirectoryIO reused Folder1. On other platforms the test makes
            // no claim about the literal path.
            if( Global.platform == "iOS")
              CRAssert.AreEqual(false, System.IO.Directory.Exists( directorypath3_Full), "Directory.Exists( directorypath3_Full ) != false");
            
            // Whatever the platform, CRDirectoryIO must still report the FOLDER1 spelling as
            // existing.
            CRAssert.AreEqual(true, directoryio.Exists(new FilePathApp( directorypath3_Relative )), "Directory.Exists( directorypath3_Relative ) != true");
        }

        /// <summary>
        /// Writes three files into Folder1, lists them through the lowercase folder1 path, and
        /// expects exactly three entries whose paths use the folder1 spelling.
        /// </summary>
        [CRTest]
        public static void GetFiles_UnitTest()
        {
            CRDirectoryIO dirio = new CRDirectoryIO();
            CRFileIO fileio = new CRFileIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory));

            string directorypath1_Relative_Unix = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            dirio.CreateDirectory(new FilePathApp(directorypath1_Relative_Unix));
            // Holds the relative UnitTests/<guid> path in invariant form, not an absolute one; the
            // expected file entries below are built from it.
            string dataUnitTestDirectory_Full_PlatformInvariantPath = CRPath.ToPlatformInvariantPath(dataUnitTestDirectory);

            string directorypath2_Relative_Unix = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");

            CRAssert.AreEqual(true, dirio.Exists(new FilePathApp(directorypath1_Relative_Unix)), "Directoryio.Exists( directorypath1_Relative )");

            fileio.WriteAllText(new FilePathApp( System.IO.Path.Combine( directorypath1_Relative_Unix, "file1.txt" ) ), "file1");
            fileio.WriteAllText(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "file2.txt")), "file2");
            fileio.WriteAllText(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "file3.txt")), "file3");

            // The folder is listed through the lowercase spelling, which exists on disk only as
            // Folder1.
            FilePathApp[] files = dirio.GetFiles(new FilePathApp(directorypath2_Relative_Unix));

            // Array.IndexOf relies on FilePathApp equality, so each expected path must match a
            // returned entry, including its lowercase folder1 segment.
            CRAssert.AreEqual(3, files.Length, "files.Count != 3");
            // The expected path is joined with a backslash literal and then passed through
            // ToPlatformInvariantPath, so the comparison is made in invariant separator form.
            CRAssert.AreEqual(true, System.Array.IndexOf(files, new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.Combine(dataUnitTestDirectory_Full_PlatformInvariantPath, "folder1\\file1.txt")))) >= 0, "files contains file1");
            CRAssert.AreEqual(true, System.Array.IndexOf(files, new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.Combine(dataUnitTestDirectory_Full_PlatformInvariantPath, "folder1\\file2.txt")))) >= 0, "files contains file2");
            CRAssert.AreEqual(true, System.Array.IndexOf(files, new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.Combine(dataUnitTestDirectory_Full_PlatformInvariantPath, "folder1\\file3.txt")))) >= 0, "files contains file3");
        }

        /// <summary>
        /// Creates dir1, dir2 and dir3 under Folder1 and calls GetParent on two children. Asked
        /// through folder1/dir3 it should report Name folder1; asked through Folder1/dir2 it should
        /// report Folder1. The parent name therefore follows the casing of the argument.
        /// </summary>
        [CRTest]
        public static void GetParent_UnitTest()
        {
            CRDirectoryIO directoryio = new CRDirectoryIO();
            CRFileIO fileio = new CRFileIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory_Relative = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory_Relative));

            string directorypath1_Relative_Unix = System.IO.Path.Combine(dataUnitTestDirectory_Relative, "Folder1");

            directoryio.CreateDirectory(new FilePathApp(directorypath1_Relative_Unix));
            // Computed but not read by the assertions below; the FullName check uses
            // directorypath2_Relative_Unix instead.
            string dataUnitTestDirectory_Full_PlatformInvariantPath = CRPath.ToPlatformInvariantPath(dataUnitTestDirectory_Relative);

            string directorypath2_Relative_Unix = System.IO.Path.Combine(dataUnitTestDirectory_Relative, "folder1");

            directoryio.CreateDirectory(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "dir1")));
            directoryio.CreateDirectory(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "dir2")));
            directoryio.CreateDirectory(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "dir3")));

            // dir3 is reached through the lowercase folder1 spelling, although it was created
            // under Folder1.
            ICRDirectoryInfo parentdirectory1 = directoryio.GetParent(new FilePathApp( System.IO.Path.Combine( directorypath2_Relative_Unix, "dir3" ) ) );

            CRAssert.AreEqual("folder1", parentdirectory1.Name, "parentdirectory1.Name != folder1");

            ICRDirectoryInfo parentdirectory2 = directoryio.GetParent(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "dir2")));

            CRAssert.AreEqual("Folder1", parentdirectory2.Name, "parentdirectory2.Name != Folder1");

            // FullName is expected to be relative to the data directory and in invariant form, for
            // example UnitTests/<guid>/folder1, not an absolute device path.
            CRAssert.AreEqual((parentdirectory1.FullName).ToString(), CRPath.ToPlatformInvariantPath(directorypath2_Relative_Unix), "parentdirectory1.FullName != CRPath.ToPlatformInvariantPath(directorypath2_Relative)");
        }

        /// <summary>
        /// Same pattern as the file listing test, but for subdirectories. It creates dir1 to dir3
        /// under Folder1, lists them through folder1, and expects three entries spelled with
        /// folder1.
        /// </summary>
        [CRTest]
        public static void GetDirectories_UnitTest()
        {
            CRDirectoryIO dirio = new CRDirectoryIO();
            CRFileIO fileio = new CRFileIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory( System.IO.Path.Combine( Global.dataDirectory, "UnitTests" ) );

            string dataUnitTestDirectory = System.IO.Path.Combine( "UnitTests", Guid.NewGuid().ToString() );

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory));

            string directorypath1_Relative_Unix = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            dirio.CreateDirectory(new FilePathApp(directorypath1_Relative_Unix));
            string dataUnitTestDirectory_Full_PlatformInvariantPath = CRPath.ToPlatformInvariantPath(dataUnitTestDirectory);

            string directorypath2_Relative_Unix = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");

            CRAssert.AreEqual(true, dirio.Exists(new FilePathApp(directorypath1_Relative_Unix)), "Directoryio.Exists( directorypath1_Relative )");

            dirio.CreateDirectory(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "dir1")));
            dirio.CreateDirectory(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "dir2")));
            dirio.CreateDirectory(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative_Unix, "dir3")));

            // Only the three dir folders exist under Folder1, so any extra or missing entry
            // changes the count of 3.
            FilePathApp[] directories = dirio.GetDirectories(new FilePathApp(directorypath2_Relative_Unix));

            CRAssert.AreEqual(3, directories.Length, "directories.Count != 3");
            CRAssert.AreEqual(true, System.Array.IndexOf(directories, new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.Combine(dataUnitTestDirectory_Full_PlatformInvariantPath, "folder1\\dir1")))) >= 0, "directories contains dir1");
            CRAssert.AreEqual(true, System.Array.IndexOf(directories, new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.Combine(dataUnitTestDirectory_Full_PlatformInvariantPath, "folder1\\dir2")))) >= 0, "directories contains dir2");
            CRAssert.AreEqual(true, System.Array.IndexOf(directories, new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.Combine(dataUnitTestDirectory_Full_PlatformInvariantPath, "folder1\\dir3")))) >= 0, "directories contains dir3");
        }

        /// <summary>
        /// Creates Folder1, confirms both spellings resolve to it, deletes it through the lowercase
        /// path and expects that spelling to be gone afterwards.
        /// </summary>
        [CRTest]
        public static void Delete_UnitTest()
        {
            CRDirectoryIO directoryio = new CRDirectoryIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string dataUnitTestDirectory_Full = System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory);

            System.IO.Directory.CreateDirectory(dataUnitTestDirectory_Full);

            string directorypath1_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            string directorypath1_Full = CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(dataUnitTestDirectory_Full, "Folder1"));

            directoryio.CreateDirectory(new FilePathApp( directorypath1_Relative ));

            CRAssert.AreEqual(true, directoryio.Exists(new FilePathApp( directorypath1_Relative )), "Directoryio.Exists( directorypath1_Relative )");

            string directorypath2_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");
            CRAssert.AreEqual(true, directoryio.Exists(new FilePathApp( directorypath2_Relative )), "Directoryio.Exists( directorypath2_Relative )");

            directoryio.Delete(new FilePathApp( directorypath2_Relative ));

            CRAssert.AreEqual(false, directoryio.Exists(new FilePathApp( directorypath2_Relative )), "Directoryio.Exists( directorypath2_Relative after delete )");
        }

        /// <summary>
        /// Moves SF1 with its two files to SF2 while naming the source in lowercase as sf1. It then
        /// expects SF1 to be gone, SF2 to be present and both files to be carried over.
        /// </summary>
        [CRTest]
        public static void MoveDirectory_UnitTest()
        {
            CRDirectoryIO greendirio = new CRDirectoryIO();
            CRFileIO greenfileio = new CRFileIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

            // Unlike the other tests, the Guid folder itself is created through CRDirectoryIO with
            // a relative path, so the parent of SF1 also comes from the code under test.
            greendirio.CreateDirectory(new FilePathApp( dataUnitTestDirectory ));
            greendirio.CreateDirectory(new FilePathApp(System.IO.Path.Combine(dataUnitTestDirectory, "SF1")));

            greenfileio.WriteAllText(new FilePathApp( System.IO.Path.Combine(dataUnitTestDirectory, "SF1", "file1.txt") ), "File1Content");
            greenfileio.WriteAllText(new FilePathApp(System.IO.Path.Combine(dataUnitTestDirectory, "SF1", "file2.txt")), "File2Content");

            // Only Success is read from the result; the later Exists checks confirm what the move
            // did on disk.
            MoveDirectoryResult moveDirectoryResult1 = greendirio.MoveDirectory( new FilePathApp(System.IO.Path.Combine(dataUnitTestDirectory, "sf1")),  new FilePathApp(System.IO.Path.Combine(dataUnitTestDirectory, "SF2")) );

            CRAssert.AreEqual(true, moveDirectoryResult1.Success, "moveDirectoryResult1.Success != true");
            CRAssert.AreEqual(false, greendirio.Exists(new FilePathApp(System.IO.Path.Combine(dataUnitTestDirectory, "SF1"))), "SF1 Still Exists");
            CRAssert.AreEqual(true, greendirio.Exists(new FilePathApp(System.IO.Path.Combine(dataUnitTestDirectory, "SF2"))), "SF2 Doesn't Exist");
            CRAssert.AreEqual(true, greenfileio.Exists( new FilePathApp( System.IO.Path.Combine( dataUnitTestDirectory, "SF2", "file1.txt" ) ) ), "file1.txt doesn't exist");
            CRAssert.AreEqual(true, greenfileio.Exists(new FilePathApp(System.IO.Path.Combine(dataUnitTestDirectory, "SF2", "file2.txt"))), "file2.txt doesn't exist");
        }
        
        /// <summary>
        /// Writes two files into Folder1 and runs CheckForLocks over the lowercase folder1 path
        /// three times: before, while and after file1.txt is held open. Only the middle run should
        /// find a lock, and exactly one locked file.
        /// </summary>
        [CRTest]
        public static void CheckForLocks_UnitTest()
        {
            CRDirectoryIO directoryio = new CRDirectoryIO();
            CRFileIO fileio = new CRFileIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());
            // Device-specific full path of Folder1 itself, not of the Guid folder; the
            // IsFileLocked call below appends file1.txt to it.
            string dataUnitTestDirectory_Full = CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(Global.dataDirectory, dataUnitTestDirectory, "Folder1"));

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, dataUnitTestDirectory));

            string directorypath1_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            directoryio.CreateDirectory(new FilePathApp( directorypath1_Relative ));

            string dataUnitTestDirectory_Full_PlatformInvariantPath = CRPath.ToPlatformInvariantPath(dataUnitTestDirectory);

            string directorypath2_Relative_Unix = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");

            CRAssert.AreEqual(true, directoryio.Exists(new FilePathApp( directorypath1_Relative )), "Directoryio.Exists( directorypath1_Relative )");

            fileio.WriteAllText(new FilePathApp( System.IO.Path.Combine(directorypath1_Relative, "file1.txt") ), "file1");
            fileio.WriteAllText(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative, "file2.txt")), "file2");

            // IsFileLocked takes a plain full path string rather than a FilePathApp, so the
            // device-specific form is passed here.
            bool lock1 = directoryio.IsFileLocked(System.IO.Path.Combine(dataUnitTestDirectory_Full, "file1.txt"));
            CRAssert.AreEqual(false, lock1, "file1.txt locked 1");

            // Full device path used to open file1.txt directly and hold a lock on it.
            string file1_Full = CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(Global.dataDirectory, directorypath1_Relative, "file1.txt"));

            CheckForLocksResult checkForLocksResult1 = directoryio.CheckForLocks(new FilePathApp( directorypath2_Relative_Unix ));

            CRAssert.AreEqual(false, checkForLocksResult1.LocksExist, "checkForLocksResult1.LocksExist != true");

            try
            {
                // File.Open with only a FileMode opens for read and write with FileShare.None, so
                // other attempts to open the file fail until the stream is disposed; that is the
                // lock the checks look for.
                using (System.IO.FileStream fs = System.IO.File.Open(file1_Full, System.IO.FileMode.Open))
                {
                    CheckForLocksResult checkForLocksResult2 = directoryio.CheckForLocks(new FilePathApp( directorypath2_Relative_Unix ));

                    CRAssert.AreEqual(true, checkForLocksResult2.LocksExist, "checkForLocksResult2.LocksExist != true");
                    // Only file1.txt is held open, so file2.txt must not be counted.
                    CRAssert.AreEqual(1, checkForLocksResult2.LockedFiles.Count, "checkForLocksResult2.LockedFiles.Count != 1");
                }

                // Runs after the using block has disposed the stream, so the lock is released and
                // no locks should be reported.
                CheckForLocksResult checkForLocksResult3 = directoryio.CheckForLocks(new FilePathApp( directorypath2_Relative_Unix ));
                CRAssert.AreEqual(false, checkForLocksResult3.LocksExist, "checkForLocksResult3.LocksExist != false");

            }
            catch (System.IO.IOException)
            {
                // A bare throw rethrows any IOException from the open or the checks with its
                // original stack trace, so it still fails the test.
                throw; 
            }
        }

        /// <summary>
        /// Same open-and-release sequence as the lock directory test, but calling IsFileLocked on
        /// file1.txt directly: false before, true while the FileStream is held, and false after it
        /// is disposed.
        /// </summary>
        [CRTest]
        public static void IsFileLocked_UnitTest()
        {
            CRDirectoryIO directoryio = new CRDirectoryIO();
            CRFileIO fileio = new CRFileIO();

            string dataDirectory = Global.dataDirectory;

            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

            string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

      
						System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, dataUnitTestDirectory));

            string directorypath1_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");

            directoryio.CreateDirectory(new FilePathApp( directorypath1_Relative ));

            string directorypath2_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "folder1");

            CRAssert.AreEqual(true, directoryio.Exists( new FilePathApp( directorypath1_Relative ) ), "Directoryio.Exists( directorypath1_Relative )");

            fileio.WriteAllText(new FilePathApp( System.IO.Path.Combine( directorypath1_Relative, "file1.txt" ) ), "file1");
            fileio.WriteAllText(new FilePathApp(System.IO.Path.Combine(directorypath1_Relative, "file2.txt")), "file2");

            string file1_Full = CRPath.ToDeviceSpecificPath(System.IO.Path.Combine(Global.dataDirectory, directorypath1_Relative, "file1.txt"));

	          bool lock1 = directoryio.IsFileLocked(file1_Full);
	          CRAssert.AreEqual(false, lock1, "file1.txt locked 1");
	
	          try
	          {
	            // Holding the stream with no sharing is what should make IsFileLocked return true
	            // inside this block.
	            using (System.IO.FileStream fs = System.IO.File.Open(file1_Full, System.IO.FileMode.Open))
	            {
	              bool lock2 = directoryio.IsFileLocked(file1_Full);
	              CRAssert.AreEqual(true, lock2, "file1.txt locked 2");
	            }
	
	            // The stream was disposed when the using block ended, so the same check must now
	            // report the file as free.
	            bool lock3 = directoryio.IsFileLocked(file1_Full);
	            CRAssert.AreEqual(false, lock3, "file1.txt locked 3");
	          }
	          catch (System.IO.IOException)
	          {
	            throw;
	          }
        }

        /// <summary>
        /// Renames Folder1 to Folder2, then Folder2 to FOLDER2, where the second step changes only
        /// the case.
        /// </summary>
        [CRTest]
        public static void RenameDirectory_UnitTest()
        {
            CRDirectoryIO greendirio = new CRDirectoryIO();
            CRFileIO greenfileio = new CRFileIO();

						string dataDirectory = Global.dataDirectory;

						System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.dataDirectory, "UnitTests"));

						string dataUnitTestDirectory = System.IO.Path.Combine("UnitTests", Guid.NewGuid().ToString());

						System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dataDirectory, dataUnitTestDirectory));

            string directorypath1_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder1");
            string directorypath2_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "Folder2");
            string directorypath3_Relative = System.IO.Path.Combine(dataUnitTestDirectory, "FOLDER2");

            greendirio.CreateDirectory(new FilePathApp( directorypath1_Relative ));

            greenfileio.WriteAllText(new FilePathApp( System.IO.Path.Combine( directorypath1_Relative, "file1.txt" ) ), "file1");
            greenfileio.WriteAllText(new FilePathApp( System.IO.Path.Combine( directorypath1_Relative, "file2.txt" ) ), "file2");

            CRAssert.AreEqual(true, greendirio.Exists(new FilePathApp( directorypath1_Relative )), "directoryio.Exists( directorypath1_Relative ) != true");

            // An ordinary rename between different names; afterwards only the new name should
            // resolve.
            greendirio.RenameDirectory( new FilePathApp(directorypath1_Relative), new FilePathApp(directorypath2_Relative) );

            CRAssert.AreEqual(false, greendirio.Exists(new FilePathApp( directorypath1_Relative )), "directoryio.Exists( directorypath1_Relative ) != false");
            CRAssert.AreEqual(true, greendirio.Exists(new FilePathApp( directorypath2_Relative )), "directoryio.Exists( directorypath2_Relative ) != true");

            // Case-only rename: afterwards both spellings are expected to resolve to the same
            // single folder.
            greendirio.RenameDirectory(new FilePathApp( directorypath2_Relative ), new FilePathApp( directorypath3_Relative ));

            CRAssert.AreEqual(true, greendirio.Exists(new FilePathApp( directorypath2_Relative )), "directoryio.Exists( directorypath2_Relative ) != true  2");
            CRAssert.AreEqual(true, greendirio.Exists(new FilePathApp( directorypath3_Relative )), "directoryio.Exists( directorypath3_Relative ) != true");

            // Listing the Guid folder checks that there is still exactly one subfolder, and that
            // its stored name now carries the new casing FOLDER2.
            System.Collections.Generic.List<ICRDirectoryInfo> directorysubfolders = greendirio.GetDirectoryInfo(new FilePathApp(dataUnitTestDirectory)).EnumerateDirectories().ToList();

            CRAssert.AreEqual(1, directorysubfolders.Count, "directorysubfolders.Count != 1");
            CRAssert.AreEqual("FOLDER2", directorysubfolders[0].Name, "directorysubfolders[0].Name != 'FOLDER2'");
        }
    }
}
