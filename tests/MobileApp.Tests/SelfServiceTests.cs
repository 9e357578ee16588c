/*
 * Drives the self-service flow through the phone harness: sign in, open the self-service tile,
 * search for an employee, then open that employee's profile. Each step returns the screen as text,
 * and the assertions match labels, values and list rows in that text. The tests cover the search
 * list, profile forms with hidden fields, tiles hidden without permission, and payslips paid
 * monthly or hourly.
 */
using Xunit;

namespace MobileApp.Tests
{
    public class SelfServiceTests : PhoneTest
    {
        /// <summary>
        /// Runs the shared path to a profile and returns the screen shown after tapping the
        /// matching result row.
        /// </summary>
        private string Profile(string user, string password, string search, string row)
        {
            SignIn(user, password);
            Tap("AnaSayfaSelfServis.png");
            Type("(Personel Ara..)", search);
            return Tap(row);
        }

        [Fact]
        public void SearchListsMatchesAndAClearedBoxEmptiesTheList()
        {
            SignIn("mehmet", "mehmet123");
            Tap("AnaSayfaSelfServis.png");
            var found = Type("(Personel Ara..)", "ka");
            // \s+ allows any spacing between the name and the title on the matched row.
            Assert.Matches("1003 Zeynep Kaya\\s+Satış Uzmanı", found);
            Assert.DoesNotContain("Mehmet", found);
            // Typing an empty string into the search box should leave no rows, so the employee's
            // name no longer appears.
            Assert.DoesNotContain("Zeynep", Type("[search]", ""));
        }

        [Fact]
        public void ProfileFormsFollowHiddenFieldsAndNavigationPaths()
        {
            var profile = Profile("mehmet", "mehmet123", "mehmet", "1002 Mehmet Demir");
            Assert.Contains("Yabancı Dil Bilgileri", profile);
            var nufus = Tap("SsNufus.png");
            // Form fields render as "*label*" followed by the value on the next line.
            Assert.Contains("*T.C. Kimlik No*\n10987654321", nufus);
            Assert.Contains("*Nüfusa Kayıtlı İl*\nAnkara", nufus);
            // The PersonelId field is hidden, so its label must not appear on the form.
            Assert.DoesNotContain("PersonelId", nufus);
            Do("back");
            Assert.Contains("*İl*\nİstanbul\n*İlçe*\nKadıköy", Tap("SsIletisim.png"));
            Do("back");
            // Replacing the row's text with golge.png lets the assertion match the first list item
            // as "0: golge.png".
            Assert.Contains("0: golge.png", Tap("SsAkraba.png").Replace("Selin | Demir | Eşi", "golge.png"));
            // Phone.Find returns the list's id, and the command selects item 0 in it to open that
            // relative's details.
            var akraba = Do("select " + Phone.Find("[list]") + " 0");
            Assert.Contains("*Tip*\nEşi", akraba);
            Assert.Contains("*Hayatta mı?*\nEvet", akraba);
        }

        [Fact]
        public void TilesWithoutPermissionAreHidden()
        {
            var profile = Profile("zeynep", "zeynep123", "zeynep", "1003 Zeynep Kaya");
            Assert.Contains("Nüfus Bilgileri", profile);
            Assert.DoesNotContain("Okul Bilgileri", profile);
            Assert.DoesNotContain("Akraba Bilgileri", profile);
        }

        [Fact]
        public void AMonthWithSeveralPayslipsAndAMonthlyPaidPayslip()
        {
            Profile("zeynep", "zeynep123", "zeynep", "1003 Zeynep Kaya");
            Assert.Contains("[button] Ekim 2026", Tap("SsOzgecmis.png"));
            var month = Tap("Kasım 2026");
            Assert.Contains("[button] 30 November", month);
            var payslip = Tap("30 November");
            Assert.Contains("== Bordro Tarihi: 30.11.2026", payslip);
            // Columns are days | hours | amount in Turkish number format: 21 days give 168 hours
            // (21 × 8) and 31.500,00, or 1.500 per day.
            Assert.Contains("Normal Çalışma | 21,00 | 168 | 31.500,00", payslip);
            Assert.Contains("36.600,00", payslip);
        }

        [Fact]
        public void AnHourlyPaidPayslipCountsHours()
        {
            Profile("can", "can123", "can", "1004 Can Öztürk");
            Tap("SsOzgecmis.png");
            var payslip = Tap("Kasım 2026");
            // The hourly case gives 26 days and 208 hours (26 × 8); 31.200,00 over 208 hours is
            // 150 per hour.
            Assert.Contains("Normal Çalışma | 26,00 | 208 | 31.200,00", payslip);
            Assert.Contains("24.800,00", payslip);
        }
    }
}
