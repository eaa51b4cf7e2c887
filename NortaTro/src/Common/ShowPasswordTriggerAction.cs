using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace NortaTro.Common
{
    /// <summary>
    /// The eye button of a password entry: each click flips HidePassword, which the entry's
    /// IsPassword binds to, and shows HideIcon while the password is hidden, ShowIcon while it
    /// is shown.
    /// </summary>
    public class ShowPasswordTriggerAction : TriggerAction<ImageButton>, INotifyPropertyChanged
    {
        bool hidePassword = true;

        public string ShowIcon { get; set; }
        public string HideIcon { get; set; }

        public bool HidePassword
        {
            get { return hidePassword; }
            set
            {
                hidePassword = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Invoke(ImageButton sender)
        {
            HidePassword = !HidePassword;
            sender.Source = HidePassword ? HideIcon : ShowIcon;
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
