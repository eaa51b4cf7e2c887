namespace NortaTro.Dependencies
{
    /// <summary>
    /// The platform folder where the app's own documents (the exception log) are written.
    /// </summary>
    public interface IFileHelper
    {
        string DocumentFilePath { get; }
    }
}
