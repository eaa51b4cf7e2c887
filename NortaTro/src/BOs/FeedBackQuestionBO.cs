/*
 * One feedback question with its number, text, score and comments, held in public fields.
 */
namespace NortaTro.BOs
{
  public  class FeedBackQuestionBO
    {
        public int QuestionNo;

        public string Question;

        public int Score;

        public string Comments;

    }
}
