/*
 * Builds the nation list popup and the internal affairs panel from the shared 单例<Data> state, and
 * handles the player's nation actions. 打开国家面板 empties the container and calls 初始化国家预制体 once per
 * card, starting with the player's own card. Each card's buttons lead to 退出国家, 创建国家, joining or
 * 送礼事件. The first three change player or nation data and then rebuild the list by calling 打开国家面板
 * again; a confirmed gift updates its card in place. A player nation value of 100 means the player
 * belongs to no nation and is passed on as a null card. Start must run first, since the other
 * methods use the transforms and prefab it looks up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Nation : Fun
{
    GamePage 游戏脚本;

    Transform 国家面板;
    Transform 国家容器;
    GameObject 国家预制体;

    public Transform 内政面板;

    /// <summary>
    /// Parallel to 职位俸禄 and 职位名称 and indexed by the player's 官职 from 0 to 6. Entry i is the
    /// contribution target for reaching rank i, so 打开内政面板 shows 职位贡献[职位 + 1] as the next goal.
    /// </summary>
    int[] 职位贡献 = new int[] { 0, 10, 100, 500, 2000, 4000, 10000 };
    /// <summary>
    /// Salary shown for each rank; rank 0 has a negative value of -20.
    /// </summary>
    int[] 职位俸禄 = new int[] { -20, 100, 200, 500, 1500, 2500, 5000 };

    string[] 职位名称 = new string[] { "平民", "下夫", "中夫", "上夫", "下领主", "中领主", "上领主" };



    void Start()
    {
        // All lookups are relative to the grandparent, which must hold the GamePage and the 弹层
        // popups; any other hierarchy makes these lookups return null.
        游戏脚本 = transform.parent.parent.GetComponent<GamePage>();

        国家面板 = transform.parent.parent.Find("弹层/国家");
        国家容器 = 国家面板.Find("面板/内容/内容蒙版/国家容器");
        国家预制体 = Resources.Load("Prefabs/国家", typeof(GameObject)) as GameObject;

        内政面板 = transform.parent.parent.Find("弹层/国家内政");
    }

    /// <summary>
    /// 打开国家面板事件
    /// </summary>
    public void 打开国家面板()
    {
        // Old cards are removed first, so every call rebuilds the whole list.
        清空子元素(国家容器);

        // The player's own card always comes first. It gets a null argument when 玩家.国家 is 100,
        // otherwise the nation stored at that id.
        初始化国家预制体(单例<Data>.Instance.玩家.国家 == 100 ? null : 单例<Data>.Instance.国家列表[单例<Data>.Instance.玩家.国家]);
        foreach (国家 国家 in 单例<Data>.Instance.国家)
        {
            // Skips the player's nation so it is not listed twice.
            if (国家.id != 单例<Data>.Instance.玩家.国家)
            {
                初始化国家预制体(国家);
            }
        }

    }

    public void 关闭国家开关()
    {
        transform.GetComponent<Toggle>().isOn = false;
    }

    /// <summary>
    /// 退出国家
    /// </summary>
    public void 退出国家()
    {
        国家面板.Find("退出国家面板").gameObject.SetActive(false);
        // The relation drop and the confiscation both read the nation through 玩家.国家, so they must
        // run before it is set to 100 below. For example, a relation of 10 becomes -20, after
        // which that card offers gifts instead of joining.
        单例<Data>.Instance.国家列表[单例<Data>.Instance.玩家.国家].关系 -= 30;
        transform.parent.parent.Find("弹层").GetComponent<Factory>().国家工厂收缴(单例<Data>.Instance.国家列表[单例<Data>.Instance.玩家.国家]);
        // 100 marks no nation; contribution and salary restart from zero.
        单例<Data>.Instance.玩家.国家 = 100;
        单例<Data>.Instance.玩家.贡献 = 0;
        单例<Data>.Instance.玩家.工资 = 0;

        打开国家面板();
    }

    /// <summary>
    /// 初始化国家预制体
    /// </summary>
    /// <param name="gj"></param>
    public void 初始化国家预制体(国家 gj)
    {
        // Each card starts with all four action buttons hidden and enables only the one its branch
        // needs.
        GameObject 预制体副本 = Instantiate(国家预制体, 国家容器);
        Transform 预制体特征 = 预制体副本.transform;
        预制体特征.Find("国家内容/内容2/按钮/创建国家").gameObject.SetActive(false);
        预制体特征.Find("国家内容/内容2/按钮/退出国家").gameObject.SetActive(false);
        预制体特征.Find("国家内容/内容2/按钮/申请加入").gameObject.SetActive(false);
        预制体特征.Find("国家内容/内容2/按钮/送礼").gameObject.SetActive(false);


        // Three card kinds: null for a player without a nation, the player's own nation, and any
        // other nation.
        if (gj == null || gj.id == 单例<Data>.Instance.玩家.国家)
        {
            //该国家是自己国家或玩家未加入国家
            if (gj == null)
            {
                //未加入国家
                预制体特征.Find("国家标题/国家头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + 单例<Data>.Instance.玩家.头像, typeof(Sprite)) as Sprite;
                // Without a nation, the card shows the player's own avatar, population and island
                // counts instead of a nation's.
                预制体特征.Find("国家标题/国家头像/国家人口").GetComponent<Text>().text = 单例<Data>.Instance.玩家.总人口.ToString();
                预制体特征.Find("国家标题/国家名称").GetComponent<Text>().text = "靓仔";
                预制体特征.Find("国家标题/内政按钮").gameObject.SetActive(false);
                预制体特征.Find("国家标题/关系文本").gameObject.SetActive(false);
                预制体特征.Find("国家内容/内容1/Text").gameObject.SetActive(false);
                预制体特征.Find("国家内容/内容2/占领岛屿/占领小岛").GetComponent<Text>().text = string.Format("占领小岛：{0}", 单例<Data>.Instance.玩家.拥有小岛.Count.ToString());
                预制体特征.Find("国家内容/内容2/占领岛屿/占领中岛").GetComponent<Text>().text = string.Format("占领中岛：{0}", 单例<Data>.Instance.玩家.拥有中岛.Count.ToString());
                预制体特征.Find("国家内容/内容2/占领岛屿/占领大岛").GetComponent<Text>().text = string.Format("占领大岛：{0}", 单例<Data>.Instance.玩家.拥有大岛.Count.ToString());

                预制体特征.Find("国家内容/内容2/按钮/创建国家").gameObject.SetActive(true);
                // The 50000 gate matches what 创建国家 deducts; this button only opens the founding
                // panel.
                预制体特征.Find("国家内容/内容2/按钮/创建国家").GetComponent<Button>().interactable = 单例<Data>.Instance.玩家.星币 >= 50000;
                预制体特征.Find("国家内容/内容2/按钮/创建国家").GetComponent<Button>().onClick.RemoveAllListeners();
                预制体特征.Find("国家内容/内容2/按钮/创建国家").GetComponent<Button>().onClick.AddListener(delegate
                {
                    国家面板.Find("建国面板").gameObject.SetActive(true);
                });
            }
            else
            {
                //自己的国家
                预制体特征.Find("国家标题/国家头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + gj.头像, typeof(Sprite)) as Sprite;
                预制体特征.Find("国家标题/国家头像/国家人口").GetComponent<Text>().text = gj.人口.ToString();
                预制体特征.Find("国家标题/国家名称").GetComponent<Text>().text = gj.名称;
                // Only the player's own nation gets the internal affairs button, so 打开内政面板 is
                // reached only while the player has a nation.
                预制体特征.Find("国家标题/内政按钮").gameObject.SetActive(true);
                预制体特征.Find("国家标题/内政按钮").GetComponent<Button>().onClick.RemoveAllListeners();
                预制体特征.Find("国家标题/内政按钮").GetComponent<Button>().onClick.AddListener(delegate
                {
                    打开内政面板();
                });
                预制体特征.Find("国家内容/内容1/Text").gameObject.SetActive(true);
                // The status line shows one thing, in this order: the first island this nation
                // invades, else the first island invading it, else its ambition and daily growth
                // in green.
                if (gj.入侵岛屿.Count > 0)
                {
                    // The other nation's name comes from the island's owner here; for an island
                    // under attack it comes from the invading army's nation instead.
                    预制体特征.Find("国家内容/内容1/Text").GetComponent<Text>().text = string.Format("正在入侵{0}国:{1}", 单例<Data>.Instance.国家列表[单例<Data>.Instance.岛屿列表[gj.入侵岛屿[0]].所属国家].名称, gj.入侵岛屿[0]);
                }
                else if (gj.被入侵岛屿.Count > 0)
                {
                    预制体特征.Find("国家内容/内容1/Text").GetComponent<Text>().text = string.Format("正在遭受{0}国入侵:{1}", 单例<Data>.Instance.国家列表[单例<Data>.Instance.岛屿列表[gj.被入侵岛屿[0]].他国侵略军.所属国家].名称, gj.被入侵岛屿[0]);
                }
                else
                {
                    预制体特征.Find("国家内容/内容1/Text").GetComponent<Text>().text = string.Format("野心{0}  +{1}%/日", gj.野心.ToString(), 返回颜色字("#09bc00", gj.野心增加.ToString()));
                }
                预制体特征.Find("国家内容/内容2/占领岛屿/占领小岛").GetComponent<Text>().text = string.Format("占领小岛：{0}", gj.小岛.Count.ToString());
                预制体特征.Find("国家内容/内容2/占领岛屿/占领中岛").GetComponent<Text>().text = string.Format("占领中岛：{0}", gj.中岛.Count.ToString());
                预制体特征.Find("国家内容/内容2/占领岛屿/占领大岛").GetComponent<Text>().text = string.Format("占领大岛：{0}", gj.大岛.Count.ToString());
                预制体特征.Find("国家标题/关系文本").gameObject.SetActive(false);


                预制体特征.Find("国家内容/内容2/按钮/退出国家").gameObject.SetActive(true);
                预制体特征.Find("国家内容/内容2/按钮/退出国家").GetComponent<Button>().onClick.RemoveAllListeners();
                预制体特征.Find("国家内容/内容2/按钮/退出国家").GetComponent<Button>().onClick.AddListener(delegate
                {
                    国家面板.Find("退出国家面板").gameObject.SetActive(true);
                });
            }
        }
        else
        {
            预制体特征.Find("国家标题/国家头像").GetComponent<Image>().sprite = Resources.Load("Tu/Tou/tou_" + gj.头像, typeof(Sprite)) as Sprite;
            预制体特征.Find("国家标题/国家头像/国家人口").GetComponent<Text>().text = gj.人口.ToString();
            预制体特征.Find("国家标题/国家名称").GetComponent<Text>().text = gj.名称;
            预制体特征.Find("国家标题/内政按钮").gameObject.SetActive(false);
            // Only other nations show the relation value, which decides the button below.
            预制体特征.Find("国家标题/关系文本").gameObject.SetActive(true);
            预制体特征.Find("国家标题/关系文本").GetComponent<Text>().text = "关系：" + gj.关系.ToString();
            预制体特征.Find("国家内容/内容1/Text").gameObject.SetActive(true);
            if (gj.入侵岛屿.Count > 0)
            {
                预制体特征.Find("国家内容/内容1/Text").GetComponent<Text>().text = string.Format("正在入侵{0}国:{1}", 单例<Data>.Instance.国家列表[单例<Data>.Instance.岛屿列表[gj.入侵岛屿[0]].所属国家].名称, gj.入侵岛屿[0]);
            }
            else if (gj.被入侵岛屿.Count > 0)
            {
                预制体特征.Find("国家内容/内容1/Text").GetComponent<Text>().text = string.Format("正在遭受{0}国入侵:{1}", 单例<Data>.Instance.国家列表[单例<Data>.Instance.岛屿列表[gj.被入侵岛屿[0]].他国侵略军.所属国家].名称, gj.被入侵岛屿[0]);
            }
            else
            {
                预制体特征.Find("国家内容/内容1/Text").GetComponent<Text>().text = string.Format("野心{0}  +{1}%/日", gj.野心.ToString(), 返回颜色字("#09bc00", gj.野心增加.ToString()));
            }
            预制体特征.Find("国家内容/内容2/占领岛屿/占领小岛").GetComponent<Text>().text = string.Format("占领小岛：{0}", gj.小岛.Count.ToString());
            预制体特征.Find("国家内容/内容2/占领岛屿/占领中岛").GetComponent<Text>().text = string.Format("占领中岛：{0}", gj.中岛.Count.ToString());
            预制体特征.Find("国家内容/内容2/占领岛屿/占领大岛").GetComponent<Text>().text = string.Format("占领大岛：{0}", gj.大岛.Count.ToString());

            //判断当前国家关系
            if (gj.关系 >= 0)
            {
                //判断是否加入国家
                if (单例<Data>.Instance.玩家.国家 == 100)
                {
                    // A relation of 0 or more offers joining, but only to a player with no nation;
                    // a member of another nation sees no button. Joining sets the nation id and
                    // rebuilds the list, leaving contribution unchanged.
                    预制体特征.Find("国家内容/内容2/按钮/申请加入").gameObject.SetActive(true);
                    预制体特征.Find("国家内容/内容2/按钮/申请加入").GetComponent<Button>().onClick.RemoveAllListeners();
                    预制体特征.Find("国家内容/内容2/按钮/申请加入").GetComponent<Button>().onClick.AddListener(delegate
                    {
                        单例<Data>.Instance.玩家.国家 = gj.id;
                        打开国家面板();
                    });
                }
            }
            else
            {
                //送礼按钮
                预制体特征.Find("国家内容/内容2/按钮/送礼").gameObject.SetActive(true);
                // The gift button is enabled at 1000 coins, the price of one gift.
                预制体特征.Find("国家内容/内容2/按钮/送礼").GetComponent<Button>().interactable = 单例<Data>.Instance.玩家.星币 >= 1000;
                // The handler gets this card's relation text and button so a confirmed gift can
                // update them in place without rebuilding the list.
                预制体特征.Find("国家内容/内容2/按钮/送礼").GetComponent<Button>().onClick.RemoveAllListeners();
                预制体特征.Find("国家内容/内容2/按钮/送礼").GetComponent<Button>().onClick.AddListener(delegate
                {
                    //送礼事件
                    送礼事件(gj, 预制体特征.Find("国家标题/关系文本").GetComponent<Text>(), 预制体特征.Find("国家内容/内容2/按钮/送礼").GetComponent<Button>());
                });
            }
        }

    }

    /// <summary>
    /// 送礼
    /// </summary>
    public void 送礼事件(国家 gj, Text 关系, Button 送礼按钮)
    {

        // The confirmation popup is shared, so its button row is emptied first; otherwise buttons
        // from an earlier popup would pile up.
        Transform 公共面板 = transform.parent.parent.Find("弹层/公共事件");
        清空子元素(公共面板.transform.Find("面板/内容/按钮"));

        公共面板.transform.Find("面板/内容/Text").GetComponent<Text>().text = string.Format("是否消耗1000星币换取{0}国1点关系!", gj.名称);
        GameObject b = Instantiate(游戏脚本.黄色按钮, 公共面板.transform.Find("面板/内容/按钮"));
        b.transform.Find("Text").GetComponent<Text>().text = "取消";
        b.GetComponent<Button>().onClick.AddListener(delegate
        {
            公共面板.gameObject.SetActive(false);
        });
        GameObject c = Instantiate(游戏脚本.蓝色按钮, 公共面板.transform.Find("面板/内容/按钮"));
        c.transform.Find("Text").GetComponent<Text>().text = "确定";
        c.GetComponent<Button>().onClick.AddListener(delegate
        {
            // Coins are taken on confirm, and the gift button stays enabled only while 1000 more
            // remain. For example, 2500 coins allows a second gift and leaves 500 after it. The
            // card's buttons are not rebuilt here, so once the relation reaches 0 the join option
            // appears only when the list is next opened.
            单例<Data>.Instance.玩家.星币 -= 1000;
            gj.关系 += 1;
            关系.text = "关系：" + gj.关系.ToString();
            游戏脚本.更新星币(游戏脚本.星币);
            送礼按钮.interactable = 单例<Data>.Instance.玩家.星币 >= 1000;
            公共面板.gameObject.SetActive(false);
        });
        公共面板.gameObject.SetActive(true);
    }

    /// <summary>
    /// 创建国家
    /// </summary>
    public void 创建国家()
    {
        // Founds the player's nation under the fixed id 50, with empty island lists and a random
        // avatar from 1 to 36, since Random.Range with ints excludes the upper bound.
        国家 新国家 = new 国家()
        {
            id = 50,
            名称 = "玩家",
            人口 = 单例<Data>.Instance.玩家.总人口,
            野心 = 0,
            主流职业 = 0,
            关系 = 0,
            岛屿 = new List<string>(),
            小岛 = new List<string>(),
            中岛 = new List<string>(),
            大岛 = new List<string>(),
            头像 = UnityEngine.Random.Range(1, 37).ToString(),
            入侵岛屿 = new List<string>(),
            被入侵岛屿 = new List<string>(),
            国家名次 = 0
        };
        // Coins are not checked again here; the create button's 50000 gate is what keeps this from
        // running short.
        单例<Data>.Instance.玩家.星币 -= 50000;
        //赋予国家
        单例<Data>.Instance.国家列表[新国家.id] = 新国家;
        // The nation is stored at id 50, replacing any entry there, and the player joins it, so
        // the rebuilt list shows it as the player's own card.
        单例<Data>.Instance.玩家.国家 = 新国家.id;
        游戏脚本.更新星币(游戏脚本.星币);
        打开国家面板();
    }

    /// <summary>
    /// 内政面板
    /// </summary>
    public void 打开内政面板()
    {

        //计算工资
        计算工资();

        // Requires the player to be in a nation and 官职 to be between 0 and 6. At rank 6 there is
        // no next threshold, so a fixed text replaces it. For example, rank 2 (中夫) shows 500 as
        // the next target and a salary of 200.
        int 贡献 = 单例<Data>.Instance.玩家.贡献;
        int 职位 = 单例<Data>.Instance.玩家.官职;


        内政面板.Find("面板/内容/职位").GetComponent<Text>().text = "职位：" + 职位名称[职位];
        内政面板.Find("面板/内容/贡献").GetComponent<Text>().text = string.Format("贡献：{0}（{1}）", 贡献, 返回颜色字("#a45536", 职位 < 6 ? 职位贡献[职位 + 1] + "升职" : "权力の顶点"));
        内政面板.Find("面板/内容/工资").GetComponent<Text>().text = "工资：" + 职位俸禄[职位];

        // The war text is reset, then one line is appended per invading island and then one per
        // island under attack.
        内政面板.Find("面板/内容/战争岛屿/Viewport/Content/Text").GetComponent<Text>().text = "";
        foreach (string 岛屿 in 单例<Data>.Instance.国家列表[单例<Data>.Instance.玩家.国家].入侵岛屿)
        {
            内政面板.Find("面板/内容/战争岛屿/Viewport/Content/Text").GetComponent<Text>().text += string.Format("正在入侵{0}国{1}\n", 单例<Data>.Instance.国家列表[单例<Data>.Instance.岛屿列表[岛屿].所属国家].名称, 岛屿);
        }
        foreach (string 岛屿 in 单例<Data>.Instance.国家列表[单例<Data>.Instance.玩家.国家].被入侵岛屿)
        {
            内政面板.Find("面板/内容/战争岛屿/Viewport/Content/Text").GetComponent<Text>().text += string.Format("正在遭受{0}国入侵{1}\n", 单例<Data>.Instance.国家列表[单例<Data>.Instance.岛屿列表[岛屿].他国侵略军.所属国家].名称, 岛屿);
        }

        内政面板.gameObject.SetActive(true);
    }


}
