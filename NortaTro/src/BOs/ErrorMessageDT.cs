/*
 * Wraps one error message string; DynamicResponseBO holds a list of these.
 */
namespace NortaTro.BOs
{
    public class ErrorMessageDT
    {
        public string ErrorMessage { get; set; }
    }
}
