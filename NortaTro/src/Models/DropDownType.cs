namespace NortaTro.Models
{
    /// <summary>
    /// Which list a shared drop-down popup shows, so its selection goes to the right field.
    /// </summary>
    public enum DropDownType
    {
        ShipTo,
        Type,
        DeliveryOptionPicup,
        CountryCode,
        EmployeeID,
        HAL,
        LinelevelEmp,
        MachineNo,
        PickupShop
    }
}
