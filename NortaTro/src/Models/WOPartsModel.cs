/*
 * Represents a work-order part for display, and through WOPartslist also a list of such parts,
 * since that list holds instances of the same type. Each instance carries ordered date,
 * description, manufacturer name and part number, image URL and work order as strings, plus a
 * close command and a sent-for-sourcing flag, all written through the inherited SetProperty.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class WOPartsModel : BaseViewModel
    {
        /// <summary>
        /// Self-typed: an element's own WOPartslist stays null unless assigned, so nesting goes
        /// only as deep as the caller builds it.
        /// </summary>
        ObservableCollection<WOPartsModel> _WOPartslist;

        public ObservableCollection<WOPartsModel> WOPartslist
        {
            get { return _WOPartslist; }
            set
            {
                SetProperty(ref _WOPartslist, value);
            }
        }


        /// <summary>
        /// Kept as a string, so the date format is whatever the supplier of the value used.
        /// </summary>
        private string _ordereddate;
        public string Ordereddate
        {
            get { return _ordereddate; }
            set { SetProperty(ref _ordereddate, value); }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        private string _mfgpartno;
        public string Mfgpartno
        {
            get { return _mfgpartno; }
            set { SetProperty(ref _mfgpartno, value); }
        }

        private string _mfgname;
        public string Mfgname
        {
            get { return _mfgname; }
            set { SetProperty(ref _mfgname, value); }
        }

        string _imageURL;
        public string ImageURL
        {
            get { return _imageURL; }
            set
            {
                SetProperty(ref _imageURL, value);
            }
        }


        string _WorkOrder;
        public string WorkOrder
        {
            get { return _WorkOrder; }
            set
            {
                SetProperty(ref _WorkOrder, value);
            }
        }

        /// <summary>
        /// Null until assigned; the model never runs it itself.
        /// </summary>
        ICommand _ClosebtnCmd;

        public ICommand ClosebtnCmd
        {
            get { return _ClosebtnCmd; }
            set
            {
                SetProperty(ref _ClosebtnCmd, value);
            }
        }

        bool _sentforsourcing;
        public bool SentForSourcingVisible
        {
            get { return _sentforsourcing; }
            set
            {
                SetProperty(ref _sentforsourcing, value);
            }
        }
    }
}
