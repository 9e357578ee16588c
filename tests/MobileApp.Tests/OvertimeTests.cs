/*
 * Drives the overtime form as can, choosing hours and dates by picker index and reading the total
 * hours the form shows; a sent request must then show as pending. The tests cover a shift past
 * midnight, half hours with an end at 24, the three validation alerts in order, and the
 * past-overtime list, which must not crash once the server is down.
 */
using System.Linq;
using Xunit;

namespace MobileApp.Tests
{
    public class OvertimeTests : PhoneTest
    {
        private string NewOvertime()
        {
            SignIn("can", "can123");
            Tap("AnaSayfaFazlaMesai.png");
            return Tap("IzinYeni.png");
        }

        /// <summary>
        /// Picks item index of the n-th picker whose screen line holds the label; for the hour
        /// pickers the index is the hour itself, as the 22:00 and 24:00 in the lists show.
        /// </summary>
        private string Pick(string picker, int n, int index) => Do($"pick {Nth("[picker] " + picker, n)} {index}");

        [Fact]
        public void AnOvertimePastMidnightIsSentAndShowsAsPending()
        {
            Assert.Contains("Can Öztürk", NewOvertime());
            Pick("Saat", 0, 22);
            Pick("Saat", 1, 2);
            Pick("Başlama Tarihi", 0, 5);
            // From 22:00 on one date to 02:00 on the next gives 2 + 2 = 4 hours.
            Assert.Contains("Toplam Süre\n4", Pick("Bitiş Tarihi", 0, 6));
            Type("[editor]", "Sayım");
            Tap("Talep Gönder");
            Do("yes");
            Assert.Contains("Sonuç: Talep Başarıyla Gönderildi", Phone.Alerts);
            var list = Tap("Fazla Mesai Talepleri");
            Assert.Contains("22:00 - ", list);
            Assert.Contains("02:00 / Toplam Saat:4 Onayda Bekliyor", list);
            Do("back");
            ServerDown();
            Assert.DoesNotContain("Sayım", Tap("Fazla Mesai Talepleri"));
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void ASameDayShiftCountsHalfHoursAndMayEndAt24()
        {
            NewOvertime();
            Pick("Başlama Tarihi", 0, 3);
            Pick("Bitiş Tarihi", 0, 3);
            Pick("Saat", 0, 9);
            Pick("Dk", 0, 1);
            // Dk index 1 is half past, so 9:30 to 17:00 is 7.5 hours and 9:30 to 24:00 is 14.5.
            Assert.Contains("Toplam Süre\n7.5", Pick("Saat", 1, 17));
            Assert.Contains("Toplam Süre\n14.5", Pick("Saat", 1, 24));
            Type("[editor]", "Sayım");
            Tap("Talep Gönder");
            Do("yes");
            Assert.Contains("Sonuç: Talep Başarıyla Gönderildi", Phone.Alerts);
            Assert.Contains("24:00 / Toplam Saat:14.5 Onayda Bekliyor", Tap("Fazla Mesai Talepleri"));
        }

        [Fact]
        public void DateHourAndNoteErrors()
        {
            NewOvertime();
            Tap("Talep Gönder");
            Pick("Başlama Tarihi", 0, 3);
            Pick("Bitiş Tarihi", 0, 3);
            Pick("Saat", 0, 17);
            Pick("Saat", 1, 9);
            Tap("Talep Gönder");
            Pick("Saat", 1, 19);
            Tap("Talep Gönder");
            // Missing dates, an end hour before the start on the same day, and an empty note each
            // give one alert, in this order.
            Assert.Equal(new[] { "Hata: Hatalı Tarih Seçildi", "Hata: Hatalı Saat Seçildi", "Hata: Açıklama Boş Geçilemez" }, Phone.Alerts);
        }

        [Fact]
        public void PastOvertimeListsDecidedShifts()
        {
            SignIn("zeynep", "zeynep123");
            Tap("AnaSayfaFazlaMesai.png");
            Assert.Contains("Fazla Mesai | 20.11.2026 | 20.11.2026 | 18:00 | 21:00", Tap("IzinGecmis.png"));
            Do("back");
            ServerDown();
            Tap("IzinGecmis.png");
            Assert.Empty(Phone.Crashes);
        }
    }
}
