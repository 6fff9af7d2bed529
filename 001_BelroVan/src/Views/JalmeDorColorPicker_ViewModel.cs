/*
 * Backs a color-picker view with twelve observable palettes of "#RRGGBB" strings and hands the
 * user's choice back to the caller as a task. The constructor creates every collection and then
 * fills them through InitColors. The view binds to the palettes and fires ColorSelected with a
 * swatch's tag, which stores the tag in SelectedColor. Accept completes
 * ColorSelectionCompletionResult with that string and Cancel completes it with null, so a caller
 * awaiting the task learns the outcome once per instance.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace BelroVan.Views
{
    public class JalmeDorColorPicker_ViewModel: ViewModel_Base
    {
        /// <summary>
        /// Holds the last string tag picked and stays null until ColorSelected receives a string,
        /// so Accept before any pick yields null just as Cancel does.
        /// </summary>
        private string _selectedColor;
        public string SelectedColor
        {
            get { return _selectedColor; }
            // Raises the change notification on every assignment, even when the same color is
            // picked twice in a row, so the view is told of each pick.
            set
            { 
                _selectedColor = value; 
                OnPropertyChanged("SelectedColor"); 
            }
        }

        /// <summary>
        /// Each palette property notifies only when the whole collection is replaced; items added
        /// or removed later are reported by the ObservableCollection itself through
        /// CollectionChanged.
        /// </summary>
        private ObservableCollection<string> _standardColors;
        public ObservableCollection<string> StandardColors
        {
            get { return _standardColors; }
            set
            {
                _standardColors = value;
                OnPropertyChanged("StandardColors");
            }
        }

        private ObservableCollection<string> _grays;
        public ObservableCollection<string> Grays
        {
            get { return _grays; }
            set
            {
                _grays = value;
                OnPropertyChanged("Grays");
            }
        }
        private ObservableCollection<string> _whites;
        public ObservableCollection<string> Whites
        {
            get { return _whites; }
            set
            {
                _whites = value;
                OnPropertyChanged("Whites");
            }
        }

        private ObservableCollection<string> _blues;
        public ObservableCollection<string> Blues
        {
            get { return _blues; }
            set
            {
                _blues = value;
                OnPropertyChanged("Blues");
            }
        }

        private ObservableCollection<string> _reds;
        public ObservableCollection<string> Reds
        {
            get { return _reds; }
            set
            {
                _reds = value;
                OnPropertyChanged("Reds");
            }
        }

        private ObservableCollection<string> _oranges;
        public ObservableCollection<string> Oranges
        {
            get { return _oranges; }
            set
            {
                _oranges = value;
                OnPropertyChanged("Oranges");
            }
        }

        private ObservableCollection<string> _yellows;
        public ObservableCollection<string> Yellows
        {
            get { return _yellows; }
            set
            {
                _yellows = value;
                OnPropertyChanged("Yellows");
            }
        }

        private ObservableCollection<string> _greens;
        public ObservableCollection<string> Greens
        {
            get { return _greens; }
            set
            {
                _greens = value;
                OnPropertyChanged("Greens");
            }
        }

        private ObservableCollection<string> _browns;
        public ObservableCollection<string> Browns
        {
            get { return _browns; }
            set
            {
                _browns = value;
                OnPropertyChanged("Browns");
            }
        }

        private ObservableCollection<string> _cyans;
        public ObservableCollection<string> Cyans
        {
            get { return _cyans; }
            set
            {
                _cyans = value;
                OnPropertyChanged("Cyans");
            }
        }
        private ObservableCollection<string> _pinks;
        public ObservableCollection<string> Pinks
        {
            get { return _pinks; }
            set
            {
                _pinks = value;
                OnPropertyChanged("Pinks");
            }
        }

        private ObservableCollection<string> _purples;
        public ObservableCollection<string> Purples
        {
            get { return _purples; }
            set
            {
                _purples = value;
                OnPropertyChanged("Purples");
            }
        }

        /// <summary>
        /// Single-use bridge from the view's buttons to the awaiting caller, created once with the
        /// view model. SetResult on an already completed source throws InvalidOperationException,
        /// so only the first Accept or Cancel may complete it on a given instance.
        /// </summary>
        private TaskCompletionSource<string> _colorSelectionCompletionSource = new TaskCompletionSource<string>();
        /// <summary>
        /// Callers await this for the chosen color string, or for null after Cancel or after an
        /// Accept with nothing selected; it stays pending until one of those two commands runs.
        /// </summary>
        public Task<string> ColorSelectionCompletionResult
        {
            get { return _colorSelectionCompletionSource.Task; }
        }

        public JalmeDorColorPicker_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            // Every collection must exist before InitColors runs, because it calls Clear and Add
            // on each one; leaving one unassigned would make InitColors throw a
            // NullReferenceException.
            StandardColors = new ObservableCollection<string>();
            Grays = new ObservableCollection<string>();
            Whites = new ObservableCollection<string>();
            Blues = new ObservableCollection<string>();
            Reds = new ObservableCollection<string>();
            Oranges = new ObservableCollection<string>();
            Yellows = new ObservableCollection<string>();
            Greens = new ObservableCollection<string>();
            Browns = new ObservableCollection<string>();
            Cyans = new ObservableCollection<string>();
            Pinks = new ObservableCollection<string>();
            Purples = new ObservableCollection<string>();

            // Filling after assignment means the bound collections are populated in place rather
            // than replaced, so no further property notifications are raised for them.
            InitColors();
        }

        /// <summary>
        /// Each read of this property builds a new Command; the handler only touches instance
        /// state, so every copy behaves the same.
        /// </summary>
        public System.Windows.Input.ICommand ColorSelected => new Xamarin.Forms.Command<object>((tag) =>
        {

            // The swatch passes its color as the command parameter. A null or non-string tag fails
            // the cast and leaves the selection unchanged: an int 5 is ignored, while "#FF0000"
            // becomes SelectedColor.
            if ((tag as string) != null)
            {
                SelectedColor = (tag as string);
            }

        });

        public System.Windows.Input.ICommand AcceptButtonPressed => new Xamarin.Forms.Command(()=>
        {
            // Passes SelectedColor as it stands; nothing checks that the string came from one of
            // the palettes.
            _colorSelectionCompletionSource.SetResult(SelectedColor);
        });

        public System.Windows.Input.ICommand CancelButtonPressed => new Xamarin.Forms.Command(() =>
        {
            // Null is the cancellation signal for whoever awaits ColorSelectionCompletionResult.
            _colorSelectionCompletionSource.SetResult(null);
        });

        /// <summary>
        /// Loads 148 fixed "#RRGGBB" strings into the twelve palettes, and each collection keeps
        /// its insertion order. Each block clears its collection before adding, so a second call
        /// replaces the contents instead of appending; Reds stays at nine entries rather than
        /// growing to eighteen.
        /// </summary>
        private void InitColors()
        {
            //Standard
            StandardColors.Clear();
            // Ten entries without per-color comments, unlike most palettes below.
            StandardColors.Add("#E93600");
            StandardColors.Add("#F46900");
            StandardColors.Add("#FBA102");
            StandardColors.Add("#FAE003");
            StandardColors.Add("#FEFF00");
            StandardColors.Add("#B0E205");
            StandardColors.Add("#76C305");
            StandardColors.Add("#51BA00");
            StandardColors.Add("#2B9608");
            StandardColors.Add("#017E08");

            //Grays
            Grays.Clear();
            // The same string can sit in more than one palette, as this first entry also does in
            // Whites and Blues, so a selected value alone does not tell which palette it came
            // from.
            Grays.Add("#FFFFFF");
            Grays.Add("#D3D3D3"); //lightgrey
            Grays.Add("#C0C0C0"); //silver
            Grays.Add("#A9A9A9"); //darkgrey
            Grays.Add("#808080"); //grey
            Grays.Add("#696969"); //dimgrey
            Grays.Add("#778899"); //lightslategrey
            Grays.Add("#708090"); //slategrey
            Grays.Add("#2F4F4F"); //darkslategrey
            Grays.Add("#000000");

            //Whites
            Whites.Clear();
            // Seventeen entries, the second palette with no per-entry comments.
            Whites.Add("#FFFFFF");
            Whites.Add("#FFFAFA");
            Whites.Add("#F0FFF0");
            Whites.Add("#F5FFFA");
            Whites.Add("#F0FFFF");
            Whites.Add("#F0F8FF");
            Whites.Add("#F8F8FF");
            Whites.Add("#F5F5F5");
            Whites.Add("#FFF5EE");
            Whites.Add("#F5F5DC");
            Whites.Add("#FDF5E6");
            Whites.Add("#FFFAF0");
            Whites.Add("#FFFFF0");
            Whites.Add("#FAEBD7");
            Whites.Add("#FAF0E6");
            Whites.Add("#FFF0F5");
            Whites.Add("#FFE4E1");

            //Blues
            Blues.Clear();
            // Fifteen entries; order here is display order only and carries no meaning for the
            // selection logic.
            Blues.Add("#B0C4DE"); //lightsteelblue
            Blues.Add("#B0E0E6"); //powderblue
            Blues.Add("#ADD8E6"); //lightblue
            Blues.Add("#FFFFFF");
            Blues.Add("#87CEFA"); //lightskyblue
            Blues.Add("#00BFFF"); //deepskyblue
            Blues.Add("#1E90FF"); //dodgerblue
            Blues.Add("#6495ED"); //cornflowerblue
            Blues.Add("#4682B4"); //steelblue
            Blues.Add("#4169E1"); //royalblue
            Blues.Add("#0000FF"); //blue
            Blues.Add("#0000CD"); //mediumblue
            Blues.Add("#00008B"); //darkblue
            Blues.Add("#000090"); //darkblue
            Blues.Add("#191970"); //midnightblue

            //Reds
            Reds.Clear();
            // Nine entries; the block follows the same clear-then-add pattern as every other
            // palette.
            Reds.Add("#FFA07A"); //lightsalmon
            Reds.Add("#FA8072"); //salmon
            Reds.Add("#E9967A"); //darksalmon
            Reds.Add("#F08080"); //lightcoral
            Reds.Add("#CD5C5C"); //indianred
            Reds.Add("#DC143C"); //crimson
            Reds.Add("#B22222"); //firebrick
            Reds.Add("#8B0000"); //darkred
            Reds.Add("#FF0000"); //red

            //Oranges
            Oranges.Clear();
            // Five entries, the smallest palette.
            Oranges.Add("#FF4500"); //orangered
            Oranges.Add("#FF6347"); //tomato
            Oranges.Add("#FF7F50"); //coral
            Oranges.Add("#FF8C00"); //darkorange
            Oranges.Add("#FFA500"); //orange

            //Yellows
            Yellows.Clear();
            // Eleven entries.
            Yellows.Add("#FFFF00"); //yellow
            Yellows.Add("#FFFFE0"); //lightyellow
            Yellows.Add("#FFFACD"); //lemonchiffon
            Yellows.Add("#FAFAD2"); //lightgolderodyellow
            Yellows.Add("#FFEFD5"); //papayawhip
            Yellows.Add("#FFE4B5"); //moccasin
            Yellows.Add("#FFDAB9"); //peachpuff
            Yellows.Add("#EEE8AA"); //palegoldenrod
            Yellows.Add("#F0E68C"); //khaki
            Yellows.Add("#BDB76B"); //darkkhaki
            Yellows.Add("#FFD700"); //gold

            //Greens
            Greens.Clear();
            // Twenty entries, the largest palette.
            Greens.Add("#556B2F"); //darkolivegreen
            Greens.Add("#808000"); //olive
            Greens.Add("#6B8E23"); //olivedrab
            Greens.Add("#9ACD32"); //yellowgreen
            Greens.Add("#32CD32"); //limegreen
            Greens.Add("#00FF00"); //lime
            Greens.Add("#7CFC00"); //lawngreen
            Greens.Add("#7FFF00"); //chartreuse
            Greens.Add("#ADFF2F"); //greenyellow
            Greens.Add("#00FF7F"); //springgreen
            Greens.Add("#00FA9A"); //mediumspringgreen
            Greens.Add("#90EE90"); //lightgreen
            Greens.Add("#98FB98"); //palegreen
            Greens.Add("#8FBC8F"); //darkseagreen
            Greens.Add("#66CDAA"); //mediumaquamarine
            Greens.Add("#3CB471"); //mediumseagreen
            Greens.Add("#2E8B57"); //seagreen
            Greens.Add("#228B22"); //forestgreen
            Greens.Add("#008000"); //green
            Greens.Add("#006400"); //darkgreen

            //Browns
            Browns.Clear();
            // Seventeen entries.
            Browns.Add("#FFF8DC"); //cornsilk
            Browns.Add("#FFEBCD"); //blanchedalmond
            Browns.Add("#FFE4C4"); //bisque
            Browns.Add("#FFDEAD"); //navajowhite
            Browns.Add("#F5DEB3"); //wheat
            Browns.Add("#DEB887"); //burlywood
            Browns.Add("#D2B48C"); //tan
            Browns.Add("#BC8F8F"); //rosybrown
            Browns.Add("#F4A460"); //sandybrown
            Browns.Add("#DAA520"); //goldenrod
            Browns.Add("#B8860B"); //darkgoldenrod
            Browns.Add("#CD853F"); //peru
            Browns.Add("#D2691E"); //chocolate
            Browns.Add("#8B4513"); //saddlebrown
            Browns.Add("#A0522D"); //sienna
            Browns.Add("#A52A2A"); //brown
            Browns.Add("#800000"); //maroon

            //Cyans
            Cyans.Clear();
            // Eleven entries.
            Cyans.Add("#00FFFF"); //cyan
            Cyans.Add("#E0FFFF"); //lightcyan
            Cyans.Add("#AFEEEE"); //paleturquoise
            Cyans.Add("#7FFFD4"); //aquamarine
            Cyans.Add("#40E0D0"); //turquoise
            Cyans.Add("#48D1CC"); //mediumturquoise
            Cyans.Add("#00CED1"); //darkturquoise
            Cyans.Add("#20B2AA"); //lightseagreen
            Cyans.Add("#5F9EA0"); //cadetblue
            Cyans.Add("#008B8B"); //darkcyan
            Cyans.Add("#008080"); //teal

            //Pinks
            Pinks.Clear();
            // Six entries.
            Pinks.Add("#FFC0CB"); //pink
            Pinks.Add("#FFB6C1"); //lightpink
            Pinks.Add("#FF69B4"); //hotpink
            Pinks.Add("#FF1493"); //deeppink
            Pinks.Add("#DB7093"); //palevioletred
            Pinks.Add("#C71585"); //mediumvioletred

            //Purples
            Purples.Clear();
            // Seventeen entries; this is the last block, so once it runs all twelve palettes are
            // filled.
            Purples.Add("#E6E6FA"); //lavender
            Purples.Add("#D8BFD8"); //thistle
            Purples.Add("#DDA0DD"); //plum
            Purples.Add("#EE82EE"); //violet
            Purples.Add("#DA70D6"); //orchid
            Purples.Add("#FF00FF"); //magenta
            Purples.Add("#BA55D3"); //mediumorchid
            Purples.Add("#9370DB"); //mediumpurple
            Purples.Add("#8A2BE2"); //blueviolet
            Purples.Add("#9400D3"); //darkviolet
            Purples.Add("#9932CC"); //darkorchid
            Purples.Add("#8B008B"); //darkmagenta
            Purples.Add("#800080"); //purple
            Purples.Add("#4B0082"); //indigo
            Purples.Add("#483D8B"); //darkslateblue
            Purples.Add("#6A5ACD"); //slateblue
            Purples.Add("#7B68EE"); //mediumslateblue
        }
    }
}
