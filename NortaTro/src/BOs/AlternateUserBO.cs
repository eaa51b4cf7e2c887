/*
 * Holds one alternate user entry, an employee ID and its display text, each written through the
 * inherited SetProperty.
 */
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class AlternateUserBO: BaseViewModel
    {
        string _Emp_ID;

        public string Emp_ID
        {
            get { return _Emp_ID; }
            set { SetProperty(ref _Emp_ID, value); }
        }

        string _Emp_Txt;

        public string Emp_Txt
        {
            get { return _Emp_Txt; }
            set { SetProperty(ref _Emp_Txt, value); }
        }

    }
}
