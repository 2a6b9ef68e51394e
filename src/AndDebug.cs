/*
 * Copies Unity log messages and direct Log calls into a UILabel, keeping the ten most recent
 * lines. Awake subscribes to the log event, and each Log call rebuilds the label text from the
 * stored list.
 */
using UnityEngine;
using System.Collections.Generic;
using Utility;

public class AndDebug  : SingletonMonoBehaviour<AndDebug> {

	
    public UILabel label;

    [HideInInspector]
    public List<string> str = new List<string>();
	void Awake()
    {   
        Application.logMessageReceived += (condition, stackTrace, type) => {
          Log(condition + ": " + type); 
        };
    }

    public static void Log(string adstr)
    {
        // At ten entries the oldest is dropped before the new one is added, so the list never
        // holds more than ten.
        if (Instance.str.Count == 10)
        {
            Instance.str.RemoveAt(0);
        }
        
         Instance.str.Add(adstr);

         Instance.label.text = "";
        for (int i = 0; i < Instance.str.Count; i++)
        {
             Instance.label.text = Instance.label.text + Instance.str[i] + "\n";
        }
        
    }

}
