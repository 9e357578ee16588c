// Stand-in for Acr.UserDialogs (not served by the registry): only the call src/ makes.
// An alert travels the way a page alert reaches the phone: as Xamarin.Forms' alert message,
// which the phone (stubs/Host) shows.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void Alert(string message, string title = null, string okText = null)
        {
            MessagingCenter.Send(Application.Current?.MainPage ?? new Page(), Page.AlertSignalName,
                new AlertArguments(title, message, null, okText ?? "OK"));
        }
    }
}
