/*
 * An empty grid cell, tagged with its grid point and whether it belongs to the bag.
 */
using UnityEngine;
using Utility;

public class EmptyBoxUIObj : MonoBehaviour
{
    //记录坐标
    public Vector2Int point;
    public bool isbag;
}
