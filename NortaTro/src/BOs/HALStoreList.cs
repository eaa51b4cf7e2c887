/*
 * Flattened store row: address parts, phone, distance as units plus a numeric value, and an
 * observable list of hours. storeHours reuses OperationalHours from the response types and adds
 * flat operationalTime and storeName strings. Every property is a plain auto-property, so nothing
 * here goes through SetProperty.
 */
#region Using Directives

using NortaTro.ViewModels;
#endregion
 
 namespace NortaTro.BOs
{
    public class HALStoreList : BaseViewModel
    {
        public string city { get; set; }
        public string countryCode { get; set; }
        public string postalCode { get; set; }
        public bool residential { get; set; }
        public string stateCode { get; set; }
        public string storePhNumber { get; set; }
        public string units { get; set; }
        public double value { get; set; }
        public string locationId { get; set; }
        public string streetLines1 { get; set; }
        public string streetLines2 { get; set; }
        public string StoreAddress { get; set; }
        public string storeName { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<storeHours> StoreHours { get; set; }
    }
    public class storeHours
    {
        public string daysOfWeek { get; set; }
        public OperationalHours operationalHours { get; set; }
        public string operationalHoursType { get; set; }
        public string operationalTime { get; set; }
        public string storeName { get; set; }
    }
}
