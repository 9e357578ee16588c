/*
 * Loads one record by id through ServiceManager and fills this page's labels and lists section by
 * section. Each section is either a list of BordroGosterim rows bound to a ListView's
 * BindingContext or a computed total written to a label. The id constructor starts LoadData
 * without awaiting it, so the page appears first and is filled once the call returns. On a failed
 * result every control keeps its XAML state.
 */
using System;
using System.Linq;
using MobileApp.Helpers;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BordroAyrinti : ContentPage {
        /// <summary>
        /// Each page instance gets its own ServiceManager, used only by LoadData.
        /// </summary>
        private readonly ServiceManager _manager = new ServiceManager();

        /// <summary>
        /// Builds only the XAML; nothing is loaded, so every control keeps its XAML defaults.
        /// </summary>
        public BordroAyrinti() {
            InitializeComponent();
        }

        public BordroAyrinti(int bordroId) {
            InitializeComponent();

            // LoadData is async void, so this constructor returns before any data arrives, and an
            // exception thrown after the await does not reach the code creating the page.
            LoadData(bordroId);
        }

        private async void LoadData(int bordroId) {
            var result = await _manager.GetBordroBasimById(bordroId);

            // A failed call leaves the page as built, with no message shown and no retry.
            if (!result.IsSuccess)
                return;

            var bordroDetay = result.Data;

            var bordro = bordroDetay.Bordro;

            // The dd.MM.yyyy format pads day and month to two digits, separated by dots.
            Title = $"Bordro Tarihi: {bordro.Tarih:dd.MM.yyyy}";

            // İşyeri
            LblIsyeri.Text = bordroDetay.Isyeri.Ad;
            LblIsyeriSicilNo.Text = bordroDetay.Isyeri.IsyeriSicilNo;
            LblIsyeriTic.Text = bordroDetay.Isyeri.TicaretSicilNo;
            // Tax number and tax office are joined with a slash into one label.
            LblIsyeriVergi.Text = bordroDetay.Isyeri.VergiNo + "/" + bordroDetay.Isyeri.VergiDairesi;

            // Günler
            var gunler = new System.Collections.Generic.List<BordroGosterim>();
            var gunlerSayi = 0;
            // Casting 0 to 8 to BordroDetayAltTip checks only those nine underlying values. For
            // each one, the first Puantaj detail with that AltTip becomes a row, so any later
            // duplicate is ignored and a missing value adds no row.
            for (var i = 0; i < 9; i++) {
                var altTip = (BordroDetayAltTip) i;

                var p = bordro.Details.FirstOrDefault(
                    x => x.Tip == BordroDetayTip.Puantaj && x.AltTip == altTip);

                if (p == null)
                    continue;

                // Counts the rows actually added, so the list height can follow it later.
                gunlerSayi++;

                // A zero Gun or Saat shows as blank, but Column4 is still computed. For Isci it is
                // Ucret times Saat, for example 50 × 8 = 400. Otherwise it is Gun/30 times Ucret,
                // for example 10/30 × 3000 = 1000.
                gunler.Add(new BordroGosterim {
                    Column1 = altTip.GetDisplayName(),
                    Column2 = p.Gun > 0 ? p.Gun.ToCurrencyString() : "",
                    Column3 = p.Saat > 0 ? p.Saat.ToString() : "",
                    Column4 = bordro.PersonelTip == IsciMemur.Isci ? (bordro.Ucret.AsDecimal() * p.Saat.AsDecimal()).ToCurrencyString() :
                        (p.Gun.AsDecimal() / 30 * bordro.Ucret.AsDecimal()).ToCurrencyString()
                });
            }

            // FazlaMesaiList entries come after the Puantaj rows. They leave Column2 blank and
            // reuse the gunlerSayi counter.
            foreach (var displayBordroDetay in bordroDetay.FazlaMesaiList) {
                gunlerSayi++;
                gunler.Add(new BordroGosterim {
                    Column1 = displayBordroDetay.Ad,
                    Column2 = "",
                    Column3 = displayBordroDetay.Saat.ToCurrencyString(),
                    Column4 = displayBordroDetay.Tutar.ToCurrencyString()
                });
            }

            // Each row takes 25 units of height, so an empty section gets height 0.
            LstGunler.HeightRequest = gunlerSayi * 25;
            LstGunler.BindingContext = gunler;

            // Toplam Gün
            LblGunToplam.Text = bordro.Gun.ToString();
            LblSaatToplam.Text = bordroDetay.CalismaSaati.ToCurrencyString();
            // Same rule as the per-row amounts, but over the totals: CalismaSaati for Isci,
            // bordro.Gun for the rest.
            LblTutarToplam.Text = bordro.PersonelTip == IsciMemur.Isci ? 
                (bordro.Ucret.AsDecimal() * bordroDetay.CalismaSaati).ToCurrencyString() :
                (bordro.Gun.AsDecimal() / 30 * bordro.Ucret.AsDecimal()).ToCurrencyString();

            // Kazança Esas Parametreler
            var kazancaEsas = new System.Collections.Generic.List<BordroGosterim> {
                new BordroGosterim {
                    // These twelve rows fill only Column1 and Column2. Two values are derived
                    // here. The previous cumulative tax is KumuleGelirVergisi minus GelirVergisi,
                    // for example 5000 − 800 = 4200. The used SGK carry-over is the sum of the two
                    // KullanilanSgkDevir fields.
                    Column1 = "Gelir Vergisi İndirimi",
                    Column2 = bordro.GelirVergisiIndirim.ToCurrencyString(),
                },
                new BordroGosterim {
                    Column1 = "Bes İndirimi",
                    Column2 = bordro.BesIndirimi.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Özel Sağlık Sigortası İndirimi",
                    Column2 = bordro.OzelSaglikIndirim.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Maaş",
                    Column2 = bordro.Ucret.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Eski Küm.Ver.Matrahı",
                    Column2 = bordro.OncekiGelirVergisiMatrah.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Eski Kümüle Vergi",
                    Column2 = (bordro.KumuleGelirVergisi.AsDecimal() - bordro.GelirVergisi.AsDecimal()).ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Kümüle Ver.Matrahı",
                    Column2 = bordro.KumuleGelirVergisiMatrah.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Kümüle Vergi",
                    Column2 = bordro.KumuleGelirVergisi.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "İkramiye Neti",
                    Column2 = bordro.IkramiyeTutar.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Bordro Günü",
                    Column2 = bordro.Gun.AsDecimal().ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Kullanılan SGK Devir Matrahı",
                    Column2 = (bordro.KullanilanSgkDevirOncekiAy.AsDecimal() + bordro.KullanilanSgkDevirGecenAy.AsDecimal()).ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Devreden SGK Matrahı",
                    Column2 = bordro.DevredenSgkMatrah.ToCurrencyString()
                }
            };

            // This height is fixed and does not follow the number of rows, unlike the per-row
            // sizing used for the variable lists.
            LstKazancaEsas.HeightRequest = 280;
            LstKazancaEsas.BindingContext = kazancaEsas;

            // Gelir Kazanç
            var gelirKazanc = new System.Collections.Generic.List<BordroGosterim>();
            // The count comes from OdenekList before the loop, so the height matches the number of
            // rows added, one per entry.
            var odenekSayi = bordroDetay.OdenekList.Count;
            foreach (var displayBordroDetay in bordroDetay.OdenekList) {
                gelirKazanc.Add(new BordroGosterim {
                    Column1 = displayBordroDetay.Ad,
                    Column2 = displayBordroDetay.Tutar.ToCurrencyString()
                });
            }

            LstGelirKazanc.HeightRequest = odenekSayi * 25;
            LstGelirKazanc.BindingContext = gelirKazanc;

            // Resmi Kesintiler
            var resmiKesintiler = new System.Collections.Generic.List<BordroGosterim> {
                new BordroGosterim {
                    // Each row holds the employee share in Column2, the employer share in Column3
                    // ("-" where there is none) and the base amount in Column4.
                    Column1 = "SGK",
                    Column2 = bordro.SgkKesintisi.ToCurrencyString(),
                    Column3 = bordro.SgkKesintisiIsveren.ToCurrencyString(),
                    Column4 = bordro.SgkMatrah.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Gelir Vergisi",
                    Column2 = bordro.GelirVergisi.ToCurrencyString(),
                    Column3 = "-",
                    Column4 = bordro.GelirVergisiMatrah.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "Damga Vergisi",
                    Column2 = bordro.DamgaVergisi.ToCurrencyString(),
                    Column3 = "-",
                    Column4 = bordro.DamgaVergisiMatrah.ToCurrencyString()
                },
                new BordroGosterim {
                    Column1 = "İşsizlik Sigortası",
                    Column2 = bordro.IssizlikKesintisi.ToCurrencyString(),
                    Column3 = bordro.IssizlikKesintisiIsveren.ToCurrencyString(),
                    Column4 = bordro.IssizlikMatrah.ToCurrencyString()
                }
            };

            // A fixed height for the four fixed rows.
            LstResmiKesinti.HeightRequest = 100;
            LstResmiKesinti.BindingContext = resmiKesintiler;

            // The employee total adds up the four employee deductions shown in Column2 above.
            LblIsciToplam.Text = (bordro.SgkKesintisi.AsDecimal() + bordro.GelirVergisi.AsDecimal() +
                                  bordro.DamgaVergisi.AsDecimal() + bordro.IssizlikKesintisi.AsDecimal())
                .ToCurrencyString();
            // Only SGK and İşsizlik have employer shares, so only those two go into the employer
            // total.
            LblIsverenToplam.Text =
                (bordro.SgkKesintisiIsveren.AsDecimal() + bordro.IssizlikKesintisiIsveren.AsDecimal())
                .ToCurrencyString();
            // The base-amount total is left empty.
            LblMatrahToplam.Text = "";

            // Özel Kesinti
            var ozelKesintiler = new System.Collections.Generic.List<BordroGosterim>();
            // As with OdenekList, the row count sets the list height at 25 per entry.
            var kesintiSayi = bordroDetay.KesintiList.Count;
            foreach (var displayBordroDetay in bordroDetay.KesintiList) {
                ozelKesintiler.Add(new BordroGosterim {
                    Column1 = displayBordroDetay.Ad,
                    Column2 = displayBordroDetay.Tutar.ToCurrencyString()
                });
            }

            LstOzelKesinti.HeightRequest = kesintiSayi * 25;
            LstOzelKesinti.BindingContext = ozelKesintiler;

            // The total is summed directly from KesintiList rather than from the display rows, and
            // an empty list sums to zero.
            LblOzelKesintiToplam.Text = bordroDetay.KesintiList.Sum(x => x.Tutar).ToCurrencyString();

            // These totals come straight from the record and are not recomputed from the lists
            // above.
            LblGelirlerToplam.Text = bordro.ToplamGelir.ToCurrencyString();
            LblKesintilerToplam.Text = bordro.ToplamKesinti.ToCurrencyString();
            LblAgi.Text = bordro.Agi.ToCurrencyString();
            // The net label adds Agi to NetTutar, for example 10000 + 500 shows 10500.
            LblNet.Text = (bordro.NetTutar.AsDecimal() + bordro.Agi.AsDecimal()).ToCurrencyString();
        }
    }
}
