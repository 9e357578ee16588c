/*
 * Drives the leave-request form against the HR server and checks both the alerts and the rows
 * stored in Data["izinler"]. Dates are offsets from Monday, so the day counts never meet a weekend
 * or a listed holiday. The tests cover whole-day, half-day and hourly requests, the split over a
 * special entitlement, the error alerts and the past-leave list.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace MobileApp.Tests
{
    public class LeaveTests : PhoneTest
    {
        /// <summary>A Monday at least a week ahead whose working week holds no public holiday.</summary>
        private static readonly DateTime Monday = Enumerable.Range(7, 70).Select(d => DateTime.Today.AddDays(d))
            .First(d => d.DayOfWeek == DayOfWeek.Monday && Enumerable.Range(0, 5).All(i => !new[] { "01-01", "04-23", "05-01", "05-19", "07-15", "08-30", "10-28", "10-29" }.Contains(d.AddDays(i).ToString("MM-dd"))));

        /// <summary>
        /// Offsets 0 to 4 stay inside the holiday-free working week; yyyy-MM-dd is the form both
        /// the date command and the stored rows use.
        /// </summary>
        private static string Day(int offset) => Monday.AddDays(offset).ToString("yyyy-MM-dd");

        /// <summary>
        /// Starts a fresh device, signs in, opens a new leave request and picks the leave type,
        /// returning the form's screen.
        /// </summary>
        private string NewLeave(string user, string password, string typeIcon = "IzinTipYillik.png")
        {
            SignIn(user, password);
            Tap("AnaSayfaIzin.png");
            Tap("IzinYeni.png");
            return Tap(typeIcon);
        }

        /// <summary>
        /// Sets the first and then the second date control, returning the screen after the end date
        /// is set.
        /// </summary>
        private string Dates(int start, int end)
        {
            Do($"date {Nth("[date]", 0)} {Day(start)}");
            return Do($"date {Nth("[date]", 1)} {Day(end)}");
        }

        [Fact]
        public void AWholeDayRequestIsCountedByTheServerAndShowsAsPending()
        {
            var form = NewLeave("can", "can123");
            Assert.Contains("Yıllık İzin\nGün\n1", form);
            var screen = Dates(0, 2);
            // Monday to Wednesday counts 3 days, and the read-only date shows Thursday, the day
            // after the end.
            Assert.Contains("Gün\n3\n", screen);
            Assert.Contains($"[date] {Day(3)} (read only)", screen);
            Tap("TalepBtn.png");
            Assert.Contains("== İzin Tip Seçim", Do("yes"));
            Assert.Contains("Sonuç: Talep Başarıyla Gönderildi", Phone.Alerts);
            Do("back");
            Assert.Contains($"[Wait.png] Yıllık İzin {Monday:dd.MM.yyyy} - {Monday.AddDays(3):dd.MM.yyyy} 3 Gün / 1. Onay: Mehmet Demir", Tap("İzin Talepleri"));
            Do("back");
            // An entitlement row written straight into the server's data for personelId 4, the
            // same user whose rows the half-day test reads; onayStatus 0 lists it with Wait.png.
            Data["izinler"].AsArray().Add(new JsonObject { ["id"] = 99, ["personelId"] = 4, ["baslamaTarih"] = "2026-10-01", ["hakedisGun"] = 14, ["onayStatus"] = 0 });
            Assert.Contains("[Wait.png] İzin Hakkı (01.10.2026) 14 Gün", Tap("İzin Talepleri"));
            Do("back");
            ServerDown();
            // Pages opened after ServerDown get no data, so the list lacks the entitlement, and
            // nothing crashes.
            Assert.DoesNotContain("İzin Hakkı", Tap("İzin Talepleri"));
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void HalfDayAndHourlyRequests()
        {
            // Under tr-TR the expected counts still use a dot, so a count formatted with the
            // culture's decimal comma would fail them.
            CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
            NewLeave("can", "can123");
            Dates(1, 1);
            Assert.Contains("Gün\n0.5", Do("toggle " + Nth("[switch]", 0)));
            Assert.Contains("Gün\n1\n", Do("toggle " + Nth("[switch]", 0)));
            // The first switch halves the one-day count to 0.5 and toggling back restores 1; this
            // third toggle leaves the half day on for the request sent next.
            Do("toggle " + Nth("[switch]", 0));
            Tap("TalepBtn.png");
            Do("yes");
            Tap("IzinTipYillik.png");
            Dates(3, 3);
            Do("toggle " + Nth("[switch]", 1));
            Do($"pick {Nth("[picker] Saat", 0)} 9");
            Do($"pick {Nth("[picker] Dk", 0)} 1");
            Do($"pick {Nth("[picker] Saat", 1)} 13");
            // Minute index 1 stands for 30, so 9:30 to 13:00 is 3.5 hours, and 3.5 / 8 = 0.4375
            // days.
            Assert.Contains("Gün\n0.4375", Do($"pick {Nth("[picker] Dk", 1)} 0"));
            Tap("TalepBtn.png");
            Do("yes");
            var leaves = Data["izinler"].AsArray().Where(l => (int)l["personelId"] == 4).ToList();
            Assert.Equal(0.5, (double)leaves[^2]["gun"]);
            Assert.Equal(("09:30", "13:00", 0.4375), ((string)leaves[^1]["baslamaSaat"], (string)leaves[^1]["bitisSaat"], (double)leaves[^1]["gun"]));
        }

        [Fact]
        public void ARequestLongerThanTheSpecialEntitlementIsSplitInTwo()
        {
            NewLeave("zeynep", "zeynep123");
            Assert.Contains("3\n1\n2\nÖz.Hak.Toplam\nÖz.Hak.Kullanılan\nÖz.Hak.Kalan", Tap("IzTalepOzel.png"));
            Dates(0, 2);
            Tap("TalepBtn.png");
            Assert.Contains("2 ayrı talep", Phone.Alerts.Last());
            Do("yes");
            var parts = Data["izinler"].AsArray().Where(l => (int)l["personelId"] == 3).TakeLast(2)
                .Select(l => ((int)l["tipId"], (double)l["gun"], (string)l["baslamaTarih"], (string)l["bitisTarih"])).ToList();
            // With 2 special days left, Monday to Wednesday splits into type 2 for Monday and
            // Tuesday and type 1 for the remaining Wednesday.
            Assert.Equal(new[] { (2, 2.0, Day(0), Day(1)), (1, 1.0, Day(2), Day(2)) }, parts);
        }

        [Fact]
        public void DateHourAndServerErrors()
        {
            NewLeave("can", "can123");
            Dates(2, 0);
            Tap("TalepBtn.png");
            Dates(1, 1);
            Do("toggle " + Nth("[switch]", 1));
            Do($"pick {Nth("[picker] Saat", 0)} 13");
            Do($"pick {Nth("[picker] Dk", 0)} 0");
            Do($"pick {Nth("[picker] Saat", 1)} 9");
            Do($"pick {Nth("[picker] Dk", 1)} 0");
            Tap("TalepBtn.png");
            Do("toggle " + Nth("[switch]", 1));
            Dates(0, 18);
            Tap("TalepBtn.png");
            Do("yes");
            // An end date before the start and an hourly span from 13:00 back to 9:00 give the
            // first two alerts; the 19-day request is refused last, for lack of balance.
            Assert.Equal(new[] { "Hata: Hatalı Tarih Seçildi", "Hata: Hatalı Saat Seçildi" }, Phone.Alerts.Take(2));
            Assert.Equal("Hata: Yetersiz izin bakiyesi.", Phone.Alerts.Last());
            NewLeave("elif", "elif123");
            Dates(0, 0);
            Tap("TalepBtn.png");
            // elif has no leave settings, so her request gives only this warning.
            Assert.Equal("Uyarı: Sistemde ayar izinleriniz bulunamadığı için izin talep edememektesiniz.", Phone.Alerts.Single());
        }

        [Fact]
        public void PastLeavesListDecidedLeavesAndEntitlements()
        {
            SignIn("zeynep", "zeynep123");
            Tap("AnaSayfaIzin.png");
            var list = Tap("Geçmiş İzinler");
            // The past list runs from the newest date down, with entitlements placed among the
            // leaves by their date.
            Assert.Matches("(?s)Ücretsiz İzin \\| 05.10.2026 \\| 07.10.2026 \\| 2 Gün.*İzin Hakkı \\(15.07.2026\\) 14 Gün.*Yıllık İzin \\| 02.03.2026 \\| 09.03.2026 \\| 5 Gün", list);
            Do("back");
            ServerDown();
            Tap("Geçmiş İzinler");
            Assert.Empty(Phone.Crashes);
        }
    }
}
