using System;
using System.Collections.Generic;
using MobileApp.Models;
using MobileApp.Provider;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileApp.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApprovalDetails : ContentPage {

        /// <summary>
        /// Set only by the constructor that takes an id. It stays zero with the parameterless
        /// constructor, but that constructor never loads details, so no approve or reject buttons
        /// exist to send it.
        /// </summary>
        private readonly int _approvalId;

        //BackEnd Apilerinin Erişilebildiği sınıf. Api Kodları yapısız ServiceManager yapıyor.
        private readonly ServiceManager _manager = new ServiceManager();

        //Compile Sırasında Açılan XmL Dosyasının Görüntülenmesi için
        public ApprovalDetails() {
            // Builds only the empty XAML page. No request is loaded, so the page stays blank.
            InitializeComponent();
        }

        //Talebin Detaylarını Gösteren Method
        public ApprovalDetails(int id) {
            InitializeComponent();
            // Stored before the load starts so the tap handlers built during the load send this
            // id.
            _approvalId = id;
            // This call is not awaited. The constructor returns once the first await inside is
            // reached, with the spinner already showing, and the details replace it later on the
            // UI thread.
            GetApprovalDetail(id);
        }

        //Api'den Talebin Detaylarını Alıyoruz.
        private async void GetApprovalDetail(int id) {
            // ActivityLoad is inside the try, so the finally resets IsBusy on every path.
            try {
                //ActivityLoad Methodu Loading Animasyonu Gösteriyor.
                ActivityLoad();

                //Apiden Sonuç Alındı.
                var apiResult = await _manager.GetApprovalActionDetails(id);

                //Eğer Talebin Sonucu Başarısız ise
                if (apiResult.IsFailure) {
                    //Label Sınıfına Hata Mesajı Verildi
                    var label = new Label {
                        Text = "Onay Getirilirken Hata Oluştu!",
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        TextColor = Color.Red,
                        FontSize = 24
                    };
                    // This replaces the spinner with the message alone. No buttons are built, so
                    // nothing can be sent for a request that failed to load.
                    Content = label;

                    //Dönen Cevaptaki Data Boş ise alttaki görevler yapılacak
                } else if (apiResult.Data == null) {
                    //labelstack isminde yapı oluşturuldu
                    var labelstack = new StackLayout {
                        //Mevcut elemanların alt alta dik olarak görünmesini sağlar
                        Orientation = StackOrientation.Vertical,
                        //Elemanlar arası 30px boşluk bırakır.
                        Spacing = 30,
                        Margin = new Thickness(10, 100, 10, 10)
                    };

                    //Bilgi mesajını gösterecek label oluşturduk
                    var label = new Label {
                        //Yerini ve boyutunu girdik.
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        //Yazı Tipini girdik
                        Text = "Onaylanmış ya da Reddedilmiş Talep",
                        FontSize = 24
                    };

                    //Labelstack'e label'ı ekledik.
                    labelstack.Children.Add(label);

                    //Ve oluşturduğumuz stack'i page'e ekliyoruz
                    Content = labelstack;
                }

                //Talep başarılı ve Data boş değil ise alttaki görevler yapılacak
                else {
                    //Apiden gelen veriler alındı
                    var data = apiResult.Data;

                    //detailstack isminde bir yapı oluşturuldu
                    var detailstack = new StackLayout {
                        //Mevcut elemanların alt alta dik olarak görünmesini sağlar
                        Orientation = StackOrientation.Vertical,
                        //Elemanlar arası 30px boşluk bırakır.
                        Spacing = 30,
                        Margin = new Thickness(10, 100, 10, 10)
                    };

                    // Foreach ile backendden gelen tüm verileri alır ve ApprovalActionDetail ile item değişkenine atar.
                    foreach (ApprovalActionDetail item in data) {
                        //Yan yana görünecek elemanlar için labelstack oluşturduk
                        var labelstack = new StackLayout {
                            //Mevcut elemanların yan yana yatay olarak görünmesini sağlar
                            Orientation = StackOrientation.Horizontal,
                            //Elemanlar arası 10px boşluk bırakır.
                            Spacing = 10,
                            //Yerini ve boyutunu girdik
                            VerticalOptions = LayoutOptions.Center
                        };

                        // An empty list adds no rows and leaves only the two buttons. A null
                        // FieldName or NewValue shows an empty label.
                        var label = new Label {
                            //Alan adını gösteren label
                            Text = item.FieldName,
                            //Yerini ve boyutunu girdik.
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            //Yazı Tipini girdik
                            FontSize = 20
                        };

                        //Labelstack'e label'ı ekledik
                        labelstack.Children.Add(label);

                        //Sağ tarafta yeni değeri gösteren label oluşturduk
                        var newValueLabel = new Label {
                            Text = item.NewValue,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            FontSize = 20,
                        };

                        //Labelstack'e Yan Yana iki elemanı ekledik.
                        labelstack.Children.Add(newValueLabel);

                        //Detailstack'e labelstack'i ekledik.
                        detailstack.Children.Add(labelstack);
                    }

                    //Alttaki red ve onay için horizontal stack katmanı oluşturduk
                    //Horizontal olmasının nedeni reddi sola onayı sağa koymak için
                    var clickstack = new StackLayout {
                        //Mevcut elemanların yan yana yatay olarak görünmesini sağlar
                        Orientation = StackOrientation.Horizontal,
                        //Elemanlar arası 1px boşluk bırakır.
                        Spacing = 1,
                        //Yerini ve boyutunu girdik
                        VerticalOptions = LayoutOptions.EndAndExpand
                    };

                    //image nesnesi oluşturuyoruz reddetip
                    var reddet = new Image {
                        //Image objesine gösterilecek fotoğraf
                        Source = "ApprovalRed.png",
                        //Yerini ve boyutunu girdik.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        //Yerini ve boyutunu girdik.
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    //Image oluşturuyoruz onayyap
                    var onay = new Image {
                        //Image objesine gösterilecek fotoğraf
                        Source = "ApprovalOnay.png",
                        //Yerini ve boyutunu girdik.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        //Yerini ve boyutunu girdik.
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    // Image has no click event, so a tap recognizer makes the picture act as a
                    // button.
                    var redClickGesture = new TapGestureRecognizer();
                    //redClickGesture'ye tıklandığında RedButtonOnClicked metodu çalışacak
                    redClickGesture.Tapped += RedButtonOnClicked;
                    //redClickGesture'yi reddet resmine ekledik.
                    reddet.GestureRecognizers.Add(redClickGesture);

                    // Each recognizer is attached to exactly one image, so the reject and approve
                    // handlers cannot both fire from one tap.
                    var greenClickGesture = new TapGestureRecognizer();
                    //greenClickGesture'ye tıklandığında OnayButtonOnClicked metodu çalışacak
                    greenClickGesture.Tapped += OnayButtonOnClicked;
                    //greenClickGesture'yi onay resmine ekledik.
                    onay.GestureRecognizers.Add(greenClickGesture);

                    //Red ve onay resimlerini clickstack'e ekledik.
                    clickstack.Children.Add(reddet);
                    // Reject is added before approve, so it sits on the left. Both images use
                    // FillAndExpand, so they split the row width.
                    clickstack.Children.Add(onay);

                    //detailstack'e Son ekledim clickstacki
                    detailstack.Children.Add(clickstack);

                    //sonra detailstackı içeriğe ekledim
                    Content = detailstack;
                }
            } catch (Exception e) {
                // The exception is logged to the console and goes no further: rethrown from an
                // async void method, it would crash the app.
                Console.WriteLine(e);
            } finally {
                // This runs on success and failure alike.
                IsBusy = false;
            }
        }

        //Loading Animasyonu 
        private void ActivityLoad()
        {
            //Ekranı Yükleme ve Busy Durumunda Yapmasını Sağlıyor
            IsBusy = true;

            //Stack Olarak Tutmanın Nedeni Alt Nesneleri de Merkeze Almak
            var stackLayout = new StackLayout
            {
                //Center Method kullanmamızın nedeni çubuğu tam ortaya koydu
                HorizontalOptions = LayoutOptions.Center,
                //Center Method kullanmamızın nedeni çubuğu tam ortaya koydu
                VerticalOptions = LayoutOptions.Center,
                //Görünürlüğü IsBusy değerine bağlı
                IsVisible = IsBusy,
            };

            //Çubuk Animasyon
            var activityIndicator = new ActivityIndicator
            {
                //Boyutunu Genişlik Yüksekliğini belirliyor
                WidthRequest = 200,
                HeightRequest = 200,
                //Activity Animasyonu Busy Methoduna Bağlı Çalışıyor
                IsRunning = IsBusy
            };

            //Stack'a ekledik
            stackLayout.Children.Add(activityIndicator);

            // This replaces the whole page content, so the field rows and buttons disappear while
            // a call is pending. IsVisible and IsRunning copied IsBusy once, when it was true.
            // They are not bound, so later changes to IsBusy do not stop the spinner.
            Content = stackLayout;
        }

        //Onaylanma Methodu
        private async void OnayButtonOnClicked(object sender, EventArgs eventArgs) {
            // The details and buttons, shown again when the request fails.
            var content = Content;
            //Try-catch Methodu hatayı görmek için
            try {
                // Showing the spinner removes the images, so no second tap can start another
                // request while this one is pending.
                ActivityLoad();

                //Onay'a basıldığı durumda MobileApprovalResult'a veri gönderiliyor.
                var dataModel = new MobileApprovalResult {
                    ApprovalId = _approvalId,
                    DidApprove = "true",
                    AdditionalInfo = ""
                };

                //Api'deki OnaylaReddet methodunu çalıştırıyor
                var apiResult = await _manager.OnaylaReddet(dataModel);

                //Eğer Api cevabı Başarılı olması halinde
                if (apiResult.IsSuccess) {
                    //Başarılı olduğu mesajı gösteriyor
                    await DisplayAlert("Sonuç", "Talep Başarıyla Onaylandı", "Ok");

                    //Geriye çeviriyor
                    await Navigation.PopAsync();
                } else {
                    //Başarısız olduğu zaman hata mesajı gösteriyor
                    await DisplayAlert("Hata", apiResult.Message, "Ok");
                    Content = content;
                }
            } catch (Exception e) {
                //Hatayı görmek için
                Console.WriteLine(e);
                Content = content;
            } finally {
                //Loading'i kapatıyoruz en son
                IsBusy = false;
            }
        }

        //Reddedilme Methodu
        private async void RedButtonOnClicked (object sender, EventArgs eventArgs)
        {
            // The approve and reject handlers differ only in the DidApprove string and the success
            // text. Keep the two in step when changing either.
            var content = Content;
            try {
                // As in the approve handler, the buttons leave the page here until new content
                // or, on a failure, the details again replace the spinner.
                ActivityLoad();

                //Red'e basıldığı durumda MobileApprovalResult'a veri gönderiliyor.
                var dataModel = new MobileApprovalResult()
                {
                    ApprovalId = _approvalId,
                    DidApprove = "false",
                    AdditionalInfo = ""
                };

                //Api'deki OnaylaReddet methodunu çalıştırıyor
                var apiResult = await _manager.OnaylaReddet(dataModel);

                //Eğer Api cevabı Başarılı olması halinde
                if (apiResult.IsSuccess)
                {
                    //Başarılı olduğu mesajı gösteriyor
                    await DisplayAlert("Sonuç", "Talep Başarıyla Reddedildi", "Ok");

                    //Geriye çeviriyor
                    await Navigation.PopAsync();
                }
                else
                {
                    //Başarısız olduğu zaman hata mesajı gösteriyor
                    await DisplayAlert("Hata", apiResult.Message, "Ok");
                    Content = content;
                }
            }
            catch (Exception e) {
                //Hatayı görmek için
                Console.WriteLine(e);
                Content = content;
            } finally {
                //Loading'i kapatıyoruz en son
                IsBusy = false;
            }
        }
    }
}
