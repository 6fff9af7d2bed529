/*
 * Base for reports that render to PDF. A subclass supplies toXML and names its stylesheet, either
 * as embedded resources in xslFileResources or as a file name. Setting DataContext creates a temp
 * directory under the context's daily temp directory, and WriteOutXSLFileResources copies the
 * embedded stylesheets there. PrintPDF in GenericReport_Manager picks the stylesheet path, builds
 * the XML and hands both to FOPReport.CreatePDF. SerializeObject is a separate route that turns
 * the report's public, non-ignored state into XML with XmlSerializer.
 */
using RenraTec.Models;
using RenraTec.Helper;
using System.Collections.Generic;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;


namespace RenraTec.Reports
{
	public abstract class GenericReport
	{
		public abstract string toXML();

		[XmlIgnore]
		public bool xslIsGenerated { get; set; }
        [XmlIgnore]
        public string xslFileName { get; set; } = "";
        [XmlIgnore]
        public string ReportName { get; set; } = "";
        private ICRDataContext dataContext;
        [XmlIgnore]
        public ICRDataContext DataContext
        {
            get { return dataContext; }
            // The temp directory is the daily temp path plus the current time as HHmmss; for
            // example, 14:05:09 gives a folder named 140509, and reports set within the same
            // second share it. DataContext must be set before PrintPDF or resource extraction,
            // since both write into TempDirectoryPath.
            set
            {
                dataContext = value;
                TempDirectoryPath = Path.Combine(dataContext.TempDirectoryDaily.ToString(), DateTime.Now.ToString("HHmmss"));
                if (!Directory.Exists(TempDirectoryPath))
                {
                    Directory.CreateDirectory(TempDirectoryPath);
                }
            }
        }

        [XmlIgnore]
        public string TempDirectoryPath = "";

		/// <summary>
		/// type should be the report's runtime type, since the serializer is built for it and
		/// members marked XmlIgnore are left out. The writer is disposed before ToArray, so all
		/// buffered output has reached the stream.
		/// </summary>
		public string SerializeObject(System.Type type) 
		{
			using (var memoryStream = new MemoryStream())
			{
				var xmlWriterSettings = new XmlWriterSettings
				{
					CloseOutput = false,
					Encoding = Encoding.UTF8,
					OmitXmlDeclaration = false,
					Indent = true
				};

				using (var xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
				{
					var xmlSerializer = new XmlSerializer(type);
					xmlSerializer.Serialize(xmlWriter, this);
				}

				return Encoding.UTF8.GetString(memoryStream.ToArray());
			}
		}

        [XmlIgnore]
        public List<string> xslFileResources { get; set; } = new List<string>();

        /// <summary>
        /// Extracts every listed resource into TempDirectoryPath but returns only the first one's
        /// path, the stylesheet to load; the others are written beside it. An empty list returns
        /// "", which PrintPDF treats as the cue to use xslFileName.
        /// </summary>
        public string WriteOutXSLFileResources()
        {
            var xslFilePath = "";
            for(var i=0; i< xslFileResources.Count; i++)
            {
                var _xslFilePath = ExtractResourceToFile(xslFileResources[i]);
                if(i==0)
                {
                    xslFilePath = _xslFilePath;
                }
            }
            return xslFilePath;
        }

        private string ExtractResourceToFile(string resourcePath)
        {
            var xslPath = "";
            // Manifest resource names use dots, so "PlantStandReport/PlantStandReport.xsl" becomes
            // "RenraTec.Reports.PlantStandReport.PlantStandReport.xsl".
            var _resourcePath = "RenraTec.Reports." + resourcePath.Replace("/",".");
            // Only the last path segment is kept, so every resource lands directly in
            // TempDirectoryPath. A resource that is not found gives a null stream, and the
            // StreamReader constructor then throws.
            string outputFilePath = Path.Combine(TempDirectoryPath, Path.GetFileName(resourcePath));

            using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(_resourcePath))
            using (StreamReader sr = new StreamReader(stream))
            {
                var xslFile = sr.ReadToEnd();
                File.WriteAllText(outputFilePath, xslFile);
                xslPath = outputFilePath;
            }

            return xslPath;
        }
    }

	public static class GenericReport_Manager
	{
		/// <summary>
		/// Embedded resources come first when choosing the stylesheet. Otherwise a non-generated
		/// report looks in Reports/StyleSheets beside the assembly, and a generated one uses
		/// xslFileName directly when that file exists, falling back to the same folder otherwise.
		/// The PDF base name is ReportName followed by ReportsHelper.ShortDate(), and the result is
		/// CreatePDF's path or "".
		/// </summary>
		public static string PrintPDF(this GenericReport genericReport)
		{
			var fopReport = new FOPReport();
			var assemblyFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var xslFilePath = genericReport.WriteOutXSLFileResources();
            if (xslFilePath == "")
            {
                if (!genericReport.xslIsGenerated)
                {
                    xslFilePath = Path.Combine(assemblyFilePath, "Reports", "StyleSheets", genericReport.xslFileName);
                }
                else
                {
                    var xslFileName = genericReport.xslFileName;
                    if (!File.Exists(xslFileName))
                    {
                        xslFilePath = Path.Combine(assemblyFilePath, "Reports", "StyleSheets", xslFileName);
                    }
                    else
                    {
                        xslFilePath = xslFileName;
                    }
                }
            }
			var xmlReportData = genericReport.toXML();
            var pdfFileID = genericReport.ReportName + ReportsHelper.ShortDate();
			return fopReport.CreatePDF(xslFilePath, xmlReportData, pdfFileID, genericReport.TempDirectoryPath);
		}
	}
}
