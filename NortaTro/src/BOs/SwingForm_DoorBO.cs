/*
 * Holds one door's hardware choices as plain strings, one property per component, such as Closer,
 * Deadbolt or Card_Reader.
 */
using NortaTro.ViewModels;

namespace NortaTro.BOs
{
    /// <summary>
    /// Although it derives from BaseViewModel, every member is an auto-property, so setting one
    /// never calls the inherited SetProperty the way SupplierListBO's setters do.
    /// </summary>
    public class SwingForm_DoorBO: BaseViewModel
    {
        public string Location { get; set; }
        public string Door_Size { get; set; }
        public string Hing { get; set; }
        public string LightKit { get; set; }
        public string DoorViewer { get; set; }
        public string Panic_ExitDevice { get; set; }
        public string PullPlate { get; set; }
        public string PushPlate { get; set; }
        public string ExitTrim { get; set; }
        public string LeverSet { get; set; }
        public string SFIC_LeverSet { get; set; }
        public string SFIC_Deadbolt { get; set; }
        public string Deadbolt { get; set; }
        public string Closer { get; set; }
        public string KickPlate { get; set; }
        public string DoorSweep { get; set; }
        public string SFIC_Housing { get; set; }
        public string WeatherSeal { get; set; }
        public string Threshold { get; set; }
        public string Electric_Strike { get; set; }
        public string Card_Reader { get; set; }
        public string Door_Operator { get; set; }
        public string Time_Delay_Module { get; set; }
        public string Shutter { get; set; }
    }
}
