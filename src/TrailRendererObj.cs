/*
 * A pooled trail that travels through a list of grid points. StartMove places it on the start
 * point and clears old trail, then Move glides segment by segment, switching to each reached
 * point's color. After the end callback it returns itself to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class TrailRendererObj : MonoBehaviourPoolBasic
{
    public TrailRenderer tr;

    /// <summary>
    /// Segment time and grid come from BoxMapManager on every read.
    /// </summary>
    public float moveTime => BoxMapManager.Instance.cbaS.movetime;
    UIGrid grid => BoxMapManager.Instance.equipmentPanel.equipGrid;

    public void SetColor(int id)
    {
        SetColor(GlobleHelper.GetColor(id));
    }

    public void SetColor(Color color)
    {
        tr.startColor = color;
        tr.endColor = color;
    }

    private Vector3 GetLocalPoint(Vector2Int p)
    {
        // Grid cells to local space: with 100-unit cells, (2, 3) becomes (200, 300).
        return new Vector3(grid.cellWidth * p.x, grid.cellHeight * p.y);
    }
    /// <summary>
    /// 开始运动
    /// </summary>
    /// <param name="types">定点类型</param>
    /// <param name="points">运动点</param>
    /// <param name="startCrossStep">开始index</param>
    /// <param name="endAction">回调</param>
    public void StartMove(List<BoxType> types, List<Vector2Int> points, int startCrossStep, System.Action endAction)
    {
        SetColor((int)types[startCrossStep]);
        this.myTran.localPosition = GetLocalPoint(points[startCrossStep]);
        // Clears the trail after the jump, so no streak from the previous pooled position remains.
        tr.Clear();
        StartCoroutine(Move(types, points, startCrossStep, endAction));
    }

    public IEnumerator Move(List<BoxType> types, List<Vector2Int> points,  int startCrossStep, System.Action endAction)
    {
       Vector3 start;

        for (int i = 1 + startCrossStep; i < points.Count; i++)
        {
            // Each segment starts from where the last one ended.
            start = transform.localPosition;
            Vector3 end = GetLocalPoint(points[i]);
            float time = 0;

            while (true)
            {
                time += Time.deltaTime;
                // Clamp01 stops the step exactly on the end point when the last frame overshoots
                // moveTime.
                this.myTran.localPosition = (end - start) * Mathf.Clamp01(time / moveTime) + start;
                if (time >= moveTime)
                    break;
                yield return 0;
            }

            SetColor((int)types[i]);
        }
        endAction?.Invoke();
        // The delay, 1.1 times the trail lifetime, lets the tail fade before recycling.
        TimerManager.Instance.AddTimer(tr.time * 1.1f, () => { ObjectPoolManager.Instance.Recycle(this); });

    }
}
