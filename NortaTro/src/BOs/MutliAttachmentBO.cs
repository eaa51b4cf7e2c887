/*
 * Attachment for one numbered question: mandatory flag, file name, content as a string, URL, and
 * the user's ID and unit.
 */
namespace NortaTro.BOs
{
   public class MutliAttachmentBO
    {
        public string QuestionNo { get; set; }
        public string QuestionName { get; set; }
        public bool MANDATORY { get; set; }
        public string FileName { get; set; }
        public string FileByte { get; set; }
        public string FileURL { get; set; }
        public string UserID { get; set; }
        public string UserBU { get; set; }
    }
}
