/*
 * Describes one form question row: its form, number, text, type, limits, prefill text and
 * attachment details.
 */
using System;

namespace NortaTro.BOs
{
    public class FormDataDt
    {
        public string FORMNAME { get; set; }
        /// <summary>
        /// Shares its double type with OptionsDataDt.QUESTIONNO; with FORMNAME these are the two
        /// keys an option row also carries.
        /// </summary>
        public double QUESTIONNO { get; set; }
        public string QUESTIONS { get; set; }
        public string MANDATORY { get; set; }
        public string TYPE { get; set; }
        public double? MAXLENGTH { get; set; }
        public DateTime ADD_DTTM { get; set; }
        /// <summary>
        /// Typed object, unlike ADD_DTTM's DateTime, so it can hold null or a value of any type.
        /// </summary>
        public object MODIFIED_DTTM { get; set; }
        public string ISACTIVE { get; set; }
        public string PREFILLTEXT { get; set; }
        public string ADDITIONALINFO { get; set; }
        public double? MINNUMBER { get; set; }
        public double? MAXNUMBER { get; set; }
        public string PLACEHOLDERTEXT { get; set; }
        public string ATTACHMENT { get; set; }
        public string ATTACHMENT_FILE_NAME { get; set; }
        public string ATTACHMENT_LABEL { get; set; }
        public string ATTACHMENT_DESC { get; set; }
    }
}
