/*
 * Groups alternate parts for one item: the object is itself a list of search results and also
 * keeps the same results in itemList.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NortaTro.BOs
{
	public class AlternatePartsBO:List<SearchListBO>
	{

        /// <summary>
        /// Copies list into a new ObservableCollection and appends the same elements to this list,
        /// so later changes to either container or to the source do not reach the others; a null
        /// list throws.
        /// </summary>
        public AlternatePartsBO(ObservableCollection<SearchListBO> list)
        {
            itemList = new ObservableCollection<SearchListBO>(list);
            this.AddRange(list);
        }

        /// <summary>
        /// Leaves this list empty and itemList null.
        /// </summary>
        public AlternatePartsBO()
        {
        }

        public string itemGroupgroupedItemID { get; set; }
        public bool isAlternatePartsAvailable { get; set; }
        public ObservableCollection<SearchListBO> itemList { get; set; }

    }
}
