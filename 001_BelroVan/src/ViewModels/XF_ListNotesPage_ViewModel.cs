using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan.ViewModels
{
    /// <summary>
    /// The "Farm Notes" tab: the current farm's notes, newest first, as the filter narrows them
    /// (unread only, or the chosen categories; an empty category list lets every category through).
    /// Tapping a note opens it read-only; Add Note opens a new note for the whole farm.
    /// </summary>
    public class XF_ListNotesPage_ViewModel : ViewModel_Base
    {
        private NoteListFilterObject noteListFilter = new NoteListFilterObject { selectionType = Notes_SelectionType.All, selectedCategories = new List<string>() };

        public ObservableCollection<XF_ListNotesPage_Item> NoteList { get; } = new ObservableCollection<XF_ListNotesPage_Item>();

        private XF_ListNotesPage_Item selectedNote;
        public XF_ListNotesPage_Item SelectedNote
        {
            get { return selectedNote; }
            set
            {
                selectedNote = value;
                OnPropertyChanged("SelectedNote");
            }
        }

        public XF_ListNotesPage_ViewModel(NavigationState _navigationState) : base(_navigationState)
        {
        }

        public override void RefreshData()
        {
            NoteList.Clear();
            bool unreadOnly = noteListFilter.selectionType == Notes_SelectionType.UnreadOnly;
            foreach (NoteDB note in navigationState.theFarm.FarmNotes(navigationState.userDatabase, unreadOnly, navigationState.ClientDeviceUserDB.userid.ToString()))
            {
                if (noteListFilter.selectedCategories.Count == 0 || noteListFilter.selectedCategories.Contains(note.noteCategory))
                    NoteList.Add(new XF_ListNotesPage_Item(note));
            }
        }

        public ICommand ViewNote => new Command(async () =>
        {
            if (SelectedNote == null)
                return;
            NoteDB note = SelectedNote.noteDB;
            // Cleared so that the same note can be tapped again on return.
            SelectedNote = null;
            await navigationState.navigationCoordinator.DisplayXFNoteViewOnlyScreen(note);
        });

        public ICommand AddNoteButtonPressed => new Command(async () =>
        {
            await navigationState.navigationCoordinator.DisplayXFAddNoteScreen(Guid.Empty.ToString());
        });

        public ICommand ShowFilterButtonPressed => new Command(() =>
        {
            navigationState.navigationCoordinator.DisplayNoteFilterScreen(noteListFilter);
        });
    }

    /// <summary>
    /// One row of the notes list.
    /// </summary>
    public class XF_ListNotesPage_Item
    {
        public NoteDB noteDB { get; }
        public DateTime localDateCreated { get; }
        public string viewableBy { get; }
        public string contactName { get; }
        public string previewText { get; }

        public XF_ListNotesPage_Item(NoteDB note)
        {
            noteDB = note;
            localDateCreated = note.dateCreated.ToLocalTime();
            // As the read-only note page shows it: only a company's internal note names who sees it.
            viewableBy = "";
            if (note.CompanyID != Guid.Empty.ToString())
            {
                CompanyDB company = CompanyDB_Manager.getCompany(Global.navigationState.userDatabase, note.CompanyID);
                if (company != null)
                    viewableBy = $"{company.companyName} internal note";
            }
            contactName = note.CreatedByContactName();
            previewText = note.noteText != null && note.noteText.Length > 100 ? note.noteText.Substring(0, 100) + "..." : note.noteText;
        }
    }
}
