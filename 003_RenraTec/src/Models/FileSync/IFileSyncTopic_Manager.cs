/*
 * Builds a display label for a topic from its company, farm and field names and its topic type.
 * Each ID other than Guid.Empty is looked up in its repository. The non-empty names are joined
 * with ", ", and the type is then appended in brackets after " - ". Example: company C, no farm,
 * field F and type T give "C, F - (T)"; a topic with only a type gives just "(T)", because no
 * separator is added to an empty label.
 */
using System;
using RenraTec.FileSync;

namespace RenraTec.Models.FileSync
{
    public static class IFileSyncTopic_Manager
    {
        public static string TopicFullDescription(this IFileSyncTopic fileSyncTopic, ICRDataContext dataContext)
        {
            var retval = "";

            var companyRepository = dataContext.GetCompanyRepository();
            var farmRepository = dataContext.GetFarmRepository();
            var fieldRepository = dataContext.GetFieldRepository();


            var CompanyPart = "";
            if (fileSyncTopic.CompanyID != Guid.Empty)
            {
                CompanyPart = companyRepository.GetByID(fileSyncTopic.CompanyID).CompanyName;
            }

            retval += CompanyPart;

            var FarmPart = "";
            if (fileSyncTopic.FarmID != Guid.Empty)
            {
                FarmPart = farmRepository.GetByID(fileSyncTopic.FarmID).FarmName;
            }


            if (FarmPart != "")
            {
                if (retval != "")
                {
                    retval += ", ";
                }

                retval += FarmPart;
            }

            var FieldPart = "";
            if (fileSyncTopic.FieldID != Guid.Empty)
            {
                FieldPart = fieldRepository.GetByID(fileSyncTopic.FieldID).FieldName;
            }


            if (FieldPart != "")
            {
                if (retval != "")
                {
                    retval += ", ";
                }

                retval += FieldPart;
            }

            if (fileSyncTopic.TopicType != "")
            {
                if (retval != "")
                {
                    retval += " - ";
                }

                retval += "(" + fileSyncTopic.TopicType + ")";
            }

            return retval;
        }
        
    }
}
