/*
 * Fills the popup's Part_Details list from a DataTable, creating one MfgPartsListBO per row with
 * its manufacturer name and part number.
 */
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Data;
using NortaTro.BOs;
using NortaTro.Common;
using NortaTro.Models;

namespace NortaTro.ViewModels
{
    public class MfgDetailsPopupViewModel:MfgDetailsPopupModel
    {
        public MfgDetailsPopupViewModel()
        {
        }

        public void BindData(DataTable MfgTable)
        {
            try
            {
                // An empty table leaves Part_Details unchanged; otherwise the list is replaced,
                // not appended to.
                if (MfgTable.Rows.Count > 0)
                {
                    Part_Details = new List<MfgPartsListBO>();

                    foreach (DataRow r in MfgTable.Rows)
                    {
                        MfgPartsListBO objpart = new MfgPartsListBO();
                        objpart.Mfg_Name = r["Manufacturer_name"].ToString();
                        objpart.Mfg_Number = r["Manufacturer_part"].ToString();
                        Part_Details.Add(objpart);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures such as a null table or a missing column are logged and swallowed,
                // leaving Part_Details with only the rows already added.
                ExceptionHandling.writeExceptionData(ex.ToString(),false);
            }
        }
    }
}
