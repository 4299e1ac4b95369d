/*
 * Plays looping background music on one source and short effects on another. The first instance to
 * wake becomes the shared Instance and survives scene loads. Any later copy destroys its own game
 * object during Awake, so there is one set of sources at a time.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioSource BGSource, EffectSource;
	public AudioClip MenuBG, ButtonClick, RacePoint, RacePointEnd;

	static AudioManager _instance;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;

			// Keep this instance on the next scenes
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			// Destroy the duplicate instance
			DestroyImmediate(this.gameObject);
		}
	}

	public static AudioManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public void PlayMenuBG()
	{
		BGSource.clip = MenuBG;
		BGSource.loop = true;
		BGSource.Play();
	}

	public void StopBG()
	{
		BGSource.Stop();
	}

	public void ButtonClickSound()
	{
		// PlayOneShot lets effects overlap without replacing the clip on the effect source.
		EffectSource.PlayOneShot(ButtonClick);
	}

	public void PlayRacePointSound()
	{
		EffectSource.PlayOneShot(RacePoint);
	}

	public void PlayRacePointEndSound()
	{
		EffectSource.PlayOneShot(RacePointEnd);
	}
}
