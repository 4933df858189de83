/// <summary>
/// The main menu's screen that is showing; the menu starts on isMain.
/// </summary>
public enum MainMenuStatus
{
    isMain,
    isStageSelect,
    isLevelSelect,
    isQuit,
    isControlPanel
}
