/*
 * Keeps one music AudioSource on a GameObject named MUSIC and an array of effect AudioSources.
 * Each effect channel is known by its index and held in either the free list or the used list.
 * Awake allocates the collections and calls Initialize to build the sources. Each play request
 * loads its clip through a name-keyed cache, moves the first free index to the used list and
 * configures that channel, and Update moves stopped channels back. Music changes fade out through
 * Easing callbacks before the clip is swapped, with dirtyMusicClip marking a begun fade.
 * ReleaseAllResources empties all state, so Initialize must run again before playback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// EvilAudioManager.
/// <b>AUDIO MANAGER</b> Singleton object (to be used with 2D and 3D Unity games).<br />
/// Manages 1 AudioSource for music and maxSfxChannels channels (also AudioSources) for sounds
/// (kindda 3D spatial support for effects, the rest is still 2D, though).<br /><br />
/// Set maxMusicVolume with SetMaxMusicVolume (0 to 1 values) to use
/// percentages more accurately when calling functions like FadeMusicTo, SetMusicVolume
/// (volume levels go from currentMusicVolume to maxMusicVolume) and the overall volume
/// for the chosen music.<br /><br />
/// Most of the functions in this script are basic interfaces of Unity audio components,
/// but now through a centralized script that can help organize the different sounds used
/// (each one beeing classified as music or sound effect) and being able to use complex functions
/// like mute any group of sound effects (politically correct) or FadeTo a different level for all the available
/// sound channels and the main music player.<br /><br />
/// Warning: Avoid to use the same name for a music file than for a sfx file (put everything in a
/// global subfolder if you are too lazy to do otherwise).<br />
/// </summary>
public class EvilAudioManager : MonoBehaviour
{
    /// <summary>
    /// mute sfxs flag. (mind the plural)
    /// indicates if all sfxs are muted or not.
    /// </summary>
    public bool mutedSFXs;

    private float oldMusicVolume = 0;

    /// <summary>
    /// EvilAudioManager instance.
    /// </summary>
    protected static EvilAudioManager _self;

    /// <summary>
    /// gameobject for music source, there is only one music source at the time.
    /// </summary>
    protected GameObject musicSourceGO;

    /// <summary>
    /// music audio source.
    /// </summary>
    protected AudioSource musicAudioSource;

    /// <summary>
    /// containing channels being used for sound effects at the moment.
    /// </summary>
    protected List<int> usedSFX;

    /// <summary>
    /// containing free channels available for sound effects.
    /// </summary>
    protected List<int> freeSFX;

    /// <summary>
    /// sound effect audio sources array.
    /// </summary>
    protected AudioSource[] channelsAS;

    /// <summary>
    /// containing a cache of audio clips already loaded,
    /// first string key is the audioClip name
    /// (see MyLoadAudioClip).
    /// </summary>
    protected Dictionary<String, AudioClip> audioclipCache;

    /// <summary>
    /// containing all audio clips (asset objects)
    /// (see MyLoadAudioClip).
    /// </summary>
    protected List<UnityEngine.Object> AudioClipObjects;

    /// <summary>
    /// max volume per sfx group.
    /// </summary>
    protected Dictionary<String, float> perGroupMaxVolumes;

    /// <summary>
    /// muting flag for sfx groups.
    /// </summary>
    protected Dictionary<String, bool> perGroupMuting;

    ////////////////
    /// INSPECTOR 

    /// <summary>
    /// max sfx channels available.
    /// </summary>
    public int maxSfxChannels;

    /// <summary>
    /// max music volume.
    /// </summary>
    public float maxMusicVolume;

    /// <summary>
    /// max sfxs volume.
    /// </summary>
    public float maxSfxVolume;

    /// <summary>
    /// time for fade music in/out.
    /// </summary>
    public float musicFadeTime;

    /// path to music folder under resources folder
    public string musicPath;

    /// path to sfx folder under resources folder
    public string sfxPath;

    public bool _____DEBUG_____;

    /// <summary>
    /// muting flag for music source.
    /// </summary>
    protected bool _mutedMusic = false;

    /// <summary>
    /// indicates if the music clip has changed since the last fade out.
    /// </summary>
    public bool dirtyMusicClip = false;

    /// ///////////////////
    /// used for debugging
    public int usedSFXcount = 0;

    /// <summary>
    /// Mirrors freeSFX.Count, refreshed in Update; after a single Initialize, usedSFXcount plus
    /// this value equals maxSfxChannels, because every index moves between the two lists rather
    /// than being copied.
    /// </summary>
    public int freeSFXcount = 0;

    /// <summary>
    /// Main camera position copied every Update for inspection; this class only writes it.
    /// </summary>
    public Vector3 camPos;

    /// <summary>
    /// Backing value for currentMusicVolume; fades and PlayMusic write musicAudioSource.volume
    /// directly without updating it.
    /// </summary>
    protected float _currentMusicVolume = 0;

    ////////////////////////
    /// PROPERTIES

    /// returns the single instance of EvilAudioManager.
    public static EvilAudioManager Self
    {
        get
        {
            // Found lazily with FindObjectOfType on first access and then cached; while no
            // instance exists in the scene the getter returns null and searches again on every
            // call.
            if (_self == null)
                _self = FindObjectOfType(typeof(EvilAudioManager)) as EvilAudioManager;

            return _self;
        }
    }

    /// <summary>
    /// set/get mutedMusic.
    /// </summary>
    public bool mutedMusic
    {
        set
        {
            _mutedMusic = value;

            // Muting writes zero both to the source and, through currentMusicVolume, to the stored
            // level; unmuting sets the source to maxMusicVolume.
            if (_mutedMusic)
            {
                musicAudioSource.volume = 0;
                currentMusicVolume = 0;
            }
            else
                musicAudioSource.volume = maxMusicVolume;
        }
        get { return _mutedMusic; }
    }

    /// <summary>
    /// set/get current music volume.
    /// </summary>
    public float currentMusicVolume
    {
        set
        {
            _currentMusicVolume = value;

            // Awake sets this before Initialize has fetched the music source, so at that point
            // only the stored value changes, and Initialize does not copy it to the source.
            if (musicAudioSource != null)
                musicAudioSource.volume = _currentMusicVolume;
        }
        get { return _currentMusicVolume; }
    }

    ////////////////////////////
    /// MONOBEHAVIOUR
    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake()
    {
        // check for max sfx channels
        if (maxSfxChannels > 256)
        {
            // More than 256 channels logs an error and leaves Awake before any list or channel is
            // created, so Initialize never runs; the component is disabled, so Update never reads them.
            EvilLogger.log("EvilAudioManager: too many sfx channels!", LogMode.error);
            enabled = false;
            return;
        }

        // The array length is fixed here; Initialize fills every slot, and the indices 0 to
        // maxSfxChannels - 1 are what the free and used lists hold.
        channelsAS = new AudioSource[maxSfxChannels];

        usedSFX = new List<int>();

        freeSFX = new List<int>();

        AudioClipObjects = new List<UnityEngine.Object>();

        audioclipCache = new Dictionary<string, AudioClip>();

        perGroupMaxVolumes = new Dictionary<string, float>();

        perGroupMuting = new Dictionary<string, bool>();

        /// init audio source
        currentMusicVolume = maxMusicVolume;

        /// initialize
        Initialize();
    }

    public void Update()
    {
        // Needs a camera tagged MainCamera, since Camera.main is null when none exists.
        camPos = Camera.main.transform.position;

        // release sfx when not used anymore
        for (int i = usedSFX.Count - 1; i >= 0; i--)
        {
            // A channel counts as finished once its source stops playing, whether its clip ended
            // or StopSfx or StopAllSfxs stopped it; a looping effect stays in use until it is
            // stopped.
            if (!channelsAS[usedSFX[i]].isPlaying)
            {
                // MyReleaseAudioSource appends the index to freeSFX, so that channel becomes the
                // last candidate for reuse.
                MyReleaseAudioSource(usedSFX[i]);
            }
        }

        // Snapshot of list sizes for the inspector; with four channels and one effect playing
        // these read 1 and 3.
        usedSFXcount = usedSFX.Count;
        freeSFXcount = freeSFX.Count;

        // mute sfxs
        if (mutedSFXs)
        {
            // Global mute is reapplied every frame to the channels in use, because MyPlaySFX gives
            // each channel it starts a fresh volume; a sound started this frame is zeroed on the
            // next Update.
            for (int i = 0; i < usedSFX.Count; i++)
            {
                channelsAS[usedSFX[i]].volume = 0;
            }
        }
    }

    /// <summary>
    /// Initialize audio manager.
    /// </summary>
    public void Initialize()
    {
        // get shared background music source and create it if it doesnt exists
        musicSourceGO = GameObject.Find("MUSIC");
        // Reuses any scene object already named MUSIC; only a newly created one gets the priority,
        // loop and doppler settings below.
        if (musicSourceGO == null)
        {
            musicSourceGO = new GameObject();
            musicSourceGO.transform.position = Vector3.zero;
            musicSourceGO.AddComponent<AudioSource>();
            musicSourceGO.name = "MUSIC";

            // Priority 0 is the highest Unity priority, so music is the last voice dropped when
            // voices run short, and zero doppler keeps its pitch steady.
            musicSourceGO.audio.priority = 0;
            musicSourceGO.audio.loop = true;
            musicSourceGO.audio.dopplerLevel = 0;
        }

        // Keeps a source fetched earlier, so calling Initialize again after ReleaseAllResources
        // re-enables the same music source.
        if (musicAudioSource == null)
            musicAudioSource = musicSourceGO.GetComponent<AudioSource>();

        // stop music source and initialize it
        musicAudioSource.clip = null;
        // Re-enabling undoes ReleaseAllResources, which PlayMusic needs, since it refuses a
        // disabled source.
        musicAudioSource.enabled = true;
        musicAudioSource.Stop();

        // create sfx audio sources
        for (int i = 0; i < maxSfxChannels; i++)
        {
            // Each pass destroys the channel an earlier Initialize left in slot i, builds a new
            // GameObject for slot i and appends i to freeSFX.
            if (channelsAS[i] != null) Destroy(channelsAS[i].gameObject);
            GameObject gameObject = new GameObject();
            gameObject.transform.position = Vector3.zero;
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.loop = false;

            /// set rolloffmode to linear.
            audioSource.rolloffMode = AudioRolloffMode.Linear;

            // MyPlaySFX overwrites dopplerLevel on every play; 128 is Unity's default priority,
            // below the music's 0.
            audioSource.dopplerLevel = 0;
            audioSource.priority = 128;
            gameObject.name = "SFXch" + i;

            // gameObject.audio is the legacy shortcut to the AudioSource added above.
            channelsAS[i] = gameObject.audio;
            freeSFX.Add(i);

            // Parenting to the manager groups the channels in the hierarchy and destroys them with
            // it; MyPlaySFX still sets each channel's world position on every play.
            gameObject.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Release all resources.
    /// </summary>
    public void ReleaseAllResources()
    {
        // Music is stopped and disabled, so PlayMusic logs an error until Initialize enables the
        // source again.
        musicAudioSource.Stop();
        musicAudioSource.clip = null;
        musicAudioSource.enabled = false;


        // Channels are stopped, cleared and disabled, but their GameObjects remain in the array.
        for (int i = 0; i < channelsAS.Length; i++)
        {
            channelsAS[i].Stop();
            channelsAS[i].clip = null;
            channelsAS[i].enabled = false;
        }

        foreach (UnityEngine.Object uo in AudioClipObjects)
        {
            // Unloads everything Resources.Load returned, music and effects alike.
            Resources.UnloadAsset(uo);
        }

        AudioClipObjects.Clear();

        audioclipCache.Clear();

        // With both lists empty no channel is free, so MyPlaySFX drops every request with an
        // out-of-channels warning until Initialize refills freeSFX.
        usedSFX.Clear();
        freeSFX.Clear();

        // Group settings are forgotten too, so SetSFXGroupVolume must register each group again.
        perGroupMaxVolumes.Clear();
        perGroupMuting.Clear();
    }

    /// <summary>
    /// Loads the audio clip and stores it in a internal dictionary (cache).
    /// </summary>
    /// <returns>
    /// The audio clip.
    /// </returns>
    /// <param name='_path'>
    /// path to audio clip file (under the "/resources" folder).
    /// </param>
    /// <param name='_audioclip'>
    /// audio clip file name (with extension).
    /// </param>
    private AudioClip MyLoadAudioClipFromCache(String _path, String _audioclip)
    {
        AudioClip aClip;

        // The cache key is the file name alone, without the path, so a music file and an sfx file
        // with the same name share one entry and the first one loaded wins.
        audioclipCache.TryGetValue(_audioclip, out aClip);

        if (aClip != null) return aClip;

        // Path and name are joined with no separator, so the path must end with one: "Music/" +
        // "theme" loads "Music/theme".
        UnityEngine.Object myObject = Resources.Load(_path + _audioclip);
        // Whatever Resources.Load returned is kept for unloading in ReleaseAllResources, even when
        // it is not an AudioClip.
        AudioClipObjects.Add(myObject);
        aClip = myObject as AudioClip;

        // A missing or non-clip asset logs and returns null without being cached, so each later
        // request for that name loads again.
        if (aClip == null)
        {
            EvilLogger.log("EvilAudioManager: audioclip not found (" + _path + _audioclip + ")", LogMode.error);
            return null;
        }

        // Only clips that loaded are cached; Add cannot collide, because a cache hit has already
        // returned above.
        audioclipCache.Add(_audioclip, aClip);

        if (aClip != null)
            return aClip;

        EvilLogger.log("EvilAudioManager: audioclip not found (" + _path + _audioclip + ")", LogMode.error);

        return null;


    }

    /// <summary>
    /// Sets the max music volume.
    /// </summary>
    /// <param name='_volume'>
    /// (0-1) max music volume.
    /// </param>
    public void SetMaxMusicVolume(float _volume)
    {
        // Clamped to 0..1; it takes effect at the next read by SetMusicVolume, PlayMusic or
        // unmuting.
        _volume = Mathf.Clamp(_volume, 0.0f, 1.0f);
        maxMusicVolume = _volume;
    }

    /// <summary>
    /// Sets the music volume.
    /// </summary>
    /// <param name='volume'>
    /// (0-1) volume.
    /// </param>
    public void SetMusicVolume(float _volume)
    {
        // Clamped to the current max: with maxMusicVolume 0.6, a request of 0.9 becomes 0.6 and a
        // negative one becomes 0.
        _volume = Mathf.Clamp(_volume, 0.0f, maxMusicVolume);
        currentMusicVolume = _volume;
    }

    /// <summary>
    /// Sets the music fade time.
    /// </summary>
    /// <param name='_timeInSec'>
    /// time in sec for fade in/out.
    /// </param>
    public void SetMusicFadeTime(float _timeInSec)
    {
        // Not validated; its value is passed when a fade starts, so a running fade keeps the
        // duration it began with.
        musicFadeTime = _timeInSec;
    }

    /// <summary>
    /// Plays the music.
    /// </summary>
    /// <param name='_filename'>
    /// music file name (with extension).
    /// </param>
    /// <param name='_loop'>
    /// play a loop of the music clip.
    /// </param>
    public void PlayMusic(String _filename, bool _loop)
    {
        // Logs every request, including those that return early below.
        Debug.Log("PLAY MUSIC: " + _filename);
        // Loads from musicPath through the shared cache; a missing clip is logged twice, once by
        // the loader and once below.
        AudioClip mClip = MyLoadAudioClipFromCache(musicPath, _filename);

        if (mClip == null)
        {
            EvilLogger.log("EvilAudioManager: music audio clip " + _filename + " not found", LogMode.error);
            return;
        }

        // The source is null if Awake aborted before Initialize, and disabled after
        // ReleaseAllResources without a later Initialize.
        if (musicAudioSource == null || !musicAudioSource.enabled)
        {
            EvilLogger.log("EvilAudioManager: lost musicAudioSource", LogMode.error);
            return;
        }

        // if the requested music clip its the same one and wasnt fade out, cuz we dont want to cut the music anymore,
        // fade it and cut it near; a clip that has played to its end is started again
        if (mClip == musicAudioSource.clip && !dirtyMusicClip && musicAudioSource.isPlaying) return;

        // A playing track fades from its current volume to zero over musicFadeTime with an
        // OutCubic curve, then the completion callback swaps in the new clip and loop flag and jumps
        // straight to maxMusicVolume, or stays at zero while the music is muted.
        if (musicAudioSource.isPlaying)
        {
            // Marks a fade in progress; while it is true, even a request for the clip already on
            // the source passes the same-clip check.
            dirtyMusicClip = true;

            // The progress callback writes each eased value only to the source, so
            // currentMusicVolume stays unchanged during the fade.
            Easing.easeFloat(musicAudioSource.volume, 0, musicFadeTime, EasingType.OutCubic).setOnEasingProgressFloat(
                /// update the music source volume
                delegate(Easing es, float val) { musicAudioSource.volume = val; }).setOnEasingComplete(
                delegate()
                {
                    dirtyMusicClip = false;
                    musicAudioSource.clip = mClip;
                    musicAudioSource.loop = _loop;
                    musicAudioSource.Play();
                    musicAudioSource.volume = _mutedMusic ? 0 : maxMusicVolume;
                });
        }
        else
        {
            // With nothing playing, either the first track or after StopMusic, the clip switches
            // at once at full max volume (zero while muted) with no fade-in, and the loop flag is applied.
            musicAudioSource.volume = _mutedMusic ? 0 : maxMusicVolume;

            musicAudioSource.clip = mClip;
            musicAudioSource.loop = _loop;
            musicAudioSource.Play();
            dirtyMusicClip = false;
        }
    }

    /// <summary>
    /// Stops a sound effect clip that matches the one specified.
    /// </summary>
    /// <param name='_sfxName'>
    /// sfx file name (with extension).
    /// </param>
    public void StopSfx(String _sfxName)
    {
        for (int i = 0; i < channelsAS.Length; i++)
        {
            // Compares clip names ignoring case by upper-casing both; the clip stays assigned, and
            // Update frees the stopped channel on its next pass.
            if (channelsAS[i].clip != null && channelsAS[i].clip.name.ToUpper() == _sfxName.ToUpper())
            {
                channelsAS[i].Stop();
            }
        }
    }

    /// <summary>
    /// Stops all sound effect clips.
    /// </summary>
    public void StopAllSfxs()
    {
        for (int i = 0; i < channelsAS.Length; i++)
        {
            // Stops every channel, used or not; Update then returns the used ones to freeSFX.
            channelsAS[i].Stop();
        }
    }

    /// <summary>
    /// Stops the music clip that is currently playing.
    /// </summary>
    public void StopMusic()
    {
        // There is nothing to fade when the source is disabled or silent, so the dirty flag is
        // left as it was.
        if (!musicAudioSource.enabled || !musicAudioSource.isPlaying) return;

        // Set at the start so that a PlayMusic of the same clip during or after the fade restarts
        // it instead of returning early.
        dirtyMusicClip = true;

        Easing.easeFloat(musicAudioSource.volume, 0, musicFadeTime, EasingType.OutCubic).setOnEasingProgressFloat(
            /// update the music source volume
            delegate(Easing es, float val) { musicAudioSource.volume = val; }).setOnEasingComplete(
            delegate()
            {
                dirtyMusicClip = true;
                // Stopping and clearing the clip sends the next PlayMusic down the immediate,
                // no-fade branch.
                musicAudioSource.Stop();
                musicAudioSource.clip = null;
            });
    }

    /// <summary>
    /// Mutes the music.
    /// </summary>
    /// <param name='_muted'>
    /// mute flag.
    /// </param>
    public void MuteMusic(bool _muted)
    {
        // Goes through the mutedMusic setter, which changes the source volume at once.
        mutedMusic = _muted;
    }

    /// <summary>
    /// Plays the SFX.
    /// </summary>
    /// <param name='_filename'>
    /// sfx file name (with extension).
    /// </param>
    /// <param name='_groupName'>
    /// group name for sfxs (INSIDE "group section" in the EvilAudioManager inspector).
    /// </param>
    /// <param name='_volumePercent'>
    /// volume we need the sfx to be (0-1).
    /// </param>
    /// <param name='_randomPitchVar'>
    /// random pitch variation (0-1).
    /// </param>
    /// <param name='_pan'>
    /// -1 (left), 0 (center),1 (right)
    /// </param>
    /// <param name='_loop'>
    /// play sfx in a loop.
    /// </param>
    public void PlaySFX(String _filename, String _groupName, float _volumePercent, float _randomPitchVar, float _pan = 0, bool _loop = false)
    {
        // Flat playback: position zero, 2D blend and no doppler, with the stereo pan and volume
        // percent passed through.
        MyPlaySFX(_filename, _groupName, Vector3.zero, false, _randomPitchVar, 0, _pan, _loop, _volumePercent);
    }

    /// <summary>
    /// Plays the sfx in 3D space.
    /// </summary>
    /// <param name='_filename'>
    /// sfx file name (with extension).
    /// </param>
    /// <param name='_groupName'>
    /// group name for sfxs (INSIDE "group section" in the EvilAudioManager inspector).
    /// </param>
    /// <param name='_position'>
    /// position (world coodinates).
    /// </param>
    /// <param name='_randomPitchVar'>
    /// random pitch variation (0-1).
    /// </param>
    /// <param name='_loop'>
    /// play sfx in a loop.
    /// </param>
    public void Play3DSFX(String _filename, String _groupName, Vector3 _position, float _randomPitchVar, bool _loop)
    {
        // 3D playback with volume percent 1, doppler 0 and pan 0.
        MyPlaySFX(_filename, _groupName, _position, true, _randomPitchVar, 0, 0, _loop, 1);
    }

    /// <summary>
    /// Plays the sfx in 3D space with doppler level value.
    /// </summary>
    /// <param name='_filename'>
    /// sfx file name (with extension).
    /// </param>
    /// <param name='_groupname'>
    /// group name for sfxs (INSIDE "group section" in the EvilAudioManager inspector)
    /// </param>
    /// <param name='_position'>
    /// position (world coodinates).
    /// </param>
    /// <param name='_randomPitchVar'>
    /// random pitch variation (0-1).
    /// </param>
    /// <param name='_dopplerValue'>
    /// 3D varible value (doppler level) (0-5).
    /// </param>
    /// <param name='_loop'>
    /// play sfx in a loop.
    /// </param>
    public void Play3DSFX(String _filename, String _groupname, Vector3 _position, float _randomPitchVar, float _dopplerValue, bool _loop)
    {
        // Same as the other overload, but the doppler level is passed through.
        MyPlaySFX(_filename, _groupname, _position, true, _randomPitchVar, _dopplerValue, 0, _loop, 1);
    }

    /// <summary>
    /// Sets the sfx group volume.
    /// </summary>
    /// <param name='_groupName'>
    /// group name for sfxs (INSIDE "group section" in the EvilAudioManager inspector).
    /// </param>
    /// <param name='_maxVolume'>
    /// (0-1) max volume for the group specified.
    /// </param>
    public void SetSFXGroupVolume(String _groupName, float _maxVolume)
    {
        float val = -1;

        // The first call for a group registers it in both dictionaries as unmuted; later calls
        // only replace its max volume. Values are not clamped.
        if (!perGroupMaxVolumes.TryGetValue(_groupName, out val))
        {
            perGroupMaxVolumes.Add(_groupName, _maxVolume);
            perGroupMuting.Add(_groupName, false);
        }
        else
            perGroupMaxVolumes[_groupName] = _maxVolume;
    }

    /// <summary>
    /// Sets the max sfxs volume for all groups.
    /// </summary>
    /// <param name='_maxVolume'>
    ///  (0-1) max volume for the group specified.
    /// </param>
    public void SetMaxSFXsVolume(float _maxVolume)
    {

        // Clamped to 0..1 and read only by ungrouped effects started afterwards.
        _maxVolume = Mathf.Clamp(_maxVolume, 0.0f, 1.0f);
        maxSfxVolume = _maxVolume;
    }

    /// <summary>
    /// Mutes all sfxs.
    /// </summary>
    /// <param name='_muted'>
    /// mute flag.
    /// </param>
    public void MuteAllSFXs(bool _muted)
    {
        // Update applies this each frame to the channels in use.
        mutedSFXs = _muted;
    }

    /// <summary>
    /// Mutes sfxs by group name.
    /// </summary>
    /// <param name='_group'>
    /// group name for sfxs (INSIDE "group section" in the EvilAudioManager inspector).
    /// </param>
    /// <param name='_muted'>
    /// mute flag.
    /// </param>
    public void MuteSFXsByGroup(String _group, bool _muted)
    {
        bool val = false;

        // Only groups registered by SetSFXGroupVolume can be muted; any other name logs a warning
        // and changes nothing. The flag is read only when MyPlaySFX starts a sound, so effects
        // already playing keep their volume.
        if (perGroupMuting.TryGetValue(_group, out val))
        {
            perGroupMuting[_group] = _muted;
        }
        else
            EvilLogger.log("EvilAudioManager: muting Group " + _group + " not found", LogMode.warning);

        return;
    }

    /// <summary>
    /// Plays the SFX.
    /// </summary>
    /// <param name='_filename'>
    /// sfx file name (with extension).
    /// </param>
    /// <param name='_groupName'>
    /// group name for sfxs (INSIDE "group section" in the EvilAudioManager inspector).
    /// </param>
    /// <param name='_position'>
    /// position (world coordinates).
    /// </param>
    /// <param name='_play3D'>
    /// play 3d sfx.
    /// </param>
    /// <param name='_randomPitchVar'>
    /// random pitch variation (0-1).
    /// </param>
    /// <param name='_dopplerValue'>
    /// 3D varible value (doppler level) (0-5).
    /// </param>
    /// <param name='_pan'>
    /// -1 (left), 0 (center),1 (right)
    /// </param>
    /// <param name='_loop'>
    /// play sfx in a loop.
    /// </param>
    /// <param name='_volumePercent'>
    /// volume we need the sfx to be.
    /// </param>
    private void MyPlaySFX(String _filename, String _groupName, Vector3 _position, bool _play3D, float _randomPitchVar, float _dopplerValue, float _pan, bool _loop, float _volumePercent)
    {
        // Effects load from sfxPath through the same cache as music.
        AudioClip sfx = MyLoadAudioClipFromCache(sfxPath, _filename);

        if (sfx == null)
        {
            EvilLogger.log("EvilAudioManager: sfx audio clip " + _filename + " not found");
            return;
        }

        // Takes the longest-free channel; the index is already in usedSFX before the channel is
        // configured.
        int channel = MyGetFreeAudioSource();

        if (channel == -1)
        {
            // When every channel is busy the request is dropped, not queued, and no playing
            // channel is taken over.
            EvilLogger.log("EvilAudioManager: out of free sfx channels", LogMode.warning);
            return;
        }

        // set up audiosource

        if (!_play3D) channelsAS[channel].panLevel = 0;
        else channelsAS[channel].panLevel = 1;

        // A grouped effect's volume is the group max times the percent, for example 0.8 × 0.5 =
        // 0.4, and a muted group forces 0; an ungrouped effect, or one whose group was never
        // registered, uses maxSfxVolume times the percent.
        if (_groupName != String.Empty)
        {
            float groupMaxVolume = 0;

            if (perGroupMaxVolumes.TryGetValue(_groupName, out groupMaxVolume))
            {
                channelsAS[channel].volume = groupMaxVolume * _volumePercent;
            }
            else
                channelsAS[channel].volume = maxSfxVolume * _volumePercent;

            bool groupMuted = false;

            if (perGroupMuting.TryGetValue(_groupName, out groupMuted))
            {
                if (groupMuted)
                    channelsAS[channel].volume = 0;
            }
        }
        else
        {
            channelsAS[channel].volume = maxSfxVolume * _volumePercent;
        }

        // we dont want another random when we can just use 1
        if (_randomPitchVar > 0)
        {
            // Pitch is drawn evenly around 1: a variation of 0.1 gives a pitch between 0.9 and
            // 1.1, while zero or a negative value gives exactly 1.
            channelsAS[channel].pitch = 1 + UnityEngine.Random.Range(-_randomPitchVar, _randomPitchVar);
        }
        else
            channelsAS[channel].pitch = 1;

        // Every property is set on each play because channels are reused without being reset;
        // panLevel was set to 0 for flat or 1 for 3D above, so the position only matters for 3D
        // sounds.
        channelsAS[channel].dopplerLevel = _dopplerValue;
        channelsAS[channel].clip = sfx;
        channelsAS[channel].pan = _pan;
        channelsAS[channel].transform.position = _position;
        channelsAS[channel].loop = _loop;

        // Playback starts now, and Update releases the channel once it stops.
        channelsAS[channel].Play();

    }

    /// <summary>
    /// Gets an AudioSource free to play the sfx.
    /// </summary>
    /// <returns>
    /// the index respective to channelsAS position.
    /// </returns>
    private int MyGetFreeAudioSource()
    {
        // Returns -1 when no channel is free; otherwise it takes the first free index. With free
        // [0,1,2] the result is 0, leaving free [1,2] and used [0].
        if (freeSFX.Count == 0) return -1;

        int ret = freeSFX[0];

        usedSFX.Add(ret);
        freeSFX.RemoveAt(0);

        return ret;
    }

    /// <summary>
    /// Release the audio source that was being used.
    /// </summary>
    /// <param name='_channel'>
    /// position in the channelsAS AudioSource array.
    /// </param>
    private void MyReleaseAudioSource(int _channel)
    {

        // Moves the index from the used list to the end of the free list, so with free [1,2]
        // releasing 0 gives [1,2,0]; the channel keeps its settings until the next MyPlaySFX
        // overwrites them.
        usedSFX.Remove(_channel);
        freeSFX.Add(_channel);

        // NO NEED TO RESET VARIABLES
    }
}

/// <summary>
/// experimental class for custom audio falloff curves.
/// </summary>
[System.Serializable]
public class EasingCurve
{
    /// easing curve name
    public string name;
    /// easing curve as an animation curve
    public AnimationCurve curve;
}
