/*
 * Keeps one persistent audio service that plays one-shot and looping sound effects on four
 * separate effect sources and a single music track with timed fade-in and fade-out. The first read
 * of Instance builds it from a prefab and keeps it across scene loads, and Awake then caches the
 * sources, low-pass filters and their starting volumes that Init restores later. Update drives two
 * timers each frame: it steps the music volume along the current fade, and it counts down the
 * entries that stop a clip from replaying within a short window.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    static SoundManager instance;
    /// <summary>
    /// Checks the field directly, so unlike Instance it never creates the object.
    /// </summary>
    public static bool hasIntance { get { return instance != null; } }
    /// <summary>
    /// Lazily created singleton: Awake runs while the prefab is instantiated, so the cached sources
    /// are ready before this getter returns.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (instance != null)
                return instance;
            
            GameObject prefab = Resources.Load<GameObject>("Singletons/SoundManager");
            instance = (Instantiate(prefab) as GameObject).GetComponent<SoundManager>();
            DontDestroyOnLoad(instance.gameObject);
            instance.gameObject.name = "(self singleton)" + instance.gameObject.name;
            return instance;
        }
    }
    public AudioClip[] preventDestoryArray;
    public GameObject effectObject;
    public GameObject effect2Object;
    public GameObject effect3Object;
    public GameObject steadyEffectObject;
    public GameObject musicObject;
    AudioSource effectAudioSource;
    AudioSource effectCloneSource;
    AudioSource effect3AudioSource;
    AudioSource steadyEffectAudioSource;
    AudioSource musicAudioSource;
    AudioLowPassFilter effectAudioLowPassFilter;
    AudioLowPassFilter effect2AudioLowPassFilter;
    AudioLowPassFilter effect3AudioLowPassFilter;
    AudioLowPassFilter musicAudioLowPassFilter;
    /// <summary>
    /// These two flags gate new playback only; turning effects off leaves sounds that are already
    /// playing untouched.
    /// </summary>
    bool _canPlayEffect = true;
    public bool canPlayEffect { get { return _canPlayEffect; } set { _canPlayEffect = value; } }
    bool _canPlayMusic = true;
    public bool canPlayMusic
    {
        get { return _canPlayMusic; }
        set
        {
            _canPlayMusic = value;
            // Turning music off stops the track at once instead of fading it out.
            if (value == false)
                StopMusic(0);
        }
    }
    /// <summary>
    /// Starting volumes captured in Awake from the inspector-set sources, restored by Init and used
    /// as the full level of each fade.
    /// </summary>
    float effectVolume;
    float steadyEffectVolume;
    float musicDefaultVolume;
    public void StopAllEffectLoop()
    {
        StopEffectLoop();
        StopEffect2Loop();
        StopEffect3Loop();
        StopSteadyEffectLoop();
    }
    public enum MusicVolumeState
    {
        Normal,
        FadeIn,
        FadeOut
    }
    MusicVolumeState musicVolumeState = MusicVolumeState.Normal;
    /// <summary>
    /// Length in seconds of the current music fade, with progress counting the seconds elapsed in
    /// it; both are meaningful only while musicVolumeState is FadeIn or FadeOut.
    /// </summary>
    float fadeTime;
    float progress;
    private void Awake()
    {
        effectAudioSource = effectObject.GetComponent<AudioSource>();
        effectCloneSource = effect2Object.GetComponent<AudioSource>();
        effect3AudioSource = effect3Object.GetComponent<AudioSource>();
        effectAudioLowPassFilter = effectObject.GetComponent<AudioLowPassFilter>();
        effect2AudioLowPassFilter = effect2Object.GetComponent<AudioLowPassFilter>();
        effect3AudioLowPassFilter = effect3Object.GetComponent<AudioLowPassFilter>();
        effectVolume = effectAudioSource.volume;
        steadyEffectAudioSource = steadyEffectObject.GetComponent<AudioSource>();
        steadyEffectVolume = steadyEffectAudioSource.volume;
        musicAudioSource = musicObject.GetComponent<AudioSource>();
        musicAudioLowPassFilter = musicObject.GetComponent<AudioLowPassFilter>();
        musicDefaultVolume = musicAudioSource.volume;
    }
    public float musicVolume { get { return musicAudioSource.volume; } }
    public bool isMusicPlaying { get { return musicAudioSource.isPlaying; } }

    public void Init()
    {
        // Cancels pending Invoke calls on this component, then resets every volume and ends any
        // fade so music and effects return to their Awake levels with filters off.
        CancelInvoke();
        musicVolumeState = MusicVolumeState.Normal;
        effectAudioSource.volume = effectVolume;
        effectCloneSource.volume = effectVolume;
        effect3AudioSource.volume = effectVolume;
        steadyEffectAudioSource.volume = steadyEffectVolume;
        musicAudioSource.volume = musicDefaultVolume;
        SetLowPassFilter(false);
    }
    public void PlayEffect(AudioClip clip)
    {
        if (!canPlayEffect)
            return;
        effectAudioSource.PlayOneShot(clip);
    }
    public void PlayEffectNoOverlap(AudioClip clip, float overlapDefenceTime = 0.5f)
    {
        if (!canPlayEffect)
            return;
        // The check uses the overlapDefenceDataQueue shared with PlayEffect2NoOverlap, so a clip
        // blocked on one source is also blocked on the other until its entry expires in Update.
        foreach (OverlapDefenceData d in overlapDefenceDataQueue)
            if (d.clip == clip)
                return;
        effectAudioSource.PlayOneShot(clip);
        overlapDefenceDataQueue.Add(new OverlapDefenceData(overlapDefenceTime, clip));
    }
    public void PlayEffectLoop(AudioClip clip)
    {
        if (!canPlayEffect || clip == null)
            return;
        effectAudioSource.loop = true;
        effectAudioSource.clip = clip;
        effectAudioSource.Play();
    }
    /// <summary>
    /// Only clears looping, so the current pass plays to its end; the clip stays assigned, which
    /// means PlayAllEffect would restart it unless StopEffect has cleared it.
    /// </summary>
    public void StopEffectLoop()
    {
        effectAudioSource.loop = false;
    }
    public void StopEffect()
    {
        effectAudioSource.Stop();
        effectAudioSource.clip = null;
    }
    public void PlayEffect2(AudioClip clip)
    {
        if (!canPlayEffect)
            return;
        effectCloneSource.PlayOneShot(clip);
    }
    public void PlayEffect2NoOverlap(AudioClip clip, float overlapDefenceTime = 0.5f)
    {
        if (!canPlayEffect)
            return;
        foreach (OverlapDefenceData d in overlapDefenceDataQueue)
            if (d.clip == clip)
                return;
        effectCloneSource.PlayOneShot(clip);
        overlapDefenceDataQueue.Add(new OverlapDefenceData(overlapDefenceTime, clip));
    }
    public void PlayEffect2Loop(AudioClip clip)
    {
        if (!canPlayEffect || clip == null)
            return;
        effectCloneSource.loop = true;
        effectCloneSource.clip = clip;
        effectCloneSource.Play();
    }
    public void StopEffect2Loop()
    {
        effectCloneSource.loop = false;
    }
    public void StopEffect2()
    {
        effectCloneSource.Stop();
        effectCloneSource.clip = null;
    }
    public void PlayMusic()
    {
        musicAudioSource.Play();
    }
    public void PlayEffect3(AudioClip clip)
    {
        if (!canPlayEffect || clip == null)
            return;
        effect3AudioSource.PlayOneShot(clip);
    }
    public void PlayEffect3Loop(AudioClip clip)
    {
        if (!canPlayEffect || clip == null)
            return;
        effect3AudioSource.loop = true;
        effect3AudioSource.clip = clip;
        effect3AudioSource.Play();
    }
    public void StopEffect3Loop()
    {
        effect3AudioSource.loop = false;
    }
    public void StopEffect3()
    {
        effect3AudioSource.Stop();
        effect3AudioSource.clip = null;
    }
    /// <summary>
    /// Restarts only sources that still have a clip assigned, i.e. loops set by the Play*Loop
    /// methods and not cleared by a Stop* call; one-shot sounds leave no clip and are not replayed.
    /// </summary>
    public void PlayAllEffect()
    {
        if (effectAudioSource.clip != null)
            effectAudioSource.Play();
        if (effectCloneSource.clip != null)
            effectCloneSource.Play();
        if (effect3AudioSource.clip != null)
            effect3AudioSource.Play();
        if (steadyEffectAudioSource.clip != null)
            steadyEffectAudioSource.Play();
    }
    public void PlaySteadyEffect(AudioClip clip)
    {
        if (!canPlayEffect)
            return;
        steadyEffectAudioSource.PlayOneShot(clip);
    }
    public void PlaySteadyEffectLoop(AudioClip clip)
    {
        if (!canPlayEffect || clip == null)
            return;
        steadyEffectAudioSource.loop = true;
        steadyEffectAudioSource.clip = clip;
        steadyEffectAudioSource.Play();
    }
    public void PlaySteadyEffect3(AudioClip clip)
    {
        if (!canPlayEffect || clip == null)
            return;
        effect3AudioSource.PlayOneShot(clip);
    }
    public void StopSteadyEffectLoop()
    {
        steadyEffectAudioSource.loop = false;
    }
    public void StopSteadyEffect()
    {
        // Unlike the other Stop methods this keeps the clip, so PlayAllEffect can start the steady
        // loop again.
        steadyEffectAudioSource.Stop();
    }
    public void StopAllEffect()
    {
        StopEffect();
        StopEffect2();
        StopEffect3();
        StopSteadyEffect();
    }
    public void PlayMusic(AudioClip clip, float fadeTime = 0)
    {
        if (canPlayMusic == false)
            return;
        // Asking for the clip that is already playing does nothing unless it is fading out. A
        // running fade-in continues and is not restarted.
        if (musicAudioSource.isPlaying && musicAudioSource.clip == clip && musicVolumeState != MusicVolumeState.FadeOut)
            return;
        // Cancels pending Invoke calls before the new fade state is set.
        CancelInvoke();
        if (fadeTime <= 0)
        {
            musicVolumeState = MusicVolumeState.Normal;
            musicAudioSource.volume = musicDefaultVolume;
        }
        else
        {
            // Starts from silence; Update raises the volume linearly to musicDefaultVolume over
            // fadeTime seconds.
            musicVolumeState = MusicVolumeState.FadeIn;
            this.fadeTime = fadeTime;
            progress = 0;
            musicAudioSource.volume = 0;
        }
        musicAudioSource.clip = clip;
        musicAudioSource.Play();
    }
    public void StopMusic(float fadeTime = 0)
    {
        // A zero or negative fadeTime stops at once. A positive one only arms the fade and Update
        // performs the Stop; calling again during a fade-out keeps the running timer instead of
        // restarting it.
        if (fadeTime <= 0)
        {
            musicVolumeState = MusicVolumeState.Normal;
            musicAudioSource.Stop();
        }
        else
        {
            if (musicVolumeState != MusicVolumeState.FadeOut)
            {
                // Switching from a fade-in also resets progress, so the next frame jumps to
                // musicDefaultVolume and fades down from there.
                musicVolumeState = MusicVolumeState.FadeOut;
                this.fadeTime = fadeTime;
                progress = 0;
            }
        }
    }
    /// <summary>
    /// The steady effect source has no cached filter, so it is not affected here.
    /// </summary>
    public void SetLowPassFilter(bool value)
    {
        effectAudioLowPassFilter.enabled = value;
        effect2AudioLowPassFilter.enabled = value;
        effect3AudioLowPassFilter.enabled = value;
        musicAudioLowPassFilter.enabled = value;
    }
    public void MuteAllEffect(bool value)
    {
        effectAudioSource.mute = value;
        effectCloneSource.mute = value;
        effect3AudioSource.mute = value;
        steadyEffectAudioSource.mute = value;
    }
    public void PauseAllEffect()
    {
        effectAudioSource.Pause();
        effectCloneSource.Pause();
        effect3AudioSource.Pause();
        steadyEffectAudioSource.Pause();
    }
    public void MuteMusic(bool value)
    {
        musicAudioSource.mute = value;
    }
    public void PauseMusic()
    {
        musicAudioSource.Pause();
    }
    /// <summary>
    /// During a fade Update overwrites this volume every frame; it holds only in the Normal state.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        musicAudioSource.volume = volume;
    }
    void Update()
    {
        if (musicVolumeState == MusicVolumeState.FadeIn)
        {
            if (progress < fadeTime)
            {
                // Volume is set from progress before progress advances, so it lags one frame.
                // Example: fadeTime 2 and default 0.8, at progress 1 the volume is 0.4.
                musicAudioSource.volume = musicDefaultVolume * progress / fadeTime;
                progress += Time.deltaTime;
            }
            else
            {
                // Once progress reaches fadeTime the volume snaps to the exact default, hiding any
                // rounding from the last step.
                musicVolumeState = MusicVolumeState.Normal;
                musicAudioSource.volume = musicDefaultVolume;
            }
        }
        else if (musicVolumeState == MusicVolumeState.FadeOut)
        {
            if (progress < fadeTime)
            {
                // Mirror of the fade-in. Example: fadeTime 1 and default 0.5, at progress 0.25 the
                // volume is 0.375.
                musicAudioSource.volume = musicDefaultVolume * (fadeTime - progress) / fadeTime;
                progress += Time.deltaTime;
            }
            else
            {
                musicVolumeState = MusicVolumeState.Normal;
                // The default volume is restored before stopping so the next PlayMusic without a
                // fade starts at full level.
                musicAudioSource.volume = musicDefaultVolume;
                musicAudioSource.Stop();
            }
        }
        if (overlapDefenceDataQueue.Count > 0)
        {
            // Counts down every entry but removes at most one expired entry per frame. The break
            // is required because removing from a List while enumerating it makes the next step of
            // the foreach throw.
            foreach (OverlapDefenceData d in overlapDefenceDataQueue)
            {
                d.remainTime -= Time.deltaTime;
                if (d.remainTime <= 0)
                {
                    overlapDefenceDataQueue.Remove(d);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// One entry per clip that a NoOverlap call just played; remainTime is seconds left before that
    /// clip may play again.
    /// </summary>
    class OverlapDefenceData
    {
        public float remainTime;
        public AudioClip clip;
        public OverlapDefenceData(float overlapDefenceRemainTime, AudioClip clip)
        {
            remainTime = overlapDefenceRemainTime;
            this.clip = clip;
        }
    }
    /// <summary>
    /// Despite the name it is a List scanned linearly; entries are added by the NoOverlap methods
    /// and removed by Update.
    /// </summary>
    List<OverlapDefenceData> overlapDefenceDataQueue = new List<OverlapDefenceData>();
}
