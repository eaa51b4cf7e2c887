/*
 * Drives a popup that walks the user through a queue of feedback questions one at a time,
 * collecting a 1–10 score and a comment for each. The constructor copies the questions into
 * QuestionsList and shows the first one. SelectScoreTapped sets Score and lights every star up to
 * the chosen one. RateNowTapped posts the current answer, removes that question from the queue,
 * and either shows the next question or closes the popup. MayBelaterTapped instead posts a
 * zero-score entry for every question still queued and then closes. Each closing path pops all
 * popups and raises SaveEvent with "done".
 */
using GARDETRA.Jalvavia.API.constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;
using NortaTro.Tables;
using NortaTro.Resources;
using Rg.Plugins.Popup.Services;
using NortaTro.Enums;
using Newtonsoft.Json;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// Binds to properties inherited from FeedBackPopupModel. QuestionsList is the queue of
    /// unanswered questions, and its first entry is the question currently shown.
    /// </summary>
    public class FeedBackPopUpViewModel : FeedBackPopupModel
    {
        #region Events
        /// <summary>
        /// Raised with "done" when the popup closes: after the last answer, after "may be later",
        /// or after a caught error.
        /// </summary>
        public EventHandler<string> SaveEvent;
        #endregion

        #region Constructor
        public FeedBackPopUpViewModel(List<FeedBackQuestionBO> feedBackQuestions)
        {
            try
            {
                // The questions are copied into a new collection, so removing answered questions
                // does not change the caller's list.
                QuestionsList = new ObservableCollection<FeedBackQuestionBO>(feedBackQuestions.ToList());
                // Indexing [0] throws on an empty or null list, and the catch below then logs the
                // error, alerts the user and closes the popup.
                QuestionNo = feedBackQuestions[0].QuestionNo;
                Question = feedBackQuestions[0].Question;
                Comments = string.Empty;
                ShowErrorMessage = false;
                Score = 0;
                IsLoading = false;
                // All ten star flags start cleared, which matches Score 0, meaning no score is
                // chosen yet.
                IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                this.MayBeLater = new Xamarin.Forms.Command(MayBelaterTapped);
                this.RateNow = new Xamarin.Forms.Command(RateNowTapped);
                this.SelectScore = new Xamarin.Forms.Command<string>(SelectScoreTapped);
                // The button reads Next while more than one question is queued and RateNow for the
                // last one. For example, three questions give Next, Next, RateNow.
                RateNowText = QuestionsList.Count > 1 ? AppResources.Next : AppResources.RateNow;
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                Xamarin.Forms.DependencyService.Get<IMessage>().ShortAlert(AppResources.AnInternalError);
                // This call is not awaited because a constructor cannot await.
                PopupNavigation.Instance.PopAllAsync();
                this.SaveEvent?.Invoke(this, "done");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Submits the score and comment for the current question, then advances the queue. A
        /// failure in the API call is only logged by the inner catch, so the question is still
        /// removed and the flow moves on.
        /// </summary>
        public async void RateNowTapped()
        {
            try
            {
                IsLoading = true;
                // IsSubmitted is reset here and set true again at the end of either branch below,
                // so each answer produces a false-to-true change.
                if (IsSubmitted) { IsSubmitted = false; }
                try
                {
                    RatingSubmissionBO params1 = new RatingSubmissionBO();
                    params1.SurveyFeedback = new List<SurveyFeedback>();
                    SurveyFeedback feedback = new SurveyFeedback();
                    UserProfileTable user = App.Database.GetCurrentUserDetails();
                    params1.Session_USERID = user.UserID;
                    params1.Session_BUSUNIT = user.BusinessUnit;
                    feedback.SCORE = Score;
                    feedback.COMMENTS = Comments;
                    feedback.QUESTIONNO = QuestionNo;
                    feedback.SOURCE = true;
                    params1.SurveyFeedback.Add(feedback);
                    // The response is a JSON-encoded string. Deserializing it without a type
                    // yields that string, which the next line casts. A non-string JSON value makes
                    // the cast throw, and the inner catch logs it.
                    var result = JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.ShoppingCart, GARDETRA.Jalvavia.API.constants.methodNames.ShoppingCart_RatingSubmission, params1, APIType.GARDETRASecure, true));
                    string value = (string)result;
                    // A response that contains "error" in any letter case is logged rather than
                    // shown, and the flow continues either way.
                    if (value.ToLower().Contains("error"))
                    {
                        ExceptionHandling.writeExceptionData(value, false);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandling.writeExceptionData(ex.ToString(), false);
                }
                // The answered question is found by its QuestionNo, not by its position, and
                // removed. If nothing matches, Remove(null) returns false and the count stays the
                // same.
                var question = QuestionsList.Where(x => x.QuestionNo == QuestionNo).FirstOrDefault();
                QuestionsList.Remove(question);
                // When the queue is empty, the submitted state is shown for two seconds before all
                // popups close and SaveEvent is raised.
                if (QuestionsList.Count() == 0)
                {
                    IsLoading = true;
                    IsSubmitted = true;
                    await Task.Delay(2000);
                    await PopupNavigation.Instance.PopAllAsync();
                    this.SaveEvent?.Invoke(this, "done");
                }
                else
                {
                    // Otherwise the next queued question is shown with score, comment and stars
                    // reset, as the constructor does for the first question.
                    QuestionNo = QuestionsList[0].QuestionNo;
                    Question = QuestionsList[0].Question;
                    Comments = string.Empty;
                    Score = 0;
                    IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                    IsLoading = false;
                    RateNowText = QuestionsList.Count > 1 ? AppResources.Next : AppResources.RateNow;
                    IsSubmitted = true;
                }
            }
            catch (Exception ex)
            {
                // Errors outside the inner API block close the popup and raise SaveEvent, so the
                // popup does not stay in the loading state.
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await PopupNavigation.Instance.PopAllAsync();
                this.SaveEvent?.Invoke(this, "done");
            }
        }

        /// <summary>
        /// Fills stars cumulatively. Choosing "4" sets IsScoreOne through IsScoreFour true, sets
        /// the rest false, and sets Score to 4. Any string other than "1" to "10" matches no case
        /// and leaves Score and the stars unchanged, though the error message is still hidden.
        /// </summary>
        public void SelectScoreTapped(string score)
        {
            try
            {
                ShowErrorMessage = false;
                switch (score)
                {
                    case "1":
                        IsScoreOne = true;
                        Score = 1;
                        IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                        break;
                    case "2":
                        IsScoreOne = IsScoreTwo = true;
                        Score = 2;
                        IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                        break;
                    case "3":
                        IsScoreOne = IsScoreTwo = IsScoreThree = true;
                        Score = 3;
                        IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                        break;
                    case "4":
                        IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = true;
                        Score = 4;
                        IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                        break;
                    case "5":
                        IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = true;
                        Score = 5;
                        IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                        break;
                    case "6":
                        IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = true;
                        Score = 6;
                        IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = false;
                        break;
                    case "7":
                        IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = true;
                        Score = 7;
                        IsScoreEight = IsScoreNine = IsScoreTen = false;
                        break;
                    case "8":
                        IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = true;
                        Score = 8;
                        IsScoreNine = IsScoreTen = false;
                        break;
                    case "9":
                        IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = true;
                        Score = 9;
                        IsScoreTen = false;
                        break;
                    case "10":
                        IsScoreOne = IsScoreTwo = IsScoreThree = IsScoreFour = IsScoreFive = IsScoreSix = IsScoreSeven = IsScoreEight = IsScoreNine = IsScoreTen = true;
                        Score = 10;
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }

        /// <summary>
        /// Declines the survey by sending one entry per remaining question with score 0 and a fixed
        /// comment, then closes the popup. Questions already answered through RateNowTapped were
        /// removed from the queue, so they are not sent again.
        /// </summary>
        public async void MayBelaterTapped()
        {
            try
            {
                IsSubmitted = false;
                IsLoading = true;
                // With a null or empty queue no request is made, but the popup still closes below.
                if (QuestionsList != null && QuestionsList.Count > 0)
                {
                    RatingSubmissionBO params1 = new RatingSubmissionBO();
                    params1.SurveyFeedback = new List<SurveyFeedback>();
                    SurveyFeedback feedback;
                    // All remaining questions go in a single request rather than one call each.
                    foreach (var item in QuestionsList)
                    {
                        feedback = new SurveyFeedback();
                        feedback.COMMENTS = "Selected may be later";
                        feedback.SCORE = 0;
                        feedback.QUESTIONNO = item.QuestionNo;
                        feedback.SOURCE = true;
                        params1.SurveyFeedback.Add(feedback);
                    }
                    UserProfileTable user = App.Database.GetCurrentUserDetails();
                    params1.Session_USERID = user.UserID;
                    params1.Session_BUSUNIT = user.BusinessUnit;
                    var result = JsonConvert.DeserializeObject(await APIHelper.CallAPIAsync(moduleNames.ShoppingCart, GARDETRA.Jalvavia.API.constants.methodNames.ShoppingCart_RatingSubmission, params1, APIType.GARDETRASecure, true));
                    var value = (string)result;
                    if (value.ToLower().Contains("error"))
                    {
                        ExceptionHandling.writeExceptionData(value, false);
                    }
                }
                // The submitted state is shown for two seconds before all popups close.
                IsSubmitted = true;
                await Task.Delay(2000);
                await PopupNavigation.Instance.PopAllAsync();
                this.SaveEvent?.Invoke(this, "done");
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
                await PopupNavigation.Instance.PopAllAsync();
                this.SaveEvent?.Invoke(this, "done");
            }
        }
        #endregion        
    }
}
