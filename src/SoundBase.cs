/*
 * Holds the audio mixer and four assigned clips, and publishes the last instance to wake as
 * Instance.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// 音效：AudioSource在同一物体上
/// </summary>
public class SoundBase : MonoBehaviour
{
    public static SoundBase Instance;
    public AudioMixer mixer;
    public AudioClip click;
    public AudioClip fuliWav;
    public AudioClip getCashWav;
    public AudioClip hit;

    void Awake()
    {
        Instance = this;
    }
}
