/*
 * A Xamarin.Forms page where the user fills in a leave request for one leave type chosen from a
 * MobileIzin model. The two-argument constructor fills the balance labels and hour pickers from
 * that model. Picking dates asks ServiceManager.GunHesapla for the day count and return-to-work
 * date, and Duzenle then shows or hides the half-day and hourly controls. The day count shown in
 * LblGun is the shared value: the toggle handlers and SaatHesapla overwrite it, and
 * TalepGonder_OnClicked reads it back when it builds and sends one or two PersonelIzin requests.
 * BtnOzelHakedis switches the balance labels between the general figures and the
 * special-entitlement figures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MobileApp.Ex;
using MobileApp.Helpers;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IzinTalep : ContentPage
    {
        /// <summary>
        /// Carries every server call on this page: the day calculation, the remaining
        /// special-entitlement lookup and the request submission.
        /// </summary>
        private readonly ServiceManager _manager = new ServiceManager();
        private List<MobileIzinTip> _izinTipList = new List<MobileIzinTip>();
        /// <summary>
        /// Off days (holidays) taken from the model; only the local GunHesapla reads them, to
        /// subtract them from a date range.
        /// </summary>
        private readonly List<OffDay> _offDays = new List<OffDay>();
        /// <summary>
        /// True while the balance labels show the special-entitlement figures rather than the
        /// general ones; only BtnOzelHakedis_OnClicked flips it.
        /// </summary>
        private bool _ozelHakGosterim;

        /// <summary>
        /// The leave type the request is for. It is assigned only in the two-argument constructor,
        /// so the parameterless constructor leaves an empty instance here.
        /// </summary>
        private readonly MobileIzinTip _secilenTip = new MobileIzinTip();
        /// <summary>
        /// Source of the balances, type list, off days and leave settings. Submission reads it
        /// again for AyarlarIzin and IzinTipList.
        /// </summary>
        private readonly MobileIzin _mobileIzin = new MobileIzin();
        
        

        /// <summary>
        /// Builds the page with the three hour rows collapsed, but sets no formats, date limits or
        /// model data.
        /// </summary>
        public IzinTalep()
        {
            InitializeComponent();
            RowBaslamaSaat.Height = 0;
            RowBitisSaat.Height = 0;
            RowIzinSaat.Height = 0;
        }

        public IzinTalep(MobileIzin mobileIzin, int id)
        {
            InitializeComponent();

            // The same yyyy-MM-dd display format on all three pickers: start, end and
            // return-to-work date.
            DpckrBaslamaTarihi.Format = "yyyy-MM-dd";
            DpckrBitisTarihi.Format = "yyyy-MM-dd";
            DpckrIseBaslamaTarihi.Format = "yyyy-MM-dd";

            // Start and end cannot be before today. The return date must be at least tomorrow,
            // because it is the day after the last leave day.
            DpckrBaslamaTarihi.MinimumDate = DateTime.Now;
            DpckrBitisTarihi.MinimumDate = DateTime.Now;
            DpckrIseBaslamaTarihi.MinimumDate = DateTime.Now.AddDays(1);
            // Starts the day count at one, the single-day default before any server calculation.
            LblGun.Text = "1";
            
            // Every date picker allows at most one year ahead.
            DpckrBaslamaTarihi.MaximumDate = DateTime.Now.AddYears(1);
            DpckrBitisTarihi.MaximumDate = DateTime.Now.AddYears(1);
            DpckrIseBaslamaTarihi.MaximumDate = DateTime.Now.AddYears(1);

            // saatlik picker
            for (var i = 0; i < 25; i++)
            {
                // The loop runs 0 to 24 inclusive, giving 25 items "00" to "24", so an item's
                // SelectedIndex equals its hour number; SaatHesapla and the submit code depend on
                // this.
                var saat = i < 10 ? "0" + i : i.ToString();
                PckBaslamaSaat.Items.Add(saat);
                PckBitisSaat.Items.Add(saat);
            }
            _mobileIzin = mobileIzin;
            // The id must match a type in the list. Otherwise FirstOrDefault returns null and
            // reading Ad on the next line throws.
            _secilenTip = mobileIzin.IzinTipList.FirstOrDefault(x => x.Id == id);
            _offDays = mobileIzin.OffDays;
            LblTip.Text = _secilenTip.Ad.Trim();
            LblToplam.Text = _mobileIzin.Toplam.ToString(CultureInfo.InvariantCulture);
            LblKalan.Text = _mobileIzin.Kalan.ToString(CultureInfo.InvariantCulture);
            LblKullanilan.Text = _mobileIzin.Kullanilan.ToString(CultureInfo.InvariantCulture);

            if (_mobileIzin.ExtraKullanilan > 0)
            {
                // With extra usage, remaining is recomputed instead of taken from Kalan, e.g.
                // Toplam 14, Kullanilan 10, ExtraKullanilan 2 gives 2.
                LblKalan.Text = (_mobileIzin.Toplam - _mobileIzin.Kullanilan - _mobileIzin.ExtraKullanilan).ToString(CultureInfo.InvariantCulture);
                LblExtraKullanilan.Text = "Extra: +" + _mobileIzin.ExtraKullanilan;
                LblExtraKullanilan.IsVisible = true;
            }
            // The toggle button appears only when at least one special-entitlement figure is
            // positive.
            if (_mobileIzin.OzelHakedisToplam > 0 || _mobileIzin.OzelHakedisKullanilan > 0 || _mobileIzin.OzelHakedisKalan > 0)
            {
                BtnOzelHakedis.IsVisible = true;
            }

            // The hour rows start collapsed; Duzenle opens them only in hourly mode.
            RowBaslamaSaat.Height = 0;
            RowBitisSaat.Height = 0;
            RowIzinSaat.Height = 0;
        }

        /// <summary>
        /// Handles a date change by asking the server for the day count and return date of the
        /// current range, sending the half-day flag with it.
        /// </summary>
        private async void DateSelected(object sender, DateChangedEventArgs e)
        {
            // Does nothing while the start date is after the end date, so no request goes out for
            // an inverted range.
            if (DpckrBaslamaTarihi.Date > DpckrBitisTarihi.Date) return;
                
            var requestModel = new GunHesapDto
            {
                MobileIzinTip = _secilenTip.Id,
                BaslamaTarihi = DpckrBaslamaTarihi.Date,
                BitisTarihi = DpckrBitisTarihi.Date,
                YarimGun = SwcYarimGun.IsToggled
            };
            
            // Duzenle runs whether or not the call succeeds, once the return date below is
            // updated, since the single-day options depend on it.
            var sonuc = await _manager.GunHesapla(requestModel);
            if (sonuc.IsSuccess)
            {
                var data = sonuc.Data;
                // Overwrites the value any toggle handler wrote, so the server figure is the one
                // submitted for a full-day request.
                LblGun.Text = data.Gun.ToString(CultureInfo.InvariantCulture);
                // The server's return date replaces the simple end-plus-one value set by
                // DpckrBitisTarihi_OnDateSelected.
                DpckrIseBaslamaTarihi.Date = data.IseBaslamaTarihi;
                
            }
            else
            {
                await DisplayAlert("İzin günü hesaplanamadı!", string.Empty, "Tamam");
            }
            Duzenle();
        }

        /// <summary>
        /// Half-day and hourly modes exclude each other. Turning one on turns the other off, and
        /// that raises the other switch's Toggled handler in turn.
        /// </summary>
        private void SwcYarimGun_OnToggled(object sender, ToggledEventArgs e)
        {
            if (SwcYarimGun.IsToggled)
            {
                // This raises SwcSaatlik_OnToggled, which writes "1" and runs Duzenle. The lines
                // below run after it, so 0.5 is the value that stays.
                SwcSaatlik.IsToggled = false;
            }

            Duzenle();
            // Written after Duzenle and after any nested handler, so the final label is 0.5 when
            // half-day is on and 1 when it is off.
            LblGun.Text = SwcYarimGun.IsToggled ? 0.5.ToString(CultureInfo.InvariantCulture) : "1";
        }

        /// <summary>
        /// Hourly mode clears the day count to 0 until hours are picked. Submitting before that
        /// fails the zero-day check.
        /// </summary>
        private void SwcSaatlik_OnToggled(object sender, ToggledEventArgs e)
        {
            if (SwcSaatlik.IsToggled)
            {
                SwcYarimGun.IsToggled = false;
                // Set after turning half-day off, whose handler has already written "1", so 0 is
                // what remains.
                LblGun.Text = "0";
            }
            else
            {
                LblGun.Text = "1";
            }

            Duzenle();
        }

        /// <summary>
        /// Sets which mode controls are shown from the dates and switches. The half-day and hourly
        /// options appear only for a single-day request.
        /// </summary>
        private void Duzenle()
        {
            // Single day means the return date is the start date or the day after it, e.g. start
            // the 3rd and return the 4th.
            if (DpckrBaslamaTarihi.Date == DpckrIseBaslamaTarihi.Date || DpckrBaslamaTarihi.Date.AddDays(1) == DpckrIseBaslamaTarihi.Date)
            {
                LblYarimGun.IsVisible = true;
                SwcYarimGun.IsVisible = true;
                LblSaatlik.IsVisible = true;
                SwcSaatlik.IsVisible = true;
                RowSwcYarimGun.Height = new GridLength(1, GridUnitType.Star);
                RowSwcSaat.Height = new GridLength(1, GridUnitType.Star);

                // Half-day takes precedence. If it is on, the hour rows stay collapsed even if the
                // hourly switch were also on.
                if (SwcYarimGun.IsToggled)
                {
                    LblBaslamaSaati.IsVisible = false;
                    PckBaslamaSaat.IsVisible = false;
                    PckBaslamaDk.IsVisible = false;
                    LblBitisSaati.IsVisible = false;
                    PckBitisSaat.IsVisible = false;
                    PckBitisDk.IsVisible = false;
                    LblSaat.IsVisible = false;
                    LblIzinSaat.IsVisible = false;
                    RowBaslamaSaat.Height = 0;
                    RowBitisSaat.Height = 0;
                    RowIzinSaat.Height = 0;
                }
                else if (SwcSaatlik.IsToggled)
                {
                    // Hourly mode opens the three hour rows and shows the start and end hour
                    // pickers and the total-hours label.
                    LblBaslamaSaati.IsVisible = true;
                    PckBaslamaSaat.IsVisible = true;
                    PckBaslamaDk.IsVisible = true;
                    LblBitisSaati.IsVisible = true;
                    PckBitisSaat.IsVisible = true;
                    PckBitisDk.IsVisible = true;
                    LblSaat.IsVisible = true;
                    LblIzinSaat.IsVisible = true;
                    RowBaslamaSaat.Height = GridLength.Star;
                    RowBitisSaat.Height = GridLength.Star;
                    RowIzinSaat.Height = GridLength.Star;
                }

                else
                {
                    // Neither mode is on: a plain full single day, so the hour controls stay
                    // hidden.
                    LblBaslamaSaati.IsVisible = false;
                    PckBaslamaSaat.IsVisible = false;
                    PckBaslamaDk.IsVisible = false;
                    LblBitisSaati.IsVisible = false;
                    PckBitisSaat.IsVisible = false;
                    PckBitisDk.IsVisible = false;
                    LblSaat.IsVisible = false;
                    LblIzinSaat.IsVisible = false;
                    RowBaslamaSaat.Height = 0;
                    RowBitisSaat.Height = 0;
                    RowIzinSaat.Height = 0;
                }
            }
            else
            {
                // Multi-day range: both switches and every hour row collapse.
                LblYarimGun.IsVisible = false;
                SwcYarimGun.IsVisible = false;
                LblSaatlik.IsVisible = false;
                SwcSaatlik.IsVisible = false;
                LblBaslamaSaati.IsVisible = false;
                PckBaslamaSaat.IsVisible = false;
                PckBaslamaDk.IsVisible = false;
                LblBitisSaati.IsVisible = false;
                PckBitisSaat.IsVisible = false;
                PckBitisDk.IsVisible = false;
                LblSaat.IsVisible = false;
                LblIzinSaat.IsVisible = false;
                RowBaslamaSaat.Height = 0;
                RowBitisSaat.Height = 0;
                RowIzinSaat.Height = 0;
                RowSwcSaat.Height = 0;
                RowSwcYarimGun.Height = 0;
                // Each check only clears the opposite switch, so at most one of the two stays on;
                // the one that is on stays on while hidden, and submission still reads it.
                if (SwcYarimGun.IsToggled)
                {
                    SwcSaatlik.IsToggled = false;
                }

                if (SwcSaatlik.IsToggled)
                {
                    SwcYarimGun.IsToggled = false;
                }
                
            }
        }

        /// <summary>
        /// Gives the return date a default of the day after the chosen end date.
        /// </summary>
        private void DpckrBitisTarihi_OnDateSelected(object sender, DateChangedEventArgs e)
        {
            DpckrIseBaslamaTarihi.Date = DpckrBitisTarihi.Date.AddDays(1);
        }

        /// <summary>
        /// Works out the leave days locally: calendar days from the start to the return date, minus
        /// matching off days and, when the type's flags are set, weekend days.
        /// </summary>
        private double GunHesapla()
        {
            var cumartesiDahil = _secilenTip.CumartesiDahil;
            var pazarDahil = _secilenTip.PazarDahil;
            var baslamaTarihi = DpckrBaslamaTarihi.Date;
            var bitisTarihi = DpckrIseBaslamaTarihi.Date;
            // An inverted range counts as zero. This also keeps the weekend loop below, which
            // stops on equality, from running past its end.
            if (baslamaTarihi > bitisTarihi) return 0.0;

            // Whole calendar days, because DatePicker dates carry no time part, e.g. start Monday
            // the 1st and return Saturday the 6th gives 5.
            var gunDouble = (bitisTarihi - baslamaTarihi).TotalDays;

            foreach (var offDay in _offDays)
            {
                if (offDay.Recurring)
                {
                    // A recurring off day is tried in both the start year and the return year, so
                    // a range that crosses a year end still finds it.
                    var baslamaYrTarihi = new DateTime(baslamaTarihi.Year, offDay.Month, offDay.Day);
                    var bitisYrTarihi = new DateTime(bitisTarihi.Year, offDay.Month, offDay.Day);

                    // The || makes one check for both candidate dates, so each off-day entry
                    // subtracts at most once even when both dates fall in the range.
                    if ((baslamaTarihi <= baslamaYrTarihi && baslamaYrTarihi <= bitisTarihi)
                        && !(baslamaYrTarihi.DayOfWeek == DayOfWeek.Saturday && cumartesiDahil)
                        && !(baslamaYrTarihi.DayOfWeek == DayOfWeek.Sunday && pazarDahil)
                        || (baslamaTarihi <= bitisYrTarihi && bitisYrTarihi <= bitisTarihi)
                        && !(bitisYrTarihi.DayOfWeek == DayOfWeek.Saturday && cumartesiDahil)
                        && !(bitisYrTarihi.DayOfWeek == DayOfWeek.Sunday && pazarDahil))

                        if (offDay.WorkHours)
                        {
                            // An off day with WorkHours set removes a whole day; one without it
                            // removes half a day.
                            gunDouble--;
                        }
                        else
                        {
                            gunDouble -= 0.5;
                        }
                }
                else
                {
                    // A one-time off day is parsed from its Date value. It is skipped when it
                    // falls on a Saturday or Sunday that the flags already handle.
                    var offDayTarihi = Convert.ToDateTime(offDay.Date);
                    if ((baslamaTarihi <= offDayTarihi && offDayTarihi <= bitisTarihi)
                        && !(offDayTarihi.DayOfWeek == DayOfWeek.Saturday & cumartesiDahil)
                        && !(offDayTarihi.DayOfWeek == DayOfWeek.Sunday && pazarDahil))

                        if (offDay.WorkHours)
                        {
                            gunDouble--;
                        }
                        else
                        {
                            gunDouble -= 0.5;
                        }
                }
            }


            // With neither weekend flag set, no weekend day is deducted; the braces that follow
            // are only a plain block.
            if (!cumartesiDahil && !pazarDahil) return gunDouble;
            {
                // Walks each day from the start up to but not including the return date, and
                // removes one for each Saturday or Sunday whose flag is set.
                for (; baslamaTarihi != bitisTarihi; baslamaTarihi = baslamaTarihi.AddDays(1))
                {
                    if (cumartesiDahil)
                        if (baslamaTarihi.DayOfWeek == DayOfWeek.Saturday)
                        {
                            gunDouble--;
                        }

                    if (pazarDahil)
                        if (baslamaTarihi.DayOfWeek == DayOfWeek.Sunday)
                        {
                            gunDouble--;
                        }
                }
            }

            return gunDouble;
        }

        
        /// <summary>
        /// Turns the chosen start and end hour and minute into a total in hours and a day fraction,
        /// shown in LblIzinSaat and LblGun.
        /// </summary>
        private void SaatHesapla()
        {
            double izinSaat = 0;

            var bSaat = PckBaslamaSaat.SelectedIndex;
            var bitisSaat = PckBitisSaat.SelectedIndex;
            var baslamaDk = PckBaslamaDk.SelectedIndex;
            var bitisDk = PckBitisDk.SelectedIndex;

            // Until all four pickers have a selection, both labels show "-" instead of a number.
            if (bSaat == -1 || bitisSaat == -1 || baslamaDk == -1 || bitisDk == -1)
            {
                LblIzinSaat.Text = "-";
                LblGun.Text = "-";
                return;
            }

            // Hour indexes equal hour numbers. The minute pickers are read only by comparing
            // indexes, each difference counting as half an hour.
            izinSaat = bitisSaat - bSaat;
            // Example: 09 with the later minute to 17 with the first minute gives 8 minus 0.5,
            // which is 7.5 hours.
            if (baslamaDk > bitisDk)
            {
                izinSaat -= 0.5;
            }
            else if(bitisDk > baslamaDk)
            {
                izinSaat += 0.5;
            }

            LblIzinSaat.Text = izinSaat.ToString(CultureInfo.InvariantCulture);
            // Eight hours make one day and the fraction is capped at 1, so 7.5 hours gives 0.9375
            // and 10 hours gives 1. A negative total passes through unchanged.
            var gun = (izinSaat/8) > 1 ? 1.0 : (izinSaat/8);
            
            LblGun.Text = gun.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Any hour or minute picker change recomputes the totals at once.
        /// </summary>
        private void SaatChanged_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            SaatHesapla();
        }

        /// <summary>
        /// Checks the form and sends the request. When the special entitlement left is smaller than
        /// the requested days, it sends two requests; otherwise one, shaped by the mode. It leaves
        /// the page only after success.
        /// </summary>
        private async void TalepGonder_OnClicked(object sender, EventArgs e)
        {
            // Every exit path below resets IsBusy before showing its alert or returning.
            IsBusy = true;
            // Tarih Seçilirken Günler Atlanması durumunda engellenmesi
            if (DpckrBaslamaTarihi.Date > DpckrBitisTarihi.Date ||
                DpckrBaslamaTarihi.Date > DpckrIseBaslamaTarihi.Date ||
                DpckrBitisTarihi.Date > DpckrIseBaslamaTarihi.Date)
            {
                IsBusy = false; 
                await DisplayAlert("Hata", "Hatalı Tarih Seçildi", "Ok");
                return;
            }

            // The day count comes from the label, so it is whatever the last server result, toggle
            // or hour calculation wrote there.
            var gun = Convert.ToDouble(LblGun.Text, CultureInfo.InvariantCulture);
            // Zero catches hourly mode with no hours picked, or a server result of no working
            // days.
            if (gun == 0)
            {
                IsBusy = false;
                await DisplayAlert("Hata", "Hatalı Tarih Seçildi", "Ok");
                return;
            }

            double kalanOzelHakedis = 0;
            // Without leave settings no request is possible, and the special-entitlement check
            // below needs these settings.
            if (_mobileIzin.AyarlarIzin == null)
            {
                IsBusy = false;
                await DisplayAlert("Uyarı", "Sistemde ayar izinleriniz bulunamadığı için izin talep edememektesiniz.", "Tamam");
                return;
            }
            // Özel İzin Hakedişleri Kullanılıyorsa  ve istek izin tipi ücretli ise kalanıda hesapla.
            if (_mobileIzin.AyarlarIzin.OzelIzinHakedisKullaniliyor && _secilenTip.Tip == 1)
            {
                // This model only asks how much special entitlement is left. It is the only one
                // here that carries CompanyId.
                var personelIzin = new PersonelIzin
                {
                    BaslamaTarih = DpckrBaslamaTarihi.Date,
                    BitisTarih = DpckrBitisTarihi.Date,
                    IseBaslamaTarih = DpckrIseBaslamaTarihi.Date,
                    Gun = gun,
                    TipId = _secilenTip.Id,
                    Aciklama = EdtAciklama.Text,
                    BaslamaSaat = "",
                    BitisSaat = "",
                    CompanyId = _mobileIzin.AyarlarIzin.CompanyId
                };
                // A failed lookup stops the submission and shows the server's message.
                var result = await _manager.GetKalanOzelHakedis(personelIzin);
                if (result.IsFailure)
                {
                    IsBusy = false;
                    await DisplayAlert("Hata", result.Message, "Ok");
                    return;
                }

                // It stays 0 when the lookup is skipped, so the single-request path below is
                // taken.
                kalanOzelHakedis = result.Data;
            }

            

            // Eğer Kalan Özel Hakediş söz konusu ise ikiye böl se seçilen izin tipini işle diğerini ekstra izin olarak ekle.
            if (kalanOzelHakedis > 0 && kalanOzelHakedis < Convert.ToDouble(LblGun.Text, CultureInfo.InvariantCulture))
            {
                // The user must agree to the split; cancelling sends nothing.
                var msg = _secilenTip.Ad + " tipinde, " + DpckrBaslamaTarihi.Date.ToShortDateString() + " - " + DpckrIseBaslamaTarihi.Date.ToShortDateString() + " tarihleri arasında, toplam :" + LblGun.Text + " günlük izin talebiniz, kalan özel hakedişinizden fazla olduğu için 2 ayrı talep olarak kaydedilecektir. Talepler gönderilsin mi?";
                var sonuc = await DisplayAlert("Onay", msg, "Tamam", "İptal");
                if (!sonuc)
                {
                    IsBusy = false;
                    return;
                }

                // The first of the two requests starts from the full form values and is then cut
                // down to the entitlement part.
                var personelIzin = new PersonelIzin()
                {
                    BaslamaTarih = DpckrBaslamaTarihi.Date,
                    BitisTarih = DpckrBitisTarihi.Date,
                    IseBaslamaTarih = DpckrIseBaslamaTarihi.Date,
                    Gun = gun,
                    TipId = _secilenTip.Id,
                    Aciklama = EdtAciklama.Text,
                    BaslamaSaat = "",
                    BitisSaat = ""
                };
                
                #region "Mevcut İznin Ücretli Tip Olarak Ekle"

                // Both dates are moved back, in calendar days, by the days left over for the
                // second part, and the day count becomes the remaining special entitlement.
                personelIzin.Gun = kalanOzelHakedis;
                // Example: end the 5th, return the 6th, gun 5, kalanOzelHakedis 2. Both move back
                // 3 days, giving end the 2nd and return the 3rd with Gun 2.
                personelIzin.BitisTarih = Convert.ToDateTime(personelIzin.BitisTarih).AddDays(-(gun - kalanOzelHakedis));
                personelIzin.IseBaslamaTarih = Convert.ToDateTime(personelIzin.IseBaslamaTarih).AddDays(-(gun - kalanOzelHakedis));
                // The first part uses the first type flagged OzelIzinMi instead of the selected
                // type. If no type has the flag, reading Id throws.
                var ucretliIzinTip = _mobileIzin.IzinTipList.FirstOrDefault(x => x.OzelIzinMi != null && x.OzelIzinMi == true);
                personelIzin.TipId = ucretliIzinTip.Id;
                // Both parts of the split pass false as the second argument; the single-request
                // path below passes true.
                var result = await _manager.IzinTalep(personelIzin, false);
            
                if (result.IsSuccess)
                {
                    #endregion
                    #region "İzin Tip Olarak Ekle"

                    // The second part starts on the first part's return date and keeps the
                    // original end and return dates. In the example that is the 3rd to the 5th,
                    // returning the 6th, with Gun 3.
                    personelIzin = new PersonelIzin()
                    {
                        BaslamaTarih = Convert.ToDateTime(personelIzin.IseBaslamaTarih),
                        BitisTarih = DpckrBitisTarihi.Date,
                        IseBaslamaTarih = DpckrIseBaslamaTarihi.Date,
                        Gun = gun - kalanOzelHakedis,
                        TipId = _secilenTip.Id,
                        Aciklama = EdtAciklama.Text,
                        BaslamaSaat = "",
                        BitisSaat = ""
                    };
                    // This runs only if the first request succeeded. If it fails, the first
                    // request stays sent, since this method sends nothing to undo it.
                    var result1 = await _manager.IzinTalep(personelIzin, false);
                    if (result1.IsSuccess)
                    {
                        #endregion

                        IsBusy = false;
                        await DisplayAlert("Sonuç", "Talep Başarıyla Gönderildi", "Ok");
                        // The page is closed only when every request has succeeded.
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        IsBusy = false;
                        await DisplayAlert("Hata", result1.Message, "Ok");
                    }
                }
                else
                {
                    // When the first request fails, the second is never sent.
                    IsBusy = false;
                    await DisplayAlert("Hata", result.Message, "Ok");
                }
            }
            else
            {
                // Single request: hourly mode takes precedence over half-day, and the full-day
                // form is used when neither switch is on.
                var personelIzin = new PersonelIzin();
                if (SwcSaatlik.IsToggled)
                {
                    // The pickers are read again here, since the form can be submitted without
                    // ever firing SaatHesapla.
                    var bSaat = PckBaslamaSaat.SelectedIndex;
                    var bitisSaat = PckBitisSaat.SelectedIndex;
                    var bDk = PckBaslamaDk.SelectedIndex;
                    var bitisDk = PckBitisDk.SelectedIndex;

                    if (bSaat == -1 || bitisSaat == -1 || bDk == -1 || bitisDk == -1)
                    {
                        IsBusy = false;
                        await DisplayAlert("Hata", "Hatalı Saat Seçildi", "Ok");
                        return;
                    }

                    // Rejects zero or negative totals, such as an end hour before the start hour.
                    if (Convert.ToDouble(LblIzinSaat.Text, CultureInfo.InvariantCulture) <= 0)
                    {
                        IsBusy = false;
                        await DisplayAlert("Hata", "Hatalı Saat Seçildi", "Ok");
                        return;
                    }
                    // Builds HH:mm text; minute index 0 gives ":00" and any other index gives
                    // ":30", e.g. hour 9 with minute index 1 gives "09:30".
                    var baslamaSaat = ((bSaat < 10 ? "0" + bSaat : bSaat.ToString()) + ":" + (bDk == 0 ? "00" : "30"));
                    var bitisSaati = ((bitisSaat < 10 ? "0" + bitisSaat : bitisSaat.ToString()) + ":" + (bitisDk == 0 ? "00" : "30"));
                    personelIzin = new PersonelIzin()
                    {
                        BaslamaTarih = DpckrBaslamaTarihi.Date,
                        BitisTarih = DpckrBitisTarihi.Date,
                        IseBaslamaTarih = DpckrIseBaslamaTarihi.Date,
                        Gun = gun,
                        TipId = _secilenTip.Id,
                        Aciklama = EdtAciklama.Text,
                        BaslamaSaat = baslamaSaat,
                        BitisSaat = bitisSaati
                    };

                    var msg = _secilenTip.Ad + " tipinde, " + DpckrBaslamaTarihi.Date.ToShortDateString() + " tarihinde, " + baslamaSaat + " - " + bitisSaati + " saatleri arasında, toplam: " + LblIzinSaat.Text + " saat izin talebinde bulundunuz. Talep gönderilsin mi?";
                    var sonuc = await DisplayAlert("Onay", msg, "Tamam", "İptal");
                    if (!sonuc)
                    {
                        IsBusy = false;
                        return;
                    }
                }
                else if (SwcYarimGun.IsToggled)
                {
                    // Half-day sends a fixed 0.5 whatever the label holds.
                    personelIzin = new PersonelIzin()
                    {
                        BaslamaTarih = DpckrBaslamaTarihi.Date,
                        BitisTarih = DpckrBitisTarihi.Date,
                        IseBaslamaTarih = DpckrIseBaslamaTarihi.Date,
                        Gun = 0.5,
                        TipId = _secilenTip.Id,
                        Aciklama = EdtAciklama.Text,
                        BaslamaSaat = "",
                        BitisSaat = ""
                    };
                    var msg = _secilenTip.Ad + " tipinde, " + DpckrBaslamaTarihi.Date.ToShortDateString() + " tarihinde, yarım günlük izin talebinde bulundunuz. Talep gönderilsin mi?";
                    var sonuc = await DisplayAlert("Onay", msg, "Tamam", "İptal");
                    if (!sonuc)
                    {
                        IsBusy = false;
                        return;
                    }
                }
                else
                {
                    personelIzin = new PersonelIzin()
                    {
                        BaslamaTarih = DpckrBaslamaTarihi.Date,
                        BitisTarih = DpckrBitisTarihi.Date,
                        IseBaslamaTarih = DpckrIseBaslamaTarihi.Date,
                        Gun = gun,
                        TipId = _secilenTip.Id,
                        Aciklama = EdtAciklama.Text,
                        BaslamaSaat = "",
                        BitisSaat = ""
                    };

                    var msg = _secilenTip.Ad + " tipinde, " + DpckrBaslamaTarihi.Date.ToShortDateString() + " - " + DpckrIseBaslamaTarihi.Date.ToShortDateString() + " tarihleri arasında, toplam :" + LblGun.Text + " günlük izin talebinde bulundunuz. Talep gönderilsin mi?";
                    var sonuc = await DisplayAlert("Onay", msg, "Tamam", "İptal");
                    if (!sonuc)
                    {
                        IsBusy = false;
                        return;
                    }
                }

                // Whichever model the chosen branch built, including the confirmed hourly or
                // half-day one, is sent here.
                var result = await _manager.IzinTalep(personelIzin, true);
                if (result.IsSuccess)
                {
                    IsBusy = false;
                    await DisplayAlert("Sonuç", "Talep Başarıyla Gönderildi", "Ok");
                    await Navigation.PopAsync();
                }
                else
                {
                    IsBusy = false;
                    await DisplayAlert("Hata", result.Message, "Ok");
                }
            }
        }

        /// <summary>
        /// Switches the three balance labels and their captions between the general and
        /// special-entitlement figures, and swaps the button image to show the other view.
        /// </summary>
        private void BtnOzelHakedis_OnClicked(object sender, EventArgs e)
        {
            // Going back to the general view repeats the constructor's display logic, including
            // the extra-usage adjustment of the remaining balance.
            if (_ozelHakGosterim)
            {
                _ozelHakGosterim = false;
                BtnOzelHakedis.Source = "IzTalepOzel.png";
                LblToplamBilgi.Text = "Toplam";
                LblToplam.Text = _mobileIzin.Toplam.ToString(CultureInfo.InvariantCulture);
                LblKullanilanBilgi.Text = "Kullanılan";
                LblKullanilan.Text = _mobileIzin.Kullanilan.ToString(CultureInfo.InvariantCulture);
                LblKalanBilgi.Text = "Kalan";
                LblKalan.Text = _mobileIzin.Kalan.ToString(CultureInfo.InvariantCulture);

                if (_mobileIzin.ExtraKullanilan > 0)
                {
                    LblKalan.Text = (_mobileIzin.Toplam - _mobileIzin.Kullanilan - _mobileIzin.ExtraKullanilan).ToString(CultureInfo.InvariantCulture);
                     LblExtraKullanilan.Text = "Extra: +" + _mobileIzin.ExtraKullanilan;
                    LblExtraKullanilan.IsVisible = true;
                }
            }
            else
            {
                _ozelHakGosterim = true;
                // The extra-usage label is hidden here and shown again only when the general view
                // is restored with ExtraKullanilan above zero.
                BtnOzelHakedis.Source = "IzTalepGenel.png";
                LblToplamBilgi.Text = "Öz.Hak.Toplam";
                LblToplam.Text = _mobileIzin.OzelHakedisToplam.ToString(CultureInfo.InvariantCulture);
                LblKullanilanBilgi.Text = "Öz.Hak.Kullanılan";
                LblKullanilan.Text = _mobileIzin.OzelHakedisKullanilan.ToString(CultureInfo.InvariantCulture);
                LblKalanBilgi.Text = "Öz.Hak.Kalan";
                LblKalan.Text = _mobileIzin.OzelHakedisKalan.ToString(CultureInfo.InvariantCulture);
                LblExtraKullanilan.IsVisible = false;
            }
            
        }
    }
}
