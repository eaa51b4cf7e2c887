/*
 * A base view model that raises property change notifications and carries three header commands
 * (logo, notification and cart) that navigate through Xamarin.Forms Shell. Every bindable property
 * funnels through SetProperty, which raises PropertyChanged only when the stored value actually
 * changes. Each command handler first hides the keyboard, then compares the current page's string
 * form with that of a fresh PunchoutDetailScreen. On a match it asks for confirmation before
 * leaving. Any exception is logged and swallowed.
 */
using System.Windows.Input;
namespace NortaTro.ViewModels
{
    public class BaseViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private bool isBusy = false;
        /// <summary>
        /// Public backing fields; assigning them directly skips PropertyChanged, so bindings only
        /// refresh when the IsBadgeIcon and TotalCartItemsCount properties are set.
        /// </summary>
        public bool _IsBadgeIcon = false;
        public int _TotalCartItemsCount = 0;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        public ICommand Notification_Click { get; set; }
        public ICommand Cart_Click { get; set; }
        public ICommand Logo_Click { get; set; }
        public bool IsBadgeIcon
        {
            get { return _IsBadgeIcon; }
            set { SetProperty(ref _IsBadgeIcon, value); }
        }
        public int TotalCartItemsCount
        {
            get { return _TotalCartItemsCount; }
            set { SetProperty(ref _TotalCartItemsCount, value); }
        }
        /// <summary>
        /// Logo_ClickEvent takes no parameter while the other two handlers take the command
        /// parameter; Command accepts both forms.
        /// </summary>
        public BaseViewModel()
        {
            Notification_Click = new Xamarin.Forms.Command(Notification_ClickEvent);
            Cart_Click = new Xamarin.Forms.Command(Cart_ClickEvent);
            Logo_Click = new Xamarin.Forms.Command(Logo_ClickEvent);

        }
        private string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
        /// <summary>
        /// Navigate to Hompage with click of logo
        /// </summary>
        async void Logo_ClickEvent()
        {
            try
            {
                //KeyBoard Hide
                Xamarin.Forms.DependencyService.Get<Dependencies.IKeyboardHelper>().HideKeyboard();

                //Navigate to Detail screen condition Checking
                if (new Views.PunchoutDetailScreen().ToString() == Xamarin.Forms.Shell.Current.CurrentPage.ToString())
                {
                    // Only when the current page's string form equals a new PunchoutDetailScreen's
                    // is the user asked first; answering No leaves the user on the current page.
                    if (await Xamarin.Forms.Shell.Current.DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.NavigateToHomepage, Resources.AppResources.Yes, Resources.AppResources.No))
                    {
                        // Pages are cleared before the absolute "///" route, so the user lands on
                        // HomePageScreen as a fresh root instead of on top of older pages.
                        AppShell.ClearPages();
                        await Xamarin.Forms.Shell.Current.GoToAsync("///HomePageScreen");
                    }
                }
                else
                {
                    AppShell.ClearPages();
                    await Xamarin.Forms.Shell.Current.GoToAsync("///HomePageScreen");
                }
            }
            catch (System.Exception ex)
            {
                // The handler is async void and has no caller to receive a failure, so every error
                // from the keyboard helper, alert or navigation ends here.
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Navigate to InAppNotification Screen with click of icon
        /// </summary>
        /// <param name="obj"></param>
        private async void Notification_ClickEvent(object obj)
        {
            try
            {
                //KeyBoard Hide
                Xamarin.Forms.DependencyService.Get<Dependencies.IKeyboardHelper>().HideKeyboard();

                //Navigate to Detail screen condition Checking               
                if (new Views.PunchoutDetailScreen().ToString() == Xamarin.Forms.Shell.Current.CurrentPage.ToString())
                {
                    if (await Xamarin.Forms.Shell.Current.DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.NavigateToNotificationpage, Resources.AppResources.Yes, Resources.AppResources.No))
                    {
                        // Unlike the logo handler, this pushes NotificationScreen onto the
                        // existing stack, so the previous page stays reachable by going back.
                        await Xamarin.Forms.Shell.Current.Navigation.PushAsync(new Views.NotificationScreen());
                    }
                }
                else
                {
                    await Xamarin.Forms.Shell.Current.Navigation.PushAsync(new Views.NotificationScreen());
                }
            }
            catch (System.Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        /// <summary>
        /// Cart Navigation
        /// </summary>
        /// <param name="obj"></param>
        async void Cart_ClickEvent(object obj)
        {
            try
            {
                //KeyBoard Hide
                Xamarin.Forms.DependencyService.Get<Dependencies.IKeyboardHelper>().HideKeyboard();

                // PD is built only so its string form can be compared with the current page
                // further down.
                Views.PunchoutDetailScreen PD = new Views.PunchoutDetailScreen();
                Tables.UserProfileTable USP = App.Database.GetCurrentUserDetails();
                // Cart access is blocked only when the "CARTVisiblity" key exists and converts to
                // false; a missing key lets navigation go ahead.
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("CARTVisiblity") && !(System.Convert.ToBoolean(Xamarin.Forms.Application.Current.Properties["CARTVisiblity"])))
                {
                    // The toast depends on terms acceptance: if terms are not accepted the user is
                    // told to accept them, otherwise the user is told they lack privileges.
                    if (!USP.IsAccptTermsandCond)
                    {
                        Xamarin.Forms.DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.PleaseacceptTermsandConditionstoaccessShoppingCart);
                    }
                    else
                    {
                        Xamarin.Forms.DependencyService.Get<IMessage>().LongAlert(Resources.AppResources.Insufficientprivilegesforaddingtocart);
                    }
                }
                else
                {
                    //Navigate to Detail screen condition Checking               
                    if (PD.ToString() == Xamarin.Forms.Shell.Current.CurrentPage.ToString())
                    {
                        if (await Xamarin.Forms.Shell.Current.DisplayAlert(Resources.AppResources.Alert, Resources.AppResources.NavigateToshoppingcartpage, Resources.AppResources.Yes, Resources.AppResources.No))
                        {
                            await Xamarin.Forms.Shell.Current.Navigation.PushAsync(new Views.ShoppingCartScreen());
                        }
                    }
                    else
                    {
                        // IsSCPageload is reset first and set to true only when navigation really
                        // starts; if the cart screen is already showing, the flag stays false and
                        // nothing moves.
                        Xamarin.Forms.Application.Current.Properties["IsSCPageload"] = false;
                        var getpage = new Views.ShoppingCartScreen();
                        if (getpage.ToString() != Xamarin.Forms.Shell.Current.CurrentPage.ToString())
                        {
                            Xamarin.Forms.Shell.SetTabBarIsVisible(getpage, false);
                            Xamarin.Forms.Application.Current.Properties["IsSCPageload"] = true;
                            // Navigation here goes by the route named after ShoppingCartScreen,
                            // whereas the confirmed path above pushes a new instance.
                            await Xamarin.Forms.Shell.Current.GoToAsync(nameof(Views.ShoppingCartScreen));
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                Common.ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
        protected bool SetProperty<T>(ref T backingStore, T value,
           [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "",
           System.Action onChanged = null)
        {
            // Example: setting IsBusy to true while it is already true returns false, and no event
            // is raised.
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            // The optional callback runs after the field is updated and before listeners are
            // notified, so it can already read the new value.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // CallerMemberName fills propertyName with the calling property's name, for example
            // "Title" when called from that property's setter.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
