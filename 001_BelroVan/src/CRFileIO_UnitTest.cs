/*
 * Exercises CRFileIO against real files under Global.dataDirectory, and most checks are about
 * finding paths regardless of letter case. Each test makes a fresh GUID-named folder, usually
 * below a UnitTests folder. It creates files there with System.IO using exact casing and absolute
 * paths, then calls CRFileIO with FilePathApp paths relative to the data directory, often with the
 * casing changed. On iOS some tests also assert that plain File.Exists misses a case-mismatched
 * path, which shows the wrapper is doing the matching. Tests share only the data directory, and
 * the GUID folders keep one test's files apart from another's.
 */
using System;
using System.IO;
using BelroVan;
using RenraTec.Models;

namespace BelroVan
{
    /// <summary>
    /// The CRTestFixture and CRTest attributes mark this class and its methods as tests. No test
    /// depends on files made by another, so their order does not matter.
    /// </summary>
    [CRTestFixture]
    public class CRFileIO_UnitTest
    {
        public CRFileIO_UnitTest()
        {
        }

        [CRTest]
        public void Exists_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            // The folder name stays relative because every FilePathApp in this file is given
            // relative to Global.dataDirectory. testFolderPath below is the absolute form that the
            // System.IO calls need.
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            // Folder names mix case (F1, f2, F3) so later lookups can flip the case of each level
            // separately from the file name.
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "Text1 f1");

            // confirm file exists
            CRAssert.AreEqual(true, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt")), "File.Exists test1");
            // Baseline check with the path spelled exactly as on disk. It must pass before the
            // case variants below mean anything.
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt"))), "CRFileIO.Exists test1");

            // Raw File.Exists assertions run only on iOS, where the test expects a case-mismatched
            // native check to be false. The CRFileIO assertion after each block runs on every
            // platform.
            if (Global.platform == "iOS")
            {
                // file exists with different case
                CRAssert.AreEqual(false, File.Exists(Path.Combine(testFolderPath, "F1/F2/F3/file1.txt")), "File.Exists test2");
            }
            // File.Exists should be case insensitive for Windows (not tested) and Android (not tested) but not for ios

            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/file1.txt"))), "CRFileIO.Exists test2");
            // CRFileIO.Exists should be always case insensitive

            if (Global.platform == "iOS")
            {
                // file exists with different case
                CRAssert.AreEqual(false, File.Exists(Path.Combine(testFolderPath, "f1/F2/f3/File1.txt")), "File.Exists test3");
            }

            // Every folder and the file name differ in case from the disk path F1/f2/F3/file1.txt,
            // so the lookup has to ignore case at each level.
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "f1/F2/f3/File1.txt"))), "CRFileIO.Exists test3");

            if (Global.platform == "iOS")
            {
                // filepath exists with different case
                CRAssert.AreEqual(false, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/File1.txt")), "File.Exists test4");
            }

            // Only the file name's case differs here, which tests matching of the last segment on
            // its own.
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/File1.txt"))), "CRFileIO.Exists test4");

        }


        [CRTest]
        public void TestGetCaseInsensitivePath()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // Unlike the other tests, this folder sits directly under Global.dataDirectory rather
            // than under UnitTests.
            string testFolderName = Guid.NewGuid().ToString();
            // ToUpper leaves the ".txt" suffix lower case, while fileName2 lowercases everything.
            // The two names therefore differ only in the case of the GUID part.
            string fileName1 = Guid.NewGuid().ToString().ToUpper() + ".txt";
            string fileName2 = fileName1.ToLower();
            string filePath1 = Path.Combine(testFolderName, fileName1);
            string filePath2 = Path.Combine(testFolderName, fileName2);

            string filePathFull1 = Path.Combine(baseFolderPath, filePath1);
            string filePathFull2 = Path.Combine(baseFolderPath, filePath2);

            Directory.CreateDirectory(Path.Combine(baseFolderPath, testFolderName));

            // Both spellings are checked before the file exists, so a later true result can only
            // come from the file created below.
            CRAssert.AreEqual(false, cRFileIO.Exists(new FilePathApp(filePath1)), "TestGetCaseInsensitivePath1001"); // at this point file shouldn't exist
            CRAssert.AreEqual(false, cRFileIO.Exists(new FilePathApp(filePath2)), "TestGetCaseInsensitivePath1002"); // at this point file shouldn't exist

            File.Create(filePathFull1); // this will create the file with name filePath1
            CRAssert.AreEqual(true, File.Exists(filePathFull1), "TestGetCaseInsensitivePath1003"); // we might need to use only "Exists" and not GetCaseInsensitivePath

            if (Global.platform == "iOS")
            {
                CRAssert.AreEqual(false, File.Exists(filePathFull2), "TestGetCaseInsensitivePath1004"); // in iOS there is no automatic case insensitivity
           }

            // Only filePathFull1, the upper-case name, exists on disk. A true result here means
            // Exists matched the lower-case spelling to it.
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(filePath2)), "TestGetCaseInsensitivePath1005"); // checking for file with filePath2 will return true
        }


        [CRTest]
        public void Copy1_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            // As in the previous test, the on-disk name is upper case and filePath2 is its
            // lower-case twin.
            string fileName1 = Guid.NewGuid().ToString().ToUpper() + ".txt";
            string fileName2 = fileName1.ToLower();
            string filePath1 = Path.Combine(testFolderName, fileName1);
            string filePath2 = Path.Combine(testFolderName, fileName2);

            string filePathFull1 = Path.Combine(baseFolderPath, filePath1);
            string filePathFull2 = Path.Combine(baseFolderPath, filePath2);

            // A third, unrelated GUID name gives a copy destination that cannot already exist.
            string fileName3 = Guid.NewGuid().ToString().ToUpper() + ".txt";
            string filePath3 = Path.Combine(testFolderName, fileName3);

            string filePathFull3 = Path.Combine(baseFolderPath, filePath3);

            Directory.CreateDirectory(Path.Combine(baseFolderPath, testFolderName));


            // create file with filepath1
            File.WriteAllText(filePathFull1, "Test1"); // this will create the file with name filePath1

            FilePathApp filePath2_app = new FilePathApp(filePath2);
            FilePathApp filePath3_app = new FilePathApp(filePath3);

            // The source is passed in lower case, but only the upper-case file exists, so Copy
            // must locate its source without regard to case. The read-back below uses the exact
            // filePathFull3 spelling, so the copy must land under that name.
            cRFileIO.Copy(filePath2_app, filePath3_app, "");

            string filePath3_contents = File.ReadAllText(filePathFull3);
            CRAssert.AreEqual("Test1", filePath3_contents, "Test_Copy1 - Error 9988771");
        }

        [CRTest]
        public void Copy2_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string fileName1 = Guid.NewGuid().ToString().ToUpper() + ".txt";
            string fileName2 = fileName1.ToLower();
            string filePath1 = Path.Combine(testFolderName, fileName1);
            string filePath2 = Path.Combine(testFolderName, fileName2);

            string filePathFull1 = Path.Combine(baseFolderPath, filePath1);
            string filePathFull2 = Path.Combine(baseFolderPath, filePath2);

            string fileName3 = Guid.NewGuid().ToString().ToUpper() + ".txt";
            string filePath3 = Path.Combine(testFolderName, fileName3);

            string filePathFull3 = Path.Combine(baseFolderPath, filePath3);

            Directory.CreateDirectory(Path.Combine(baseFolderPath, testFolderName));


            // create file with filepath1
            File.WriteAllText(filePathFull1, "Test2");

            FilePathApp filePath2_app = new FilePathApp(filePath2);
            FilePathApp filePath3_app = new FilePathApp(filePath3);

            // Same scenario through the Copy overload that takes two DateTime values, here both
            // one hour before the current UTC time. Only the copied content is asserted.
            cRFileIO.Copy(filePath2_app, filePath3_app, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow.AddHours(-1));

            string filePath3_contents = File.ReadAllText(filePathFull3);
            CRAssert.AreEqual("Test2", filePath3_contents, "Test_Copy2 - Error 9988771");
        }

        [CRTest]
        public void GetFileInfo_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "Text1 f5");

            // For each spelling, GetFileInfo must return a non-null info whose Exists is true. The
            // Name assertions fix which name it reports.
            ICRFileInfo fileInfo1 = cRFileIO.GetFileInfo(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt")));
            CRAssert.AreEqual(false, fileInfo1 == null, "fileInfo1 != null");
            CRAssert.AreEqual(true, fileInfo1.Exists, "fileInfo1.Exists");
            CRAssert.AreEqual("file1.txt", fileInfo1.Name, "fileInfo1.Name");

            // Only the file name's case differs from disk, and Name is expected as requested,
            // "File1.txt", not as stored, "file1.txt".
            ICRFileInfo fileInfo2 = cRFileIO.GetFileInfo(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/File1.txt")));
            CRAssert.AreEqual(false, fileInfo2 == null, "fileInfo2 != null");
            CRAssert.AreEqual(true, fileInfo2.Exists, "fileInfo2.Exists");
            CRAssert.AreEqual("File1.txt", fileInfo2.Name, "fileInfo2.Name");

            // Here only a folder differs (f2 written as F2). The expected Name "file1.txt" matches
            // both the request and the disk, so this case does not show which one Name follows.
            ICRFileInfo fileInfo3 = cRFileIO.GetFileInfo(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/file1.txt")));
            CRAssert.AreEqual(false, fileInfo3 == null, "fileInfo3 != null");
            CRAssert.AreEqual(true, fileInfo3.Exists, "fileInfo3.Exists");
            CRAssert.AreEqual("file1.txt", fileInfo3.Name, "fileInfo3.Name");
        }

        [CRTest]
        public void Delete_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "Text1 f5");

            // confirm file exists
            CRAssert.AreEqual(true, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt")), "Delete_UnitTest check1");
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/File1.txt"))), "Delete_UnitTest check2");


            // Delete receives the upper-case file name yet must remove the lower-case file on
            // disk. check3 confirms this through plain File.Exists with the exact spelling.
            cRFileIO.Delete(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/File1.txt")));
            CRAssert.AreEqual(false, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt")), "Delete_UnitTest check3");
            // check4 confirms that the wrapper's own case-insensitive lookup also reports the file
            // as gone.
            CRAssert.AreEqual(false, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/File1.txt"))), "Delete_UnitTest check4");
        }


        [CRTest]
        public void Move_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;
            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "Text1 f5");

            // Precondition: CRFileIO finds the source before the move.
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt"))), "F1/f2/F3/file1.txt doesn't exist");

            cRFileIO.Move(new FilePathApp(Path.Combine(testFolderPath.ToString(), "F1/f2/F3/file1.txt")), new FilePathApp(Path.Combine(testFolderPath, "F1/f2/file2.txt")));

            // After the move, the source path must no longer resolve. The new name file2.txt, one
            // level up in F1/f2, must resolve.
            CRAssert.AreEqual(false, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt"))), "F1/f2/F3/file1.txt still exists after move");
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/file2.txt"))), "F1/f2/file2.txt doesn't exist");
        }

        [CRTest]
        public void SHA1CHecksum_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "File 10 10 10");

            // confirm file exists
            CRAssert.AreEqual(true, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt")), "Delete_UnitTest check1");
            CRAssert.AreEqual(true, cRFileIO.Exists(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/File1.txt"))), "Delete_UnitTest check2");

            // The same file is hashed through two spellings: the exact casing, and one with F2 and
            // File1 changed.
            string checksum1 = cRFileIO.SHA1CHecksum(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt")));
            string checksum2 = cRFileIO.SHA1CHecksum(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/File1.txt")));

            // The non-empty check comes first, so a hash that failed outright is reported
            // separately from a wrong value.
            CRAssert.AreNotEqual("", checksum1, "sha1checksum != ''");
            // The expected digest is fixed as an upper-case hex string, so any change in how the
            // digest is formatted, such as lower case, also fails here.
            CRAssert.AreEqual("6CA2F21EEE08C4F9FEC3E560806149A596D7EF36", checksum1, "sha1checksum1 =6CA2F21EEE08C4F9FEC3E560806149A596D7EF36");
            // checksum should be calculated irrespective of the case
            CRAssert.AreEqual(checksum1, checksum2, "checksum1 == checksum1");
        }

        [CRTest]
        public void ReadAllText_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "File 10 10 10");

            // confirm file exists
            CRAssert.AreEqual(true, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt")), "Delete_UnitTest check1");

            // Both reads, with exact and with changed casing, must return the full content written
            // above.
            string text1 = cRFileIO.ReadAllText(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt")));
            string text2 = cRFileIO.ReadAllText(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/File1.txt")));

            CRAssert.AreEqual("File 10 10 10", text1, "text1 incorrect");
            CRAssert.AreEqual("File 10 10 10", text2, "text2 incorrect");
        }

        [CRTest]
        public void ReadAllBytes_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "File 10 10 10");

            // confirm file exists
            CRAssert.AreEqual(true, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt")), "Delete_UnitTest check1");

            // ReadAllBytes is called with the exact and with a changed casing; only the lengths
            // are compared.
            byte[] bytes1 = cRFileIO.ReadAllBytes(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt")));
            byte[] bytes2 = cRFileIO.ReadAllBytes(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/File1.txt")));

            // 13 is the character count of "File 10 10 10". File.WriteAllText writes UTF-8 without
            // a byte-order mark by default, so each ASCII character takes one byte and no prefix
            // is added.
            CRAssert.AreEqual(13, bytes1.Length, "bytes1 length incorrect");
            CRAssert.AreEqual(13, bytes2.Length, "bytes2 length incorrect");
        }



        [CRTest]
        public void WriteAllText_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();

            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            Directory.CreateDirectory(testFolderPath);
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2"));
            Directory.CreateDirectory(Path.Combine(testFolderPath, "F1/f2/F3"));

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt"), "File 10 10 10");

            // confirm file exists
            CRAssert.AreEqual(true, File.Exists(Path.Combine(testFolderPath, "F1/f2/F3/file1.txt")), "Delete_UnitTest check1");

            string text1 = cRFileIO.ReadAllText(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt")));
            string text2 = cRFileIO.ReadAllText(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/File1.txt")));

            CRAssert.AreEqual("File 10 10 10", text1, "text1 incorrect");
            CRAssert.AreEqual("File 10 10 10", text2, "text2 incorrect");

            // The new text is written through the mis-cased path. text1a then reads the exact
            // on-disk spelling, so it sees the new text only if the write landed in the existing
            // file1.txt.
            cRFileIO.WriteAllText(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/File1.txt")), "File 11 11 11 11");
            string text1a = cRFileIO.ReadAllText(new FilePathApp(Path.Combine(testFolderName, "F1/f2/F3/file1.txt")));
            string text2a = cRFileIO.ReadAllText(new FilePathApp(Path.Combine(testFolderName, "F1/F2/F3/File1.txt")));

            CRAssert.AreEqual("File 11 11 11 11", text1a, "text1a incorrect");
            CRAssert.AreEqual("File 11 11 11 11", text2a, "text2a incorrect");

        }


        [CRTest]
        public void ReadLastText_UnitTest()
        {
            CRFileIO cRFileIO = new CRFileIO();
            string baseFolderPath = Global.dataDirectory;

            // create directories
            Directory.CreateDirectory(Path.Combine(Global.dataDirectory, "UnitTests"));
            string testFolderName = Path.Combine("UnitTests", Guid.NewGuid().ToString());

            string testFolderPath = Path.Combine(baseFolderPath, testFolderName);
            // A single folder level is enough here because the test is about reading the tail, not
            // about case matching.
            Directory.CreateDirectory(testFolderPath);

            // create file
            File.WriteAllText(Path.Combine(testFolderPath, "file1.txt"), "File123456789");

            // With a count of 4, ReadLastText is expected to return the final four characters:
            // "File123456789" ends in "6789".
            string lastText = cRFileIO.ReadLastText(new FilePathApp(Path.Combine(testFolderName, "file1.txt")), 4);
            CRAssert.AreEqual("6789", lastText, "lastText != 6789");


        }


    }
}
