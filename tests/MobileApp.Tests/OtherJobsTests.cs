/*
 * Covers the other-jobs tiles: a document request that becomes a server message, location
 * reporting with its nearest address, upcoming events, the cockpit charts, the item store and the
 * personnel list. The base constructor fixes the server's today, so the events listed and their
 * order stay the same from run to run; NoEventsTests picks a date with none ahead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MobileApp.Models;
using MobileApp.Provider;
using MobileApp.Services;
using MobileApp.Views;
using Xamarin.Forms;
using Xunit;

namespace MobileApp.Tests
{
    public class OtherJobsTests : PhoneTest
    {
        public OtherJobsTests() : base("2026-12-14") { }

        /// <summary>
        /// Signs in as zeynep, opens the other-jobs panel and taps the given tile, returning that
        /// page's screen.
        /// </summary>
        private string Diger(string tile)
        {
            SignIn("zeynep", "zeynep123");
            Tap("AnaSayfaDiger.png");
            return Tap(tile);
        }

        [Fact]
        public void ADocumentRequestReachesTheApproversTimeline()
        {
            Assert.Contains("0: Çalışma Belgesi / İşyerinde çalıştığınızı gösteren belge", Diger("DigerBelgeTalep.png"));
            // Selects row 1 of the document list, whose rows are numbered from 0 as the line above
            // shows.
            Do($"select {Phone.Find("[list]")} 1");
            Type("[entry] 1", "3");
            Tap("TalepBtn.png");
            Assert.Equal("Başarılı: Belge Talebiniz Gönderildi", Phone.Alerts.Single());
            // The request is stored as a message for personelId 2, naming the requester, the count
            // and the selected document.
            Assert.Contains(Data["mesajlar"].AsArray(), m => (int)m["personelId"] == 2 && (string)m["message"] == "Zeynep Kaya 3 adet Maaş Yazısı talep etti.");
        }

        [Fact]
        public void ADocumentRequestNeedsASelectionAndACount()
        {
            Diger("DigerBelgeTalep.png");
            Tap("TalepBtn.png");
            Do($"select {Phone.Find("[list]")} 0");
            // A count that is not a number gives the second error even once a document is
            // selected.
            Type("[entry] 1", "iki");
            Tap("TalepBtn.png");
            Assert.Equal(new[] { "Hata: Belge Seçiniz", "Hata: Adet Giriniz" }, Phone.Alerts);
        }

        [Fact]
        public void LocationIsReportedWithItsAddress()
        {
            // 41.043,29.007 lies nearest the Beşiktaş place: its squared difference is about
            // 0.0008² + 0.0013² ≈ 2.3e-6, against about 0.0019 for Sultanahmet.
            Environment.SetEnvironmentVariable("MOBILEAPP_POSITION", "41.043,29.007");
            Diger("DigerKonum.png");
            Assert.Contains("Türkiye İstanbul Beşiktaş Dikilitaş İstanbul Barbaros Bulvarı", Tap("KonumBul.png"));
            Type("[editor]", "Ofise geldim");
            Tap("KonumGeldim.png");
            Assert.Equal("Başarılı: Konum Kaydedildi", Phone.Alerts.Single());
            var konum = Data["konumlar"][0];
            // The stored latitude is the device's reported position, not the matched address's
            // 41.0422.
            Assert.Equal((3, 41.043, "Ofise geldim", 0), ((int)konum["personelId"], (double)konum["latitude"], (string)konum["aciklama"], (int)konum["konumTip"]));
            // kayitZamani must parse as a local time no more than a minute before now.
            Assert.InRange(DateTime.Now - DateTime.Parse((string)konum["kayitZamani"]), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void UpcomingEventsAreListedByDate()
        {
            var events = Diger("DigerEtkinlik.png");
            Assert.Matches("(?s)DogumGunu.png.*Ayşe Yılmaz doğum gününü.*Yılbaşı Kutlaması.*IsYildonumu.png.*17. yılını.*İş Güvenliği", events);
            Tap("Ayşe Yılmaz doğum gününü");
            // Tapping an event shows an alert whose title before the colon is empty.
            Assert.Equal(": Ayşe Yılmaz doğum gününü kutluyor.", Phone.Alerts.Single());
            Do("back");
            // A TestPage pushed on the main navigation lists the same birthday as row 0, with its
            // icon and kind.
            Phone.Run(() => Application.Current.MainPage.Navigation.PushAsync(new TestPage()));
            Assert.Contains("0: [DogumGunu.png] Doğum Günü / Ayşe Yılmaz", Phone.Screen());
        }

        [Fact]
        public void TheCockpitChartsShares()
        {
            SignIn("ayse", "ayse123");
            var charts = Tap("AnaSayfaIkKokpit.png");
            // Each chart entry shows its label, percentage with one decimal and ARGB colour.
            Assert.Contains("[chart] Kadın 60.0 % #ffe91e63; Erkek 40.0 % #ff2196f3", charts);
            Assert.Contains("[chart] Beyaz Yaka 80.0 % #ff2f7ed8; Mavi Yaka 20.0 % #ff0d233a", charts);
        }

        [Fact]
        public void TheItemStoreIsRegistered()
        {
            Start();
            var store = DependencyService.Get<IDataStore<Item>>();
            var item = new Item { Id = "x", Text = "Yeni" };
            Assert.True(store.AddItemAsync(item).Result);
            Assert.Equal("Yeni", store.GetItemAsync("x").Result.Text);
            store.UpdateItemAsync(new Item { Id = "x", Text = "Değişti" }).Wait();
            Assert.Equal("Değişti", store.GetItemAsync("x").Result.Text);
            store.DeleteItemAsync(item).Wait();
            Assert.Null(store.GetItemAsync("x").Result);
            // Six items remain after x is added and deleted: the store's starting set.
            Assert.Equal(6, store.GetItemsAsync().Result.Count());
        }

        [Fact]
        public void ThePersonnelListHasTheCompanysEmployees()
        {
            SignIn("zeynep", "zeynep123");
            // Task.Run makes the call on a pool thread, away from any SynchronizationContext the
            // phone left on the test thread, before blocking on Result.
            var list = Task.Run(() => new ServiceManager().GetPersonelList()).Result;
            Assert.Equal(new[] { "Ayşe Yılmaz", "Mehmet Demir", "Zeynep Kaya", "Can Öztürk" }, list.Data.Select(p => p.AdSoyad));
        }
    }

    public class NoEventsTests : PhoneTest
    {
        /// <summary>
        /// With the server's today at 2026-08-01 the events page finds nothing upcoming.
        /// </summary>
        public NoEventsTests() : base("2026-08-01") { }

        [Fact]
        public void NoUpcomingEventSaysSo()
        {
            SignIn("zeynep", "zeynep123");
            Tap("AnaSayfaDiger.png");
            Assert.Contains("Yaklaşan Etkinlik Bulunamadı", Tap("DigerEtkinlik.png"));
        }
    }
}
