/*
 * Result of an upload: the stored file's name and path.
 */
namespace NortaTro.BOs
{
    public class FileUploadResponse
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }

    }
}
