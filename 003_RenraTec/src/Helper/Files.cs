/*
 * Independent file helpers with no shared state. They log a file's metadata and SHA-256 hash, read
 * and write whole files as ASCII text or Base64, write byte arrays, load a comma-separated file
 * into a DataTable, and fill a file with random bytes of a given size in megabytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using RenraTec.Models;
using System.Reflection;
using System.Data;

namespace RenraTec.Helper
{
    public class Files
    {
        /// <summary>
        /// Logs each FileInfo property on its own line, prefixed with the method name. If the file
        /// does not exist, Exists prints False and the times show placeholder values; reading
        /// Length then throws FileNotFoundException, so the hash line is never reached.
        /// </summary>
        public static void PrintMetaData(string filename)
        {

            System.IO.FileInfo f1 = new System.IO.FileInfo(filename);

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Attributes: " + f1.Attributes.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": CreationTime: " + f1.CreationTime.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": CreationTimeUtc: " + f1.CreationTimeUtc.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Directory: " + f1.Directory?.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": DirectoryName: " + f1.DirectoryName);

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Exists: " + f1.Exists.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Extension: " + f1.Extension);

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": FullName: " + f1.FullName);

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": IsReadOnly: " + f1.IsReadOnly.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": LastAccessTime: " + f1.LastAccessTime.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": LastAccessTimeUtc: " + f1.LastAccessTimeUtc.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": LastWriteTime: " + f1.LastWriteTime.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": LastWriteTimeUtc: " + f1.LastWriteTimeUtc.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Length: " + f1.Length.ToString());

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Name: " + f1.Name);

            Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": SHA256: " + RenraTec.Helper.Hash.ComputeSha256HashFromFile(filename));

        }


        /// <summary>
        /// Reads the entire file and converts the result to a string.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string ReadFileToString(string fileName)
        {

            string fileContents = string.Empty;

            // The two-argument FileStream constructor requests read and write access, so a file
            // that cannot be opened for writing fails here.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
            {
                using (BinaryReader reader = new BinaryReader(fileStream))
                {
                    // Convert.ToInt32 throws OverflowException for files over int.MaxValue bytes,
                    // so the whole file must fit in one array.
                    byte[] content = reader.ReadBytes(Convert.ToInt32(fileStream.Length));
                    // ASCII decoding turns every byte above 0x7F into "?". Only 7-bit content
                    // round-trips unchanged.
                    fileContents = Encoding.ASCII.GetString(content);
                    fileStream.Close();
                    reader.Close();
                }
            }

            return fileContents;
        }

        /// <summary>
        /// writes a file (may be little or big) from a string.   Reverse of /Reads the entire file and converts the result to a string.
        /// </summary>
        /// <param name="myString"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static void WriteFileFromString(string myString, string filePath)
        {
            byte[] returnValue;
            // ASCII encoding writes "?" (0x3F) for any character outside 0-127. FileMode.Create
            // below replaces an existing file entirely.
            returnValue = new ASCIIEncoding().GetBytes(myString); // DONT SET filePath = ""
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(fileStream))
                {
                    writer.Write(returnValue);
                    fileStream.Close();
                    writer.Close();
                }
            }
        }


        public static string ReadFileToBase64String(string fileName)
        {
            // Unlike the ASCII pair, the Base64 pair keeps every byte exactly, so it round-trips
            // binary content.
            return Convert.ToBase64String(File.ReadAllBytes(fileName));
        }

        public static void WriteFileFromBase64String(string Base64String, string filePath)
        {
            byte[] returnValue;
            // FromBase64String throws FormatException on input that is not valid Base64, and in
            // that case nothing is written.
            returnValue = System.Convert.FromBase64String(Base64String); // DONT SET filePath = ""
            File.WriteAllBytes(filePath, returnValue);
        }

        /// <summary>
        /// Replaces the file's contents with the given bytes, creating the file if needed.
        /// </summary>
        public static void WriteToBinaryFile(string fileName, byte[] fileContents, bool append = false)
        {
            int size = fileContents.Length;
            File.WriteAllBytes(fileName, fileContents);
        }



        /// <summary>
        /// Splits each line on every comma, with no quote handling. The first line fixes the column
        /// count. An empty file makes headerLine null and the Split call throws. A repeated header
        /// name makes Columns.Add throw.
        /// </summary>
        public static DataTable LoadCSVintoDataTable(string strFilePath, bool firstRowContainsHeaders)
        {
            DataTable dataTable = new DataTable();
            using (StreamReader sr = new StreamReader(strFilePath))
            {
                string headerLine = sr.ReadLine();
                string[] array = headerLine.Split(',');
                if (firstRowContainsHeaders)
                {
                    foreach (string str in array)
                        dataTable.Columns.Add(str);
                }
                else
                {
                    int componentCount = array.Length;
                    for (int i = 0; i < componentCount; i++)
                    {

                        // Zero-pads indexes below ten so the names sort in order. Example: twelve
                        // fields give Field00 through Field09, then Field10 and Field11.
                        if (i < 10)
                            dataTable.Columns.Add("Field0" + i.ToString());
                        else
                            dataTable.Columns.Add("Field" + i.ToString());
                    }
                    // Without headers, the first line is data, so it becomes the first row instead
                    // of being dropped.
                    DataRow dataRow = dataTable.NewRow();
                    for (int j = 0; j < componentCount; j++)
                    {
                        dataRow[j] = array[j];
                    }
                    dataTable.Rows.Add(dataRow);
                }
                while (!sr.EndOfStream)
                {
                    string strLine = sr.ReadLine();
                    string[] dataArray = strLine.Split(',');
                    DataRow dataRow = dataTable.NewRow();
                    // Loops over the first line's field count. A later line with fewer fields
                    // throws IndexOutOfRangeException; extra fields are ignored.
                    for (int j = 0; j < array.Length; j++)
                    {
                        dataRow[j] = dataArray[j];
                    }
                    dataTable.Rows.Add(dataRow);
                }
            }
            return dataTable;

        }


        /// <summary>
        /// Writes sizeInMB × 128 blocks of 8 KiB, which is 1 MiB per unit. Example: 5 gives 640
        /// writes, 5,242,880 bytes. File.OpenWrite does not truncate, so an existing longer file
        /// keeps its old bytes past that length. The method returns true whenever no exception is
        /// thrown.
        /// </summary>
        public static bool CreateRandomFileOfSizeMB(long sizeInMB, string filePath)
        {
            byte[] data = new byte[8 * 1024];
            Random rng = new Random();

            using (FileStream stream = File.OpenWrite(filePath))
            {
                for (int i = 0; i < sizeInMB * 128; i++)
                {
                    rng.NextBytes(data);
                    stream.Write(data, 0, data.Length);
                }
            }
            return true;
        }
    }
}
