/*
 * Turns report XML into a PDF in three steps: the XML text is written to a file, an XSLT
 * stylesheet transforms that file into an XSL-FO file, and FonetDriver renders the FO file into
 * the PDF. CreatePDF picks a base name in the temp directory that none of the three files uses
 * yet, adding a counter suffix when needed so earlier output is not overwritten. It returns the
 * PDF path, or an empty string when an exception is logged. WriteXMLFile writes the XML text, and
 * IsFileOpen probes whether a file can be opened for writing.
 */
using System.IO;
using System.Threading;
using System.Xml.Xsl;

namespace RenraTec.Reports
{
    public class FOPReport
    {
        /// <summary>
        /// Returns the full PDF path, or "" if any step throws. Every exception, including those
        /// from the transform and the renderer, is caught below and logged through NLog instead of
        /// reaching the caller, so callers must test for an empty result.
        /// </summary>
        public string CreatePDF(string xslFilePath, string xmlReportData, string pdfFileID, string tempDirectoryPath)
        {
            var result = "";
            try
            {
                var pdfFileDirectoryPath = tempDirectoryPath;
                // If the directory is absent it is created and then polled every 50 ms until it
                // appears. An exception from CreateDirectory is caught here, so the later file
                // writes fail and end in the outer catch.
                if (!System.IO.Directory.Exists(tempDirectoryPath))
				{
					try
					{
						System.IO.Directory.CreateDirectory(tempDirectoryPath);
						while(!System.IO.Directory.Exists(tempDirectoryPath))
						{
							System.Threading.Thread.Sleep(50);
						}
					}

					catch (System.Exception)
					{

					}




				}

                var dataSaved = false;
                var subsequentFilesCounter = 0;
                // Tries base names ID, ID(1), ID(2) and so on until none of the .xml, .fo or .pdf
                // files exists. For example, if Report.xml exists but no Report(1) file does, the
                // first pass only raises the counter and the second pass writes Report(1).xml,
                // Report(1).fo and Report(1).pdf.
                while (!dataSaved)
                {
                    var identifierString = "";
                    if (subsequentFilesCounter > 0)
                    {
                        identifierString = "(" + subsequentFilesCounter.ToString() + ")";
                    }
                    var xmlFilepath = Path.Combine(pdfFileDirectoryPath, pdfFileID + identifierString + ".xml");
                    var foFilePath = Path.Combine(pdfFileDirectoryPath, pdfFileID + identifierString + ".fo");
                    var pdfFileName = Path.Combine(pdfFileDirectoryPath, pdfFileID + identifierString + ".pdf");

                    var anyFileExists = false;
                    if (File.Exists(xmlFilepath))
                    {
                        anyFileExists = true;
                    }
                    if (File.Exists(foFilePath))
                    {
                        anyFileExists = true;
                    }
                    if (File.Exists(pdfFileName))
                    {
                        anyFileExists = true;
                    }
                    subsequentFilesCounter += 1;
                    if (anyFileExists == false)
                    {
                        // This is set before the write, so the loop stops after this name whether
                        // or not the steps below succeed.
                        dataSaved = true;
                        if (WriteXMLFile(xmlReportData, xmlFilepath))
                        {
                            var xslCompiledTransform = new XslCompiledTransform();
                            // Stylesheets include their siblings (Master.xsl, header, footer); .NET resolves no
                            // include unless it is given a resolver.
                            xslCompiledTransform.Load(xslFilePath, XsltSettings.Default, new System.Xml.XmlUrlResolver());
                            // The name was chosen because none of its files existed, so this
                            // delete and the one before rendering only act if the file appeared
                            // after the existence checks above.
                            if (File.Exists(foFilePath))
                            {
                                File.Delete(foFilePath);
                            }
                            xslCompiledTransform.Transform(xmlFilepath, foFilePath);

                            if (File.Exists(pdfFileName))
                            {
                                File.Delete(pdfFileName);
                            }
                            // FonetDriver reads the FO file that Transform just produced, so
                            // rendering must follow the transform.
                            Fonet.FonetDriver fd = Fonet.FonetDriver.Make();
                            fd.Render(foFilePath, pdfFileName);
                            result = pdfFileName;
                        }
                    }
                }


            }
            catch (System.Exception e)
            {
                var Logger = NLog.LogManager.GetCurrentClassLogger();
                Logger.Error(e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Deletes any existing file, writes the string with StreamWriter's default UTF-8 encoding
        /// and returns true. IO exceptions are not caught here and reach CreatePDF's catch.
        /// </summary>
        private bool WriteXMLFile(string XMLString, string XMLFilePath)
        {
            var fileName = XMLFilePath;
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            // OpenOrCreate does not truncate, so a longer old file would keep trailing bytes; the
            // delete above prevents that.
            var fs = new FileStream(fileName, FileMode.OpenOrCreate);
            var writer = new StreamWriter(fs);
            writer.Write(XMLString);
            writer.Flush();
            writer.Close();
            fs.Close();
            return true;
        }

        /// <summary>
        /// Returns true when opening for writing throws an IOException, such as when another handle
        /// holds the file. A missing file is created by OpenWrite, and the method then returns
        /// false.
        /// </summary>
        private bool IsFileOpen(string filePath)
        {
            var result = false;
            try
            {
                var stream = System.IO.File.OpenWrite(filePath);
                stream.Close();
            }
            catch (System.IO.IOException)
            {
                result = true;
            }

            return result;
        }
    }
}
