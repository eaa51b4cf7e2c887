namespace NortaTro.Enums
{
    /// <summary>
    /// The server interface a call goes to; APIHelper.SetApiURl turns each into its route.
    /// </summary>
    public enum APIType
    {
        GARDETRASecure,
        GARDETRAMobile,
        SDIAPI,
        GARDETRAMobileSecure,
        GARDETRATimeout,
        GARDETRASecureAsync,
        GARDETRAFile
    }

    /// <summary>
    /// The form an item needs, from its "Form" attribute.
    /// </summary>
    public enum FormEnums
    {
        none,
        form_swing_door,
        form_enersys_serialno,
        form_obrorel_key,
        form_obrorel_lock,
        form_chase_door,
        @default,
        DEFAULT
    }

    public enum DoorTypeFormEnums
    {
        BreakRoom,
        Cash_Office,
        Family_RestRoom,
        OGP_SingleDoor,
        Office,
        Pharmacy,
        RestRoom
    }

    /// <summary>
    /// Keys of UserDictionaryTable rows, written by their name.
    /// </summary>
    public enum CoreUserDictionary
    {
        HomeStore
    }

    /// <summary>
    /// Target of a push notification ("screen" property). The values start at 1, so a name that
    /// does not parse leaves the default, which is none of them.
    /// </summary>
    public enum RedirectScreen
    {
        OrderStatusScreen = 1,
        FavoriteItemScreen = 2,
        FavoriteOrderScreen = 3
    }

    /// <summary>
    /// State of a PDFToHtml run. Completed is 1, so a generator that has not finished is not
    /// Completed.
    /// </summary>
    public enum PDFEnum
    {
        Completed = 1
    }
}
