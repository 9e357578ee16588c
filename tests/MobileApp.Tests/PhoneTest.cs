using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using MobileApp.Helpers;
using MobileApp.Host;
using Xunit;

// Xamarin.Forms' state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileApp.Tests
{
    /// <summary>
    /// Each test gets the HR server stand-in on a free loopback port, a phone with empty preferences,
    /// and drives the app through the phone's commands.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private readonly CultureInfo _culture = CultureInfo.CurrentCulture;
        private readonly WebApplication _server;
        protected readonly string Url;
        protected Phone Phone;

        protected PhoneTest(string today = null)
        {
            _server = HrServer.Program.Build(today == null
                ? new[] { "--urls", "http://127.0.0.1:0" }
                : new[] { "--urls", "http://127.0.0.1:0", "--today", today });
            _server.StartAsync().Wait();
            Url = _server.Urls.First() + "/";
            NewDevice();
        }

        /// <summary>A phone with empty preferences.</summary>
        protected static void NewDevice() =>
            Environment.SetEnvironmentVariable("MOBILEAPP_SETTINGS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));

        protected JsonObject Data => _server.Services.GetRequiredService<HrServer.Store>().Data;

        /// <summary>Pages opened from now on find no server at their address.</summary>
        protected static void ServerDown() => Settings.ConnectionUrl = "http://127.0.0.1:1/";

        protected string Start() => (Phone = Phone.Start(Url)).Screen();

        protected string Do(string command) => Phone.Do(command);

        /// <summary>The number of the n-th element a user can act on whose line holds the text.</summary>
        protected int Nth(string text, int n) => Phone.Screen().Split('\n')
            .Where(l => l.StartsWith("#") && l.Contains(text)).Select(l => int.Parse(l.Substring(1).Split(' ')[0])).ElementAt(n);

        protected string Tap(string text) => Do("tap " + Phone.Find(text));

        protected string Type(string text, string value) => Do($"type {Phone.Find(text)} {value}");

        protected string SignIn(string user, string password)
        {
            NewDevice();
            Start();
            Type("(Kullanıcı Adı)", user);
            Type("(Şifre)", password);
            return Tap("LoginGirisBtn.png");
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            CultureInfo.CurrentCulture = _culture;
            _server.StopAsync().Wait();
        }
    }
}
