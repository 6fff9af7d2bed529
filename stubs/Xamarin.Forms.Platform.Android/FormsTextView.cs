// Stand-in for the phone's screen: a text view of the current Xamarin.Forms page. It shows the page's
// title, its title view and its visible labels, buttons, entries, pickers, switches, list and table rows, numbered,
// and any alert, action sheet or prompt with its choices; it takes typed actions (tap, type, pick,
// toggle, answer, back) and does them through the same calls the Android renderers make. Pages that
// come on screen are sent Appearing, pages that leave it Disappearing, as on a phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class FormsTextView
    {
        public const string Help = "commands: tap N | type N text | pick N choice | toggle N | answer choice | back | quit";

        sealed class Item
        {
            public string Kind;
            public Action Tap;
            public Action<string> Type;
            public Action<string> Pick;
            public Action Toggle;
        }

        static readonly object subscriber = new object();
        static readonly List<Item> items = new List<Item>();
        static readonly List<object> dialogs = new List<object>();
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static List<Page> shown = new List<Page>();
        static FormsAppCompatActivity activity;

        internal static void Attach(FormsAppCompatActivity formsActivity)
        {
            activity = formsActivity;
            // No Android dialog opens: each alert, action sheet and prompt waits in dialogs until
            // answer or back sets its result, so the page code awaiting it stays suspended until
            // then. Unsubscribing first keeps a second Attach from queuing each dialog twice.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) => dialogs.Add(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) => dialogs.Add(args));
        }

        /// <summary>The screen as text; from another thread it is read on the main thread.</summary>
        public static string Show()
        {
            return OnMain(Render);
        }

        /// <summary>Does one typed action; returns null when done, else what went wrong.</summary>
        public static string Do(string command)
        {
            return OnMain(() => Act(command));
        }

        /// <summary>
        /// Runs the main looper on this thread, printing the screen whenever it changes and doing the
        /// lines read from input one by one, each once the screen before it has been shown.
        /// </summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Looper looper = Looper.MainLooper;
            var handler = new Handler(looper);
            var ready = new SemaphoreSlim(0);
            string last = null;
            bool waiting = true;
            looper.Idle += () =>
            {
                string screen = Render();
                if (screen != last)
                {
                    output.Write(screen + "> ");
                    output.Flush();
                    last = screen;
                }
                if (waiting && Application.Current?.MainPage != null)
                {
                    waiting = false;
                    ready.Release();
                }
            };
            var reader = new Thread(() =>
            {
                ready.Wait();
                string line;
                while ((line = input.ReadLine()) != null && line.Trim() != "quit")
                {
                    string command = line;
                    handler.Post(() =>
                    {
                        string error = Act(command);
                        output.WriteLine(error ?? "");
                        last = null;
                        waiting = true;
                    });
                    ready.Wait();
                }
                handler.Post(looper.Quit);
            }) { IsBackground = true };
            output.WriteLine(Help);
            reader.Start();
            Looper.Loop();
        }

        static T OnMain<T>(Func<T> func)
        {
            if (Looper.MyLooper() != null)
            {
                return func();
            }
            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                // If the main looper is not running, as before Run starts it, a call from another
                // thread gives up after 30 seconds with a TimeoutException.
                if (!done.Wait(TimeSpan.FromSeconds(30)))
                {
                    throw new TimeoutException("The main looper did not run the request.");
                }
            }
            error?.Throw();
            return result;
        }

        static string Render()
        {
            items.Clear();
            Page main = Application.Current?.MainPage;
            if (main == null)
            {
                return "(starting)\n";
            }
            IReadOnlyList<Page> modals = main.Navigation.ModalStack;
            EnablePlatform(main);
            foreach (Page modal in modals)
            {
                EnablePlatform(modal);
            }

            var chain = new List<Page>();
            for (Page page = modals.LastOrDefault() ?? main; page != null;)
            {
                chain.Add(page);
                // A FlyoutPage leads only to its Detail, so the flyout's own page is never listed,
                // though a phone lets the user open it.
                page = page is NavigationPage nav ? nav.CurrentPage : page is TabbedPage tabs ? tabs.CurrentPage : page is FlyoutPage flyout ? flyout.Detail : null;
            }
            foreach (Page old in Enumerable.Reverse(shown))
            {
                if (!chain.Contains(old))
                {
                    old.SendDisappearing();
                }
            }
            foreach (Page page in chain)
            {
                // Page ignores SendAppearing once it has appeared and has not disappeared since,
                // so repeating it on each render raises Appearing only for newly shown pages.
                page.SendAppearing();
            }
            shown = chain;

            Page leaf = chain[chain.Count - 1];
            var sb = new StringBuilder();
            sb.AppendLine("== " + (string.IsNullOrEmpty(leaf.Title) ? leaf.GetType().Name : leaf.Title) + " ==");
            foreach (TabbedPage tabbed in chain.OfType<TabbedPage>())
            {
                foreach (Page child in tabbed.Children)
                {
                    Page tab = child;
                    Add(sb, "", "tab", tab.Title + (tab == tabbed.CurrentPage ? " *" : ""), new Item { Tap = () => tabbed.CurrentPage = tab });
                }
            }
            foreach (ToolbarItem tool in chain.SelectMany(p => p.ToolbarItems))
            {
                Add(sb, "", "tool", tool.Text + Disabled(tool.IsEnabled), new Item { Tap = ((IMenuItemController)tool).Activate });
            }
            foreach (View titleView in chain.Select(NavigationPage.GetTitleView).Where(v => v != null))
            {
                Walk(titleView, sb, "", false);
            }
            if (leaf.IsBusy)
            {
                sb.AppendLine("    (busy)");
            }
            foreach (Element child in ((IElementController)leaf).LogicalChildren)
            {
                Walk(child, sb, "", false);
            }
            foreach (object dialog in dialogs)
            {
                switch (dialog)
                {
                    case AlertArguments alert:
                        sb.AppendLine("-- alert: " + alert.Title + " --").AppendLine("    " + alert.Message);
                        sb.AppendLine("    choices: " + string.Join(" | ", new[] { alert.Accept, alert.Cancel }.Where(c => c != null)));
                        break;
                    case ActionSheetArguments sheet:
                        sb.AppendLine("-- choose: " + sheet.Title + " --").AppendLine("    choices: " + string.Join(" | ", SheetChoices(sheet)));
                        break;
                    case PromptArguments prompt:
                        sb.AppendLine("-- prompt: " + prompt.Title + " --").AppendLine("    " + prompt.Message);
                        sb.AppendLine("    answer with text (" + prompt.Accept + "), or back (" + prompt.Cancel + ")");
                        break;
                }
            }
            return sb.ToString();
        }

        static void EnablePlatform(Page page)
        {
            page.IsPlatformEnabled = true;
            foreach (Page child in ((IElementController)page).LogicalChildren.OfType<Page>())
            {
                EnablePlatform(child);
            }
        }

        static void Add(StringBuilder sb, string indent, string kind, string text, Item item)
        {
            item.Kind = kind;
            items.Add(item);
            sb.AppendLine(indent + items.Count.ToString().PadLeft(3) + " [" + kind + "] " + text);
        }

        static string Disabled(bool enabled)
        {
            return enabled ? "" : " (disabled)";
        }

        static TapGestureRecognizer TapOf(Element element)
        {
            return (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
        }

        /// <summary>A tap goes to the nearest tap gesture of the element or of the views around it.</summary>
        static Action TapUp(Element element)
        {
            for (Element e = element; e != null && !(e is Page); e = e.Parent)
            {
                TapGestureRecognizer tap = TapOf(e);
                if (tap != null)
                {
                    var view = (View)e;
                    return () => tap.SendTapped(view);
                }
            }
            return null;
        }

        /// <summary>A tap on a row whose own view has no tap gesture lands on the outermost one inside it.</summary>
        static Action TapIn(View row)
        {
            var level = new List<Element> { row };
            while (level.Count > 0)
            {
                Element found = level.FirstOrDefault(e => TapOf(e) != null);
                if (found != null)
                {
                    return TapUp(found);
                }
                level = level.Where(e => !(e is VisualElement ve) || ve.IsVisible).SelectMany(e => ((IElementController)e).LogicalChildren).ToList();
            }
            return null;
        }

        static void Focused(VisualElement element, bool focused)
        {
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
        }

        /// <summary>Typing focuses the field, puts in the text and leaves the field, as a finger does.</summary>
        static Action<string> Typing(VisualElement element, BindableProperty property)
        {
            // Unlike typing through the Android renderer, the whole text is set in one step, so
            // TextChanged fires once, and no Completed or search event is sent.
            return text =>
            {
                Focused(element, true);
                element.SetValue(property, text);
                Focused(element, false);
            };
        }

        static string Texts(Element element)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (e is VisualElement ve && !ve.IsVisible)
                {
                    return;
                }
                if (e is Label label && !string.IsNullOrWhiteSpace(LabelText(label)))
                {
                    texts.Add(LabelText(label).Trim());
                }
                foreach (Element child in ((IElementController)e).LogicalChildren)
                {
                    Collect(child);
                }
            }
            Collect(element);
            return string.Join(" | ", texts);
        }

        static string LabelText(Label label)
        {
            return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
        }

        /// <summary>
        /// Adds the element's lines. Inside a list row or a tappable view (summarised), labels are not
        /// listed one by one: the row's line already carries their text.
        /// </summary>
        static void Walk(Element element, StringBuilder sb, string indent, bool summarised)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case Label label:
                    if (!summarised && !string.IsNullOrEmpty(LabelText(label)))
                    {
                        Add(sb, indent, TapOf(label) != null ? "link" : "label", LabelText(label), new Item { Tap = TapUp(label) });
                    }
                    return;
                case Button button:
                    Add(sb, indent, "button", button.Text + Disabled(button.IsEnabled), new Item { Tap = ((IButtonController)button).SendClicked });
                    return;
                case ImageButton imageButton:
                    Add(sb, indent, "button", imageButton.Source?.ToString() + Disabled(imageButton.IsEnabled), new Item { Tap = ((IButtonController)imageButton).SendClicked });
                    return;
                case Entry entry:
                    Add(sb, indent, "entry", entry.Placeholder + ": " + (entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + Disabled(entry.IsEnabled),
                        new Item { Type = Typing(entry, Entry.TextProperty), Tap = TapUp(entry) });
                    return;
                case Editor editor:
                    Add(sb, indent, "editor", editor.Placeholder + ": " + editor.Text, new Item { Type = Typing(editor, Editor.TextProperty) });
                    return;
                case SearchBar search:
                    Add(sb, indent, "search", search.Placeholder + ": " + search.Text, new Item { Type = Typing(search, SearchBar.TextProperty) });
                    return;
                case Picker picker:
                    Add(sb, indent, "picker", picker.Title + ": " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)")
                        + "  (choices: " + string.Join(", ", picker.Items) + ")", new Item { Pick = choice => picker.SelectedIndex = Choose(picker.Items, choice) });
                    return;
                case DatePicker date:
                    // Set straight from the text, parsed in the current culture, with no date
                    // dialog; text that does not parse comes back from Act as an error.
                    Add(sb, indent, "date", date.Date.ToString("yyyy-MM-dd"), new Item { Type = text => date.Date = DateTime.Parse(text) });
                    return;
                case TimePicker time:
                    Add(sb, indent, "time", time.Time.ToString(@"hh\:mm"), new Item { Type = text => time.Time = TimeSpan.Parse(text) });
                    return;
                case Switch toggle:
                    Add(sb, indent, "switch", toggle.IsToggled ? "on" : "off", new Item { Toggle = () => toggle.IsToggled = !toggle.IsToggled });
                    return;
                case CheckBox check:
                    Add(sb, indent, "check", check.IsChecked ? "on" : "off", new Item { Toggle = () => check.IsChecked = !check.IsChecked });
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                    {
                        sb.AppendLine(indent + "    (busy)");
                    }
                    return;
                case Image image:
                    if (TapOf(image) != null)
                    {
                        Add(sb, indent, "tap", image.Source?.ToString(), new Item { Tap = TapUp(image) });
                    }
                    return;
                case ListView list:
                    WalkChildren(list, sb, indent, summarised);
                    WalkListRows(list, sb, indent);
                    return;
                case TableView table:
                    foreach (TableSection section in table.Root)
                    {
                        sb.AppendLine(indent + "-- " + section.Title + " --");
                        foreach (Cell cell in section)
                        {
                            Cell tapped = cell;
                            WalkCell(cell, sb, indent, () => typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tapped, null));
                        }
                    }
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView, sb, indent);
                    return;
            }
            if (!summarised && element is View container && TapOf(container) != null)
            {
                Add(sb, indent, "tap", Texts(container), new Item { Tap = TapUp(container) });
                summarised = true;
            }
            WalkChildren(element, sb, indent, summarised);
        }

        static void WalkChildren(Element element, StringBuilder sb, string indent, bool summarised)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, sb, indent, summarised);
            }
        }

        static void WalkListRows(ListView list, StringBuilder sb, string indent)
        {
            var controller = (IListViewController)list;
            ITemplatedItemsList<Cell> rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var top = (IReadOnlyList<Cell>)rows;
            for (int i = 0; i < top.Count; i++)
            {
                int index = i;
                if (!list.IsGroupingEnabled)
                {
                    WalkCell(top[i], sb, indent, () => controller.NotifyRowTapped(index, top[index]));
                    continue;
                }
                sb.AppendLine(indent + "-- " + controller.GetDisplayTextFromGroup(rows.GetGroup(i).BindingContext) + " --");
                var group = (IReadOnlyList<Cell>)rows.GetGroup(i);
                for (int j = 0; j < group.Count; j++)
                {
                    int inGroup = j;
                    WalkCell(group[j], sb, indent, () => controller.NotifyRowTapped(index, inGroup, group[inGroup]));
                }
            }
        }

        static void WalkCell(Cell cell, StringBuilder sb, string indent, Action tap)
        {
            switch (cell)
            {
                case SwitchCell switchCell:
                    Add(sb, indent, "switch", switchCell.Text + ": " + (switchCell.On ? "on" : "off"), new Item { Toggle = () => switchCell.On = !switchCell.On, Tap = tap });
                    break;
                case EntryCell entryCell:
                    Add(sb, indent, "entry", entryCell.Label + ": " + entryCell.Text, new Item { Type = text => entryCell.Text = text, Tap = tap });
                    break;
                case TextCell textCell:
                    Add(sb, indent, "row", textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " - " + textCell.Detail), new Item { Tap = tap });
                    break;
                case ViewCell viewCell when viewCell.View != null && viewCell.View.IsVisible:
                    Add(sb, indent, "row", Texts(viewCell.View), new Item { Tap = tap });
                    Walk(viewCell.View, sb, indent + "    ", true);
                    break;
            }
        }

        /// <summary>
        /// CollectionView and CarouselView rows: each item's view is made once from the item template. A tap
        /// gesture in the row takes the tap before the row's selection, as on a phone.
        /// </summary>
        static void WalkItems(ItemsView itemsView, StringBuilder sb, string indent)
        {
            Dictionary<object, View> views = itemViews.GetOrCreateValue(itemsView);
            IEnumerable source = itemsView.ItemsSource;
            bool any = false;
            foreach (object item in source ?? Array.Empty<object>())
            {
                any = true;
                // Views are kept per item for as long as the ItemsView lives, rather than recycled
                // as rows scroll on a phone.
                if (!views.TryGetValue(item, out View view))
                {
                    DataTemplate template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
                    view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    view.Parent = itemsView;
                    views[item] = view;
                }
                object selected = item;
                Action tap = null;
                if (itemsView is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                {
                    tap = () => selectable.SelectedItem = selected;
                }
                Add(sb, indent, "row", Texts(view), new Item { Tap = TapUp(view) ?? TapIn(view) ?? tap });
                Walk(view, sb, indent + "    ", true);
            }
            if (!any && itemsView.EmptyView != null)
            {
                if (itemsView.EmptyView is View empty)
                {
                    Walk(empty, sb, indent, false);
                }
                else
                {
                    sb.AppendLine(indent + "    " + itemsView.EmptyView);
                }
            }
        }

        static IEnumerable<string> SheetChoices(ActionSheetArguments sheet)
        {
            return (sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(c => c != null);
        }

        /// <summary>A choice by its number (from 1) or by its text.</summary>
        static int Choose(IList<string> choices, string choice)
        {
            if (int.TryParse(choice, out int number) && number >= 1 && number <= choices.Count)
            {
                return number - 1;
            }
            // For choices Red and Green, "2" and "green" both give 1; "3" matches neither and
            // throws.
            int index = choices.ToList().FindIndex(c => string.Equals(c, choice, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new ArgumentException("choose one of: " + string.Join(" | ", choices));
            }
            return index;
        }

        static string Act(string command)
        {
            // The command splits into at most three words: "type 3 hello world" gives type, 3 and
            // "hello world", so typed text keeps its spaces.
            string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }
            try
            {
                switch (words[0])
                {
                    case "back":
                        Back();
                        return null;
                    case "answer":
                        return Answer(words.Length > 1 ? command.Trim().Substring(6).Trim() : "");
                }
                if (words.Length < 2 || !int.TryParse(words[1], out int number) || number < 1 || number > items.Count)
                {
                    return words.Length < 2 ? Help : "no item " + words[1];
                }
                Item item = items[number - 1];
                string rest = words.Length > 2 ? words[2] : "";
                Action action = words[0] switch
                {
                    "tap" => item.Tap ?? item.Toggle,
                    "type" => item.Type == null ? null : () => item.Type(rest),
                    "pick" => item.Pick == null ? null : () => item.Pick(rest),
                    "toggle" => item.Toggle,
                    _ => null,
                };
                if (action == null)
                {
                    return words[0] + " does not apply to " + number + " [" + item.Kind + "]";
                }
                action();
                return null;
            }
            catch (Exception e)
            {
                return "error: " + e.Message;
            }
        }

        static void Back()
        {
            object dialog = dialogs.LastOrDefault();
            switch (dialog)
            {
                case AlertArguments alert:
                    // Back cancels the newest dialog: an alert answers false, an action sheet its
                    // Cancel text, which may be null, and a prompt null.
                    Close(dialog, () => alert.Result.TrySetResult(false));
                    return;
                case ActionSheetArguments sheet:
                    Close(dialog, () => sheet.SetResult(sheet.Cancel));
                    return;
                case PromptArguments prompt:
                    Close(dialog, () => prompt.SetResult(null));
                    return;
            }
            activity?.OnBackPressed();
        }

        static string Answer(string choice)
        {
            switch (dialogs.LastOrDefault())
            {
                case AlertArguments alert:
                    var alertChoices = new[] { alert.Accept, alert.Cancel }.Where(c => c != null).ToList();
                    string picked = alertChoices[Choose(alertChoices, choice)];
                    Close(alert, () => alert.Result.TrySetResult(picked == alert.Accept));
                    return null;
                case ActionSheetArguments sheet:
                    var sheetChoices = SheetChoices(sheet).ToList();
                    string chosen = sheetChoices[Choose(sheetChoices, choice)];
                    Close(sheet, () => sheet.SetResult(chosen));
                    return null;
                case PromptArguments prompt:
                    Close(prompt, () => prompt.SetResult(choice));
                    return null;
            }
            return "nothing to answer";
        }

        static void Close(object dialog, Action setResult)
        {
            dialogs.Remove(dialog);
            setResult();
        }
    }
}
