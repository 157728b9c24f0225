/// <summary>
/// Carries a symbol's line, lane and its part's layout grid; spawned symbols receive it through
/// SetLevelDataInfo.
/// </summary>
public class LevelDataPositionInfo
{
    public int myPosX;
    public int myPosY;
    public string[,] myLevelData;

    public LevelDataPositionInfo(int myPosX, int myPosY, string[,] myLevelData)
    {
        this.myPosX = myPosX;
        this.myPosY = myPosY;
        this.myLevelData = myLevelData;
    }
}
