/// <summary>
/// The events sent through EventManager.
/// </summary>
public enum EventID
{
    PlayerLevelUp,
    PlaceAlter,
    PlayerUseElixir,
    EnemyDie,
    TimePass,
    BoxCollect,
    RecipeAlter
}
