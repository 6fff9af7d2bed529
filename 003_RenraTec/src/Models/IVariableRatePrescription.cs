/*
 * Declares a variable-rate prescription for a field and a crop planting, linked to a work order
 * and a farm contact. It refers to separate map and prescription files by Guid and holds its
 * content as a JSON string, along with format, controller type and prescription type strings. It
 * exposes a settable ICRDataContext and object views of the field, the crop planting, two map
 * files and two legend files. The soil-test helpers fit together by type: IGetMaxSoilTestNYear
 * returns an int year from a list of soil test field areas, and IGetMostRecentThreeNYears takes
 * such an int. ISoilTestForFieldArea picks one ISoilTest, either by field area ID or from a given
 * list.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IVariableRatePrescription
    {
        Guid                            VariableRatePrescriptionID      { get; set; }
        Guid                            CropPlantingID                  { get; set; }
        Guid                            FieldID                         { get; set; }
        Guid                            FieldWorkOrderID                { get; set; }
        Guid                            MapFileReferenceID              { get; set; }
        Guid                            PrescriptionFileReferenceID     { get; set; }
        Guid                            FarmContactID                   { get; set; }
        string                          PrescriptionFileName            { get; set; }
        string                          MachineControllerType           { get; set; }
        string                          PrescriptionFormat              { get; set; }
        string                          PrescriptionJSON                { get; set; }
        string                          Notes                           { get; set; }
        string                          Description                     { get; set; }
        DateTime                        PrescriptionDate                { get; set; }
        /// <summary>
        /// The crop year is held as a plain int, apart from the DateTime PrescriptionDate.
        /// </summary>
        int                             NPKSTotalsCropYear              { get; set; }

        ICRDataContext                  DataContext                     { get; set; }
        IField                          IField                          { get; set; }
        ICropPlanting                   ICropPlanting                   { get; set; }
        /// <summary>
        /// Two map references and two legend references are exposed as object views, while only one
        /// MapFileReferenceID Guid is declared above.
        /// </summary>
        IFileReference                  IMapFileReference1              { get; set; }
        IFileReference                  IMapFileReference2              { get; set; }
        IFileReference                  ILegendFileReference1           { get; set; }
        IFileReference                  ILegendFileReference2           { get; set; }
        string                          PrescriptionType                { get; set; }
        string                          Map2Name                        { get; set; }

        Boolean                         Reload();
        void                            Save();
        void                            Delete();
        int                             IGetMaxSoilTestNYear            ( List<ISoilTestFieldArea> soilTestFieldAreas);
        List<int>                       IGetMostRecentThreeNYears       ( int maxNYear );
        ISoilTest                       ISoilTestForFieldArea           ( Guid soilTestFieldAreaID );
        ISoilTest                       ISoilTestForFieldArea           ( List<ISoilTest> allSoilTestsForFieldArea) ;
    }
}
