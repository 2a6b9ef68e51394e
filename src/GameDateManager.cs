using Utility;

/// <summary>
/// Holds the saved data (loaded on first use) and the current run, and moves the game on a day.
/// </summary>
public class GameDateManager : Singleton<GameDateManager>
{
    private PlayerBasicData _basicData;

    public PlayerBasicData basicData => _basicData ?? (_basicData = new PlayerBasicData());

    public PlayerDateConfig currPlayerDate = new PlayerDateConfig();

    public void DayPass()
    {
        currPlayerDate.DayPass();
        StoryPanel.Instance.DayPass();
        BoxMapManager.Instance.DayRefresh();
    }
}
