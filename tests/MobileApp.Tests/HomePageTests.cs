/*
 * Signs in as a manager and, for each home tile, expects its panel's text on screen with the home
 * tiles gone, and expects the phone's back command to bring the home screen back.
 */
using Xunit;

namespace MobileApp.Tests
{
    public class HomePageTests : PhoneTest
    {
        [Fact]
        public void TilesOpenTheirPanelsAndBackReturnsWithBadgesCounted()
        {
            var home = SignIn("mehmet", "mehmet123");
            Assert.Contains("Mehmet Demir\nSatış Müdürü", home);
            foreach (var (tile, panel) in new[] { ("AnaSayfaTimeline.png", "TimelineOnay.png\n*2*\nOnaylar\n"), ("AnaSayfaIzin.png", "Yeni İzin"),
                         ("AnaSayfaFazlaMesai.png", "Fazla Mesai Yeni"), ("AnaSayfaDiger.png", "Belge Talep") })
            {
                var screen = Tap(tile);
                Assert.True(screen.Contains(panel), screen);
                Assert.DoesNotContain("AnaSayfaIzin.png", screen);
                Assert.Contains("AnaSayfaIzin.png", Do("back"));
            }
            // The timeline panel also leads home through its own Back.png button, without the
            // phone's back command.
            Tap("AnaSayfaTimeline.png");
            Assert.Contains("== Ana Sayfa", Tap("Back.png"));
        }
    }
}
