/*
 * Flat address record for an order and business unit: a name, two address lines, city, state,
 * country, postal code and two location fields. Although it derives from BaseViewModel, every
 * property is an auto-property, so none goes through SetProperty.
 */
#region Using Directives


using NortaTro.ViewModels;
#endregion
 
 namespace NortaTro.BOs
{
    public class HALDetailsBO : BaseViewModel
    {
        public string Business_Unit { get; set; }
        public string OrderNo { get; set; }
        public string Name1 { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Postal { get; set; }
        public string ISA_FDX_HAL { get; set; }
        public string Location2 { get; set; }
        public string Store_Loc { get; set; }
    }
}
