namespace NortaTro.Dependencies
{
    public interface ICheckNotification
    {
        bool IsNotificationGranted();
    }
}
