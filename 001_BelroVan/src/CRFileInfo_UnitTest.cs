/*
 * Wraps a System.IO.FileInfo behind ICRFileInfo and returns neutral defaults (0, empty strings,
 * DateTime.MinValue, false) when no FileInfo was given. Name and FullName use the path the caller
 * first supplied, which is kept only on iOS, and otherwise fall back to the path FileInfo reports.
 * FullName is given relative to Global.dataDirectory in platform-invariant form. The test writes a
 * file through a relative path and expects GetFileInfo(...).FullName to equal that path's
 * invariant form.
 */
using RenraTec.Models;
using System;
using System.Text;

namespace BelroVan
{
		public class CRFileInfo : ICRFileInfo
    {
        public long Length
        {
            get
            {
                if (fileInfo != null)
                    return fileInfo.Length;

                return 0;
            }
        }

        public FilePathApp FullName
        {
            get
            {
                FilePathApp res = new FilePathApp("");

                if (fileInfo != null)
                {
                    // A non-empty original path exists only on iOS, so there the result keeps the
                    // spelling the caller used instead of the one on disk.
                    if (originalFilePath != "")
                    {
                        // Unix Relative
                        res = new FilePathApp(CRPath.ToPlatformInvariantPath(FilePaths_Helper.GetRelativePath(originalFilePath, Global.dataDirectory)));
                    }
                    else
                    {
                        // Unix Relative
                        res = new FilePathApp(CRPath.ToPlatformInvariantPath(FilePaths_Helper.GetRelativePath(fileInfo.FullName, Global.dataDirectory)));
                    }
                }
                else
                {
                    res = new FilePathApp("");
                }

                return res;
            }
        }

        public string Name
        {
            get
            {
                if (fileInfo != null)
                {
                    // Same rule as FullName: on iOS the file name is cut from the caller's path.
                    if (originalFilePath != "")
                    {
                        return System.IO.Path.GetFileName(originalFilePath);
                    }
                    else
                        return fileInfo.Name;
                }

                return "";
            }
        }

        public string Extension
        {
            get
            {
                if (fileInfo != null)
                    return fileInfo.Extension;
                else
                    return "";
            }
        }

        public DateTime LastWriteTimeUtc
        {
            get
            {
                if (fileInfo != null)
                    return fileInfo.LastWriteTimeUtc;
                else
                    return DateTime.MinValue;
            }
            set
            {

            }
        }

        public DateTime CreationTimeUtc
        {
            get
            {
                if (fileInfo != null)
                {
                    return fileInfo.CreationTimeUtc;
                }
                else
                    return DateTime.MinValue;
            }
            set
            {

            }
        }

        public bool Exists
        {
            get
            {
                if (fileInfo != null)
                    return fileInfo.Exists;
                else
                    return false;
            }
        }

        System.IO.FileInfo fileInfo;
        /// <summary>
        /// Starts as an empty string and stays empty off iOS; Name and FullName branch on that
        /// emptiness.
        /// </summary>
        string originalFilePath = "";

        public CRFileInfo( System.IO.FileInfo fileInfo, string originalFilePath )
        {
            this.fileInfo = fileInfo;

            // On any platform other than iOS the supplied path is dropped, so Name and FullName
            // come from what FileInfo reports.
            if (Global.platform == "iOS")
            {
                this.originalFilePath = originalFilePath;
            }
            else
            {
                this.originalFilePath = "";
            }
        }

        public string ComputeSHA1Checksum()
        {
            string res = "";

            // Returns an empty string when the file does not exist, instead of a hash.
            if( fileInfo.Exists )
            {
                using ( System.IO.FileStream fs = new System.IO.FileStream( fileInfo.FullName, System.IO.FileMode.Open ) )
                using ( System.IO.BufferedStream bs = new System.IO.BufferedStream ( fs ) )
                using ( System.Security.Cryptography.SHA1Managed sha1 = new System.Security.Cryptography.SHA1Managed())
                {
                    byte[] hash = sha1.ComputeHash(bs);
                    // Two uppercase hex digits per byte; SHA-1 yields 20 bytes, so the result is
                    // 40 characters, and a byte 0x0A, for example, becomes 0A.
                    StringBuilder formatted = new StringBuilder(2 * hash.Length);
                    foreach (byte b in hash)
                    {
                        formatted.AppendFormat("{0:X2}", b);
                    }

                    res = formatted.ToString();
                }
            }
          
            return res;
        }
    }

		[CRTestFixture]
		public class CRFileInfo_UnitTest
		{
				public CRFileInfo_UnitTest()
				{
				}

				[CRTest]
				public void CRFileInfo_UnitTest1()
				{
              // A relative path made from the unit-test directory relative to the data directory,
              // plus a random .txt name, so each run writes a new file.
              string filepath1= System.IO.Path.Combine(FilePaths_Helper.GetRelativePath(Global.dataUnitTestDirectory, Global.dataDirectory), Guid.NewGuid().ToString() + ".txt");
              string filepath1_Unix= CRPath.ToPlatformInvariantPath( filepath1 );

              string cont1 = Guid.NewGuid().ToString();

              CRFileIO fileio = new CRFileIO();

              fileio.WriteAllText(new FilePathApp( filepath1 ), cont1);

              ICRFileInfo fileInfo2 = fileio.GetFileInfo(new FilePathApp(filepath1));

              DateTime creationTime = DateTime.Now.AddDays(-2);
              fileInfo2.CreationTimeUtc = creationTime;

              // Expects FullName to be the same relative path the file was written with, converted
              // to invariant form.
              CRAssert.AreEqual( ( fileio.GetFileInfo(new FilePathApp( filepath1 ) ).FullName ).ToString(), filepath1_Unix, "fileInfo2.FullName == filepath1" );
        }
	  }
}
