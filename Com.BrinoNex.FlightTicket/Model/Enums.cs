using System;

/// <summary>
/// 專案代號
/// </summary>
public enum EnumProductNumber
{
    /// <summary>
    /// 機票訂位服務(代訂、自訂) Android (機票APP)
    /// </summary>
    Reservation_Android = 112001,
    /// <summary>
    /// 機票訂位服務(代訂、自訂) iOS (機票APP)
    /// </summary>
    Reservation_IOS = 112002,
    // 以下皆指本 Android 機票 APP：兩處版本檢查須回同一版本，Banner/活動 會以其他名稱重新查回同一筆
    MUTUAL = Reservation_Android,                    // 中斷公告、啟動時版本檢查
    AndroidFliht = Reservation_Android,              // 「更多」頁版本檢查
    飛機票服務平台_行動應用 = Reservation_Android,   // 首頁活動、Banner、推薦APP
    Button4_ActivityPromotion = Reservation_Android, // 會員服務頁重查活動
    空機票 = Reservation_Android,                    // 點擊 Banner 時重查 Banner、活動
    初版機票 = Reservation_Android,                  // 訂位完成頁 Banner、活動
    Itm_TktExchangeOrder = Reservation_Android,      // 訂單明細頁 Banner、活動
    ProductFlight = Reservation_Android              // 付款方式文字
}

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// Geographic grouping level used to sort places.
    /// </summary>
    public enum GeoTypes
    {
        Content,
        Country
    }


    /// <summary>
    /// How a break notice closes: leave, continue, or ask with confirm and cancel.
    /// </summary>
    public enum BreakNoticeType { WillGoOut, WillContinue, WithConfirmAndCancel }

    /// <summary>
    /// Banner.Type：0 開啟 OpenURL，其他為活動
    /// </summary>
    public enum BannerType { OpenURL = 0, Promotion = 1 }




    public enum MemberStatus
    {
        None = 0,
        Succss = 1,
        InputError = 2,
        PasswordError = 3,
        EmailValidate = 4,
        PasswordInvalid = 5,
        PasswordEdit = 6
    }

    
    


    /// <summary>
    /// PLATFORMID
    /// </summary>
    public enum PlatformID
    {
        /// <summary>
        /// The values match System.PlatformID members of the same name, so keep the numbers stable.
        /// </summary>
        Win32S = 0,
        Win32Windows = 1,
        Win32NT = 2,
        WinCE = 3,
        Unix = 4,
        Xbox = 5,
        MacOSX = 6
    }
}

/// <summary>
/// Picks which encryption key to use.
/// </summary>
public enum EnumEncryptKeyselector : int
{
    message = 0,
    other = 1,
    APP = 2,      // EncryptKey_1
    Internal = 3, // EncryptKey_2
    // 其他皆用內部金鑰 (EncryptHelper："EncryptKey_1:APP 其他:內部")
    Member = Internal,
    PhoneNumber = Internal,
    KeyOne = Internal,
    New = Internal,
    AesReCaptch = Internal
}

/// <summary>
/// BreakNotice.BreakNoticeType 的值：確認後離開、確認後繼續、強制更新(退出/前往)、建議更新(前往/忽略)
/// </summary>
public enum EnumBreakNoticeType { Notice = 0, OnlyConfirm = 1, ForceToUpdate = 2, DefaultUpdate = 3 }

/// <summary>
/// 產品控制文字的主題ID
/// </summary>
public enum EnumProductControlPages { OrderPayment = 2 }
