/*
 * Builds the shell flyout footer in code as a view tree: a refresh/logout action bar between two
 * thin rules, a contact header with a version link, and a contact grid. The contact grid's layout
 * is switched at runtime by data triggers on WAL_CONTACT_FLAG. Small helpers look up styles and
 * colours through the parent chain and then the application, and create taps bound to shell
 * commands or to ContactUsCmd. parentValues must be filled before LoadDataTemplate runs, because
 * Resource and ShellCommandTap both read it.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.Common;

namespace NortaTro
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        private sealed partial class ActionContactFooterTemplate
        {
            /// <summary>
            /// Ancestor objects for the template. Resource searches them in order, and
            /// ShellCommandTap binds to the first AppShell among them.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds a new tree on each call. Children are appended top to bottom: rule, action
            /// grid, rule, contact header, contact grid.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var footer = new StackLayout { Padding = new Thickness(0, 10, 0, 16), Spacing = 0 };

                footer.Children.Add(new BoxView
                {
                    HeightRequest = 0.8,
                    Color = (Color)Resource("DarkYellow"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                });

                var actions = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    InputTransparent = false,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // Two absolute rows of 25 and 26. Both action panels span the pair, so each panel
                // is 51 units tall.
                actions.SetValue(Grid.RowDefinitionsProperty, Rows("25,26"));
                // Two star columns of equal weight 0.49 split the leftover width evenly. The auto
                // column between them is sized by the separator's 0.8 width.
                actions.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("0.49*,auto,0.49*"));

                var refresh = new StackLayout
                {
                    Padding = new Thickness(4),
                    Spacing = 0,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // Spanning both rows makes the full height of the left cell tappable, not just the
                // icon.
                Grid.SetRowSpan(refresh, 2);
                // Bound through the shell rather than the footer's own binding context. See
                // ShellCommandTap.
                refresh.GestureRecognizers.Add(ShellCommandTap("BindingContext.RefreshCmd"));
                refresh.Children.Add(Icon("\uE5D5", Color.MediumSeaGreen));
                var refreshLabel = new Label
                {
                    Style = (Style)Resource("MediumText"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                refreshLabel.SetBinding(Label.TextProperty, Translate("Refresh"));
                refresh.Children.Add(refreshLabel);
                actions.Children.Add(refresh);

                var logout = new StackLayout
                {
                    Padding = new Thickness(4),
                    Spacing = 0,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetRowSpan(logout, 2);
                // Column 2 is the right-hand star column. The refresh panel stays in the default
                // column 0.
                Grid.SetColumn(logout, 2);
                logout.GestureRecognizers.Add(ShellCommandTap("BindingContext.LogoutTappedCommand"));
                logout.Children.Add(Icon("\uE9BA", Color.Red));
                var logoutLabel = new Label
                {
                    Style = (Style)Resource("MediumText"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                Grid.SetRow(logoutLabel, 1);
                Grid.SetColumn(logoutLabel, 2);
                logoutLabel.SetBinding(Label.TextProperty, Translate("Logout"));
                logout.Children.Add(logoutLabel);
                actions.Children.Add(logout);

                // A 0.8-wide vertical rule in the auto column divides the two actions.
                var separator = new BoxView
                {
                    WidthRequest = 0.8,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Color = (Color)Resource("DarkYellow"),
                };
                Grid.SetRowSpan(separator, 2);
                Grid.SetColumn(separator, 1);
                actions.Children.Add(separator);
                footer.Children.Add(actions);

                // Closing rule under the actions. Its bottom margin of 8 spaces it from the
                // contact header.
                footer.Children.Add(new BoxView
                {
                    HeightRequest = 0.8,
                    Color = (Color)Resource("DarkYellow"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 8),
                });

                var contactHeader = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(16, 0, 16, 8),
                };
                var contactLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)Resource("MediumText"),
                };
                contactLabel.SetBinding(Label.TextProperty, Translate("ContactUs"));
                // Hides the "contact us" caption only while the flag equals the empty string. Any
                // other value leaves it visible.
                contactLabel.Triggers.Add(FlagTrigger(typeof(Label), "", Visible(false)));
                contactHeader.Children.Add(contactLabel);

                var versionLabel = new Label
                {
                    Style = (Style)Resource("HyperLinkText"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                // Resolves AppVersion from the inherited binding context. The tap command, by
                // contrast, is resolved through the shell.
                versionLabel.SetBinding(Label.TextProperty, "AppVersion");
                versionLabel.GestureRecognizers.Add(ShellCommandTap("BindingContext.AppLinkCmd"));
                contactHeader.Children.Add(versionLabel);
                footer.Children.Add(contactHeader);

                var contactGrid = new Grid { Margin = new Thickness(16, 0, 0, 0) };
                // A 20:80 split gives captions one fifth of the width and values four fifths.
                contactGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("20*,80*"));
                // The default of two 30-high rows is what the grid keeps for flag values that no
                // trigger below matches.
                contactGrid.SetValue(Grid.RowDefinitionsProperty, Rows("30,30"));
                contactGrid.Triggers.Add(FlagTrigger(typeof(Grid), "", Visible(false)));
                contactGrid.Triggers.Add(FlagTrigger(typeof(Grid), "  ", Visible(true)));
                // Worked example: with flag "E" the grid collapses to a single 30 row. The email
                // triggers then move both email labels to row 0, and the phone labels hide. With
                // "PE" both rows come back.
                contactGrid.Triggers.Add(FlagTrigger(typeof(Grid), "P", SetTo(Grid.RowDefinitionsProperty, Rows("30"))));
                contactGrid.Triggers.Add(FlagTrigger(typeof(Grid), "E", SetTo(Grid.RowDefinitionsProperty, Rows("30"))));
                contactGrid.Triggers.Add(FlagTrigger(typeof(Grid), "PE", SetTo(Grid.RowDefinitionsProperty, Rows("30,30"))));

                var phoneCaption = new Label { Style = (Style)Resource("NormalText") };
                phoneCaption.SetBinding(Label.TextProperty, Translate("Phone"));
                Grid.SetRow(phoneCaption, 0);
                Grid.SetColumn(phoneCaption, 0);
                // With "PE" or "P" the phone pair sits in row 0. With "E" or "" it is hidden. Any
                // other flag leaves it visible at the base positions set above.
                phoneCaption.Triggers.Add(FlagTrigger(typeof(Label), "PE", Visible(true), SetTo(Grid.RowProperty, 0), SetTo(Grid.ColumnProperty, 0)));
                phoneCaption.Triggers.Add(FlagTrigger(typeof(Label), "P", Visible(true), SetTo(Grid.RowProperty, 0), SetTo(Grid.ColumnProperty, 0)));
                phoneCaption.Triggers.Add(FlagTrigger(typeof(Label), "E", Visible(false)));
                phoneCaption.Triggers.Add(FlagTrigger(typeof(Label), "", Visible(false)));
                contactGrid.Children.Add(phoneCaption);

                var phoneNumber = new Label { Style = (Style)Resource("HyperLinkText") };
                phoneNumber.SetBinding(Label.TextProperty, "WAL_PHONE_NUM");
                Grid.SetRow(phoneNumber, 0);
                Grid.SetColumn(phoneNumber, 1);
                // Tapping the number invokes ContactUsCmd with "Dialer" as the parameter.
                phoneNumber.GestureRecognizers.Add(ContactTap("Dialer"));
                phoneNumber.Triggers.Add(FlagTrigger(typeof(Label), "PE", Visible(true), SetTo(Grid.RowProperty, 0), SetTo(Grid.ColumnProperty, 1)));
                phoneNumber.Triggers.Add(FlagTrigger(typeof(Label), "P", Visible(true), SetTo(Grid.RowProperty, 0), SetTo(Grid.ColumnProperty, 1)));
                phoneNumber.Triggers.Add(FlagTrigger(typeof(Label), "E", Visible(false)));
                phoneNumber.Triggers.Add(FlagTrigger(typeof(Label), "", Visible(false)));
                contactGrid.Children.Add(phoneNumber);

                var emailCaption = new Label { Style = (Style)Resource("NormalText") };
                emailCaption.SetBinding(Label.TextProperty, Translate("Email"));
                Grid.SetRow(emailCaption, 1);
                Grid.SetColumn(emailCaption, 0);
                // With "PE" the email pair takes row 1 under the phone pair. With "E" the trigger
                // lifts it to row 0, because the single-row definition leaves no row 1.
                emailCaption.Triggers.Add(FlagTrigger(typeof(Label), "PE", Visible(true), SetTo(Grid.RowProperty, 1), SetTo(Grid.ColumnProperty, 0)));
                emailCaption.Triggers.Add(FlagTrigger(typeof(Label), "P", Visible(false)));
                emailCaption.Triggers.Add(FlagTrigger(typeof(Label), "E", Visible(true), SetTo(Grid.RowProperty, 0), SetTo(Grid.ColumnProperty, 0)));
                emailCaption.Triggers.Add(FlagTrigger(typeof(Label), "", Visible(false)));
                contactGrid.Children.Add(emailCaption);

                var emailAddress = new Label { Style = (Style)Resource("HyperLinkText") };
                emailAddress.SetBinding(Label.TextProperty, "WAL_EMAIL_ID");
                Grid.SetRow(emailAddress, 1);
                Grid.SetColumn(emailAddress, 1);
                // Same command as the phone tap, told apart by the "Email" parameter.
                emailAddress.GestureRecognizers.Add(ContactTap("Email"));
                emailAddress.Triggers.Add(FlagTrigger(typeof(Label), "PE", Visible(true), SetTo(Grid.RowProperty, 1), SetTo(Grid.ColumnProperty, 1)));
                emailAddress.Triggers.Add(FlagTrigger(typeof(Label), "P", Visible(false)));
                emailAddress.Triggers.Add(FlagTrigger(typeof(Label), "E", Visible(true), SetTo(Grid.RowProperty, 0), SetTo(Grid.ColumnProperty, 1)));
                emailAddress.Triggers.Add(FlagTrigger(typeof(Label), "", Visible(false)));
                contactGrid.Children.Add(emailAddress);

                footer.Children.Add(contactGrid);
                return footer;
            }

            /// <summary>
            /// The first VisualElement in parentValues whose Resources holds the key wins, so
            /// earlier entries override later ones. Otherwise it falls back to the application
            /// dictionary. Callers cast the result to Color or Style, so the stored value must be
            /// of that type.
            /// </summary>
            private object Resource(string key)
            {
                foreach (var parent in parentValues.OfType<VisualElement>())
                {
                    if (parent.Resources != null && parent.Resources.TryGetValue(key, out var value))
                        return value;
                }
                return Application.Current.Resources[key];
            }

            private TapGestureRecognizer ShellCommandTap(string path)
            {
                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the first AppShell in parentValues. Paths that start with
                // BindingContext therefore resolve against the shell's binding context, whatever
                // context the footer inherits.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(path, source: parentValues.OfType<AppShell>().FirstOrDefault()));
                return tap;
            }

            private static TapGestureRecognizer ContactTap(string parameter)
            {
                // With no explicit source, ContactUsCmd resolves from the tapped label's inherited
                // BindingContext. The fixed parameter tells the command which contact was tapped.
                var tap = new TapGestureRecognizer { CommandParameter = parameter };
                tap.SetBinding(TapGestureRecognizer.CommandProperty, "ContactUsCmd");
                return tap;
            }

            private static Image Icon(string glyph, Color color)
            {
                // A 25-high centred image that draws the given glyph from the MaterialDesignIcons
                // font family in the given colour.
                return new Image
                {
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Source = new FontImageSource { Glyph = glyph, FontFamily = "MaterialDesignIcons", Color = color },
                };
            }

            private static BindingBase Translate(string text)
            {
                // Uses the markup extension outside XAML by calling ProvideValue directly with no
                // service provider. The BindingBase it returns is passed to SetBinding by the
                // callers.
                return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = text }).ProvideValue(null);
            }

            private static object Rows(string definitions)
            {
                // Parses a comma-separated list such as "30,30" the way XAML does: absolute sizes,
                // "auto" or star weights. Trigger setters get a new collection on each call.
                return new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString(definitions);
            }

            private static Setter Visible(bool visible)
            {
                // Used in triggers so a matching flag value can show or hide an element.
                return new Setter { Property = VisualElement.IsVisibleProperty, Value = visible };
            }

            private static Setter SetTo(BindableProperty property, object value)
            {
                // Lets a trigger move an element between grid cells or replace the grid's row
                // definitions.
                return new Setter { Property = property, Value = value };
            }

            private static DataTrigger FlagTrigger(Type targetType, string flag, params Setter[] setters)
            {
                // The trigger applies its setters while the WAL_CONTACT_FLAG binding equals flag,
                // and reverts them when the value changes. Properties set before the triggers are
                // added therefore act as the fallback for unmatched values. All supplied setters
                // are attached to the one trigger.
                var trigger = new DataTrigger(targetType) { Binding = new Binding("WAL_CONTACT_FLAG"), Value = flag };
                foreach (var setter in setters)
                    trigger.Setters.Add(setter);
                return trigger;
            }
        }
    }
}
