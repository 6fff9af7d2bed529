/*
 * Draws one chat post as a coloured bubble. Setting Message or Sender rebuilds the whole content
 * through Show, which binds three labels to the post object. Which of the two was set decides the
 * side, the colours and whether the author line shows; if both are set, the one set last decides.
 */
using Xamarin.Forms;

namespace BelroVan.Views.Components
{
    /// <summary>
    /// One post of a chat: set Message for a post this user sent (on the right) or Sender for
    /// one received (on the left, under the name of who wrote it). The post needs CreatedBy,
    /// PostText and PostDate.
    /// </summary>
    public class ChatMessage : ContentView
    {
        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create(nameof(Message), typeof(object), typeof(ChatMessage), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ChatMessage)bindable).Show(newValue, false));

        public static readonly BindableProperty SenderProperty =
            BindableProperty.Create(nameof(Sender), typeof(object), typeof(ChatMessage), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ChatMessage)bindable).Show(newValue, true));

        public object Message
        {
            get => GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        public object Sender
        {
            get => GetValue(SenderProperty);
            set => SetValue(SenderProperty, value);
        }

        /// <summary>
        /// Runs on every change of either property and replaces Content instead of updating it, so
        /// the bubble always matches the latest value and direction.
        /// </summary>
        void Show(object post, bool incoming)
        {
            var createdBy = new Label { FontAttributes = FontAttributes.Bold, IsVisible = incoming };
            createdBy.SetBinding(Label.TextProperty, "CreatedBy");
            var postText = new Label();
            postText.SetBinding(Label.TextProperty, "PostText");
            // The colours come from the app's resources under these keys and follow later changes
            // to those resources.
            postText.SetDynamicResource(Label.TextColorProperty, incoming ? "IncomingMessageTextColor" : "OutgoingMessageTextColor");
            var postDate = new Label { FontSize = 10 };
            // Gives a two-digit month and day, a four-digit year, then a 12-hour time with AM or
            // PM.
            postDate.SetBinding(Label.TextProperty, new Binding("PostDate", stringFormat: "{0:MM/dd/yyyy hh:mm tt}"));

            var bubble = new StackLayout
            {
                Padding = 8,
                HorizontalOptions = incoming ? LayoutOptions.Start : LayoutOptions.End,
                Children = { createdBy, postText, postDate },
                BindingContext = post
            };
            bubble.SetDynamicResource(BackgroundColorProperty, incoming ? "IncomingMessageBackgroundColor" : "OutgoingMessageBackgroundColor");
            Content = bubble;
        }
    }
}
