namespace NortaTro.Dependencies
{
    /// <summary>
    /// Opens the device's settings page of this app, where a denied permission can be granted.
    /// </summary>
    public interface IOpenAppPermissionSettings
    {
        void OpenAppPermissionSettings();
    }
}
