/// <summary>
/// The top-level screens CUIManager registers. NONE is the default: no screen was opened last.
/// </summary>
public enum UI_STATE
{
    NONE = 0,
    MAIN_MENU = 1,
    PLAY = 2,
    GAME_RESULT = 3,
    UPGRADE = 4,
    OPTION = 5,
    POPUP_EXIT = 6,
    CONTINUE = 7,
    POPUP_JUMP = 8,
    COIN = 9,
    POPUP_NOT_ENOUGH_COIN = 10,
    LOADING = 11,
    POPUP_UPLOAD = 12,
    POPUP_DOWNLOAD = 13,
    MORE_GAME = 14,
    INAPP_SHOP = 15,
    POPUP_BUY = 16,
}
