// Stand-in for the phone: no Xamarin platform runs here, so this host sets Xamarin.Forms up
// without a renderer and runs the app on one UI thread. It prints what the screen shows as text
// and takes typed lines: tap NAME-OR-TEXT, back, tab TITLE, scan CODE, cancel, quit, and an
// alert's button text to answer it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PrivaVia.UserControls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Mobile;

namespace PrivaVia.Stubs
{
    public class Phone : IPlatformServices, ISystemResourcesProvider
    {
        static readonly UiThread ui = new UiThread();
        static readonly Queue<AlertArguments> alerts = new Queue<AlertArguments>();
        static Phone current;
        Application app;

        public static void Main()
        {
            var phone = new Phone();
            Console.WriteLine(phone.Screen());
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null && line != "quit")
            {
                Console.WriteLine(phone.Do(line));
            }
        }

        /// <summary>
        /// Starts the app anew; the first phone also sets Xamarin.Forms up.
        /// </summary>
        public Phone()
        {
            var first = current == null;
            current = this;
            ui.Run(() =>
            {
                if (first)
                {
                    Device.PlatformServices = this;
                    DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
                    MessagingCenter.Subscribe<Page, AlertArguments>(ui, Page.AlertSignalName, (page, alert) => alerts.Enqueue(alert));
                }
                while (alerts.Count > 0)
                {
                    alerts.Dequeue().SetResult(false);
                }
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
                app = new App();
                app.DescendantAdded += (sender, e) => Enable(e.Element);
                Enable(app.MainPage);
                return app;
            });
        }

        /// <summary>
        /// True once the app has quit.
        /// </summary>
        public bool Closed { get; private set; }

        /// <summary>
        /// Does what a typed line says, waits until the app is done with it, and returns the screen.
        /// </summary>
        public string Do(string line)
        {
            var words = line.Split(new[] { ' ' }, 2);
            string verb = words[0], rest = words.Length > 1 ? words[1] : "";
            string said = null;
            if (alerts.Count > 0)
            {
                var alert = alerts.Peek();
                if (line == alert.Accept || line == alert.Cancel)
                {
                    ui.Run(() =>
                    {
                        alerts.Dequeue().SetResult(line == alert.Accept);
                        return line;
                    });
                }
            }
            else if (verb == "scan" || verb == "cancel")
            {
                said = Camera.Show(verb == "scan" ? rest : null) ? null : "The camera is not scanning.";
            }
            else
            {
                said = ui.Run(() => Act(verb, rest));
            }
            ui.Settle(() => alerts.Count > 0 || Camera.IsScanning);
            return (said == null ? "" : said + "\n") + Screen();
        }

        string Act(string verb, string rest)
        {
            var tabs = (TabbedPage)app.MainPage;
            switch (verb)
            {
                case "back":
                    tabs.SendBackButtonPressed();
                    return null;
                case "tab":
                    var tab = tabs.Children.FirstOrDefault(page => page.Title == rest);
                    if (tab == null)
                    {
                        return "No tab " + rest;
                    }
                    tabs.CurrentPage = tab;
                    return null;
                case "tap":
                    var visible = Visible();
                    var names = Names(visible);
                    for (Element element = All(visible).FirstOrDefault(e => names.TryGetValue(e, out var name) && name == rest || TextOf(e) == rest); element != null; element = element.Parent)
                    {
                        if (element is Button button)
                        {
                            ((IButtonController)button).SendClicked();
                            return null;
                        }
                        var tap = (element as Xamarin.Forms.View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                        if (tap != null)
                        {
                            tap.SendTapped((Xamarin.Forms.View)element);
                            return null;
                        }
                    }
                    return "Nothing to tap: " + rest;
            }
            return "Type: tap NAME-OR-TEXT, back, tab TITLE, scan CODE, cancel, quit";
        }

        /// <summary>
        /// What the phone shows: the tabs, the page or the popup on top of it, the loading
        /// indicator, the camera and the alert.
        /// </summary>
        public string Screen() => Closed ? "The app has quit." : ui.Run(() =>
        {
            var screen = new StringBuilder();
            var tabs = (TabbedPage)app.MainPage;
            screen.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(page => page == tabs.CurrentPage ? "*" + page.Title : page.Title)));
            var visible = Visible();
            var names = Names(visible);
            screen.AppendLine($"== {visible.GetType().Name} ==");
            foreach (var element in All(visible))
            {
                var shown = element is Button button ? $"[{TextOf(button)}]" : element is Image ? $"({TextOf(element)})" : TextOf(element);
                if (names.TryGetValue(element, out var name))
                {
                    screen.AppendLine($"#{name} {shown}".TrimEnd());
                }
                else if (shown != null)
                {
                    screen.AppendLine(shown);
                }
            }
            if (UserDialogs.Instance.LoadingTitle != null)
            {
                screen.AppendLine($"(loading: {UserDialogs.Instance.LoadingTitle})");
            }
            if (Camera.IsScanning)
            {
                screen.AppendLine("(camera: scanning; type scan CODE or cancel)");
            }
            if (alerts.Count > 0)
            {
                var alert = alerts.Peek();
                screen.AppendLine($"alert {alert.Title}: {alert.Message} [{alert.Accept}] [{alert.Cancel}]".Replace(" []", ""));
            }
            return screen.ToString();
        });

        Page Visible()
        {
            var page = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? app.MainPage;
            while (page is IPageContainer<Page> container)
            {
                page = container.CurrentPage;
            }
            return page;
        }

        static Dictionary<object, string> Names(Page page) =>
            page.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(field => typeof(Element).IsAssignableFrom(field.FieldType) && field.GetValue(page) != null)
                .ToDictionary(field => field.GetValue(page), field => field.Name);

        static IEnumerable<Element> All(Element element) =>
            new[] { element }.Concat(element is LabelPlus || element is ListView ? new Element[0] : ((IElementController)element).LogicalChildren.SelectMany(All));

        static string TextOf(Element element)
        {
            switch (element)
            {
                case LabelPlus field:
                    return $"{field.Title}: {field.Text}";
                case Label label:
                    return label.Text;
                case Button button:
                    return button.Text.Trim();
                case Image image:
                    return (image.Source as FileImageSource)?.File;
                case ListView list:
                    return string.Join("\n", list.ItemsSource.Cast<object>().Select(item => "- " + item));
            }
            return null;
        }

        /// <summary>
        /// Alerts are sent only by pages that the platform has taken on.
        /// </summary>
        static void Enable(Element element)
        {
            if (element is Page page)
            {
                ((IVisualElementController)page).IsPlatformEnabled = true;
                foreach (var child in ((IElementController)page).LogicalChildren)
                {
                    Enable(child);
                }
            }
        }

        public bool IsInvokeRequired => !ui.IsCurrent;

        /// <summary>
        /// The theme is always Light here, whatever a device's own setting would be.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// RuntimePlatform is the fixed text Phone, which matches none of Xamarin's Device platform
        /// names, such as Android or iOS.
        /// </summary>
        public string RuntimePlatform => "Phone";

        public void BeginInvokeOnMainThread(Action action) => ui.Post(action);

        /// <summary>
        /// This ticker never ticks, unlike a device's, so Xamarin.Forms animations never advance
        /// here.
        /// </summary>
        public Ticker CreateTicker() => new NoTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Every NamedSize gives 14 here, where a real platform returns a separate size for each
        /// named size.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        /// <summary>
        /// Only the newest phone is marked Closed; unlike on a device, nothing ends the process,
        /// and Screen then reports that the app has quit.
        /// </summary>
        public void QuitApplication() => current.Closed = true;

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => ui.Post(() =>
            {
                if (callback())
                {
                    StartTimer(interval, callback);
                }
            }));

        /// <summary>
        /// This dictionary is empty, so the system styles that a real platform supplies to
        /// Device.Styles are absent.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        /// <summary>
        /// Hashing throws here, where Xamarin's platforms compute the hash of the input.
        /// </summary>
        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        /// <summary>
        /// Every color name gives Color.Default here, with no lookup of platform colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Fetching a stream throws here, where a device downloads the URI.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        /// <summary>
        /// Isolated storage throws here, where a device returns the app's store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// Opening a URI throws here, where a device passes it to the system.
        /// </summary>
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        /// <summary>
        /// Every native view measures zero by zero here, because no platform view exists to
        /// measure.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        class NoTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        /// <summary>
        /// The UI thread: runs what is posted to it in order, and counts the async handlers
        /// still running on it.
        /// </summary>
        class UiThread : SynchronizationContext
        {
            readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            readonly Thread thread;
            int pending, operations;

            public UiThread()
            {
                thread = new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var action in queue.GetConsumingEnumerable())
                    {
                        action();
                        Interlocked.Decrement(ref pending);
                    }
                }) { IsBackground = true };
                thread.Start();
            }

            public bool IsCurrent => Thread.CurrentThread == thread;

            public override void Post(SendOrPostCallback callback, object state) => Post(() => callback(state));

            public void Post(Action action)
            {
                Interlocked.Increment(ref pending);
                queue.Add(action);
            }

            public override void OperationStarted() => Interlocked.Increment(ref operations);

            public override void OperationCompleted() => Interlocked.Decrement(ref operations);

            public T Run<T>(Func<T> work)
            {
                var done = new TaskCompletionSource<T>();
                Post(() =>
                {
                    try
                    {
                        done.SetResult(work());
                    }
                    catch (Exception e)
                    {
                        done.SetException(e);
                    }
                });
                return done.Task.Result;
            }

            /// <summary>
            /// Waits, ten seconds at most, until nothing is queued and no async handler runs but
            /// those that wait for the user.
            /// </summary>
            public void Settle(Func<bool> waitingForUser)
            {
                for (int i = 0; i < 1000 && (pending > 0 || operations > 0 && !waitingForUser()); i++)
                {
                    Thread.Sleep(10);
                }
            }
        }
    }
}
