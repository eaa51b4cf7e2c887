/*
 * Holds bindable state for a punchout vendor screen: the vendor list, an icon string, a vendor
 * details URL, three visibility flags and two command slots. The non-command properties store
 * their values through the inherited SetProperty.
 */
using System.Collections.Generic;
using System.Linq;
using NortaTro.BOs;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    // Represents a punchout model that inherits from BaseViewModel.
    public class PunchoutModel : BaseViewModel
    {

        private List<PunchoutBO> _punchoutVendorsList;
        /// <summary>
        /// PunchoutVendorsList is a plain List, so adding or removing vendors in place changes its
        /// contents without any new assignment going through this setter.
        /// </summary>
        public List<PunchoutBO> PunchoutVendorsList
        {
            get { return _punchoutVendorsList; }
            set { SetProperty(ref _punchoutVendorsList, value); }
        }

        private string _heartIcon;
        public string HeartIcon
        {
            get { return _heartIcon; }
            set { SetProperty(ref _heartIcon, value); }
        }

        public string _vendorDetailsURL;
        public string VendorDetailsURL
        {
            get { return _vendorDetailsURL; }
            set { SetProperty(ref _vendorDetailsURL, value); }
        }

        private bool _isVendorSiteAvailable;
        public bool IsVendorSiteAvailable
        {
            get { return _isVendorSiteAvailable; }
            set { SetProperty(ref _isVendorSiteAvailable, value); }
        }

        private bool _isVendorSiteNotAvailable;
        /// <summary>
        /// IsVendorSiteAvailable and IsVendorSiteNotAvailable are separate fields, and nothing
        /// keeps them opposite, so a caller that changes one must also set the other.
        /// </summary>
        public bool IsVendorSiteNotAvailable
        {
            get { return _isVendorSiteNotAvailable; }
            set { SetProperty(ref _isVendorSiteNotAvailable, value); }
        }

        private bool _IsVendorsVisible;
        public bool IsVendorsVisible
        {
            get { return _IsVendorsVisible; }
            set { SetProperty(ref _IsVendorsVisible, value); }
        }

        public System.Windows.Input.ICommand PunchoutIconTapCmd { get; set; }

        public System.Windows.Input.ICommand FavPageCmd { get; set; }
       

    }
}
