using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using MobileApp.Views;
using MobileApp.Models;
using MobileApp.Ex;
using System.IO;
using System.Linq;
using MobileApp.Enums;
using MobileApp.Provider;
using ImageCircle.Forms.Plugin.Abstractions;

namespace MobileApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePage : ContentPage
	{
		private static readonly Color TitleColor = Color.FromRgb(25, 62, 109);

		/// <summary>
		/// Runs the whole page setup before the first display: controls are built, the notification
		/// grids are set to their start state, and the employee is loaded from the server for the
		/// header and the pages opened from here.
		/// </summary>
		public HomePage ()
		{
			// Must run first, because every later statement in this constructor uses fields that
			// this method creates; calling them earlier throws a NullReferenceException.
			InitializeComponent();
			getKullaniciYetki();
			// Not awaited, so the constructor returns before the header is filled.
			LoadProfile();
		}

		private async void LoadProfile()
		{
			_mobileProfile = (await _manager.GetProfile()).Data;
			LblPersonelAd.Text = _mobileProfile.AdSoyad;
			LblUnvanAd.Text = _mobileProfile.UnvanAd;
			if (_mobileProfile.ProfilFoto != null)
				ImgPersonel.Source = ImageSource.FromStream(() => new MemoryStream(_mobileProfile.ProfilFoto));
			else
				ImgPersonel.Source = "person.png";
			await GetNotificationInfo();
		}

		/// <summary>
		/// Builds the page in code, not from XAML. The page grid has two equal rows: row 0 is the
		/// header and row 1 holds all the menu grids stacked in the same cell. Only the grids whose
		/// IsVisible is true are seen at once.
		/// </summary>
		private void InitializeComponent()
		{
			PgMain = this;
			Title = "Ana Sayfa";

			var pageGrid = new Grid { BackgroundColor = Color.White };
			SetFullBounds(pageGrid);
			AddRows(pageGrid, 1, 1);
			pageGrid.Children.Add(CreateHeader());
			pageGrid.Children.Add(CreateMainGrid());
			pageGrid.Children.Add(CreateOnaylarGrid());
			pageGrid.Children.Add(CreateIzinlerGrid());
			pageGrid.Children.Add(CreateFazlaMesaiGrid());
			pageGrid.Children.Add(CreateDigerGrid());

			var busyLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: PgMain));
			SetFullBounds(busyLayout);
			var busyIndicator = new ActivityIndicator { WidthRequest = 200, HeightRequest = 200 };
			busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: PgMain));
			busyLayout.Children.Add(busyIndicator);

			var rootLayout = new AbsoluteLayout();
			rootLayout.Children.Add(pageGrid);
			rootLayout.Children.Add(busyLayout);
			Content = rootLayout;
		}

		/// <summary>
		/// The header is an AbsoluteLayout, so the background image and the header grid overlap at
		/// full size. The header grid rows are 1:3:2, so for a 600 px header the rows are 100, 300
		/// and 200 px high.
		/// </summary>
		private View CreateHeader()
		{
			var background = new Image { Source = "AnaSayfaBg.png", Aspect = Aspect.Fill };
			SetFullBounds(background);

			// The right and top margin of 20 keeps the button out of the screen corner, over the
			// background.
			LogoutImageButton = new ImageButton
			{
				Source = "logout.png",
				HeightRequest = 40,
				WidthRequest = 40,
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(0, 20, 20, 0)
			};
			LogoutImageButton.Clicked += LogoutImageButton_Clicked;
			var logoutLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start
			};
			logoutLayout.Children.Add(LogoutImageButton);
			Grid.SetRow(logoutLayout, 0);

			// LoadProfile gives the photo its Source once the employee is loaded.
			ImgPersonel = new CircleImage
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				WidthRequest = 100,
				HeightRequest = 100,
				BorderColor = Color.White,
				BorderThickness = 3
			};
			var photoLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End
			};
			photoLayout.Children.Add(ImgPersonel);
			Grid.SetRow(photoLayout, 1);

			LblPersonelAd = new Label
			{
				Text = "",
				HeightRequest = 40,
				FontSize = 30,
				TextColor = TitleColor,
				FontFamily = "sans-serif-medium",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End
			};
			LblUnvanAd = new Label
			{
				FontSize = 14,
				TextColor = TitleColor,
				FontFamily = "sans-serif-medium",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start
			};
			var nameLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			nameLayout.Children.Add(LblPersonelAd);
			nameLayout.Children.Add(LblUnvanAd);
			Grid.SetRow(nameLayout, 2);

			var headerGrid = new Grid();
			SetFullBounds(headerGrid);
			AddRows(headerGrid, 1, 3, 2);
			headerGrid.Children.Add(logoutLayout);
			headerGrid.Children.Add(photoLayout);
			headerGrid.Children.Add(nameLayout);

			var headerLayout = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// Sets row 0 of the page grid; the menu grids all use row 1.
			Grid.SetRow(headerLayout, 0);
			headerLayout.Children.Add(background);
			headerLayout.Children.Add(headerGrid);
			return headerLayout;
		}

		/// <summary>
		/// The main menu grid has rows in the ratio 4:1:4:1, each an image row followed by a label
		/// row, and three equal columns: six tiles, each with its label below.
		/// </summary>
		private View CreateMainGrid()
		{
			GrdMain = new Grid
			{
				IsVisible = true,
				Margin = new Thickness(5),
				ColumnSpacing = 10,
				BackgroundColor = Color.White
			};
			Grid.SetRow(GrdMain, 1);
			AddRows(GrdMain, 4, 1, 4, 1);
			AddStarColumns(GrdMain, 3);

			var timelineImage = WithTap(new Image
			{
				Source = "AnaSayfaTimeline.png",
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			}, Notifications_OnTapped);
			// The badge starts hidden. GetNotificationInfo shows it only when the count is above
			// zero.
			FrmTimeline = CreateBadge(out LblTimeline);
			// The image and the badge share one cell of the ExGrid, so the badge lies over the
			// top-right corner of the image.
			MenuItem_Timeline_Image = new ExGrid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			MenuItem_Timeline_Image.Children.Add(timelineImage);
			MenuItem_Timeline_Image.Children.Add(FrmTimeline);
			GrdMain.Children.Add(MenuItem_Timeline_Image, 0, 0);

			MenuItem_Timeline_Label = new Label
			{
				Text = "Timeline",
				FontSize = 18,
				TextColor = TitleColor,
				FontFamily = "sans-serif-medium",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start
			};
			GrdMain.Children.Add(MenuItem_Timeline_Label, 0, 1);

			AddMainTile("AnaSayfaIzin.png", Izinler_OnTapped, "İzinler", 1, 0);
			AddMainTile("AnaSayfaFazlaMesai.png", FazlaMesai_OnTapped, "Fazla Mesai", 2, 0);
			AddMainTile("AnaSayfaSelfServis.png", SelfServis_OnTapped, "Self Servis", 0, 2);
			AddMainTile("AnaSayfaIkKokpit.png", IkKokpit_OnTapped, "İK Kokpit", 1, 2);
			AddMainTile("AnaSayfaDiger.png", Diger_OnTapped, "Diğer", 2, 2);
			return GrdMain;
		}

		private void AddMainTile(string source, EventHandler onTapped, string text, int column, int row)
		{
			GrdMain.Children.Add(WithTap(new Image
			{
				Source = source,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			}, onTapped), column, row);
			GrdMain.Children.Add(new Label
			{
				Text = text,
				FontSize = 18,
				TextColor = TitleColor,
				FontFamily = "sans-serif-medium",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start
			}, column, row + 1);
		}

		/// <summary>
		/// Starts hidden. Each of the three tiles has its own badge frame, and the back image sits
		/// in the last column of the third row.
		/// </summary>
		private View CreateOnaylarGrid()
		{
			GrdOnaylar = new Grid
			{
				Margin = new Thickness(10, 40, 10, 10),
				ColumnSpacing = 20,
				IsVisible = false
			};
			Grid.SetRow(GrdOnaylar, 1);
			AddRows(GrdOnaylar, 2, 1, 1);
			AddStarColumns(GrdOnaylar, 3);

			FrmOnay = CreateBadge(out LblOnay);
			GrdOnaylar.Children.Add(CreateBadgeTile("TimelineOnay.png", Onay_OnTapped, FrmOnay), 0, 0);
			GrdOnaylar.Children.Add(CreateMenuLabel("Onaylar"), 0, 1);

			FrmBelge = CreateBadge(out LblBelge);
			GrdOnaylar.Children.Add(CreateBadgeTile("TimelineBelge.png", Belge_OnTapped, FrmBelge), 1, 0);
			GrdOnaylar.Children.Add(CreateMenuLabel("Belge"), 1, 1);

			FrmDurumDegisikligi = CreateBadge(out LblDurumDegisikligi);
			GrdOnaylar.Children.Add(CreateBadgeTile("TimelineTayinTerfi.png", Durum_OnTapped, FrmDurumDegisikligi), 2, 0);
			var durumLabel = CreateMenuLabel("Durum Değişikliği");
			// This label is the longest of the three and may wrap, so it is centred vertically
			// instead of aligned to the top.
			durumLabel.VerticalTextAlignment = TextAlignment.Center;
			GrdOnaylar.Children.Add(durumLabel, 2, 1);

			GrdOnaylar.Children.Add(CreateBackImage(Geri_OnTapped), 2, 2);
			return GrdOnaylar;
		}

		private View CreateIzinlerGrid()
		{
			GrdIzinler = new Grid
			{
				Margin = new Thickness(5),
				ColumnSpacing = 10,
				IsVisible = false
			};
			Grid.SetRow(GrdIzinler, 1);
			AddRows(GrdIzinler, 4, 1);
			AddStarColumns(GrdIzinler, 3);

			GrdIzinler.Children.Add(CreateMenuTile("IzinYeni.png", YeniIzin_OnTapped, CreateMenuLabel("Yeni İzin")), 0, 0);
			GrdIzinler.Children.Add(CreateMenuTile("IzinGecmis.png", GecmisIzin_OnTapped, CreateMenuLabel("Geçmiş İzinler")), 1, 0);
			GrdIzinler.Children.Add(CreateMenuTile("IzinTalepler.png", Talepler_OnTapped, CreateMenuLabel("İzin Talepleri")), 2, 0);
			GrdIzinler.Children.Add(CreateBackImage(IzinGeri_OnClicked), 2, 1);
			return GrdIzinler;
		}

		/// <summary>
		/// The three labels here are built by hand, not with CreateMenuLabel, because they take the
		/// "labelStyle" dynamic resource. Two of them are also kept in fields.
		/// </summary>
		private View CreateFazlaMesaiGrid()
		{
			GrdFazlaMesai = new Grid
			{
				Margin = new Thickness(10, 40, 10, 10),
				ColumnSpacing = 20,
				IsVisible = false
			};
			Grid.SetRow(GrdFazlaMesai, 1);
			AddRows(GrdFazlaMesai, 4, 1);
			AddStarColumns(GrdFazlaMesai, 3);

			FazlaMesaiYeni = new Label
			{
				Text = "Fazla Mesai Yeni",
				TextColor = Color.CornflowerBlue,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			FazlaMesaiYeni.SetDynamicResource(VisualElement.StyleProperty, "labelStyle");
			GrdFazlaMesai.Children.Add(CreateMenuTile("IzinYeni.png", FazlaMesaiYeni_OnTapped, FazlaMesaiYeni), 0, 0);

			this.GecmisFazlaMesailer = new Label
			{
				Text = "Geçmiş Fazla Mesailer",
				TextColor = Color.CornflowerBlue,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			this.GecmisFazlaMesailer.SetDynamicResource(VisualElement.StyleProperty, "labelStyle");
			GrdFazlaMesai.Children.Add(CreateMenuTile("IzinGecmis.png", GecmisFazlaMesai_OnTapped, this.GecmisFazlaMesailer), 1, 0);

			var fazlaMesaiTaleplerLabel = new Label
			{
				Text = "Fazla Mesai Talepleri",
				TextColor = Color.CornflowerBlue,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			fazlaMesaiTaleplerLabel.SetDynamicResource(VisualElement.StyleProperty, "labelStyle");
			GrdFazlaMesai.Children.Add(CreateMenuTile("IzinTalepler.png", FazlaMesaiTalepler_OnTapped, fazlaMesaiTaleplerLabel), 2, 0);

			GrdFazlaMesai.Children.Add(CreateBackImage(FazlaMesaiGeri_OnClicked), 2, 1);
			return GrdFazlaMesai;
		}

		private View CreateDigerGrid()
		{
			GrdDiger = new Grid
			{
				Margin = new Thickness(5),
				ColumnSpacing = 10,
				RowSpacing = 10,
				IsVisible = false
			};
			Grid.SetRow(GrdDiger, 1);
			AddRows(GrdDiger, 4, 1, 4, 1);
			AddStarColumns(GrdDiger, 3);

			Diger_PersonelKonum = CreateDigerTile("DigerKonum.png", Konum_OnTapped, "Konum");
			GrdDiger.Children.Add(Diger_PersonelKonum, 0, 0);
			Diger_BelgeTalep = CreateDigerTile("DigerBelgeTalep.png", BelgeTalep_OnTapped, "Belge Talep");
			GrdDiger.Children.Add(Diger_BelgeTalep, 1, 0);
			GrdDiger.Children.Add(CreateDigerTile("DigerEtkinlik.png", Etkinlik_OnTapped, "Etkinlik"), 2, 0);
			GrdDiger.Children.Add(CreateBackImage(DigerGeri_OnClicked), 2, 3);
			return GrdDiger;
		}

		/// <summary>
		/// Stretches the view over its whole AbsoluteLayout parent: proportional bounds (0,0,1,1)
		/// with every flag set. This has effect only when the parent is an AbsoluteLayout.
		/// </summary>
		private static void SetFullBounds(View view)
		{
			AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
		}

		/// <summary>
		/// Each value is a star weight, so AddRows(g, 1, 3, 2) gives the rows 1/6, 3/6 and 2/6 of
		/// the height. Rows are appended, so calling it twice adds more rows.
		/// </summary>
		private static void AddRows(Grid grid, params double[] stars)
		{
			foreach (var star in stars)
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(star, GridUnitType.Star) });
		}

		private static void AddStarColumns(Grid grid, int count)
		{
			for (var i = 0; i < count; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		}

		private static T WithTap<T>(T view, EventHandler onTapped) where T : View
		{
			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tap.Tapped += onTapped;
			view.GestureRecognizers.Add(tap);
			return view;
		}

		/// <summary>
		/// The 30 x 30 frame with corner radius 15 draws a red circle. The count label is given
		/// back through the out parameter so the caller can set its text later.
		/// </summary>
		private static Frame CreateBadge(out Label countLabel)
		{
			countLabel = new Label
			{
				TextColor = Color.White,
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			return new Frame
			{
				IsVisible = false,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.End,
				CornerRadius = 15,
				HeightRequest = 30,
				WidthRequest = 30,
				BackgroundColor = Color.Red,
				BorderColor = Color.Red,
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				Content = countLabel
			};
		}

		/// <summary>
		/// The badge is added after the image, so it is drawn on top. Only the image takes taps; a
		/// tap on the badge does not reach the handler.
		/// </summary>
		private static ExGrid CreateBadgeTile(string source, EventHandler onTapped, Frame badge)
		{
			var tile = new ExGrid
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			tile.Children.Add(WithTap(new Image
			{
				Source = source,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			}, onTapped));
			tile.Children.Add(badge);
			return tile;
		}

		private static Label CreateMenuLabel(string text)
		{
			return new Label
			{
				Text = text,
				TextColor = Color.CornflowerBlue,
				FontSize = 15,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
		}

		private static StackLayout CreateMenuTile(string source, EventHandler onTapped, Label label)
		{
			var tile = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			tile.Children.Add(WithTap(new Image
			{
				Source = source,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			}, onTapped));
			tile.Children.Add(label);
			return tile;
		}

		private static StackLayout CreateDigerTile(string source, EventHandler onTapped, string text)
		{
			var tile = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 125,
				WidthRequest = 125
			};
			tile.Children.Add(WithTap(new Image
			{
				Source = source,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 110,
				WidthRequest = 110
			}, onTapped));
			tile.Children.Add(CreateMenuLabel(text));
			return tile;
		}

		private static Image CreateBackImage(EventHandler onTapped)
		{
			return WithTap(new Image
			{
				Source = "Back.png",
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.End
			}, onTapped);
		}

		void Durum_OnTapped(object sender, EventArgs e)
		{
			OpenMessages(MessageType.DurumDegisikligi);
		}

		void Talepler_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new IzinTaleplerim());
		}

		void Belge_OnTapped(object sender, EventArgs e)
		{
			OpenMessages(MessageType.Belge);
		}

		void Onay_OnTapped(object sender, EventArgs e)
		{
			OpenMessages(MessageType.Onay);
		}

		/// <summary>
		/// Opens the employee's messages of one kind, newest first.
		/// </summary>
		async void OpenMessages(MessageType messageType)
		{
			var mesajlar = await _manager.PersonelMesaj();
			await Navigation.PushAsync(new ListPage(mesajlar.Data.Where(x => x.MessageType == messageType)
				.OrderByDescending(x => x.MessageDate), _mobileProfile));
		}

		void YeniIzin_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new IzinTipSecim(_mobileProfile));
		}

		void GecmisIzin_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new GecmisIzin());
		}

		void GecmisFazlaMesai_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new GecmisFazlaMesailer());
		}

		void FazlaMesaiTalepler_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new FazlaMesaiTaleplerim());
		}

		void FazlaMesaiYeni_OnTapped(object sender, EventArgs e)
		{
			Navigation.PushAsync(new FazlaMesaiTalep(_mobileProfile));
		}

		private void IzinGeri_OnClicked(object sender, EventArgs e)
		{
			_mainPage = true;
			GrdIzinler.IsVisible = false;
			GrdMain.IsVisible = true;
			Title = "Ana Sayfa";
		}

		private async void FazlaMesaiGeri_OnClicked(object sender, EventArgs e)
		{
			_mainPage = true;
			await Task.WhenAll(GrdFazlaMesai.FadeTo(0), GrdMain.FadeTo(1));
			GrdFazlaMesai.IsVisible = false;
			GrdMain.RotationX = 0;
			GrdMain.IsVisible = true;
			await GrdMain.RotateXTo(360);
			Title = "Ana Sayfa";
		}

		void Notifications_OnTapped(object sender, EventArgs e)
		{
			OpenPanel(GrdOnaylar, "Timeline");
		}

		void Izinler_OnTapped(object sender, EventArgs e)
		{
			OpenPanel(GrdIzinler, "İzinler");
		}

		void FazlaMesai_OnTapped(object sender, EventArgs e)
		{
			OpenPanel(GrdFazlaMesai, "Fazla Mesai");
		}

		void Geri_OnTapped(object sender, EventArgs e)
		{
			ClosePanel(GrdOnaylar);
		}

		/// <summary>
		/// ListPage marks the messages it shows as read, so the badges are counted again each time
		/// the page shows.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			if (_mobileProfile != null)
				await GetNotificationInfo();
		}

		/// <summary>
		/// Each badge shows its count of unread messages and is hidden at zero; the timeline badge
		/// counts all kinds. Any failure shows a general alert instead of the exception text.
		/// </summary>
		async Task GetNotificationInfo()
		{
			try
			{
				var okunmamis = (await _manager.PersonelMesaj()).Data.Where(x => !x.IsRead).ToList();
				ShowBadge(FrmTimeline, LblTimeline, okunmamis.Count);
				ShowBadge(FrmOnay, LblOnay, okunmamis.Count(x => x.MessageType == MessageType.Onay));
				ShowBadge(FrmBelge, LblBelge, okunmamis.Count(x => x.MessageType == MessageType.Belge));
				ShowBadge(FrmDurumDegisikligi, LblDurumDegisikligi, okunmamis.Count(x => x.MessageType == MessageType.DurumDegisikligi));
			}
			catch (Exception)
			{
				await DisplayAlert("Hata", "Bir hata oluştu, daha sonra tekrar deneyin", "Tamam");
			}
		}

		private static void ShowBadge(Frame badge, Label countLabel, int count)
		{
			if (count > 0)
			{
				badge.IsVisible = true;
				countLabel.Text = count.ToString();
			}
			else
			{
				badge.IsVisible = false;
				countLabel.Text = "";
			}
		}

		/// <summary>
		/// Sets the start visibility of the grids and badges: only the main grid shows.
		/// </summary>
		async void getKullaniciYetki()
		{
			try
			{
				GrdIzinler.IsVisible = false;
				GrdMain.IsVisible = true;
				GrdOnaylar.IsVisible = false;
				FrmDurumDegisikligi.IsVisible = false;
				FrmBelge.IsVisible = false;
				FrmOnay.IsVisible = false;
				this.GecmisFazlaMesailer.IsVisible = false;
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Exception: Method: {"getKullaniciYetki"} / Message: {ex.Message}");
			}
		}

		private readonly ServiceManager _manager = new ServiceManager();
		private MobileProfile _mobileProfile;
		private bool _mainPage = true;

		private HomePage PgMain;
		private ImageButton LogoutImageButton;
		private CircleImage ImgPersonel;
		private Label LblPersonelAd;
		private Label LblUnvanAd;
		private Grid GrdMain;
		private ExGrid MenuItem_Timeline_Image;
		private Frame FrmTimeline;
		private Label LblTimeline;
		private Label MenuItem_Timeline_Label;
		private Grid GrdOnaylar;
		private Frame FrmOnay;
		private Label LblOnay;
		private Frame FrmBelge;
		private Label LblBelge;
		private Frame FrmDurumDegisikligi;
		private Label LblDurumDegisikligi;
		private Grid GrdIzinler;
		private Grid GrdFazlaMesai;
		private Label FazlaMesaiYeni;
		private Label GecmisFazlaMesailer;
		private Grid GrdDiger;
		private StackLayout Diger_PersonelKonum;
		private StackLayout Diger_BelgeTalep;
	}
}
