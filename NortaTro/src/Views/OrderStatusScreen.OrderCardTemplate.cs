/*
 * Builds, in code, the card for one order in a list and returns its root Frame. The card's data
 * bindings resolve against the item's own binding context, which is the order. Most commands
 * instead bind through ItemList's BindingContext and pass the order itself as the parameter.
 * GetResource looks up brushes and styles by key, and Translate turns a localisation key into a
 * binding for captions and button texts. The card is a bordered frame holding a stack: a six-row
 * detail grid on top and a two-row button grid below it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro.Views
{
    public partial class OrderStatusScreen : ContentPage
    {
        /// <summary>
        /// Checks the page's own ResourceDictionary first and falls back to the application-wide
        /// one, so a page-level key overrides an app-level key of the same name. The fallback uses
        /// the indexer rather than TryGetValue, so a key missing from both dictionaries throws
        /// instead of returning null. Callers that cast the result, such as (Color) or (Style),
        /// also throw if the stored value has another type.
        /// </summary>
        private object GetResource(string key)
        {
            return Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
        }

        /// <summary>
        /// Casting to the generic IMarkupExtension&lt;BindingBase&gt; picks the overload that
        /// returns a BindingBase, which SetBinding needs. The service provider is passed as null,
        /// so this only works while TranslateExtension's ProvideValue does not use it.
        /// </summary>
        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Returned as object while the value built is always a Frame. Each GetResource call below
        /// runs once per call of this method, so every resource key used here must exist when the
        /// card is built.
        /// </summary>
        private object LoadOrderItemTemplate()
        {
            var itemFrame = new Frame
            {
                BorderColor = (Color)GetResource("SLGridItemBrdr"),
                Padding = new Thickness(24, 16),
                Margin = new Thickness(16, 0, 8, 16),
                HasShadow = false
            };
            // While the order's IsSelected matches "true", the card takes the selected border and
            // background resources. When the trigger stops matching, the setters are undone and
            // the border goes back to SLGridItemBrdr from the initializer above. The checkbox
            // below binds the same IsSelected, so checking it also highlights the card.
            var selectedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsSelected"),
                Value = "true"
            };
            selectedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetResource("OSSelectedBrdr") });
            selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetResource("OSSelectedBG") });
            itemFrame.Triggers.Add(selectedTrigger);

            var itemLayout = new StackLayout();

            // Rows are fixed: 80 for image and title, three 18-unit rows for work order, store and
            // date, 26 for the status caption and image, and 42 for the status pill. With five
            // gaps of 8 that is 80+18+18+18+26+42+40 = 242 units tall. The columns hold captions
            // or the image (100 wide), values (star) and the checkbox and arrow (auto).
            var detailGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 80 },
                    new RowDefinition { Height = 18 },
                    new RowDefinition { Height = 18 },
                    new RowDefinition { Height = 18 },
                    new RowDefinition { Height = 26 },
                    new RowDefinition { Height = 42 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 100 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 16,
                RowSpacing = 8
            };
            // A tap anywhere on the detail grid runs OrderTapCmd. The command is taken from
            // ItemList's BindingContext, not the order, because the card's own context is the
            // order; the "." binding hands the order itself to the command as its parameter.
            var orderTap = new TapGestureRecognizer();
            orderTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OrderTapCmd", source: ItemList));
            orderTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            detailGrid.GestureRecognizers.Add(orderTap);

            // The image sits in the 100-wide column of the 80-tall first row, and AspectFit with
            // centring keeps the picture whole inside that cell.
            var imageFrame = new Frame
            {
                Padding = new Thickness(8),
                HasShadow = false,
                BorderColor = Color.FromRgb(240, 240, 240)
            };
            Grid.SetRow(imageFrame, 0);
            Grid.SetColumn(imageFrame, 0);
            var itemImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(8),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            itemImage.SetBinding(Image.SourceProperty, "ImgUrl");
            imageFrame.Content = itemImage;
            detailGrid.Children.Add(imageFrame);

            // The title stack shares row 0 with the image and takes the star column, with
            // description over order number. Both are limited to one line with tail truncation so
            // long text cannot push the row past its 80 units.
            var titleLayout = new StackLayout();
            Grid.SetRow(titleLayout, 0);
            Grid.SetColumn(titleLayout, 1);
            var descriptionLabel = new Label
            {
                Style = (Style)GetResource("MediumText"),
                HorizontalOptions = LayoutOptions.Start,
                MaxLines = 1,
                FontFamily = "RobotoBold",
                LineBreakMode = LineBreakMode.TailTruncation
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            titleLayout.Children.Add(descriptionLabel);
            var orderNoLabel = new Label
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)GetResource("NormalText"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start
            };
            orderNoLabel.SetBinding(Label.TextProperty, "OrderNo");
            titleLayout.Children.Add(orderNoLabel);
            detailGrid.Children.Add(titleLayout);

            // Rows 1 to 3 repeat one pattern: a translated caption in column 0 and the order's
            // matching property in column 1.
            var workOrderCaption = new Label
            {
                Style = (Style)GetResource("MediumText"),
                HorizontalOptions = LayoutOptions.Start
            };
            workOrderCaption.SetBinding(Label.TextProperty, Translate("OrdStatusWO"));
            Grid.SetRow(workOrderCaption, 1);
            Grid.SetColumn(workOrderCaption, 0);
            detailGrid.Children.Add(workOrderCaption);

            var workOrderLabel = new Label
            {
                Style = (Style)GetResource("NormalText"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            workOrderLabel.SetBinding(Label.TextProperty, "WorkOrderNo");
            Grid.SetRow(workOrderLabel, 1);
            Grid.SetColumn(workOrderLabel, 1);
            detailGrid.Children.Add(workOrderLabel);

            var storeCaption = new Label
            {
                Style = (Style)GetResource("MediumText"),
                HorizontalOptions = LayoutOptions.Start
            };
            storeCaption.SetBinding(Label.TextProperty, Translate("InstallStore"));
            Grid.SetRow(storeCaption, 2);
            Grid.SetColumn(storeCaption, 0);
            detailGrid.Children.Add(storeCaption);

            var storeLabel = new Label
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)GetResource("NormalText"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start
            };
            storeLabel.SetBinding(Label.TextProperty, "InstallStore");
            Grid.SetRow(storeLabel, 2);
            Grid.SetColumn(storeLabel, 1);
            detailGrid.Children.Add(storeLabel);

            var dateCaption = new Label
            {
                Style = (Style)GetResource("MediumText")
            };
            dateCaption.SetBinding(Label.TextProperty, Translate("OrderDate"));
            Grid.SetRow(dateCaption, 3);
            Grid.SetColumn(dateCaption, 0);
            detailGrid.Children.Add(dateCaption);

            var dateLabel = new Label
            {
                Style = (Style)GetResource("NormalText"),
                HorizontalOptions = LayoutOptions.Start
            };
            dateLabel.SetBinding(Label.TextProperty, "OrderDate");
            Grid.SetRow(dateLabel, 3);
            Grid.SetColumn(dateLabel, 1);
            detailGrid.Children.Add(dateLabel);

            var statusCaption = new Label
            {
                Style = (Style)GetResource("MediumText"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            statusCaption.SetBinding(Label.TextProperty, Translate("Status"));
            Grid.SetRow(statusCaption, 4);
            Grid.SetColumn(statusCaption, 0);
            detailGrid.Children.Add(statusCaption);

            // The status pill spans all three columns of the last row (row 5). Its background
            // comes from the order's ColorCode, which has to yield a Color for BackgroundColor to
            // take it. The corner radius is 15 on phones and 14 on other idioms.
            var statusFrame = new Frame
            {
                Padding = new Thickness(6),
                CornerRadius = Device.Idiom == TargetIdiom.Phone ? 15f : 14f,
                VerticalOptions = LayoutOptions.Center,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The status caption is in row 4, but the pill holding the status text is placed in
            // row 5 below it; row 4's remaining columns hold the status image.
            Grid.SetRow(statusFrame, 5);
            Grid.SetColumn(statusFrame, 0);
            Grid.SetColumnSpan(statusFrame, 3);
            statusFrame.SetBinding(VisualElement.BackgroundColorProperty, "ColorCode");

            var statusLabel = new Label
            {
                Style = (Style)GetResource("NormalText"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Center,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Text and its colour both come from the order, so each status can pick its own text
            // colour to read against the ColorCode background.
            statusLabel.SetBinding(Label.TextProperty, "OrdStatus");
            statusLabel.SetBinding(Label.TextColorProperty, "TextColor");
            // Tapping the status text runs GotoPickupCmd with the order as parameter. The
            // recognizer is attached for every status, not only when the underline shows.
            var pickupTap = new TapGestureRecognizer();
            pickupTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GotoPickupCmd", source: ItemList));
            pickupTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            statusLabel.GestureRecognizers.Add(pickupTap);
            // The underline appears only when OrdStatus equals "Ready to Pick" exactly as written,
            // so any other spelling or casing leaves the text plain.
            var readyTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("OrdStatus"),
                Value = "Ready to Pick"
            };
            readyTrigger.Setters.Add(new Setter { Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline });
            statusLabel.Triggers.Add(readyTrigger);
            statusFrame.Content = statusLabel;
            detailGrid.Children.Add(statusFrame);

            // A StackLayout wraps the image so that StartAndExpand can left-align it across
            // columns 1 and 2 of row 4.
            var statusImageLayout = new StackLayout();
            Grid.SetRow(statusImageLayout, 4);
            Grid.SetColumn(statusImageLayout, 1);
            Grid.SetColumnSpan(statusImageLayout, 2);
            var statusImage = new Image
            {
                Margin = new Thickness(0, 8),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Aspect = Aspect.AspectFit
            };
            statusImage.SetBinding(Image.SourceProperty, "StatusImg");
            statusImageLayout.Children.Add(statusImage);
            detailGrid.Children.Add(statusImageLayout);

            // The negative top margin pulls the box up 7 units so it lines up with the title text.
            // Spanning rows 0 and 1 in the auto column places it at the card's top-right corner.
            var selectCheckBox = new CheckBox
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, -7, 0, 0),
                Color = (Color)GetResource("GARDETRAAccentYellow")
            };
            // Two-way selection state lives in IsSelected, which also feeds the card's selected
            // trigger, and every change is also reported to CheckBox_CheckedChanged.
            selectCheckBox.SetBinding(CheckBox.IsCheckedProperty, "IsSelected");
            selectCheckBox.SetBinding(VisualElement.IsVisibleProperty, "CheckBoxVisible");
            Grid.SetRow(selectCheckBox, 0);
            Grid.SetColumn(selectCheckBox, 2);
            Grid.SetRowSpan(selectCheckBox, 2);
            selectCheckBox.CheckedChanged += CheckBox_CheckedChanged;
            // IsVisible is set both by the CheckBoxVisible binding above and by this trigger,
            // which hides the box whenever IsBuyAgainEnabled matches "false".
            var checkBoxTrigger = new DataTrigger(typeof(CheckBox))
            {
                Binding = new Binding("IsBuyAgainEnabled"),
                Value = "false"
            };
            checkBoxTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            selectCheckBox.Triggers.Add(checkBoxTrigger);
            detailGrid.Children.Add(selectCheckBox);

            // The arrow fills the auto column in the date row and fixes that column's width at 13.
            // This lets the star column take the rest of the width.
            var arrowImage = new Image
            {
                Source = "orange_arrow",
                WidthRequest = 13,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(arrowImage, 3);
            Grid.SetColumn(arrowImage, 2);
            detailGrid.Children.Add(arrowImage);

            itemLayout.Children.Add(detailGrid);

            // A 2:1 star split gives cancel two thirds and incident one third of the width left
            // after the 8-unit gap. For example, a 308-wide grid leaves 300 and splits it 200 and
            // 100. Row 1 holds the buy-again button across both columns.
            var buttonGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 45 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowSpacing = 8,
                ColumnSpacing = 8,
                InputTransparent = false
            };

            var cancelButton = new Button
            {
                TextColor = Color.White,
                FontSize = 18,
                FontFamily = "RobotoMedium",
                Padding = new Thickness(5),
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Red
            };
            cancelButton.SetBinding(Button.TextProperty, Translate("CANCELORDER"));
            // Unlike the other buttons, the cancel command is read from the order's own
            // CancelOrder property, not from ItemList's BindingContext. The order is still passed
            // as the parameter.
            cancelButton.SetBinding(Button.CommandProperty, "CancelOrder");
            cancelButton.SetBinding(VisualElement.IsEnabledProperty, "IsOrderCancelEnabled");
            cancelButton.SetBinding(Button.CommandParameterProperty, ".");
            Grid.SetColumn(cancelButton, 0);
            Grid.SetRow(cancelButton, 0);
            // When IsOrderCancelEnabled matches "false", the button is disabled and recoloured
            // grey, so a cancel that is not allowed is shown as such.
            var cancelTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsOrderCancelEnabled"),
                Value = "false"
            };
            cancelTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = false });
            cancelTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.DarkGray });
            cancelTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.Gray });
            cancelButton.Triggers.Add(cancelTrigger);
            buttonGrid.Children.Add(cancelButton);

            var incidentButton = new Button
            {
                TextColor = (Color)GetResource("TextColor"),
                BackgroundColor = (Color)GetResource("DarkYellow"),
                FontSize = 18,
                FontFamily = "RobotoMedium",
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center
            };
            incidentButton.SetBinding(Button.TextProperty, Translate("Incident"));
            // The incident command is resolved on ItemList's BindingContext, so it goes to the
            // list's owner like the order tap and pickup commands.
            incidentButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.IncidentOrderCmd", source: ItemList));
            incidentButton.SetBinding(Button.CommandParameterProperty, ".");
            Grid.SetColumn(incidentButton, 1);
            Grid.SetRow(incidentButton, 0);
            buttonGrid.Children.Add(incidentButton);

            var buyAgainButton = new Button
            {
                TextColor = Color.White,
                BackgroundColor = Color.Green,
                FontSize = 18,
                FontFamily = "RobotoMedium",
                HeightRequest = 45,
                VerticalOptions = LayoutOptions.Center
            };
            buyAgainButton.SetBinding(Button.TextProperty, Translate("BuyAgain"));
            buyAgainButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.BuyAgainCmd", source: ItemList));
            buyAgainButton.SetBinding(Button.CommandParameterProperty, ".");
            // CheckBoxVisible drives this button's visibility as well as the checkbox's, and the
            // two triggers below can override it.
            buyAgainButton.SetBinding(VisualElement.IsVisibleProperty, "CheckBoxVisible");
            Grid.SetColumn(buyAgainButton, 0);
            Grid.SetColumnSpan(buyAgainButton, 2);
            Grid.SetRow(buyAgainButton, 1);
            // While ItemList's BindingContext reports SelectionMode as "true", the button is
            // hidden and its height request set to 0.
            var selectionModeTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("BindingContext.SelectionMode", source: ItemList),
                Value = "true"
            };
            selectionModeTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            selectionModeTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
            buyAgainButton.Triggers.Add(selectionModeTrigger);
            // The same hide-and-zero-height pair applies when this order's IsBuyAgainEnabled
            // matches "false". This matches the checkbox trigger, so orders that cannot be bought
            // again show neither control.
            var buyAgainTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("IsBuyAgainEnabled"),
                Value = "false"
            };
            buyAgainTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            buyAgainTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
            buyAgainButton.Triggers.Add(buyAgainTrigger);
            buttonGrid.Children.Add(buyAgainButton);

            itemLayout.Children.Add(buttonGrid);
            // The detail grid and button grid are stacked inside the bordered frame, and that
            // frame is the object returned to the caller.
            itemFrame.Content = itemLayout;
            return itemFrame;
        }
    }
}
