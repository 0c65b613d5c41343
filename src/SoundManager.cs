/*
 * Plays background music and sound effects through AudioSources assigned in the inspector, and
 * other code reaches it through the static obj set in Awake. Music always plays on the first
 * MUSICSOURCE entry. Effects use four numbered sources, each paired with its own clip array, plus
 * one source for player motion. The static flags ismutemusic and ismutesound gate the music calls
 * and the numbered-source play and stop calls. While muted, those requests do nothing until
 * EnableMusic or EnableSounds clears the flag.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour
{


	public float bgMusicDelay;
	public AudioSource[] MUSICSOURCE;
	public AudioSource SORUCE1;
	public AudioSource SOURCE2;
	public AudioSource SOURCE3;
	public AudioSource SOURCE4;
	public AudioSource playerMotionSource;

	public AudioClip[] source1clips = new AudioClip[0];
	public AudioClip[] source2clips = new AudioClip[0];
	public AudioClip[] source3clips = new AudioClip[0];
	public AudioClip[] source4clips = new AudioClip[0];

	public AudioClip[] bg_music_clip;

	public bool PlayMusicDefault = true;
	public bool PlayMusicLoop = true;


    public delegate void musicStatus();

    /// <summary>
    /// Static, so every SoundManager shares one mute state.
    /// </summary>
    public static bool ismutesound = false;
	public static bool ismutemusic = false;
	/// <summary>
	/// Set in Awake, so if several SoundManagers exist, obj points to the one that woke last.
	/// </summary>
	public static SoundManager obj;
	void Awake()
	{
		obj = this;

		// The saved Music preference is only read and logged here; whether music plays depends on
		// ismutemusic.
		int musicStats = PlayerPrefs.GetInt("Music", 1);
		Debug.Log(" ismutemusic" + ismutemusic + " musicStats" + musicStats);
		if (PlayMusicDefault)
		{
			PlayBgM(PlayMusicLoop, bgMusicDelay);
		}

	}

    public void EnableSounds()
    {


        ismutesound = false;


		// An unassigned or destroyed Unity object tests false, so a missing source is skipped
		// instead of throwing.
		if (SORUCE1)
			SORUCE1.enabled = true;
		if (SOURCE2)
			SOURCE2.enabled = true;
		if (SOURCE3)
			SOURCE3.enabled = true;
		if (SOURCE4)
			SOURCE4.enabled = true;
		if (playerMotionSource)
			playerMotionSource.enabled = true;

		if (SORUCE1)
			SORUCE1.mute = false;
		if (SOURCE2)
			SOURCE2.mute = false;
		if (SOURCE3)
			SOURCE3.mute = false;
		if (SOURCE4)
			SOURCE4.mute = false;
		if (playerMotionSource)
			playerMotionSource.mute = false;


	}

    public void DisableSounds()
    {
        ismutesound = true;


		if (SORUCE1)
			SORUCE1.enabled = false;
		if (SOURCE2)
			SOURCE2.enabled = false;
		if (SOURCE3)
			SOURCE3.enabled = false;
		if (SOURCE4)
			SOURCE4.enabled = false;
		if (playerMotionSource)
			playerMotionSource.enabled = false;

		if (SORUCE1)
			SORUCE1.mute = true;
		if (SOURCE2)
			SOURCE2.mute = true;
		if (SOURCE3)
			SOURCE3.mute = true;
		if (SOURCE4)
			SOURCE4.mute = true;
		if (playerMotionSource)
			playerMotionSource.mute = true;
	}



	public void EnableMusic()
	{
		// Unlike the effect methods, these loops expect every MUSICSOURCE entry to be assigned.
		for (int i = 0; i < MUSICSOURCE.Length; i++)
		{
			MUSICSOURCE[i].enabled = true;
			MUSICSOURCE[i].mute = false;
		}

		ismutemusic = false;



		// The flag has to be cleared first because PlayBgM does nothing while ismutemusic is true;
		// music then restarts looped with no delay.
		PlayBgM(true, 0f);
		print("EnableMusic");
	}
	public void DisableMusic()
	{
		print("DisableMusic");
		ismutemusic = true;
		for (int i = 0; i < MUSICSOURCE.Length; i++)
		{
			MUSICSOURCE[i].enabled = false;
			MUSICSOURCE[i].mute = true;
		}
	}

	/// <summary>
	/// Puts the first background clip on the first music source and plays it, replacing whatever
	/// that source was playing; PlayBgOf does the same with a chosen clip.
	/// </summary>
	public void PlayBgM(bool sloop, float _delay = 0f)
	{
		if (ismutemusic == false)
		{
			MUSICSOURCE[0].clip = bg_music_clip[0];
			MUSICSOURCE[0].loop = sloop;
			MUSICSOURCE[0].GetComponent<AudioSource>().PlayDelayed(_delay);
		}
	}
	public void PlayBgOf(int clipIndex, bool needLoop, float _delay = 0)
	{
		Debug.Log("PlayBgOf" + clipIndex);
		if (ismutemusic == false)
		{

			MUSICSOURCE[0].clip = bg_music_clip[clipIndex];
			MUSICSOURCE[0].loop = needLoop;
			MUSICSOURCE[0].GetComponent<AudioSource>().PlayDelayed(_delay);

		}
	}
	/// <summary>
	/// Takes a source index, not a clip index, so it can pause any MUSICSOURCE entry.
	/// </summary>
	public void PauseBgOf(int sourceIndex)
	{
		Debug.Log("PlayBgOf" + sourceIndex);
		if (ismutemusic == false)
		{
			MUSICSOURCE[sourceIndex].GetComponent<AudioSource>().Pause();
		}
	}
	public void StopBgM()
	{
		Debug.Log("StopBgM");
		if (ismutemusic == false)
		{
			MUSICSOURCE[0].Stop();
		}
	}




    /// <summary>
    /// An index at or past the array length is ignored; with three clips, index 3 returns before
    /// the source is touched.
    /// </summary>
    public void PlaySource1Clip(int clipindex, float delayy = 0)
    {
		if (clipindex >= source1clips.Length)
			return;

        if (ismutesound == false)
        {
			SORUCE1.clip = source1clips[clipindex];
			SORUCE1.PlayDelayed(delayy);
        }
    }

    public void PlaySource2Clip(int clipindex, float delayy)
    {
		if (clipindex > source2clips.Length)
			return;

		if (ismutesound == false)
        {
			if (clipindex >= source2clips.Length)
				return;
			SOURCE2.clip = source2clips[clipindex];
			SOURCE2.PlayDelayed(delayy);
        }
    }


	public void PlaySource3Clip(int clipindex, float delayy,string Empty= " no char sound")
	{
		if (clipindex >= source3clips.Length)
			return;

		if (ismutesound == false)
		{
			SOURCE3.clip = source3clips[clipindex];
			SOURCE3.PlayDelayed(delayy);
		}

	}

	/// <summary>
	/// Starts a clip only when SOURCE4 is idle, so repeated calls during a looping clip leave it
	/// running instead of restarting it.
	/// </summary>
	public void PlaySource4Clip(int clipindex, float delayy, bool needLoop = false)
	{
		if (clipindex >= source4clips.Length)
			return;

		if (ismutesound == false)
		{
			if (!SOURCE4.isPlaying)
			{
				SOURCE4.clip = source4clips[clipindex];
				SOURCE4.PlayDelayed(delayy);
				SOURCE4.loop = needLoop;
			}

		}

	}


    public void playButtonSound(int clipindex)
    {
		if (clipindex >= source1clips.Length)
			return;

		if (ismutesound == false)
        {
            SORUCE1.clip = source1clips[clipindex];
            SORUCE1.PlayDelayed(0);
        }    
     
    }

    /// <summary>
    /// Not gated by ismutesound; this source is silenced only by DisableSounds disabling and muting
    /// it.
    /// </summary>
    public void PlayPlayerMotionSound()
    {
        if(playerMotionSource.isPlaying==false)
        {
            playerMotionSource.Play();

        }
    }
    public void StopPlayerMotionSound()
    {

        if(playerMotionSource.isPlaying)
        {
            playerMotionSource.Stop();

        }
    }


	public void setPitch(float _pitch)
	{
		SOURCE4.pitch = _pitch;
	}

	public void StopSource2()
	{
		if(ismutesound==false)
		SOURCE2.Stop();
	}
	/// <summary>
	/// Like the other effect stop calls, this does nothing while sounds are muted.
	/// </summary>
	public void StopSource(AudioSource _as)
	{
		if (ismutesound == false)
			_as.Stop();
	}



    public void stopBikeSound()

    {
		if (ismutesound == false)
			SOURCE4.Stop();


	}


	public bool IsSource2Playing()
	{
		return  SOURCE2.isPlaying;
	}
	public bool IsSourcePlaying(AudioSource _As)
	{
		return _As.isPlaying;
	}

}
