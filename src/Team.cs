/*
 * Shows the player's resources and two squads, home (家里小队) and camp (携带小队), and opens a shared
 * detail panel in either dismiss mode or dispatch mode. Start must run before any open method,
 * since it caches every panel node by hierarchy path and wires the fixed buttons. Each panel is
 * filled by a coroutine that builds rows from one prefab, waits a frame, then shows the panel.
 * Confirmed dismissals and dispatches change the squad lists in Data.Instance.玩家 directly, then
 * close the detail panel and rebuild the team panel. A member's detail view shows promotion
 * requirements and can promote the member in place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Team : Fun
{
    public Transform 队伍面板;

    // 脚本
    GamePage 游戏脚本;

    // 队伍面板
    Text 玩家粮食文本;
    Text 玩家矿石文本;
    Text 玩家人口文本;
    Text 玩家粮食增量文本;
    Text 玩家矿石增量文本;
    Text 玩家每日消耗粮食文本;
    Transform 队伍详情面板;
    Transform 家;
    Transform 营地;
    Button 前往营地按钮;
    Button 前往家按钮;

    // 队伍详情面板
    Transform 队伍详情容器;
    Button 取消按钮;
    Button 派遣按钮;
    Button 解雇按钮;
    GameObject 详情小人;
    bool 解雇状态;

    // 小人详情面板
    Transform 小人详情面板;

    // Start is called before the first frame update
    void Start()
    {
        // GamePage sits two levels up the hierarchy. It supplies the coin and divine-power refresh
        // calls and the button prefabs used in the member detail view.
        游戏脚本 = transform.parent.parent.GetComponent<GamePage>();

        玩家粮食文本 = 队伍面板.Find("面板/玩家资产/食物/食物总量/食物底板/食物文本").GetComponent<Text>();
        玩家矿石文本 = 队伍面板.Find("面板/玩家资产/矿石/矿石总量/矿石底板/矿石文本").GetComponent<Text>();
        玩家人口文本 = 队伍面板.Find("面板/玩家资产/人口/人口总量/人口底板/人口文本").GetComponent<Text>();
        玩家粮食增量文本 = 队伍面板.Find("面板/玩家资产/食物/食物增量/食物增量文本").GetComponent<Text>();
        玩家矿石增量文本 = 队伍面板.Find("面板/玩家资产/矿石/矿石增量/矿石增量文本").GetComponent<Text>();
        玩家每日消耗粮食文本 = 队伍面板.Find("面板/玩家资产/人口/人口消耗/食物图标/人口消耗文本").GetComponent<Text>();
        // The detail panel and the member detail panel are siblings of 队伍面板, so they are found
        // through its parent.
        队伍详情面板 = 队伍面板.parent.Find("队伍详情");

        队伍详情容器 = 队伍详情面板.Find("面板/内容/详情蒙版/详情容器");
        取消按钮 = 队伍详情面板.Find("面板/按钮/取消").GetComponent<Button>();
        派遣按钮 = 队伍详情面板.Find("面板/按钮/派遣").GetComponent<Button>();
        解雇按钮 = 队伍详情面板.Find("面板/按钮/解雇").GetComponent<Button>();
        // This one prefab is the row template for both dismiss and dispatch mode.
        详情小人 = Resources.Load("Prefabs/小人", typeof(GameObject)) as GameObject;

        家 = 队伍面板.Find("面板/玩家队伍/家");
        营地 = 队伍面板.Find("面板/玩家队伍/营地");
        前往营地按钮 = 队伍面板.Find("面板/玩家队伍/前往营地").GetComponent<Button>();
        前往家按钮 = 队伍面板.Find("面板/玩家队伍/前往家").GetComponent<Button>();

        小人详情面板 = 队伍面板.parent.Find("小人详情");

        // 取消解雇选择
        取消按钮.onClick.AddListener(() =>
        {
            // Dismiss selection mode removes every listener on the cancel button, this one
            // included, and installs its own.
            for (int i = 0; i < 队伍详情容器.childCount; i++)
            {
                队伍详情容器.GetChild(i).Find("解雇选中").gameObject.SetActive(false);
            }
            取消按钮.gameObject.SetActive(false);
            解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);
            解雇状态 = false;
        });

        // 打开家的解雇面板
        家.Find("蓝色按钮").GetComponent<Button>().onClick.AddListener(() =>
        {
            队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "家";
            // Argument 0 selects the home squad and 1 the camp squad, as in 打开派遣面板.
            打开解雇面板(0);
        });

        营地.Find("蓝色按钮").GetComponent<Button>().onClick.AddListener(() =>
        {
            队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "营地";
            打开解雇面板(1);
        });

        // 打开家的派遣面板
        前往家按钮.onClick.AddListener(() =>
        {
            // The title names the squad the members leave from. Going home lists the camp squad,
            // which 打开派遣面板(1) uses as its source list.
            队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "营地"; // 和它反的
            打开派遣面板(1);
        });

        // 打开营地的派遣面板
        前往营地按钮.onClick.AddListener(() =>
        {
            队伍详情面板.Find("面板/标题/0").GetComponent<Text>().text = "家"; // 和它反的
            打开派遣面板(0);
        });
    }

    // 打开队伍面板
    public void 打开队伍面板()
    {
        StartCoroutine(加载队伍面板(Data.Instance.玩家));
    }

    /// <summary>
    /// 打开队伍详情派遣模式
    /// </summary>
    /// <param name="i">0家 1营地</param>
    public void 打开派遣面板(int i)
    {
        // The first list is the source that is shown and removed from, and the second is the
        // destination. For example, i == 0 moves members from home to camp.
        StartCoroutine(加载派遣详情面板(i == 0 ? Data.Instance.玩家.家里小队 : Data.Instance.玩家.携带小队,
                                    i == 0 ? Data.Instance.玩家.携带小队 : Data.Instance.玩家.家里小队));
    }

    /// <summary>
    /// 打开队伍详情解雇模式
    /// </summary>
    /// <param name="i">0家 1营地</param>
    public void 打开解雇面板(int i)
    {
        StartCoroutine(加载解雇详情面板(i == 0 ? Data.Instance.玩家.家里小队 : Data.Instance.玩家.携带小队));
    }

    IEnumerator 加载队伍面板(玩家 玩)
    {
        // Values pass through 返回数字 as strings before display.
        玩家粮食文本.text = 返回数字(玩.食物 + "");
        玩家矿石文本.text = 返回数字(玩.矿石 + "");
        玩家人口文本.text = 玩.总人口 + "";
        玩家粮食增量文本.text = $"+{返回数字(玩.食物产量 + "")}/天";
        玩家矿石增量文本.text = $"+{返回数字(玩.矿石产量 + "")}/天";
        玩家每日消耗粮食文本.text = $"-{返回数字(玩.食物消耗 + "")}/天";

        yield return 0;

        // When 基地类型 is 100, the home entry and both transfer buttons are hidden, and only the camp
        // row is filled.
        if (玩.基地类型 != 100)
        {
            家.gameObject.SetActive(true);
            队伍面板.Find("面板/玩家队伍/前往营地").gameObject.SetActive(true);
            队伍面板.Find("面板/玩家队伍/前往家").gameObject.SetActive(true);

            家.Find("人口图标/人口文本").GetComponent<Text>().text = $"{玩.家里小队.Count}/{玩.基地上限}";
            // Home production comes from the island entry indexed by the player's 基地坐标.
            家.Find("食物图标/食物文本").GetComponent<Text>().text = $"+{返回数字(Data.Instance.岛屿列表[玩.基地坐标].食物产量 + "")}/天";
            家.Find("矿石图标/矿石文本").GetComponent<Text>().text = $"+{返回数字(Data.Instance.岛屿列表[玩.基地坐标].矿石产量 + "")}/天";
        }
        else
        {
            家.gameObject.SetActive(false);
            队伍面板.Find("面板/玩家队伍/前往营地").gameObject.SetActive(false);
            队伍面板.Find("面板/玩家队伍/前往家").gameObject.SetActive(false);
        }

        // The camp count is always shown against a fixed 20, not a field of the player.
        营地.Find("人口图标/人口文本").GetComponent<Text>().text = $"{玩.携带小队.Count}/20";

        yield return 0;

        // The daily wage total adds up each member's price divided by 10 across both squads and
        // shows it negated. For example, prices 25 and 9 give 2 + 0, so the total shows as -2.
        int result = 0;
        for (int i = 0; i < Data.Instance.玩家.携带小队.Count; i++)
        {
            result -= Mathf.FloorToInt(Data.Instance.玩家.携带小队[i].小人价格 / 10);
        }
        for (int i = 0; i < Data.Instance.玩家.家里小队.Count; i++)
        {
            result -= Mathf.FloorToInt(Data.Instance.玩家.家里小队[i].小人价格 / 10);
        }

        队伍面板.Find("面板/玩家收入/Text").GetComponent<Text>().text = 返回颜色字("#ff3c3c", "队伍结算日工资：" + result);
    }

    // 解雇面板协程
    IEnumerator 加载解雇详情面板(List<小人> list)
    {
        // The selection and running price are locals captured by the row and button lambdas, so
        // each opening starts with a fresh selection.
        List<小人> selectList = new List<小人>();
        int 价格 = 0;

        清空子元素(队伍详情容器);
        selectList.Clear();

        // Each opening starts outside selection mode, so row clicks do nothing until the dismiss
        // button is pressed once.
        解雇状态 = false;

        foreach (小人 r in list)
        {
            GameObject g = Instantiate(详情小人, 队伍详情容器);
            Transform t = g.transform;

            // 设置数据
            t.Find("血条").GetComponent<Slider>().minValue = 0;
            t.Find("血条").GetComponent<Slider>().maxValue = r.血量;
            t.Find("血条").GetComponent<Slider>().value = r.当前血量;
            // A 血量状态 of 0 picks the full-health colour and 1 the light-injury colour. Any other
            // value picks the heavy-injury colour.
            t.Find("血条/血条/血").GetComponent<Image>().color = r.血量状态 == 0 ? 满血颜色 : r.血量状态 == 1 ? 轻伤颜色 : 重伤颜色;
            t.Find("职业").GetComponent<Text>().text = r.职业.名称;
            t.Find("头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + r.头像, typeof(Sprite)) as Sprite;
            t.Find("头像/武器").GetComponent<Image>().sprite = Resources.Load("Tu/Wuqi/" + r.武器.武器贴图, typeof(Sprite)) as Sprite;
            t.Find("头像/武器").GetComponent<Image>().SetNativeSize();
            t.Find("头像/轻伤").gameObject.SetActive(r.血量状态 == 1);
            t.Find("头像/重伤").gameObject.SetActive(r.血量状态 == 2);
            t.Find("体质").GetComponent<Text>().text = "体质：" + r.力量;
            t.Find("技巧").GetComponent<Text>().text = "技巧：" + r.技巧;
            t.Find("选中").gameObject.SetActive(false);
            t.Find("解雇").gameObject.SetActive(false);

            t.Find("详情").GetComponent<Button>().onClick.AddListener(() =>
            {
                StartCoroutine(加载小人详情(r, g));
            });

            // A Button is added to the row's 点击 child at runtime, because dismiss clicks go
            // through that child rather than the whole row.
            t.Find("点击").gameObject.AddComponent<Button>();
            t.Find("点击").gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Clicking toggles the member in or out of the selection and keeps 价格 as the sum
                // of selected prices. For example, selecting prices 30 and 50 shows ×80, and
                // deselecting the 30 then shows ×50.
                if (解雇状态)
                {
                    if (selectList.Contains(r))
                    {
                        t.Find("解雇").gameObject.SetActive(false);
                        selectList.Remove(r);
                        价格 -= r.小人价格;
                    }
                    else
                    {
                        t.Find("解雇").gameObject.SetActive(true);
                        selectList.Add(r);
                        价格 += r.小人价格;
                    }
                    解雇按钮.transform.Find("解雇价格").GetComponent<Text>().text = "×" + 价格;
                }
            });
        }

        // 按钮操作
        取消按钮.gameObject.SetActive(false);
        派遣按钮.gameObject.SetActive(false);
        派遣按钮.transform.Find("派遣价格").gameObject.SetActive(false);
        解雇按钮.gameObject.SetActive(true);
        解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);

        // Clearing the listeners stops handlers from earlier openings, which captured other lists
        // and selections, from firing as well.
        解雇按钮.onClick.RemoveAllListeners();
        // The button works in two phases. The first press enters selection mode, and a later press
        // confirms. Confirmation only happens when coins cover 价格; otherwise nothing changes and
        // the selection stays.
        解雇按钮.onClick.AddListener(() =>
        {
            if (解雇状态)
            {
                if (Data.Instance.玩家.星币 >= 价格)
                {
                    // Selected members are removed from the Data squad list itself, and coins are
                    // reduced per member, so the total deducted equals 价格. An empty selection
                    // deducts nothing but still closes the panel and reloads.
                    foreach (小人 r in selectList)
                    {
                        list.Remove(r);
                        Data.Instance.玩家.星币 -= r.小人价格;
                    }

                    游戏脚本.更新星币(游戏脚本.星币);
                    队伍详情面板.gameObject.SetActive(false);
                    StartCoroutine(加载队伍面板(Data.Instance.玩家));
                }
            }
            else
            {
                取消按钮.gameObject.SetActive(true);
                取消按钮.onClick.RemoveAllListeners();
                // This cancel handler is registered here as well as in Start; it also clears
                // selectList and resets the price and its text, which the Start handler does not touch.
                取消按钮.onClick.AddListener(() =>
                {
                    解雇状态 = false;
                    selectList.Clear();
                    价格 = 0;
                    for (int i = 0; i < 队伍详情容器.childCount; i++)
                    {
                        队伍详情容器.GetChild(i).Find("解雇").gameObject.SetActive(false);
                    }
                    取消按钮.gameObject.SetActive(false);
                    解雇按钮.transform.Find("解雇价格").GetComponent<Text>().text = "×0";
                    解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);
                });

                解雇按钮.transform.Find("解雇价格").gameObject.SetActive(true);
                解雇状态 = true;
            }
        });

        yield return 0;

        // The panel is activated only after every row and button is set up and a frame has passed.
        队伍详情面板.gameObject.SetActive(true);
    }

    // 派遣面板协程
    IEnumerator 加载派遣详情面板(List<小人> list, List<小人> list2)
    {
        List<小人> selectList = new List<小人>();
        int 派遣总数 = 0;
        int 派遣价格 = 0;

        清空子元素(队伍详情容器);

        selectList.Clear();

        foreach (小人 r in list)
        {
            GameObject g = Instantiate(详情小人, 队伍详情容器);
            Transform t = g.transform;

            // 设置数据
            t.Find("血条").GetComponent<Slider>().minValue = 0;
            t.Find("血条").GetComponent<Slider>().maxValue = r.血量;
            t.Find("血条").GetComponent<Slider>().value = r.当前血量;
            t.Find("血条/血条/血").GetComponent<Image>().color = r.血量状态 == 0 ? 满血颜色 : r.血量状态 == 1 ? 轻伤颜色 : 重伤颜色;
            t.Find("职业").GetComponent<Text>().text = r.职业.名称;
            t.Find("头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + r.头像, typeof(Sprite)) as Sprite;
            t.Find("头像/武器").GetComponent<Image>().sprite = Resources.Load("Tu/Wuqi/" + r.武器.武器贴图, typeof(Sprite)) as Sprite;
            t.Find("头像/武器").GetComponent<Image>().SetNativeSize();
            t.Find("头像/轻伤").gameObject.SetActive(r.血量状态 == 1);
            t.Find("头像/重伤").gameObject.SetActive(r.血量状态 == 2);
            t.Find("体质").GetComponent<Text>().text = "体质：" + r.力量;
            t.Find("技巧").GetComponent<Text>().text = "技巧：" + r.技巧;
            t.Find("选中").gameObject.SetActive(false);
            t.Find("解雇").gameObject.SetActive(false);

            t.Find("详情").GetComponent<Button>().onClick.AddListener(() =>
            {
                StartCoroutine(加载小人详情(r, g));
            });

            // In dispatch mode the whole row gets the Button, and whether a member is selected is
            // read from its 选中 marker's active state.
            g.AddComponent<Button>();
            g.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (t.Find("选中").gameObject.activeSelf)
                {
                    selectList.Remove(r);
                    t.Find("选中").gameObject.SetActive(false);
                    // Each selected member costs one divine power (神力), so 派遣价格 always equals the
                    // number selected.
                    派遣价格 -= 1;
                }
                else
                {
                    selectList.Add(r);
                    t.Find("选中").gameObject.SetActive(true);
                    派遣价格 += 1;
                }
                // The cost shows in red when divine power is short. For example, 神力 2 with 3
                // selected shows a red "3", while 3 selected with enough power shows "x3".
                派遣按钮.transform.Find("派遣价格").GetComponent<Text>().text = Data.Instance.玩家.神力 < 派遣价格 ? 返回颜色字("#ff3c3c", 派遣价格 + "") : "x" + 派遣价格;
            });

            // Yielding after each row spreads row creation over several frames.
            yield return 0;
        }

        取消按钮.gameObject.SetActive(false);
        派遣按钮.gameObject.SetActive(true);
        派遣按钮.transform.Find("派遣价格").gameObject.SetActive(true);
        派遣按钮.transform.Find("派遣价格").GetComponent<Text>().text = "x0";
        解雇按钮.gameObject.SetActive(false);
        解雇按钮.transform.Find("解雇价格").gameObject.SetActive(false);

        // 在这个队伍详情中只允许选择派遣的小队
        派遣按钮.onClick.RemoveAllListeners();
        派遣按钮.onClick.AddListener(() =>
        {
            // Dispatch needs at least one selected member and enough divine power. Each moved
            // member is appended to the destination list and takes one point of divine power, so
            // the total drop equals 派遣价格.
            if (Data.Instance.玩家.神力 >= 派遣价格 && selectList.Count > 0)
            {
                foreach (小人 r in selectList)
                {
                    list.Remove(r);
                    list2.Add(r);
                    Data.Instance.玩家.神力--;
                }

                游戏脚本.更新神力(游戏脚本.神力);
                队伍详情面板.gameObject.SetActive(false);
                StartCoroutine(加载队伍面板(Data.Instance.玩家));
            }
        });

        yield return 0;

        队伍详情面板.gameObject.SetActive(true);
    }

    // 加载小人详情
    IEnumerator 加载小人详情(小人 r, GameObject gr)
    {
        // 文本
        Text 小人详情_名称 = 小人详情面板.Find("面板/标题/0").GetComponent<Text>();
        Text 小人详情_武器 = 小人详情面板.Find("面板/内容/装备/武器").GetComponent<Text>();
        Text 小人详情_装备 = 小人详情面板.Find("面板/内容/装备/装备").GetComponent<Text>();
        Transform 小人详情_按钮容器 = 小人详情面板.Find("面板/内容/按钮");
        // 容器
        Transform 小人详情_满级 = 小人详情面板.Find("面板/内容/属性/满级");
        Transform 小人详情_未满级 = 小人详情面板.Find("面板/内容/属性/未满级");

        // Waiting one frame here lets the node lookups finish before the text is filled in.
        yield return 0;

        小人详情_名称.text = $"{r.名称}({r.职业.名称})";
        小人详情_武器.text = $"当前武器：{r.武器.名称}";
        小人详情_装备.text = $"当前装备：{r.装备.名称}";

        // Clearing the button container stops repeat openings, and the rerun after a promotion,
        // from stacking extra Cancel and Promote buttons.
        清空子元素(小人详情_按钮容器);
        // A 是否满级 of 0 shows the current stats beside the next stage's requirements and stats. Any
        // other value shows only the current stats.
        if (r.职业.是否满级 == 0)
        {
            bool 可升职 = false;
            小人详情_未满级.gameObject.SetActive(true);
            小人详情_满级.gameObject.SetActive(false);

            // Each requirement line shows the owned amount, in red when it is below the needed
            // amount, followed by the needed amount.
            小人详情_未满级.Find("当前属性/属性/星币/消耗星币").GetComponent<Text>().text = $"{(Data.Instance.玩家.星币 >= r.职业.升职消耗星币 ? Data.Instance.玩家.星币 + "" : 返回颜色字("#ff3c3c", Data.Instance.玩家.星币 + ""))}/{r.职业.升职消耗星币}";
            小人详情_未满级.Find("当前属性/属性/力量/力量属性").GetComponent<Text>().text = $"力量：{(r.力量 >= r.职业.下一阶段.力量 ? r.力量 + "" : 返回颜色字("#ff3c3c", r.力量 + ""))}/{r.职业.下一阶段.力量}";
            小人详情_未满级.Find("当前属性/Text").GetComponent<Text>().text = $"攻击力：{r.攻击力}\n攻击速度：{r.攻击速度}秒/次\n攻击距离：{r.攻击距离}\n移动速度：{r.移动速度}\n防御力：{r.防御力}";

            小人详情_未满级.Find("升级属性/属性/矿石/消耗矿石").GetComponent<Text>().text = $"{(Data.Instance.玩家.矿石 >= r.职业.升职消耗矿石 ? Data.Instance.玩家.矿石 + "" : 返回颜色字("#ff3c3c", Data.Instance.玩家.矿石 + ""))}/{r.职业.升职消耗矿石}";
            小人详情_未满级.Find("升级属性/属性/技巧/技巧属性").GetComponent<Text>().text = $"技巧：{(r.技巧 >= r.职业.下一阶段.技巧 ? r.技巧 + "" : 返回颜色字("#ff3c3c", r.技巧 + ""))}/{r.职业.下一阶段.技巧}";
            // The next stage's move speed is 20 + 技巧 - 降低移速, with 降低移速 parsed as an integer. For
            // example, 技巧 5 and "3" give 22. A non-numeric string makes int.Parse throw.
            小人详情_未满级.Find("升级属性/Text").GetComponent<Text>().text = $"攻击力：{r.职业.下一阶段.武器.攻击力}\n攻击速度：{r.职业.下一阶段.武器.攻击速度}秒/次\n攻击距离：{r.职业.下一阶段.武器.攻击距离}\n移动速度：{20 + r.技巧 - int.Parse(r.职业.下一阶段.装备.降低移速)}\n防御力：{r.职业.下一阶段.装备.防御}";

            // Promotion needs all four conditions: enough coins, enough ore, enough strength and
            // enough technique.
            if (Data.Instance.玩家.星币 >= r.职业.升职消耗星币 && Data.Instance.玩家.矿石 >= r.职业.升职消耗矿石 && r.力量 >= r.职业.下一阶段.力量 && r.技巧 >= r.职业.下一阶段.技巧)
            {
                可升职 = true;
            }

            GameObject 返回 = Instantiate(游戏脚本.黄色按钮, 小人详情_按钮容器);
            返回.transform.Find("Text").GetComponent<Text>().text = "取消";
            返回.GetComponent<Button>().onClick.AddListener(() =>
            {
                小人详情面板.gameObject.SetActive(false);
            });
            GameObject 升职按钮 = Instantiate(游戏脚本.蓝色按钮, 小人详情_按钮容器);
            升职按钮.transform.Find("Text").GetComponent<Text>().text = "升职";
            // The Promote button is always created, but it is clickable only when every
            // requirement is met.
            升职按钮.GetComponent<Button>().interactable = 可升职;
            升职按钮.GetComponent<Button>().onClick.AddListener(() =>
            {
                Data.Instance.玩家.星币 -= r.职业.升职消耗星币;
                Data.Instance.玩家.矿石 -= r.职业.升职消耗矿石;
                游戏脚本.更新星币(游戏脚本.星币);

                // The member's class becomes the next stage. The row is then refreshed and this
                // coroutine reruns, so the view shows the new stage or the max-level layout.
                r.职业 = r.职业.下一阶段;

                gr.transform.Find("职业").GetComponent<Text>().text = r.职业.名称;
                gr.transform.Find("头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + r.头像, typeof(Sprite)) as Sprite;
                gr.transform.Find("头像/武器").GetComponent<Image>().sprite = Resources.Load("Tu/Wuqi/" + r.武器.武器贴图, typeof(Sprite)) as Sprite;
                gr.transform.Find("头像/武器").GetComponent<Image>().SetNativeSize();
                gr.transform.Find("体质").GetComponent<Text>().text = "体质：" + r.力量;
                gr.transform.Find("技巧").GetComponent<Text>().text = "技巧：" + r.技巧;

                StartCoroutine(加载小人详情(r, gr));
            });
        }
        else
        {
            小人详情_未满级.gameObject.SetActive(false);
            小人详情_满级.gameObject.SetActive(true);

            小人详情_满级.Find("满级属性/Text").GetComponent<Text>().text = $"攻击力：{r.攻击力}\n攻击速度：{r.攻击速度}秒/次\n攻击距离：{r.攻击距离}\n移动速度：{r.移动速度}\n防御力：{r.防御力}";
        }

        yield return 0;

        小人详情面板.gameObject.SetActive(true);
    }
}
