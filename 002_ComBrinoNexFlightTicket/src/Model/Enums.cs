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
    Reservation_IOS = 112002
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
    other = 1
}
