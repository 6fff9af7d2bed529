/*
 * Holds a note list filter: the selection type, the chosen categories and a category count. It
 * also keeps a shared static list of standard farm note categories that SelectStandardCategories
 * copies from.
 */
using System.Collections.Generic;
using RenraTec;
using RenraTec.Helper;
using RenraTec.Models;

namespace BelroVan
{
    public class NoteListFilterObject
    {
        public static List<string> FarmNoteStandardCategories = new List<string> {
                "Spraying Equipment",
                "Fertilizer Equipment",
                "Land - changes",
                "General Notes",
                "Fertilizer Plans",
                "Combines/Mapping",
                "Seeding Plans",
                "Seeding Equipment"
            };

        public Notes_SelectionType selectionType { get; set; }

        public List<string> selectedCategories { get; set; }

        public int totalCategories { get; set; }

        public void SelectStandardCategories()
        {
            // Clears selectedCategories and refills it with the standard categories in list order.
            // selectedCategories must already be set, because nothing here creates it.
            this.selectedCategories.Clear();

            foreach (string s in FarmNoteStandardCategories)
            {
                this.selectedCategories.Add(s);
            }
        }
    }
}
