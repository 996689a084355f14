/// <summary>
/// The lobby's choices and the player's saved records, shared between the scenes. The defaults are
/// a new player's save: stage 1, character 1 alone, levels and upgrades 1, no items, records 0.
/// </summary>
public class Global
{
    public static string u_stage_select = "1";      // 1=easy, 2=normal, 3=hard, 4=hell
    public static string u_stage_unlock = "1";      // 열린 가장 높은 스테이지
    public static string u_char01_sel = "1";        // 첫 캐릭터 1~4
    public static string u_char02_sel = "0";        // 두 번째 캐릭터 0=선택X, 1~4
    public static string u_char01_lv = "1";         // 캐릭터별 레벨 1~10
    public static string u_char02_lv = "1";
    public static string u_char03_lv = "1";
    public static string u_char04_lv = "1";
    public static string u_char01_up = "1";         // 캐릭터별 업그레이드 1~10
    public static string u_char02_up = "1";
    public static string u_char03_up = "1";
    public static string u_char04_up = "1";
    public static string u_item01 = "0";            // 태그 아이템
    public static string u_item02 = "0";            // 동전 x2 아이템
    public static string u_score = "0";             // 마지막 판의 점수
    public static string u_gold = "0";              // 보유 금액

    public static string myrecord_score = "0";      // 최고 점수
    public static string myrecord_gold = "0";       // 한 판 최고 금액
    public static string myrecord_play = "0";       // 플레이 횟수
    public static string myrecord_playtime = "0";   // 가장 긴 플레이 시간(초)

    public static string TotalSoundMute = "N";      // "Y"=음소거
    public static float game_speed = 1f;
    public static float game_speed_plus = 0f;
    public static string bonus_stage = "N";
    public static bool ingame_damage = false;

    // Adbrix 이벤트용 횟수
    public static int IGA_AD_Banner = 0;
    public static int IGA_PlayGame1 = 0;
    public static int IGA_PlayGame2 = 0;
    public static int IGA_PlayGame3 = 0;
    public static int IGA_PlayGame4 = 0;
}
