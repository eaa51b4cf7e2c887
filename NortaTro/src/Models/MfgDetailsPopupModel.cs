/*
 * Holds one bindable list of MfgPartsListBO rows; only replacing the whole list goes through
 * SetProperty.
 */
using System.Collections.Generic;
using NortaTro.BOs;

namespace NortaTro.Models
{
    public class MfgDetailsPopupModel : ViewModels.BaseViewModel
    {
        List<MfgPartsListBO> _part_details;

        public List<MfgPartsListBO> Part_Details
        {
            get => _part_details;
            set => SetProperty(ref _part_details, value);
        }
    }
}
