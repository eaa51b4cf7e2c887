/*
 * ManufacturerTable is the sqlite-net row, and Manufature is an in-memory wrapper holding the same
 * four values plus display state. Assigning either Manufacturer or CheckinIconVisibile ignores the
 * value given. Instead it rebuilds the wrapped row from the wrapper's own properties and sets the
 * icon flag by looking up Description among App.Database.GetManufacturerList(), so those
 * properties must be filled first.
 */
using System;
using System.Linq;
using SQLite;
using NortaTro.Common;

namespace NortaTro.Tables
{
    public class ManufacturerTable
    {
        [PrimaryKey, AutoIncrement, Column("SNo")]
        public int SNo { get; set; }
        [Column("BussinessUnit")]
        public string BussinessUnit { get; set; }
        [Column("Description")]
        public string Description { get; set; }
        [Column("IsSelected")]
        public bool IsSelected { get; set; }
    }

    public class Manufature
    {
        bool _CheckinIconVisibile = false;
        public int SNo { get; set; }
        public string BussinessUnit { get; set; }
        public string Description { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// Null until Manufacturer or CheckinIconVisibile is first assigned, and false stays in the
        /// icon flag until then.
        /// </summary>
        ManufacturerTable _Manufature { get; set; }

        public ManufacturerTable Manufacturer
        {
            get
            {
                return _Manufature;
            }
            set
            {
                SetPrefencesdetails();
            }
        }

        void SetPrefencesdetails()
        {
            try
            {
                _Manufature = new ManufacturerTable
                {
                    SNo = this.SNo,
                    BussinessUnit = this.BussinessUnit,
                    Description = this.Description,
                    IsSelected = this.IsSelected,
                };

                // ToDictionary throws on a duplicate or null Description, and ContainsKey throws
                // on a null key. The catch logs the error, leaving the new row built but the icon
                // flag unchanged. For example, saved descriptions A and B with this Description
                // set to B gives true.
                var X = App.Database.GetManufacturerList().ToDictionary(x => x.Description);

                _CheckinIconVisibile = X.ContainsKey(this.Description);
            }
            catch(Exception EX)
            {
                ExceptionHandling.writeExceptionData(EX.ToString(), false);
            }
        }
        public bool RightChevronVisibile { get; set; }
        public bool CheckinIconVisibile
        {
            get
            {
                return _CheckinIconVisibile;
            }
            set
            {
                SetPrefencesdetails();
            }
        }
        public int CategoryLevel { get; set; } = 1;
        public string SelectedCategory { get; set; } = "";

    }
}
