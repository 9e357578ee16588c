/*
 * Fetches a demographic report through ServiceManager when the page is built and turns its first
 * four series into donut charts of percentage shares, one series per chart control. Each series
 * goes through the same steps: reset the palette position, convert each point to its share of the
 * series total, colour it from the point or the fallback palette, then assign a DonutChart. A
 * failed report leaves every chart unset.
 */
using MobileApp.Models;
using MobileApp.Provider;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Microcharts;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Demografik : ContentPage
    {
        /// <summary>
        /// One service instance per page, used only by Load.
        /// </summary>
        private readonly ServiceManager _manager = new ServiceManager();

        public Demografik()
        {
            InitializeComponent();
            // Load is async void and not awaited, so the constructor returns before the report
            // arrives and the charts appear once the call completes.
            Load();
        }

        private async void Load()
        {
            var res =await _manager.DemografikRapor();
            // When IsSuccess is false nothing is drawn and no message is shown.
            if (res.IsSuccess)
            {
                // Fallback colours, picked by entry position when a data point carries no Color,
                // e.g. the third point without a colour gets "#8bbc21".
                string[] renkler = new string[] {
                    "#2f7ed8","#0d233a","#8bbc21","#910000","#1aadce",
                    "#492970","#f28f43","#77a1e5","#c42525","#a6c96a"
                };
                // Position of the current entry within its series, used only to index renkler.
                var item = 0;
                // Series positions 0 to 3 are bound to the four charts in this fixed order.
                var (cinsiyet,yaka ,medeni,askerlik)= (res.Data.Series[0] , res.Data.Series[1],res.Data.Series[2],res.Data.Series[3]);

                var tempCinsiyetEntity = new List<Microcharts.Entry>();
                foreach (var data in cinsiyet.Data)
                {
                    // Share of the series total as a percentage, e.g. Y values 30 and 10 give 75.0
                    // and 25.0. The total is summed again on every pass, and a total of zero
                    // gives 0.
                    decimal value = cinsiyet.Data.Sum(x => x.Y) == 0 ? 0 : (data.Y * 100) / cinsiyet.Data.Sum(x => x.Y);
                    // The slice is sized by the percentage cast to float, while the label rounds
                    // it to one decimal, e.g. 66.666… shows as "66.7 %".
                    tempCinsiyetEntity.Add(new Microcharts.Entry((float)value)
                    {
                        Color = SkiaSharp.SKColor.Parse(data.Color ?? renkler[item]),
                        Label = data.Name,
                        ValueLabel = value.ToString("0.0") + " %"
                    });
                    item++;
                }
                ChartCinsiyet.Chart = new DonutChart
                {
                    Entries = tempCinsiyetEntity,
                    LabelTextSize = 60
                };


                // Reset so this series starts again from the first fallback colour.
                item = 0;
                var tempYakaEntity = new List<Microcharts.Entry>();
                foreach (var data in yaka.Data)
                {
                    // Same percentage rule as the first series, including 0 for a zero total.
                    decimal value = yaka.Data.Sum(x => x.Y) == 0 ? 0 : (data.Y * 100) / yaka.Data.Sum(x => x.Y);
                    tempYakaEntity.Add(new Microcharts.Entry((float)value)
                    {
                        Color = SkiaSharp.SKColor.Parse(data.Color ?? renkler[item]),
                        Label = data.Name,
                        ValueLabel = value.ToString("0.0") + " %"
                    });
                    item++;
                }
                ChartYaka.Chart = new DonutChart
                {
                    Entries = tempYakaEntity,
                    LabelTextSize = 60
                };


                // Reset again for the third series.
                item = 0;
                var tempMedeniEntity = new List<Microcharts.Entry>();
                foreach (var data in medeni.Data)
                {
                    decimal value = medeni.Data.Sum(x => x.Y) == 0 ? 0 : (data.Y * 100) / medeni.Data.Sum(x => x.Y);
                    tempMedeniEntity.Add(new Microcharts.Entry((float)value)
                    {
                        Color = SkiaSharp.SKColor.Parse(data.Color ?? renkler[item]),
                        Label = data.Name,
                        ValueLabel = value.ToString("0.0") + " %"
                    });
                    item++;
                }
                ChartMedeniDurum.Chart = new DonutChart
                {
                    Entries = tempMedeniEntity,
                    LabelTextSize = 60
                };

                // Reset again for the fourth series.
                item = 0;
                var tempaskerlikEntity = new List<Microcharts.Entry>();
                foreach (var data in askerlik.Data)
                {
                    decimal value = askerlik.Data.Sum(x => x.Y) == 0 ? 0 : (data.Y * 100) / askerlik.Data.Sum(x => x.Y);
                    tempaskerlikEntity.Add(new Microcharts.Entry((float)value)
                    {
                        Color = SkiaSharp.SKColor.Parse(data.Color ?? renkler[item]),
                        Label = data.Name,
                        ValueLabel = value.ToString("0.0") + " %"
                    });
                    item++;
                }
                // All four charts share the label size of 60.
                ChartAskerlik.Chart = new DonutChart
                {
                    Entries = tempaskerlikEntity,
                    LabelTextSize = 60
                };

            }
        }

    }

}
