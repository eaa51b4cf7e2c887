using System.Collections.Generic;

namespace NortaTro.BOs
{
    /// <summary>
    /// The supplier's real-time availability for a postal code (GetQuavarixAvailability): the
    /// branches that can hand the items over, with each item's quantity.
    /// </summary>
    public class QuavarixRTAResponseBO
    {
        public List<QuavarixPickupBranch> Pickup { get; set; }
    }

    public class QuavarixPickupBranch
    {
        public string branchId { get; set; }

        /// <summary>
        /// "Y" when the branch holds every requested item.
        /// </summary>
        public string allAvailable { get; set; }
        public QuavarixBranch branch { get; set; }
        public List<QuavarixBranchItem> items { get; set; }
    }

    public class QuavarixBranch
    {
        public string defaultBranch { get; set; }
        public string telephone { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }

        /// <summary>
        /// Miles from the requested postal code.
        /// </summary>
        public double distance { get; set; }
        public QuavarixBranchAddress branchAddress { get; set; }
    }

    public class QuavarixBranchAddress
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string state { get; set; }
    }

    public class QuavarixBranchItem
    {
        public string itemId { get; set; }
        public int quantityAvailable { get; set; }
        public string rtaMessage { get; set; }
    }
}
