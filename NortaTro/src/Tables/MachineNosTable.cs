/*
 * Keeps one MachineNos string per sqlite-net row under an auto-incremented SNo key.
 */
using SQLite;

namespace NortaTro.Tables
{
    public class MachineNosTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("MachineNos")]
        public string MachineNos { get; set; }
    }
}
