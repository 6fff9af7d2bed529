/*
 * Builds, in code, the list-cell template for chat messages from other users, and resolves its
 * colors and icon text through a page-then-application resource lookup. Each cell is a grid with
 * the post date above a rounded bubble, the sender's avatar to the left and an empty right column.
 * The bubble holds the sender name, the text and an attachment row. Tapping the attachment icon
 * runs the page view model's DisplayAttachment command with the item's Post. A trigger hides the
 * icon when the file-name label's text length is "0".
 */
using BelroVan.Controls;
using BelroVan.Models;
using BelroVan.Services;
using BelroVan.Views.Components;
using BelroVan.Views.Messaging;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Chat
{
    public partial class ChatPage: ContentPage
    {
        private DataTemplate CreateIncomingMessageTemplate()
        {
            // The factory runs once per realized cell, so every cell gets its own controls, and
            // FindResource is called again for each one.
            return new DataTemplate(() =>
            {
                // The two fixed 40-unit side columns keep the bubble from reaching either edge.
                // The left one holds the avatar. The right one stays empty.
                var grid = new Grid
                {
                    ColumnSpacing = 2,
                    Padding = new Thickness(5),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(40) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(40) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };

                var postDateLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    TextColor = (Color)FindResource("PrimaryTextColor")
                };
                Grid.SetRow(postDateLabel, 0);
                Grid.SetColumn(postDateLabel, 1);
                // The format uses a 12-hour clock with an AM/PM designator. The culture comes from
                // the binding's default conversion.
                postDateLabel.SetBinding(Label.TextProperty, new Binding("PostDate", stringFormat: "{0:MM/dd/yyyy hh:mm tt}"));
                grid.Children.Add(postDateLabel);

                var userImage = new CircleImage
                {
                    HeightRequest = 35,
                    WidthRequest = 35,
                    BorderThickness = 1f,
                    BorderColor = (Color)FindResource("SecondaryColor"),
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(userImage, 1);
                Grid.SetColumn(userImage, 0);
                userImage.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding("UserImage"));
                grid.Children.Add(userImage);

                // The shadow is enabled only when running on Android.
                var messageFrame = new Frame
                {
                    CornerRadius = 10f,
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(10),
                    BackgroundColor = (Color)FindResource("IncomingMessageBackgroundColor"),
                    HasShadow = Device.RuntimePlatform == Device.Android
                };
                Grid.SetRow(messageFrame, 1);
                Grid.SetColumn(messageFrame, 1);

                var messageStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0)
                };

                var createdByLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    TextColor = Color.Green
                };
                createdByLabel.SetBinding(Label.TextProperty, new Binding("CreatedBy"));
                messageStack.Children.Add(createdByLabel);

                var textStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                var postTextLabel = new Label
                {
                    TextColor = (Color)FindResource("IncomingMessageTextColor")
                };
                postTextLabel.SetBinding(Label.TextProperty, new Binding("PostText"));
                textStack.Children.Add(postTextLabel);
                messageStack.Children.Add(textStack);

                var attachmentStack = new StackLayout { Orientation = StackOrientation.Horizontal };

                // The attachment trigger below binds to this label's text, so the icon's
                // visibility depends on the file name this label shows.
                var attachedFileNameLabel = new Label
                {
                    StyleId = "_inAttachedFileName",
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                // The path goes through the item's Post object, the same object passed as the
                // command parameter below.
                attachedFileNameLabel.SetBinding(Label.TextProperty, new Binding("Post.FileName"));
                attachmentStack.Children.Add(attachedFileNameLabel);

                var attachmentIcon = new Label
                {
                    Text = (string)FindResource("Save"),
                    FontFamily = "MaterialFontFamily",
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 24,
                    TextColor = (Color)FindResource("PrimaryTextColor"),
                    BackgroundColor = Color.Transparent
                };

                var attachmentTap = new TapGestureRecognizer();
                // The source is the page rather than the cell, so the path resolves against the
                // page's BindingContext. Without it, the command would be looked up on the message
                // item.
                attachmentTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DisplayAttachment", source: this));
                // The command receives the item's Post, whose FileName is shown beside the icon.
                attachmentTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Post"));
                attachmentIcon.GestureRecognizers.Add(attachmentTap);

                // The trigger's value is given as the string "0", which the trigger compares with
                // the bound length to hide the icon when no file name is shown.
                var noAttachmentTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Text.Length", source: attachedFileNameLabel),
                    Value = "0"
                };
                noAttachmentTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                attachmentIcon.Triggers.Add(noAttachmentTrigger);

                attachmentStack.Children.Add(attachmentIcon);
                messageStack.Children.Add(attachmentStack);

                messageFrame.Content = messageStack;
                grid.Children.Add(messageFrame);

                return grid;
            });
        }

        /// <summary>
        /// Keys defined on the page win over application-wide ones with the same name.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // The ResourceDictionary indexer throws when the key is also missing from the
            // application resources, so an unknown key fails while a cell is being built.
            return Application.Current.Resources[key];
        }
    }
}
