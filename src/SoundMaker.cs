/*
 * Plays one clip through the object's AudioSource after setting its pitch, which stays set for
 * later sounds.
 */
using UnityEngine;

public class SoundMaker : MonoBehaviour
{
	public AudioClip seNewBestIngame;
	public AudioClip seShortageCoin;

	public void PlaySE(AudioClip clip, float volume = 1, float pitch = 1)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
	}
}
