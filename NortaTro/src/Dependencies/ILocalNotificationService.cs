namespace NortaTro.Dependencies
{
    /// <summary>
    /// Shows a notification on the device.
    /// </summary>
    public interface ILocalNotificationService
    {
        void ReceiveNotification(string title, string message);
    }
}
