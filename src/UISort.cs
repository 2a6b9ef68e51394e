/*
 * Runs in edit mode too and keeps this object's renderer drawn with an NGUI widget: it copies the
 * draw call's sorting order and puts the material's render queue two above the draw call's.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UISort : MonoBehaviour
{

    public UIWidget wiget;

   public Renderer rend;
    void Start()
    {
        rend = gameObject.GetComponent<Renderer>();
    }
    /// <summary>
    /// This starting value makes the first Update apply the order unless the draw call already has
    /// exactly this order and queue.
    /// </summary>
    int lasetSortingOrder = -2555;
    void Update()
    {
        if (wiget == null || wiget.drawCall == null )
            return;
        // Nothing is written while both the cached order and the queue still match, so the
        // material is only changed when the draw call moves.
        if (lasetSortingOrder == wiget.drawCall.sortingOrder && rend.material.renderQueue == wiget.drawCall.renderQueue + 2)
            return;
        rend.sortingOrder = wiget.drawCall.sortingOrder;
        lasetSortingOrder = rend.sortingOrder;
        rend.material.renderQueue = wiget.drawCall.renderQueue + 2;
        
    }
}
