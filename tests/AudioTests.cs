/*
 * Drives EvilAudioManager through the frame clock, one fresh scene per test: a logger, a tagged
 * main camera, an easing manager and an audio manager limited to two effect channels. The tests
 * call the manager's play, fade, mute and release methods, then check the AudioSource channels it
 * creates, which they find by the object names MUSIC, SFXch0 and SFXch1. Time moves only through
 * Frames.Step, so every fade and every clip end is checked after a chosen number of seconds.
 */
using UnityEngine;
using Xunit;

// EvilAudioManager music and sound effects.
public class AudioTests {
	readonly EvilAudioManager audio;

	public AudioTests() {
		Frames.Reset();
		GameObject log = new GameObject("Logger");
		log.AddComponent<EvilLogger>().loggingProfile = log.transform;
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		new GameObject("Easings").AddComponent<EasingManager>();
		GameObject go = new GameObject("Audio");
		// The object stays inactive while its fields are filled in, so the manager's start-up code
		// runs at SetActive(true) and already sees the two channels, the volumes and the test clip
		// folders.
		go.SetActive(false);
		audio = go.AddComponent<EvilAudioManager>();
		audio.maxSfxChannels = 2;
		audio.maxMusicVolume = 0.8f;
		audio.maxSfxVolume = 1;
		audio.musicFadeTime = 1;
		audio.musicPath = "TestAudio/Music/";
		audio.sfxPath = "TestAudio/Sfx/";
		go.SetActive(true);
	}

	/// <summary>
	/// Channels are looked up by object name, so this depends on the manager naming them MUSIC and
	/// SFXch0, SFXch1.
	/// </summary>
	static AudioSource Channel(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

	[Fact]
	public void MusicPlaysFadesToANewClipMutesAndStops() {
		AudioSource music = Channel("MUSIC");
		audio.PlayMusic("Theme", true);
		Assert.True(music.isPlaying);
		Assert.Equal(0.8f, music.volume);
		// Switching to a non-looping clip while Theme plays starts a fade over musicFadeTime (1
		// s). At 0.5 s Theme is still on at about 0.1; by 1.1 s Other plays at the full 0.8 and
		// the dirty flag is cleared.
		audio.PlayMusic("Other", false);
		Frames.Step(0.5f);
		Assert.Equal("Theme", music.clip.name);
		Assert.Equal(0.1f, music.volume, 3);
		Frames.Step(0.6f);
		Assert.Equal("Other", music.clip.name);
		Assert.False(music.loop);
		Assert.Equal(0.8f, music.volume);
		Assert.False(audio.dirtyMusicClip);
		audio.MuteMusic(true);
		Assert.Equal(0, music.volume);
		audio.MuteMusic(false);
		// Asking for 2 leaves currentMusicVolume at 0.8, the maxMusicVolume set in the
		// constructor.
		audio.SetMusicVolume(2);
		Assert.Equal(0.8f, audio.currentMusicVolume);
		audio.StopMusic();
		// Stopping also waits out the fade, after which the channel is idle with no clip; a clip
		// name with no file behind it then leaves the clip null.
		Frames.Step(1.1f);
		Assert.False(music.isPlaying);
		Assert.Null(music.clip);
		audio.PlayMusic("Missing", true);
		Assert.Null(music.clip);
	}

	[Fact]
	public void AnEndedTrackPlaysAgainAndMutedMusicChangesTrackSilently() {
		AudioSource music = Channel("MUSIC");
		audio.PlayMusic("Theme", false);
		// Theme does not loop and has ended within 2.1 s; playing the same clip again restarts the
		// channel.
		Frames.Step(2.1f);
		Assert.False(music.isPlaying);
		audio.PlayMusic("Theme", false);
		Assert.True(music.isPlaying);
		// While muted, a track change still happens after the fade time, but the volume stays 0.
		audio.MuteMusic(true);
		audio.PlayMusic("Other", true);
		Frames.Step(1.1f);
		Assert.Equal("Other", music.clip.name);
		Assert.Equal(0, music.volume);
	}

	[Fact]
	public void SfxTakeFreeChannelsAndGiveThemBack() {
		audio.SetSFXGroupVolume("ui", 0.5f);
		// Group volume and call volume multiply, so 0.5 × 0.5 puts 0.25 on the first channel. The
		// second call asks for a pitch spread of 0.2 around 1 and pan 0.5, which puts its pitch
		// somewhere from 0.8 to 1.2.
		audio.PlaySFX("Beep", "ui", 0.5f, 0, 0);
		audio.PlaySFX("Beep", "", 1, 0.2f, 0.5f);
		audio.PlaySFX("Beep", "", 1, 0, 0);
		AudioSource a = Channel("SFXch0"), b = Channel("SFXch1");
		Assert.Equal(new[] { 0.25f, 1, 1 }, new[] { a.volume, a.pitch, b.volume });
		Assert.InRange(b.pitch, 0.8f, 1.2f);
		Assert.Equal(0.5f, b.pan);
		// Beep is shorter than 0.6 s, so both channels have ended and gone back to the free count.
		Frames.Step(0.6f);
		Assert.Equal(new[] { 0, 2 }, new[] { audio.usedSFXcount, audio.freeSFXcount });
		// The extra true keeps the sound going past its length, so it holds one channel until
		// StopSfx. The name given in capitals still stops Beep, and the channel frees on the next
		// step.
		audio.PlaySFX("Beep", "", 1, 0, 0, true);
		Frames.Step(0.6f);
		Assert.Equal(1, audio.usedSFXcount);
		audio.StopSfx("BEEP");
		Frames.Step(0.1f);
		Assert.Equal(0, audio.usedSFXcount);
		audio.MuteSFXsByGroup("ui", true);
		audio.PlaySFX("Beep", "ui", 1, 0, 0);
		audio.Play3DSFX("Beep", "", new Vector3(1, 2, 3), 0, false);
		// Which channel each call gets is not fixed, so the two are told apart by panLevel: 0 for
		// the flat sound and non-zero for the 3D one, which sits at the world position it was
		// given.
		AudioSource flat = a.panLevel == 0 ? a : b, spatial = a.panLevel == 0 ? b : a;
		Assert.Equal(0, flat.volume);
		Assert.Equal(1, spatial.volume);
		Assert.Equal(new Vector3(1, 2, 3), spatial.transform.position);
		// Muting everything reaches a channel that is already playing once a step has run.
		audio.MuteAllSFXs(true);
		Frames.Step(0.1f);
		Assert.Equal(0, spatial.volume);
		// After release, nothing plays on the old channels.
		audio.ReleaseAllResources();
		audio.PlaySFX("Beep", "", 1, 0, 0);
		Assert.False(a.isPlaying || b.isPlaying);
	}

	[Fact]
	public void TapFeedbackShowsParticlesAndPlaysItsSounds() {
		// Switches to the game's own effect folder, which holds the tap sounds Tappino and
		// Tappino2.
		audio.sfxPath = "Audio/Sfx/";
		InputTapFeedback tap = new GameObject("Tap").AddComponent<InputTapFeedback>();
		tap.PS_Ok = new GameObject("ok").AddComponent<ParticleSystem>();
		tap.PS_Wrong = new GameObject("wrong").AddComponent<ParticleSystem>();
		tap.guicam = Camera.main;
		// The OK particles go to the tapped screen point, 50 units in front of the GUI camera.
		// TapWrong takes no point: it stops the OK particles and reuses their spot.
		tap.TapOK(new Vector2(512, 384));
		Assert.True(tap.PS_Ok.isPlaying);
		Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(512, 384, 50)), tap.PS_Ok.transform.position);
		tap.TapWrong();
		Assert.False(tap.PS_Ok.isPlaying);
		Assert.True(tap.PS_Wrong.isPlaying);
		Assert.Equal(tap.PS_Ok.transform.position, tap.PS_Wrong.transform.position);
		// Each tap plays its own sound, and the two fill the channels in order.
		Assert.Equal(new[] { "Tappino", "Tappino2" }, new[] { Channel("SFXch0").clip.name, Channel("SFXch1").clip.name });
	}
}
