using Xamarin.Forms;

namespace NortaTro.Dependencies
{
    public interface IStatusBarColor
    {
        void SetStatusBarColor(Color color);
    }
}
