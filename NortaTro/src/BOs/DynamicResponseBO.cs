/*
 * Groups three lists (form rows, option rows and error messages) into one response object.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class DynamicResponseBO
    {
        public List<FormDataDt> FormDataDt { get; set; }
        public List<OptionsDataDt> OptionsDataDt { get; set; }
        public List<ErrorMessageDT> ErrorMessageDT { get; set; }
    }
}
