/*
 * Builds the resources menu by setting MenuTitle and adding label and command pairs to MenuItems,
 * with each command asking NavigationState.navigationCoordinator to open a channel. The Blog,
 * YouTube and Facebook commands call the coordinator without awaiting, and the Twitter command
 * awaits its call. None of these four touches the shared CommandHandlerIsRunning flag, so their
 * taps are never dropped.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;



namespace BelroVan.Views.Resources
{
    /// <summary>
    /// Resources menu; items appear in the order added, with SYBEBEX Academy appended last only for
    /// consultants.
    /// </summary>
    internal class ResourcesMenu_ViewModel : BelroVan.Views.Menu.GenericMenu_ViewModel
    {
        /// <summary>
        /// Each command property builds a new Command per read, so the menu items hold the
        /// instances created here in the constructor.
        /// </summary>
        public ResourcesMenu_ViewModel(NavigationState nav) : base(nav)
        {
            MenuTitle = "Resources";

            MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject()
            {
                item = "Blog",
                command = ShowNews
            });

            MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject()
            {
                item = "YouTube",
                command = ShowYouTube
            });

            MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject()
            {
                item = "Twitter",
                command = ShowTwitter
            });

            MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject()
            {
                item = "Facebook",
                command = ShowFacebook
            });

            if (NavigationState.IsConsultant())
            {
                MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject()
                {
                    item = "SYBEBEX Academy",
                    command = GoToSybebexAcademy
                });
            }
        }

        public ICommand ShowNews
        {
            // The coordinator call is not awaited, so the command's delegate finishes as soon as
            // the call returns.
            get => new Command(() => {
                NavigationState.navigationCoordinator.DisplayBlog();
            });
        }

        public ICommand ShowVideos
        {
            get => new Command(() =>
            {
            });
        }

        public ICommand ShowYouTube
        {
            get => new Command(() =>
            {
                NavigationState.navigationCoordinator.DisplayYouTubeChannel();
            });
        }

        public ICommand ShowTwitter
        {
            // Awaited, unlike the Blog, YouTube and Facebook calls, but with no
            // CommandHandlerIsRunning guard, so overlapping taps each start their own call.
            get => new Command(async () =>
            {
                await NavigationState.navigationCoordinator.DisplayTwitter();
            });
        }

        public ICommand ShowFacebook
        {
            get => new Command(() =>
            {
                // The page argument is a fixed string literal, passed to DisplayFacebook
                // unchanged.
                NavigationState.navigationCoordinator.DisplayFacebook("FACEBOOK_PAGE_ID");
            });
        }

        public ICommand GoToSybebexAcademy
        {
            get => new Command(async () =>
            {
                // Only this command on the resources menu uses the guard; the flag is cleared only
                // if DisplaySybebexAcademy completes without throwing.
                if (CommandHandlerIsRunning)
                {
                    return;
                }
                CommandHandlerIsRunning = true;
                await NavigationState.navigationCoordinator.DisplaySybebexAcademy();
                CommandHandlerIsRunning = false;
            });
        }
    }
}
