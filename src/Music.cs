/*
 * Plays button clicks and background music and manages their two volumes. The volumes persist in
 * PlayerPrefs as 音乐大小 and 音效大小, with 1 written as the default on first start. The scrollbar
 * handlers only change the pending values and labels. 确定更改音量大小 is what stores them and applies
 * them to both AudioSources.
 */
using UnityEngine;
using UnityEngine.UI;

public class Music : MonoBehaviour
{
    public AudioSource 按钮播放;
    public AudioSource 背景播放;

    public AudioClip 背景音乐;
    public AudioClip 按钮;

    public float 音乐;
    public float 音效;

    public Text 音量t;
    public Text 音效t;

    void Start()
    {
        if (PlayerPrefs.HasKey("音乐大小"))
        {
            音乐 = PlayerPrefs.GetFloat("音乐大小");
        }
        else
        {
            PlayerPrefs.SetFloat("音乐大小", 1);

            音乐 = 1;

        }
        if (PlayerPrefs.HasKey("音效大小"))
        {
            音效 = PlayerPrefs.GetFloat("音效大小");
        }
        else
        {
            PlayerPrefs.SetFloat("音效大小", 1);

            音效 = 1;
        }
        背景播放.volume = 音乐;
        按钮播放.volume = 音效;
    }

    public void 点击按钮()
    {
        按钮播放.PlayOneShot(按钮);
    }

    public void 调整音效(Scrollbar sc)
    {
        音效 = sc.value;

        // The label shows the floored percentage, e.g. 0.756 gives 75.6, floored to 75.
        音效t.text = "音效:" + Mathf.FloorToInt(音效 * 100);
    }

    public void 调整音量(Scrollbar sc)
    {
        音乐 = sc.value;

        音量t.text = "音乐:" + Mathf.FloorToInt(音乐 * 100);
    }

    public void 首页设置按钮(GameObject g)
    {
        g.SetActive(true);

        // The settings panel opened from the home page hides the button named 0. Its scrollbars
        // start from the stored values, not from unconfirmed edits.
        g.transform.Find("面板/内容/按钮/0").gameObject.SetActive(false);

        g.transform.Find("面板/内容/声音/音乐/Text").GetComponent<Text>().text = "音乐:"+Mathf.FloorToInt(音乐 * 100);
        g.transform.Find("面板/内容/声音/音乐/Scrollbar").GetComponent<Scrollbar>().value = PlayerPrefs.GetFloat("音乐大小");
        g.transform.Find("面板/内容/声音/音效/Text").GetComponent<Text>().text = "音效:"+Mathf.FloorToInt(音效 * 100);
        g.transform.Find("面板/内容/声音/音效/Scrollbar").GetComponent<Scrollbar>().value = PlayerPrefs.GetFloat("音效大小");

    }

    public void 确定更改音量大小(GameObject g)
    {
        PlayerPrefs.SetFloat("音乐大小", 音乐);
        PlayerPrefs.SetFloat("音效大小", 音效);
        背景播放.volume = 音乐;
        按钮播放.volume = 音效;

        g.SetActive(false);
    }
}
