/*
 * Pairs a display name with a CI value; the only constructor requires both, and they are plain
 * auto-properties afterwards, so changes skip SetProperty.
 */
using NortaTro.ViewModels;
using Xamarin.Forms;

namespace NortaTro.Models
{
    public class Language : BaseViewModel
    {
        public Language(string name, string ci)
        {
            Name = name;
            CI = ci;
        }

        public string Name { get; set; }
        public string CI { get; set; }
    }
}
