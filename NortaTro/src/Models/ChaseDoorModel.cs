/*
 * Holds the bindable state of one form as plain properties: a set of independent bool flags,
 * several free-text strings, a collection of strings and the commands that the form's controls
 * invoke. Every property is a get/set pair over a private field. Each setter passes its field by
 * reference to SetProperty, inherited from BaseViewModel, so every change goes through that one
 * helper. The class has no logic of its own and assigns none of its commands or its collection, so
 * they stay null until outside code sets them. No flag here is tied to any other.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.ViewModels;
using NortaTro.Views;
using Xamarin.Forms;
using NortaTro.BOs;
using Sharpnado.CollectionView;
using NortaTro.Common;
using Xamarin.Essentials;

namespace NortaTro.Models
{
    /// <summary>
    /// There is no constructor, so every bool starts false, and every string, the collection and
    /// every command start null.
    /// </summary>
    public class ChaseDoorModel: BaseViewModel
    {
        /// <summary>
        /// JambMount, WallMount, Hook, Econotrack and FastMount are five separate fields, so any
        /// number of them can be true at once; no setter here clears the others.
        /// </summary>
        private bool _JambMount;
        public bool JambMount
        {
            get
            {
                return _JambMount;
            }
            set
            {
                // The field is passed by ref so that SetProperty can write it; assigning
                // _JambMount directly would skip whatever SetProperty does with the change.
                SetProperty(ref _JambMount, value);
            }
        }

        private bool _WallMount;
        public bool WallMount
        {
            get
            {
                return _WallMount;
            }
            set
            {
                SetProperty(ref _WallMount, value);
            }
        }

        private bool _Hook;
        public bool Hook
        {
            get
            {
                return _Hook;
            }
            set
            {
                SetProperty(ref _Hook, value);
            }
        }

        private bool _Econotrack;
        public bool Econotrack
        {
            get
            {
                return _Econotrack;
            }
            set
            {
                SetProperty(ref _Econotrack, value);
            }
        }

        private bool _FastMount;
        public bool FastMount
        {
            get
            {
                return _FastMount;
            }
            set
            {
                SetProperty(ref _FastMount, value);
            }
        }
        /// <summary>
        /// SixInch, EightInch and TwelveInch follow the same pattern: setting one leaves the other
        /// two as they were, so choosing just one must be enforced by whoever sets them.
        /// </summary>
        private bool _SixInch;
        public bool SixInch
        {
            get
            {
                return _SixInch;
            }
            set
            {
                SetProperty(ref _SixInch, value);
            }
        }

        private bool _EightInch;
        public bool EightInch
        {
            get
            {
                return _EightInch;
            }
            set
            {
                SetProperty(ref _EightInch, value);
            }
        }

        private bool _TwelveInch;
        public bool TwelveInch
        {
            get
            {
                return _TwelveInch;
            }
            set
            {
                SetProperty(ref _TwelveInch, value);
            }
        }

        /// <summary>
        /// Fifty and Hundred are likewise independent, and both can be true or both false.
        /// </summary>
        private bool _Fifty;
        public bool Fifty
        {
            get
            {
                return _Fifty;
            }
            set
            {
                SetProperty(ref _Fifty, value);
            }
        }

        private bool _Hundred;
        public bool Hundred
        {
            get
            {
                return _Hundred;
            }
            set
            {
                SetProperty(ref _Hundred, value);
            }
        }

        /// <summary>
        /// Cooler and Freezer are two unlinked flags; nothing in this class makes them exclusive.
        /// </summary>
        private bool _Cooler;
        public bool Cooler
        {
            get
            {
                return _Cooler;
            }
            set
            {
                SetProperty(ref _Cooler, value);
            }
        }

        private bool _Freezer;
        public bool Freezer
        {
            get
            {
                return _Freezer;
            }
            set
            {

                SetProperty(ref _Freezer, value);
            }
        }

        /// <summary>
        /// Yes1, No1, Yes2 and No2 are four separate fields; each setter changes only its own
        /// field, so a Yes and its No can both be true at the same moment.
        /// </summary>
        private bool _Yes1;
        public bool Yes1
        {
            get
            {
                return _Yes1;
            }
            set
            {

                SetProperty(ref _Yes1, value);
            }
        }
        private bool _No1;
        public bool No1
        {
            get
            {
                return _No1;
            }
            set
            {

                SetProperty(ref _No1, value);
            }
        }
        private bool _Yes2;
        public bool Yes2
        {
            get
            {
                return _Yes2;
            }
            set
            {

                SetProperty(ref _Yes2, value);
            }
        }
        private bool _No2;
        public bool No2
        {
            get
            {
                return _No2;
            }
            set
            {

                SetProperty(ref _No2, value);
            }
        }
        /// <summary>
        /// The work order is kept exactly as assigned, with no trimming, format check or null guard
        /// in this class.
        /// </summary>
        private string _WorkOrder;
        public string WorkOrder
        {
            get
            {
                return _WorkOrder;
            }
            set
            {

                SetProperty(ref _WorkOrder, value);
            }
        }

        /// <summary>
        /// Width and Height are strings, not numbers, so any arithmetic on them needs parsing first
        /// and must cope with null, empty or non-numeric text.
        /// </summary>
        private string _Width;
        public string Width
        {
            get
            {
                return _Width;
            }
            set
            {

                SetProperty(ref _Width, value);
            }
        }

        private string _Height;
        public string Height
        {
            get
            {
                return _Height;
            }
            set
            {

                SetProperty(ref _Height, value);
            }
        }

        private string _Color;
        public string Color
        {
            get
            {
                return _Color;
            }
            set
            {

                SetProperty(ref _Color, value);
            }
        }

        /// <summary>
        /// Number, Contact and BillNo are stored as raw strings with no validation here.
        /// </summary>
        private string _Number;
        public string Number
        {
            get
            {
                return _Number;
            }
            set
            {

                SetProperty(ref _Number, value);
            }
        }

        private string _Contact;
        public string Contact
        {
            get
            {
                return _Contact;
            }
            set
            {

                SetProperty(ref _Contact, value);
            }
        }

        private string _BillNo;
        public string BillNo
        {
            get
            {
                return _BillNo;
            }
            set
            {

                SetProperty(ref _BillNo, value);
            }
        }

        /// <summary>
        /// Assigning a new collection goes through SetProperty, while adding to or removing from
        /// the existing ObservableCollection raises its CollectionChanged event instead. The field
        /// starts null, so a collection must be assigned before any item is added.
        /// </summary>
        private ObservableCollection<string> _ShipLoc;
        public ObservableCollection<string> ShipLoc
        {
            get
            {
                return _ShipLoc;
            }
            set
            {
                SetProperty(ref _ShipLoc, value);
            }
        }

        /// <summary>
        /// Starts null and is never assigned here, so executing it before outside code provides a
        /// command fails.
        /// </summary>
        private ICommand _ShipLocDD;
        public ICommand ShipLocDD
        {
            get
            {
                return _ShipLocDD;
            }
            set
            {
                SetProperty(ref _ShipLocDD, value);
            }
        }

        /// <summary>
        /// CancelClickedCommand and SubmitClickedCommand hold no behaviour in this class; what
        /// cancel or submit does is decided by the command object assigned to them.
        /// </summary>
        private ICommand _CancelClickedCommand;
        public ICommand CancelClickedCommand
        {
            get
            {
                return _CancelClickedCommand;
            }
            set
            {
                SetProperty(ref _CancelClickedCommand, value);
            }
        }

        private ICommand _SubmitClickedCommand;
        public ICommand SubmitClickedCommand
        {
            get
            {
                return _SubmitClickedCommand;
            }
            set
            {
                SetProperty(ref _SubmitClickedCommand, value);
            }
        }

        /// <summary>
        /// IsChecked and IsVisible are general flags, unrelated in this class to the named flags
        /// above.
        /// </summary>
        private bool _IsChecked;
        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                SetProperty(ref _IsChecked, value);
            }
        }

        private bool _IsVisible;
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                SetProperty(ref _IsVisible, value);
            }
        }

        /// <summary>
        /// DD_Visibility is a plain flag; DD_Disappear is a separate command, so whether running it
        /// resets this flag depends entirely on the action it is given.
        /// </summary>
        private bool _DD_Visibility;
        public bool DD_Visibility
        {
            get
            {
                return _DD_Visibility;
            }
            set
            {
                SetProperty(ref _DD_Visibility, value);
            }
        }

        private ICommand _DD_Disappear;
        public ICommand DD_Disappear
        {
            get
            {
                return _DD_Disappear;
            }
            set
            {
                SetProperty(ref _DD_Disappear, value);
            }
        }

        /// <summary>
        /// Null until assigned, like every other command in this class.
        /// </summary>
        private ICommand _DropDownListCmd;
        public ICommand DropDownListCmd
        {
            get
            {
                return _DropDownListCmd;
            }
            set
            {
                SetProperty(ref _DropDownListCmd, value);
            }

        }

        /// <summary>
        /// Location is a single string kept apart from ShipLoc; nothing here checks that it is one
        /// of the collection's items.
        /// </summary>
        private string _Location;
        public string Location
        {
            get
            {
                return _Location;
            }
            set
            {
                SetProperty(ref _Location, value);
            }
        }
        /// <summary>
        /// ClearReplacementStrips and ClearWorkOrder contain no clearing logic here; which fields
        /// they reset, and whether they use the setters, is up to the command assigned.
        /// </summary>
        private ICommand _ClearReplacementStrips;
        public ICommand ClearReplacementStrips
        {
            get { return _ClearReplacementStrips; }
            set
            {
                SetProperty(ref _ClearReplacementStrips, value);
            }
        }

        private ICommand _ClearWorkOrder;
        public ICommand ClearWorkOrder
        {
            get { return _ClearWorkOrder; }
            set
            {
                SetProperty(ref _ClearWorkOrder, value);
            }
        }
        /// <summary>
        /// Set from outside like the other commands; the class does not produce or hold any
        /// document itself.
        /// </summary>
        private ICommand _ViewPDFCommand;

        public ICommand ViewPDFCommand
        {
            get { return _ViewPDFCommand; }
            set
            {
                SetProperty(ref _ViewPDFCommand, value);
            }
        }
    }
}
