namespace NortaTro.Dependencies
{
    /// <summary>
    /// Opens the app's page in the platform's app store.
    /// </summary>
    public interface IAppRating
    {
        void RateApp();
    }
}
