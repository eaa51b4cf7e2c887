/*
 * Bundles a user id and business unit with a list of SurveyFeedback entries, each holding an
 * integer question number and score, comments and a boolean SOURCE.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class RatingSubmissionBO
    {
        public string Session_USERID { get; set; }
        public string Session_BUSUNIT { get; set; }
        public List<SurveyFeedback> SurveyFeedback { get; set; }
    }

    public class SurveyFeedback
    {
        public int QUESTIONNO { get; set; }
        public int SCORE { get; set; }
        public string COMMENTS { get; set; }
        public bool SOURCE { get; set; }
    }
}
