/// <summary>
/// The arrows the HUD shows in the tutorial lessons.
/// </summary>
public enum TutorialArrowsOptions
{
    LeftArrow,
    RightArrow,
    FrontArrow,
    BackArrow,
    BonusMeterArrow
}
