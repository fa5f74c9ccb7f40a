// Stand-in for the Android host (no Android build or device here): Xamarin.Forms' platform services
// and Android's part of running the app. It starts the activity marked MainLauncher, runs
// BeginInvokeOnMainThread actions in order and StartTimer timers against a clock that only the
// main loop advances (in real time in the launcher, in simulated time in tests), shows each new
// Application.MainPage as a renderer would, answers alerts and keeps the URIs it is asked to open.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    public static class Host
    {
        public const int ScreenWidth = 480;
        public const int ScreenHeight = 800;

        /// <summary>
        /// How alerts are answered: accepted unless a test sets this to false.
        /// </summary>
        public static bool AcceptAlerts = true;
        public static readonly List<string> Alerts = new List<string>();
        public static readonly List<Uri> OpenedUris = new List<Uri>();
        static TimeSpan Now;

        static readonly ConcurrentQueue<Action> mainQueue = new ConcurrentQueue<Action>();
        static readonly List<(TimeSpan due, TimeSpan interval, Func<bool> callback)> timers = new List<(TimeSpan, TimeSpan, Func<bool>)>();
        static Page shownPage;
        static bool installed;

        /// <summary>
        /// Android's part of a start: the assembly's MainLauncher activity is created, then gets
        /// OnCreate(null) and OnResume().
        /// </summary>
        public static void Start(Assembly app)
        {
            var type = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(type);
            activity.PerformCreate(null);
            activity.PerformResume();
            RunPending();
        }

        internal static void InstallPlatform()
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new HostDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            if (!installed)
            {
                installed = true;
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Host), "Xamarin.SendAlert", (page, args) =>
                {
                    bool answer = args.Accept != null && AcceptAlerts;
                    Alerts.Add(args.Title + ": " + args.Message);
                    Console.WriteLine("Alert: " + args.Title + ": " + args.Message + " -> " + (answer ? args.Accept : args.Cancel));
                    Device.BeginInvokeOnMainThread(() => args.SetResult(answer));
                });
            }
        }

        internal static void LoadApplication(Application application)
        {
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Show(application.MainPage);
                }
            };
            Show(application.MainPage);
        }

        /// <summary>
        /// A renderer's part for a new main page: the old one disappears, the new one becomes
        /// platform-enabled, is laid out on the screen and appears.
        /// </summary>
        static void Show(Page page)
        {
            var old = shownPage;
            shownPage = page;
            if (old != null)
            {
                old.SendDisappearing();
                foreach (var view in Descendants(old).OfType<CocosSharp.CocosSharpView>())
                {
                    view.DestroyNativeView();
                }
            }
            if (page == null)
            {
                return;
            }
            foreach (var element in Descendants(page))
            {
                Enable(element);
            }
            page.Layout(new Rectangle(0, 0, ScreenWidth, ScreenHeight));
            foreach (var view in Descendants(page).OfType<CocosSharp.CocosSharpView>())
            {
                view.CreateNativeView();
            }
            page.DescendantAdded += (s, e) =>
            {
                foreach (var element in Descendants(e.Element))
                {
                    Enable(element);
                    (element as CocosSharp.CocosSharpView)?.CreateNativeView();
                }
            };
            Console.WriteLine("Page: " + page.Title);
            page.SendAppearing();
        }

        static readonly MethodInfo setPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetSetMethod(true);

        static void Enable(Element element)
        {
            if (element is VisualElement visual)
            {
                setPlatformEnabled.Invoke(visual, new object[] { true });
            }
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            foreach (var child in element.LogicalChildren.ToList())
            {
                foreach (var item in Descendants(child))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The back key.
        /// </summary>
        public static void PressBack()
        {
            shownPage?.SendBackButtonPressed();
            RunPending();
        }

        static void RunPending()
        {
            // Actions queued by the actions that run go after them, in the same pass.
            while (mainQueue.TryDequeue(out var action))
            {
                action();
            }
        }

        /// <summary>
        /// One pass of the main loop: pending actions, then the clock moves on by dt and the timers
        /// that are due fire.
        /// </summary>
        public static void Step(TimeSpan dt)
        {
            RunPending();
            Now += dt;
            foreach (var timer in timers.ToArray())
            {
                if (timer.due <= Now)
                {
                    timers.Remove(timer);
                    if (timer.callback())
                    {
                        timers.Add((timer.due + timer.interval, timer.interval, timer.callback));
                    }
                    RunPending();
                }
            }
            RunPending();
        }

        static readonly TimeSpan frame = TimeSpan.FromSeconds(1 / 60.0);

        /// <summary>
        /// Simulated time: runs the loop frame by frame for the given seconds.
        /// </summary>
        public static void Run(double seconds)
        {
            var end = Now + TimeSpan.FromSeconds(seconds);
            while (Now < end)
            {
                Step(frame);
            }
        }

        /// <summary>
        /// Simulated time: runs the loop until the condition holds; false if it did not within the
        /// given seconds.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, double maxSeconds = 120)
        {
            var end = Now + TimeSpan.FromSeconds(maxSeconds);
            while (!condition())
            {
                if (Now >= end)
                {
                    return false;
                }
                Step(frame);
            }
            return true;
        }

        /// <summary>
        /// Real time: runs the loop until the token is cancelled.
        /// </summary>
        public static void RunRealTime(CancellationToken token)
        {
            var last = DateTime.UtcNow;
            while (!token.IsCancellationRequested)
            {
                Thread.Sleep(frame);
                var now = DateTime.UtcNow;
                Step(now - last);
                last = now;
            }
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Dark;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => mainQueue.Enqueue(action);

            public void StartTimer(TimeSpan interval, Func<bool> callback) => timers.Add((Now + interval, interval, callback));

            public void OpenUriAction(Uri uri)
            {
                OpenedUris.Add(uri);
                Console.WriteLine("Open: " + uri);
            }

            public Ticker CreateTicker() => new HostTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Small ? 12 : 16;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void QuitApplication() { }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // No text is measured: a line of about 8 units a character, 24 high.
                string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? "";
                return new SizeRequest(new Size(Math.Min(widthConstraint, Math.Max(24, text.Length * 8)), 24));
            }
        }

        class HostTicker : Ticker
        {
            bool enabled;

            protected override void EnableTimer()
            {
                enabled = true;
                Device.StartTimer(frame, () =>
                {
                    if (enabled)
                    {
                        SendSignals();
                    }
                    return enabled;
                });
            }

            protected override void DisableTimer()
            {
                enabled = false;
            }
        }

        class HostDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(ScreenWidth, ScreenHeight);
            public override Size ScaledScreenSize => PixelScreenSize;
            public override double ScalingFactor => 1;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
