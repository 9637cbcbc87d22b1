using UnityEngine;

/// <summary>
/// Background music on its own object, and one-shot sounds on objects under their callers.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioClip clipGameStart;
    public AudioClip clipGame;
    public AudioClip clipBgMenu;

    private AudioSource bg;

    private static AudioManager instance;
    public static AudioManager Instance
    {
        get
        {
            return AudioManager.instance;
        }
    }

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        bg = gameObject.AddComponent<AudioSource>();
    }

    public void PlayBG(AudioClip _clip)
    {
        bg.clip = _clip;
        bg.loop = true;
        bg.Play();
    }

    public void StopBG()
    {
        bg.Stop();
    }

    /// <summary>
    /// A new source for the clip under _parent, not yet playing.
    /// </summary>
    public AudioSource Play(AudioClip _clip, Transform _parent, bool _loop)
    {
        GameObject go = new GameObject(_clip.name);
        go.transform.parent = _parent;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = _clip;
        source.loop = _loop;
        return source;
    }
}
