namespace NortaTro.Dependencies
{
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
