/// <summary>
/// Plain record linking a score-area index and tile to a bonus type and bonus line.
/// </summary>
public class BonusPickupData
{
    public int scoreAreaIndex = 0;
    public ScoreAreaTileController scoreAreaTile = null;

    public GlobalReferences.BonusPickupType bonusType = GlobalReferences.BonusPickupType.BonusPickupType_None;
    public GameBoardBonusLines bonusLine = null;
}
