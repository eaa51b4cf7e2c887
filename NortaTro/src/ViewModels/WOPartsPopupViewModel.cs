using System;
using System.Collections.ObjectModel;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using NortaTro.Common;
using NortaTro.Models;

namespace NortaTro.ViewModels
{
    /// <summary>
    /// The parts already ordered against a work order, as the work-order check stored them in
    /// WOPartsTable (the table holds the current work order's parts only).
    /// </summary>
    public class WOPartsPopupViewModel : WOPartsModel
    {
        public WOPartsPopupViewModel(string WorkOrder)
        {
            try
            {
                this.WorkOrder = WorkOrder;
                ClosebtnCmd = new Command(async () => await PopupNavigation.Instance.PopAsync(true));
                WOPartslist = new ObservableCollection<WOPartsModel>(App.Database.GetWOParts().Select(part => new WOPartsModel
                {
                    Ordereddate = part.ORDERED_DATE,
                    Description = part.DESCR254,
                    Mfgpartno = part.MFG_ITM_ID,
                    Mfgname = part.ISA_MFG_FREEFORM,
                    ImageURL = part.ISA_ORIG_URL,
                    SentForSourcingVisible = part.SENT_FOR_SOURCING,
                }));
            }
            catch (Exception ex)
            {
                ExceptionHandling.writeExceptionData(ex.ToString(), false);
            }
        }
    }
}
