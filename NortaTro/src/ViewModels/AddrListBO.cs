/*
 * Plain settable data holder for address, phone number and an enabled flag; it has no logic.
 */
namespace NortaTro.ViewModels
{
    public class AddrListBO
    {
        #region AddrListBO members
        public string Address { get; set; }
        public string PhoneNumber { get; set; }

        public string Addr3 { get; set; }

        /// <summary>
        /// An unset instance reads false here, and the string properties read null.
        /// </summary>
        public bool IsEnabled { get; set; } 
        #endregion
    }
}
