/*
 * Builds in code, once per item, the card shown for each favourite item in a collection view: a
 * non-draggable cell holding a bordered frame with an image column on the left and a details
 * column on the right. Bindings that have no explicit source read from the cell's own item, while
 * command bindings and the favourite icon read from the BindingContext of the page's named
 * collection view. Each tap passes the tapped item as the command parameter. The root field is
 * dereferenced directly when the template is built, so it must be assigned before LoadDataTemplate
 * runs. Small helpers build the repeated captions, values, action buttons, tap recognizers and
 * margin triggers, and FindResource resolves style and colour keys from the page first and the
 * application second.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using NortaTro.Common;

namespace NortaTro.Views {
    public partial class FavItemScreen : ContentPage {
        private sealed partial class FavItemCellTemplate {
            /// <summary>
            /// Page that owns the template; supplies the collection view lookup, the checkbox
            /// CheckedChanged handler and the first resource dictionary searched by FindResource.
            /// </summary>
            internal FavItemScreen root;

            /// <summary>
            /// Creates a completely new control tree on every call, so no views are shared between
            /// cells; the result is returned as object and is the DraggableViewCell with the card
            /// as its View.
            /// </summary>
            internal object LoadDataTemplate() {
                // Command bindings and the favourite icon use this element as their binding
                // source, so they resolve against the page-level context instead of the individual
                // item.
                var collectionView = root.FindByName<Element>("SharpnadoCollectionView");

                var draggableViewCell = new Sharpnado.CollectionView.RenderedViews.DraggableViewCell();
                // Created before the card frame because the border triggers below bind to its
                // IsChecked, even though it is only placed in the header row later.
                var selection = new CheckBox();

                // Each cell gets its own name scope, so the same names can be registered in every
                // generated cell without colliding.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(draggableViewCell, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("DraggableViewCell", draggableViewCell);
                // StyleId is filled with the registered name only when nothing else has set it.
                if (draggableViewCell.StyleId == null) {
                    draggableViewCell.StyleId = "DraggableViewCell";
                }
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Selection", selection);
                if (selection.StyleId == null) {
                    selection.StyleId = "Selection";
                }
                // Dragging is switched off for these cards even though the cell type supports it.
                draggableViewCell.SetValue(Sharpnado.CollectionView.RenderedViews.DraggableViewCell.IsDraggableProperty, false);

                // Outer card
                var cardFrame = new Frame {
                    HasShadow = false,
                    Padding = new Thickness(4),
                    Margin = new Thickness(0),
                    IsVisible = true
                };
                // Tapping anywhere on the card runs GoToItemDetails from the collection view's
                // context, with this card's item as the parameter.
                cardFrame.GestureRecognizers.Add(CreateTap(collectionView, "BindingContext.GoToItemDetails"));

                // Together with the trigger below, this ties the card border to the checkbox: a
                // checked box gives the DarkYellow resource colour and an unchecked one gives
                // WhiteSmoke.
                var checkedTrigger = new DataTrigger(typeof(Frame)) {
                    Binding = new Binding("IsChecked", source: selection),
                    Value = "true"
                };
                // FindResource returns null when neither the page nor the application defines the
                // key, and the setter then receives null.
                checkedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = FindResource("DarkYellow") });
                cardFrame.Triggers.Add(checkedTrigger);

                var uncheckedTrigger = new DataTrigger(typeof(Frame)) {
                    Binding = new Binding("IsChecked", source: selection),
                    Value = "false"
                };
                uncheckedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.WhiteSmoke });
                cardFrame.Triggers.Add(uncheckedTrigger);

                // Star columns share the width that is left after spacing, e.g. a 300-wide grid
                // leaves 285, which gives about 99.75 for the image column and 185.25 for the
                // details column.
                var cardGrid = new Grid {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("35*, 65*"),
                    ColumnSpacing = 15,
                    RowSpacing = 4
                };

                // Image column
                var imageFrame = new Frame {
                    BorderColor = new Color(0.9411764740943909, 0.9411764740943909, 0.9411764740943909, 1),
                    HasShadow = false,
                    IsClippedToBounds = true,
                    Padding = new Thickness(8),
                    HeightRequest = 130,
                    CornerRadius = 15f
                };
                Grid.SetColumn(imageFrame, 0);

                // A single-cell grid, so the favourite icon frame is drawn on top of the image, in
                // its top-right corner.
                var imageGrid = new Grid();

                var itemImage = new FFImageLoading.Forms.CachedImage();
                itemImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageUrl");
                itemImage.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Aspect.AspectFit);
                // Cached images are kept for 90 days and a failed load is retried once.
                itemImage.SetValue(FFImageLoading.Forms.CachedImage.CacheDurationProperty, (TimeSpan?)TimeSpan.FromDays(90));
                itemImage.SetValue(FFImageLoading.Forms.CachedImage.RetryCountProperty, 1);
                itemImage.AutomationId = "FavItemImg";
                imageGrid.Children.Add(itemImage);

                var favIconFrame = new Frame {
                    CornerRadius = 10f,
                    HeightRequest = 10,
                    WidthRequest = 10,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End,
                    Padding = new Thickness(6),
                    AutomationId = "FavImgIconFrame"
                };
                // Tapping the favourite icon runs DeleteCmd, the same command as the trash button,
                // with this item as the parameter.
                favIconFrame.GestureRecognizers.Add(CreateTap(collectionView, "BindingContext.DeleteCmd"));

                var favIcon = new Image {
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit
                };
                // The source is the collection view's context, so every card shows the same
                // page-level icon rather than a value taken from the item.
                favIcon.SetBinding(Image.SourceProperty, new Binding("BindingContext.FavIcon", source: collectionView));
                favIconFrame.Content = favIcon;
                imageGrid.Children.Add(favIconFrame);

                imageFrame.Content = imageGrid;
                cardGrid.Children.Add(imageFrame);

                // Details column
                var detailsStack = new StackLayout();
                Grid.SetColumn(detailsStack, 1);

                // Header row: part number, stock-type avatar and the selection checkbox.
                var headerStack = new StackLayout { Orientation = StackOrientation.Horizontal };

                var partNumLabel = new Label {
                    Style = (Style)FindResource("MediumText"),
                    Margin = new Thickness(0, 3, 0, 0),
                    AutomationId = "ItemIDLabel"
                };
                partNumLabel.SetBinding(Label.TextProperty, "MFGPartNum");
                headerStack.Children.Add(partNumLabel);

                // The avatar starts as a red "W"; the triggers below swap its letter and colour
                // while their conditions hold and revert them when the conditions stop holding.
                var warehouseAvatar = new Xamarin.CommunityToolkit.UI.Views.AvatarView {
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 2, 0)
                };
                warehouseAvatar.SetValue(Xamarin.CommunityToolkit.UI.Views.AvatarView.TextProperty, "W");
                warehouseAvatar.SetValue(Xamarin.CommunityToolkit.UI.Views.AvatarView.TextColorProperty, Color.White);
                warehouseAvatar.SetValue(Xamarin.CommunityToolkit.UI.Views.AvatarView.FontFamilyProperty, "RobotoBold");
                warehouseAvatar.SetValue(Xamarin.CommunityToolkit.UI.Views.AvatarView.SizeProperty, 22d);
                warehouseAvatar.SetValue(Xamarin.CommunityToolkit.UI.Views.AvatarView.ColorProperty, new Color(0.95686274766922, 0.26274511218070984, 0.21176470816135406, 1));
                // The whole avatar is hidden when the item's WarehouseLogoVisible is false,
                // whatever letter the triggers have chosen.
                warehouseAvatar.SetBinding(VisualElement.IsVisibleProperty, "WarehouseLogoVisible");

                var truckStockTrigger = new DataTrigger(typeof(Xamarin.CommunityToolkit.UI.Views.AvatarView)) {
                    Binding = new Binding("IsTruckStock"),
                    Value = "true"
                };
                truckStockTrigger.Setters.Add(new Setter { Property = Xamarin.CommunityToolkit.UI.Views.AvatarView.TextProperty, Value = "T" });
                truckStockTrigger.Setters.Add(new Setter { Property = Xamarin.CommunityToolkit.UI.Views.AvatarView.ColorProperty, Value = Color.Green });
                warehouseAvatar.Triggers.Add(truckStockTrigger);

                var cribTrigger = new DataTrigger(typeof(Xamarin.CommunityToolkit.UI.Views.AvatarView)) {
                    Binding = new Binding("IsCrib"),
                    Value = "true"
                };
                cribTrigger.Setters.Add(new Setter { Property = Xamarin.CommunityToolkit.UI.Views.AvatarView.TextProperty, Value = "C" });
                cribTrigger.Setters.Add(new Setter { Property = Xamarin.CommunityToolkit.UI.Views.AvatarView.ColorProperty, Value = Color.DodgerBlue });
                warehouseAvatar.Triggers.Add(cribTrigger);
                headerStack.Children.Add(warehouseAvatar);

                // The checkbox is bound to the item's IsChecked, which in turn drives the card
                // border through the triggers above.
                selection.SetBinding(CheckBox.IsCheckedProperty, "IsChecked");
                selection.AutomationId = "FavItemcheckBox";
                selection.Margin = new Thickness(0, -6, 15, 0);
                selection.Color = new Color(0.9529411792755127, 0.7882353067398071, 0.38823530077934265, 1);
                // EndAndExpand pushes the checkbox to the right end of the header row.
                selection.HorizontalOptions = LayoutOptions.EndAndExpand;
                // Every generated cell subscribes the page's handler to its own checkbox, so one
                // page method receives changes from all cards.
                selection.CheckedChanged += root.ItemCheckbox_CheckedChanged;
                headerStack.Children.Add(selection);
                detailsStack.Children.Add(headerStack);

                var descriptionLabel = new Label {
                    Style = (Style)FindResource("AshText"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    AutomationId = "ItemDescLabel"
                };
                descriptionLabel.SetBinding(Label.TextProperty, "ItemDescription");
                detailsStack.Children.Add(descriptionLabel);

                // The caption column is 80 wide and the values take the rest; three fixed 30-high
                // rows hold manufacturer, supplier and supplier part number, and two auto rows
                // hold notes and comments.
                var infoGrid = new Grid {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("80, *"),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("30, 30, 30,auto, auto"),
                    RowSpacing = 2
                };

                infoGrid.Children.Add(CreateCaption("Manufacturer", 0));
                infoGrid.Children.Add(CreateValue("Manufacturer", 0, "MfgLabel"));
                infoGrid.Children.Add(CreateCaption("Supplier", 1));
                infoGrid.Children.Add(CreateValue("Supplier", 1, "SupplierLabel"));
                infoGrid.Children.Add(CreateCaption("SupplierPartNum", 2));
                // The caption uses the translation key SupplierPartNum, but the value shown under
                // it comes from the item's ItemID.
                infoGrid.Children.Add(CreateValue("ItemID", 2, "SupplierPartNumLabel"));

                var notesCaption = CreateCaption("Notes", 3);
                // While IS_COMMENTS_available matches "false", the notes caption gets a top margin
                // of 6; the margin falls back when the value stops matching.
                notesCaption.Triggers.Add(CreateMarginTrigger(typeof(Label), "IS_COMMENTS_available", "false", new Thickness(0, 6, 0, 0)));
                notesCaption.Triggers.Add(CreateMarginTrigger(typeof(Label), "IS_COMMENTS_available", "false", new Thickness(0, 6, 0, 0)));
                infoGrid.Children.Add(notesCaption);

                var notesLabel = new Label {
                    Style = (Style)FindResource("AshText"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    AutomationId = "YourNotesLabel",
                    MaxLines = 2
                };
                // Notes come from YourDescription and are cut off after two lines.
                notesLabel.SetBinding(Label.TextProperty, "YourDescription");
                Grid.SetColumn(notesLabel, 1);
                Grid.SetRow(notesLabel, 3);
                notesLabel.Triggers.Add(CreateMarginTrigger(typeof(Label), "IS_COMMENTS_available", "false", new Thickness(0, 6, 0, 0)));
                notesLabel.Triggers.Add(CreateMarginTrigger(typeof(Label), "IS_COMMENTS_available", "false", new Thickness(0, 6, 0, 0)));
                infoGrid.Children.Add(notesLabel);

                var commentsStack = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(commentsStack, 4);
                Grid.SetColumnSpan(commentsStack, 2);
                // The comments row, with its icon and text in red, is visible only when the item's
                // IS_COMMENTS_available is true.
                commentsStack.SetBinding(VisualElement.IsVisibleProperty, "IS_COMMENTS_available");

                var commentsIcon = new Image {
                    HeightRequest = 18,
                    WidthRequest = 18,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                    Source = new FontImageSource {
                        Glyph = "\uE002",
                        FontFamily = "MaterialDesignIcons",
                        Color = Color.Black
                    }
                };
                commentsStack.Children.Add(commentsIcon);

                var commentsLabel = new Label {
                    FontSize = 12,
                    MaxLines = 3,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = new Color(0.8745098114013672, 0.24705882370471954, 0.24705882370471954, 1)
                };
                // Comment text comes from ISA_COMMENTS and is limited to three lines.
                commentsLabel.SetBinding(Label.TextProperty, "ISA_COMMENTS");
                commentsStack.Children.Add(commentsLabel);
                infoGrid.Children.Add(commentsStack);

                detailsStack.Children.Add(infoGrid);
                cardGrid.Children.Add(detailsStack);

                // Action buttons
                var actionStack = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, 12, 0)
                };
                Grid.SetColumn(actionStack, 1);
                // Isa_Catalog_Flag "" or "Y" raises the buttons with a bottom margin of 20, while
                // "N" or "NA" set it to 0; any other value matches no trigger and keeps the margin
                // of 0,0,12,0 set above.
                actionStack.Triggers.Add(CreateMarginTrigger(typeof(StackLayout), "Isa_Catalog_Flag", "", new Thickness(0, 0, 12, 20)));
                actionStack.Triggers.Add(CreateMarginTrigger(typeof(StackLayout), "Isa_Catalog_Flag", "Y", new Thickness(0, 0, 12, 20)));
                actionStack.Triggers.Add(CreateMarginTrigger(typeof(StackLayout), "Isa_Catalog_Flag", "N", new Thickness(0, 0, 12, 0)));
                actionStack.Triggers.Add(CreateMarginTrigger(typeof(StackLayout), "Isa_Catalog_Flag", "NA", new Thickness(0, 0, 12, 0)));

                var shareFrame = CreateActionFrame();
                // The share image is input-transparent, so taps on it reach this frame's
                // recognizer and ShareIconCmd.
                shareFrame.GestureRecognizers.Add(CreateTap(collectionView, "BindingContext.ShareIconCmd"));
                shareFrame.Content = new Image {
                    InputTransparent = true,
                    Source = new FontImageSource {
                        Glyph = "\uE80D",
                        FontFamily = "MaterialDesignIcons",
                        Color = Color.Black
                    }
                };
                actionStack.Children.Add(shareFrame);

                var deleteFrame = CreateActionFrame();
                deleteFrame.HasShadow = true;
                deleteFrame.BackgroundColor = new Color(1, 0.9372549057006836, 0.9372549057006836, 1);
                deleteFrame.AutomationId = "DelIconFrame";
                deleteFrame.GestureRecognizers.Add(CreateTap(collectionView, "BindingContext.DeleteCmd"));
                deleteFrame.Content = new Image {
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("trash"),
                    Margin = new Thickness(2)
                };
                actionStack.Children.Add(deleteFrame);

                var editFrame = CreateActionFrame();
                editFrame.HasShadow = true;
                editFrame.BackgroundColor = Color.AliceBlue;
                // The edit button runs EditCmd from the collection view's context, with this item
                // as the parameter.
                editFrame.GestureRecognizers.Add(CreateTap(collectionView, "BindingContext.EditCmd"));
                editFrame.Content = new Image {
                    Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("edit"),
                    Margin = new Thickness(2)
                };
                actionStack.Children.Add(editFrame);

                cardGrid.Children.Add(actionStack);

                cardFrame.Content = cardGrid;
                // The card frame becomes the cell's content, and the cell is the value returned to
                // the collection view.
                draggableViewCell.View = cardFrame;
                return draggableViewCell;
            }

            /// <summary>
            /// Localised caption in column 0 of the given row: TranslateExtension produces a
            /// binding for the key, using an empty service provider, and that binding supplies the
            /// label text.
            /// </summary>
            private Label CreateCaption(string textKey, int row) {
                var label = new Label();
                var translation = ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = textKey }).ProvideValue(new XamlServiceProvider());
                label.SetBinding(Label.TextProperty, translation);
                Grid.SetColumn(label, 0);
                Grid.SetRow(label, row);
                label.Style = (Style)FindResource("DarkAshText");
                return label;
            }

            /// <summary>
            /// Value label in column 1 of the given row, bound to the item property at path and cut
            /// off after two lines.
            /// </summary>
            private Label CreateValue(string path, int row, string automationId) {
                var label = new Label {
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                label.SetBinding(Label.TextProperty, path);
                Grid.SetColumn(label, 1);
                Grid.SetRow(label, row);
                label.Style = (Style)FindResource("AshText");
                label.AutomationId = automationId;
                return label;
            }

            /// <summary>
            /// Shared shape for the round action buttons: a 20 by 20 request with padding 10 and
            /// corner radius 20; callers add the colour, shadow, content and tap.
            /// </summary>
            private static Frame CreateActionFrame() {
                return new Frame {
                    Padding = new Thickness(10),
                    Margin = new Thickness(8, 0, 0, 5),
                    HeightRequest = 20,
                    WidthRequest = 20,
                    CornerRadius = 20f,
                    VerticalOptions = LayoutOptions.Center
                };
            }

            /// <summary>
            /// The command is read from commandPath on the given source, while the "." parameter
            /// binds to the recognizer's own inherited context, the card's item; e.g. a card tap
            /// runs GoToItemDetails with that item.
            /// </summary>
            private static TapGestureRecognizer CreateTap(object source, string commandPath) {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: source));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Builds a trigger that sets Margin while the item property at path equals value; when
            /// it stops matching, the margin reverts to its previous value.
            /// </summary>
            private static DataTrigger CreateMarginTrigger(Type targetType, string path, string value, Thickness margin) {
                var trigger = new DataTrigger(targetType) {
                    Binding = new Binding(path),
                    Value = value
                };
                trigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = margin });
                return trigger;
            }

            /// <summary>
            /// Searches the page's resources first and then the application's, so a key defined in
            /// both resolves to the page's entry; returns null when the key is in neither or when
            /// neither dictionary exists.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                return null;
            }
        }
    }
}
