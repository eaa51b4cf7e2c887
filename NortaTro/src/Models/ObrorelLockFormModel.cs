/*
 * Holds one lock or key request form as public string fields plus an object-typed KeyOrChangeTool.
 * Fields are not properties, so the form cannot be bound directly or notify changes.
 */
namespace NortaTro.Models
{
    public class ObrorelLockFormModel
    {
        public string StoreNumber;

        public string Department;
		
		public string ColorCode;

		public string RequestedItem;
		
		public string KeyNumber;
		
		public string LockNumber;

        public string JalvaviaKeyNumber;

        public string JalvaviaChangeToolNumber;

        public string LockCode;

        public string Notes;

        public string LockType;
        
        public string LockStyle;

        /// <summary>
        /// Typed as object, so any value fits and readers must cast or test its type before use.
        /// </summary>
        public object KeyOrChangeTool;
        
    }
}
