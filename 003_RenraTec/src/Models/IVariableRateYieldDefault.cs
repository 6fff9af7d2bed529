/*
 * Declares a yield-default row owned by a contact ID, with a description, content held as a JSON
 * string plus a version string, and a long SortOrder. It matches IVariableRateLayerDefault member
 * for member: synchronous Delete with an AddRevision overload, Load by ID and Reload returning a
 * Boolean, a Guid RowID and a void Save.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IVariableRateYieldDefault
    {
        Guid            VariableRateYieldDefaultID                      { get; set; }
        Guid            ContactID                                       { get; set; }
        string          Description                                     { get; set; }
        string          YieldDefaultJSON                                { get; set; }
        string          YieldDefaultVersion                             { get; set; }
        long            SortOrder                                       { get; set; }

        void            Delete();
        void            Delete                                          ( Boolean AddRevision );
        Boolean         Load                                            ( Guid VariableRateYieldDefaultIDToLoad );
        Boolean         Reload                                          ();
        Guid            RowID                                           ();
        void            Save                                            ();
    }
}
