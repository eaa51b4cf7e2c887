/*
 * Holds the state behind a feedback popup: a score, the current question number and text, the list
 * of questions, free-text comments and status flags. Every value property sends its assignment
 * through the SetProperty inherited from BaseViewModel, so the view follows changes by binding.
 * The three commands are plain auto-properties that this class never assigns. All ints start at 0,
 * all bools at false, and all strings and the list at null until other code fills them.
 */
using System.Windows.Input;
using Xamarin.Forms;
using NortaTro.BOs;
using System.Collections.ObjectModel;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class FeedBackPopupModel : BaseViewModel
    {
        /// <summary>
        /// MayBeLater, RateNow and SelectScore stay null until some other code assigns them. Their
        /// setters raise no change notification, so they must be set before the view binds to them.
        /// </summary>
        public ICommand MayBeLater { get; set; }
        public ICommand RateNow { get; set; }
        public ICommand SelectScore { get; set; }
        int _score;
        /// <summary>
        /// Starts at 0. Nothing here limits its range or updates the IsScore flags when it changes.
        /// </summary>
        public int Score
        {
            get { return _score; }
            set { SetProperty(ref _score, value); }
        }
        int _questionno;
        /// <summary>
        /// Starts at 0. Nothing here ties it to Question or to a position in QuestionsList, so the
        /// code that moves between questions has to keep all three in step.
        /// </summary>
        public int QuestionNo
        {
            get { return _questionno; }
            set { SetProperty(ref _questionno, value); }
        }
        string _question;
        public string Question
        {
            get { return _question; }
            set { SetProperty(ref _question, value); }
        }
        string _comments;
        public string Comments
        {
            get { return _comments; }
            set { SetProperty(ref _comments, value); }
        }
        bool _showerrormessage;
        public bool ShowErrorMessage
        {
            get { return _showerrormessage; }
            set { SetProperty(ref _showerrormessage, value); }
        }
        bool _isloading;
        public bool IsLoading
        {
            get { return _isloading; }
            set { SetProperty(ref _isloading, value); }
        }
        ObservableCollection<FeedBackQuestionBO> _questionlist;
        /// <summary>
        /// Assigning a new collection goes through SetProperty. Adding or removing questions in the
        /// existing collection raises only that collection's own CollectionChanged, and this class
        /// takes no part in it.
        /// </summary>
        public ObservableCollection<FeedBackQuestionBO> QuestionsList
        {
            get { return _questionlist; }
            set { SetProperty(ref _questionlist, value); }
        }
        bool _isscoreone;
        /// <summary>
        /// IsScoreOne through IsScoreTen are ten separate flags, all false at start. Nothing here
        /// makes sure only one is true or that the true one matches Score. Code that picks a score
        /// must clear the other nine itself, or more than one stays set.
        /// </summary>
        public bool IsScoreOne
        {
            get { return _isscoreone; }
            set { SetProperty(ref _isscoreone, value); }
        }
        bool _isscoretwo;
        public bool IsScoreTwo
        {
            get { return _isscoretwo; }
            set { SetProperty(ref _isscoretwo, value); }
        }
        bool _isscorethree;
        public bool IsScoreThree
        {
            get { return _isscorethree; }
            set { SetProperty(ref _isscorethree, value); }
        }
        bool _isscorefour;
        public bool IsScoreFour
        {
            get { return _isscorefour; }
            set { SetProperty(ref _isscorefour, value); }
        }
        bool _isscorefive;
        public bool IsScoreFive
        {
            get { return _isscorefive; }
            set { SetProperty(ref _isscorefive, value); }
        }
        bool _isscoresix;
        public bool IsScoreSix
        {
            get { return _isscoresix; }
            set { SetProperty(ref _isscoresix, value); }
        }
        bool _isscoreseven;
        public bool IsScoreSeven
        {
            get { return _isscoreseven; }
            set { SetProperty(ref _isscoreseven, value); }
        }
        bool _isscoreeight;
        public bool IsScoreEight
        {
            get { return _isscoreeight; }
            set { SetProperty(ref _isscoreeight, value); }
        }
        bool _isscorenine;
        public bool IsScoreNine
        {
            get { return _isscorenine; }
            set { SetProperty(ref _isscorenine, value); }
        }
        bool _isscoreten;
        public bool IsScoreTen
        {
            get { return _isscoreten; }
            set { SetProperty(ref _isscoreten, value); }
        }
        bool _issubmitted;
        /// <summary>
        /// Starts false. This class never sets it; other code decides when the feedback counts as
        /// sent.
        /// </summary>
        public bool IsSubmitted
        {
            get { return _issubmitted; }
            set { SetProperty(ref _issubmitted, value); }
        }

        string _ratenowtext;
        /// <summary>
        /// Null until assigned, so anything bound to it shows nothing until other code supplies the
        /// text.
        /// </summary>
        public string RateNowText
        {
            get { return _ratenowtext; }
            set { SetProperty(ref _ratenowtext, value); }
        }
    }
}
