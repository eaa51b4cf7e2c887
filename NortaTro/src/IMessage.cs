/*
 * Declares a contract for showing a message as a long or a short alert.
 */
namespace NortaTro
{
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
