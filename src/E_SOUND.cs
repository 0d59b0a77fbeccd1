/// <summary>
/// Sound identifiers with explicit, contiguous values from 0 to 46, each used once; SND_MAX follows
/// with 47 by implicit increment, which equals the number of real sounds.
/// </summary>
public enum E_SOUND
{
    SND_PAI_CREATE = 0,
    SND_PAI_DROP   = 1,
    SND_PAI_TAKE_OUT = 2,
    SND_MY_TURN = 3,
    SND_5SEC_COUNT = 4,
    SND_ONE_TILE = 5,
    SND_BUTTON = 6,
    SND_LOSE = 7,
    SND_WIN = 8,
    SND_COUNTER = 9,
    SND_EXIT_R = 10,
    SND_OTHER_PLAYER_IN = 11,
    SND_OTHER_PLAYER_OUT = 12,
    SND_TILE_SELECT = 13,
    SND_TILE_UNSELECT = 14,
    SND_EFECT_SUN = 15,
    SND_EFECT_SUN_BG = 16,
    SND_EFECT_MOON = 17,
    SND_EFECT_MOON_BG = 18,
    SND_EFECT_STAR = 19,
    SND_EFECT_STAR_BG = 20,
    SND_EFECT_CLOUD = 21,
    SND_EFECT_CLOUD_BG = 22,
    SND_CHARACTER_BBOBGI_DO = 23,
    SND_CHARACTER_BBOBGI_COMPLETE = 24,
    SND_CHARACTER_SHINY = 25,
    SND_CHARACTER_PROMOTION_COMPLETE = 26,
    SND_CHARACTER_ABSORB = 27,
    SND_CHARACTER_INTENSIFY_DO = 28,
    SND_CHARACTER_INTENSIFY_COMPLETE = 29,
    SND_CHARACTER_EQUIP = 30,
    SND_CHARACTER_UNEQUIP = 31,
    SND_LEVELUP = 32,
    SND_ACHIE = 33,
    SND_READY = 34,
    SND_START = 35,
    SND_ALLPASS = 36,
    SND_ZOOMIN = 37,
    SND_SINGLE = 38,
    SND_PAIR = 39,
    SND_TRIPLE = 40,
    SND_STRAIGHT = 41,
    SND_FLUSH = 42,
    SND_FULLHOUSE = 43,
    SND_FOURCARDS = 44,
    SND_STRAIGHT_FLUSH = 45,
    SND_PASS = 46,
    /// <summary>
    /// SND_MAX is 47, one past SND_PASS; a sound added before it must continue the explicit
    /// numbering without gaps or SND_MAX stops matching the count.
    /// </summary>
    SND_MAX
}
