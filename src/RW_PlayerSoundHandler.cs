/*
 * Routes player sound requests to AudioSources assigned in the inspector. Jump, double-jump and
 * land requests check whether RW_PlayerManager.Player is an RW_Player_BigBurt and play the big or
 * the normal variant. Every other method plays, pauses or stops one fixed source. The stop methods
 * and PlayCoinMagnetLoop check their source for null first. The other play methods call their
 * source directly, so those sources must be assigned before they are used.
 */
using UnityEngine;

public class RW_PlayerSoundHandler : MonoBehaviour 
{
    public AudioSource BurtJumpSound;
    public AudioSource BurtDoubleJumpSound;
    public AudioSource BurtLandSound;
    public AudioSource BigBurtJumpSound;
    public AudioSource BigBurtDoubleJumpSound;
    public AudioSource BigBurtLandSound;
    public AudioSource PowerupWarning;
    public AudioSource PowerupEnd;
    public AudioSource CoinMagnetLoop;
    public AudioSource DestroyerLoop;
    public AudioSource BasketDroidLoop;
    public AudioSource BasketDroidLaunch;
    public AudioSource TransformInSound;
    public AudioSource TransformOutSound;

    public void PlayJumpSound()
    {
        // The type test runs on every call, so a transform between Burt and BigBurt changes the
        // sound from the next jump onward.
        if (RW_PlayerManager.Player is RW_Player_BigBurt){
            BigBurtJumpSound.Play();
        } else {
            BurtJumpSound.Play();
        }
    }
    public void PlayDoubleJumpSound()
    {
        if (RW_PlayerManager.Player is RW_Player_BigBurt){
            BigBurtJumpSound.Play();
        } else {
            BurtDoubleJumpSound.Play();
        }
    }
    public void PlayLandSound()
    {
        if (RW_PlayerManager.Player is RW_Player_BigBurt){
            BigBurtLandSound.Play();
        } else {
            BurtLandSound.Play();
        }
    }


    public void PlayTransformInSound()
    {
        TransformInSound.Play();
    }
    public void PlayTransformOutSound()
    {
        TransformOutSound.Play();
    } 
    public void PlayPowerupWarning()
    {
        PowerupWarning.Play();
    }
    public void PausePowerupWarning()
    {
        PowerupWarning.Pause();
    }
    /// <summary>
    /// The null check lets PlayPowerupEnd and other callers run when no warning source is assigned.
    /// </summary>
    public void StopPowerupWarning()
    {
        if(PowerupWarning != null){
        PowerupWarning.Stop();
        }
    }
    public void PlayPowerupEnd()
    {
        // Stopping the warning first keeps the warning and the end sound from playing over each
        // other.
        StopPowerupWarning();       
        PowerupEnd.Play();
    }
    public void PlayCoinMagnetLoop()
    {
		if(CoinMagnetLoop != null){
        	CoinMagnetLoop.Play();
		}
    }
    public void StopCoinMagnetLoop()
    {
		if(CoinMagnetLoop != null){
        	CoinMagnetLoop.Stop();
		}
    }
    public void PlayDestroyerLoop()
    {
        DestroyerLoop.Play();
    }
    public void StopDestroyerLoop()
    {
		if(DestroyerLoop != null){
			DestroyerLoop.Stop();
		}
    }
    public void PlayBasketDroidLoop()
    {
        BasketDroidLoop.Play();
    }
    public void StopBasketDroidLoop()
    {
		if(BasketDroidLoop != null){
        	BasketDroidLoop.Stop();
		}
    }
    public void PlayBasketDroidLaunch()
    {
        BasketDroidLaunch.Play();
    }
}
