using Xunit;

namespace MobileApp.Tests
{
    public class SignInTests : PhoneTest
    {
        [Fact]
        public void SignInOpensTheHomePageWithTheEmployee()
        {
            var screen = SignIn("zeynep", "zeynep123");
            Assert.Contains("== Ana Sayfa", screen);
            Assert.Contains("Zeynep Kaya", screen);
            Assert.Empty(Phone.Crashes);
        }
    }
}
