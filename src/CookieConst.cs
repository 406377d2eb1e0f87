namespace ProtocolConstants
{
    /// <summary>
    /// Cookie switch of the protocol: the handshake's "use_cookie" turns it on, and then the login and user data
    /// write the session values (fp, ver_num, user_id, cookie_user_id, cookie_login_rand, nick_name) as cookies.
    /// </summary>
    public class CookieConst
    {
        public static bool USE_COOKIE = false;
    }
}
