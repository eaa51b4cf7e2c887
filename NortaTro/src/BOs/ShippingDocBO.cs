/*
 * Holds a shipping document response: ShipDocBO bundles lists of TotalData rows, SessionUpdate
 * values and ResultanString text fields, each null until assigned.
 */
using System;
using System.Collections.Generic;

namespace NortaTro.BOs
{
    #region Response
    public class TotalData
    {
        public string LOAD_ID { get; set; }

        public string SHIPTO_ID { get; set; }

        public string ORDER_NO { get; set; }

        /// <summary>
        /// LOAD_DT and DELIVERED_DT are non-nullable DateTime values, so an unset date reads as
        /// DateTime.MinValue rather than null, and callers must treat that value as missing.
        /// </summary>
        public System.DateTime LOAD_DT { get; set; }

        public System.DateTime DELIVERED_DT { get; set; }

        public double PACKING_VOLUME { get; set; }

        public double PACKING_WEIGHT { get; set; }

        public string CONTAINER_TYPE { get; set; }

        public string SHIP_CNTR_ID { get; set; }

        public string NOTES_1000 { get; set; }

        public string OPRID_ENTERED_BY { get; set; }

        public string WORK_ORDER_NUM { get; set; }

        public string ISA_TRUCK_ID { get; set; }

        public string DRIVER_ID { get; set; }

        public string ISA_LANE_ID { get; set; }

        /// <summary>
        /// The stop number and fragile count are doubles and read zero when unset.
        /// </summary>
        public double ISA_STOP_NBR { get; set; }

        public double FRAGILECOUNT { get; set; }
        public string M_ORDER_NO { get; set; }
    }

    public class SessionUpdate
    {
        public object _Session_SignatIdent { get; set; }
    }

    public class ResultanString
    {
        public string ShipToAddr { get; set; }
        public string lblShipToDesc { get; set; }
        public string lblShipToAdd { get; set; }
        public string getPriority { get; set; }
        /// <summary>
        /// Object-typed members such as ReceiverFirstLastNames, bMobile and lblReceiver can hold
        /// any value or null, so their runtime type must be checked before use.
        /// </summary>
        public object ReceiverFirstLastNames { get; set; }
        public object bMobile { get; set; }
        public object lblReceiver { get; set; }
        public string lblShipFromDesc { get; set; }
        public string lblShipFromAddr { get; set; }
        public string lnkShipDoc { get; set; }
        public string lnkPOD { get; set; }
        public object strURLForI0260 { get; set; }
    }

    public class ShipDocBO
    {
        public IList<TotalData> TotalData { get; set; }
        public IList<SessionUpdate> SessionUpdate { get; set; }
        public IList<ResultanString> ResultanString { get; set; }
    }
    #endregion
}
