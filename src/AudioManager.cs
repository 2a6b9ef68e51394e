/*
 * Plays sound clips by name through a pool of AudionPlayElement objects, looking each name up in
 * the registered AudionSettingConfig assets. A play request reuses the first element not marked as
 * playing, or adds a new one. That element then builds its AudioSource and timers. Stop calls find
 * an element by the clip name it last played. Volume is stored here and read by each element when
 * its source starts.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    private List<AudionPlayElement> aps = new List<AudionPlayElement>();

    [HideInInspector]
    public float volume = 1;

    [SerializeField]
    public List<AudionSettingConfig> audionSettingConfigs = new List<AudionSettingConfig>();

    public string m_currBGM;

    public string currBGM
    {
        get { return m_currBGM; }
    }

    /// <summary>
    /// Takes the first element whose isPlay is false. Finished elements stay in the list, so the
    /// pool only grows until CloseAllAudio or Dispose clears it.
    /// </summary>
    private AudionPlayElement GetAudionPlayElementForPlay()
    {
        for (int i = 0; i < aps.Count; i++)
        {
            if (aps[i].isPlay == false)
            {
                return aps[i];
            }
        }

        //新建
        var audioMsg = new AudionPlayElement();

        aps.Add(audioMsg);

        return audioMsg;
    }

    /// <summary>
    /// Returns the first element whose stored clipName matches, whether or not it is still playing.
    /// </summary>
    private AudionPlayElement GetAudionPlayElementForName(string clipName)
    {
        for (int i = 0; i < aps.Count; i++)
        {
            if (aps[i].clipName == clipName)
            {
                return aps[i];
            }
        }
        return null;
        
    }

    /// <summary>
    /// Stops and destroys each pooled source, then empties the pool so later plays create new
    /// elements.
    /// </summary>
    public void CloseAllAudio()
    {
        for (int i = 0; i < aps.Count; i++)
        {
            aps[i].StopClip();
            aps[i].DeleAudio();
        }
        aps.Clear();
    }


    /// <summary>
    /// Configs are keyed by asset name, so adding one whose name is already present does nothing.
    /// </summary>
    public void AddAudionSettingConfig(AudionSettingConfig setting)
    {

        for (int i = 0; i < audionSettingConfigs.Count; i++)
        {
            if (audionSettingConfigs[i].name ==setting.name)
            {
                return;
            }
        }
        
        audionSettingConfigs.Add(setting);

    }

    public void RemoveAudionSettingConfig(AudionSettingConfig setting)
    {

        for (int i = 0; i < audionSettingConfigs.Count; i++)
        {
            if (audionSettingConfigs[i].name ==setting.name)
            {
                audionSettingConfigs.RemoveAt(i);
                 return;
            }
        }
    }

    /// <summary>
    /// Searches the configs in list order and returns the first match that has a clip. When none is
    /// found it warns and returns null, and AudionPlayElement.Play then returns without playing.
    /// </summary>
    private AudionSettingConfig.AudionConfig GetAudionConfig(string clipName)
    {
        for (int i = 0; i < audionSettingConfigs.Count; i++)
        {
            var c = audionSettingConfigs[i].GetAudionConfig(clipName);

            if (c != null && c.audionClip != null)
            {
                return c;
            }
        }

        Debug.LogWarning("没有配置这个音效：" + clipName);

        return null;
    }

    /// <summary>
    /// Only elements that are playing get the new volume now. Others pick up the stored value when
    /// they next start.
    /// </summary>
    public void SetVolume(float volume)
    {
        this.volume = volume;

        for (int i = 0; i < aps.Count; ++i)
        {
            if (aps[i].isPlay)
            {
                aps[i].source.volume = volume;
            }
        }
    }


    public void StopAudion()
    {
    }

    public void StopAudion(string clipName)
    {
        AudionPlayElement apc = GetAudionPlayElementForName(clipName);
        if (apc != null)
        {
            apc.StopClip();
        }
    }

    public void StopBGM(string clipName)
    {
        AudionPlayElement apc = GetAudionPlayElementForName(clipName);
        if (apc != null)
        {
            apc.StopClip();
        }
    }


    /// <summary>
    /// Records the name so StopBgm can stop it later. Playback itself is the same as PlayAudion.
    /// </summary>
    public AudionPlayElement PlayBGM(string clipName)
    {
        m_currBGM = clipName;
        return PlayBGMAudion(clipName);
    }

    private AudionPlayElement PlayBGMAudion(string clipName)
    {
        AudionPlayElement apc = GetAudionPlayElementForPlay();

        apc.Play(GetAudionConfig(clipName));

        return apc;
    }

    public AudionPlayElement PlayAudion(string clipName)
    {
        AudionPlayElement apc = GetAudionPlayElementForPlay();

        apc.Play(GetAudionConfig(clipName));

        return apc;
    }

    /// <summary>
    /// With isOverride, an element that last played this name is stopped and reused, so repeated
    /// calls restart one copy instead of stacking several. Without it, each call may take a
    /// separate element.
    /// </summary>
    public AudionPlayElement PlayAudion(string clipName, bool isOverride)
    {
        if (!isOverride)
        {
            return PlayAudion(clipName);
        }

        var apc = GetAudionPlayElementForName(clipName);

        if (apc != null)
        {
            apc.StopClip();
        }
        else
        {
            apc = GetAudionPlayElementForPlay();
        }

        apc.Play(GetAudionConfig(clipName));

        return apc;
    }

    /// <summary>
    /// Stops the element found for the last name passed to PlayBGM. Nothing happens if no element
    /// matches.
    /// </summary>
    public void StopBgm()
    {
        StopAudion(currBGM);
    }

    public void StopSound()
    {
    }

    public void RecoverSound()
    {
    }


    /// <summary>
    /// Destroys each element's source GameObject and empties both lists before the base singleton
    /// cleanup.
    /// </summary>
    public override void Dispose()
    {
        for (int i =0 ;i < aps.Count ; i++)
        {   
            aps[i].DeleAudio();
        }

        aps.Clear();
        
        audionSettingConfigs.Clear();
        base.Dispose();
    }
}
