/*
 * A request shape that pairs one shipto_id and User_Id with many supplier part numbers.
 */
using System.Collections.Generic;

namespace NortaTro.BOs
{
    public class WarehouseAvailBO
    {
        public string shipto_id { get; set; }
        public List<string> supplier_part_number { get; set; }
        public string User_Id { get; set; }
    }
}
