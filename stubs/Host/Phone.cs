// The phone stand-in (stubs/Host): no Android or iOS runtime is served here, so this does the phone's
// part for the app: Xamarin.Forms' start on this machine, the app's start, and Xamarin.Forms'
// renderers as a text screen driven by typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microcharts.Forms;
using MobileApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace MobileApp.Host
{
    public class Phone
    {
        private static readonly MainLoop Loop = new MainLoop();
        private static Phone _current;
        private readonly TextWriter _out;
        private readonly List<View> _actions = new List<View>();
        private readonly Queue<AlertArguments> _questions = new Queue<AlertArguments>();
        private Page _shown;

        /// <summary>Every alert raised, as "title: message".</summary>
        public List<string> Alerts { get; } = new List<string>();

        /// <summary>Exceptions that escaped the app.</summary>
        public List<Exception> Crashes { get; } = new List<Exception>();

        public App App { get; private set; }

        private Phone(TextWriter output) => _out = output;

        /// <summary>
        /// Loads the app as the phone does: Forms' start, new App(), then the start event. A server
        /// address, where given, is stored first as the app's ConnectionUrl.
        /// </summary>
        public static Phone Start(string serverUrl = null, TextWriter output = null)
        {
            Loop.ThreadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(Loop);
            if (_current == null)
            {
                Device.PlatformServices = new HostPlatformServices(Loop);
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                Registrar.RegisterAll(new Type[0]);
                // Subscribed once per process, alerts go through _current to whichever Phone
                // started last.
                MessagingCenter.Subscribe<Page, AlertArguments>(Loop, Page.AlertSignalName, (_, alert) => _current.OnAlert(alert));
            }
            var phone = _current = new Phone(output ?? TextWriter.Null);
            if (serverUrl != null)
                Settings.ConnectionUrl = serverUrl.EndsWith("/") ? serverUrl : serverUrl + "/";
            phone.Run(() =>
            {
                phone.App = new App();
                phone.App.SendStart();
            });
            return phone;
        }

        private void OnAlert(AlertArguments alert)
        {
            Alerts.Add(alert.Title + ": " + alert.Message);
            _out.WriteLine($"ALERT {alert.Title}: {alert.Message} [{(alert.Accept == null ? "" : alert.Accept + " = yes / ")}{alert.Cancel}]");
            // An alert with only a cancel button is answered at once with false, where a phone
            // waits until the user dismisses it. One with an accept button waits in _questions for
            // a yes or no command.
            if (alert.Accept == null) alert.SetResult(false);
            else _questions.Enqueue(alert);
        }

        /// <summary>Runs an action on the main thread, then everything it sets going, until the app is idle.</summary>
        public void Run(Action action)
        {
            Loop.Post(_ => action(), null);
            // If the app keeps posting work for 30 seconds, Run gives up with a TimeoutException.
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (DateTime.UtcNow < deadline)
            {
                if (Loop.TryTake(out var item))
                {
                    try { item.Callback(item.State); }
                    catch (Exception e)
                    {
                        Crashes.Add(e);
                        _out.WriteLine("CRASH " + e);
                    }
                    PlatformEnable();
                    continue;
                }
                // Idle: nothing queued, and every async operation still open waits for an answer.
                if (Loop.Operations <= _questions.Count && !Loop.Wait(30)) return;
                Loop.Wait(100);
            }
            throw new TimeoutException("The app did not become idle.");
        }

        /// <summary>What a renderer does: pages and views are live, and the top page is told when it shows.</summary>
        private void PlatformEnable()
        {
            var main = Application.Current?.MainPage;
            if (main == null) return;
            Enable(main);
            var top = TopPage();
            if (top == _shown) return;
            _shown?.SendDisappearing();
            _shown = top;
            top.SendAppearing();
        }

        private static void Enable(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled) visual.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child);
        }

        public Page TopPage()
        {
            var page = Application.Current.MainPage;
            if (page.Navigation.ModalStack.Count > 0) page = page.Navigation.ModalStack.Last();
            while (page is NavigationPage navigation) page = navigation.CurrentPage;
            return page;
        }

        /// <summary>Carries out one typed command and returns the screen once the app is idle.</summary>
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', 3);
            string Rest(int index) => words.Length > index ? words[index] : "";
            View Target() => _actions[int.Parse(words[1]) - 1];
            Run(() =>
            {
                // A numbered target that is disabled takes no input, as on a phone.
                if (words.Length > 1 && int.TryParse(words[1], out _) && !Target().IsEnabled)
                {
                    _out.WriteLine("(not enabled)");
                    return;
                }
                switch (words[0])
                {
                    case "tap":
                        Tap(Target());
                        break;
                    case "type":
                        Type(Target(), Rest(2));
                        break;
                    case "pick":
                        ((Picker)Target()).SelectedIndex = int.Parse(Rest(2));
                        break;
                    case "date":
                        ((DatePicker)Target()).Date = DateTime.ParseExact(Rest(2), "yyyy-MM-dd", null);
                        break;
                    case "toggle":
                        if (Target() is Switch toggle) toggle.IsToggled = !toggle.IsToggled;
                        else ((CheckBox)Target()).IsChecked = !((CheckBox)Target()).IsChecked;
                        break;
                    case "select":
                        var list = (ListView)Target();
                        var cell = list.TemplatedItems[int.Parse(Rest(2))];
                        // A recycling list leaves binding a row's cell to its renderer.
                        cell.BindingContext ??= list.ItemsSource.Cast<object>().ElementAt(int.Parse(Rest(2)));
                        list.NotifyRowTapped(int.Parse(Rest(2)), cell);
                        break;
                    case "swipe":
                        foreach (var swipe in Target().GestureRecognizers.OfType<SwipeGestureRecognizer>())
                            swipe.SendSwiped(Target(), SwipeDirection.Left);
                        break;
                    case "back":
                        if (!Application.Current.MainPage.SendBackButtonPressed())
                            _out.WriteLine("(Back leaves the app)");
                        break;
                    case "scan":
                        ((ZXingScannerPage)TopPage()).Scan(command.Trim().Substring(5));
                        break;
                    case "yes":
                    case "no":
                        if (_questions.Count > 0) _questions.Dequeue().SetResult(words[0] == "yes");
                        break;
                    case "screen":
                        break;
                    default:
                        _out.WriteLine("commands: tap N, type N TEXT, pick N INDEX, date N yyyy-MM-dd, toggle N, select N ROW, swipe N, back, scan TEXT, yes, no, screen, quit");
                        break;
                }
            });
            return Screen();
        }

        private static void Tap(View view)
        {
            switch (view)
            {
                case Button button:
                    button.SendClicked();
                    break;
                case ImageButton imageButton:
                    imageButton.SendClicked();
                    break;
                default:
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                    break;
            }
        }

        private static void Type(View view, string text)
        {
            switch (view)
            {
                case SearchBar search:
                    search.Text = text;
                    if (text != "") search.OnSearchButtonPressed();
                    break;
                case InputView input:
                    input.Text = text;
                    break;
            }
        }

        /// <summary>The top page as text: its title, then each visible element, numbered where a user can act.</summary>
        public string Screen()
        {
            _actions.Clear();
            var page = TopPage();
            var screen = new StringBuilder();
            screen.AppendLine("== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title));
            if (page is ContentPage content) Render(content.Content, screen, "");
            foreach (var question in _questions)
                screen.AppendLine($"? {question.Title}: {question.Message} (yes = {question.Accept}, no = {question.Cancel})");
            return screen.ToString();
        }

        /// <summary>
        /// The number of the first element a user can act on whose line holds the text, else of the
        /// nearest one above the first line that holds it (a row that takes a tap).
        /// </summary>
        public int Find(string text)
        {
            var lines = Screen().Split('\n').Select(l => l.TrimStart()).ToList();
            var index = lines.FindIndex(l => l.StartsWith("#") && l.Contains(text));
            if (index < 0) index = lines.FindLastIndex(lines.FindIndex(l => l.Contains(text)), l => l.StartsWith("#"));
            return int.Parse(lines[index].Substring(1).Split(' ')[0]);
        }

        private string Act(View view, string text)
        {
            _actions.Add(view);
            return $"#{_actions.Count} {text}";
        }

        private static bool Hidden(View view)
        {
            if (!view.IsVisible) return true;
            if (!(view.Parent is Grid grid)) return false;
            var row = Grid.GetRow(view);
            // A view in a Grid row of absolute height 0 counts as hidden and is left off the
            // screen text, though Forms still keeps it visible with no height.
            return row < grid.RowDefinitions.Count && grid.RowDefinitions[row].Height.IsAbsolute && grid.RowDefinitions[row].Height.Value == 0;
        }

        private void Render(View view, StringBuilder screen, string indent)
        {
            if (view == null || Hidden(view)) return;
            void Line(string text) => screen.AppendLine(indent + text);
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            switch (view)
            {
                case Label label:
                    // Bold text, as an unread message shows, is starred.
                    var text = label.FontAttributes.HasFlag(FontAttributes.Bold) ? "*" + label.Text + "*" : label.Text;
                    if (!string.IsNullOrEmpty(label.Text)) Line(taps ? Act(view, text) : text);
                    break;
                case SearchBar search:
                    Line(Act(view, "[search] " + (string.IsNullOrEmpty(search.Text) ? "(" + search.Placeholder + ")" : search.Text)));
                    break;
                case Entry entry:
                    Line(Act(view, "[entry] " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text)));
                    break;
                case Editor editor:
                    Line(Act(view, "[editor] " + editor.Text));
                    break;
                case Button button:
                    Line(Act(view, "[button] " + button.Text));
                    break;
                case ImageButton imageButton:
                    Line(Act(view, "[image] " + Source(imageButton.Source)));
                    break;
                case Image image:
                    // An image is listed only if it or its parent takes a tap, and other images
                    // are left off the screen text.
                    if (taps) Line(Act(view, "[image] " + Source(image.Source)));
                    else if (view.Parent is View tappable && tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) Line("[image] " + Source(image.Source));
                    break;
                case Switch toggle:
                    Line(Act(view, "[switch] " + (toggle.IsToggled ? "on" : "off")));
                    break;
                case CheckBox check:
                    Line(Act(view, "[checkbox] " + (check.IsChecked ? "x" : "-")));
                    break;
                case Picker picker:
                    Line(Act(view, $"[picker] {picker.Title}: {picker.SelectedItem ?? "-"} of " + string.Join(" | ", picker.Items.Select((item, i) => i + "=" + item))));
                    break;
                case DatePicker date:
                    Line(Act(view, $"[date] {date.Date:yyyy-MM-dd}" + (date.IsEnabled ? "" : " (read only)")));
                    break;
                case ListView list:
                    Line(Act(view, "[list]"));
                    if (list.Header is View header) Render(header, screen, indent + "  ");
                    var row = 0;
                    foreach (Cell cell in list.TemplatedItems)
                        Line($"  {row++}: {CellText(cell)}");
                    break;
                case ChartView chart:
                    Line("[chart] " + string.Join("; ", chart.Chart?.Entries.Select(e => $"{e.Label} {e.ValueLabel} {e.Color}") ?? new string[0]));
                    break;
                case ScrollView scroll:
                    Render(scroll.Content, screen, indent);
                    break;
                case ContentView contentView:
                    Render(contentView.Content, screen, indent);
                    break;
                case Layout<View> layout:
                    var inner = indent;
                    if (taps) { Line(Act(view, "[tap]")); inner += "  "; }
                    if (view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any()) Line(Act(view, "[swipe]"));
                    foreach (var child in layout.Children) Render(child, screen, inner);
                    break;
                case BoxView box:
                    if (box.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any()) Line(Act(view, "[swipe]"));
                    break;
            }
        }

        private static string CellText(Cell cell)
        {
            switch (cell)
            {
                case ImageCell image:
                    return $"[{Source(image.ImageSource)}] {image.Text}" + (string.IsNullOrEmpty(image.Detail) ? "" : " / " + image.Detail);
                case TextCell text:
                    return text.Text + (string.IsNullOrEmpty(text.Detail) ? "" : " / " + text.Detail);
                case ViewCell viewCell:
                    return string.Join(" | ", Texts(viewCell.View));
                default:
                    return cell.ToString();
            }
        }

        private static IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            if (element is Label label && !string.IsNullOrEmpty(label.Text)) yield return label.Text;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var text in Texts(child))
                    yield return text;
        }

        private static string Source(ImageSource source) => source switch
        {
            FileImageSource file => file.File,
            null => "-",
            _ => "photo"
        };
    }
}
