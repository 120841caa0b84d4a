/*
 * Plays a clip once on a new instance of a prefab that is loaded from Resources on first use and
 * then cached. Each instance destroys itself on the first frame its AudioSource is not playing.
 */
using UnityEngine;

namespace DorbeDex.Garrerix {
public class OneShotAudio : MonoBehaviour
{
	private static GameObject oneShotAudioPrefab;

	private void Update()
	{
		if(!GetComponent<AudioSource>().isPlaying)
		{
			Destroy(gameObject);
		}
	}

	public static void Play2DClip(AudioClip clip, float volume = 1.0f)
	{
		if(oneShotAudioPrefab == null) {
			oneShotAudioPrefab = (GameObject)Resources.Load("Recollect/Prefabs/OneShotAudio");
		}

		GameObject audioHolder = Instantiate(oneShotAudioPrefab);
		audioHolder.GetComponent<AudioSource>().PlayOneShot(clip, volume);
	}
}

}
