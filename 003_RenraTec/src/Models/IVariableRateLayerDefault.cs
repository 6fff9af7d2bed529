/*
 * Declares a layer-default row owned by a contact ID, with its content held as a JSON string
 * tagged by a version string and ordered by a long SortOrder. Every method here is synchronous:
 * Load by ID and Reload return a Boolean, Delete has an AddRevision overload, and RowID returns a
 * Guid.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IVariableRateLayerDefault
    {
        Guid            VariableRateLayerDefaultID      { get; set; }
        Guid            ContactID                       { get; set; }
        string          Description                     { get; set; }
        string          LayerDefaultJSON                { get; set; }
        string          LayerDefaultVersion             { get; set; }
        long            SortOrder                       { get; set; }

        void            Delete();
        void            Delete                          ( Boolean AddRevision );
        Boolean         Load                            ( Guid VariableRateLayerDefaultIDToLoad );
        Boolean         Reload                          ();
        Guid            RowID                           ();
        void            Save                            ();
    }
}
