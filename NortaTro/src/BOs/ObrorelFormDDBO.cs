/*
 * Bindable holder for a supplier id and two string lists. Replacing a list goes through
 * SetProperty, but adding to or removing from an existing list does not touch the setter.
 */
using System.Collections.Generic;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class ObrorelFormDDBO : BaseViewModel
    {
        string _Supplier_ID;
        List<string> _Form_Name;
        List<string>_Label_Name;

        public string Supplier_ID
        {
            get => _Supplier_ID;
            set => SetProperty(ref _Supplier_ID, value);
        }

        public List<string> Form_Name
        {
            get => _Form_Name;
            set => SetProperty(ref _Form_Name, value);
        }

        public List<string> Label_Name
        {
            get => _Label_Name;
            set => SetProperty(ref _Label_Name, value);
        }
    }
}
