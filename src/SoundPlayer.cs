using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton. Sounds are loaded from Resources/Sounds and looked up by clip name.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;
    // Объект для воспроизведения одноразовых звуков
    public AudioSource oneShotSoundsSource;
    // Объект для воспроизведения зацикленных звуков
    public AudioSource loopSoundSource;

    // Массив AudioSource-ов, который будет оглушаться в Mute-режиме
    public AudioSource[] sources;

    // Словарь с загруженными звуками
    private Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
    // Словарь с объектами, которые генерируют зациклинные звуки
    private SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();

    private bool isSoundMuted = false;

    private float delayedLoopPlay = 0;
    private float delayedPlay = 0;

    private AudioClip delayedLoopClip;
    private AudioClip delayedClip;

    /// <summary>
    /// True while a delayed loop is pending. It is set by a delayed PlayLoopSound and cleared by
    /// StopDelayedSound.
    /// </summary>
    private bool canStop;

    void Awake()
    {
        Instance = this;
        GetAllSounds();
    }

    void Start()
    {
    }

    void Update()
    {
        // Counts down only while a delayed loop is pending. At zero the clip plays on the shared
        // loop source with no postfix.
        if (delayedLoopPlay > 0 && canStop)
        {
            delayedLoopPlay -= Time.deltaTime;

            if (delayedLoopPlay <= 0)
            {
                delayedLoopPlay = 0;
                PlayLoopSound(delayedLoopClip);
            }
        }
    }

    void GetAllSounds()
    {
        // Every asset in Resources/Sounds is cast to AudioClip, so the folder must hold only
        // clips. Two clips with one name make Add throw.
        Object[] _sounds = Resources.LoadAll("Sounds");
        if (_sounds.Length > 0)
        {
            foreach (Object _soundObj in _sounds)
            {
                AudioClip _sound = (AudioClip)_soundObj;
                sounds.Add(_sound.name, _sound);
            }
        }
        else
        {
            Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
        }
    }

    /// <summary>
    /// Воспроизведение однократного звука
    /// </summary>
    /// <param name="clip">Клип звука</param>
    public void PlaySound(AudioClip clip)
    {
        if (clip)
        {
            // The name must match a loaded clip. The dictionary is only used as a check here, and
            // the passed clip is what plays.
            if (sounds.ContainsKey(clip.name))
            {
                CreateOneShotObject(clip, clip.name);
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    /// <summary>
    /// Создаёт объект, который воспроизводит звук, и затем удаляет себя
    /// </summary>
    void CreateOneShotObject(AudioClip clip, string postfix)
    {
        GameObject _go = new GameObject();
        _go.transform.parent = this.transform;
        AudioSource _source = _go.AddComponent<AudioSource>();
        _go.name = "OneShotObject_" + postfix;
        // A fresh object per call lets sounds overlap. It is destroyed after clip.length seconds.
        _source.PlayOneShot(clip);
        Destroy(_go, clip.length);
    }

    /// <summary>
    /// Воспроизведение зацикленного звука
    /// </summary>
    /// <param name="clip">Клип звука</param>
    /// <param name="delay">Задержка воспроизведения</param>
    /// <param name="postfix">Постфикс для звука (нужен только при множественном звуке)</param>
    public void PlayLoopSound(AudioClip clip, float delay = 0.0f, string postfix = "")
    {
        if (clip)
        {
            if (sounds.ContainsKey(clip.name))
            {
                // Zero plays at once. Any other delay replaces an earlier pending delayed loop.
                if (delay == 0.0f)
                {
                    if (postfix == string.Empty)
                    {
                        // The shared source is not restarted while it is playing. A second
                        // unpostfixed loop is ignored until StopLoopSound.
                        if (loopSoundSource.isPlaying == false)
                        {
                            loopSoundSource.clip = sounds[clip.name];
                            loopSoundSource.loop = true;
                            loopSoundSource.Play();
                        }
                    }
                    else
                    {
                        // Each postfix gets its own object. Like the shared loop, a postfix that
                        // is already playing is ignored until StopLoopSound.
                        if (!loopObjectsList.ContainsKey(postfix))
                        {
                            CreateLoopObject(clip, postfix);
                        }
                    }
                }
                else
                {
                    delayedLoopPlay = delay;
                    delayedLoopClip = clip;
                    canStop = true;
                }
            }
            else
            {
                Debug.LogWarning("Can't find audioclip with name : " + clip.name);
            }
        }
        else
        {
            Debug.LogWarning("Audioclip not attached to script");
        }
    }

    /// <summary>
    /// Создаёт объект, который воспроизводит зацикленный звук
    /// </summary>
    void CreateLoopObject(AudioClip clip, string postfix)
    {
        GameObject _go = new GameObject();
        _go.transform.parent = this.transform;
        AudioSource _source = _go.AddComponent<AudioSource>();
        _go.name = "LoopSoundObject_" + postfix;
        _source.clip = sounds[clip.name];
        _source.loop = true;
        _source.Play();
        loopObjectsList.Add(postfix, _go);
    }

    /// <summary>
    /// Остановка зацикленного звука
    /// </summary>
    /// <param name="postfix">Если звук идентифицирован постфиксом, то необходимо указать этот постфикс</param>
    public void StopLoopSound(string postfix = "")
    {
        // An empty postfix stops the shared loop and cancels any pending delayed one. An unknown
        // postfix does nothing.
        if (postfix == string.Empty)
        {
            loopSoundSource.Stop();
            loopSoundSource.loop = false;
            loopSoundSource.clip = null;

            StopDelayedSound();
        }
        else if (loopObjectsList.ContainsKey(postfix))
        {
            Destroy(loopObjectsList[postfix].gameObject);
            loopObjectsList.Remove(postfix);
        }
    }

    /// <summary>
    /// Остановка отложенного звука
    /// </summary>
    void StopDelayedSound()
    {
        if (canStop)
        {
            canStop = false;
            delayedLoopPlay = 0;
            delayedLoopClip = null;
        }
    }

    /// <summary>
    /// Mutes only the sources listed in the array; one-shot and postfixed loop objects are not
    /// included.
    /// </summary>
    public void MuteSounds(bool flag)
    {
        if (sources.Length > 0)
        {
            foreach (AudioSource source in sources)
            {
                source.mute = flag;
            }
        }
    }

    /// <summary>
    /// Изменить высоту зацикленного звука
    /// </summary>
    /// <param name="value">Значение</param>
    public void SetLoopPitch(float value)
    {
        loopSoundSource.pitch = value;
    }

    /// <summary>
    /// Изменить громкость зацикленного звука
    /// </summary>
    /// <param name="value">Значение</param>
    public void SetLoopVolume(float value)
    {
        loopSoundSource.volume = value;
        // Volume applies to the shared loop and to every postfixed loop; SetLoopPitch affects only
        // the shared one.
        if (loopObjectsList.Count > 0)
        {
            foreach (GameObject go in loopObjectsList.Values)
            {
                go.GetComponent<AudioSource>().volume = value;
            }
        }
    }
}
