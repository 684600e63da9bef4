// Stand-in for the phone and the Xamarin.Forms Android platform: one UI loop runs the app, the page
// on top is shown as text with what can be tapped or typed into numbered, and each line read is a
// command. Dialogs are printed, and the next line answers them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Octane.Xamarin.Forms.VideoPlayer;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsConsole
{
    public static class Phone
    {
        private const string Help = "commands: N (tap), type N text, back, copy text, cancel, look, quit";
        private static readonly Queue<Action<string>> dialogs = new Queue<Action<string>>();
        private static readonly List<Action<string>> targets = new List<Action<string>>();
        private static readonly ConditionalWeakTable<object, View> itemViews = new ConditionalWeakTable<object, View>();
        private static readonly ConditionalWeakTable<WebView, object> loadedWebViews = new ConditionalWeakTable<WebView, object>();
        private static BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private static TextWriter output = Console.Out;
        private static Application app;
        private static Page shownPage;
        private static string lastScreen;

        internal static Thread UiThread { get; private set; }
        internal static bool Running { get; set; }

        public static void Init()
        {
            var services = new PlatformServices();
            Device.PlatformServices = services;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
            // On the phone an alert is a native dialog. Here it is printed, and the next input
            // line answers it by button text, ignoring case, or by number; any other answer counts
            // as the cancel button.
            MessagingCenter.Subscribe<Page, AlertArguments>(services, Page.AlertSignalName, (page, a) =>
                Ask($"** {a.Title}: {a.Message}", new[] { a.Accept, a.Cancel }, choice => a.SetResult(choice != null && choice == a.Accept)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(services, Page.ActionSheetSignalName, (page, a) =>
                Ask($"** {a.Title}", a.Buttons.Append(a.Destruction).Append(a.Cancel).ToArray(), a.SetResult));
            MessagingCenter.Subscribe<Page, PromptArguments>(services, Page.PromptSignalName, (page, a) =>
                Ask($"** {a.Title}: {a.Message} ({a.Placeholder}; type the answer)", null, a.SetResult));
        }

        /// <summary>
        /// Runs the app on this thread until quit or the end of input; what the app and the
        /// stand-ins print goes to output.
        /// </summary>
        public static void Run(Application application, TextReader input = null, TextWriter output = null)
        {
            Phone.output = output ?? Console.Out;
            Console.SetOut(Phone.output);
            input = input ?? Console.In;
            var commands = queue = new BlockingCollection<Action>();
            app = application;
            UiThread = Thread.CurrentThread;
            Running = true;
            shownPage = null;
            lastScreen = null;
            dialogs.Clear();
            while (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                app.MainPage.Navigation.PopPopupAsync();
            }
            SynchronizationContext.SetSynchronizationContext(new UiContext(commands));
            new Thread(() =>
            {
                for (string line; (line = input.ReadLine()) != null;)
                {
                    string command = line.Trim();
                    commands.Add(() => Command(command));
                }
                commands.Add(() => Running = false);
            }) { IsBackground = true }.Start();

            app.SendStart();
            // A selected tab appears at once, as on the phone.
            if (app.MainPage is TabbedPage main)
            {
                main.CurrentPageChanged += (sender, e) => Show();
            }
            while (Running)
            {
                // Unlike the phone, which redraws each frame, this loop prints the screen only
                // when no command is waiting, so several queued updates show as one screen.
                if (!commands.TryTake(out Action action))
                {
                    Show();
                    action = commands.Take();
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // An exception from any action is printed and the loop goes on, whereas on the
                    // phone an unhandled exception ends the app.
                    Phone.output.WriteLine($"(error) {e.Message}");
                }
            }
        }

        internal static void Post(Action action)
        {
            queue.Add(action);
        }

        private static void Ask(string question, string[] options, Action<string> answer)
        {
            options = options?.Where(o => o != null).ToArray();
            output.WriteLine(options == null ? question : question + "  " + string.Join("  ", options.Select((o, i) => $"[{i + 1}] {o}")));
            dialogs.Enqueue(line => answer(options == null ? line
                : options.FirstOrDefault(o => o.Equals(line, StringComparison.OrdinalIgnoreCase))
                  ?? (int.TryParse(line, out int n) && n > 0 && n <= options.Length ? options[n - 1] : null)));
        }

        private static void Command(string line)
        {
            if (dialogs.Count > 0)
            {
                dialogs.Dequeue()(line);
                return;
            }
            Show();
            string[] words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "type":
                    string[] typed = rest.Split(' ', 2);
                    if (!Target(typed[0], typed.Length > 1 ? typed[1] : string.Empty))
                    {
                        output.WriteLine(Help);
                    }
                    break;
                case "back":
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        app.MainPage.Navigation.PopPopupAsync();
                    }
                    else if (app.MainPage.Navigation.ModalStack.Count > 0)
                    {
                        app.MainPage.Navigation.PopModalAsync();
                    }
                    break;
                case "copy":
                    Clipboard.SetTextAsync(rest);
                    break;
                case "cancel":
                    ProgressDialog.Open?.Cancel();
                    break;
                case "look":
                    lastScreen = null;
                    break;
                case "quit":
                    Running = false;
                    break;
                default:
                    if (!Target(words[0], null))
                    {
                        output.WriteLine(Help);
                    }
                    break;
            }
        }

        private static bool Target(string number, string text)
        {
            if (!int.TryParse(number, out int n) || n < 1 || n > targets.Count)
            {
                return false;
            }
            targets[n - 1](text);
            return true;
        }

        /// <summary>
        /// Sends Appearing and Disappearing when the page under the popups changes (popups leave it
        /// as it is), and prints the screen when its text changed.
        /// </summary>
        private static void Show()
        {
            Page under = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            Page page = under is TabbedPage tabs ? tabs.CurrentPage : under;
            if (page != shownPage)
            {
                shownPage?.SendDisappearing();
                shownPage = page;
                // No renderer exists here, so pages are marked platform-enabled at this point; on
                // the phone, renderers do this when they are created.
                under.IsPlatformEnabled = page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            Page top = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? under;
            top.IsPlatformEnabled = true;
            targets.Clear();
            var screen = new StringBuilder();
            Walk(top, screen, string.Empty);
            if (screen.ToString() != lastScreen)
            {
                lastScreen = screen.ToString();
                output.Write($"======\n{lastScreen}------\n");
            }
        }

        private static void Walk(Element element, StringBuilder screen, string indent)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            void Line(string text) => screen.Append(indent).Append(text).Append('\n');
            if (element is View view && view.GetType().Assembly != typeof(View).Assembly)
            {
                Line($"[{view.GetType().Name}]");
            }
            if (element is View tapped && tapped.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
            {
                Line(Tap(() => tap.SendTapped(tapped)) + "tap:");
                indent += "  ";
            }
            switch (element)
            {
                case TabbedPage tabs:
                    Line(string.Join("  ", tabs.Children.Select(page => Tap(() => tabs.CurrentPage = page) + page.Title + (page == tabs.CurrentPage ? " *" : ""))));
                    Walk(tabs.CurrentPage, screen, indent);
                    break;
                case ContentPage page:
                    Line($"# {page.Title ?? page.GetType().Name}");
                    Walk(page.Content, screen, indent);
                    break;
                case Label label:
                    Line(label.Text ?? label.FormattedText?.ToString());
                    break;
                case Button button:
                    Line(Tap(button.SendClicked) + button.Text + Picture(button.ImageSource));
                    break;
                case ImageButton imageButton:
                    Line(Tap(imageButton.SendClicked) + Picture(imageButton.Source));
                    break;
                case Entry entry:
                    // Typing replaces the whole text at once, with none of the per-key changes a
                    // keyboard makes. A tap passes null and leaves the text unchanged.
                    targets.Add(text => entry.Text = text ?? entry.Text);
                    Line($"[{targets.Count}] entry: {entry.Text} ({entry.Placeholder})");
                    break;
                case Image image when image.Source != null:
                    Line(Picture(image.Source).Trim());
                    break;
                case ActivityIndicator busy when busy.IsRunning:
                    Line("(busy)");
                    break;
                case SegmentedControl.FormsPlugin.Abstractions.SegmentedControl segments:
                    Line(string.Join("  ", segments.Children.Select((option, i) => Tap(() => segments.SelectedSegment = i) + option.Text + (i == segments.SelectedSegment ? " *" : ""))));
                    break;
                case VideoPlayer player:
                    Line($"(video {player.Source?.File})");
                    break;
                case WebView web:
                    Load(web);
                    Line($"(web {(web.Source as UrlWebViewSource)?.Url})");
                    break;
                case ItemsView items:
                    // Every item is listed, with no scrolling or recycling. Each item keeps one
                    // view, made from the template the first time it is shown, so that view's
                    // state lasts across screens.
                    foreach (object item in items.ItemsSource ?? Array.Empty<object>())
                    {
                        Line(items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None
                            ? Tap(() => selectable.SelectedItem = item) + "item:" : "item:");
                        Walk(ItemView(items, item), screen, indent + "  ");
                    }
                    break;
                case Layout layout:
                    foreach (Element child in layout.Children)
                    {
                        Walk(child, screen, indent);
                    }
                    break;
            }
        }

        private static string Tap(Action action)
        {
            targets.Add(text => action());
            return $"[{targets.Count}] ";
        }

        private static string Picture(ImageSource source)
        {
            string name = (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString();
            return name == null ? string.Empty : $" (image {name})";
        }

        private static View ItemView(ItemsView items, object item)
        {
            return itemViews.GetValue(item, key =>
            {
                DataTemplate template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                var view = (View)template.CreateContent();
                view.BindingContext = item;
                return view;
            });
        }

        /// <summary>
        /// Loads a web view's page once, answers document.body.innerHTML with its body and raises
        /// Navigated.
        /// </summary>
        private static async void Load(WebView web)
        {
            // A web view loads only once, from the source it has when first shown; later changes
            // to Source load nothing.
            if (loadedWebViews.TryGetValue(web, out _))
            {
                return;
            }
            loadedWebViews.Add(web, null);
            string html = (web.Source as HtmlWebViewSource)?.Html;
            var result = WebNavigationResult.Success;
            try
            {
                if (web.Source is UrlWebViewSource url)
                {
                    html = await new HttpClient().GetStringAsync(url.Url);
                }
            }
            catch (HttpRequestException)
            {
                result = WebNavigationResult.Failure;
            }
            Match body = Regex.Match(html ?? string.Empty, "<body[^>]*>(.*)</body>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            var controller = (IWebViewController)web;
            // Only document.body.innerHTML gets an answer. Any other script returns null, whereas
            // a phone web view would run it.
            controller.EvaluateJavaScriptRequested += script => Task.FromResult(script == "document.body.innerHTML" ? (body.Success ? body.Groups[1].Value : html) : null);
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, (web.Source as UrlWebViewSource)?.Url, result));
        }

        /// <summary>
        /// Awaits come back to the UI loop of the run that they started in.
        /// </summary>
        private class UiContext : SynchronizationContext
        {
            private readonly BlockingCollection<Action> commands;

            public UiContext(BlockingCollection<Action> commands)
            {
                this.commands = commands;
            }

            public override void Post(SendOrPostCallback callback, object state)
            {
                commands.Add(() => callback(state));
            }
        }
    }
}
