/*
 * Draws one pie slice whose size is the texture's fillAmount. When priorObj is set, the slice is
 * rotated by 360 degrees times priorObj's fill, so a fill of 0.25 gives 90 degrees.
 */
using UnityEngine;

public class FollowRound : MonoBehaviour {

    public UITexture priorObj;
	public UITexture currTexture;

	
    public void InitObj(Color color)
    {
        currTexture.color = color;
    }

    public void Refresh(float r)
    {
        if (priorObj != null)
        {
            float v = priorObj.fillAmount;
            if (float.IsNaN(v))
            {
                v = 0;
            }
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 * v));
        }
       
        currTexture.fillAmount = r;
    }
}
