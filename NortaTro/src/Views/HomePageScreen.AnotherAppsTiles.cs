/*
 * Builds the home screen's tiles and their layout. One path fetches the current user's tiles from
 * the API and attaches a navigation command to each, chosen by matching its name against localized
 * resource strings. It then hands the list to tileslist, whose tap handler runs the command. On
 * each page size change, a separate path rebuilds the tile area from tiles in the local database.
 * It picks a style dictionary and template selector from the page height and the width of the
 * notification counts. Header count labels are coloured from two-part colour strings in the local
 * count data.
 */
using FFImageLoading;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Dependencies;
using NortaTro.Enums;
using NortaTro.PopupScreens;
using NortaTro.Responses;

namespace NortaTro.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HomePageScreen : ContentPage
	{
		public HomePageScreen ()
		{
			InitializeComponent ();
		}
		private async Task pageload()
		{
			try
			{
				List<HomePageTile> tiles = new List<HomePageTile> ();
				string TileJson = await APIHelper.CallAPIAsync(GARDETRA.Jalvavia.API.constants.moduleNames.Profiles, GARDETRA.Jalvavia.API.constants.methodNames.HyOrderingGetHomePageTiles,
					App.Database.GetCurrentUserDetails().UserID, APIType.MOM, true, false);
				tiles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HomePageTile>> (TileJson);
				foreach (HomePageTile tile in tiles)
				{
					// Names match case-insensitively under the current culture. This MySales test
					// precedes all others and nulls the command for users who may not see
					// commission, so the later MySales branch is reached only by users who can. A
					// tile matching no branch keeps the command it was deserialized with.
					if(tile.Name.Equals(Resources.AppResources.MySales, StringComparison.CurrentCultureIgnoreCase) && !App.Database.GetCurrentUserDetails().CanSeeCommission)
					{
					    tile.TileCommand = null;
					}
					else if (tile.Name.Equals(Resources.AppResources.ActiveOrders, StringComparison.CurrentCultureIgnoreCase))
					{
						// Every command ignores its parameter, which fits the Execute(null) call
						// in tileslist_Tapped.
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToActiveOrderPage(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.AddAnOrder, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToAddOrderPage(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.Notifications, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToNotificationPage(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.TasksOrders, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToTaskOrdersPage(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.MySales, StringComparison.CurrentCultureIgnoreCase))
					{
					    // This pushes onto the navigation of the MasterDetailPage two parents up,
					    // so the cast throws on tap if the page is not nested that way.
					    tile.TileCommand = new Command(async o => { await ((MasterDetailPage)this.Parent.Parent).Navigation.PushAsync(new MySalesHome()); });
					}
					else if (tile.Name.Equals(Resources.AppResources.BreezeRegistration, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToBreezePage(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.Settings, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { Navigation.PushAsync(new SettingsPage()); });
					}
					else if (tile.Name.Equals(Resources.AppResources.Stores, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToStoreMap(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.MyLP700, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToLP700Page(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.POCOrders, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToPOCScreen(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.HomeRunOrders, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToHomeRunScreen(this); });
					}
					else if (tile.Name.Equals(Resources.AppResources.Compass, StringComparison.CurrentCultureIgnoreCase))
					{
						// Since C# 5 each foreach iteration has its own loop variable, so every
						// Compass or MyWarehouse command opens the web view with its own tile's
						// TileMenuID.
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToWebViewPage(this,tile.TileMenuID); });
					}
					else if (tile.Name.Equals(Resources.AppResources.MyWarehouse, StringComparison.CurrentCultureIgnoreCase))
					{
						tile.TileCommand = new Command(async o => { await SharedMethods.GoToWebViewPage(this, tile.TileMenuID); });
					}
				}
				// For each rendered tile, adds a setter to the tile view's named style giving it
				// the tile's Name as its accessibility name.
				tileslist.ItemTemplateContextChangedHandler = (disposable, context) => 
				{ 
					((disposable as TaskOrdersPageScreenTileView).Resources
					["TaskOrdersPageScreenTileViewStyle"] as Style).Setters.Add(new Setter() { Property = AutomationProperties.NameProperty, Value = ((HomePageTile)context).Name });
					};
				tileslist.ItemsSource = tiles;
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
				await DisplayAlert(Resources.AppResources.Error
					, Resources.AppResources.UnknownError, Resources.AppResources.Ok);
			}
		}

		/// <summary>
		/// Opens the flyout menu of the MasterDetailPage two levels above this page.
		/// </summary>
		private async void ImageHamBurger_Clicked(object sender, EventArgs e)
		{

			(((MasterDetailPage)this.Parent.Parent)).IsPresented = true;

		}

		private async void frameTapReference_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				if ((sender as StackLayout).Height > 0)
				{
					// Each count link holds two colours split by '#'. The part after it colours
					// label 0 and the part before colours label 1, each with a '#' prefixed. For
					// example, "AA0000#00BB00" gives label 0 "#00BB00" and label 1 "#AA0000". A
					// link without '#' makes index 1 throw and shows the error alert. Sub-stack 0
					// is open orders, 1 notifications, 2 tasks.
					SharedMethods.setDynamicColors((((sender as StackLayout).Children[2] as StackLayout).Children[0] as StackLayout).Children[0] as Label, "#" + App.Database.GetCountData().OpenOrdersCountLink.Split('#')[1]);
					SharedMethods.setDynamicColors((((sender as StackLayout).Children[2] as StackLayout).Children[0] as StackLayout).Children[1] as Label, "#" + App.Database.GetCountData().OpenOrdersCountLink.Split('#')[0]);

					SharedMethods.setDynamicColors((((sender as StackLayout).Children[2] as StackLayout).Children[2] as StackLayout).Children[0] as Label, "#" + App.Database.GetCountData().MyTasksCountLink.Split('#')[1]);
					SharedMethods.setDynamicColors((((sender as StackLayout).Children[2] as StackLayout).Children[2] as StackLayout).Children[1] as Label, "#" + App.Database.GetCountData().MyTasksCountLink.Split('#')[0]);

					SharedMethods.setDynamicColors((((sender as StackLayout).Children[2] as StackLayout).Children[1] as StackLayout).Children[0] as Label, "#" + App.Database.GetCountData().NotificationsCountLink.Split('#')[1]);
					SharedMethods.setDynamicColors((((sender as StackLayout).Children[2] as StackLayout).Children[1] as StackLayout).Children[1] as Label, "#" + App.Database.GetCountData().NotificationsCountLink.Split('#')[0]);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
				await DisplayAlert(Resources.AppResources.Error
					, Resources.AppResources.UnknownError, Resources.AppResources.Ok);
			}
		}

		private void ContentPage_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// The body runs once per StackLayout among the grid's children, but each pass
				// works on Children[1], so the tile area is reset that many times per size change.
				foreach (var item in ((sender as ContentPage).Content as Grid).Children)
				{
					if (item is StackLayout)
					{
						if ((((sender as ContentPage).Content as Grid).Children[1] as StackLayout).Children.Count > 0)
						{
							(((sender as ContentPage).Content as Grid).Children[1] as StackLayout).Children.Clear();
						}
						// The low-resolution styles are added here unconditionally; each enabled
						// branch below clears every merged application dictionary and adds exactly
						// one set back.
						Application.Current.Resources.MergedDictionaries.Add(PopupDisplay.TileStylesLowRes);
						BindableLayout.SetItemTemplateSelector((((sender as ContentPage).Content as Grid).Children[1] as StackLayout), new HomePageTileTemplateSelector());
						ItemsList<HomePageTile> tiles = App.Database.GetHomePageTiles();
						// A count longer than two characters has three or more, e.g. "100". Height
						// 600 with counts "5" and "12" takes this branch (low styles, standard
						// selector). Height 680 with "100" takes the next (low styles,
						// CriticalLow). Height 680 with only "12" falls to the last (full styles,
						// standard). Any height over 710 with "100" uses full styles and the
						// Critical selector.
						if ((((sender as ContentPage).Content as Grid).Height <= 650)
							&& !tiles.Any(o=>o.NotifCount.Length>2))
						{
							// While tileslist is disabled nothing here changes, so only the low
							// styles added above stay merged.
							if (tileslist.IsEnabled)
							{
								Application.Current.Resources.MergedDictionaries.Clear();
								Application.Current.Resources.MergedDictionaries.Add(PopupDisplay.TileStylesLowRes);
								BindableLayout.SetItemTemplateSelector((((sender as ContentPage).Content as Grid).Children[1] as StackLayout), new HomePageTileTemplateSelector());
								// These log calls record which layout branch ran; nothing has
								// failed.
								ExceptionHandling.writeExceptionData(new Exception("-Flow-Low-" + "1.tileslist is enabled screen size is low and set low"), false);
							}
						}
						else
						{
						    if((((sender as ContentPage).Content as Grid).Height <= 710)
							    && tiles.Any(o => o.NotifCount.Length > 2))
							{
								if (tileslist.IsEnabled)
								{
									Application.Current.Resources.MergedDictionaries.Clear();
									Application.Current.Resources.MergedDictionaries.Add(PopupDisplay.TileStylesLowRes);
									BindableLayout.SetItemTemplateSelector((((sender as ContentPage).Content as Grid).Children[1] as StackLayout), new HomePageTileTemplateSelectorCriticalLow());
									ExceptionHandling.writeExceptionData(new Exception("-Flow-Low-" + "2.tileslist is enabled screen size is low and set low"), false);
								}
							}
							else
							{
								if (tiles.Any(o => o.NotifCount.Length > 2))
								{
									if (tileslist.IsEnabled)
									{
										Application.Current.Resources.MergedDictionaries.Clear();
										Application.Current.Resources.MergedDictionaries.Add(PopupDisplay.TileStyles);
										BindableLayout.SetItemTemplateSelector((((sender as ContentPage).Content as Grid).Children[1] as StackLayout), new HomePageTileTemplateSelectorCritical());
										ExceptionHandling.writeExceptionData(new Exception("-Flow-High-" + "2.tileslist is enabled screen size is large"), false);
									}
									else
									{
										ExceptionHandling.writeExceptionData(new Exception("-Flow-" + "2.tileslist is disabled"), false);
									}
								}
								else
								{
									if (tileslist.IsEnabled)
									{
										Application.Current.Resources.MergedDictionaries.Clear();
										Application.Current.Resources.MergedDictionaries.Add(PopupDisplay.TileStyles);
										BindableLayout.SetItemTemplateSelector((((sender as ContentPage).Content as Grid).Children[1] as StackLayout), new HomePageTileTemplateSelector());
										ExceptionHandling.writeExceptionData(new Exception("-Flow-High-" + "1.tileslist is enabled screen size is large"), false);
									}
									else
									{
										ExceptionHandling.writeExceptionData(new Exception("-Flow-High-" + "1.tileslist is disabled"), false);
									}
								}
							}
						}
						(((sender as ContentPage).Content as Grid).Children[1] as StackLayout).BindingContext = tiles;
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		private async void tileslist_Tapped(object sender, System.Windows.Input.ICommand TileCommand)
		{
			try
			{
				// Tiles left with a null command, such as MySales for users without commission
				// rights, do nothing when tapped.
				if (TileCommand != null)
				{
					TileCommand.Execute(null);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandling.writeExceptionData(ex.ToString(), false);
				await DisplayAlert(Resources.AppResources.Error
					, Resources.AppResources.UnknownError, Resources.AppResources.Ok);
			}
		}
	}
}
