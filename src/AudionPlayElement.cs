/*
 * Wraps one AudioSource that AudioManager reuses for successive clips. Play creates the source
 * under the manager on first use and loads the clip data if needed. It then starts playback at
 * once, or through a one-shot timer when a delay is configured. For non-looping clips a second
 * timer calls AudionEnd after the clip length, which clears isPlay and runs the callback set by
 * AddCallBack. StopClip does the same cleanup but drops the callback without running it.
 */
using UnityEngine;
using Utility;

public class AudionPlayElement
{
    public bool isPlay;
    public  AudionSettingConfig.AudionConfig clipConfig;

    public AudioSource source;


    public string clipName;

    private System.Action callBackEnd;

    private Timer timer = null;
    private Timer delayTimer = null;
    public void Play(AudionSettingConfig.AudionConfig config)
    {
        try
        {
            if (config ==null)
            {
                return;
            }
            if (source == null)
            {
                GameObject go = new GameObject("ASC");
                go.transform.SetParent(AudioManager.Instance.transform);

                source = go.AddComponent<AudioSource>();
            }
        
            // If the clip data cannot be loaded, the element ends at once as if playback had
            // finished.
            if (config.audionClip.loadState != AudioDataLoadState.Loaded)
            {
                if (!config.audionClip.LoadAudioData())
                {
                    AudionEnd();
                    return;
                }
            }           
            
            this.clipName = config.audionClip.name;

            // isPlay is set before any delay, so the pool does not hand this element out again
            // while it waits to start.
            isPlay = true;
            clipConfig = config;

            source.playOnAwake = false;
            source.clip = config.audionClip;
            source.loop = config.isLoop;

            if (config.delayTime > 0)
            {
               delayTimer = TimerManager.Instance.AddTimer( config.delayTime ,PlayAudion ,  Timer.TimerType.GameTimeUpdate, 1);

            }
            else
            {
                PlayAudion();   
            }    
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
        }
    }


    public void AddCallBack(System.Action callBackEnd)
    {
        this.callBackEnd = callBackEnd;
    }

    private void PlayAudion()
    {

        try
        {
            if (source.clip ==null)
            {
                return;
            }
            
            this.source.volume = AudioManager.Instance.volume;
            
            this.source.Play();
            
            // Looping clips get no end timer, so isPlay stays true until StopClip is called.
            if (clipConfig.audionClip.length > 0 && !source.loop)
            {
                this.timer = TimerManager.Instance.AddTimer(clipConfig.audionClip.length, AudionEnd,Timer.TimerType.GameTimeUpdate, 1);
            }     
        }
        catch (System.Exception ex)
        {
            Debug.LogError( clipName +" 音效失败" + ex.StackTrace);
        }    
    }

    public void StopClip()
    {
        isPlay = false;

        if (source == null)
        {
            return;
        }

        source.Stop();
          
        TimerManager.Instance.RemoveTimer(delayTimer);
            
        TimerManager.Instance.RemoveTimer(timer);

        callBackEnd = null;
    }


    private void AudionEnd()
    {
        isPlay = false;
        
        if (source == null)
        {
            return;
        }
        
        
        source.Stop();
        TimerManager.Instance.RemoveTimer(delayTimer);
        
        TimerManager.Instance.RemoveTimer(timer);
        if (callBackEnd != null)
        {
            callBackEnd();
        }
       
        callBackEnd = null;
    }

    public void DeleAudio()
    {
        if (source != null)
        {
            GameObject.Destroy(source.gameObject);
        }
    }
}
