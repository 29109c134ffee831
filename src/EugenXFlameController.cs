/*
 * Runs a staged flame attack. StartFire or BeginFire turns on looping particles and hit triggers
 * and lights the first flame object. Update then lights countAtOneTime more flames every interval,
 * shaking the camera and playing the next fire clip each time. Once the last flame is lit, it
 * waits durationTime before stopping the loops and triggers and going idle. StopFire or EndFire
 * ends it early, and Init or Setup set the three timings beforehand.
 */
using UnityEngine;

public class EugenXFlameController : MonoBehaviour
{
    public AudioClip[] fireClipArray;
    public GameObject[] flamesObjectArray;
    public ParticleSystem[] loopParticleArray;
    public HitTrigger[] hitTriggerArray;
    /// <summary>
    /// Defaults used when Init or Setup is never called: a burst every 0.1 s, 4 flames per burst,
    /// 10 s of lingering.
    /// </summary>
    float interval = 0.1f;
    int countAtOneTime = 4;
    float durationTime = 10;
    int flameIndex;
    /// <summary>
    /// Shared by both phases: time since the last burst while firing, and time since the last flame
    /// while waiting.
    /// </summary>
    float timer;
    int fireClipIndex;
    State state;
    public void Init(float flameInterval, int flameCountAtOneTime, float flameDurationTime)
    {
        interval = flameInterval;
        countAtOneTime = flameCountAtOneTime;
        durationTime = flameDurationTime;
    }
    /// <summary>
    /// Lights the flame at flameIndex, then advances the index; it returns false when the flame
    /// just lit was the last. With 5 flames and 4 per burst, StartFire lights #0 and the first
    /// burst lights #1 to #4, where the false return ends firing.
    /// </summary>
    bool ActiveFlame()
    {
        flamesObjectArray[flameIndex++].SetActive(true);

        return flamesObjectArray.Length > flameIndex;
    }
    public void StopFire()
    {
        if (state == State.Idle)
        {
            return;
        }
        StopParticleLoop();
        state = State.Idle;
    }
    void Update()
    {
        if (state == State.Idle)
        {
            return;
        }
        if (state == State.Fire)
        {
            timer += Time.deltaTime;
            if (timer >= interval)
            {
                // Subtracting keeps the leftover time so the cadence does not drift; at most one
                // burst fires per frame even if a long frame spans several intervals.
                timer -= interval;
                SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.3f, 0.017f, true);
                // The clip index keeps counting past the array, so bursts beyond the last clip are
                // silent instead of repeating.
                if (fireClipIndex < fireClipArray.Length)
                {
                    SoundManager.Instance.PlayEffect(fireClipArray[fireClipIndex]);
                }
                fireClipIndex++;
                for (int i = 0; i < countAtOneTime; i++)
                {
                    if (!ActiveFlame())
                    {
                        // Resetting here makes durationTime count from the moment the last flame
                        // lights.
                        timer = 0;
                        state = State.WaitForDispear;
                        break;
                    }
                }
            }
            return;
        }
        if (state == State.WaitForDispear)
        {
            timer += Time.deltaTime;
            if (timer > durationTime)
            {
                StopParticleLoop();
                StopFire();
            }
            return;
        }
    }
    public void StartFire()
    {
        flameIndex = 0;
        timer = 0;
        state = State.Fire;
        // Looping is switched on here and off in StopParticleLoop, so the particles keep emitting
        // for the whole attack.
        for (int i = 0; i < loopParticleArray.Length; i++)
        {
            loopParticleArray[i].loop = true;
        }
        for (int i = 0; i < hitTriggerArray.Length; i++)
        {
            hitTriggerArray[i].canTrigger = true;
        }
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f, 0.017f, true);
        fireClipIndex = 0;
        ActiveFlame();
    }
    /// <summary>
    /// Same as Init.
    /// </summary>
    public void Setup(float flameInterval, int flameCountAtOneTime, float flameDurationTime)
    {
        interval = flameInterval;
        countAtOneTime = flameCountAtOneTime;
        durationTime = flameDurationTime;
    }
    /// <summary>
    /// Same as StartFire.
    /// </summary>
    public void BeginFire()
    {
        flameIndex = 0;
        timer = 0;
        state = State.Fire;
        for (int i = 0; i < loopParticleArray.Length; i++)
        {
            loopParticleArray[i].loop = true;
        }
        for (int i = 0; i < hitTriggerArray.Length; i++)
        {
            hitTriggerArray[i].canTrigger = true;
        }
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.4f, 0.017f, true);
        fireClipIndex = 0;
        ActiveFlame();
    }
    public void EndFire()
    {
        if (state == State.Idle)
        {
            return;
        }
        StopParticleLoop();
        state = State.Idle;
    }
    void StopParticleLoop()
    {
        for (int i = 0; i < loopParticleArray.Length; i++)
        {
            loopParticleArray[i].loop = false;
        }
        for (int i = 0; i < hitTriggerArray.Length; i++)
        {
            hitTriggerArray[i].canTrigger = false;
        }
    }
    enum State { Idle, Fire, WaitForDispear }
}
