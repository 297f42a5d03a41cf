using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game page: header labels, the island the player stands on and that island's buttons.
/// </summary>
public class GamePage : Fun
{
    public Text 星币;
    public Text 时间;
    public Text 神力;
    public Text 钻石;
    public Text 坐标;

    public GameObject 蓝色按钮;
    public GameObject 黄色按钮;
    public GameObject 红色按钮;

    /// <summary>
    /// Recruit rolls new candidates only while this is set, then clears it.
    /// </summary>
    public bool 招募小人刷新;

    岛屿 当前岛屿;

    void Awake()
    {
        // 初始化游戏 runs right after the page is activated, before any Start, so the prefabs load here.
        蓝色按钮 = Resources.Load("Prefabs/蓝色按钮", typeof(GameObject)) as GameObject;
        黄色按钮 = Resources.Load("Prefabs/黄色按钮", typeof(GameObject)) as GameObject;
        红色按钮 = Resources.Load("Prefabs/红色按钮", typeof(GameObject)) as GameObject;
    }

    public void 初始化游戏()
    {
        更新星币(星币);
        更新钻石(钻石);
        更新神力(神力);
        更新时间(时间);
        更新坐标(坐标);
        进入新的岛屿(单例<Data>.Instance.岛屿列表[单例<Data>.Instance.玩家.所处岛屿]);
        加载岛屿事件();
    }

    public void 进入新的岛屿(岛屿 dy)
    {
        当前岛屿 = dy;
        transform.Find("岛屿页面/岛屿名称").GetComponent<Text>().text = dy.岛屿名称 + " " + dy.坐标;
        招募小人刷新 = true;
    }

    public void 加载岛屿事件()
    {
        Transform 容器 = transform.Find("岛屿页面/交互按钮");
        清空子元素(容器);
        if (当前岛屿.可招募)
        {
            GameObject b = Instantiate(蓝色按钮, 容器);
            b.transform.Find("Text").GetComponent<Text>().text = "招募";
            b.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                transform.Find("弹层").GetComponent<Recruit>().打开招募面板(当前岛屿);
            });
        }
        // One fight button per team, in the order of the island's 队伍 property.
        List<队伍> 队伍列表 = 当前岛屿.队伍;
        for (int i = 0; i < 队伍列表.Count; i++)
        {
            添加出战按钮(容器, 队伍列表[i]);
        }
        // 点击LOGO sets 获得烤肠; 选择出战小人 turns team type 99 into 生成烤肠().
        if (当前岛屿.烤肠 && PlayerPrefs.GetInt("获得烤肠") == 1)
        {
            添加出战按钮(容器, 生成队伍(null, "烤肠大天尊", 1, false, 99));
        }
    }

    void 添加出战按钮(Transform 容器, 队伍 d)
    {
        GameObject b = Instantiate(红色按钮, 容器);
        b.transform.Find("Text").GetComponent<Text>().text = d.名称 + " " + d.队伍人数;
        b.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            transform.Find("弹层").GetComponent<选择出战小人>().初始化选择出战小人面板(d);
        });
    }
}
