/*
 * Holds the state of an order status view as a bindable object: five string option lists for the
 * report, order type, report type, SiteBU and employee ID filters, each paired with a string
 * holding the selected value, plus result lists of order, item and line records. Each property
 * writes through SetProperty inherited from BaseViewModel. Nothing here checks that a selected
 * value appears in its option list or applies the selections to the results; the code that reads
 * them does that.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using NortaTro.Models;
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    public class OrderStatusResponseBO : BaseViewModel
    {

        /// <summary>
        /// Option lists are ObservableCollections, so adding or removing on the same instance
        /// raises collection-change events without calling a setter, while assigning a new
        /// collection goes through SetProperty.
        /// </summary>
        private ObservableCollection<string> _reportfilterlist;
        private ObservableCollection<string> _ordertypefilterlist;
        private ObservableCollection<string> _reporttypefilterlist;
        private ObservableCollection<string> _sitebufilterlist;
        private ObservableCollection<string> _employeeidfilterlist;
        /// <summary>
        /// Selected values are plain strings, so a selection survives replacing its option list
        /// even when the new list lacks that value.
        /// </summary>
        private string _selreportfilter;
        private string _selordertypefilter;
        private string _selreportypefilter;
        private string _selsitebufilter;
        private string _selemployeeidfilter;
        /// <summary>
        /// Results are plain Lists: items added to an existing list go through no setter, so assign
        /// a new list to pass the change through SetProperty.
        /// </summary>
        private List<NewOrderStatusBO> _itemlist;
        private List<OrderStatusBO> _odrlist;
        private List<OrderStatusLineBO> _linelevellist;
        private List<OrderStatusLineBO> _linelist;

        public List<OrderStatusLineBO> LineList
        {
            get => _linelist;
            set => SetProperty(ref _linelist, value);
        }

        public ObservableCollection<string> ReportFilterList
        {
            get => _reportfilterlist;
            set => SetProperty(ref _reportfilterlist, value);
        }
        public ObservableCollection<string> OrderTypeFilterList
        {
            get => _ordertypefilterlist;
            set => SetProperty(ref _ordertypefilterlist, value);
        }
        public ObservableCollection<string> ReportTypeFilterList
        {
            get => _reporttypefilterlist;
            set => SetProperty(ref _reporttypefilterlist, value);
        }
        public ObservableCollection<string> SiteBUFilterList
        {
            get => _sitebufilterlist;
            set => SetProperty(ref _sitebufilterlist, value);
        }
        public ObservableCollection<string> EmployeeIDFilterList
        {
            get => _employeeidfilterlist;
            set => SetProperty(ref _employeeidfilterlist, value);
        }
        public string SelReportFilter
        {
            get => _selreportfilter;
            set => SetProperty(ref _selreportfilter, value);
        }
        public string SelOrderTypeFilter
        {
            get => _selordertypefilter;
            set => SetProperty(ref _selordertypefilter, value);
        }
        public string SelReportTypeFilter
        {
            get => _selreportypefilter;
            set => SetProperty(ref _selreportypefilter, value);
        }
        public string SelSiteBUFilter
        {
            get => _selsitebufilter;
            set => SetProperty(ref _selsitebufilter, value);
        }
        public string SelEmployeeIDFilter
        {
            get => _selemployeeidfilter;
            set => SetProperty(ref _selemployeeidfilter, value);
        }
        public List<NewOrderStatusBO> ItemList
        {
            get => _itemlist;
            set => SetProperty(ref _itemlist, value);
        }
        public List<OrderStatusBO> OdrList
        {
            get => _odrlist;
            set => SetProperty(ref _odrlist, value);
        }

    }
}
