/// <summary>
/// Shared enumerations for game mode, login error messages, view state, login provider, table and
/// tile kinds and symbols, plus a page-number callback for horizontal or vertical drag snapping; in
/// E_GAME_TYPE, POSITIVE_OPTION and NEGATIVE_OPTION the trailing MAX equals the count of members
/// before it.
/// </summary>
public enum E_GAME_TYPE
{
    NO_PLAY,
    SINGLE_TUTORIAL,
    SINGLE_CHALLENGE,
    MULTY,
    DEMO,
    MAX
}

public enum E_MESSAGE
{
    NET_ERROR,
    LOGIN_ERROR_FAIL,
    LOGIN_ERROR_CONNECT_CHECK,
    LOGIN_ERROR_NOT_ENOUGH_BET,
    LOGIN_ERROR_IP_NOT_ALLOWED,
    LOGIN_ERROR_ID_NOT_PERMITTED,
    LOGIN_ERROR_BLOCKEN_VERSION,
    LOGIN_ERROR_MISS_VERSION,
    LOGIN_ERROR_AREADY_LOGIN,
}

public enum E_VIEW_STATE
{
    LOBBY,
    SINGLE_GAME,
    MULTI_GAME,
    SHOP,
    CHARACTER,
    NONE,
}

public enum E_LOGIN_TYPE
{
    GUEST = 0,
    FACEBOOK = 1,
    GOOGLE = 2,
}

public enum E_TABLE_TYPE
{
    /// <summary>
    /// MAX is set explicitly to 2 and listed first; GREEN is 901 and PURPLE takes 902 by implicit
    /// increment.
    /// </summary>
    MAX = 2,
    GREEN = 901,
    PURPLE
}

public enum POSITIVE_OPTION
{
    D,
    T,
    F,
    S,
    FL,
    FH,
    SF,
    N2,
    N3,
    MAX
}

public enum NEGATIVE_OPTION
{
    /// <summary>
    /// N2 and N3 here are 0 and 1, the same integers as POSITIVE_OPTION.D and T rather than
    /// POSITIVE_OPTION.N2 (7) and N3 (8), so casting between the two enums does not keep the name.
    /// </summary>
    N2,
    N3,
    MAX
}

public enum E_TILE_TYPE
{
    /// <summary>
    /// Numbering starts at 1000, so WHITE is 1001, STONE 1002 and WOOD 1003.
    /// </summary>
    BLACK = 1000,
    WHITE,
    STONE,
    WOOD
}

public enum SnapDirection { Horizontal, Vertical }
public interface DragSnapperCallback
{
    void SetPageNum(int m_Page);
}

public enum E_MUNI
{
    SUN,
    MOON,
    STAR,
    CLOUD, 
    JOKER,
    NONE,
}
