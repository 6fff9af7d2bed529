/*
 * Shows a titled message: RefreshData copies the title and text from the args when given and adds
 * one multi-line text cell holding the message.
 */
namespace BelroVan
{
    public class GenericMessage_ViewModel : ViewModel_Base
    {
        public string ScreenTitle
        {
            get
            {
                return screenTitle;
            }
        }
        public string screenTitle = "";
        public string message = "";
        GenericMessage_Args args;

		public GenericMessage_ViewModel(NavigationState navigationState, GenericMessage_Args _args)
            : base(navigationState)
        {
            args = _args;
        }

        public override void RefreshData()
        {
            // With null args the title and message keep their empty defaults, and a cell with
            // empty text is still added.
            if (args != null)
            {
                screenTitle = args.screenTitle;
                message = args.message;
            }

            CRCell_MultiLineTextView noteTextDisplay = new CRCell_MultiLineTextView();
            noteTextDisplay.Text = message;
            _cells.Add(noteTextDisplay);
        }
    }
    public class GenericMessage_Args
	{
		public string screenTitle { get; set; }
		public string message { get; set; }
	}
}
