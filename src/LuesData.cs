/// <summary>
/// Holds a serializable record of five random integers along with a level, a reroll allowance and a
/// flag. Both constructors and Reroll draw the values the same way.
/// </summary>
[System.Serializable]
public class LuesData
{
    public int level;
    [UnityEngine.SerializeField]
    public int[] values;
    public int rerollCount;
    public bool isDouble;

    public static int MAXVALUE = 11;

    public static int MAXREROLL = 3;

    public LuesData()
    {
        Init(-1);
    }
    public LuesData(int level)
    {
        Init(level);
    }
    void Init(int level)
    {
        this.level = level;
        // Unity's integer Random.Range excludes its upper bound, so with MAXVALUE at 11 each value
        // falls between 1 and 10.
        this.values = new int[]{
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE)
        };
        this.rerollCount = MAXREROLL;
        this.isDouble = false;
    }
    public void Reroll()
    {
        // Replaces only the five values. It leaves rerollCount and isDouble for callers to change.
        this.values = new int[]{
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE),
            UnityEngine.Random.Range(1,MAXVALUE)
        };
    }
}
