/*
 * Plays background music and effects from the sounds bundle, caching each clip by SoundName after
 * its first load. Init must run before the other methods, since it adds the listener and both
 * audio sources they use. The saved IsOpenSound setting gates playback.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }
    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    public void Init()
    {
        m_AudioListener = this.gameObject.AddComponent<AudioListener>();
        m_ASBGM = this.gameObject.AddComponent<AudioSource>();
        m_ASEffect = this.gameObject.AddComponent<AudioSource>();
        m_ASBGM.loop = true;
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
    }

    /// <summary>
    /// A clip that is already playing keeps running. A different clip replaces it even when sound
    /// is off. When nothing is playing and sound is off, the clip is only assigned, so the
    /// parameterless PlayBGM can start it later.
    /// </summary>
    public void PlayBGM(SoundName SoundName)
    {
        AudioClip audioClip = null;
        if (!m_ACDic.TryGetValue(SoundName, out audioClip))
        {
            audioClip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, audioClip);
        }

        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == audioClip)
            {
                return;
            }
            m_ASBGM.clip = audioClip;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = audioClip;
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            m_ASBGM.Play();
        }

    }
    /// <summary>
    /// Skipped entirely when sound is off. The clip plays once over whatever is already playing.
    /// </summary>
    public void PlayEffect(SoundName SoundName)
    {
        if (!GameDataManager.IsOpenSound)
        {
            return;
        }
        AudioClip audioClip = null;
        if (!m_ACDic.TryGetValue(SoundName, out audioClip))
        {
            audioClip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, audioClip);
        }
        m_ASBGM.PlayOneShot(audioClip);
    }

    public void PlayBGM()
    {
        if (!GameDataManager.IsOpenSound)
        {
            return;
        }
        m_ASBGM.Play();
    }
    public void PauseBGM()
    {
        m_ASBGM.Pause();
    }
}
