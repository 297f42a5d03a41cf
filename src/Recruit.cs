/*
 * Generates recruitable units for an island, shows them as selectable rows and hires the selection
 * into the player's squad. 打开招募面板 clears the previous selection. When the GamePage refresh flag is
 * set, it starts 加载招募面板, which calls 生成小人 for a new batch, builds a row per unit with a click
 * handler that toggles selection, and wires the hire button. Otherwise the rows from the last load
 * are shown again. 招募小人列表 and 招募总价 hold the current selection and its summed price, shared by the
 * row handlers, the hire handler and 打开招募面板.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Recruit : Fun
{

    GamePage 游戏脚本;

    Transform 招募面板;

    GameObject 招募小人;

    List<小人> 招募小人列表;

    int 招募总价;

    public Rest rest;


    void Start()
    {
        招募面板 = transform.Find("招募小人");
        游戏脚本 = transform.parent.GetComponent<GamePage>();
        招募小人 = Resources.Load("Prefabs/小人") as GameObject;
        招募小人列表 = new List<小人>();

    }

    /// <summary>
    /// 打开招募面板
    /// </summary>
    public void 打开招募面板(岛屿 dy)
    {
        // Any selection from an earlier opening is dropped before the panel is shown again, with
        // its total, cost text, row marks and hire button.
        招募小人列表.Clear();
        招募总价 = 0;
        招募面板.Find("面板/内容/花费/1").GetComponent<Text>().text = "0";
        招募面板.Find("面板/内容/按钮/1").GetComponent<Button>().interactable = false;
        Transform 招募内容 = 招募面板.Find("面板/内容/招募列表/招募蒙版/招募内容");
        for (int i = 0; i < 招募内容.childCount; i++)
        {
            招募内容.GetChild(i).Find("选中").gameObject.SetActive(false);
        }

        // The flag is cleared once the coroutine starts, so the same rows are reused until
        // something sets it again.
        if (游戏脚本.招募小人刷新)
        {
            StartCoroutine(加载招募面板(dy));
            游戏脚本.招募小人刷新 = false;
        }
        else
        {
            招募面板.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 生成n个小人
    /// </summary>
    /// <param name="n">生成数量</param>
    public void 生成小人(List<小人> list, int n, 岛屿 dy)
    {
        小人 小人;
        int 力量;
        int 技巧;
        职业 职业;
        for (int i = 0; i < n; i++)
        {

            力量 = 生成属性();
            技巧 = 生成属性();
            // Units on an island owned by a nation with id under 50 may take that nation's main
            // profession, depending on 几率(60). Otherwise a random profession group is picked and
            // its first entry used.
            if (dy.所属国家 < 50 && 几率(60))
            {
                int x = UnityEngine.Random.Range(0, 单例<Data>.Instance.职业.Count);
                职业 = 单例<Data>.Instance.职业[单例<Data>.Instance.国家列表[dy.所属国家].主流职业][0];
            }
            else
            {
                int x = UnityEngine.Random.Range(0, 单例<Data>.Instance.职业.Count);

                职业 = 单例<Data>.Instance.职业[x][0];
            }
            // A unit below the profession's strength or skill requirement gets 职业[0][0] instead.
            // Health is ten times strength, so strength 7 gives 70, and it starts full.
            if (力量 < 职业.力量 || 技巧 < 职业.技巧)
            {
                职业 = 单例<Data>.Instance.职业[0][0];
            }
            小人 = new 小人()
            {
                名称 = 单例<Data>.Instance.小人名称列表[UnityEngine.Random.Range(0, 单例<Data>.Instance.小人名称列表.Count)].InnerText,
                头像 = UnityEngine.Random.Range(1, 37).ToString(),
                力量 = 力量,
                技巧 = 技巧,
                职业 = 职业,
                血量 = 力量 * 10,
                当前血量 = 力量 * 10,
            };
            // The price is set before the unit is listed, because the selection total adds 小人价格.
            计算小人价格(小人);
            list.Add(小人);
        }
    }

    IEnumerator 加载招募面板(岛屿 dy)
    {
        Transform 招募内容 = 招募面板.Find("面板/内容/招募列表/招募蒙版/招募内容");
        Text 花费 = 招募面板.Find("面板/内容/花费/1").GetComponent<Text>();
        Button 雇佣按钮 = 招募面板.Find("面板/内容/按钮/1").GetComponent<Button>();

        List<小人> 小人列表 = new List<小人>();

        // Batch size by island type, with an exclusive upper bound: type 0 gives 5 to 19, type 1
        // gives 3 to 9, type 2 gives 2 to 4, and any other type gives 1 or 2.
        int 数量 = UnityEngine.Random.Range(dy.岛屿类型 == 0 ? 5 : dy.岛屿类型 == 1 ? 3 : dy.岛屿类型 == 2 ? 2 : 1, dy.岛屿类型 == 0 ? 20 : dy.岛屿类型 == 1 ? 10 : dy.岛屿类型 == 2 ? 5 : 3);

        生成小人(小人列表, 数量, dy);
        //计算招募总价
        招募总价 = 0;

        清空子元素(招募内容);

        for (int i = 0; i < 数量; i++)
        {
            // 小人 and 副本 are declared inside the loop body, so each row's click handler captures
            // its own unit and row.
            小人 小人 = 小人列表[i];

            GameObject 副本 = Instantiate(招募小人, 招募内容);
            Transform 副本子集 = 副本.transform;
            副本子集.Find("血条").GetComponent<Slider>().minValue = 0;
            副本子集.Find("血条").GetComponent<Slider>().maxValue = 小人列表[i].血量;
            副本子集.Find("血条").GetComponent<Slider>().value = 小人列表[i].当前血量;
            副本子集.Find("血条/血条/血").GetComponent<Image>().color = 小人列表[i].血量状态 == 0 ? 满血颜色 : 小人列表[i].血量状态 == 1 ? 轻伤颜色 : 重伤颜色;
            副本子集.Find("职业").GetComponent<Text>().text = 小人列表[i].职业.名称;
            副本子集.Find("头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + 小人列表[i].头像, typeof(Sprite)) as Sprite;
            副本子集.Find("头像/武器").GetComponent<Image>().sprite = Resources.Load("Tu/Wuqi/" + 小人列表[i].武器.武器贴图, typeof(Sprite)) as Sprite;
            副本子集.Find("头像/武器").GetComponent<Image>().SetNativeSize();
            副本子集.Find("头像/轻伤").gameObject.SetActive(小人列表[i].血量状态 == 1);
            副本子集.Find("头像/重伤").gameObject.SetActive(小人列表[i].血量状态 == 2);
            副本子集.Find("体质").GetComponent<Text>().text = "体质：" + 小人列表[i].力量;
            副本子集.Find("技巧").GetComponent<Text>().text = "技巧：" + 小人列表[i].技巧;


            副本子集.Find("选中").gameObject.SetActive(false);//选中
            副本子集.Find("解雇").gameObject.SetActive(false);//解雇
            副本子集.Find("详情").gameObject.SetActive(false);//详情
            // The click area gets a Button added at runtime; since each row is a new instance, it
            // carries exactly one handler.
            副本子集.Find("点击").gameObject.AddComponent<Button>();
            副本子集.Find("点击").GetComponent<Button>().onClick.AddListener(delegate
            {
                if (招募小人列表.Contains(小人))
                {
                    招募总价 -= 小人.小人价格;
                    花费.text = 招募总价.ToString();
                    招募小人列表.Remove(小人);
                    副本.transform.Find("选中").gameObject.SetActive(false);
                }
                else
                {
                    // A new pick is allowed only while selected plus carried units stay within 20.
                    // For example, with 18 carried, two can be selected and a third shows the
                    // full-team message.
                    if (招募小人列表.Count + 单例<Data>.Instance.玩家.携带小队.Count < 20)
                    {
                        招募总价 += 小人.小人价格;
                        花费.text = 招募总价.ToString();
                        招募小人列表.Add(小人);
                        副本.transform.Find("选中").gameObject.SetActive(true);
                    }
                    else
                    {
                        rest.提示("队伍上限已满!");
                    }
                }
                // Hiring needs at least one selected unit and enough coins for the total; coins
                // are not checked again when hiring.
                雇佣按钮.interactable = 招募小人列表.Count > 0 && 单例<Data>.Instance.玩家.星币 >= 招募总价;
            });
        }

        花费.text = 招募总价.ToString();
        雇佣按钮.interactable = false;
        // The hire button persists across loads, so old handlers are removed to keep only the one
        // bound to this island's batch.
        雇佣按钮.onClick.RemoveAllListeners();
        雇佣按钮.onClick.AddListener(delegate
        {
            // Owner id 100 hires without a relation check, while owners below 6 need a relation of
            // 0 or more. A hire adds the units, pays the total, marks the island as no longer
            // recruitable and hides the island page's blue button clone.
            if (dy.所属国家 == 100)
            {
                for (int i = 0; i < 招募小人列表.Count; i++)
                {
                    单例<Data>.Instance.玩家.携带小队.Add(招募小人列表[i]);
                }
                单例<Data>.Instance.玩家.星币 -= 招募总价;
                游戏脚本.更新星币(游戏脚本.星币);
                dy.可招募 = false;
                游戏脚本.transform.Find("岛屿页面/交互按钮/蓝色按钮(Clone)").gameObject.SetActive(false);
            }

            if (dy.所属国家 < 6)
            {
                if (单例<Data>.Instance.国家列表[dy.所属国家].关系 < 0)
                {
                    rest.提示(返回颜色字("#ff3c53", "与当前国家关系不足!"));
                }
                else
                {
                    for (int i = 0; i < 招募小人列表.Count; i++)
                    {
                        单例<Data>.Instance.玩家.携带小队.Add(招募小人列表[i]);
                    }
                    单例<Data>.Instance.玩家.星币 -= 招募总价;
                    游戏脚本.更新星币(游戏脚本.星币);
                    dy.可招募 = false;
                    游戏脚本.transform.Find("岛屿页面/交互按钮/蓝色按钮(Clone)").gameObject.SetActive(false);
                }
            }
            // The selection is cleared and the panel closed after every click, including a refused
            // one.
            招募小人列表.Clear();

            招募面板.gameObject.SetActive(false);
        });
        // The panel appears one frame after the rows are built.
        yield return 0;
        招募面板.gameObject.SetActive(true);
    }


}
