/*
 * Plays the named sound through AudioManager each time this object's NGUI button is clicked.
 */
using UnityEngine;


public class ButtonAudioPlay : MonoBehaviour
{

    public string audioName;

	// Use this for initialization
	void Start ()
	{
	    UIEventListener.Get(gameObject).onClick += go =>
	    {
	        AudioManager.Instance.PlayAudion(audioName);	      
	    };
	}
	
}
