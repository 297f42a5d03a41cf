/*
 * Drives the title screen. It builds the three save-slot rows from the summary XML that Save
 * keeps, then sends the player either into the new-game chain (country, origin, talent) or into
 * loading an existing slot. The chosen slot index is stored in PlayerPrefs under 选择存档, and 点击保存游戏
 * reads it back when saving, so a slot must have been picked before saving. The new-game choices
 * are likewise left in PlayerPrefs for 创建新游戏 to use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomePage : Fun
{
    public GameObject 首页;
    public GameObject 游戏页面;
    public GameObject 选择存档页面;
    public GameObject 加载页面;
    public GameObject 选择国家页面;
    public GameObject 选择出身页面;
    public GameObject 选择天赋页面;
    public Save save;

    public void 点击LOGO()
    {
        PlayerPrefs.SetInt("获得烤肠", 1);
    }

    public void 开始游戏()
    {
        // Loads the slot summary, or creates it first. save.存档 must hold at least three nodes for
        // the loop below.
        save.获取存档();

        GameObject 存档 = Resources.Load("Prefabs/存档", typeof(GameObject)) as GameObject;
        GameObject 黄色 = Resources.Load("Prefabs/黄色按钮", typeof(GameObject)) as GameObject;
        GameObject 红色 = Resources.Load("Prefabs/红色按钮", typeof(GameObject)) as GameObject;
        GameObject 蓝色 = Resources.Load("Prefabs/蓝色按钮", typeof(GameObject)) as GameObject;
        清空子元素(选择存档页面.transform.Find("面板/存档容器"));

        for (int i = 0; i < 3; i++)
        {
            // Copy of i for the button closures. Capturing i itself would make every button see 3
            // once the loop ends.
            int j = i;
            Transform 存档项 = Instantiate(存档, 选择存档页面.transform.Find("面板/存档容器")).transform;
            存档项.Find("存档左侧/左上/Text").GetComponent<Text>().text = string.Format("神力等级：{0}",
                save.存档[i].Attributes["dj"].Value);
            存档项.Find("存档左侧/左下/Text").GetComponent<Text>().text = string.Format("评分：{0}(难度倍数{1}) ",
                save.存档[i].Attributes["pf"].Value, save.存档[i].Attributes["bs"].Value);

            // InnerText 0 marks an empty slot, as written by 获取存档 and delGame. Any other number
            // marks a used slot, which gets delete and continue buttons instead.
            if (int.Parse(save.存档[j].InnerText) == 0)
            {
                GameObject 新游戏按钮 = Instantiate(蓝色, 存档项.Find("存档右侧"));
                新游戏按钮.transform.Find("Text").GetComponent<Text>().text = "新游戏";
                新游戏按钮.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PlayerPrefs.SetInt("选择存档", j);
                    选择存档页面.SetActive(false);
                    新游戏();
                });
            }
            else
            {
                GameObject 删除按钮 = Instantiate(红色, 存档项.Find("存档右侧"));
                GameObject 继续按钮 = Instantiate(黄色, 存档项.Find("存档右侧"));
                删除按钮.transform.Find("Text").GetComponent<Text>().text = "删除存档";
                继续按钮.transform.Find("Text").GetComponent<Text>().text = "继续游戏";

                删除按钮.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PlayerPrefs.SetInt("选择存档", j);
                    // Only the summary entry is reset. Calling 开始游戏 again rebuilds the whole list,
                    // so this slot now shows the 新游戏 button.
                    删除存档(j);
                    开始游戏();

                });
                继续按钮.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PlayerPrefs.SetInt("选择存档", j);
                    选择存档页面.SetActive(false);
                    继续游戏存档(j, 游戏页面, 加载页面,save);
                });
            }
        }

        选择存档页面.SetActive(true);
    }

    public void 新游戏()
    {
        选择国家页面.SetActive(true);
    }

    public void 删除存档(int i)
    {
        save.delGame(i);
    }

    public void 点击保存游戏()
    {
        save.SaveGame(PlayerPrefs.GetInt("选择存档"));
        游戏页面.SetActive(false);
    }

    public void 保存设置()
    {

    }

    public void 退出游戏()
    {
        Application.Quit();
    }

    public void 选择国家(int i)
    {
        PlayerPrefs.SetInt("选择国家", i);
        选择国家页面.SetActive(false);
        选择出身页面.SetActive(true);
    }

    public void 选择出身(int i)
    {
        PlayerPrefs.SetInt("选择出身", i);
        选择出身页面.SetActive(false);
        选择天赋页面.SetActive(true);
    }
    /// <summary>
    /// Last step of the new-game chain after 选择国家 and 选择出身. Each step hides its own page and opens
    /// the next one.
    /// </summary>
    public void 选择天赋(int i)
    {
        PlayerPrefs.SetInt("选择天赋", i);
        选择天赋页面.SetActive(false);
        创建新游戏(游戏页面, 加载页面);
    }
}
