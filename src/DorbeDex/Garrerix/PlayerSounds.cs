/*
 * Plays player sound effects at the player's position, using clips and volume ranges from the
 * level's sound asset. Awake builds lookups keyed by platform tag for footsteps and landings, and
 * the current tag, set from outside, selects which set plays. Landing volume scales with the last
 * reported landing speed. The jetpack clip plays at the upper volume limit on its first use after
 * each landing, then at the lower limit.
 */
using System.Collections.Generic;
using UnityEngine;
using DorbeDex.Garrerix.Audio;

namespace DorbeDex.Garrerix {

public class PlayerSounds : MonoBehaviour {
protected float lastLandingSpeed = 0.5f;
protected float jetpackClipVolume = 1f;

protected Dictionary<string, AudioClip[]> footsteps = new Dictionary<string, AudioClip[]>();
public string currentPlatformTag { protected get; set; }
protected Dictionary<string, AudioClip[]> footstepLandings = new Dictionary<string, AudioClip[]>();
protected Dictionary<string, Vector2> footstepVolumeRange = new Dictionary<string, Vector2>();
protected Dictionary<string, Vector2> footstepLandingVolumeRange = new Dictionary<string, Vector2>();

private LevelSoundAsset soundAsset;

public void Awake()
{
	soundAsset = FindAnyObjectByType<SoundAssetProvider>().GetSoundAsset();
	if(soundAsset.footsteps.Length > 0)
	{
		// Defaults the tag to the first collection so footsteps can play before any platform sets
		// it.
		currentPlatformTag = soundAsset.footsteps[0].platformTag;
	}

	foreach(FootstepSoundCollection footstepSound in soundAsset.footsteps)
	{
		// Dictionary.Add throws on a repeated platform tag, so each tag must appear only once in
		// the asset.
		footsteps.Add(footstepSound.platformTag, footstepSound.normal);
		footstepVolumeRange.Add(footstepSound.platformTag, footstepSound.normalVolume);
		footstepLandings.Add(footstepSound.platformTag, footstepSound.normal);
		footstepLandingVolumeRange.Add(footstepSound.platformTag, footstepSound.landingVolumeRange);
	}

	jetpackClipVolume = soundAsset.jetPackVolumeLimits.y;
}

public void PlayFootStepClip() {
	AudioClip[] clips;
	// An unknown tag plays nothing rather than failing.
	if(footsteps.TryGetValue(currentPlatformTag, out clips)) {
		float pitchChange = soundAsset.GetRandomPitchChange();
		AudioClip clip = clips[Random.Range(0, clips.Length)];

		Vector2 volumeRange = footstepVolumeRange.GetValueOrDefault(currentPlatformTag);
		SoundEffectsSystem.Play(
			clip,
			Player.instance.transform.position,
			pitchChange,
			Random.Range(volumeRange.x, volumeRange.y)
		);
	}
}

public void PlayLandingClip() {
	// Landing resets the jetpack volume to its upper limit, so the next jetpack clip plays at full
	// volume.
	jetpackClipVolume = soundAsset.jetPackVolumeLimits.y;
	AudioClip[] clips;
	if(footstepLandings.TryGetValue(currentPlatformTag, out clips)) {
		float pitchChange = soundAsset.GetRandomPitchChange();
		AudioClip clip = clips[Random.Range(0, clips.Length)];

		Vector2 volumeRange = footstepLandingVolumeRange.GetValueOrDefault(currentPlatformTag);
		// Speeds from 15 to 25 map linearly across the landing volume range and are clamped
		// outside it; a speed of 20 gives the midpoint.
		float volume = Mathf.Lerp(volumeRange.x, volumeRange.y, Mathf.InverseLerp(15f, 25f, lastLandingSpeed));
		SoundEffectsSystem.Play(clip, Player.instance.transform.position, pitchChange, volume);
	}
}

public void PlayJetpackClip()
{
	SoundEffectsSystem.Play(
		soundAsset.GetRandomJetpackClip(),
		Player.instance.transform.position,
		soundAsset.GetRandomPitchChange(),
		jetpackClipVolume
	);

	// Later jetpack clips use the lower limit until the next landing resets it.
	jetpackClipVolume = soundAsset.jetPackVolumeLimits.x;
}

public void PlayWarpInClip()
{
	float pitchChange = soundAsset.GetRandomPitchChange();
	SoundEffectsSystem.PlayUnscaled(
		soundAsset.warpIn,
		Player.instance.transform.position,
		pitchChange,
		soundAsset.warpInVolume
	);
}

public void PlayWarpOutClip()
{
	float pitchChange = soundAsset.GetRandomPitchChange();
	SoundEffectsSystem.PlayUnscaled(
		soundAsset.warpOut,
		Player.instance.transform.position,
		pitchChange,
		soundAsset.warpOutVolume
	);
}

public void PlayLaserClip()
{
	float pitchChange = soundAsset.GetRandomPitchChange();
	SoundEffectsSystem.Play(
		soundAsset.laser,
		Player.instance.transform.position,
		pitchChange,
		soundAsset.GetRandomLaserVolume()
	);
}

/// <summary>
/// Store the speed before calling PlayLandingClip, which reads it.
/// </summary>
public void SetLandingSpeed(float landingSpeed)
{
	lastLandingSpeed = landingSpeed;
}
}

}
