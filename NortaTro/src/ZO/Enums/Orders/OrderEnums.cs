namespace ZO.Enums.Orders
{
    /// -1 is None and 0 based enums on purpose

    public enum OrderEditEnum
    {
        edit_all = 0,
        add_more_only = 1,
        totally_locked = 2
    }

    /// <summary>
    /// None is -1 so that 0 remains OrderEntry; the member id codes 100 to 102 sit in their own
    /// range, apart from order states 0 to 4.
    /// </summary>
    public enum ApiStatusEnum
    {
        None = -1,
        OrderEntry = 0,
        Approved = 1,
        PrintedOrder = 2,
        Delivered = 3,
        PendingApproval = 4,

        member_main_id = 100,
        member_duplicate_id = 101,
        member_main_or_duplicate_id = 102
    }

    /// <summary>
    /// There is no None here, so an unset value defaults to 0 and reads as failed.
    /// </summary>
    public enum ApiResultEnum
    {
        failed = 0,
        pass = 1,
        farm_inactive = 2,
        no_stock = 3,
        out_of_stock = 4,
        wrong_hash = 5,
        pdf_is_deleted = 6,
        unique_sku_exceeded = 7,
        phone_order_is_closed_for_this_farm = 8,
        
        /// <summary>
        /// Zenrilin Onlineis currentlt closed. Try again later.
        /// </summary>
        zenrilin_online_is_closed = 9,
        not_licensed_for_plans = 10,
    }
    
    /// <summary>
    /// These are codes from the ordering service and the numbering jumps, so a new member needs its
    /// own explicit value.
    /// </summary>
    public enum ApiResultWithApiStatusEnum
    {
        failed = 0,
        pass_and_approved = 1,
        
        pass_but_need_member_api_status_id = 7,
        pass_but_need_email_api_status_id = 8,
        pass_but_need_member_api_status_id_duplicate = 9,
        email_or_member_to_get_api_status_id = 10,
        email_or_member_main_member = 11,
        
        cuttoff_is_passed_later_tomorrow = 12,
        cuttoff_is_passed_tomorrow = 13,
        cuttoff_is_passed_is_not_delivery_day = 14,
        cuttoff_is_passed_is_not_delivery_day_later = 15,
        
        no_stock = 16,
        out_of_stock = 17,
        item_removed_as_disconnected = 18,
        pdf_is_deleted = 19,


        /// <summary>
        /// Message From: ValidateStockForResult
        /// </summary>
        Message25 = 25,
        
        /// <summary>
        /// Already Order.Cancelled or  Order.Approved or Order.Deleted or Order.Inactive
        /// </summary>
        Message26 = 26,

        /// <summary>
        /// Order status cannot be chnage
        /// </summary>
        unique_sku_exceeded = 27,
        /// <summary>
        /// Codes 27 to 30 are ApiResultEnum codes 7 to 10 plus 20, for example 8 becomes 28.
        /// </summary>
        phone_order_is_closed_for_this_farm = 28,
        
        /// <summary>
        /// Zenrilin Onlineis currentlt closed. Try again later.
        /// </summary>
        zenrilin_online_is_closed = 29,

        not_licensed_for_plans = 30,
    }
}
