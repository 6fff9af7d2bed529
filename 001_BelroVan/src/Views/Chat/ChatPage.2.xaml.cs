/*
 * Code-behind for the chat page. When the page appears with no visible keyboard, it marks the chat
 * for mock posts, saves the chat, and runs the receive command. On iOS it then scrolls the message
 * list to the last post, and on leaving it sets the keyboard view's suppress-hide flag.
 */
using BelroVan.Controls;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage
    {
        public ChatViewModel ChatViewModel
        {
            // Read from _chatPage's BindingContext on every access, so it works only after
            // InitializeComponent has built that element and a context is set.
            get => (ChatViewModel)_chatPage.BindingContext;
        }
        public ChatPage()
        {
            InitializeComponent();
            
        }

        

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(!ChatViewModel.KeyboardView.KeyboardVisible)
            {
                System.Diagnostics.Debug.WriteLine("_____");
                System.Diagnostics.Debug.WriteLine("Chat Appearing");

                ChatViewModel.Chat.MockPostList = true;
                ChatViewModel.SaveChatToFile();
                ChatViewModel.ReceiveChatMessageCommand.Execute(true);    
            }

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Index Count - 1 is the last post; for 10 posts it scrolls to index 9, aligned to
                // the end and animated.
                MessagesListView.ScrollTo(ChatViewModel.PostList.Count - 1, -1, ScrollToPosition.End, true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Only set here; this class never clears it.
            ChatViewModel.KeyboardView.SuppressHideKeyboard = true;
        }
    }
}
