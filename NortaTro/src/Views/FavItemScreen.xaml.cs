/*
 * Code-behind for a page that lists items from a FavItemViewModel, which both constructors set as
 * the binding context. Whenever the collection view's ItemsSource is set, the list is resized to
 * fit the page. OnAppearing resets the search and selection state and reloads the table unless a
 * refresh is under way. If the page was opened with an item ID, it then searches for that ID on a
 * background thread and clears it. Tap and checkbox handlers toggle IsChecked on the bound
 * FavItemListBO and call OnCheckedChanged, with IsPagePushed and IsScrolled deciding whether a
 * checkbox event is passed on.
 */
#region Upgraded

using System;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;
using NortaTro.ViewModels;
using NortaTro.BOs;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Rg.Plugins.Popup.Extensions;
using System.ComponentModel;

#endregion

namespace NortaTro.Views
{
    [XamlCompilation ( XamlCompilationOptions.Compile )]
    public partial class FavItemScreen : ContentPage
    {


        private FavItemViewModel obj;
        /// <summary>
        /// Item ID given to the second constructor; OnAppearing searches for it and then clears it,
        /// so later appearances do not repeat that search.
        /// </summary>
        private string itemID;

        /// <summary>
        /// Constructor to initialize Component
        /// </summary>
        public FavItemScreen()
        {
            obj = new FavItemViewModel();
            BindingContext = obj;
            InitializeComponent();
            SharpnadoCollectionView.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "ItemsSource")
                {
                    try
                    {
                        if (SharpnadoCollectionView.ItemsSource != null)
                        {
                            // The height comes from the root Grid when ItemsSource changes, minus
                            // 150 units for the rest of the layout; for example, a Grid 800 high
                            // gives the list 650. If Content is not a Grid, the cast yields null
                            // and the exception is logged.
                            SharpnadoCollectionView.HeightRequest = (Content as Grid).Height - 150;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandling.writeExceptionData(ex.ToString(), false);
                    }
                }
            };
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but the view model is built with the item
        /// ID, and the ID is kept for the one-off search in OnAppearing.
        /// </summary>
        public FavItemScreen( string ItemID )
        {
            obj = new FavItemViewModel(ItemID);
            BindingContext = obj;
            itemID = ItemID;

            InitializeComponent();

            SharpnadoCollectionView.PropertyChanged += ( sender, e ) =>
            {
                if ( e.PropertyName == "ItemsSource" )
                {
                    try
                    {
                        if ( SharpnadoCollectionView.ItemsSource != null )
                        {
                            SharpnadoCollectionView.HeightRequest = ( Content as Grid ).Height - 150;
                        }
                    }
                    catch ( Exception ex )
                    {
                        ExceptionHandling.writeExceptionData( ex.ToString(), false );
                    }
                }
            };
        }

        /// <summary>
        /// Method to load the data on page appeared
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                App.IsPushNotificationAndroid = true;

                base.OnAppearing();

                obj.SerachText = "";
                obj.ShowCategoryList = false;

                // The table is loaded only when no refresh is in progress; IsAlreadyLoaded is then
                // set and is cleared again in OnDisappearing.
                if ( !obj.IsRefresh )
                {
                    await obj.Loadtable( "" );
                }
                obj.IsAlreadyLoaded = true;

                // The flag is read from the local database and picks the heart icon: filled when
                // true, empty otherwise.
                obj.IsFavPage = App.Database.IsFavPage("FavItemScreen");

                obj.AreAllItemsChecked = false;
                obj.HeartIcon = obj.IsFavPage ? "filled_heart" : "empty_heart";
                obj.MultiSelectMode = false;

                // Messages sent under the "TitleView" name ask subscribers to update the cart
                // count and the unread notification count.
                MessagingCenter.Send<string>("TitleView", "UpdateCartCount");
                MessagingCenter.Send<string>("TitleView", "UpdateNotificationUnReadCount");

                if ( !String.IsNullOrEmpty( itemID ) )
                {
                    obj.SerachText = itemID;
                    // Searchtextonchange runs on a thread-pool thread with the ID as search text;
                    // awaiting it means itemID is cleared only after that call returns.
                    await Task.Run(() =>
                    {
                         obj.Searchtextonchange();
                    });
                }
                itemID = "";

                if ( Device.RuntimePlatform == "Android" && obj.NewFavItemList != null && obj.NewFavItemList.Count > 0 )
                {
                    // On Android, a non-empty list is replaced with a new collection holding the
                    // same items, so NewFavItemList gets a new instance.
                    obj.NewFavItemList = new Sharpnado.CollectionView.ViewModels.ObservableRangeCollection<ISharpnadoCollectionView>( obj.NewFavItemList );
                }
                obj.IsScrolled = false;
            }
            catch ( Exception ex )
            {

            }
        }

        protected override void OnDisappearing()        
        {            
            base.OnDisappearing();
            // Set in OnAppearing and cleared here, so it is true only between an appearance and
            // the next disappearance.
            obj.IsAlreadyLoaded = false;
        }
        private void Selection_CheckedChanged( object sender, CheckedChangedEventArgs e )
        {
            obj.OnCheckedChanged();
        }

        private void TapGestureRecognizer_Tapped( object sender, EventArgs e )
        {
            try
            {
                Frame fr                    = sender as Frame;

                CheckBox c                  = new CheckBox();

                FavItemListBO favItemListBO = fr.BindingContext as FavItemListBO;

                // The item toggles only when its checkbox is enabled; a sender that is not a Frame
                // bound to a FavItemListBO throws, and the exception is caught.
                if ( favItemListBO.IsCheckBoxEnabled )
                {
                    favItemListBO.IsChecked = !favItemListBO.IsChecked;
                    c.CheckedChanged -= ItemCheckbox_CheckedChanged;
                    c.CheckedChanged += ItemCheckbox_CheckedChanged;
                }
            }
            catch ( Exception ex )
            {
            }
        }

        /// <summary>
        /// Runs on every property change of a checkbox; removing the handler before adding it keeps
        /// exactly one subscription however often this runs.
        /// </summary>
        private void ItemCheckbox_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            try
            {
                ( sender as CheckBox ).CheckedChanged -= ItemCheckbox_CheckedChanged;
                ( sender as CheckBox ).CheckedChanged += ItemCheckbox_CheckedChanged;
            }
            catch ( Exception ex )
            { }
        }

        private void ItemCheckbox_CheckedChanged( object sender, CheckedChangedEventArgs e )
        {
            // A change right after a page push counts as not scrolled, so OnCheckedChanged runs;
            // otherwise the change is ignored while IsScrolled is true. IsPagePushed is reset
            // after every event.
            if ( obj.IsPagePushed )
            {
                obj.IsScrolled = false; 
            }
            if ( !obj.IsScrolled )
            {
                obj.OnCheckedChanged();
            }
            obj.IsPagePushed = false;
        }

        private void TapGestureRecognizer_Tapped_2( object sender, EventArgs e )
        {
            try
            {
                // Direct casts: sender must be an Image bound to a FavItemListBO. Unlike the frame
                // tap, this toggles the item regardless of IsCheckBoxEnabled and always notifies
                // the view model.
                FavItemListBO favItemListBO = (FavItemListBO)( (Image)sender ).BindingContext;

                favItemListBO.IsChecked = !favItemListBO.IsChecked;

                obj.OnCheckedChanged();
            }
            catch ( Exception ex )
            {
            }
        }

    }
}
