/*
 * Holds the signed-in user's session and profile values in static fields, together with blue and
 * yellow VIP flags and gift states. It also builds VIP sprite names from those flags and a level.
 * No method changes the VIP or gift fields; they are written from outside this class.
 */
using LitJson;

public static class UserManager
{
    public static string sessionKey = string.Empty;
    public static string name = string.Empty;
    public static string headIconUrl = string.Empty;
    public static bool male = true;//true男，否则是女
    public static string openId = null;
    public static int firendMsgCount = 0;

    public static string localDataJson = string.Empty;

    private static int m_counter = 0;
    /// <summary>
    /// Reading counter returns the current value and then adds one: reads give 0, 1, 2, and
    /// assigning 0 restarts the sequence.
    /// </summary>
    public static int counter
    {
        get { return m_counter++; }
        set { m_counter = value; }
    }

    //blue
    public static bool is_blue_vip = false;
    public static int blue_vip_level;
    public static bool is_blue_year_vip = false;
    public static bool is_super_blue_vip = false;
    public static int giftState_blue_lv_gift = 0;
    public static int giftState_blue_first_login = 0;
    public static int giftState_blue_year_vip = 0;
    public static int giftState_super_blue_vip = 0;

    //yellow
    public static bool is_yellow_vip = false;
    public static int yellow_vip_level;
    public static bool is_yellow_year_vip = false;
    public static bool is_super_yellow_vip = false;
    public static int giftState_yellow_lv_gift = 0;
    public static int giftState_yellow_first_login = 0;
    public static int giftState_yellow_year_vip = 0;
    public static int giftState_super_yellow_vip = 0;

    public static void RefreshFriendMsgCount(JsonData p)
    {
        // The count is the sum of the element counts of two JSON arrays: 2 pending energy entries
        // and 3 friend requests give 5.
        firendMsgCount = p["my_wait_to_recieve_energy"].Count;
        firendMsgCount += p["my_recieved_close_friends_requests"].Count;
    }

    //===================================================================================
    /// <summary>
    /// Blue vip图片名
    /// </summary>
    public static string GetBlueVipSpriteNameByLevel(bool isBlueVip, bool isSuperBlueVip, int level)
    {
        // Super VIP wins over plain VIP, so level 5 gives "y_5" when both flags are set; a non-VIP
        // keeps the "n_" prefix and gets "_hui", so level 3 gives "n_3_hui".
        string imageName = "n_";
        string imageNameBack = string.Empty;
        if (isSuperBlueVip)
        {
            imageName = "y_";
        }
        else if (isBlueVip)
        {
            imageName = "n_";
        }
        else
        {
            imageNameBack = "_hui";
        }

        return string.Format("{0}{1}{2}", imageName, level, imageNameBack);
    }

    /// <summary>
    /// Blue 年费图片
    /// </summary>
    public static string GetBlueYearVipSpriteName(bool isYearVip)
    {
        // Gives "year" for a yearly member and "year_hui" otherwise.
        return string.Format("year{0}", isYearVip ? string.Empty : "_hui");
    }
    //===================================================================================

    /// <summary>
    /// Yellow Vip图片名
    /// </summary>
    public static string GetYellowVipSpriteNameByLevel(bool isVip, bool isSuperVip, int level)
    {
        // Same rules with other prefixes: a super VIP at level 4 gives "haohua_4" and a non-VIP at
        // level 2 gives "putong_2_hui".
        string imageName = "putong_";
        string imageNameBack = string.Empty;
        if (isSuperVip)
        {
            imageName = "haohua_";
        }
        else if (isVip)
        {
            imageName = "putong_";
        }
        else 
        {
            imageNameBack = "_hui";
        }

        return string.Format("{0}{1}{2}", imageName, level, imageNameBack);
    }

    /// <summary>
    /// Yellow 年费图片
    /// </summary>
    public static string GetYellowYearVipSpriteName(bool isYearVip)
    {
        return string.Format("year{0}", isYearVip ? string.Empty : "_hui");
    }
}
