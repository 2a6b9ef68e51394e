/*
 * Gives the child renderers of this object the same sorting order as the widget's NGUI draw call,
 * and a render queue one slot (plus addQue) after it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderDepthSetting : MonoBehaviour {


	public UIWidget widget;

	public bool onShot = true;

	Renderer[] rends;
	public int addQue = 0;
	void Start ()
	{
		rends = transform.GetComponentsInChildren<Renderer>(true);
		
		SetQue();
	}

	 
	public void SetQue()
	{
		if (widget == null || widget.drawCall == null)
		{
			return;
		}
		
		for (int i = 0; i < rends.Length; i++)
			{
				// Outside play mode the shared material is changed, so no material instances are
				// created in the editor. In play mode each renderer's own material is changed.
				if (!Application.isPlaying)
				{
					if (rends[i].sharedMaterial != null)
					{
						rends[i].sortingOrder = widget.drawCall.sortingOrder;
						rends[i].sharedMaterial.renderQueue = widget.drawCall.renderQueue + 1 + addQue;
					}
				}

				else
				{
					if (rends[i].material != null)
					{
						rends[i].sortingOrder = widget.drawCall.sortingOrder;
						rends[i].material.renderQueue = widget.drawCall.renderQueue + 1 + addQue;
					}
				}
			}
	
	}

	// Update is called once per frame
	void Update ()
	{
		// While onShot is set, the order is reapplied every frame.
		if (onShot)
		{
			SetQue();
		}
	}
}
