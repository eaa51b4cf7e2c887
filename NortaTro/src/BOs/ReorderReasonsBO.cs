/*
 * Holds one reorder reason with a separate field-value string.
 */
namespace NortaTro.BOs
{
    public class ReorderReasonsBO
    {
        public string ReorderReason { get; set; }
        public string ReorderReasonFieldValue { get; set; }
    }
}
