/*
 * Defines a ScriptableObject asset holding a list of clip entries, each with its clip, start
 * delay, loop flag and lookup name. AudioManager queries the registered assets through
 * GetAudionConfig.
 */
using UnityEngine;
using System.Collections.Generic;


[CreateAssetMenu(menuName =  "AudionSetting/CreateConfig",fileName = "修改此处名字方便归类")]
public class AudionSettingConfig : ScriptableObject
{

    [HideInInspector]
    [SerializeField]
    private List<AudionConfig> configs = new List<AudionConfig>();

    [System.Serializable]
    public class AudionConfig
    {
        //音效名
        public AudioClip audionClip;


        //音效延迟
        public float delayTime = 0;


        public bool isLoop = false ;

        public string describe = "描述这个音效作用";


        public string audionName = "";

        public float max = 1;
    }
    

    /// <summary>
    /// Matches on audionName rather than the clip's own name and skips entries without a clip.
    /// Returns the first match, or null when nothing matches or the list is null.
    /// </summary>
    public AudionConfig GetAudionConfig(string clipName)
    {
        if (configs == null)
        {
            return null;
        }

        for (int i = 0; i < configs.Count; i++)
        {
            if (configs[i].audionClip == null)
            {
                continue;
            }
            
            if (configs[i].audionName == clipName)
            {
                return configs[i];
            }
        }

        return null;
    }
   
}
