/*
 * Builds the item template for a Sharpnado collection view of favorite orders. Each item becomes a
 * card with a thumbnail, number and description, six caption/value rows, a selection checkbox and
 * delete and share buttons. Value labels bind to properties of the item, and caption labels bind
 * through TranslateBinding. Every tap gesture binds its command from the collection view's
 * BindingContext and passes the whole item as the parameter. The checkbox's IsChecked drives the
 * card's border color through data triggers, and each change also raises ItemCheckBoxChanged on
 * the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using NortaTro.ViewModels;
using NortaTro.Common;
using NortaTro.BOs;
using Sharpnado.CollectionView.RenderedViews;
using Sharpnado.CollectionView;
using FFImageLoading.Forms;

namespace NortaTro.Views
{
    public partial class FavoriteOrder : ContentPage
    {
        /// <summary>
        /// Wraps a TranslateExtension for the given key and asks it for a binding instead of a
        /// plain string. Null is passed as the service provider because the binding is built in
        /// code and not parsed from XAML. Every caption label below gets its text this way.
        /// </summary>
        private static BindingBase TranslateBinding(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The factory lambda runs once for each cell the collection view creates, so every
        /// control, trigger and gesture below is new for each cell. SharpnadoCollectionView is read
        /// at that moment, not when LoadDataTemplate is called, so the page field must be set
        /// before the first cell is built.
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // Wrapped in a DraggableViewCell to suit the Sharpnado list, but IsDraggable is
                // false, so these cards cannot be reordered by dragging.
                var DraggableViewCell = new Sharpnado.CollectionView.RenderedViews.DraggableViewCell { StyleId = "DraggableViewCell", IsDraggable = false };

                var selectcheckbox = new CheckBox
                {
                    StyleId = "Selection",
                    AutomationId = "GrpOrdItemCheckBox",
                    Margin = new Thickness(0, -6, 10, 0),
                    Color = (Color)Application.Current.Resources["GARDETRAAccentYellow"],
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // Shares column 1, row 0 of cardGrid with the order number stack. EndAndExpand
                // pushes the box to the right edge, and the negative top margin lifts it by 6.
                Grid.SetColumn(selectcheckbox, 1);

                // CheckBox.IsChecked binds two-way by default, so ticking the box writes back to
                // the item's Checked. A value pushed from Checked to the box changes IsChecked
                // too.
                selectcheckbox.SetBinding(CheckBox.IsCheckedProperty, new Binding("Checked"));

                // The handler is attached once per created cell. CheckedChanged fires on every
                // change of IsChecked, including changes that come through the binding, not only
                // taps.
                selectcheckbox.CheckedChanged += ItemCheckBoxChanged;

                var frame = new Frame
                {
                    BorderColor = (Color)Application.Current.Resources["SLGridItemBrdr"],
                    StyleId = "OrderList",
                    Padding = 5,
                    Margin = 0,
                    HasShadow = false,
                    IsVisible = true,
                };
                // The card's fill comes from the item's SelectedColor, while its border is left to
                // the two triggers below.
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedColor"));

                var ordertap = new TapGestureRecognizer();
                // "." passes the whole item to the command, so the view model gets the tapped
                // order itself.
                ordertap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // The command is looked up on the collection view's BindingContext because the
                // cell's own BindingContext is the item, which has no such command.
                ordertap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OrderTapCmdTapped", source: SharpnadoCollectionView));
                frame.GestureRecognizers.Add(ordertap);

                // Ties the border color to the checkbox in this same cell: the DarkYellow resource
                // while checked, WhiteSmoke while unchecked.
                frame.Triggers.Add(new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("IsChecked", source: selectcheckbox),
                    Value = "true",
                    Setters =
                    {
                        new Setter
                        {
                            Property=Frame.BorderColorProperty,
                            Value=Application.Current.Resources["DarkYellow"]
                        }
                    }
                });

                frame.Triggers.Add(new DataTrigger(typeof(Frame))
                {
                    Binding = new Binding("IsChecked", source: selectcheckbox),
                    Value = "false",
                    Setters =
                    {
                        new Setter
                        {
                            Property=Frame.BorderColorProperty,
                            Value=Color.WhiteSmoke
                        }
                    }
                });

                var cardGrid = new Grid
                {
                    Padding = 0,
                    Margin = 0,
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("45*,55*"),
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("30*,70*"),
                    RowSpacing = 8,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // Rounded thumbnail box in row 0, column 0. IsClippedToBounds with CornerRadius 15
                // trims the image and the Edit bar to the rounded corners.
                var content = new Frame
                {
                    HasShadow = false, BorderColor = (Color)new ColorTypeConverter().ConvertFromInvariantString("#F0F0F0"), Padding = 0,IsClippedToBounds=true,CornerRadius=15,
                };
                Grid.SetRow(content, 0);
                Grid.SetColumn(content, 0);

                // Has no row or column definitions, so the image and the Edit bar share one cell
                // and overlap. The bar's End alignment lays it across the bottom of the image.
                var gridcontent = new Grid { RowSpacing = 4, Padding = 0, Margin = 0 };

                var img = new CachedImage
                {
                    AutomationId = "OrdItemImg",
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 40,
                    Margin = 16,
                    CacheDuration = TimeSpan.FromDays(90),
                    RetryCount = 1,
                    HorizontalOptions = LayoutOptions.Center,
                };
                // OneTime means a later change notification for OrdImg does not reload the image.
                // The 90-day cache and a single retry apply to each load.
                img.SetBinding(CachedImage.SourceProperty, new Binding("OrdImg", BindingMode.OneTime));
                gridcontent.Children.Add(img);

                // Blurred gray overlay that acts as the Edit button. The -3 bottom margin lets it
                // reach 3 units past the lower edge of the thumbnail cell, where the rounded frame
                // clips it.
                var graybox = new Sharpnado.MaterialFrame.MaterialFrame
                {
                    Padding = 4,
                    VerticalOptions = LayoutOptions.End,
                    HasShadow =false,
                    MaterialTheme =Sharpnado.MaterialFrame.MaterialFrame.Theme.AcrylicBlur,
                    MaterialBlurStyle =Sharpnado.MaterialFrame.MaterialFrame.BlurStyle.ExtraLight,
                    Margin=new Thickness(0,0,0,-3),
                    BackgroundColor=Color.Gray
                };

                var edittap = new TapGestureRecognizer();
                // Routes the tap on the whole bar to EditTapcmd with the item, the same way the
                // card tap routes to OrderTapCmdTapped.
                edittap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditTapcmd", source: SharpnadoCollectionView));
                edittap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                graybox.GestureRecognizers.Add(edittap);

                var StkCaption = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Padding = new Thickness(0, 4) };

                // Icon drawn from a glyph in the MaterialDesignIcons font at size 18, ahead of the
                // translated Edit label.
                var imgbtn = new Image
                {
                    Aspect = Aspect.AspectFit,
                    Source = new FontImageSource { Glyph = "\uE3C9", Color = Color.DodgerBlue, FontFamily = "MaterialDesignIcons", Size = 18 }
                };
                StkCaption.Children.Add(imgbtn);

                var lblbrief = new Label
                {
                    TextColor = Color.White,
                    FontSize = 15,
                };
                lblbrief.SetBinding(Label.TextProperty, TranslateBinding("Edit"));

                StkCaption.Children.Add(lblbrief);

                graybox.Content = StkCaption;

                gridcontent.Children.Add(graybox);

                content.Content = gridcontent;
                cardGrid.Children.Add(content);

                // Order number in bold on one line, cut with an ellipsis at the end when it is
                // wider than the right-hand column.
                var orderno = new Label
                {
                    Style = Application.Current.Resources["NormalText"] as Style,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    MaxLines = 1,
                    FontFamily = "RobotoBold",
                    LineBreakMode = LineBreakMode.TailTruncation,
                    AutomationId = "OrderNoLabel"
                };
                orderno.SetBinding(Label.TextProperty, new Binding("OrderNo"));

                // Description under the number, limited to five lines and then cut off with an
                // ellipsis.
                var orderdesc = new Label
                {
                    AutomationId = "OrderDescLabel",
                    MaxLines = 5,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = Application.Current.Resources["NormalText"] as Style,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                };
                orderdesc.SetBinding(Label.TextProperty, new Binding("OrderDescription"));

                var stkorderno = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };

                stkorderno.Children.Add(orderno);
                stkorderno.Children.Add(orderdesc);

                Grid.SetRow(stkorderno, 0);
                Grid.SetColumn(stkorderno, 1);
                cardGrid.Children.Add(stkorderno);

                // Added after stkorderno in the same cell, so the checkbox is drawn above the text
                // where the two overlap.
                cardGrid.Children.Add(selectcheckbox);

                // Six fixed rows of 20 make a 120-high block of details. The columns are 125 for
                // captions and 70 for values, and the rest goes to the buttons, with 30 between
                // columns. For example, at a width of 320 the star column gets 320 - 125 - 70 - 60
                // = 65.
                var gridcon = new Grid
                {
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("20,20,20,20,20,20"),
                    ColumnSpacing = 30,
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("125,70,*")
                };
                // Placed in cardGrid's second row, under the thumbnail and the order number stack.
                Grid.SetRow(gridcon, 1);
                Grid.SetColumnSpan(gridcon, 3);

                // Each detail row below repeats one pattern: a translated caption in column 0 with
                // MediumText style, and the bound value in column 1 with NormalText style, both in
                // the same row index.
                var lblWO = new Label { Style = Application.Current.Resources["MediumText"] as Style };
                lblWO.SetBinding(Label.TextProperty, TranslateBinding("WorkOrder"));
                Grid.SetRow(lblWO, 0);
                Grid.SetColumn(lblWO, 0);
                gridcon.Children.Add(lblWO);

                var lblWOval = new Label { Style = Application.Current.Resources["NormalText"] as Style };
                lblWOval.SetBinding(Label.TextProperty, new Binding("WorkOrder"));
                lblWOval.AutomationId = "WorkOrderLabel";
                Grid.SetRow(lblWOval, 0);
                Grid.SetColumn(lblWOval, 1);
                gridcon.Children.Add(lblWOval);

                // Row 1: business unit caption and value.
                var lblBUnit = new Label { Style = Application.Current.Resources["MediumText"] as Style };
                lblBUnit.SetBinding(Label.TextProperty, TranslateBinding("BusinessUnit"));
                Grid.SetRow(lblBUnit, 1);
                Grid.SetColumn(lblBUnit, 0);
                gridcon.Children.Add(lblBUnit);

                var lblBUnitval = new Label
                {
                    Style = Application.Current.Resources["NormalText"] as Style,
                    AutomationId = "BussUnitLabel",
                };
                lblBUnitval.SetBinding(Label.TextProperty, new Binding("BusinessUnit"));
                Grid.SetRow(lblBUnitval, 1);
                Grid.SetColumn(lblBUnitval, 1);
                gridcon.Children.Add(lblBUnitval);

                // Row 2: priority. The value comes from the item's WOPriority.
                var lblpriority = new Label
                {
                    Style = Application.Current.Resources["MediumText"] as Style
                };
                lblpriority.SetBinding(Label.TextProperty, TranslateBinding("Priority"));
                Grid.SetRow(lblpriority, 2);
                Grid.SetColumn(lblpriority, 0);
                gridcon.Children.Add(lblpriority);

                var lblpriorityval = new Label
                {
                    Style = Application.Current.Resources["NormalText"] as Style,
                };
                lblpriorityval.SetBinding(Label.TextProperty, new Binding("WOPriority"));
                Grid.SetRow(lblpriorityval, 2);
                Grid.SetColumn(lblpriorityval, 1);
                lblpriorityval.AutomationId = "WOPriorityLabel";

                gridcon.Children.Add(lblpriorityval);

                // Row 3: who entered the order.
                var lblOrderEnterdby = new Label
                {
                    Style = Application.Current.Resources["MediumText"] as Style,
                };
                lblOrderEnterdby.SetBinding(Label.TextProperty, TranslateBinding("OrdEnterBy"));
                Grid.SetRow(lblOrderEnterdby, 3);
                Grid.SetColumn(lblOrderEnterdby, 0);
                gridcon.Children.Add(lblOrderEnterdby);

                var lblOrderenterdbyval = new Label
                {
                    Style = Application.Current.Resources["NormalText"] as Style,
                    AutomationId = "OrderEnteredByLabel",
                };
                lblOrderenterdbyval.SetBinding(Label.TextProperty, new Binding("OrderEnteredBy"));
                Grid.SetRow(lblOrderenterdbyval, 3);
                Grid.SetColumn(lblOrderenterdbyval, 1);
                gridcon.Children.Add(lblOrderenterdbyval);

                // Row 4: who the order was entered for.
                var lblOrderentfor = new Label
                {
                    Style = Application.Current.Resources["MediumText"] as Style,
                };
                lblOrderentfor.SetBinding(Label.TextProperty, TranslateBinding("OrdEnteredFor"));
                Grid.SetRow(lblOrderentfor, 4);
                Grid.SetColumn(lblOrderentfor, 0);
                gridcon.Children.Add(lblOrderentfor);

                var lblOrderentforval = new Label
                {
                    Style = Application.Current.Resources["NormalText"] as Style,
                };
                lblOrderentforval.AutomationId = "OrderEnteredForLabel";
                lblOrderentforval.SetBinding(Label.TextProperty, new Binding("OrderEnteredFor"));
                Grid.SetRow(lblOrderentforval, 4);
                Grid.SetColumn(lblOrderentforval, 1);
                gridcon.Children.Add(lblOrderentforval);

                var lblCategory = new Label
                {
                    Style = Application.Current.Resources["MediumText"] as Style,
                };
                lblCategory.SetBinding(Label.TextProperty, TranslateBinding("Category"));
                Grid.SetRow(lblCategory, 5);
                Grid.SetColumn(lblCategory, 0);
                gridcon.Children.Add(lblCategory);

                // Of all the value labels, only the category has TailTruncation, so a long
                // category is cut with an ellipsis within the 70-wide value column.
                var lblCategoryval = new Label
                {
                    Style = Application.Current.Resources["NormalText"] as Style,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                lblCategoryval.AutomationId = "CategoryLabel";
                lblCategoryval.SetBinding(Label.TextProperty, new Binding("OrderCategory"));
                Grid.SetRow(lblCategoryval, 5);
                Grid.SetColumn(lblCategoryval, 1);
                gridcon.Children.Add(lblCategoryval);

                // Small round button: a CornerRadius of 20 on a 20×20 request gives it a circular
                // look, and IsClippedToBounds keeps the trash image inside that shape.
                var deleteframe = new Frame
                {
                    Padding = 10,
                    AutomationId = "FavItemDeleteFrame",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    CornerRadius = 20,
                    IsClippedToBounds = true,
                };

                var deletetap = new TapGestureRecognizer();
                // Delete goes through the view model's Deletetapcmd with the item, like the other
                // taps, so this template removes nothing itself.
                deletetap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.Deletetapcmd", source: SharpnadoCollectionView));
                deletetap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteframe.GestureRecognizers.Add(deletetap);

                deleteframe.Content = new Image
                {
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("trash"),
                    HeightRequest = 8,
                    WidthRequest = 8,
                };

                var shareframe = new Frame
                {
                    Padding = 10,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    CornerRadius = 20,
                    IsClippedToBounds = true,
                };

                var sharetap = new TapGestureRecognizer();
                sharetap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShareTapCmd", source: SharpnadoCollectionView));
                sharetap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                shareframe.GestureRecognizers.Add(sharetap);

                // InputTransparent lets a tap on the icon reach the frame's recognizer, so the
                // icon does not take the tap itself.
                shareframe.Content = new Image
                {
                    InputTransparent = true,
                    Source = new FontImageSource { Glyph = "\uE80D", FontFamily = "MaterialDesignIcons", Color = Color.Black }
                };

                // Delete and share sit side by side in a horizontal stack, with delete first.
                var StkDelete = new StackLayout
                {
                    Children =
                            {
                                deleteframe,
                                shareframe
                            }
                };

                // Spans all six detail rows in column 2. End alignment on both axes puts the pair
                // at the bottom right of the details block.
                Grid.SetRowSpan(StkDelete, 6);
                Grid.SetColumn(StkDelete, 2);
                StkDelete.VerticalOptions = LayoutOptions.EndAndExpand;
                StkDelete.HorizontalOptions = LayoutOptions.EndAndExpand;
                StkDelete.Orientation = StackOrientation.Horizontal;

                gridcon.Children.Add(StkDelete);

                cardGrid.Children.Add(gridcon);

                // Arrow image that spans both rows of column 1. It is centered vertically and
                // pushed to the right edge of the card.
                var img2 = new Image
                {
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("orange_arrow"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 13
                };
                Grid.SetColumn(img2, 1);
                Grid.SetRowSpan(img2, 2);

                cardGrid.Children.Add(img2);

                // The card grid goes inside the bordered frame, so the triggers, the background
                // binding and the card tap cover the whole card.
                frame.Content = cardGrid;

                // The plain ContentView wrapper with zero margin becomes the cell's view, and the
                // cell is what the factory returns for each item.
                var cellcontent = new ContentView { Margin = 0, Content = frame };

                DraggableViewCell.View = cellcontent;

                return DraggableViewCell;
            });
        }
    }

}
