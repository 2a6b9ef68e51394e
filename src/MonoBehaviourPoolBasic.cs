/*
 * Pooled MonoBehaviour base that shows or hides its GameObject when the pool activates or parks
 * it. The particle subclass restarts every cached child ParticleSystem on activation, then checks
 * on each render update whether any is still alive. When none is, it unregisters that check and
 * hands itself back to ObjectPoolManager.
 */
using System;
using UnityEngine;
using Utility;

public class MonoBehaviourPoolBasic : MonoBehaviour, IPoolObject
{
    #region IPoolObject implementation

    public string poolObjName {
        get;
        set;
    }

    public bool isUse {
        get;
        set;
    }

    public virtual void ActiveObj()
    {
        gameObject.SetActive(true);
    }

    public virtual void DestroyObj()
    {

    }

    public virtual void DormancyObj()
    {
        gameObject.SetActive(false);
    }

    public virtual void ResetData()
    {

    }

    /// <summary>
    /// The setter ignores its value; the getter returns this component's transform.
    /// </summary>
    public Transform myTran{
        get{
            return transform;
        }
        set{}
    }

    #endregion
}



public class CALVITRAParticleSystemPoolObject : MonoBehaviourPoolBasic
{
    float m_duration = -1;

    ParticleSystem[] m_particles;
    /// <summary>
    /// Cached on first read, holding only the children active at that moment; later changes to the
    /// hierarchy are not picked up.
    /// </summary>
    public ParticleSystem[] Particles
    {
        get
        {
            if (m_particles == null)
            {
                m_particles = transform.GetComponentsInChildren<ParticleSystem>(false);
            }
            return m_particles;
        }
    }

    Utility.Timer timer;

    /// <summary>
    /// Replay the animation.
    /// </summary>
    [ContextMenu("Replay")]
    public void Replay()
    {
        ResetData();
        this.ActiveObj();
    }

    public override void ResetData()
    {
        try
        {
			// Unity's == also reports a destroyed object as null, so a destroyed effect returns
			// here.
			if (gameObject == null)
			{
				return;
			}

			if (Particles != null) 
			{
				for (int i = 0; i < Particles.Length; i++) 
				{
					Particles [i].Stop ();
					Particles [i].Clear ();
				}
			}
			
        }
        catch (Exception ex)
        {
			UnityEngine.Debug.LogWarning(ex.ToString());
        }
    }

    public override void ActiveObj()
    {
        base.ActiveObj();
        gameObject.SetActive(true);
        for (int i = 0; i < Particles.Length; i++)
        {
            Particles[i].Stop();
            // Stop and Clear before Play make each system, its children included, start from time
            // zero rather than continue an earlier run.
            Particles[i].Clear(true);
            Particles[i].Play(true);
        }
        // Added on every activation. OnDurationUp (before recycling) and DestroyObj remove it
        // through CloseData.
        StaticUpdater.Instance.AddRenderUpdateCallBack(UpdatePool);
    }

    protected virtual void UpdatePool()
    {
        if (IsFinish())
            OnDurationUp();
    }

    /// <summary>
    /// Systems destroyed since caching fail the truthiness test and are skipped. With no systems at
    /// all the result is true, so the object is recycled on its first update.
    /// </summary>
    public bool IsFinish()
    {
        bool isFinish = true;
        for (int i = 0;  i < Particles.Length; i++)
        {
            if (Particles[i] && Particles[i].IsAlive())
            {
                isFinish = false;
                break;
            }
        }
        return isFinish;
    }

    protected virtual void OnDurationUp()
    {


		if (this == null || gameObject == null) 
		{
			return;
		}
        // The update callback is removed before recycling so the pooled object is no longer
        // polled.
        CloseData();
        DeletTime();
        ObjectPoolManager.Instance.Recycle(this);
    }

    void CloseData()
    {
        StaticUpdater.Instance.RemoveRenderUpdateCallBack(UpdatePool);
    }

    public override void DormancyObj()
    {
		if (gameObject == null)
		{
			return;
		}

        // Particles stop emitting but are not cleared before the object is deactivated.
        for (int i = 0; i < Particles.Length; i++)
        {
            Particles[i].Stop();
        }
        gameObject.SetActive(false);
        DeletTime();
    }

    void DeletTime()
    {
        if (timer != null)
        {
            TimerManager.Instance.RemoveTimer(timer);
            timer = null;
        }
    }

    public override void DestroyObj()
    {
        if (gameObject == null)
        {
            return;
        }

        CloseData();
        DeletTime();

        Destroy(gameObject);
    }
}
