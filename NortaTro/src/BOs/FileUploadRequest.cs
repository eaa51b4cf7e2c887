/*
 * Upload request pairing an item ID and an image flag with a list of files, each a name plus
 * string content.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
   public class FileUploadRequest
    {
        public List<UploadFiles> UploadedFilesList { get; set; }

        public string ItemID { get; set; }

        public bool IsImage { get; set; }

    }

    public class UploadFiles
    {
        public string FileName { get; set; }

        public string Files { get; set; }
    }
}
