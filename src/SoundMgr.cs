/*
 * Toggles game sound between fully on and muted, keeping two indicator objects (the first child as
 * Off, plus the assigned On) in step with the saved "Music" value.
 */
using UnityEngine;

public class SoundMgr : MonoBehaviour
{
    public GameObject On;
    void OnEnable()
    {
        GameObject Off = gameObject.transform.GetChild(0).gameObject;
        // PlayerPrefs.GetFloat yields 0 for a missing key, so before any toggle has been saved
        // this muted branch runs; -80 dB is the mixer's lowest level.
        if (PlayerPrefs.GetFloat("Music") == 0)
        {
            SoundBase.Instance.mixer.SetFloat("soundVolume", -80);
            Off.SetActive(true);
            On.SetActive(false);
        }
        else {
            SoundBase.Instance.mixer.SetFloat("soundVolume", 1);
            Off.SetActive(false);
            On.SetActive(true);
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void SoundSetting(GameObject Off)
    {
        // An inactive Off means sound is on now, so this branch mutes. The two audio sources and
        // both InitScript flags are switched together.
        if (!Off.activeSelf)
        {
            SoundBase.Instance.GetComponent<AudioSource>().volume = 0;
            InitScriptName.InitScript.sound = false;
            GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
            InitScriptName.InitScript.music = false;
            Off.SetActive(true);
            On.SetActive(false);
        }
        else
        {
            SoundBase.Instance.GetComponent<AudioSource>().volume = 1;
            InitScriptName.InitScript.sound = true;
            GameObject.Find("Music").GetComponent<AudioSource>().volume = 1;
            InitScriptName.InitScript.music = true;
            Off.SetActive(false);
            On.SetActive(true);
        }
        // Both keys end up as 0 or 1, and the mixer level is then set from the "Sound" value just
        // saved.
        PlayerPrefs.SetFloat("Music", GameObject.Find("Music").GetComponent<AudioSource>().volume);
        PlayerPrefs.SetInt("Sound", (int)SoundBase.Instance.GetComponent<AudioSource>().volume);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            SoundBase.Instance.mixer.SetFloat("soundVolume", -80);
        }
        else
        {
            SoundBase.Instance.mixer.SetFloat("soundVolume", 1);
        }
    }


}
