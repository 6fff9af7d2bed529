/*
 * Computes SHA-256 digests as hex strings, either of a UTF-8 string or of a file's contents, and
 * checks sets of sibling files against expected digests. Each check method builds companion paths
 * from the main file's directory and base name, confirms that every file exists, hashes all of
 * them through ComputeSha256HashFromFile, and then compares the results in a fixed order. File
 * digests come out as uppercase hex and string digests as lowercase hex, so expected values passed
 * to the check methods must be uppercase to match.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace RenraTec.Helper
{
	public class Hash
	{
		/// <summary>
		/// Returns 64 lowercase hex characters, because each of the 32 digest bytes is formatted
		/// with "x2", so the byte 0x0A becomes "0a". A null rawData makes Encoding.UTF8.GetBytes
		/// throw before any hashing happens.
		/// </summary>
		public static string ComputeSha256Hash(string rawData)
		{
			using (SHA256 sha256Hash = SHA256.Create())
			{
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));           
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    builder.Append(bytes[i].ToString("x2"));
                }
                return builder.ToString();
            }  
		}

        /// <summary>
        /// Throws a plain Exception when the file is absent. Otherwise it hands the opened stream
        /// to GetChecksumBuffered, which closes it by disposing the BufferedStream that wraps it.
        /// </summary>
        public static string ComputeSha256HashFromFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read);
                return GetChecksumBuffered(fs);
            }
            else
            {
                throw new Exception("ComputeSha256HashFromFile: File ("+fileName+")does not exist.");
            }           
        }

        /// <summary>
        /// Throws when any of the three files is missing, and returns false at the first mismatch
        /// in the order grd, gdw, COL_TAB. The companions share the grd file's directory and base
        /// name, so C:\maps\area.grd yields C:\maps\area.gdw and C:\maps\area.COL_TAB. The string
        /// comparisons are ordinal and case-sensitive, so the expected hashes must be in the
        /// uppercase hex form that ComputeSha256HashFromFile produces.
        /// </summary>
        public static bool AreTheseGrid_GRD_GDW_COL_TAB_HashesCorrect(string grdFileName, string gridHash, string gdwHash, string colTabHash)
        {
            if (!File.Exists(grdFileName))
            {
                throw new Exception("File (" + grdFileName + ") does not exist.");
            }

            // The grd digest is computed before the companions are checked, so a missing companion
            // still costs a full read of the grd file.
            string grdActualHash = Hash.ComputeSha256HashFromFile(grdFileName);            
 
            string shapeFileName = Path.GetDirectoryName(grdFileName) + "\\" + Path.GetFileNameWithoutExtension(grdFileName) + ".gdw";            
            string dbfFileName = Path.GetDirectoryName(grdFileName) + "\\" + Path.GetFileNameWithoutExtension(grdFileName) + ".COL_TAB";
            
            if (!File.Exists(shapeFileName))
            {
                throw new Exception("File (" + shapeFileName + ") does not exist.");
            }

            if (!File.Exists(dbfFileName))
            {
                throw new Exception("File (" + dbfFileName + ") does not exist.");
            }

            // Every digest is computed before any comparison, so all three files are read even
            // when the first hash already differs.
            string gdwActualHash = Hash.ComputeSha256HashFromFile(shapeFileName);
            string COL_TABActualHash = Hash.ComputeSha256HashFromFile(dbfFileName);

            if (grdActualHash!=gridHash)
            {
                return false;
            }

            if (gdwActualHash!=gdwHash)
            {
                return false;
            }

            if(COL_TABActualHash!=colTabHash)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same scheme as the grid check, with .dbf and .shx companions of the .shp
        /// file. The comparisons run shp, dbf, shx and stop at the first mismatch.
        /// </summary>
        public static bool AreTheseShapefile_SHP_DBF_SHX_HashesCorrect(string shpFileName, string shpHash, string dbfHash, string shxHash)
        {
            if (File.Exists(shpFileName) != true)
            {
                throw new Exception("File (" + shpFileName + ") does not exist.");
            }

            string shpActualHash = Hash.ComputeSha256HashFromFile(shpFileName);

            string dbfFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".dbf";
            string shxFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".shx";

            if (File.Exists(dbfFileName) != true)
            {
                throw new Exception("File (" + dbfFileName + ") does not exist.");
            }

            if (File.Exists(shxFileName) != true)
            {
                throw new Exception("File (" + shxFileName + ") does not exist.");
            }

            string dbfActualHash = Hash.ComputeSha256HashFromFile(dbfFileName);
            string shxActualHash = Hash.ComputeSha256HashFromFile(shxFileName);

            if (shpActualHash != shpHash)
            {
                return false;
            }

            if (dbfActualHash != dbfHash)
            {
                return false;
            }

            if (shxActualHash != shxHash)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks four files: the .shp file plus its .dbf, .GKT_VAF and .shx siblings. Extensions
        /// are appended exactly as written, so on a case-sensitive file system a file named
        /// area.gkt_vaf would not be found.
        /// </summary>
        public static bool AreTheseShapefile_SHP_DBF_GKT_VAF_SHX_HashesCorrect(string shpFileName, string shpHash, string dbfHash, string gktVafHash, string shxHash)
        {
            if (File.Exists(shpFileName) != true)
            {
                throw new Exception("File (" + shpFileName + ") does not exist.");
            }

            string shpActualHash = Hash.ComputeSha256HashFromFile(shpFileName);

            string dbfFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".dbf";
            string gktVafFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".GKT_VAF";
            string shxFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".shx";

            if (File.Exists(dbfFileName) != true)
            {
                throw new Exception("File (" + dbfFileName + ") does not exist.");
            }

            if (File.Exists(gktVafFileName) != true)
            {
                throw new Exception("File (" + gktVafFileName + ") does not exist.");
            }

            if (File.Exists(shxFileName) != true)
            {
                throw new Exception("File (" + shxFileName + ") does not exist.");
            }

            string dbfActualHash = Hash.ComputeSha256HashFromFile(dbfFileName);
            string gktVafActualHash = Hash.ComputeSha256HashFromFile(gktVafFileName);
            string shxActualHash = Hash.ComputeSha256HashFromFile(shxFileName);

            if (shpActualHash != shpHash)
            {
                return false;
            }

            if (dbfActualHash != dbfHash)
            {
                return false;
            }

            if (gktVafActualHash!= gktVafHash)
            {
                return false;
            }

            if (shxActualHash != shxHash)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works like the previous check but uses a .prj companion in place of .shx. All four files
        /// must exist before any comparison, and the result is true only when all four digests
        /// equal the supplied ones.
        /// </summary>
        public static bool AreTheseShapefile_SHP_DBF_GKT_VAF_PRJ_HashesCorrect(string shpFileName, string shpHash, string dbfHash, string gktVafHash, string prjHash)
        {
            if (File.Exists(shpFileName) != true)
            {
                throw new Exception("File (" + shpFileName + ") does not exist.");
            }

            string shpActualHash = Hash.ComputeSha256HashFromFile(shpFileName);

            string dbfFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".dbf";
            string gktVafFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".GKT_VAF";
            string prjFileName = Path.GetDirectoryName(shpFileName) + "\\" + Path.GetFileNameWithoutExtension(shpFileName) + ".prj";

            if (File.Exists(dbfFileName) != true)
            {
                throw new Exception("File (" + dbfFileName + ") does not exist.");
            }

            if (File.Exists(gktVafFileName) != true)
            {
                throw new Exception("File (" + gktVafFileName + ") does not exist.");
            }

            if (File.Exists(prjFileName) != true)
            {
                throw new Exception("File (" + prjFileName + ") does not exist.");
            }

            string dbfActualHash = Hash.ComputeSha256HashFromFile(dbfFileName);
            string gktVafActualHash = Hash.ComputeSha256HashFromFile(gktVafFileName);
            string prjActualHash = Hash.ComputeSha256HashFromFile(prjFileName);

            if (shpActualHash != shpHash)
            {
                return false;
            }

            if (dbfActualHash != dbfHash)
            {
                return false;
            }

            if (gktVafActualHash != gktVafHash)
            {
                return false;
            }

            if (prjActualHash != prjHash)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashes the file at the given path in one pass and strips the dashes that
        /// BitConverter.ToString puts between bytes, so the bytes AB 01 become "AB-01" and then
        /// "AB01".
        /// </summary>
        private static string GetChecksum(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                SHA256Managed sha = new SHA256Managed();
                byte[] checksum = sha.ComputeHash(stream);
                return BitConverter.ToString(checksum).Replace("-", String.Empty);
            }
        }

        /// <summary>
        /// Reads the stream through a 32 KiB buffer (1024 * 32 = 32768 bytes) and returns 64
        /// uppercase hex characters in the same dash-free form as GetChecksum. Disposing the
        /// BufferedStream also disposes the stream passed in, so the caller must not use that
        /// stream afterwards.
        /// </summary>
        private static string GetChecksumBuffered(Stream stream)
        {
            using (BufferedStream bufferedStream = new BufferedStream(stream, 1024 * 32))
            {
                var sha = new SHA256Managed();
                byte[] checksum = sha.ComputeHash(bufferedStream);
                return BitConverter.ToString(checksum).Replace("-", String.Empty);
            }
        }
    }
}
