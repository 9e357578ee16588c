// Part of the phone stand-in (stubs/Host): what Xamarin.Forms asks of the platform, on this machine.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileApp.Host
{
    /// <summary>
    /// The main thread: posted work runs one item at a time, and async-void operations are counted,
    /// so the phone knows exactly when the app is idle.
    /// </summary>
    public class MainLoop : SynchronizationContext
    {
        private readonly System.Collections.Generic.Queue<(SendOrPostCallback, object)> _queue = new System.Collections.Generic.Queue<(SendOrPostCallback, object)>();
        private readonly AutoResetEvent _signal = new AutoResetEvent(false);
        private int _operations;

        public int ThreadId { get; set; }
        public int Operations => _operations;

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (_queue) _queue.Enqueue((callback, state));
            _signal.Set();
        }

        /// <summary>
        /// Send runs the callback at once on the calling thread, even when that thread is not the
        /// main loop's.
        /// </summary>
        public override void Send(SendOrPostCallback callback, object state) => callback(state);

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            _signal.Set();
        }

        public override SynchronizationContext CreateCopy() => this;

        public bool TryTake(out (SendOrPostCallback Callback, object State) item)
        {
            lock (_queue) return _queue.TryDequeue(out item);
        }

        public bool Wait(int milliseconds) => _signal.WaitOne(milliseconds);
    }

    public class HostPlatformServices : IPlatformServices
    {
        private readonly MainLoop _loop;

        public HostPlatformServices(MainLoop loop) => _loop = loop;

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != _loop.ThreadId;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new InstantTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 20,
            _ => 16
        };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>
        /// Isolated storage is not offered here: the call throws, where the platform service
        /// returns a store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// The URI is only written to standard output, and nothing is opened.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("open " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _loop.Post(__ =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() { }

        /// <summary>
        /// Every view measures 100 by 40 whatever the constraints are, and no native control is
        /// measured.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 40));
    }

    /// <summary>Animations end at once, as on a phone whose animations are switched off.</summary>
    public class InstantTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
