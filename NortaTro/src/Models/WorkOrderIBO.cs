/*
 * Holds a work order number, business unit and user id as three bindable strings, each stored
 * through SetProperty.
 */
using System;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    public class WorkOrderIBO : BaseViewModel
    {
        private String _workordernum,_bu, _userid;
        public String WorkOrderNum { get { return _workordernum; } set { SetProperty(ref _workordernum, value); } }
        public String BU { get { return _bu; } set { SetProperty(ref _bu, value); } }
        public String UserId { get { return _userid; } set { SetProperty(ref _userid, value); } }
    }
}
