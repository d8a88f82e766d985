/// <summary>
/// Shared constants: the minimum squared swipe length, the level data divider, format strings for
/// level and stage labels, tap button captions, and the key strings for the tutorial flag, saved
/// user info and sound setting.
/// </summary>
public class GameConstant
{
    // 스와이프 입력 최소 거리
    public static readonly float INPUT_THRESHOLD = 0.1f;

    // Level Data 구분자
    public static readonly char DIVIDER = ';';

    public static readonly string STR_LEVEL = "LEVEL {0}";
    public static readonly string STR_LEVEL_CLEAR = "LEVEL {0} COMPLETED!";
    public static readonly string STR_STAGE_CLEAR = "STAGE {0} COMPLETED!";
    public static readonly string STR_TAP_TO_LEVEL = "TAP TO NEXT LEVEL";
    public static readonly string STR_TAP_TO_STAGE = "TAP TO NEXT STAGE";
    public static readonly string STR_TAP_TO_RESTART = "TAP TO RE START";

    public static readonly string KEY_TUTORIAL  = "KEY_TUTO";
    public static readonly string KEY_USER_INFO  = "KEY_USER_INFO";
    public static readonly string KEY_USE_SOUND  = "KEY_USE_SOUND";
}
