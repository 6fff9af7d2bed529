/*
 * Holds a field's soil properties as versioned JSON plus a read-only typed table, with Save.
 */
using System;

using RenraTec;

namespace RenraTec.Models
{
	public interface IFieldSoilProperties
	{
        Guid FieldID { set; get; }

        FieldSoilPropertiesTable FieldSoilPropertiesTable { get; }

        string JsonVersion { set; get; }

        string SoilPropertiesTableJson { set; get; }

        bool Save();
	}
}
