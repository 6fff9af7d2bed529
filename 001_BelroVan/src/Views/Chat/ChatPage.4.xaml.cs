/*
 * Builds the visual template for chat list rows in code, so every item becomes a grid with a
 * timestamp, the sender's round avatar and a message bubble. The bubble stacks three things: the
 * author name, the post text, and an attachment file name with an eye icon. Item properties arrive
 * through bindings on the row's own context. The eye icon's command is taken from the page's
 * binding context instead, so a tap reaches the page-level command with the row's Post as
 * parameter. Colours, the icon glyph and brushes are read from application resources each time a
 * row is created.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;


namespace BelroVan.Views.Chat
{
    public partial class ChatPage
    {
        /// <summary>
        /// The returned template runs the lambda once per realized row, so every control and
        /// binding below is created afresh for each item and shares nothing between rows.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid _mainGrid = new Grid { ColumnSpacing = 2, Padding = 5 };

                // Columns are 40 units, the remaining width, and 40 units; nothing is placed in
                // the first column, which keeps the bubble off the left edge.
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                _mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                // Row 0 sizes to the timestamp and row 1 takes the rest for the bubble and avatar.
                _mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                _mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                Label _outMessageTime = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalOptions = LayoutOptions.End
                };
                // The date binds through a string format, so a PostDate such as 3 March at 14:05
                // shows as 03/03/… 02:05 PM.
                _outMessageTime.SetBinding(Label.TextProperty, new Binding("PostDate", BindingMode.Default, null, null, "{0:MM/dd/yyyy hh:mm tt}"));
                _outMessageTime.TextColor = (Color)Application.Current.Resources["PrimaryTextColor"];

                // Grid position arguments are column then row: the time sits above the bubble in
                // the middle column.
                _mainGrid.Children.Add(_outMessageTime, 1, 0);

                CircleImage _userImage = new CircleImage
                {
                    BorderThickness = 1,
                    BorderColor = (Color)Application.Current.Resources["SecondaryColor"],
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                _userImage.WidthRequest = _userImage.HeightRequest = 35;
                _userImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding("UserImage"));
                // The avatar goes in the right column beside the bubble, on the same row.
                _mainGrid.Children.Add(_userImage, 2, 1);

                Frame _outMessageFrame = new Frame()
                {
                    BackgroundColor = (Color)Application.Current.Resources["OutgoingMessageBackgroundColor"],
                    Padding = 10,
                    CornerRadius = 10,
                    HorizontalOptions = LayoutOptions.End,
                    HasShadow = (bool)new OnPlatform<bool> { iOS = false, Android = true },
                };

                StackLayout _outMessageStackLayout = new StackLayout { Orientation = StackOrientation.Vertical, Padding = 0, Margin = 0 };

                Label _repliedUserLabel = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                };
                _repliedUserLabel.SetBinding(Label.TextProperty, new Binding("CreatedBy"));
                _repliedUserLabel.TextColor = Color.Blue;
                _repliedUserLabel.HorizontalOptions = LayoutOptions.End;

                _outMessageStackLayout.Children.Add(_repliedUserLabel);

                StackLayout _outMessageContentLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label _outMessageContent = new Label
                {
                    TextColor = (Color)Application.Current.Resources["OutgoingMessageTextColor"]
                };
                _outMessageContent.SetBinding(Label.TextProperty, new Binding("PostText"));
                _outMessageContent.HorizontalOptions = LayoutOptions.End;
                _outMessageContentLayout.Children.Add(_outMessageContent);

                _outMessageStackLayout.Children.Add(_outMessageContentLayout);

                StackLayout _attachmentFileNameLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Label _outAttachedFileName = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
                // The nested path reads FileName from the item's Post object; the tap below passes
                // that same Post object.
                _outAttachedFileName.SetBinding(Label.TextProperty, new Binding("Post.FileName"));
                _attachmentFileNameLayout.Children.Add(_outAttachedFileName);

                _outMessageStackLayout.Children.Add(_attachmentFileNameLayout);

                Label _viewAttach = new Label
                {
                    Text = (string)Application.Current.Resources["EyeIcon"],
                    FontFamily = "MaterialFontFamily",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 24
                };
                _viewAttach.TextColor = (Color)Application.Current.Resources["PrimaryTextColor"];
                _viewAttach.BackgroundColor = Color.Transparent;

                TapGestureRecognizer _viewAttachTap = new TapGestureRecognizer();
                // The binding source is the page itself, so the command is resolved on the page's
                // BindingContext, not on the row item.
                _viewAttachTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DisplayAttachment", source: this));
                // The parameter has no source, so it comes from the row item's Post property.
                _viewAttachTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Post"));
                _viewAttach.GestureRecognizers.Add(_viewAttachTap);

                // The trigger watches the file name label's text length, so the eye icon is hidden
                // when Value matches, meaning no file name text.
                DataTrigger _noAttachmentTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding
                    {
                        Source = _outAttachedFileName,
                        Path = "Text.Length"
                    },
                    Value = "0"
                };
                _noAttachmentTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                _viewAttach.Triggers.Add(_noAttachmentTrigger);

                _attachmentFileNameLayout.Children.Add(_viewAttach);

                // The frame holds only the vertical stack: author name, text, then the attachment
                // line.
                _outMessageFrame.Content = _outMessageStackLayout;

                // The bubble fills the middle column of the second row, beside the avatar.
                _mainGrid.Children.Add(_outMessageFrame, 1, 1);

                return _mainGrid;
            });
        }
    }
}
