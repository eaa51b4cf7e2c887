/*
 * Builds a feedback popup in code: a question, ten tappable stars, a score line, a comments
 * editor, two buttons, a loading indicator and a thank-you message. Most of these are bound by
 * property path to a view model, so taps, button presses and edits go to the model's commands and
 * properties. The list constructor wraps the questions in a new view model and re-raises its
 * SaveEvent from this page.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.PopupScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedBackPopUp : PopupPage
    {
        Image FirstStar, SecondStar, ThirdStar, FourthStar, FifthStar, SixthStar, SeventhStar, EightStar, NinthStar, TenthStar;
        Label TotalChar;

        /// <summary>
        /// Raised with the view model's "done" when the survey closes.
        /// </summary>
        public event EventHandler<string> SaveEvent;

        /// <summary>
        /// The chained constructor runs first, so the cast finds the model it assigned. The
        /// re-raised event's sender is this page, not the model.
        /// </summary>
        public FeedBackPopUp(List<FeedBackQuestionBO> feedBackQuestions) : this(new FeedBackPopUpViewModel(feedBackQuestions))
        {
            ((FeedBackPopUpViewModel)BindingContext).SaveEvent += (sender, result) => SaveEvent?.Invoke(this, result);
        }

        public FeedBackPopUp (FeedBackPopUpViewModel model)
        {
            InitializeComponent ();
            // Every string-path binding built above, including the star taps, resolves against
            // this model once it is assigned here.
            BindingContext = model;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Binding the whole form's InputTransparent to IsLoading blocks touches on the stars,
        /// editor and buttons while loading is true.
        /// </summary>
        private void InitializeComponent()
        {
            var form = new StackLayout { Padding = new Thickness(20), Spacing = 12 };
            form.SetBinding(VisualElement.InputTransparentProperty, "IsLoading");

            var questionLabel = new Label { FontSize = 16, HorizontalTextAlignment = TextAlignment.Center };
            questionLabel.SetBinding(Label.TextProperty, "Question");
            form.Children.Add(questionLabel);

            FirstStar = CreateStar("1");
            SecondStar = CreateStar("2");
            ThirdStar = CreateStar("3");
            FourthStar = CreateStar("4");
            FifthStar = CreateStar("5");
            SixthStar = CreateStar("6");
            SeventhStar = CreateStar("7");
            EightStar = CreateStar("8");
            NinthStar = CreateStar("9");
            TenthStar = CreateStar("10");

            var starRow = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Spacing = 4 };
            starRow.Children.Add(FirstStar);
            starRow.Children.Add(SecondStar);
            starRow.Children.Add(ThirdStar);
            starRow.Children.Add(FourthStar);
            starRow.Children.Add(FifthStar);
            starRow.Children.Add(SixthStar);
            starRow.Children.Add(SeventhStar);
            starRow.Children.Add(EightStar);
            starRow.Children.Add(NinthStar);
            starRow.Children.Add(TenthStar);
            form.Children.Add(starRow);

            var scoreLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            scoreLabel.SetBinding(Label.TextProperty, "Score");
            form.Children.Add(scoreLabel);

            var commentsEditor = new Editor { Placeholder = "Write your comments", HeightRequest = 100 };
            commentsEditor.SetBinding(Editor.TextProperty, "Comments", BindingMode.TwoWay);
            form.Children.Add(commentsEditor);

            TotalChar = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.End };
            form.Children.Add(TotalChar);

            var maybeLaterButton = new Button { Text = "Maybe later" };
            maybeLaterButton.SetBinding(Button.CommandProperty, "MayBeLater");

            var rateNowButton = new Button();
            rateNowButton.SetBinding(Button.TextProperty, "RateNowText");
            rateNowButton.SetBinding(Button.CommandProperty, "RateNow");

            var buttonRow = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            buttonRow.Children.Add(maybeLaterButton);
            buttonRow.Children.Add(rateNowButton);
            form.Children.Add(buttonRow);

            var loadingIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            form.Children.Add(loadingIndicator);

            var thanksTitle = new Label { Text = "Thank you!", FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
            thanksTitle.SetBinding(VisualElement.IsVisibleProperty, "IsSubmitted");
            form.Children.Add(thanksTitle);

            var thanksMessage = new Label { Text = "Your feedback has been submitted.", HorizontalTextAlignment = TextAlignment.Center };
            thanksMessage.SetBinding(VisualElement.IsVisibleProperty, "IsSubmitted");
            form.Children.Add(thanksMessage);

            Content = new Frame
            {
                Margin = new Thickness(20),
                CornerRadius = 10,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Content = form
            };
        }

        private static Image CreateStar(string score)
        {
            // Named by the score it gives (Star1 to Star10), so one star can be told from another.
            var star = new Image { Source = "star_empty.png", WidthRequest = 24, HeightRequest = 24, StyleId = "Star" + score };
            // The command receives the score as a string, "1" through "10", so the handler of
            // SelectScore gets text rather than a number.
            var tap = new TapGestureRecognizer { CommandParameter = score };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectScore");
            star.GestureRecognizers.Add(tap);
            return star;
        }
    }
}
