/*
 * Plays the game's sound effects and music through AudioSources assigned in the inspector, reached
 * through a static instance that is set in Start, so calls made before this component starts find
 * no instance. Every Play method does nothing while GameStateManager.enableSound is off, and
 * several skip when their source is already playing, so repeated calls don't restart them; the
 * stop paths run regardless of the setting. Update mutes the three engine sources every frame once
 * the game state is Finished. PlayFrictionSound and PlayCrashSound share the hitGuardrail flag to
 * order the guardrail sounds.
 */
using UnityEngine;
using System.Collections;

public class SoundManger : MonoBehaviour 
{
    private BikeControlEx _bikeControl;
    public AudioSource clickSound;
    public AudioSource idleEngine;							// The audio source playing the bike's idle engine sound.
    public AudioSource lowEngine;							// The audio source playing the bike's low engine sound.
    public AudioSource highEngine;							// The audio source playing the bike's high engine sound.
    public AudioSource crashSound;
    public AudioSource coinSound;
    public AudioSource startSound;
    public AudioSource countDownSound;
    public AudioSource overtakeSound;
    public AudioSource lowcrashSound;
    public AudioSource frictionSound;
    public AudioSource completeSound;
    public AudioSource sealSound;
    public AudioSource coinCountSound;
    public AudioSource motorBgm;
    public float idleSpeed;									// The approximate speed the bike should be going at idle.
    public float shiftUpSpeed;
    private static SoundManger _instance;
    /// <summary>
    /// False until the first contact of a scrape has played the low-crash sound; reset when
    /// friction stops.
    /// </summary>
    private bool hitGuardrail;

    public static SoundManger instance
    {
        get { return _instance; }
    }
    void Start() {
        _instance = this;
    }

    void Update()
    {
        // While the state is Finished, volumes are forced to zero instead of stopping the sources,
        // and the return skips the rest of Update.
        if (GameStateManager.state == GameState.Finished)
        {
            
                idleEngine.volume = 0;
                lowEngine.volume = 0;
                highEngine.volume = 0;
                return;
            
            
        }
        if (!GameStateManager.enableSound) return;
       

    }

    public void PlayClickSound()
    {
        if (GameStateManager.enableSound)
        {
            this.clickSound.GetComponent<AudioSource>().Play();
        }
    }
    public void PlayMotorMusic()
    {

        // Skipping when the music is already playing keeps repeated calls from restarting it.
        if (!GameStateManager.enableSound || motorBgm.isPlaying)
            return;
        motorBgm.Play();
    }

    public void StopMotorMusic()
    {
        motorBgm.Stop();
    }

    public void PlayCrashSound()
    {
        if (GameStateManager.enableSound)
        {
            // Stop the scrape sound and reset its state before the crash plays; this happens only
            // when sound is enabled.
            PlayFrictionSound(false);
            this.crashSound.GetComponent<AudioSource>().Play();
        }
    }

    public void PlayEatCoinSound()
    {
        if (GameStateManager.enableSound)
        {
            this.coinSound.GetComponent<AudioSource>().Play();
        }
    }

    public void PlayStartSound()
    {
        if (GameStateManager.enableSound)
        {
            this.startSound.GetComponent<AudioSource>().Play();
        }
    }

    public void PlayOvertakeSound()
    {
        if (GameStateManager.enableSound)
        {
            overtakeSound.Play();

        }
    }

    public void PlayLowcrashSound()
    {
        if (GameStateManager.enableSound)
        {
            // Not restarted while playing, so a burst of contacts plays it once.
            if (!lowcrashSound.isPlaying)
                lowcrashSound.Play();
        }
    }

    /// <summary>
    /// With true, the first call plays the low-crash sound, and later calls start the friction
    /// sound whenever it is silent. With false, it stops friction and re-arms the low-crash sound,
    /// even when sound is disabled.
    /// </summary>
    public void PlayFrictionSound(bool play = true)
    {
        if (play)
        {
            if (GameStateManager.enableSound)
            {
                if (frictionSound.isPlaying == false)
                {
                    if (!hitGuardrail)
                    {
                        PlayLowcrashSound();
                        hitGuardrail = true;
                    }
                    else
                    {
                        frictionSound.Play();
                    }
                    
                }
            }
        }
        else
        {
            frictionSound.Stop();
            hitGuardrail = false;
        }
    }

    IEnumerator wait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        hitGuardrail = true;
    }

    public void PlayCompleteSound(bool complete)
    {
        if (GameStateManager.enableSound)
        {
            // Only a successful completion plays a sound; false does nothing.
            if (complete)
            {
                this.completeSound.Play();
            }
        }
    }

    public void PlaySealSound()
    {
        if (GameStateManager.enableSound)
        {
            sealSound.Play();
        }
    }



    /// <summary>
    /// True starts the coin-count sound once if sound is enabled; false stops it regardless.
    /// </summary>
    public void PlayCoinCount(bool play)
    {
        if (play)
        {
            if (GameStateManager.enableSound)
            {
                if (coinCountSound.isPlaying == false)
                {
                    coinCountSound.Play();
                }
            }
        }
        else
        {
            coinCountSound.Stop();
        }
    }

    public void PlayCountDownSound(bool bPlay)
    {
        if (bPlay)
        {
            if (GameStateManager.enableSound)
            {
                if (countDownSound.isPlaying == false)
                {
                    this.countDownSound.Play();
                }
            }
        }
        else
        {
            this.countDownSound.Stop();
        }
    }

    public void SetCountDownVolume(float volume)
    {
        // The null check allows calls when no countdown source is assigned.
        if (countDownSound != null)
        {
            countDownSound.volume = volume;
        }
    }

}
