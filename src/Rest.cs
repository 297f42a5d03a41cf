using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Rest : Fun
{
    /// <summary>
    /// Found in Start on the grandparent object. It refreshes the time, coin and divine-power
    /// displays and supplies the blue, yellow and red button prefabs used by event panels.
    /// </summary>
    GamePage 游戏脚本;                    
    /// <summary>
    /// A sibling of this object's grandparent. It holds both the 账单 panel that 生成账单 fills and the
    /// 提示 container that Update spawns prompts into.
    /// </summary>
    GameObject 提示页面;
    GameObject 提示预制体;
    GameObject 账单预制体;
    GameObject 分割线预制体;
    GameObject 公共面板;
    public bool 提示中;
    /// <summary>
    /// A FIFO queue of pending prompt texts. 提示 appends to the end and Update removes the front
    /// entry, at most one per frame.
    /// </summary>
    public List<string> 提示列表;
    public Save save;
    /// <summary>
    /// Holds the most recently spawned prompt. Only a click on that prompt re-enables the rest
    /// button, so clicking older prompts leaves it disabled.
    /// </summary>
    public GameObject 存在提示;


    // Start is called before the first frame update
    void Start()
    {
        // These lookups depend on the scene hierarchy. If a named child is missing, Find returns
        // null and the .gameObject access throws, so the paths must match the scene.
        游戏脚本 = transform.parent.parent.GetComponent<GamePage>();
        提示页面 = transform.parent.parent.parent.Find("休息页面").gameObject;
        公共面板 = transform.parent.parent.Find("弹层/公共事件").gameObject;

        // The prefabs come from a Resources folder. The `as GameObject` cast gives null if the
        // asset is absent.
        提示预制体 = Resources.Load("Prefabs/提示", typeof(GameObject)) as GameObject;
        账单预制体 = Resources.Load("Prefabs/账单", typeof(GameObject)) as GameObject;
        分割线预制体 = Resources.Load("Prefabs/分割线", typeof(GameObject)) as GameObject;

        提示中 = false;
        提示列表 = new List<string>();
        存在提示 = null;
    }

    public void 点击休息按钮() 
    {
        // Disabling the button keeps a second rest from starting while this one's prompts are on
        // screen. It is re-enabled either by clicking the latest prompt or by 删除提示 finding the
        // queue empty.
        gameObject.GetComponent<Button>().interactable = false;
        StartCoroutine(休息());

    }

    /// <summary>
    /// Advances the calendar by one day and runs the daily settlement in a fixed order, then saves.
    /// The yield after the increment delays the rest of the work by one frame.
    /// </summary>
    private IEnumerator 休息() 
    {
        单例<Data>.Instance.玩家.天数++;
        yield return 0;
        // Days run from 0 to 99. Day 99 becomes 100, which is reset to 0 and the year goes up by
        // one. Because 0 passes both modulo checks below, the wrap day also triggers recruitment
        // and the five-day block.
        if (单例<Data>.Instance.玩家.天数 == 100) 
        {
            单例<Data>.Instance.玩家.天数 = 0;
            单例<Data>.Instance.玩家.年份 ++;
        }

        游戏脚本.更新时间(游戏脚本.时间);
        恢复神力();
        恢复队伍小人血量();

        // There are two independent rolls for a random event each day, one here and one after
        // 国家运作. 触发随机事件 does nothing unless the carried squad has at least five members.
        if(UnityEngine.Random.Range(0, 100) < 30)
        {
            触发随机事件();
        }

        // Food is deducted before the bill credits five days of production. A day that empties the
        // stock therefore still starves the squads, even if the bill adds food afterwards.
        扣除食物();
        打工结算();
        战争计算();

        国家运作();

        if(几率(30))
        {
            触发随机事件();
        }

        if(单例<Data>.Instance.玩家.天数 % 20 == 0) //20...40...60...80...
        {
            国家招募();
        }

        if(单例<Data>.Instance.玩家.天数 % 5 == 0)  //5...10...15...20..25..30..35..40...45...50...
        {
            生成账单();
            刷新岛屿招募();
            精英军巡逻();
            兵力补满();
            
            // Re-entering the current island after the recruitment reset and the elite patrol lets
            // the island view and its events pick up the new state.
            游戏脚本.进入新的岛屿(单例<Data>.Instance.岛屿列表[单例<Data>.Instance.玩家.所处岛屿]);
            游戏脚本.加载岛屿事件();   
        }

        // Saves after all settlement, so every rest is persisted to the slot stored under "选择存档".
        save.SaveGame(PlayerPrefs.GetInt("选择存档"));
       
    }

    /// <summary>
    /// Restores 10% of the cap (rounded down), clamped so the total never exceeds the cap. Example:
    /// with cap 55 and power 50 the gain is 5; with power 52 it is 55 − 52 = 3.
    /// </summary>
    void 恢复神力()
    {
        //神力上限是对玩家角色而言
        int value = 单例<Data>.Instance.玩家.神力 + Mathf.FloorToInt(单例<Data>.Instance.玩家.神力上限 * 0.1f) <= 单例<Data>.Instance.玩家.神力上限 ?
        Mathf.FloorToInt(单例<Data>.Instance.玩家.神力上限 * 0.1f) : 单例<Data>.Instance.玩家.神力上限 - 单例<Data>.Instance.玩家.神力;

        单例<Data>.Instance.玩家.神力 += value;
        游戏脚本.更新神力(游戏脚本.神力);
        提示("神力恢复+" + value );
    }

    /// <summary>
    /// Heals each member of both squads by 5% of max HP (rounded down), capped at max. Example: max
    /// 200 and current 195 gives min(205, 200) = 200.
    /// </summary>
    void 恢复队伍小人血量()
    {
        for (int i = 0; i < 单例<Data>.Instance.玩家.家里小队.Count; i++)
        {
            if(单例<Data>.Instance.玩家.家里小队[i].当前血量 / 单例<Data>.Instance.玩家.家里小队[i].血量 < 0.3)
            {
                单例<Data>.Instance.玩家.家里小队[i].当前血量 = 
                Mathf.Min(单例<Data>.Instance.玩家.家里小队[i].当前血量 + Mathf.FloorToInt(单例<Data>.Instance.玩家.家里小队[i].血量 * 0.05f),
                单例<Data>.Instance.玩家.家里小队[i].血量);

            }
            else 
            {
                单例<Data>.Instance.玩家.家里小队[i].当前血量 = 
                Mathf.Min(单例<Data>.Instance.玩家.家里小队[i].当前血量 + Mathf.FloorToInt(单例<Data>.Instance.玩家.家里小队[i].血量 * 0.05f), 
                单例<Data>.Instance.玩家.家里小队[i].血量);
                
            }
            
        }

        for (int i = 0; i < 单例<Data>.Instance.玩家.携带小队.Count; i++)
        {
            if(单例<Data>.Instance.玩家.携带小队[i].当前血量 / 单例<Data>.Instance.玩家.携带小队[i].血量 < 0.3)
            {
                 单例<Data>.Instance.玩家.携带小队[i].当前血量 = 
                Mathf.Min(单例<Data>.Instance.玩家.携带小队[i].当前血量 + Mathf.FloorToInt(单例<Data>.Instance.玩家.携带小队[i].血量 * 0.05f),
                单例<Data>.Instance.玩家.携带小队[i].血量);

            }
            else 
            {
                单例<Data>.Instance.玩家.携带小队[i].当前血量 = 
                Mathf.Min(单例<Data>.Instance.玩家.携带小队[i].当前血量 + Mathf.FloorToInt(单例<Data>.Instance.玩家.携带小队[i].血量 * 0.05f), 
                单例<Data>.Instance.玩家.携带小队[i].血量);
            
        }

        }

    }

    void 触发随机事件()
    {
        // With fewer than five carried members, nothing happens, not even the "一天过去了!" prompt.
        if (单例<Data>.Instance.玩家.携带小队.Count >= 5) 
        {
            string[] arrText = new string[]{"昨天队内两位队员因为一点小事大打出手其中一方被打的很惨。", "半夜有士兵偷吃了粮食。", "神秘人送你钱。", "队内遭遇霸凌事件，你决定安抚被霸凌的人。", "队伍发生偷盗事件，你损失了一些星币。"};
            // The event has a 25% chance. Otherwise a separate 4% roll decides a robbery, and
            // failing both only a day-passed prompt is queued.
            if(几率(25)) 
            {
                // Range with int arguments excludes the maximum, so this yields 0–4. That matches
                // the five texts in arrText and the five branches in the listener.
                int 随机数 = UnityEngine.Random.Range(0, 5);
                // Old buttons are cleared only when a new event is put on the shared panel.
                清空子元素(公共面板.transform.Find("面板/内容/按钮"));
                公共面板.transform.Find("面板/内容/Text").GetComponent<Text>().text = arrText[随机数];
                {
                    GameObject b = Instantiate(游戏脚本.蓝色按钮, 公共面板.transform.Find("面板/内容/按钮"));
                    b.transform.Find("Text").GetComponent<Text>().text = "确定";
                    // The listener captures 随机数. The effect is chosen when the panel opens but
                    // applied only when 确定 is clicked.
                    b.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        if (随机数 == 0)
                        {
                            // The victim is picked at click time. The loss is capped at current
                            // HP, so HP stops at 0. Example: a member at 30 HP loses 30, not 50.
                            小人 倒霉的小子 = 单例<Data>.Instance.玩家.携带小队[UnityEngine.Random.Range(0, 单例<Data>.Instance.玩家.携带小队.Count)];
                            倒霉的小子.当前血量 -= Mathf.Min(50, 倒霉的小子.当前血量);
                            
                        }
                        else if (随机数 == 1)
                        {
                            // The loss is capped at the stock. With 3 food the player loses 3 and
                            // the prompt shows 粮食-3.
                            int 损失 = Mathf.Min(单例<Data>.Instance.玩家.食物, 5);
                            单例<Data>.Instance.玩家.食物 -= 损失;
                            提示(返回颜色字("#ff3c3c", "粮食-" + 损失));
                        }
                        else if (随机数 == 2)
                        {
                            单例<Data>.Instance.玩家.星币 += 10;
                            游戏脚本.更新星币(游戏脚本.星币);
                            提示("星币+10");
                        }
                        else if (随机数 == 3)
                        {
                            int 损失 = Mathf.Min(单例<Data>.Instance.玩家.食物, 5);
                            单例<Data>.Instance.玩家.食物 -= 损失;
                            提示(返回颜色字("#ff3c3c", "粮食-" + 损失));
                            小人 倒霉的小子 = 单例<Data>.Instance.玩家.携带小队[UnityEngine.Random.Range(0, 单例<Data>.Instance.玩家.携带小队.Count)];
                            倒霉的小子.当前血量 -= Mathf.Min(50, 倒霉的小子.当前血量);
                        }
                        else
                        {
                            // Coins are capped the same way: 6 coins lose 6.
                            int 损失 = Mathf.Min(单例<Data>.Instance.玩家.星币, 10);
                            单例<Data>.Instance.玩家.星币 -= 损失;
                            游戏脚本.更新星币(游戏脚本.星币);
                            提示("星币-" + Mathf.Abs(损失));
                        }
                        公共面板.gameObject.SetActive(false);
                    });
                }


                公共面板.gameObject.SetActive(true);
            }
            else if (几率(4))
            {
                // The bandit team is built before the player chooses. Its size comes from Range(1,
                // 6), which gives 1–5, and it is used only if the player fights.
                队伍 小偷 = 生成队伍(null, "山贼", UnityEngine.Random.Range(1, 6), false, 6);
                清空子元素(公共面板.transform.Find("面板/内容/按钮"));
                公共面板.transform.Find("面板/内容/Text").GetComponent<Text>().text = "打劫嘿嘿嘿嘿嘿嘿,把钱拿出来!";
                {
                    GameObject b = Instantiate(游戏脚本.黄色按钮, 公共面板.transform.Find("面板/内容/按钮"));
                    b.transform.Find("Text").GetComponent<Text>().text = "老实交钱";
                    b.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        // Paying takes at most 500 coins. A player holding 120 loses all 120.
                        int 损失 = Mathf.Min(单例<Data>.Instance.玩家.星币, 500);
                        单例<Data>.Instance.玩家.星币 -= 损失;
                        提示(返回颜色字("#ff3c3c", "你失去了" + 损失 + "星币"));
                        公共面板.gameObject.SetActive(false);
                        游戏脚本.更新星币(游戏脚本.星币);
                    });
                }
                // The fight button appears only when the carried squad is non-empty.
                if(单例<Data>.Instance.玩家.携带小队.Count > 0 )
                {
                    GameObject b = Instantiate(游戏脚本.红色按钮, 公共面板.transform.Find("面板/内容/按钮"));
                    b.transform.Find("Text").GetComponent<Text>().text = "全军出击";
                    b.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        // The 被打劫 flag is set on Data before the battle selection panel opens with
                        // the bandit team.
                        单例<Data>.Instance.被打劫 = true;
                        transform.parent.parent.Find("弹层").GetComponent<选择出战小人>().初始化选择出战小人面板(小偷,1);
                        公共面板.gameObject.SetActive(false);
                    });

                }

                公共面板.gameObject.SetActive(true);
            }
            else 
            {
                提示("一天过去了!");
            }
        }
    }

    /// <summary>
    /// Rebuilds the bill list and applies it. Coin income is the salary plus each factory's random
    /// income plus the (negative) wages; food and ore are five days of production. The three totals
    /// are added to the player.
    /// </summary>
    void 生成账单()
    {
        Transform content = 提示页面.transform.Find("账单/面板/内容/账单/账单/账单");
        int 星币总收入 = 0;
        int 粮食总收入 = 0;
        int 矿物总收入 = 0;

        int 工资 = 0;
        清空子元素(content);
        生成账单条目("官职俸禄与税收", 单例<Data>.Instance.玩家.工资, "星币");
        星币总收入 += 单例<Data>.Instance.玩家.工资;
        for (int i = 0; i < 单例<Data>.Instance.玩家.工厂.Count; i++)
        {
            // Because the integer Range excludes its maximum, a factory earns from 最小收入 to 最大收入 −
            // 1, or exactly 最小收入 when the two are equal.
            int 随机变动 = UnityEngine.Random.Range(单例<Data>.Instance.玩家.工厂[i].最小收入, 单例<Data>.Instance.玩家.工厂[i].最大收入);
            生成账单条目(单例<Data>.Instance.玩家.工厂[i].岛屿 + 单例<Data>.Instance.玩家.工厂[i].名称, 随机变动, "星币");
            星币总收入 += 随机变动;
        }

        for (int i = 0; i < 单例<Data>.Instance.玩家.携带小队.Count; i++)
        {
            // Each member costs a tenth of its price, rounded down, accumulated as a negative sum.
            // Example: prices 120 and 55 give −12 and −5, so 工资 = −17.
            工资 -= Mathf.FloorToInt(单例<Data>.Instance.玩家.携带小队[i].小人价格 / 10);
        }
        for (int i = 0; i < 单例<Data>.Instance.玩家.家里小队.Count; i++)
        {
            工资 -= Mathf.FloorToInt(单例<Data>.Instance.玩家.家里小队[i].小人价格 / 10);
        }
        // When wages exceed the coins held, up to two members leave. The first is taken from the
        // carried squad (falling back to home), the second from home (falling back to carried). 工资
        // was summed beforehand, so these departures do not change this bill.
        if(Mathf.Abs(工资) > 单例<Data>.Instance.玩家.星币) 
        {
            小人 离队小人 = 选择离队小人(单例<Data>.Instance.玩家.携带小队,单例<Data>.Instance.玩家.家里小队);
            小人 离队小人2 = 选择离队小人(单例<Data>.Instance.玩家.家里小队,单例<Data>.Instance.玩家.携带小队);

            if(离队小人 != null && 离队小人2 != null)
            {
                // When both leavers share a 职业类型, one combined message is shown using the first
                // leaver's 职业 name.
                if(离队小人.职业.职业类型 == 离队小人2.职业.职业类型)
                {
                    提示($"两位位{离队小人.职业.名称}离开了队伍");
                }
                else 
                {
                    提示($"一位{离队小人.职业.名称}和一位{离队小人2.职业.名称}离开了队伍");
                }
            }
            else if(离队小人 != null && 离队小人2 == null)
            {
                提示($"一位{离队小人.职业.名称}离开了队伍");
            }
            else if(离队小人 == null && 离队小人2 != null)
            {
                提示($"一位{离队小人2.职业.名称}离开了队伍");
            }


        }

        生成账单条目("工资", 工资, "星币");
        星币总收入 += 工资;
        // Production is credited as five days at once, with the fraction floored. Example: 食物产量
        // 2.3 gives FloorToInt(11.5) = 11.
        生成账单条目("食物产量", Mathf.FloorToInt(单例<Data>.Instance.玩家.食物产量 * 5f), "食物");
        粮食总收入 += Mathf.FloorToInt(单例<Data>.Instance.玩家.食物产量 * 5f);
        生成账单条目("矿物产量", Mathf.FloorToInt(单例<Data>.Instance.玩家.矿石产量 * 5f), "矿产");
        矿物总收入 += Mathf.FloorToInt(单例<Data>.Instance.玩家.矿石产量 * 5f);
        Instantiate(分割线预制体, content);

        生成账单条目("星币总收入", 星币总收入, "星币");
        生成账单条目("粮食总收入", 粮食总收入, "食物");
        生成账单条目("矿物总收入", 矿物总收入, "矿产");

        // 星币总收入 can be negative when wages exceed income, and it is added as is.
        提示页面.transform.Find("账单").gameObject.SetActive(true);
        单例<Data>.Instance.玩家.星币 += 星币总收入;
        单例<Data>.Instance.玩家.食物 += 粮食总收入;
        单例<Data>.Instance.玩家.矿石 += 矿物总收入;
        游戏脚本.更新星币(游戏脚本.星币);
    }

    /// <summary>
    /// Removes and returns a random member of l, or of l1 if l is empty. Returns null when both are
    /// empty. Both lists are modified in place.
    /// </summary>
    public 小人 选择离队小人(List<小人> l, List<小人> l1)
    {
        if(l.Count > 0) 
        {
            小人 离队= l[UnityEngine.Random.Range(0, l.Count)];
            l.Remove(离队);
            return 离队;
            
        }
        else if(l1.Count > 0) 
        {
            小人 离队 = l1[UnityEngine.Random.Range(0, l1.Count)];
            l1.Remove(离队);
            return 离队;
        }
        return null;
    }
    
    /// <summary>
    /// s is the label, n the signed amount and c the unit suffix. Zero or more is shown green with
    /// a "+"; negatives are shown red with their own minus. Example: −17 with 星币 gives "-17星币", and
    /// 0 gives "+0星币".
    /// </summary>
    void 生成账单条目(string s, int n, string c) 
    {
        Transform content = 提示页面.transform.Find("账单/面板/内容/账单/账单/账单");
        // Entries are appended under the content node, so call order is display order. That is why
        // the divider and the totals come last.
        GameObject 条目 = Instantiate(账单预制体, content);
        string str;

        if (n >= 0)
        {
            str = 返回颜色字("#3cff53", "+" + n + c);
        }
        else
        {
            str = 返回颜色字("#ff3c3c", n + c);
        }

        条目.transform.Find("0").GetComponent<Text>().text = s;
        条目.transform.Find("1").GetComponent<Text>().text = str;

    }

    /// <summary>
    /// Every island in the three size lists gets recruitment re-enabled and 闲聊次数 reset to 5. This
    /// runs every five days.
    /// </summary>
    void 刷新岛屿招募()
    {
        for (int i = 0; i < 单例<Data>.Instance.小岛.Count; i++)
        {
            单例<Data>.Instance.小岛[i].可招募 = true;
            单例<Data>.Instance.小岛[i].闲聊次数 = 5;
        }
        for (int i = 0; i < 单例<Data>.Instance.中岛.Count; i++)
        {
            单例<Data>.Instance.中岛[i].可招募 = true;
            单例<Data>.Instance.中岛[i].闲聊次数 = 5;
        }
        for (int i = 0; i < 单例<Data>.Instance.大岛.Count; i++)
        {
            单例<Data>.Instance.大岛[i].可招募 = true;
            单例<Data>.Instance.大岛[i].闲聊次数 = 5;
        }
    }

    void 扣除食物()
    {
        // Consumption is clamped so food never goes below 0. Example: 4 food and 10 consumption
        // give 实际消耗 = 4 and food = 0.
        int 实际消耗 = Mathf.Min(单例<Data>.Instance.玩家.食物, 单例<Data>.Instance.玩家.食物消耗);
        单例<Data>.Instance.玩家.食物 = Mathf.Max(单例<Data>.Instance.玩家.食物 - 单例<Data>.Instance.玩家.食物消耗, 0);


        提示(返回颜色字("#ff3c3c", "粮食消耗-" + 实际消耗));

        // This also fires when consumption exactly uses up the stock. Each member loses 15% of max
        // HP (rounded down), capped at current HP. Example: max 100 and current 10 loses 10.
        if (单例<Data>.Instance.玩家.食物 <= 0)
        {
            提示(返回颜色字("#ff3c3c", "您的食物已耗尽!"));
            for (int i = 0; i < 单例<Data>.Instance.玩家.携带小队.Count; i++)
            {
                单例<Data>.Instance.玩家.携带小队[i].当前血量 -= Mathf.Min(单例<Data>.Instance.玩家.携带小队[i].当前血量,
                Mathf.FloorToInt(单例<Data>.Instance.玩家.携带小队[i].血量 * 0.15f));
            }

            for (int i = 0; i < 单例<Data>.Instance.玩家.家里小队.Count; i++)
            {
                单例<Data>.Instance.玩家.家里小队[i].当前血量 -= Mathf.Min(单例<Data>.Instance.玩家.家里小队[i].当前血量,
                Mathf.FloorToInt(单例<Data>.Instance.玩家.家里小队[i].血量 * 0.15f));
            }
        }
    }

    void 打工结算()
    {
        // The job timer counts down once per rest. Pay is granted only on the day it reaches
        // exactly 0, and then the job is cleared through Working.工作切换(false, null).
        if(单例<Data>.Instance.玩家.工作 != null) 
        {
            单例<Data>.Instance.玩家.工作.时间--;
            if (单例<Data>.Instance.玩家.工作.时间 == 0)
            {
                单例<Data>.Instance.玩家.星币 += 单例<Data>.Instance.玩家.工作.报酬;
                提示(返回颜色字("#3cff53", "打工已完成!"));
                提示(返回颜色字("#3cff53", "星币增加+" + 单例<Data>.Instance.玩家.工作.报酬));
                transform.parent.parent.Find("弹层").GetComponent<Working>().工作切换(false,null);
                游戏脚本.更新星币(游戏脚本.星币);

            }
        }

    }

    /// <summary>
    /// Each nation gains 野心增加. At 100 or more, with population above zero, ambition resets to 0,
    /// discarding any excess, and the nation attacks. Example: 95 + 10 = 105, so it attacks and
    /// ambition becomes 0.
    /// </summary>
    public void 国家运作()
    {
        foreach(国家 item in 单例<Data>.Instance.国家) 
        {
            item.野心 += item.野心增加;

            if(item.野心 >= 100 && item.人口 > 0) 
            {
                item.野心 = 0;
                进攻其他国家(item);
            }
        }
        国家排名();
    }

    public void 进攻其他国家(国家 gj)
    {
        List<国家> 其他国家列表 = new List<国家>();
        foreach (国家 g in 单例<Data>.Instance.国家)
        {
            if (g != gj && g.岛屿.Count > 0)
            {
                其他国家列表.Add(g);

            }
        }
        // Only other nations that still own an island can be attacked; with none, there is no war.
        if (其他国家列表.Count == 0) return;
        int 防守方下标 = UnityEngine.Random.Range(0, 其他国家列表.Count);
        国家 防守方 = 其他国家列表[防守方下标];
        // The defender's island is chosen at random, and its coordinate is recorded on both
        // nations until the war resolves.
        岛屿 入侵岛屿 = 单例<Data>.Instance.岛屿列表[防守方.岛屿[UnityEngine.Random.Range(0, 防守方.岛屿.Count)]];
        gj.入侵岛屿.Add(入侵岛屿.坐标);
        防守方.被入侵岛屿.Add(入侵岛屿.坐标);
        // Type 1 islands get 320 attackers against 400 defenders over 20 days; all other types get
        // 80 against 100 over 5 days. The base defence chance is 80%.
        战争 z = new 战争
        {
            岛屿 = 入侵岛屿.坐标,
            进攻国家 = gj.id,
            进攻人数 = 入侵岛屿.岛屿类型 == 1 ? 320 : 80,
            防守国家 = 防守方.id,
            防守人数 = 入侵岛屿.岛屿类型 == 1 ? 400 : 100,
            防守胜率 = 80,
            交战天数 = 入侵岛屿.岛屿类型 == 1 ? 20 : 5,
            玩家介入 = false



        };
        入侵岛屿.他国侵略军 = 生成队伍(单例<Data>.Instance.国家列表[z.进攻国家], "侵略军", z.进攻人数, false, 7);
        // A defender whose elite army is in the island's 队伍 holds the island with certainty.
        if (入侵岛屿.队伍.Contains(防守方.精英军)) 
        {
            z.防守胜率 = 100;
        }
        单例<Data>.Instance.战争.Add(z);

    }

    public void 国家招募()
    {
        foreach (国家 g in 单例<Data>.Instance.国家)
        {
            g.人口 += g.招募人数;
        }
        国家排名();
    }

    /// <summary>
    /// Each rest takes one day off every war. At 0, an island with an elite army always holds;
    /// otherwise Range(0,100) &lt; 防守胜率 succeeds with that percentage, for example 80 of 100
    /// values.
    /// </summary>
    public void 战争计算()
    {
        for (int i = 0; i < 单例<Data>.Instance.战争.Count; i++)
        {
            单例<Data>.Instance.战争[i].交战天数--;
            if (单例<Data>.Instance.战争[i].交战天数 == 0)
            {

                if (单例<Data>.Instance.岛屿列表[单例<Data>.Instance.战争[i].岛屿].精英军 != null)
                {
                    防守成功(单例<Data>.Instance.战争[i]);
                }
                else if (UnityEngine.Random.Range(0, 100) < 单例<Data>.Instance.战争[i].防守胜率)
                {
                    防守成功(单例<Data>.Instance.战争[i]);
                }
                else
                {
                    进攻成功(单例<Data>.Instance.战争[i]);
                }
                // Both outcomes remove the war from 战争, shifting later wars down by one. Stepping
                // i back re-checks the same index so the next war is not skipped.
                i--;
            }
        }

    }

    /// <summary>
    /// The attacker loses half the defender count (100 defenders cost 50). The island then moves
    /// between size lists by 岛屿类型: 1 to 中岛, 0 to 大岛, any other value to 小岛.
    /// </summary>
    public void 进攻成功(战争 z)
    {
        //扣人
        单例<Data>.Instance.国家列表[z.进攻国家].人口 -= z.防守人数 / 2;
        //易主
        if (单例<Data>.Instance.岛屿列表[z.岛屿].岛屿类型 == 1)
        {
            单例<Data>.Instance.国家列表[z.防守国家].岛屿.Remove(z.岛屿);
            单例<Data>.Instance.国家列表[z.防守国家].中岛.Remove(z.岛屿);
            单例<Data>.Instance.国家列表[z.进攻国家].岛屿.Add(z.岛屿);
            单例<Data>.Instance.国家列表[z.进攻国家].中岛.Add(z.岛屿);
        }
        else if (单例<Data>.Instance.岛屿列表[z.岛屿].岛屿类型 == 0)
        {
            单例<Data>.Instance.国家列表[z.防守国家].岛屿.Remove(z.岛屿);
            单例<Data>.Instance.国家列表[z.防守国家].大岛.Remove(z.岛屿);
            单例<Data>.Instance.国家列表[z.进攻国家].岛屿.Add(z.岛屿);
            单例<Data>.Instance.国家列表[z.进攻国家].大岛.Add(z.岛屿);
        }
        else
        {
            单例<Data>.Instance.国家列表[z.防守国家].岛屿.Remove(z.岛屿);
            单例<Data>.Instance.国家列表[z.防守国家].小岛.Remove(z.岛屿);
            单例<Data>.Instance.国家列表[z.进攻国家].岛屿.Add(z.岛屿);
            单例<Data>.Instance.国家列表[z.进攻国家].小岛.Add(z.岛屿);

        }
        // A zeroed, inactive elite army is skipped by 精英军巡逻 when it belongs to its nation's 精英军.
        if (单例<Data>.Instance.岛屿列表[z.岛屿].精英军 != null)
        {
            单例<Data>.Instance.岛屿列表[z.岛屿].精英军.队伍人数 = 0;
            单例<Data>.Instance.岛屿列表[z.岛屿].精英军.小队状态 = false;
        }
        
        // 岛屿易主 already sets 守军. The assignment at the end of this method then replaces it with
        // 1000 troops for type 0, 400 for type 1 and 100 otherwise.
        岛屿易主(单例<Data>.Instance.岛屿列表[z.岛屿], 单例<Data>.Instance.国家列表[z.进攻国家]);
        单例<Data>.Instance.战争.Remove(z);
        单例<Data>.Instance.岛屿列表[z.岛屿].他国侵略军 = null;
        单例<Data>.Instance.国家列表[z.进攻国家].入侵岛屿.Remove(z.岛屿);
        单例<Data>.Instance.国家列表[z.防守国家].被入侵岛屿.Remove(z.岛屿);

        //生成新的防守方
        单例<Data>.Instance.岛屿列表[z.岛屿].守军 = 生成队伍(单例<Data>.Instance.国家列表[z.进攻国家], "守军", 
        单例<Data>.Instance.岛屿列表[z.岛屿].岛屿类型 == 0 ? 1000 : (单例<Data>.Instance.岛屿列表[z.岛屿].岛屿类型 == 1 ? 400 : 100), false, 0);
    }
    /// <summary>
    /// The attacker loses its whole force and the garrison loses half of it (320 attackers cost
    /// 160). The garrison is queued in 战后队伍 for 兵力补满.
    /// </summary>
    public void 防守成功(战争 z)
    {
        
        单例<Data>.Instance.国家列表[z.进攻国家].人口 -= z.进攻人数;
        单例<Data>.Instance.岛屿列表[z.岛屿].守军.队伍人数 -= z.进攻人数 / 2;
        单例<Data>.Instance.战后队伍.Add(单例<Data>.Instance.岛屿列表[z.岛屿].守军);
        单例<Data>.Instance.战争.Remove(z);
        单例<Data>.Instance.岛屿列表[z.岛屿].他国侵略军 = null;
        单例<Data>.Instance.国家列表[z.进攻国家].入侵岛屿.Remove(z.岛屿);
        单例<Data>.Instance.国家列表[z.防守国家].被入侵岛屿.Remove(z.岛屿);
    }

    /// <summary>
    /// Renames the island after the conqueror, sets its owner, builds a garrison of 400 for type 1
    /// or 100 otherwise, clears the elite, and hands any factory to Factory.岛屿工厂收缴.
    /// </summary>
    public void 岛屿易主(岛屿 d, 国家 g)
    {
        d.岛屿名称 = g.名称 + "占领"; 
        d.所属国家 = g.id;
        d.他国侵略军 = null;
        d.守军 = 生成队伍(g, "守军", d.岛屿类型 == 1 ? 400 : 100, false, 0);
        d.精英军 = null;
        if(d.工厂 != null) 
        {
            transform.parent.parent.Find("弹层").GetComponent<Factory>().岛屿工厂收缴(d);
        }
    }

    /// <summary>
    /// Every five days, each nation whose elite is active and owns a medium island moves the elite
    /// to a random 中岛. It is removed from its previous island first, so only one island references
    /// it.
    /// </summary>
    public void 精英军巡逻()
    {
        foreach (国家 g in 单例<Data>.Instance.国家)
        {
            if (g.精英军.小队状态 && g.中岛.Count > 0)
            {
                int 随机数 = UnityEngine.Random.Range(0, g.中岛.Count);

                // A nation that had no medium island at the start has no island to leave.
                if (g.精英军.处于岛屿 != null)
                {
                    单例<Data>.Instance.岛屿列表[g.精英军.处于岛屿].精英军 = null;
                    单例<Data>.Instance.岛屿列表[g.精英军.处于岛屿].队伍.Remove(g.精英军);
                }
                单例<Data>.Instance.岛屿列表[g.中岛[随机数]].精英军 = g.精英军;
                单例<Data>.Instance.岛屿列表[g.中岛[随机数]].队伍.Add(g.精英军);
                g.精英军.处于岛屿 = g.中岛[随机数];

            }

        }

    }

    /// <summary>
    /// Teams of 队伍类型 0 are refilled fully and dequeued. Others gain 50 per call up to the cap and
    /// are dequeued once full. Example: 160 of 400 reaches 360 after four calls and 400 on the
    /// fifth.
    /// </summary>
    public void 兵力补满()
    {
        for (int i = 0; i < 单例<Data>.Instance.战后队伍.Count; i++)
        {
            if (单例<Data>.Instance.战后队伍[i].队伍类型 == 0)
            {
                单例<Data>.Instance.战后队伍[i].队伍人数 = 单例<Data>.Instance.战后队伍[i].队伍人数上限;
                单例<Data>.Instance.战后队伍.Remove(单例<Data>.Instance.战后队伍[i]);
                // Removing the current entry shifts the list, so i steps back to visit the entry
                // that took its place.
                i--;
            }
            else 
            {
                单例<Data>.Instance.战后队伍[i].队伍人数 = Mathf.Min(单例<Data>.Instance.战后队伍[i].队伍人数 + 50, 单例<Data>.Instance.战后队伍[i].队伍人数上限);
                if (单例<Data>.Instance.战后队伍[i].队伍人数 == 单例<Data>.Instance.战后队伍[i].队伍人数上限)
                {
                    单例<Data>.Instance.战后队伍.Remove(单例<Data>.Instance.战后队伍[i]);
                    i--;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Spawns at most one prompt per frame, makes it clickable, and starts its timed removal.
        if(提示列表.Count > 0) 
        {
            GameObject 提示 = Instantiate(提示预制体, 提示页面.transform.Find("提示"));
            提示.transform.Find("Text").GetComponent<Text>().text = 提示列表[0];
            提示.AddComponent<Button>();
            提示.GetComponent<Button>().onClick.AddListener(delegate () 
            {  
                // Only a click on the latest prompt re-enables the rest button, so older prompts
                // can be dismissed without unlocking it.
                if(存在提示 == 提示) 
                {
                    存在提示 = null;
                    gameObject.GetComponent<Button>().interactable = true;
                }
                // Once the prompt is destroyed by a click, the next step of 删除提示 sees the
                // destroyed object through Unity's null check and stops.
                Destroy(提示);
                
                if(提示列表.Count == 0) 
                {
                    提示中 = false;
                }
            });
            存在提示 = 提示;
            提示列表.RemoveAt(0);
            StartCoroutine(删除提示(提示, 0));
        }
    }

    /// <summary>
    /// Only queues the text. It appears on the next Update.
    /// </summary>
    public void 提示(string str)
    {
        提示列表.Add(str);
    }

    /// <summary>
    /// Waits 0.1 s per step, starting a fresh coroutine for each step. When n exceeds 20, after 21
    /// waits (about 2.1 s), it destroys the prompt. If the queue is then empty, it clears 提示中 and
    /// re-enables the rest button.
    /// </summary>
    public IEnumerator 删除提示(GameObject g, int n) 
    {
        if (!g)
        {
            yield break;
        }
        if(n > 20 && g)
        {
            Destroy(g);
            if(提示列表.Count == 0) 
            {
                提示中 = false;
                gameObject.GetComponent<Button>().interactable = true;
            }
            yield break;
        }
        else 
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(删除提示(g, n + 1));
        }
    }
}
