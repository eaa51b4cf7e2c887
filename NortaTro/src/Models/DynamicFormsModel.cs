/*
 * Holds bindable state for a form built from data: string-to-string maps of property values and
 * limits, lists of question and option records, validation flags, an info text, a collection of
 * attachments and a back-button flag. Every property wraps a private field set through
 * SetProperty, inherited from BaseViewModel. The class contains no validation or lookup logic of
 * its own.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    /// <summary>
    /// There is no constructor, so the dictionaries, lists and collection start null and all flags
    /// start false.
    /// </summary>
    public class DynamicFormsModel : BaseViewModel
    {

        #region Backing Objects

        /// <summary>
        /// Assigning a new dictionary goes through SetProperty, but changing entries in the
        /// existing one does not, and Dictionary raises no change events. Indexing a missing key
        /// throws KeyNotFoundException, which TryGetValue avoids.
        /// </summary>
        private Dictionary<string, string> _PropertyValues;
        public Dictionary<string, string> PropertyValues
        {
            get
            {
                return _PropertyValues;
            }
            set
            {
                SetProperty(ref _PropertyValues, value);

            }
        }

        /// <summary>
        /// The values are strings, so any numeric use of them requires parsing by the reader.
        /// </summary>
        private Dictionary<string, string> _ValidLimits;
        public Dictionary<string, string> ValidLimits
        {
            get
            {
                return _ValidLimits;
            }
            set
            {
                SetProperty(ref _ValidLimits, value);

            }
        }

        /// <summary>
        /// IsErrorOccured, IsRequiredField and IsInValid are independent flags; none of their
        /// setters updates another.
        /// </summary>
        private bool _IsErrorOccured;
        public bool IsErrorOccured
        {
            get { return _IsErrorOccured; }
            set
            {
                SetProperty(ref _IsErrorOccured, value);
            }
        }

        private bool _IsRequiredField;
        public bool IsRequiredField
        {
            get { return _IsRequiredField; }
            set
            {
                SetProperty(ref _IsRequiredField, value);
            }
        }

        private bool _IsInValid;
        public bool IsInValid
        {
            get { return _IsInValid; }
            set
            {
                SetProperty(ref _IsInValid, value);
            }
        }

        /// <summary>
        /// FormQuestionList and FormOptionsList are separate plain lists; nothing here links an
        /// option to a question, and adding items in place raises no event.
        /// </summary>
        private List<FormDataDt> _FormQuestionList;
        public List<FormDataDt> FormQuestionList
        {
            get
            {
                return _FormQuestionList;

            }
            set
            {
                SetProperty(ref _FormQuestionList, value);
            }
        }

        private List<OptionsDataDt> _FormOptionsList;
        public List<OptionsDataDt> FormOptionsList
        {
            get
            {
                return _FormOptionsList;

            }
            set
            {
                SetProperty(ref _FormOptionsList, value);
            }
        }

        private bool _InfoVisible;
        public bool InfoVisible
        {
            get
            {
                return _InfoVisible;
            }
            set
            {
                SetProperty(ref _InfoVisible, value);
            }
        }

        private string _AdditionalInfo;
        public string AdditionalInfo
        {
            get
            {
                return _AdditionalInfo;
            }
            set
            {
                SetProperty(ref _AdditionalInfo, value);
            }
        }

        /// <summary>
        /// This flag is stored as assigned; this class does not compute it from FormQuestionList.
        /// </summary>
        private bool _IsAnyFieldMandatory;

        public bool IsAnyFieldMandatory
        {
            get
            {
                return _IsAnyFieldMandatory;
            }
            set
            {
                SetProperty(ref _IsAnyFieldMandatory, value);
            }
        }
        #endregion


        /// <summary>
        /// The backing field is named without an underscore, unlike the others in this class.
        /// </summary>
        private ObservableCollection<MutliAttachmentBO> mutliAttachments;
        public ObservableCollection<MutliAttachmentBO> MutliAttachments
        {
            get { return mutliAttachments; }
            set
            {
                SetProperty(ref mutliAttachments, value);
            }
        }


        private bool _showBackButton;
        public bool ShowBackButton
        {
            get
            {
                return _showBackButton;
            }
            set
            {
                SetProperty(ref _showBackButton, value);
            }
        }
    }
}
