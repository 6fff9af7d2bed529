/*
 * Holds the state behind a text-entry dialog page whose layout comes from compiled XAML. The view
 * model keeps a title, message, typed text and prompt label, and each setter raises a property
 * change so bound controls refresh. Its cancel and accept commands hand the outcome back through a
 * callback supplied at construction.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TextInputDialog : ContentPage
	{
        public TextInputDialog ()
		{
			InitializeComponent ();
		}
	}

    public class TextInputDialog_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Both commands report through this callback; when it is null, pressing either button does
        /// nothing.
        /// </summary>
        private DisplayTextInputDialogClosedDelegate onGetTextInputClosedAction;

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        private string _message;
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged();
            }
        }

        private string _textInput;
        public string TextInput
        {
            get => _textInput;
            set
            {
                _textInput = value;
                OnPropertyChanged();
            }
        }

        private string _textPrompt;
        public string TextPrompt
        {
            get => _textPrompt;
            set
            {
                _textPrompt = value;
                OnPropertyChanged();
            }
        }

        public TextInputDialog_ViewModel(NavigationState _navigationState,
            string _Title, string _Message, string _DefaultText, bool _MaskText,
            DisplayTextInputDialogClosedDelegate _onGetTextInputClosedAction) : base(_navigationState)
        {
            // Starting from an empty string means accepting without typing sends "" rather than
            // null.
            TextInput = "";
            Title = _Title;
            Message = _Message;
            TextPrompt = "Password";
            onGetTextInputClosedAction = _onGetTextInputClosedAction;
        }

        /// <summary>
        /// Each read builds a new Command. Cancel ignores any typed text, sending "" with true,
        /// while accept sends TextInput with false.
        /// </summary>
        public System.Windows.Input.ICommand CancelButtonPressed => new Command(() =>
        {
            onGetTextInputClosedAction?.Invoke("", true);
        });

        public System.Windows.Input.ICommand AcceptButtonPressed => new Command(() =>
        {
            onGetTextInputClosedAction?.Invoke(TextInput, false);
        });
    }
}
