using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battlefield: places both sides' fighters, watches the rows until one side is empty, then
/// settles losses and shows the result.
/// </summary>
public class 战斗 : Fun
{
    public 队伍 敌人;
    // Created here: 选择出战小人 fills these while the page is still inactive.
    public List<小人> 我方小人列表 = new List<小人>();
    public List<小人> 敌方小人列表 = new List<小人>();
    public List<GameObject> 我方前排 = new List<GameObject>();
    public List<GameObject> 我方后排 = new List<GameObject>();
    public List<GameObject> 敌方前排 = new List<GameObject>();
    public List<GameObject> 敌方后排 = new List<GameObject>();

    List<战斗小人> 战斗小人列表 = new List<战斗小人>();
    bool 战斗中;

    public void 生成敌方小人(int n, bool b)
    {
        生成小人(敌方小人列表, n);
    }

    public void 初始化战场()
    {
        Transform 容器 = transform.Find("战场/小人");
        清空子元素(容器);
        战斗小人列表.Clear();
        我方前排.Clear();
        我方后排.Clear();
        敌方前排.Clear();
        敌方后排.Clear();
        gameObject.SetActive(true);
        GameObject 预制体 = Resources.Load("Prefabs/战斗小人", typeof(GameObject)) as GameObject;
        for (int i = 0; i < 我方小人列表.Count; i++)
        {
            放置小人(预制体, 容器, 我方小人列表[i], 0);
        }
        for (int i = 0; i < 敌方小人列表.Count; i++)
        {
            放置小人(预制体, 容器, 敌方小人列表[i], 1);
        }
        战斗中 = true;
    }

    void 放置小人(GameObject 预制体, Transform 容器, 小人 r, int 类型)
    {
        GameObject g = Instantiate(预制体, 容器);
        战斗小人 z = g.GetComponent<战斗小人>();
        z.属性 = r;
        z.小人类型 = 类型;
        // Class types below 5 fight in close combat and stand in front; the others shoot from behind.
        bool 前排 = r.职业.职业类型 < 5;
        List<GameObject> 排 = 类型 == 0 ? (前排 ? 我方前排 : 我方后排) : (前排 ? 敌方前排 : 敌方后排);
        排.Add(g);
        float x = (前排 ? 100 : 250) * (类型 == 0 ? -1 : 1);
        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 120 - 60 * (排.Count - 1));
        if (类型 == 0)
        {
            z.面向右();
        }
        else
        {
            z.面向左();
        }
        战斗小人列表.Add(z);
    }

    void Update()
    {
        if (!战斗中)
        {
            return;
        }
        // Downed fighters leave the rows in 战斗小人血量判断, so an empty side has lost.
        bool 胜利 = 敌方前排.Count == 0 && 敌方后排.Count == 0;
        bool 失败 = !胜利 && 我方前排.Count == 0 && 我方后排.Count == 0;
        if (!胜利 && !失败)
        {
            return;
        }
        战斗中 = false;
        int 击倒 = 0;
        int 阵亡 = 0;
        for (int i = 0; i < 战斗小人列表.Count; i++)
        {
            战斗小人 z = 战斗小人列表[i];
            if (z.小人类型 == 0 && z.小人状态 == 3)
            {
                单例<Data>.Instance.玩家.携带小队.Remove(z.属性);
                阵亡++;
            }
            else if (z.小人类型 == 1 && z.小人状态 >= 2)
            {
                击倒++;
            }
        }
        敌人.队伍人数 = Mathf.Max(敌人.队伍人数 - 击倒, 0);
        // Only the robbery sets 被打劫; losing that fight costs what paying the robbers would.
        if (单例<Data>.Instance.被打劫)
        {
            单例<Data>.Instance.被打劫 = false;
            if (失败)
            {
                单例<Data>.Instance.玩家.星币 -= Mathf.Min(单例<Data>.Instance.玩家.星币, 500);
                GamePage 游戏脚本 = transform.parent.Find("游戏页面").GetComponent<GamePage>();
                游戏脚本.更新星币(游戏脚本.星币);
            }
        }
        清空子元素(transform.Find("战场/小人"));
        战斗小人列表.Clear();
        transform.Find("战斗结算/Text").GetComponent<Text>().text = (胜利 ? "战斗胜利" : "战斗失败") + "：击倒敌人" + 击倒 + "名，我方阵亡" + 阵亡 + "名";
        transform.Find("战斗结算").gameObject.SetActive(true);
    }
}
