/*
 * Assigns fixed integer codes to named operations in methodNames and to the modules they sit under
 * in moduleNames. Every member states its own value, so a code stays the same when members are
 * added, removed or reordered. Many methodNames members begin with a moduleNames member and an
 * underscore, such as Login_Pageload under Login. The two enums are tied only by these names, not
 * by their numbers.
 */
namespace GARDETRA.Jalvavia.API.constants
{
    /// <summary>
    /// Values 1 to 116 follow declaration order one by one; after that numbers are skipped and no
    /// longer follow the order of the list, yet every value in the enum is distinct, so each number
    /// maps back to exactly one name.
    /// </summary>
    public enum methodNames
    {
        /// <summary>
        /// No member is 0, so default(methodNames), the value of an unassigned field of this type,
        /// has no name and prints as "0".
        /// </summary>
        Login_Pageload = 1,
        Login_TokenUpdate = 2,
        /// <summary>
        /// The prefix matches moduleNames.ShoppingCart, but the numbers differ: this member is 3,
        /// that module is 2.
        /// </summary>
        ShoppingCart_Pageload = 3,
        Menu_BindUserMenu = 4,
        Homepage_Pageload = 5,
        OrderStatus_PageLoad = 6,
        FavOrder_Pageload = 7,
        OrderStatus_RetrieveOrderData = 8,
        FavOrder_RemoveFavOrder = 9,
        FavOrder_ReorderItems = 10,
        ShoppingCart_UpdateUserDesp = 11,
        ShoppingCart_btnSubmitNot_Click = 12,
        ShoppingCart_UpdateDueDate = 13,
        ShoppingCart_WriteToCartTable = 14,
        ShoppingCart_UpdateCatalog = 15,
        ShoppingCart_UpdateQtyValue = 16,
        ShoppingCart_UpdateUserEmp = 17,
        ShoppingCart_UpdateMexicanFields = 18,
        ShoppingCart_DeleteFromUserCart = 19,
        OrderStatus_ExportToExcel = 20,
        NonCatalog_PageLoad = 21,
        NonCatalog_CheckCatalog_Click = 22,
        NonCatalog_AttachFiles = 23,
        NonCatalog_DownloadFile = 24,
        NonCatalog_RemoveFile = 25,
        /// <summary>
        /// Parsing by name is case-sensitive by default, so this exact mixed-case spelling is
        /// needed unless ignoreCase is set.
        /// </summary>
        ShoppingCart_UpdateLineItemBYOrderDetails = 26,
        OrderStatus_ApprovalHistory = 27,
        ShoppingCart_AttachFiles = 28,
        ShoppingCart_DownloadFile = 29,
        ShoppingCart_RemoveFile = 30,
        NonCatalog_SaveNonCatalogEntry = 31,
        NonCatalog_QuickItemCheck = 32,
        NonCatalog_getcpdata = 33,
        TermsnConditionAccept = 34,
        Searchpage_Page_Load = 35,
        NonCatalog_SubmitQuickEntry = 36,
        Menu_GetMasterData = 37,
        ShoppingCart_GetAddToFavItemDetails = 38,
        ShoppingCart_updateFavs = 39,
        ShoppingCart_BtnSubmit_Click = 40,
        ShoppingCart_CartConfirmFile = 41,
        ShoppingCart_SubmitQuickEntry = 42,
        Menu_AddFavItemtoCart = 43,
        Menu_GetEnvironmentDetails = 44,
        Menu_GetCurrentFavPage = 45,
        Menu_InsertFavPage = 46,
        Menu_DeleteFavPage = 47,
        Menu_SearchSuggestions = 48,
        Punchout_PageLoad = 49,
        Punchout_LogoClick = 50,
        OrderStatus_ShipTo = 51,
        Shopredirect_AddPunchoutDatatoCart = 52,
        Mobile_GetConfigurations = 53,
        OrderApproval_PageLoad = 54,        // Order Approval
        UserProfile_Page_Load = 55,         //User Profile
        UserProfile_radioUserType_SelectedIndexChanged = 56,
        UserProfile_rcbdropSelectUser_SelectedIndexChanged = 57,
        UserProfile_MainvndrID_TextChanged = 58,
        UserProfile_MultiSiteChk_CheckedChanged = 59,
        UserProfile_btnSave_Click = 60,
        UserProfile_tbStripUserDetails_TabClick = 61,
        UserProfile_ddlGardeTraUsers_SelectedIndexChanged = 62,
        UserProfile_btnSetBudAppr_Click = 63,
        UserProfile_btnSetReqAppr_Click = 64,
        UserProfile_btnSubmit_Click = 65,
        UserProfile_btnSubmitReqAppr_Click = 66,
        UserProfile_btnOrdStatEmailSubmit_Click = 67,
        UserProfile_btnSubmitPrefs_Click = 68,
        UserProfile_btnGribSubmit_Click = 69,
        UserProfile_btnZuseSubmit_Click = 70,
        UserProfile_btnTangoAddOtherUser_Click = 71,
        UserProfile_rblType_SelectedIndexChanged = 72,
        UserProfile_ddlUserRole_SelectedIndexChanged = 73,
        UserProfile_btnUserAccessSave_Click = 74,
        UserProfile_btnActivateAccount_Click = 75,
        UserProfile_btnInactivateAccount_Click = 76,
        UserProfile_btnEmplActivateAccount_Click = 77,
        UserProfile_btnEmplInactivateAccount_Click = 78,
        UserNotification_PagLoad = 79,                                     // UserNotification
        UserNotification_imgArchive_Command = 80,
        UserNotification_FileDownload = 81,
        OrderApproval_ExportToExcel = 82,
        UserNotification_NotifyDetail = 83,
        OrderApproval_ApproveHeaderOrder = 84,
        OrderApproval_DeclineHeaderOrder = 85,
        ItemDetailNew_Page_Load = 86,
        ItemDetailNew_gardetraTabStrip_TabClick = 87,
        ItemDetailNew_imgBtnAddToCart_Click = 88,
        ForgotPassword_CustomValidator2_ServerValidate = 89,     //ForgotPassword
        ChangePassword_btn_Update_Pwd_Click = 90,   // ChangePassword
        WaitingRequestorApproval_Pageload = 91,     // WaitingRequestorApproval
        WaitingRequestorApproval_ExportToExcel = 92,    // WaitingRequestorApproval
        FavItemMaintenance_PageLoad = 93,
        FavItemMaintenance_UpdateFavItem = 94,
        FavItemMaintenance_DeleteFavItem = 95,
        OrderStatus_OrderDetail = 96,
        FavItemMaintenance_txtid_TextChanged = 97,
        FavItemMaintenance_InsertFavItem = 98,
        RequestorApproval_PageLoad = 99,
        RequestorApproval_ApproveClickEvent = 100,
        OrderStatus_btnSavePrefs_Click = 101,
        OrderStatus_ReorderItems = 102,
        RequestorApproval_ApproveSingleLineClickEvent = 103,
        RequestorApproval_DeclineClickEvent = 104,
        RequestorApproval_DeclineSingleLineClickEvent = 105,
        OrderStatus_PoDetails = 106,
        Searchpage_AddToCart_Click = 107,
        Searchpage_ProductCatalog = 108,
        ShoppingCart_UpdateLineLevelItem = 109,
        ShoppingCart_UpdateFieldLevelItem = 110,
        /// <summary>
        /// Unlike the members around it, this name has no module prefix before an underscore.
        /// </summary>
        AddNonCatalogFavItem = 111,
        Mobile_SubmitOrder = 112,
        TermsnConditionAccept_Click = 113,
        Mobile_FileUpload = 114,
        MobileLogin = 115,
        ShoppingCart_ClearUserCart = 116,
        /// <summary>
        /// 117 is skipped, so (methodNames)117 is a value with no name and Enum.IsDefined reports
        /// false for it.
        /// </summary>
        Shopredirect_ReturnPunchoutXMLContents = 118,
        Shopredirect_AddPunchoutDatatoCartWithXML = 119,
        ServiceChannel_GetStoreData = 120,                     // Service Channel
        SupplierOrderEntry_PageLoad = 121,
        InsertSupplier_Entry = 122,
        Pickup_Vendor = 123,                              ////Pass through auth
        PassThroughAuthe_PassAutheInitialize = 124,    // Pass through auth
        GetOrderNum = 125,
        StoreRefreshDatetime = 126,

        GetSupplierManufacture = 127,                      // Supplier InCall
        GetBOM = 128,
        GetReferenceSiteList = 129,
        GetTradeCategoryList = 130,

        GetQuavarixAvailability = 131,                 //// Warehouse Avail
        GetPickingOrders = 132,
        UploadPickupOrder = 133,
        GetShipto = 134,
        GetStoreDataAsync = 135,

        ReceivingPageLoad = 136,                          ////Receiving
        getPODetails = 137,
        submitReceiving = 138,

        Token_Delete = 139,                                 ////Token
        GetWarehouseAvailablity = 140,          ////Punchout
        InsertLogsExeption = 141,                      //// Logs Insertion
        GetReqApprovalCount = 142,                   //// Navigation Count
        RequestorApproval_DeclineReason = 143,      ////requestor decline approval
        ShoppingCart_DeleteFavItem = 144,
        Saml_Request = 145,
        ShoppingCart_ZipCodeLatLong = 146,
        CycleCount_PageLoad = 147,
        CycleCount_UpdateQuantity = 148,
        ItemHasForm = 149,
        /// <summary>
        /// 150 is also skipped, between CycleCount_PageLoad at 149 and this member.
        /// </summary>
        CycleCount_CountedPageLoad = 151,
        GetFormDropDownValues = 152,
        /// <summary>
        /// From here the numbers jump, 152 to 172 to 213, and a new member needs a number checked
        /// against all those in use: C# accepts a repeated value without error, and two names would
        /// then share one code.
        /// </summary>
        GetEncryptedCredentials = 172,
        CancelRequest = 213,
        SendOSCTicket = 225,
        GetRecommendedItems = 228, // Recomendations
        ShareFavItem = 243,
        ShareFavOrder = 246,
        UpdateFavorder = 251,  // for Favorite ASN
        GetSwingFormDetails = 253,
        SendAnalytics = 254,
        UploadAlternativeItemImage = 255,
        GetFavPageData = 256,
        DeleteMultipleFavItems = 259,
        DeleteMultipleFavorder = 261,  // For delete muliple order at a time.
        GetAlternateApproval = 266,
        OrderEntryPageLoad = 270,
        CreateNew_Click = 271,
        GetSupplierPODetails = 273,
        Retrieve_HeaderData = 277,// OrderStatus
        OrderStatus_LineLevelSP = 278, // OrderStatus
        ShoppingCart_RatingSubmission = 284, // for Rating
        /// <summary>
        /// Listed after 284 yet numbered 279; the stated number, not the position, decides the
        /// value, so sorting or moving these lines keeps every code the same.
        /// </summary>
        GetHallLocations = 279, // for Hall location
        GetPostalHallLocations = 285,// Based on postal code getting Hall Location info
        CheckThirdPatryID = 289, // for third party check
        Searchpage_dynamicFormClick = 290, // for Swing and Duplicate
        ApproveOrDeclineOrder = 298,
        WaitingReq_UpdateDeclineReason = 299,
        ShowListOfAsset = 302,
        MakePickupToDelivered = 303,
        OrderApprovalLine_PageLoad = 311,// for line level orderapporval page
        AlternatePart_PageLoad = 312, //Alternate Part Popup
        CreateShippingLabel = 314,
        GetCoreRetunDetails = 315,
        /// <summary>
        /// Like every member here, Reprint can be parsed from its name, so
        /// Enum.Parse(typeof(methodNames), "Reprint") yields 316.
        /// </summary>
        Reprint=316,
        Mutli_Attach_For_Form = 328,
        JalvaviaNonCatalog_SaveNonCatalogEntry = 333,
        /// <summary>
        /// The JalvaviaNonCatalog members are out of order: 333, 332, 335, 334, 336. The enum
        /// values are what count, not their position in the list.
        /// </summary>
        JalvaviaNonCatalog_Page_Load = 332,
        JalvaviaNonCatalog_submitOrder = 335,
        JalvaviaNonCatalog_removecartItem = 334,
        /// <summary>
        /// 336 is the highest value, so a new member takes 337 or above; one more than the member
        /// listed just above, 334, would give 335, which JalvaviaNonCatalog_submitOrder already
        /// holds.
        /// </summary>
        JalvaviaNonCatalog_UpdateLineLevelItem = 336
    }

    /// <summary>
    /// Numbers 1 to 25 run in order; the rest jump to 52, 56, 58, 60 and 69, and all values are
    /// distinct.
    /// </summary>
    public enum moduleNames
    {
        /// <summary>
        /// Both enums begin at 1, so comparing across them by casting to int matches unrelated
        /// members: (int)moduleNames.ShoppingCart and (int)methodNames.Login_TokenUpdate are both
        /// 2.
        /// </summary>
        Login = 1,
        ShoppingCart = 2,
        Menu = 3,
        Homepage = 4,
        OrderStatus = 5,
        FavOrder = 6,
        NonCatalog = 7,
        Searchpage = 8,
        Punchout = 9,
        Shopredirect = 10,
        /// <summary>
        /// Module 11 pairs by name with Mobile_GetConfigurations at 53, Mobile_SubmitOrder at 112
        /// and Mobile_FileUpload at 114 in methodNames.
        /// </summary>
        Mobile = 11,
        OrderApproval = 12,
        UserProfile = 13,
        UserNotification = 14,
        ItemDetailNew = 15,
        ForgotPassword = 16,
        ChangePassword = 17,
        WaitingRequestorApproval = 18,
        FavItemMaintenance = 19,
        RequestorApproval = 20,
        PassThroughAuthe = 21,
        /// <summary>
        /// This has the same name as methodNames.GetQuavarixAvailability, but it is a separate enum
        /// with a different value (22 here, 131 there).
        /// </summary>
        GetQuavarixAvailability = 22,    //Warehouse availability
        SupplierInCall = 23,
        ServiceChannel = 24,
        WarehouseAvailability = 25,
        /// <summary>
        /// Numbers 26 to 51 have no member, so casting any of them gives an unnamed moduleNames
        /// value.
        /// </summary>
        UserAnalytics = 52,   // For user analytics
        FavPage = 56, // For add fav page
        OrderEntry = 58, // Supplier order entry
        TechValut = 60,
        /// <summary>
        /// Shares its name with the prefix of the methodNames members numbered 332 to 336.
        /// </summary>
        JalvaviaNonCatalog = 69
    }
}
