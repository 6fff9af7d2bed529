/*
 * Builds the home screen's four tab view models over one shared NavigationState, plus their font
 * icons. The Jobs icon is the only one that changes: when a DashboardPage_ViewModel sends
 * "UpdateTabIcon", the jobs tab reloads and the icon switches between the plain and pending
 * glyphs. The gear command opens the user settings through the navigation coordinator, one request
 * at a time.
 */
using System.Windows.Input;
using BelroVan.ViewModels;
using BelroVan.Views.Dashboard;
using BelroVan.Views.Jobs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan.Views.Home
{
    /// <summary>
    /// View model of the home tabs (HomePage.xaml): one view model per tab, the tab icons and the
    /// gear that opens the user settings. The Jobs icon shows whether jobs are pending; it is
    /// refreshed when the dashboard sends "UpdateTabIcon".
    /// </summary>
    public class HomePage_ViewModel : ViewModel_Base
    {
        // Material Design Icons glyphs: home, clipboard, clipboard-alert, note-text, help-circle.
        const string JobsIconId = "\U000F0147";
        /// <summary>
        /// Used in place of JobsIconId while JobsPageViewTab reports pending jobs.
        /// </summary>
        const string PendingJobsIconId = "\U000F0148";
        const string NotesIconId = "\U000F039B";
        const string HelpIconId = "\U000F02D7";

        /// <summary>
        /// These are get-only, so each tab keeps the same view model for the life of this object.
        /// </summary>
        public DashboardPage_ViewModel DashboardPageViewTab { get; }
        public JobsPage_ViewModel JobsPageViewTab { get; }
        public XF_ListNotesPage_ViewModel NoteListPageTab { get; }
        public SupportPage_ViewModel SupportPageViewTab { get; }

        ImageSource _homeIconProperty;
        public ImageSource HomeIconProperty
        {
            get => _homeIconProperty;
            set { _homeIconProperty = value; OnPropertyChanged("HomeIconProperty"); }
        }

        ImageSource _jobIconProperty;
        public ImageSource JobIconProperty
        {
            get => _jobIconProperty;
            set { _jobIconProperty = value; OnPropertyChanged("JobIconProperty"); }
        }

        ImageSource _notesIconProperty;
        public ImageSource NotesIconProperty
        {
            get => _notesIconProperty;
            set { _notesIconProperty = value; OnPropertyChanged("NotesIconProperty"); }
        }

        ImageSource _helpIconProperty;
        public ImageSource HelpIconProperty
        {
            get => _helpIconProperty;
            set { _helpIconProperty = value; OnPropertyChanged("HelpIconProperty"); }
        }

        public HomePage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            DashboardPageViewTab = new DashboardPage_ViewModel(navigationState);
            JobsPageViewTab = new JobsPage_ViewModel(navigationState);
            NoteListPageTab = new XF_ListNotesPage_ViewModel(navigationState);
            SupportPageViewTab = new SupportPage_ViewModel(navigationState);

            // Each setter raises PropertyChanged, so bound tab icons pick these up.
            HomeIconProperty = TabIcon(HomeIconId);
            JobIconProperty = TabIcon(JobsIconId);
            NotesIconProperty = TabIcon(NotesIconId);
            HelpIconProperty = TabIcon(HelpIconId);

            // Only messages from a DashboardPage_ViewModel reach this handler. RefreshData runs
            // first so that HasPendingJobs reflects the latest jobs before the glyph is chosen.
            MessagingCenter.Subscribe<DashboardPage_ViewModel>(this, "UpdateTabIcon", (sender) =>
            {
                JobsPageViewTab.RefreshData();
                JobIconProperty = TabIcon(JobsPageViewTab.HasPendingJobs ? PendingJobsIconId : JobsIconId);
            });
        }

        public ICommand ShowUserSettingsCommand
        {
            get => new Command(async () =>
            {
                // A second tap while the settings screen is still opening returns here, so the
                // settings screen is not opened twice.
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await navigationState.navigationCoordinator.ShowUserSettings();
                CommandHandlerIsRunning = false;
            });
        }

        /// <summary>
        /// The tab icons are drawn in the text colour of the phone's theme.
        /// </summary>
        static FontImageSource TabIcon(string glyph)
        {
            // The colour is read once per call: the Dark theme gives white and any other theme
            // black. An icon already made keeps its colour if the theme changes.
            return new FontImageSource
            {
                FontFamily = "MaterialFontFamily",
                Glyph = glyph,
                Color = AppInfo.RequestedTheme == AppTheme.Dark ? Color.White : Color.Black
            };
        }
    }
}
