/*
 * Builds the plant stand report. LoadReport sets the data context, which creates the temp
 * directory, and builds one page object per observation of the report. toXML wraps the pages' XML
 * in a Report root with an XML declaration. The stylesheet is listed as an embedded resource, so
 * PrintPDF extracts it and does not reach the xslFileName fallback.
 */
using RenraTec.Models;
using RenraTec.Helper;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenraTec.Reports
{ 
    public class PlantStandReportXML : GenericReport
    {
        List<PlantStandReportObservationXML> Pages;

        public PlantStandReportXML()
		{
            Pages = new List<PlantStandReportObservationXML>();
            xslFileName = "PlantStandReport.xsl";
            ReportName = "PlantStandReport";
            xslIsGenerated = false;
            xslFileResources.Add("PlantStandReport/PlantStandReport.xsl");
		}

		public override string toXML()
		{
            var xmlString = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            xmlString += "<Report>\r";

            foreach (var pageData in Pages)
            {
                xmlString += pageData.toXML();
            }

            xmlString += "</Report>\r";

			return xmlString;
		}



        public void LoadReport(ICRDataContext dataContext, IPlantStandReport plantStandReport, IClientDeviceUser clientDeviceUser)
        {
            // This must come first, because the DataContext setter creates TempDirectoryPath and
            // each page's Load receives that path.
            DataContext = dataContext;

            foreach (var plantStandObservation in plantStandReport.IPlantStandReportObservations())
            {
                var psRepXML = new PlantStandReportObservationXML();
                psRepXML.Load(dataContext, plantStandReport, plantStandObservation, clientDeviceUser, TempDirectoryPath);
                Pages.Add(psRepXML);
            }
        } 
    }
}
