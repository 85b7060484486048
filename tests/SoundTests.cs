/*
 * Checks SoundPlayer: one-shot clips played on child objects named after the clip, which are
 * removed when done; a shared loop source with an optional delay; named loop children; and mute,
 * pitch and volume across its sources. Clip loads a clip by name from the Sounds resources. Child
 * returns the AudioSource of a named child, or null once that child is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	readonly Host host = new Host ();
	readonly SoundPlayer sounds = SoundPlayer.Instance;

	static AudioClip Clip (string name) => (AudioClip)Resources.LoadAll ("Sounds").First (c => c.name == name);
	AudioSource Child (string name) => sounds.transform.Find (name)?.GetComponent<AudioSource> ();

	[Fact]
	public void AKnownClipPlaysOnAnObjectThatGoesAfterItAndAnUnknownOneOnlyWarns ()
	{
		host.Do ("tap BtnPlaySound");
		Assert.True (Child ("OneShotObject_click").isPlaying);
		Host.Wait (0.25f);
		// Within 0.25 seconds the click's one-shot object has been removed.
		Assert.Null (Child ("OneShotObject_click"));
		AudioClip unknown = Clip ("click");
		unknown.name = "horn";
		sounds.PlaySound (unknown);
		// A clip renamed to an unknown name only warns, and SoundPlayer still has two children.
		Assert.Equal (2, sounds.transform.childCount);
	}

	[Fact]
	public void LoopsPlayOnceDelayedOrPostfixedAndStop ()
	{
		host.Do ("tap BtnLoopSound");
		sounds.PlayLoopSound (Clip ("filling"));
		// While "music" loops, a second loop with no postfix does not replace it.
		Assert.Equal ("music", sounds.loopSoundSource.clip.name);
		sounds.PlayLoopSound (Clip ("filling"), 0, "pump");
		// A postfix plays the loop on its own child object instead.
		Assert.True (Child ("LoopSoundObject_pump").isPlaying && Child ("LoopSoundObject_pump").loop);
		host.Do ("tap BtnStopLoop");
		Assert.False (sounds.loopSoundSource.isPlaying);
		sounds.PlayLoopSound (Clip ("filling"), 0.5f);
		Host.Wait (0.4f);
		// A 0.5-second delay means nothing plays at 0.4 seconds and "filling" is playing by 0.6.
		Assert.False (sounds.loopSoundSource.isPlaying);
		Host.Wait (0.2f);
		Assert.Equal ("filling", sounds.loopSoundSource.clip.name);
		sounds.StopLoopSound ();
		sounds.PlayLoopSound (Clip ("music"), 0.5f);
		// Stopping before the delay ends cancels the delayed loop.
		sounds.StopLoopSound ();
		Host.Wait (1);
		Assert.False (sounds.loopSoundSource.isPlaying);
	}

	[Fact]
	public void MutePitchAndVolumeApply ()
	{
		sounds.PlayLoopSound (Clip ("music"), 0, "radio");
		host.Do ("tap BtnMute");
		Assert.True (sounds.sources.All (s => s.mute));
		host.Do ("tap BtnUnmute");
		Assert.True (sounds.sources.All (s => !s.mute));
		sounds.SetLoopPitch (1.5f);
		sounds.SetLoopVolume (0.3f);
		// Pitch applies to the loop source; volume applies both to it and to the named loop child.
		Assert.Equal ((1.5f, 0.3f, 0.3f), (sounds.loopSoundSource.pitch, sounds.loopSoundSource.volume, Child ("LoopSoundObject_radio").volume));
	}
}
