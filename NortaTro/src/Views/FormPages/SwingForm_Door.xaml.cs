/*
 * A Xamarin.Forms page where the user picks one of four door handings, with the choice passed to a
 * SwingDoorViewModel. The constructor builds the controls, then creates the view model from either
 * item details or a search record, chosen by a string key, and makes it the binding context. Each
 * of the four check-changed handlers acts only when its own view model flag is set. It then clears
 * the other three flags and stores the matching handing text in CheckedItem, so at most one
 * handing stays set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.Enums;
using NortaTro.ViewModels;
using NortaTro.Resources;

namespace NortaTro.Views.FormPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwingForm_Door : ContentPage
    {
        DoorTypeFormEnums doorenum;
        string v;

        public CatItemDetailsBO detailsObj;

        public SwingDoorViewModel VMobject;

        CheckBox righthand, righthandReverse, lefthand, lefthandReverse;

        /// <summary>
        /// The page has no XAML: the door options are built in code, with the page's handing
        /// handlers and the form's cancel and submit buttons.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = (StackLayout)BuildDoorOptionsLayout();
            righthand.CheckedChanged += CheckBox_CheckedChanged;
            righthandReverse.CheckedChanged += RightHand_Reverse;
            lefthand.CheckedChanged += lefthand_CheckedChanged;
            lefthandReverse.CheckedChanged += lefthandReverse_CheckedChanged;
            var cancelButton = new Button { Text = AppResources.Cancel };
            cancelButton.SetBinding(Button.CommandProperty, nameof(SwingDoorViewModel.CancelClickedCmd));
            var submitButton = new Button { Text = AppResources.Submit };
            submitButton.SetBinding(Button.CommandProperty, nameof(SwingDoorViewModel.SubmitClickedCmd));
            layout.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancelButton, submitButton } });
            Content = new ScrollView { Content = layout, Padding = new Thickness(16) };
        }

        public SwingForm_Door(string WhichObj, DoorTypeFormEnums doorenum, CatItemDetailsBO DetailsObj = null, SearchListBO SearchrcObj = null)
        {
            // Controls are built before BindingContext is assigned; the Cancel and Submit command
            // bindings resolve once the view model is set below.
            InitializeComponent();

            detailsObj = DetailsObj;

            this.doorenum = doorenum;

            // Only "ItemDetails" and "SearchList" create a view model; the search path passes null
            // details and the search record instead.
            switch (WhichObj)
            {
                case "ItemDetails":
                    BindingContext = (VMobject = new SwingDoorViewModel("ItemDetails", doorenum, detailsObj));
                    break;
                case "SearchList":
                    BindingContext = (VMobject = new SwingDoorViewModel("SearchList", doorenum, null, SearchrcObj));
                    break;
                // Any other key leaves VMobject null, shows an alert and pops the page.
                default:
                    Shell.Current.DisplayAlert(AppResources.Alert, AppResources.Anunknowninternalerroroccured, AppResources.Ok);
                    Navigation.PopAsync();
                    break;
            }
        }

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Reads the view model flag rather than e.Value; unchecking does nothing, so
            // CheckedItem keeps its last handing after a box is cleared.
            if (VMobject.IsCheckedRightHand)
            {
                VMobject.IsCheckedLeftHand = false;
                VMobject.IsCheckedLeftHandReverse = false;
                VMobject.IsCheckedRightHandReverse = false;
                VMobject.CheckedItem = AppResources.RightHand;
            }

        }

        private void lefthand_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (VMobject.IsCheckedLeftHand)
            {
                VMobject.IsCheckedLeftHandReverse = false;
                VMobject.IsCheckedRightHandReverse = false;
                VMobject.IsCheckedRightHand = false;
                VMobject.CheckedItem = AppResources.LeftHand;
            }
        }

        private void RightHand_Reverse(object sender, CheckedChangedEventArgs e)
        {
            if (VMobject.IsCheckedRightHandReverse)
            {
                VMobject.IsCheckedLeftHand = false;
                VMobject.IsCheckedLeftHandReverse = false;
                VMobject.IsCheckedRightHand = false;
                VMobject.CheckedItem = AppResources.RightHandReverse;
            }
        }

        private void lefthandReverse_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            
            if (VMobject.IsCheckedLeftHandReverse)
            {
                VMobject.IsCheckedRightHand = false;
                VMobject.IsCheckedLeftHand = false;
                VMobject.IsCheckedRightHandReverse = false;
                VMobject.CheckedItem = AppResources.LeftHandReverse;
            }
        }

    }
}
