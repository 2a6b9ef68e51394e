/*
 * Flies pooled copies of a sprite prefab from a start point to a target. Instances register in a
 * static map by id so they can be looked up elsewhere. ShowAnimation launches count copies. Each
 * copy optionally scatters to a random nearby point first (BoomMove), then follows a curved path
 * with a random duration (StartMove). On arrival it runs the callback and goes back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Utility;

public class RandomMoveControler : MonoBehaviour {
	public enum MoveType { GetTreasure, ElixirGet }


	public int id;
	/// <summary>
	/// x and y are the minimum and maximum length, in seconds, of the scatter phase.
	/// </summary>
	public Vector2 boomrandomTime = new Vector2(0.2f, 0.7f);
	/// <summary>
	/// Half-widths on x and y of the random scatter offset around the start point.
	/// </summary>
	public Vector2 boomRandmRange = new Vector2(0.13f, 0.5f);
	public GameObject obj;
	
	public Transform rootPanel;

	/// <summary>
	/// Minimum and maximum length, in seconds, of the flight phase.
	/// </summary>
	public Vector2 moverandomTime = new Vector2(1, 1);
	/// <summary>
	/// Minimum and maximum sideways shift of the flight curve's control point from the target.
	/// </summary>
	public Vector2 moveRandmPoint = new Vector2(0, 0.22f);
	
	/// <summary>
	/// Copies in flight. poorList holds finished copies ready for reuse.
	/// </summary>
	private List<GameObject> usingList = new List<GameObject>();

	private List<GameObject> poorList = new List<GameObject>();
	
	
	public bool ishaveBoom =false;

	public static Utility.Map<int, RandomMoveControler> map = new Map<int, RandomMoveControler>();

    public AnimationCurve boomCurve;

    public AnimationCurve moveCurve;

    private Vector3 endPoint;

	void Awake()
	{
		// The first instance that wakes with an id keeps it while it lives, and later ones with that
		// id are not registered; one that wakes after it was destroyed takes its place.
		if (map.ContainsKey(id) && map[id] != null)
		{
			return;
		}

		map[id] = this;
	}

    /// <summary>
    /// The target position is read once here, so copies fly to where endTransform was at call time.
    /// action runs once per copy, so it is called count times.
    /// </summary>
    public void ShowAnimation(int count,Vector3 startVector,Transform endTransform,System.Action action ,string spritestr ="")
    {

        Vector3 end = endTransform.position;
		for (int i = 0; i < count; i++)
		{
			Play(rootPanel,startVector, end,action,spritestr);
		}
    }


	void Play(Transform panel,Vector3 startPoint , Vector3 endPoint ,System.Action action , string spritestr)
	{
		 GameObject star =  GetNewObj(panel);
		 // With an empty sprite name, a reused copy keeps the sprite from its previous use.
		 if (spritestr.Length > 0)
		 {
			 star.GetComponent<UISprite>().spriteName = spritestr;
             star.GetComponent<UISprite>().MakePixelPerfect();
		 }

		 star.transform.parent = panel;
		 star.transform.position = startPoint;
		 if (ishaveBoom)
		 {
			 // Coroutines run on StaticUpdater rather than on this component, so disabling this
			 // component does not stop them.
			 StaticUpdater.Instance.StartCoroutine(BoomMove(star ,endPoint , action));
		 }
		 else
		 {
			 StaticUpdater.Instance.StartCoroutine(StartMove(star ,endPoint , action));
		 }
	}

	private GameObject GetNewObj(Transform panel)
	{
		// Takes the oldest pooled copy if there is one. Otherwise it instantiates the prefab under
		// the panel.
		if (poorList.Count > 0)
		{
			GameObject temp = poorList[0];
            poorList.RemoveAt(0);
			usingList.Add(temp);
			return temp;
		}
		else
		{
			GameObject newgo = UnityEngine.Object.Instantiate(obj, panel);
			
			usingList.Add(newgo);
			return newgo;
		}
	}


    IEnumerator BoomMove(GameObject obj ,Vector3 endPoint , System.Action action)
    {
        // With a range of (0.13, 0.5), the scatter offset reaches up to 0.13 on x and 0.5 on y in
        // either direction.
        Vector3 boomEndPoint = obj.transform.position+
                               new  Vector3(Random.Range(-boomRandmRange.x,boomRandmRange.x),
            Random.Range(-boomRandmRange.y, boomRandmRange.y));
        Vector3 boomStartPoint = obj.transform.position;
        
        float currTime = 0;
        float maxTime = Random.Range(boomrandomTime.x, boomrandomTime.y);
        do
        {

            currTime += Time.deltaTime;
            if (currTime > maxTime)
            {
                currTime = maxTime;
            }
            // A curve value of 0 keeps the start position and 1 reaches the scatter point.
            obj.transform.position = (boomEndPoint - boomStartPoint) * boomCurve.Evaluate(currTime / maxTime) +
                                     boomStartPoint;
            yield return 0;
        } while (currTime < maxTime);

        StaticUpdater.Instance.StartCoroutine(StartMove(obj, endPoint, action));
    }


    IEnumerator StartMove(GameObject obj, Vector3 endPoint, System.Action action)
    {
        Vector3 boomEndPoint = obj.transform.position;

        bool isleftorright = false;

        // Only the sign of this random direction's x is used, to choose which side the path bends
        // toward.
        Vector3 nomalVector = new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0).normalized;
        if (nomalVector.x < 0)
        {
            isleftorright = true;
        }
        else
        {
            isleftorright = false;
        }

        float currTime = 0;
        float maxTime = Random.Range(moverandomTime.x, moverandomTime.y);

        // The control point is the target shifted sideways by a random distance in moveRandmPoint.
        // For example, 0.1 puts it 0.1 units left of the target when isleftorright is true.
        Vector3 randPoint = endPoint + Vector3.left * Random.Range(moveRandmPoint.x, moveRandmPoint.y) * (isleftorright ? 1 : -1);


        do
        {
            currTime += Time.deltaTime;
            if (currTime > maxTime)
            {
                currTime = maxTime;
            }

            float rate = moveCurve.Evaluate(currTime / maxTime);
            Vector3 s1 = Vector3.Lerp(boomEndPoint, randPoint, rate);
            Vector3 s2 = Vector3.Lerp(randPoint, endPoint, rate);

            // A lerp between two lerps gives a quadratic Bezier curve. At rate 0.5 the position is
            // 0.25 of the start, 0.5 of randPoint and 0.25 of the target.
            obj.transform.position = Vector3.Lerp(s1, s2, rate);

            yield return 0;
        } while (currTime < maxTime);

        if (action != null)
        {
            action();
        }

        // The copy is parked far away instead of being deactivated before it returns to the pool.
        obj.transform.position = Vector3.one * 10000;

        usingList.Remove(obj);
        poorList.Add(obj);
    }
}
