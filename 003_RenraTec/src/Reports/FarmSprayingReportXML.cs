/*
 * Builds two XML report documents, a spraying report and a yield report, from farm records for one
 * crop year. Each report class's LoadReport copies data out of the supplied farms, crop plantings,
 * work orders, operations and products into a tree of plain report objects (farm, then field or
 * crop planting, then jobs, operations, sprays, yields, notes). Its toXML then walks that tree
 * top-down, with each node appending its children's toXML output to one growing string. LoadReport
 * has to run before toXML, since the constructor leaves the farm list empty and the header and
 * footer fields unset. Text values pass through ReportsHelper.CleanXML before they are placed
 * between tags, except the logo path and printed date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Helper;
using RenraTec.Models;

namespace RenraTec.Reports
{
    /// <summary>
    /// Spraying report root: holds the header, footer and farm list that LoadReport fills and toXML
    /// serializes, and registers the XSL resource through members inherited from GenericReport.
    /// </summary>
    public class FarmSprayingReportXML : GenericReport
    {
        #region FarmSpraying
        /// <summary>
        /// Filled by LoadReport with the consultant logo path; its FarmName and FieldName are never
        /// set here, so they reach the XML as CleanXML of null.
        /// </summary>
        public FarmSprayingReportHeader Header;
        public FarmSprayingReportFooter Footer;
        /// <summary>
        /// One entry per selected farm with a non-empty FarmID, in the order the selections were
        /// passed in.
        /// </summary>
        public List<FarmSprayingReportFarm> Farms;
        #endregion

        #region constructor
        /// <summary>
        /// Sets up empty containers and the report identity; nothing is loaded until LoadReport is
        /// called.
        /// </summary>
        public FarmSprayingReportXML()
        {
            Farms = new List<FarmSprayingReportFarm>();

            Header = new FarmSprayingReportHeader();
            Footer = new FarmSprayingReportFooter();

            // The XSL comes from the listed embedded resource path rather than a named file, and
            // is marked as not generated.
            xslFileName = "";
            ReportName = "FarmSprayingReport";
            xslIsGenerated = false;
            xslFileResources.Add("FarmSprayingReport/FarmSprayingReport.xsl");
        }
        #endregion

        #region toXML
        /// <summary>
        /// Assembles the whole document as one string: declaration, Report root, header, footer,
        /// then every farm's subtree inside Farms. If LoadReport was never called, the Farms
        /// element is empty and the header and footer hold nulls.
        /// </summary>
        public override string toXML()
        {
            // The declaration claims utf-8, but this method returns a .NET string, so the bytes
            // depend on how the caller writes it out.
            string ourReturn = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";

            ourReturn += "<Report>\r";
            ourReturn += Header.toXML();
            ourReturn += Footer.toXML();

            //now write the farms to the document
            ourReturn += "<Farms>";
            // Farms are written in list order; each farm serializes its own fields and their
            // sprays.
            foreach (FarmSprayingReportFarm farm in Farms)
            {
                ourReturn += farm.toXML();

            }
            ourReturn += "</Farms>";
            ourReturn += "</Report>\r";

            return ourReturn;
        }
        #endregion

        #region LoadReport

        /// <summary>
        /// Fills Header, Footer and Farms from the data layer. A null farmSelections still yields a
        /// header and footer with no farms. ShowNotes controls whether operation notes are copied;
        /// job and work-order notes are copied either way.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, List<IFarm> farmSelections, int cropYear, IClientDeviceUser clientDeviceUser,bool ShowNotes)
        {

            // Stored on the inherited DataContext property before any data object is touched.
            DataContext = dataContext;

            // The logged-in device user's contact supplies the logo and the footer name and cell
            // number.
            IContact consultant = clientDeviceUser.IContact(); ;
            IFileReference consultantLogo = consultant.ILogoFileReference(); ;

            //populate the header

            if (consultantLogo != null && consultantLogo.ExistsInDatabase)
            {
                //copy it to the temp directory
                Header.ConsultantLogo = consultantLogo.CopyToTemporaryFile(TempDirectoryPath);
            }

            // Covers both a logo that was never copied (the path is still null, and File.Exists
            // returns false for null) and a copy that did not produce a file. In either case a
            // placeholder JPG in the temp directory is used, so the header always names some
            // image.
            if (!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));

            }


            // Converts Windows separators to forward slashes, so a path such as C:\tmp\logo.jpg
            // becomes C:/tmp/logo.jpg for the XSL; the path is not passed through CleanXML later.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

            //populate the footer
            Footer.DatePrinted = DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;


            //populate the farms/subfields
            if (farmSelections != null)
            {
                // Farms are processed one at a time, and each produces one FarmSprayingReportFarm
                // with one field entry per crop planting for the crop year.
                foreach (IFarm farm in farmSelections)
                {
                    // Selections whose FarmID is Guid.Empty are skipped entirely and add no farm
                    // element.
                    if (farm.FarmID != Guid.Empty)
                    {
                        // Reloads the farm before its name and plantings are read, so the report
                        // reflects stored data rather than the in-memory selection object.
                        farm.Reload();
                        FarmSprayingReportFarm newFarm = new FarmSprayingReportFarm();
                        newFarm.FarmName = farm.FarmName;

                        //get the crop plantings for the farm...  with operations in the crop year
                        foreach (ICropPlanting cp in farm.IGetCropPlantingsForCropYear(cropYear))
                        {
                            List<string> changes = new List<string>();

                            //FieldNameCell
                            FarmSprayingReportField FarmSprayingReportField = new FarmSprayingReportField();
                            // Formats acres with at most two decimals and no trailing zeros, e.g.
                            // 40 gives "40" and 12.5 gives "12.5".
                            FarmSprayingReportField.AcresNominal = cp.Acres.ToString("0.##");
                            FarmSprayingReportField.FieldName = cp.IField.FieldName;
                            // The crop text is the planting's combined crop and variety
                            // description.
                            FarmSprayingReportField.Crop = cp.CropsAndVarietiesPlantedString();

                            string Seeded = "";
                            string SeededDate = "";

                            //figure out the total date range (DateRanges)
                            List<DateRange> SeededDateRanges = new List<DateRange>();

                            #region Spraying Jobs and Operations

                            //Spray Work Orders - List of herbicides from "fwo"
                            foreach (IFieldWorkOrder fwo in cp.IFieldWorkOrdersWithSpray())
                            {
                                // Each spray work order goes one of three ways. Completed (with or
                                // without changes) work orders contribute their operations
                                // directly to the field. Open, uncancelled ones become a SprayJob.
                                // Work orders cancelled by either consultant or farmer, and not
                                // completed, are left out.
                                if (fwo.Completed || fwo.CompletedWithChanges)
                                {
                                    // Each field operation of a completed work order becomes one
                                    // SprayOperation on the field, carrying its own product list.
                                    foreach (IFieldOperation fo in fwo.IFieldOperations())
                                    {
                                        FarmSprayingReportSprayOperation FarmSprayingReportSprayOperation = new FarmSprayingReportSprayOperation();

                                        // The Acres text is filled only when the operation covered
                                        // a different area than the whole planting, e.g. 25 of 40
                                        // acres gives "(25 Acres)"; equal acreage leaves it empty.
                                        if (fo.Acres != fwo.ICropPlanting.Acres)
                                        {
                                            FarmSprayingReportSprayOperation.Acres = "(" + fo.Acres.ToString("0.##") + " Acres)";
                                        }

                                        // Reads through the operation's farm contact to its
                                        // contact record for the sprayer's full name.
                                        FarmSprayingReportSprayOperation.SprayedBy = fo.IFarmContact.IContact.FullName;
                                        // End time ticks drive the newest-first ordering applied
                                        // later in FarmSprayingReportField.toXML.
                                        FarmSprayingReportSprayOperation.SortOrderTicks = fo.EndTimeStamp.Ticks;

                                        // Operation notes are copied only when ShowNotes is set;
                                        // otherwise Notes stays empty.
                                        if (ShowNotes)
                                        {
                                            FarmSprayingReportSprayOperation.Notes = fo.Notes;
                                        }

                                        // Both timestamps are converted to the farm's local time
                                        // before formatting as "MMM d", so the displayed day
                                        // matches the farm's calendar.
                                        string start = IFarm_Manager.ToFarmLocalTime(fo.StartTimeStamp, farm).ToString("MMM d");
                                        string end = IFarm_Manager.ToFarmLocalTime(fo.EndTimeStamp, farm).ToString("MMM d");

                                        // Compares the formatted strings, so two times on the same
                                        // local calendar day collapse to one date, e.g. "Jun 3".
                                        // Different days give a range such as "Jun 3-Jun 5".
                                        if (start != end)
                                        {
                                            FarmSprayingReportSprayOperation.DateSprayed = start + "-" + end;
                                        }
                                        else
                                        {
                                            FarmSprayingReportSprayOperation.DateSprayed = start ;
                                        }

                                        // Each product applied in the operation becomes one Spray
                                        // entry with name, rate and note.
                                        foreach (IFieldOperationProduct fop in fo.IFieldOperationProducts())
                                        {



                                            FarmSprayingReportSpray FarmSprayingReportSpray = new FarmSprayingReportSpray();
                                            FarmSprayingReportSpray.Product = fop.HerbicideName;
                                            // Rate and unit are joined with a space, e.g. rate 0.5
                                            // with type T gives "0.5 T".
                                            FarmSprayingReportSpray.Rate = fop.Rate + " " + fop.RateType;
                                            FarmSprayingReportSpray.SprayNote = fop.Notes;
                                            FarmSprayingReportSprayOperation.Sprays.Add(FarmSprayingReportSpray);

                                        }

                                      

                                        // Completed operations attach to the field itself, not to
                                        // a job.
                                        FarmSprayingReportField.SprayOperations.Add(FarmSprayingReportSprayOperation);

                                    }
                                }
                                else if (!fwo.CancelledByConsultant && !fwo.CancelledByFarmer)
                                {
                                    // An open, uncancelled work order is reported as a recommended
                                    // spray job, with its planned products and any operations
                                    // already logged against it.
                                    FarmSprayingReportSprayJob FarmSprayingReportSprayJob = new FarmSprayingReportSprayJob();
                             
                                    // Same partial-area rule as for operations, but without
                                    // parentheses, e.g. "25 Acres".
                                    if (fwo.Acres != fwo.ICropPlanting.Acres)
                                    {
                                        FarmSprayingReportSprayJob.Acres = fwo.Acres.ToString("0.##") + " Acres";
                                    }


                                    // The recommendation date is shown in farm local time, while
                                    // WorkOrderDateTicks below keeps the raw WorkOrderDate for
                                    // sorting.
                                    FarmSprayingReportSprayJob.DateRecommended = IFarm_Manager.ToFarmLocalTime( fwo.WorkOrderDate,farm).ToString("MMM d");
                                    FarmSprayingReportSprayJob.Notes = fwo.Notes;
                                    FarmSprayingReportSprayJob.RecommendedBy = fwo.IFarmContact.IContact.FullName;

                                    // The window text is copied as given by the work order.
                                    FarmSprayingReportSprayJob.Window = fwo.WindowText;

                                    //Spray Job Priority
                                    string Priority = fwo.PriorityString;

                                    // A "Normal" priority leaves SprayJobPriority empty so nothing
                                    // is printed; any other value V becomes "V Priority".
                                    if (Priority != "Normal")
                                    {
                                        FarmSprayingReportSprayJob.SprayJobPriority = Priority + " Priority";
                                    }

                                    // The numeric priority and sort order from the priority record
                                    // are the first two keys in
                                    // FarmSprayingReportSprayJob.CompareTo.
                                    IFieldWorkOrderPriority p = fwo.IFieldWorkOrderPriority;
                                    FarmSprayingReportSprayJob.Priority = p.Priority;
                                    FarmSprayingReportSprayJob.SortOrder = p.SortOrder;
                                    // Third sort key; within equal priority and sort order,
                                    // earlier work orders come first.
                                    FarmSprayingReportSprayJob.WorkOrderDateTicks = fwo.WorkOrderDate.Ticks;

                                    // The job is added before its sprays and operations are
                                    // filled; because the list holds the same object, the later
                                    // additions still appear in the output.
                                    FarmSprayingReportField.SprayJobs.Add(FarmSprayingReportSprayJob);

                                    // Planned products from the work order become the job's
                                    // Sprays, serialized under SprayJobSprays.
                                    foreach (IFieldWorkOrderProduct fwp in fwo.IFieldWorkOrderProducts())
                                    {
                                        FarmSprayingReportSpray FarmSprayingReportSpray = new FarmSprayingReportSpray();
                                        
                                        FarmSprayingReportSpray.Product = fwp.HerbicideName;
                                        FarmSprayingReportSpray.Rate = fwp.Rate + " " + fwp.RateType;
                                        FarmSprayingReportSpray.SprayNote = fwp.Notes;

                                        FarmSprayingReportSprayJob.Sprays.Add(FarmSprayingReportSpray);
                                    }

                                    // Operations already recorded on an open work order are nested
                                    // under the job with the same acreage, notes and date rules
                                    // used for completed work orders.
                                    foreach (IFieldOperation fo in fwo.IFieldOperations())
                                    {
                                        FarmSprayingReportSprayOperation FarmSprayingReportOperation = new FarmSprayingReportSprayOperation();

                                        if (fo.Acres != fwo.ICropPlanting.Acres)
                                        {
                                            FarmSprayingReportOperation.Acres = "(" + fo.Acres.ToString("0.##") + " Acres)";
                                        }

                                        FarmSprayingReportOperation.SprayedBy = fo.IFarmContact.IContact.FullName;
                                        FarmSprayingReportOperation.SortOrderTicks = fo.EndTimeStamp.Ticks;

                                        if (ShowNotes)
                                        {
                                            FarmSprayingReportOperation.Notes = fo.Notes;
                                        }

                                        string start = IFarm_Manager.ToFarmLocalTime(fo.StartTimeStamp, farm).ToString("MMM d");
                                        string end = IFarm_Manager.ToFarmLocalTime(fo.EndTimeStamp, farm).ToString("MMM d");

                                        if (start != end)
                                        {
                                            FarmSprayingReportOperation.DateSprayed = start + "-" + end;
                                        }
                                        else
                                        {
                                            FarmSprayingReportOperation.DateSprayed = start;
                                        }

                                        foreach (IFieldOperationProduct fop in fo.IFieldOperationProducts())
                                        {



                                            FarmSprayingReportSpray FarmSprayingReportSpray = new FarmSprayingReportSpray();
                                            FarmSprayingReportSpray.Product = fop.HerbicideName;
                                            FarmSprayingReportSpray.Rate = fop.Rate + " " + fop.RateType;
                                            FarmSprayingReportSpray.SprayNote = fop.Notes;
                                            FarmSprayingReportOperation.Sprays.Add(FarmSprayingReportSpray);

                                        }

                                        // These nested operations are written inside the job in
                                        // the order they were enumerated; only the field-level
                                        // SprayOperations list is re-sorted.
                                        FarmSprayingReportSprayJob.SprayOperations.Add(FarmSprayingReportOperation);
                                    }

                                }

                            }
                            #endregion

                            if (ShowNotes)
                            {
                                foreach (string change in changes)
                                {
                                    FarmSprayingReportJobChange JobChange = new FarmSprayingReportJobChange();
                                    JobChange.ChangeString = change;
                                    FarmSprayingReportField.JobChanges.Add(JobChange);
                                }
                            }

                            //write out SeedingDateRange
                            SeededDate = DateRangeHelper.DateRangesToDateString(SeededDateRanges, farm);

                            FarmSprayingReportField.SeededStatus = Seeded;
                            FarmSprayingReportField.SeededDate = SeededDate;

                            // Each crop planting adds one field entry to the farm, even if it
                            // produced no jobs or operations.
                            newFarm.Fields.Add(FarmSprayingReportField);
                        }
                        // The farm is added after all its plantings are processed, so Farms keeps
                        // the selection order.
                        this.Farms.Add(newFarm);
                    }
                }
            }

        }

        #endregion
    }

    //farm
    public class FarmSprayingReportFarm
    {
        /// <summary>
        /// Defaults to empty so CleanXML receives a string even when no name is set.
        /// </summary>
        public string FarmName = "";

        //used by report writer to store data
        public List<FarmSprayingReportField> Fields;

        #region constructor
        /// <summary>
        /// Creates the field list that LoadReport appends to.
        /// </summary>
        public FarmSprayingReportFarm()
        {
            //used by report writer to store data
            Fields = new List<FarmSprayingReportField>();
        }
        #endregion

        #region toXML
        /// <summary>
        /// Writes one Farm element with its name and a Fields wrapper that is emitted even when the
        /// farm has no fields.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<Farm>\r";

            // The farm name is passed through CleanXML before insertion; other text fields in this
            // document follow the same pattern.
            ourReturn += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";

            ourReturn += "<Fields>";
            // Fields are written in the order their crop plantings were enumerated.
            foreach (FarmSprayingReportField f in Fields)
            {
                ourReturn += f.toXML();
            }

            ourReturn += "</Fields>\r";

            ourReturn += "</Farm>\r";

            return ourReturn;
        }
        #endregion

    }

    //Field/subfield
    public class FarmSprayingReportField
    {
        public string FieldName = "";
        public string AcresNominal = "";
        public string SeededStatus = "";
        public string SeededDate = "";
        public string Crop = "";

        /// <summary>
        /// SprayingNotes is serialized when non-empty but is never filled by LoadReport, so that
        /// section does not appear in this report's output.
        /// </summary>
        public List<FarmSprayingReportSprayingNote> SprayingNotes = new List<FarmSprayingReportSprayingNote>();
        public List<FarmSprayingReportJobChange> JobChanges = new List<FarmSprayingReportJobChange>();
        public List<FarmSprayingReportSprayOperation> SprayOperations = new List<FarmSprayingReportSprayOperation>();
        public List<FarmSprayingReportSprayJob> SprayJobs = new List<FarmSprayingReportSprayJob>();

        public FarmSprayingReportField()
        {
        }

        #region toXML

        /// <summary>
        /// Writes the field's scalar values, then optional sections for notes, job changes, spray
        /// jobs and spray operations. Each section is omitted entirely when its list is empty. The
        /// spray jobs and operations lists are sorted in place here, so calling toXML changes their
        /// stored order.
        /// </summary>
        public string toXML()
        {
            // The carriage return before '>' is whitespace, which XML permits inside a start tag;
            // the "\r" after each opening tag below becomes leading whitespace in that element's
            // text.
            string ourReturn = "<Field\r>";
            ourReturn += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            ourReturn += "<Crop>\r" + ReportsHelper.CleanXML(Crop) + "</Crop>\r";
            ourReturn += "<AcresNominal>\r" + ReportsHelper.CleanXML(AcresNominal) + "</AcresNominal>\r";
            ourReturn += "<SeededStatus>\r" + ReportsHelper.CleanXML(SeededStatus) + "</SeededStatus>\r";
            ourReturn += "<SeededDate>\r" + ReportsHelper.CleanXML(SeededDate) + "</SeededDate>\r";
            // Wrapper elements appear only when there is at least one child.
            if (SprayingNotes.Count > 0)
            {
                ourReturn += "<SprayingNotes>";
                foreach (FarmSprayingReportSprayingNote p in SprayingNotes)
                {
                    ourReturn += p.toXML();
                }

                ourReturn += "</SprayingNotes>\r";
            }

            if (JobChanges.Count > 0)
            {
                ourReturn += "<JobChanges>";
                foreach (FarmSprayingReportJobChange h in JobChanges)
                {
                    ourReturn += h.toXML();
                }

                ourReturn += "</JobChanges>\r";
            }

            // SprayJobs.Sort uses FarmSprayingReportSprayJob.CompareTo: highest Priority first,
            // then highest SortOrder, then oldest work order date.
            if (SprayJobs.Count > 0)
            {
                //sort by priority & date
                //write out all of the planned spray sub entries
                SprayJobs.Sort();

                ourReturn += "<SprayJobs>";
                foreach (FarmSprayingReportSprayJob fh in SprayJobs)
                {
                    ourReturn += fh.toXML();
                }

                ourReturn += "</SprayJobs>\r";
            }

            // Sorting ascending by end-time ticks and then reversing gives newest first, e.g.
            // operations ending Jun 1, Jun 9 and Jun 4 are written as Jun 9, Jun 4, Jun 1. Sorting
            // before the reverse makes repeated calls give the same order.
            if (SprayOperations.Count > 0)
            {
                //sort by date, newest first
                //write out all of the completed spray sub entries
                SprayOperations.Sort(delegate(FarmSprayingReportSprayOperation op1, FarmSprayingReportSprayOperation op2)
                                         {
                                             // Compares raw ticks, so the order follows the stored
                                             // end timestamps, not the formatted local dates.
                                             return op1.SortOrderTicks.CompareTo(op2.SortOrderTicks);
                                         }
                                         );

                // Reverse flips the ascending sort into descending order in place.
                SprayOperations.Reverse();

                ourReturn += "<SprayOperations>";
                foreach (FarmSprayingReportSprayOperation c in SprayOperations)
                {
                    ourReturn += c.toXML();
                }

                ourReturn += "</SprayOperations>\r";
            }

            ourReturn += "</Field>\r";

            return ourReturn;
        }
        #endregion

    }

    //for notes
    public class FarmSprayingReportSprayingNote
    {
        public string NoteAuthor = "";
        public string NoteText = "";
        public string NoteDate = "";

        #region toXML
        /// <summary>
        /// Writes one note with author, text and date; only NoteText lacks the leading carriage
        /// return inside the element.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<SprayingNote\r>";
            ourReturn += "<NoteAuthor>\r" + ReportsHelper.CleanXML(NoteAuthor) + "</NoteAuthor>\r";
            ourReturn += "<NoteText>" + ReportsHelper.CleanXML(NoteText) + "</NoteText>\r";
            ourReturn += "<NoteDate>\r" + ReportsHelper.CleanXML(NoteDate) + "</NoteDate>\r";

            ourReturn += "</SprayingNote>\r";

            return ourReturn;
        }
        #endregion

    }

    /// <summary>
    /// A completed application: who sprayed, optional notes, partial-area text, date or date range,
    /// and the products applied. Used both directly under a field and nested under an open spray
    /// job.
    /// </summary>
    public class FarmSprayingReportSprayOperation
    {
        public string SprayedBy = "";
        public string Notes = "";
        public string Acres = "";
        public string DateSprayed = "";

        public List<FarmSprayingReportSpray> Sprays = new List<FarmSprayingReportSpray>();

        //for sorting
        public long SortOrderTicks;

        #region toXML
        /// <summary>
        /// Writes the operation's values, plus a Sprays section only when products were recorded;
        /// Notes is written under the tag name SprayOperationNote.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<SprayOperation\r>";

            ourReturn += "<SprayedBy>\r" + ReportsHelper.CleanXML(SprayedBy) + "</SprayedBy>\r";
            ourReturn += "<SprayOperationNote>" + ReportsHelper.CleanXML(Notes) + "</SprayOperationNote>\r";
            ourReturn += "<Acres>\r" + ReportsHelper.CleanXML(Acres) + "</Acres>\r";
            ourReturn += "<DateSprayed>\r" + ReportsHelper.CleanXML(DateSprayed) + "</DateSprayed>\r";

            // An operation with no products gets no Sprays element at all rather than an empty
            // one.
            if (Sprays.Count > 0)
            {
                ourReturn += "<Sprays>";
                foreach (FarmSprayingReportSpray e in Sprays)
                {
                    ourReturn += e.toXML();
                }

                ourReturn += "</Sprays>\r";
            }
            ourReturn += "</SprayOperation>\r";

            return ourReturn;
        }
        #endregion

    }

    /// <summary>
    /// A recommended, not yet completed spray job. It implements IComparable so that List.Sort in
    /// FarmSprayingReportField.toXML can order jobs without a separate comparer.
    /// </summary>
    public class FarmSprayingReportSprayJob : IComparable<FarmSprayingReportSprayJob>
    {
        public string RecommendedBy = "";
        public string Notes = "";
        public string Acres = "";
        public string DateRecommended = "";
        public string Window = "";
        public string SprayJobPriority = "";
        public List<FarmSprayingReportSpray> Sprays = new List<FarmSprayingReportSpray>();
        public List<FarmSprayingReportSprayOperation> SprayOperations = new List<FarmSprayingReportSprayOperation>();

        //for sorting
        public int Priority;
        /// <summary>
        /// Copied from the work order's priority record; compared in descending order as the second
        /// sort key.
        /// </summary>
        public long SortOrder;
        public long WorkOrderDateTicks;

        #region toXML
        /// <summary>
        /// Writes the job's values, then its planned products under SprayJobSprays and any logged
        /// operations under SprayJobOperations, each only when non-empty. Acres is written under
        /// the tag name SprayJobAcres.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<SprayJob\r>";

            ourReturn += "<RecommendedBy>\r" + ReportsHelper.CleanXML(RecommendedBy) + "</RecommendedBy>\r";
            ourReturn += "<SprayJobNote>" + ReportsHelper.CleanXML(Notes) + "</SprayJobNote>\r";
            ourReturn += "<SprayJobAcres>\r" + ReportsHelper.CleanXML(Acres) + "</SprayJobAcres>\r";
            ourReturn += "<DateRecommended>\r" + ReportsHelper.CleanXML(DateRecommended) + "</DateRecommended>\r";
            ourReturn += "<Window>\r" + ReportsHelper.CleanXML(Window) + "</Window>\r";
            ourReturn += "<SprayJobPriority>\r" + ReportsHelper.CleanXML(SprayJobPriority) + "</SprayJobPriority>\r";

            //write out the sprays contained on this entry
            if (Sprays.Count > 0)
            {
                ourReturn += "<SprayJobSprays>";
                foreach (FarmSprayingReportSpray e in Sprays)
                {
                    ourReturn += e.toXML();
                }

                ourReturn += "</SprayJobSprays>\r";
            }

            // Nested operations reuse FarmSprayingReportSprayOperation.toXML, so they produce the
            // same SprayOperation elements as field-level ones.
            if ( SprayOperations.Count > 0)
            {
                ourReturn += "<SprayJobOperations>";
                foreach (FarmSprayingReportSprayOperation e in SprayOperations)
                {
                    ourReturn += e.toXML();
                }

                ourReturn += "</SprayJobOperations>\r";
            }

            ourReturn += "</SprayJob>\r";
            return ourReturn;
        }
        #endregion

        #region CompareTo
        /// <summary>
        /// Negating the first two comparisons makes them descending. For example, this.Priority 3
        /// against that.Priority 1 gives 1, negated to -1, so the priority-3 job sorts first.
        /// </summary>
        public int CompareTo(FarmSprayingReportSprayJob that)
        {
            //Order by Priority desc
            int ourReturn = -1 *this.Priority.CompareTo(that.Priority);

            //then by SortOrder desc, WorkOrderDate
            if (ourReturn == 0)
            {
                // Reached only on equal Priority; a higher SortOrder sorts earlier.
                ourReturn = -1*this.SortOrder.CompareTo(that.SortOrder);
                if (ourReturn == 0)
                {
                    // Not negated: on equal priority and sort order, smaller ticks (the earlier
                    // work order date) come first.
                    ourReturn = this.WorkOrderDateTicks.CompareTo(that.WorkOrderDateTicks);
                }
            }
            return ourReturn;
        }
        #endregion

    }

    /// <summary>
    /// One product line: name, rate with unit, and the product's note.
    /// </summary>
    public class FarmSprayingReportSpray
    {
        public string Product = "";
        public string Rate = "";
        public string SprayNote = "";

        #region toXML
        /// <summary>
        /// Writes the three product values inside a Spray element.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<Spray\r>";

            ourReturn += "<Product>\r" + ReportsHelper.CleanXML(Product) + "</Product>\r";
            ourReturn += "<Rate>\r" + ReportsHelper.CleanXML(Rate) + "</Rate>\r";
            ourReturn += "<SprayNote>\r" + ReportsHelper.CleanXML(SprayNote) + "</SprayNote>\r";

            ourReturn += "</Spray>\r";

            return ourReturn;
        }
        #endregion

    }

    /// <summary>
    /// Wraps one change description for the JobChanges section.
    /// </summary>
    public class FarmSprayingReportJobChange
    {
        public string ChangeString = "";

        #region toXML
        /// <summary>
        /// Writes the change text inside ChangeString.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<JobChange\r>";

            ourReturn += "<ChangeString>\r" + ReportsHelper.CleanXML(ChangeString) + "</ChangeString>\r";

            ourReturn += "</JobChange>\r";

            return ourReturn;
        }


        #endregion

    }

    //header/footer
    public class FarmSprayingReportHeader
    {
        /// <summary>
        /// FarmName and FieldName are not assigned by LoadReport in the shown code, so they default
        /// to null.
        /// </summary>
        public string FarmName;
        public string FieldName;
        /// <summary>
        /// Holds a forward-slash path to either the copied logo or the placeholder image after
        /// LoadReport.
        /// </summary>
        public string ConsultantLogo;


        #region toXML
        /// <summary>
        /// Writes the header; the logo path is inserted without CleanXML, unlike the other two
        /// values.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<ReportHeader\r>";

            ourReturn += "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            ourReturn += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            // The path goes in raw, so characters such as '&' in it would not be escaped.
            ourReturn += "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r";

            ourReturn += "</ReportHeader>\r";

            return ourReturn;
        }
        #endregion

    }

    /// <summary>
    /// Footer values are set in LoadReport: long-form print date and two consultant contact lines.
    /// </summary>
    public class FarmSprayingReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        #region toXML
        /// <summary>
        /// Writes the footer; DatePrinted goes in without CleanXML, while the two info lines are
        /// cleaned.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<ReportFooter\r>";

            ourReturn += "<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r";
            ourReturn += "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            ourReturn += "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";

            ourReturn += "</ReportFooter>\r";

            return ourReturn;
        }
        #endregion

    }
    
    /// <summary>
    /// Yield report root: same header, footer and farm pattern as the spraying report, but each
    /// farm holds crop plantings with harvest status, harvest dates, notes, job changes and yield
    /// lines.
    /// </summary>
    public class FarmYieldReportXML : GenericReport
    {
        #region FarmYield

        public FarmYieldReportHeader Header;
        public FarmYieldReportFooter Footer;
        public List<FarmYieldReportFarm> Farms;
        #endregion

        #region constructor

        /// <summary>
        /// Registers the yield XSL resource and creates empty containers; LoadReport fills them.
        /// </summary>
        public FarmYieldReportXML()
        {
            Farms = new List<FarmYieldReportFarm>();

            Header = new FarmYieldReportHeader();
            Footer = new FarmYieldReportFooter();

            xslFileName = "";
            ReportName = "FarmYieldReport";
            xslIsGenerated = false;
            xslFileResources.Add("FarmYieldReport/FarmYieldReport.xsl");
        }
        #endregion

        #region toXML

        /// <summary>
        /// Same assembly as the spraying report: declaration, Report root, header, footer, then
        /// each farm inside Farms.
        /// </summary>
        public override string toXML()
        {
            string ourReturn = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";

            ourReturn += "<Report>\r";
            ourReturn += Header.toXML();
            ourReturn += Footer.toXML();

            //now write the farms to the document
            ourReturn += "<Farms>";
            foreach (FarmYieldReportFarm farm in Farms)
            {
                ourReturn += farm.toXML();

            }
            ourReturn += "</Farms>";
            ourReturn += "</Report>\r";

            return ourReturn;
        }

        #endregion

        #region LoadReport

        /// <summary>
        /// Fills the yield report for the selected farms and crop year. The consultant, logo
        /// fallback and footer steps match the spraying report. ShowNotes controls both operation
        /// notes and work-order change lists.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, List<IFarm> FarmSelections, int CropYear, IClientDeviceUser clientDeviceUser, bool ShowNotes)
        {

            DataContext = dataContext;

            IContact consultant = clientDeviceUser.IContact();
            IFileReference consultantLogo = consultant.ILogoFileReference();

            //populate the header
            

            if (consultantLogo != null && consultantLogo.ExistsInDatabase)
            {
                    //copy it to the temp directory
                Header.ConsultantLogo = consultantLogo.CopyToTemporaryFile(TempDirectoryPath);
            }

            // A logo that was not copied, or a copy whose file is missing, is replaced by the
            // placeholder JPG in the temp directory.
            if (!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));

            }


            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

            //populate the footer
            Footer.DatePrinted =  DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;


            //populate the farms/subfields
            if (FarmSelections != null)
            {
                // Each selected farm with a non-empty FarmID becomes one FarmYieldReportFarm; a
                // null selection list leaves Farms empty.
                foreach (IFarm farm in FarmSelections)
                {
                    if (farm.FarmID != Guid.Empty)
                    {
                        // Reloads the farm before reading its name and crop plantings.
                        farm.Reload();

                        FarmYieldReportFarm newFarm = new FarmYieldReportFarm();
                        newFarm.FarmName = farm.FarmName;
                        // The crop year is stored as text on every farm so the XSL can show it per
                        // farm.
                        newFarm.CropYear = CropYear.ToString();

                        //get the crop plantings for the farm...  with yields in the crop year
                        foreach (ICropPlanting cp in farm.CropPlantingsForCropYear(CropYear))
                        {
                            // Collects change descriptions from all harvesting work orders of this
                            // planting that were completed with changes.
                            List<string> changes = new List<string>();

                            FarmYieldReportCropPlanting fyrCropPlanting = new FarmYieldReportCropPlanting();
                            fyrCropPlanting.AcresNominal = cp.Acres.ToString("0.##");
                            fyrCropPlanting.FieldName = cp.IField.FieldName;
                            fyrCropPlanting.Crop = cp.CropsAndVarietiesPlantedString();

                            string Harvested = "";
                            string HarvestedDate = "";

                            // Exactly 100 percent gives "Harvested", any value above 0 and below
                            // 100 gives "Partly Harvested", and 0 or less leaves the status empty.
                            if (cp.HarvestPercentComplete == 100)
                            {
                                Harvested = "Harvested";
                            }
                            else if (cp.HarvestPercentComplete > 0)
                            {
                                Harvested = "Partly Harvested";
                            }

                            //figure out the total date range (DateRanges)
                            List<DateRange> HarvestedDateRanges = new List<DateRange>();

                            //Harvested Entries - List of operations
                            foreach (IFieldWorkOrder fwo in cp.IFieldWorkOrdersWithHarvesting())
                            {
                                // Only work orders completed with changes contribute change text;
                                // the lines are gathered here and added below only when ShowNotes
                                // is set.
                                if (fwo.CompletedWithChanges)
                                {
                                    foreach (string change in fwo.IGetChangesList())
                                    {
                                        changes.Add(change);
                                    }
                                }

                                // Every operation of every harvesting work order adds its start
                                // and end time to the date ranges, whether or not the work order
                                // is finished.
                                foreach (IFieldOperation fo in fwo.IFieldOperations())
                                {
                                    // The raw timestamps are stored; converting them to farm-local
                                    // dates is left to DateRangeHelper, which receives the farm.
                                    DateRange dr = new DateRange();
                                    dr.StartDate = fo.StartTimeStamp;
                                    dr.EndDate = fo.EndTimeStamp;
                                    HarvestedDateRanges.Add(dr);

                                    //and if there is a note, show it
                                    if (ShowNotes && fo.Notes != "")
                                    {
                                        // A note records the operation's contact name, its local
                                        // start day, and the text; it is added only when ShowNotes
                                        // is set and the note is not an empty string.
                                        FarmYieldReportHarvestingNote HarvestingNote = new FarmYieldReportHarvestingNote();
                                        HarvestingNote.NoteAuthor = fo.IFarmContact.IContact.FullName;
                                        // Formatted as "MMM d" in farm local time, e.g. "Sep 14".
                                        HarvestingNote.NoteDate = IFarm_Manager.ToFarmLocalTime(fo.StartTimeStamp, farm).ToString("MMM d");
                                        HarvestingNote.NoteText = fo.Notes;
                                        fyrCropPlanting.HarvestingNotes.Add(HarvestingNote);
                                    }
                                }



                            }

                            // Changes are turned into JobChange entries only when notes are shown;
                            // otherwise the collected list is discarded.
                            if (ShowNotes)
                            {
                                foreach (string change in changes)
                                {
                                    FarmYieldReportJobChange JobChange = new FarmYieldReportJobChange();
                                    JobChange.ChangeString = change;
                                    fyrCropPlanting.JobChanges.Add(JobChange);
                                }
                            }

                            //write out HarvestedDateRange
                            HarvestedDate = DateRangeHelper.DateRangesToDateString(HarvestedDateRanges, farm);

                            // Status and date string go on the planting; both may be empty when
                            // nothing was harvested.
                            fyrCropPlanting.HarvestedStatus = Harvested;
                            fyrCropPlanting.HarvestedDate = HarvestedDate;

                            #region yields

                            //List of yields from the crop planting
                            List<ICropPlantingYield> cropPlantingYields = cp.ICropPlantingYields(true); //true means load data from database
                            // A null yield list skips the whole yields section, leaving Yields
                            // empty.
                            if (cropPlantingYields != null)
                            {

                                // Yields with an empty CropPlantingVarietyID are not tied to a
                                // variety and are written last as combined varieties; those with a
                                // variety ID are written first.
                                List<ICropPlantingYield> singleVariety = cropPlantingYields.Where(t => t.CropPlantingVarietyID == Guid.Empty).ToList();
                                List<ICropPlantingYield> doubleVariety = cropPlantingYields.Where(t => t.CropPlantingVarietyID != Guid.Empty).ToList();

                                // Re-checks that the full list is non-empty; with no yields,
                                // nothing is added.
                                if (cropPlantingYields.Count > 0)
                                {
                                    //write out everything but the unknown varieties
                                    foreach (ICropPlantingYield cpy in doubleVariety)
                                    {

                                        // One report line per variety-specific yield, carrying the
                                        // yield text and its quality values.
                                        FarmYieldReportCropPlantingYield pFarmYieldReportCropPlantingYield = new FarmYieldReportCropPlantingYield();

                                        // The planting variety's crop-and-variety text identifies
                                        // which variety this yield belongs to.
                                        string varietyId = cpy.ICropPlantingVariety.CropAndVarietyPlantedString;
                                        // The variety prefix is added only when the planting has
                                        // more than one yield in total. A single yield of 45 with
                                        // unit U prints "45 U"; with two or more it prints
                                        // "<variety text> 45 U".
                                        string varietyLine = cropPlantingYields.Count > 1 ? varietyId + " " : "";

                                        // Yield text is the optional variety prefix, the yield
                                        // value's ToString, a space, and the yield unit.
                                        pFarmYieldReportCropPlantingYield.Yield = varietyLine + cpy.Yield.ToString() + " " + cpy.YieldUnit;

                                        pFarmYieldReportCropPlantingYield.BushelWeight = cpy.BushelWeight;
                                        pFarmYieldReportCropPlantingYield.Dockage = cpy.Dockage;
                                        pFarmYieldReportCropPlantingYield.Protein = cpy.Protein;
                                        pFarmYieldReportCropPlantingYield.PercentFusarium = cpy.PercentFusarium;
                                        pFarmYieldReportCropPlantingYield.PercentGreen = cpy.PercentGreen;

                                        fyrCropPlanting.Yields.Add(pFarmYieldReportCropPlantingYield);
                                    }

                                    //write out the unknown varieties
                                    foreach (ICropPlantingYield cpy in singleVariety)
                                    {

                                        FarmYieldReportCropPlantingYield pFarmYieldReportCropPlantingYield = new FarmYieldReportCropPlantingYield();

                                        // Yields without a variety ID are labelled "(combined
                                        // varieties)".
                                        string varietyId = "(combined varieties)";
                                        // Inside this block the list is known to be non-empty, so
                                        // the condition always holds and combined yields always
                                        // carry the label, e.g. "(combined varieties) 45 U".
                                        string varietyLine = cropPlantingYields.Count > 0 ? varietyId + " " : "";

                                        pFarmYieldReportCropPlantingYield.Yield = varietyLine + cpy.Yield.ToString() + " " + cpy.YieldUnit;

                                        pFarmYieldReportCropPlantingYield.BushelWeight = cpy.BushelWeight;
                                        pFarmYieldReportCropPlantingYield.Dockage = cpy.Dockage;
                                        pFarmYieldReportCropPlantingYield.Protein = cpy.Protein;
                                        pFarmYieldReportCropPlantingYield.PercentFusarium = cpy.PercentFusarium;
                                        pFarmYieldReportCropPlantingYield.PercentGreen = cpy.PercentGreen;

                                        fyrCropPlanting.Yields.Add(pFarmYieldReportCropPlantingYield);
                                    }

                                }
                            }
                            #endregion

                            // Every crop planting for the year is added, including ones with no
                            // harvest status, notes or yields.
                            newFarm.Fields.Add(fyrCropPlanting);
                        }
                        this.Farms.Add(newFarm);
                    }
                }
            }
        }

        #endregion
    }

    //farm
    public class FarmYieldReportFarm
    {
        /// <summary>
        /// Both values default to empty so CleanXML always receives a string.
        /// </summary>
        public string FarmName = "";
        public string CropYear = "";

        //used by report writer to store data
        public List<FarmYieldReportCropPlanting> Fields;

        #region constructor
        /// <summary>
        /// Creates the crop planting list that LoadReport appends to.
        /// </summary>
        public FarmYieldReportFarm()
        {
            //used by report writer to store data
            Fields = new List<FarmYieldReportCropPlanting>();
        }
        #endregion

        #region toXML

        /// <summary>
        /// Writes one Farm element with name, crop year and a CropPlantings wrapper, which is
        /// emitted even when the farm has no plantings.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<Farm>\r";

            ourReturn += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";

            // The crop year string set in LoadReport is cleaned like any other text value.
            ourReturn += "<CropYear>" + ReportsHelper.CleanXML(CropYear) + "</CropYear>";

            // The list member is named Fields, but its entries are written under CropPlantings.
            ourReturn += "<CropPlantings>";
            foreach (FarmYieldReportCropPlanting f in Fields)
            {
                ourReturn += f.toXML();
            }

            ourReturn += "</CropPlantings>\r";

            ourReturn += "</Farm>\r";

            return ourReturn;
        }

#endregion

    }

    //Field/subfield
    public class FarmYieldReportCropPlanting
    {
        /// <summary>
        /// Scalar values are preformatted strings set by LoadReport; AcresNominal uses the "0.##"
        /// format.
        /// </summary>
        public string FieldName = "";
            public string AcresNominal = "";
        public string HarvestedStatus = "";
        public string HarvestedDate = "";
        public string Crop = "";

        /// <summary>
        /// Each list below becomes an optional XML section, written only when it has entries.
        /// </summary>
        public List<FarmYieldReportCropPlantingYield> Yields = new List<FarmYieldReportCropPlantingYield>();
        public List<FarmYieldReportHarvestingNote> HarvestingNotes = new List<FarmYieldReportHarvestingNote>();
        public List<FarmYieldReportJobChange> JobChanges = new List<FarmYieldReportJobChange>();

        public FarmYieldReportCropPlanting()
        {
        }

        #region toXML

        /// <summary>
        /// Writes the planting's values, then optional CropPlantingYields, HarvestingNotes and
        /// JobChanges sections in that fixed order; unlike the spraying field, nothing is re-sorted
        /// here.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<CropPlanting\r>";
            ourReturn += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            ourReturn += "<Crop>\r" + ReportsHelper.CleanXML(Crop) + "</Crop>\r";
            ourReturn += "<AcresNominal>\r" + ReportsHelper.CleanXML(AcresNominal) + "</AcresNominal>\r";
            ourReturn += "<HarvestedStatus>\r" + ReportsHelper.CleanXML(HarvestedStatus) + "</HarvestedStatus>\r";
            ourReturn += "<HarvestedDate>\r" + ReportsHelper.CleanXML(HarvestedDate) + "</HarvestedDate>\r";
            // Yields keep the order LoadReport built: variety-specific lines first, then combined
            // ones.
            if (Yields.Count >0)
            {
                ourReturn += "<CropPlantingYields>";
                foreach (FarmYieldReportCropPlantingYield g in Yields)
                {
                    ourReturn += g.toXML();
                }
                ourReturn += "</CropPlantingYields>\r";
            }
            if (HarvestingNotes.Count > 0)
            {
                ourReturn += "<HarvestingNotes>";
                foreach (FarmYieldReportHarvestingNote hn in HarvestingNotes)
                {
                    ourReturn += hn.toXML();
                }
                ourReturn += "</HarvestingNotes>\r";
            }
            if (JobChanges.Count > 0)
            {
                ourReturn += "<JobChanges>";
                    foreach (FarmYieldReportJobChange h in JobChanges)
                    {
                        ourReturn += h.toXML();
                    }

                    ourReturn += "</JobChanges>\r";
            }

            ourReturn += "</CropPlanting>\r";

            return ourReturn;
        }
        #endregion

    }

    //subfield yields
    public class FarmYieldReportCropPlantingYield
    {

        /// <summary>
        /// All values are strings: Yield is fully formatted in LoadReport, and the quality values
        /// are assigned directly from the yield record.
        /// </summary>
        public string Yield = "";
        public string Protein = "";
        public string BushelWeight = "";
        public string Dockage = "";
        public string PercentGreen = "";
        public string PercentFusarium = "";
        public FarmYieldReportCropPlantingYield()
        {
        }

        #region toXML

        /// <summary>
        /// Writes the yield line and its quality values inside a CropPlantingYield element; empty
        /// values still produce their tags.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<CropPlantingYield\r>";

            // Holds the complete display text, including any variety prefix and the unit.
            ourReturn += "<Yield>\r" + ReportsHelper.CleanXML(Yield) + "</Yield>\r";

            ourReturn += "<Protein>\r" + ReportsHelper.CleanXML(Protein) + "</Protein>\r";
            ourReturn += "<BushelWeight>\r" + ReportsHelper.CleanXML(BushelWeight) + "</BushelWeight>\r";
            ourReturn += "<Dockage>\r" + ReportsHelper.CleanXML(Dockage) + "</Dockage>\r";
            ourReturn += "<PercentGreen>\r" + ReportsHelper.CleanXML(PercentGreen) + "</PercentGreen>\r";
            ourReturn += "<PercentFusarium>\r" + ReportsHelper.CleanXML(PercentFusarium) + "</PercentFusarium>\r";

            ourReturn += "</CropPlantingYield>\r";

            return ourReturn;
        }
        #endregion

    }

    //for notes
    public class FarmYieldReportHarvestingNote
    {
        /// <summary>
        /// Filled from a harvesting operation's contact, note text and local start day.
        /// </summary>
        public string NoteAuthor = "";
        public string NoteText = "";
        public string NoteDate = "";

        #region toXML
        /// <summary>
        /// Same layout as the spraying note, under the HarvestingNote tag.
        /// </summary>
        public string toXML()
        {
            string ourReturn = "<HarvestingNote\r>";
            ourReturn += "<NoteAuthor>\r" + ReportsHelper.CleanXML(NoteAuthor) + "</NoteAuthor>\r";
            ourReturn += "<NoteText>" + ReportsHelper.CleanXML(NoteText) + "</NoteText>\r";
            ourReturn += "<NoteDate>\r" + ReportsHelper.CleanXML(NoteDate) + "</NoteDate>\r";

            ourReturn += "</HarvestingNote>\r";

            return ourReturn;
        }
        #endregion

    }

}
