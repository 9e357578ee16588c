using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using MobileApp.Provider;
using MobileApp.Models;

namespace MobileApp
{
    public partial class App : Application
    {
        public App()
        {
            // Loads the resources declared in the App markup before the application starts
            // running.
            InitializeComponent();
        }

        protected override void OnStart()
        {

        }

    }
}
