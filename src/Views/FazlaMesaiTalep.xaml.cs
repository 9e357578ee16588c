/*
 * Shows a request form for the given profile's name, title and photo, and fills its date and hour
 * pickers from ServiceManager. A running total of hours is kept up to date while pickers change.
 * On submit, the form checks the dates, times and a non-empty description, then builds a model
 * with "HH:mm" time strings. It asks for confirmation, sends the model through the same manager
 * and closes the page on success. The picker selections are the only state the load, total and
 * submit code share.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FazlaMesaiTalep : ContentPage
    {
        /// <summary>
        /// The same manager instance serves both the initial load and the submission.
        /// </summary>
        private readonly ServiceManager _manager = new ServiceManager();
        /// <summary>
        /// Each flag is set on the first hour selection, so its minute picker is defaulted to index
        /// 0 only once and later hour changes keep the chosen minute.
        /// </summary>
        private bool _startHourChanged, _endHourChanged;
        
        private MobileProfile _mobileProfile;
        /// <summary>
        /// Loads no data, so the pickers stay empty and _mobileProfile stays null.
        /// </summary>
        public FazlaMesaiTalep()
        {
            InitializeComponent();
        }

        public FazlaMesaiTalep(MobileProfile mobileProfile)
        {
            _mobileProfile = mobileProfile;
            InitializeComponent();
            LblFmAdSoyad.Text = mobileProfile.AdSoyad;
            LblFmUnvan.Text = mobileProfile.UnvanAd;

            if (mobileProfile.ProfilFoto!=null)
            {
                // The factory builds a new MemoryStream over the photo bytes each time the image
                // source is opened.
                ImgPersonel.Source =ImageSource.FromStream(() => new MemoryStream(mobileProfile.ProfilFoto));
            }
            else
            {
                ImgPersonel.Source = "person.png";
            }

            // LoadData is async void, so the constructor returns before the pickers are filled.
            LoadData();
        }

        private async void LoadData()
        {
            var culture = CultureInfo.InvariantCulture;
            var result = await _manager.GetFazlaMesaiInfo();
            // On failure, or with no selectable dates, the date and hour pickers stay empty. The
            // total stays "-", and submitting stops at the date check.
            if (result.IsFailure || !result.Data.selectableDates.Any()) return;
            foreach (var date in result.Data.selectableDates)
            {
                pckrBaslamaTarihi.Items.Add(date.Key);
                pckrBitisTarihi.Items.Add(date.Key);
            }
            // Parses the last start date and adds one day to the end picker, so a request can run
            // past midnight of the final date. Every key must be in dd.MM.yyyy form or ParseExact
            // throws.
            var endDay = DateTime.ParseExact(pckrBaslamaTarihi.Items.Last(), "dd.MM.yyyy", culture);
            endDay = endDay.AddDays(1);
            pckrBitisTarihi.Items.Add(endDay.Date.ToString("dd.MM.yyyy"));
            
            // Adds 25 entries, 00 to 24, so each index equals its hour and 24 lets the end time be
            // midnight.
            for (var i = 0; i < 25; i++)
            {
                var hour = i < 10 ? "0" + i : i.ToString();
                PckBaslamaSaat.Items.Add(hour);
                PckBitisSaat.Items.Add(hour);
            }
        }

        /// <summary>
        /// Works from picker indices rather than item text. A minute index of 0 is taken as :00 and
        /// a higher index adds or removes half an hour. For example, 09 index 1 to 17 index 0 gives
        /// 17 - 9 = 8, and the earlier end minute lowers it to 7.5.
        /// </summary>
        private void SaatHesapla()
        {
            double result = 0;
            var startHour = PckBaslamaSaat.SelectedIndex;
            var endHour = PckBitisSaat.SelectedIndex;
            var startMinute = PckBaslamaDk.SelectedIndex;
            var endMinute = PckBitisDk.SelectedIndex;
            if (startHour == -1 || endHour == -1 || startMinute == -1 || endMinute == -1)
            {
                lblToplamSure.Text = "-";
                return;
            }

            result = endHour - startHour;

            if (startMinute > endMinute)
            {
                result = result - 0.5;
            }
            else if (endMinute > startMinute)
            {
                result = result + 0.5;
            }
            
            // Without both dates, the total is the same-day value. An end date before the start
            // date adds nothing.
            if (pckrBaslamaTarihi.SelectedIndex != -1 && pckrBitisTarihi.SelectedIndex != -1)
            {
                var start = DateTime.ParseExact(pckrBaslamaTarihi.SelectedItem?.ToString(), "dd.MM.yyyy", CultureInfo.InvariantCulture);
                var end = DateTime.ParseExact(pckrBitisTarihi.SelectedItem?.ToString(), "dd.MM.yyyy", CultureInfo.InvariantCulture);
                if (start<end)
                {
                    // A later end date adds 24 hours for each day between the dates. For example,
                    // 22:00 to 06:00 the next day gives -16 + 24 = 8.
                    result =result+ 24 * (end - start).Days;
                }
            }
            // The invariant culture keeps the decimal point, as in "7.5".
            lblToplamSure.Text =result.ToString(CultureInfo.InvariantCulture);
        }

        private void BaslamaSaatChanged_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Defaulting the minute lets the total show as soon as an hour is picked.
            if (PckBaslamaSaat.SelectedIndex!=-1 && !_startHourChanged)
            {
                PckBaslamaDk.SelectedIndex = 0; 
                _startHourChanged = true;
            }
            SaatHesapla();
        }

        private void BitisSaatChanged_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (PckBitisSaat.SelectedIndex!=-1 && !_endHourChanged)
            {
                PckBitisDk.SelectedIndex = 0; 
                _endHourChanged = true;
            }
            SaatHesapla();
        }

        private async void TalepGonder_OnClicked(object sender, EventArgs e)
        {
            // This comes before ParseExact so that a missing SelectedItem is never parsed.
            if (pckrBaslamaTarihi.SelectedIndex == -1 || pckrBitisTarihi.SelectedIndex == -1)
            {
                await DisplayAlert("Hata", "Hatalı Tarih Seçildi", "Ok");
                return;
            }
            var startHour = PckBaslamaSaat.SelectedIndex;
            var endHour = PckBitisSaat.SelectedIndex;
            var startDay = DateTime.ParseExact(pckrBaslamaTarihi.SelectedItem.ToString(), "dd.MM.yyyy", CultureInfo.InvariantCulture);
            var endDay = DateTime.ParseExact(pckrBitisTarihi.SelectedItem.ToString(), "dd.MM.yyyy", CultureInfo.InvariantCulture);
            var startMinute = PckBaslamaDk.SelectedIndex;
            var endMinute = PckBitisDk.SelectedIndex;
            // Rejects an end date earlier than the start date.
            if (pckrBaslamaTarihi.SelectedIndex ==-1 || pckrBitisTarihi.SelectedIndex ==-1 ||startDay > endDay)
            {
                await DisplayAlert("Hata", "Hatalı Tarih Seçildi", "Ok");
                return;
            }
            // On the same day, the end hour must not be before the start hour. With equal hours,
            // the end minute must be later. Across days, an earlier end time is allowed.
            if (startHour == -1 ||startMinute == -1 || endHour == -1 ||endMinute == -1
                ||(startDay == endDay && (startHour > endHour || startHour == endHour && startMinute >= endMinute)))
            {
                await DisplayAlert("Hata", "Hatalı Saat Seçildi", "Ok");
                return;
            } 
            if (EdtAciklama.Text==null || EdtAciklama.Text=="")
            {
                await DisplayAlert("Hata", "Açıklama Boş Geçilemez", "Ok");
                return;
            }

            // Minute index 0 maps to "00" and any other index to "30", so hour 7 with minute index
            // 1 gives "07:30".
            var startHourString = startHour<10? "0"+startHour :startHour.ToString();
            var startMinuteString =startMinute ==0? "00" : "30";
            var startHourComplete = startHourString + ":" + startMinuteString;
            
            var endHourString = endHour< 10? "0"+endHour :endHour.ToString();
            var endMinuteString =endMinute ==0? "00" : "30";
            var endHourComplete = endHourString + ":" + endMinuteString;
            
            // Dates are parsed again here with the tr-TR culture rather than the exact format used
            // above.
            var fazlaMesaiTalep = new MobileApp.Models.FazlaMesaiTalep()
            {
                BaslamaTarihi = DateTime.Parse(pckrBaslamaTarihi.SelectedItem.ToString(),new CultureInfo("tr-TR", true)),
                BitisTarihi = DateTime.Parse(pckrBitisTarihi.SelectedItem.ToString(),new CultureInfo("tr-TR", true)),
                Aciklama = EdtAciklama.Text,
                BaslamaSaati =startHourComplete,
                BitisSaati = endHourComplete
            };
            // The question quotes the total currently shown in lblToplamSure, not a value
            // recomputed here.
            var question = pckrBaslamaTarihi.SelectedItem+" tarihinde "+lblToplamSure.Text+" saat fazla mesai talebinde bulundunuz. Talep gönderilsin mi?";
            var result = await DisplayAlert("Onay",question, "Tamam", "İptal");
            if (!result) return;
            // A failed response shows its error message and leaves the page open with the form
            // intact.
            var response = await _manager.FazlaMesaiTalep(fazlaMesaiTalep);
            if (response.IsFailure)
            {
                await DisplayAlert("Uyarı", response.ErrorInfo.Message, "OK");
                return;
            }
            await DisplayAlert("Sonuç", "Talep Başarıyla Gönderildi", "Ok");
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Recomputes the total without touching the minute-defaulting flags.
        /// </summary>
        private void SaatChanged_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SaatHesapla();
        }
    }
}
