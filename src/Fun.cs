/*
 * Builds and refreshes the game world held in the shared 单例<Data>.Instance store, and provides the
 * random rolls, pricing and text formatting used around it. A new game goes through 创建新游戏 into the
 * 首次加载游戏 coroutine. It reads the XML record lists, resets every collection, then builds weapons,
 * equipment, careers, countries, islands, garrisons and the player, in that order because each
 * step reads what the earlier ones stored. Continuing a game rebuilds only the XML-based catalogs
 * and then hands off to Save.ReadGame. The remaining methods generate recruits and their prices,
 * rank countries, compute wages, and write player values into UI Text components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Fun : MonoBehaviour
{
    /// <summary>
    /// 玩家选择的国家
    /// </summary>
    public 国家 玩家选择国家;

    /// <summary>
    /// 满血颜色
    /// </summary>
    private Color 满血;
    /// <summary>
    /// Parses the fixed hex string into the backing field on every read and returns that field, so
    /// each read gives a freshly parsed value. The three properties below work the same way.
    /// </summary>
    public Color 满血颜色
    {
        get
        {
            ColorUtility.TryParseHtmlString("#abdba5", out 满血);
            return 满血;
        }
    }

    /// <summary>
    /// 轻伤颜色
    /// </summary>
    private Color 轻伤;
    public Color 轻伤颜色
    {
        get
        {
            ColorUtility.TryParseHtmlString("#dbcea5", out 轻伤);
            return 轻伤;
        }
    }

    /// <summary>
    /// 重伤颜色
    /// </summary>
    private Color 重伤;
    public Color 重伤颜色
    {
        get
        {
            ColorUtility.TryParseHtmlString("#fe7980", out 重伤);
            return 重伤;
        }
    }

    /// <summary>
    /// 死亡颜色
    /// </summary>
    private Color 死亡;
    public Color 死亡颜色
    {
        get
        {
            ColorUtility.TryParseHtmlString("#c0c0c0", out 死亡);
            return 死亡;
        }
    }

    /// <summary>
    /// 生成指定数量小人
    /// </summary>
    public void 生成小人(List<小人> list, int n)
    {
        // Each recruit gets its two stats first, because the career check, health and price all
        // derive from them. Example: 力量 35 gives 350 for both 血量 and 当前血量.
        小人 小 = null;
        int 力量 = 0;
        int 技巧 = 0;
        职业 职 = null;
        for (int i = 0; i < n; i++)
        {
            力量 = 生成属性();
            技巧 = 生成属性();
            职 = 生成玩家招募小人职业(力量, 技巧);
            小 = new 小人()
            {
                名称 = 单例<Data>.Instance.小人名称列表[UnityEngine.Random.Range(0, 单例<Data>.Instance.小人名称列表.Count)].InnerText,
                头像 = UnityEngine.Random.Range(1, 37).ToString(),
                力量 = 力量,
                技巧 = 技巧,
                职业 = 职,
                血量 = 力量 * 10,
                当前血量 = 力量 * 10
            };
            // The price is set after the object is built because it reads the 力量 and 技巧 just
            // assigned.
            计算小人价格(小);
            list.Add(小);
        }
    }
    /// <summary>
    /// 生成玩家招募小人的职业
    /// </summary>
    public 职业 生成玩家招募小人职业(int i, int j)
    {
        // Picks a random career group and takes element 0 of it, so every group needs at least one
        // entry. If the recruit's stats fall below that career's requirements, element 0 of group
        // 0 is used instead.
        int r = UnityEngine.Random.Range(0, 单例<Data>.Instance.职业.Count);
        职业 zy = 单例<Data>.Instance.职业[r][0];
        if (i < zy.力量 || j < zy.技巧)
        {
            zy = 单例<Data>.Instance.职业[0][0];
        }
        return zy;
    }

    /// <summary>
    /// 几率
    /// </summary>
    public bool 几率(int i)
    {
        // Random.Range with ints excludes 100, so this draws 0 to 99. Because the test is <=, the
        // chance is (i+1)%: 几率(1) succeeds on 0 or 1, which is 2%.
        return UnityEngine.Random.Range(0, 100) <= i;
    }
    public bool 几率(float i)
    {
        // The float overload of Random.Range includes both ends, so the chance here is about i%.
        return UnityEngine.Random.Range(0f, 100f) <= i;
    }


    /// <summary>
    /// 数转换为字符串
    /// </summary>
    public string 返回数字(string i)
    {
        string tempStr = null;
        // Shortens a digit string according to its length and keeps only the leading digits.
        // "12345" becomes "1万", "1234567" becomes "123万", "123456789" becomes "1亿" and
        // "1234567890" becomes "12亿". Strings of 1 to 4 digits, or 11 and more, come back
        // unchanged.
        if (i.Length == 5)
        {
            tempStr = string.Format("{0}万", i[0].ToString());
        }
        else if (i.Length == 6)
        {
            tempStr = string.Concat(i.Substring(0, 2), "万");
        }
        else if (i.Length == 7)
        {
            tempStr = string.Concat(i.Substring(0, 3), "万");
        }
        else if (i.Length == 8)
        {
            tempStr = string.Concat(i.Substring(0, 4), "万");
        }
        else if (i.Length == 9)
        {
            tempStr = string.Concat(i.Substring(0, 1), "亿");
        }
        else if (i.Length == 10)
        {
            tempStr = string.Concat(i.Substring(0, 2), "亿");
        }
        else
        {
            tempStr = i;
        }
        return tempStr;
    }


    /// <summary>
    /// 返回颜色字
    /// </summary>
    public string 返回颜色字(string c1, string c2)
    {
        // Wraps c2 in a Unity rich-text color tag. Example: ("#ff0000", "5") gives
        // "<color=#ff0000>5</color>".
        return "<color=" + c1 + ">" + c2 + "</color>";
    }

    /// <summary>
    /// 生成随机属性
    /// </summary>
    public int 生成属性()
    {
        // Rolls the tiers from highest to lowest and stops at the first success. The upper bound
        // is exclusive, so the results are 81 to 90, 71 to 80, down to 31 to 40. When every roll
        // fails, the fallback is 21 to 30.
        if (this.几率(1))
        {
            return UnityEngine.Random.Range(81, 91);
        }
        else if (this.几率(2))
        {
            return UnityEngine.Random.Range(71, 81);
        }
        else if (this.几率(4))
        {
            return UnityEngine.Random.Range(61, 71);
        }
        else if (this.几率(8))
        {
            return UnityEngine.Random.Range(51, 61);
        }
        else if (this.几率(15))
        {
            return UnityEngine.Random.Range(41, 51);
        }
        else if (this.几率(30))
        {
            return UnityEngine.Random.Range(31, 41);
        }
        return UnityEngine.Random.Range(21, 31);
    }

    /// <summary>
    /// 读取XML
    /// path参数从Resources文件夹开始读起，不包括扩展名。比如文件在Resources文件夹的Language文件夹中
    /// 则使用Language/文件名 读取
    /// </summary>
    public System.Xml.XmlNodeList 读取XML(string path)
    {
        // The asset's text must have a root element named 数据. Its child nodes are the records that
        // 生成小人 and the 初始化 coroutines read by position.
        TextAsset xmlAsset = Resources.Load(path) as TextAsset;
        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
        xml.LoadXml(xmlAsset.text);
        return xml.SelectSingleNode("数据").ChildNodes;
    }

    /// <summary>
    /// 更新神力
    /// </summary>
    public void 更新神力(Text t)
    {
        // Displays current over maximum divine power, for example "30/50".
        t.text = 单例<Data>.Instance.玩家.神力.ToString() + "/" + 单例<Data>.Instance.玩家.神力上限.ToString();
    }

    /// <summary>
    /// 更新星币
    /// </summary>
    public void 更新星币(Text t)
    {
        //负债情况处理
        int 当前星币 = Mathf.Max(单例<Data>.Instance.玩家.星币, 0);
        // A negative balance is written back to the player as 0 before display. For example, -300
        // is stored and shown as "0", while 1234567 shows as "123万".
        单例<Data>.Instance.玩家.星币 = 当前星币;
        t.text = 返回数字(当前星币.ToString());
    }

    /// <summary>
    /// 更新钻石
    /// </summary>
    public void 更新钻石(Text t)
    {
        // Uses the same 返回数字 shortening as 星币, but without clamping at zero.
        t.text = 返回数字(单例<Data>.Instance.玩家.钻石.ToString());
    }

    /// <summary>
    /// 更新坐标
    /// </summary>
    public void 更新坐标(Text t)
    {
        t.text = 单例<Data>.Instance.玩家.所处岛屿;
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    public void 更新时间(Text t)
    {
        // Pads a one-digit day count with a leading zero. Year 500, day 5 displays as "500年05天".
        string day = 单例<Data>.Instance.玩家.天数.ToString().Length == 1 ? "0" + 单例<Data>.Instance.玩家.天数.ToString() : 单例<Data>.Instance.玩家.天数.ToString();
        t.text = 单例<Data>.Instance.玩家.年份.ToString() + "年" + day + "天";
    }

    /// <summary>
    /// 生成野岛
    /// </summary>
    /// <param name="dy"></param>
    public 岛屿 生成野岛(岛屿 dy)
    {
        // The new wild island is type 3 and has owner 100, the same value 生成队伍 uses when no
        // country is given. Its coordinate is the parent's coordinate plus the parent's current
        // attached count, so parent "0-3" with 25 attached islands gives "0-3-25".
        岛屿 d = new 岛屿()
        {
            岛屿名称 = "未开发",
            岛屿类型 = 3,
            所属国家 = 100,
            所属岛屿 = dy.坐标,
            附属岛屿 = new List<string>(),
            坐标 = dy.坐标 + "-" + dy.附属岛屿.Count.ToString(),
            可招募 = true,
            搜索次数 = 10,
            闲聊次数 = 5,
            食物产量 = UnityEngine.Random.Range(10, 51),
            矿石产量 = UnityEngine.Random.Range(1, 21)
        };
        // Adding the coordinate to the parent's list raises the count that the next call on the
        // same parent uses for its coordinate.
        dy.附属岛屿.Add(d.坐标);
        return d;
    }

    /// <summary>
    /// 计算小人价格
    /// </summary>
    /// <param name="x"></param>
    public void 计算小人价格(小人 x)
    {
        // The price is the sum of the per-stat prices of strength and skill.
        x.小人价格 = 计算小人属性单价(x.力量) + 计算小人属性单价(x.技巧);
    }
    public int 计算小人属性单价(int 属性)
    {
        int 价格 = 0;
        int 临时 = 0;
        // Each band prices by the offset into the band plus a base amount. Examples: 25 costs 5,
        // 31 costs 1*8+10=18, 45 costs 5*27+90=225, 55 costs 5*64+360=680, 65 costs
        // 5*125+1000=1625, 75 costs 5*200+2250=3250 and 85 costs 5*350+4250=6000.
        if (属性 < 31)
        {
            临时 = 属性 - 20;
            // An offset of zero is treated as 10. In this band that means 20 costs 10, the same as
            // 30.
            if (临时 == 0) { 临时 = 10; }
            价格 = 临时;
        }
        else if (属性 <= 41)
        {
            临时 = 属性 - 30;
            if (临时 == 0) { 临时 = 10; }
            价格 = 临时 * 8 + 10;
        }
        else if (属性 <= 51)
        {
            临时 = 属性 - 40;
            if (临时 == 0) { 临时 = 10; }
            价格 = 临时 * (3 * 9) + 90;
        }
        else if (属性 <= 61)
        {
            临时 = 属性 - 50;
            if (临时 == 0) { 临时 = 10; }
            价格 = 临时 * (4 * 16) + 360;
        }
        else if (属性 <= 71)
        {
            临时 = 属性 - 60;
            if (临时 == 0) { 临时 = 10; }
            价格 = 临时 * (5 * 25) + 1000;
        }
        else if (属性 <= 81)
        {
            临时 = 属性 - 70;
            if (临时 == 0) { 临时 = 10; }
            价格 = 临时 * (10 * 20) + 2250;
        }
        else
        {
            临时 = 属性 - 80;
            if (临时 == 0) { 临时 = 10; }
            价格 = 临时 * (7 * 50) + 4250;
        }

        return 价格;
    }

    /// <summary>
    /// 清空子元素
    /// </summary>
    public void 清空子元素(Transform t)
    {
        // Unity's Destroy takes effect only after the current frame's update, so childCount and
        // the child indices stay fixed while the loop runs.
        for (int i = 0; i < t.childCount; i++)
        {
            Destroy(t.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 生成队伍
    /// </summary>
    public 队伍 生成队伍(国家 gj, string name, int n, bool b, int t)
    {
        // With a null country, the name is used as given, the relation is 0 and the owner id is
        // 100. Otherwise the country's name is put in front of the name and its id and relation
        // are copied. The team starts at full size, with n as both the count and the cap.
        队伍 e = new 队伍()
        {
            名称 = gj == null ? name : gj.名称 + name,
            小队与玩家关系 = gj == null ? 0 : gj.关系,
            小队头像 = UnityEngine.Random.Range(1, 37).ToString(),
            小队状态 = true,
            队伍人数 = n,
            队伍人数上限 = n,
            队伍属于 = b,
            队伍类型 = t,
            处于岛屿 = null,
            所属国家 = gj == null ? 100 : gj.id
        };
        return e;
    }

    /// <summary>
    /// 创建新游戏
    /// </summary>
    public void 创建新游戏(GameObject 游戏页, GameObject 加载页)
    {
        // The coroutine runs on this MonoBehaviour, so its GameObject must be active when this is
        // called.
        StartCoroutine(首次加载游戏(游戏页, 加载页));
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void 继续游戏存档(int i, GameObject 游戏页, GameObject 加载页, Save s)
    {
        // i and s are passed on unchanged, and s.ReadGame(i) restores the world after the catalogs
        // are rebuilt.
        StartCoroutine(继续游戏(i, 游戏页, 加载页, s));
    }

    /// <summary>
    /// 计算玩家工资
    /// </summary>
    public void 计算工资()
    {
        // The array is indexed by rank 0 to 6, so it needs exactly seven entries to match the
        // thresholds below.
        int[] 官职工资 = new[]
        {
            -20,
            100,
            200,
            500,
            1500,
            2500,
            5000,
        };
        int 贡献 = 单例<Data>.Instance.玩家.贡献;
        int 官职 = 0;
        // Contribution thresholds map to ranks 0 to 6. Example: 750 gives rank 3 and a salary of
        // 500. Below 10, the salary is -20.
        if (贡献 < 10) { 官职 = 0; }
        else if(贡献 < 100) { 官职 = 1; }
        else if (贡献 < 500) { 官职 = 2; }
        else if (贡献 < 2000) { 官职 = 3; }
        else if (贡献 < 4000) { 官职 = 4; }
        else if (贡献 < 10000) { 官职 = 5; }
        else { 官职 = 6; }
        // Both the rank and the salary are stored on the player, so they are recalculated together
        // whenever 贡献 changes and this is called again.
        单例<Data>.Instance.玩家.官职 = 官职;
        单例<Data>.Instance.玩家.工资 = 官职工资[官职];
    }

    /// <summary>
    /// 新游戏创建
    /// </summary>
    private IEnumerator 首次加载游戏(GameObject 游戏页, GameObject 加载页)
    {
        加载页.SetActive(true);
        加载页.GetComponent<Animator>().Play("加载默认", 0, 0);
        // The XML lists are loaded first because 初始化武器, 初始化装备, 初始化职业 and 生成小人 read them.
        单例<Data>.Instance.小人名称列表 = 读取XML("XML/名称");
        单例<Data>.Instance.小人武器列表 = 读取XML("XML/武器");
        单例<Data>.Instance.小人装备列表 = 读取XML("XML/装备");
        单例<Data>.Instance.小人职业列表 = 读取XML("XML/职业");
        单例<Data>.Instance.闲聊列表 = 读取XML("XML/闲聊");
        单例<Data>.Instance.石碑内容 = 读取XML("XML/石碑");
        // All collections are replaced with empty ones, so nothing from an earlier session carries
        // into the new world.
        单例<Data>.Instance.国家列表 = new Dictionary<int, 国家>();
        单例<Data>.Instance.岛屿列表 = new Dictionary<string, 岛屿>();
        单例<Data>.Instance.国家 = new List<国家>();
        单例<Data>.Instance.岛屿 = new List<岛屿>();
        单例<Data>.Instance.小岛 = new List<岛屿>();
        单例<Data>.Instance.中岛 = new List<岛屿>();
        单例<Data>.Instance.大岛 = new List<岛屿>();
        单例<Data>.Instance.野岛 = new List<岛屿>();
        单例<Data>.Instance.武器 = new List<武器>();
        单例<Data>.Instance.装备 = new List<装备>();
        单例<Data>.Instance.战争 = new List<战争>();
        单例<Data>.Instance.战后队伍 = new List<队伍>();
        单例<Data>.Instance.职业 = new List<List<职业>>();
        // yield return 0 resumes on the next frame, which gives the loading animation a chance to
        // render.
        yield return 0;
        // Each step waits for the previous one to finish. Careers index weapons and equipment by
        // position. Islands need the countries. Garrisons read each country's island lists. The
        // player needs 玩家选择国家 and the medium islands.
        yield return StartCoroutine(初始化武器());
        yield return StartCoroutine(初始化装备());
        yield return StartCoroutine(初始化职业());
        yield return StartCoroutine(初始化国家());
        yield return StartCoroutine(初始化岛屿(1));
        yield return StartCoroutine(初始化岛屿守军());
        yield return StartCoroutine(初始化玩家());
        // The player starts on a random medium island, so 初始化岛屿 must have created at least one.
        单例<Data>.Instance.玩家.所处岛屿 = 单例<Data>.Instance.中岛[UnityEngine.Random.Range(0, 单例<Data>.Instance.中岛.Count)].坐标;
        yield return 0;
        游戏页.SetActive(true);
        游戏页.GetComponent<GamePage>().初始化游戏();
        加载页.SetActive(false);
        // The loading animation is frozen after its page is hidden. Both pages' states are set
        // again on the next load.
        加载页.GetComponent<Animator>().speed = 0;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    private IEnumerator 继续游戏(int i, GameObject 游戏页, GameObject 加载页, Save s)
    {
        // This repeats the new-game reset, but only the XML-based catalogs are rebuilt here.
        // Countries, islands and the player must come from s.ReadGame(i).
        加载页.SetActive(true);
        加载页.GetComponent<Animator>().Play("加载默认", 0, 0);
        单例<Data>.Instance.小人名称列表 = 读取XML("XML/名称");
        单例<Data>.Instance.小人武器列表 = 读取XML("XML/武器");
        单例<Data>.Instance.小人装备列表 = 读取XML("XML/装备");
        单例<Data>.Instance.小人职业列表 = 读取XML("XML/职业");
        单例<Data>.Instance.闲聊列表 = 读取XML("XML/闲聊");
        单例<Data>.Instance.石碑内容 = 读取XML("XML/石碑");
        单例<Data>.Instance.国家列表 = new Dictionary<int, 国家>();
        单例<Data>.Instance.岛屿列表 = new Dictionary<string, 岛屿>();
        单例<Data>.Instance.国家 = new List<国家>();
        单例<Data>.Instance.岛屿 = new List<岛屿>();
        单例<Data>.Instance.小岛 = new List<岛屿>();
        单例<Data>.Instance.中岛 = new List<岛屿>();
        单例<Data>.Instance.大岛 = new List<岛屿>();
        单例<Data>.Instance.野岛 = new List<岛屿>();
        单例<Data>.Instance.武器 = new List<武器>();
        单例<Data>.Instance.装备 = new List<装备>();
        单例<Data>.Instance.战争 = new List<战争>();
        单例<Data>.Instance.战后队伍 = new List<队伍>();
        单例<Data>.Instance.职业 = new List<List<职业>>();
        yield return StartCoroutine(初始化武器());
        yield return StartCoroutine(初始化装备());
        yield return StartCoroutine(初始化职业());
        yield return 0;
        // Runs after 初始化职业 completes, so loaded data that refers to careers, weapons or equipment
        // finds those lists already filled.
        s.ReadGame(i);
        yield return 0;
        游戏页.SetActive(true);
        游戏页.GetComponent<GamePage>().初始化游戏();
        加载页.SetActive(false);
        加载页.GetComponent<Animator>().speed = 0;
    }

    /// <summary>
    /// 初始化国家
    /// </summary>
    private IEnumerator 初始化国家()
    {
        string[] 名称 = {
            "剑帝",
            "砺",
            "忍加",
            "钢血",
            "素云",
            "乌霆"
        };

        int[] 国家主职业 =
        {
            3,
            1,
            2,
            4,
            5,
            6
        };
        yield return 0;
        国家 gj;
        // Creates six countries with ids 0 to 5 that match the name and career arrays. The upper
        // bound of Random.Range is exclusive, so country 0 gets 10000 to 13999 people and the
        // others get 4000 to 7999.
        for (int i = 0; i < 6; i++)
        {
            gj = new 国家()
            {
                id = i,
                名称 = 名称[i],
                人口 = UnityEngine.Random.Range(i == 0 ? 10000 : 4000, i == 0 ? 14000 : 8000),
                野心 = 0,
                主流职业 = 国家主职业[i],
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
            // Peak population starts equal to the initial population.
            gj.巅峰人口 = gj.人口;
            单例<Data>.Instance.国家.Add(gj);
            单例<Data>.Instance.国家列表[i] = gj;
        }
        // This runs before 国家排名 sorts the list, so the PlayerPrefs index still equals the country
        // id here. Afterwards, look countries up by id through 国家列表.
        玩家选择国家 = 单例<Data>.Instance.国家[PlayerPrefs.GetInt("选择国家")];
        // Sorts 国家 in place, so positions in that list stop matching ids.
        国家排名();
    }

    /// <summary>
    /// 计算国家排名
    /// </summary>
    public void 国家排名()
    {
        // The comparator subtracts the populations, which sorts from highest to lowest.
        单例<Data>.Instance.国家.Sort(delegate (国家 left, 国家 right)
        { return right.人口 - left.人口; });
        // The ambition increase is indexed by rank, so the array limits this to six countries.
        // First place gets 20 and sixth place gets 5.
        int[] 名次野心增加 = { 20, 15, 10, 8, 7, 5 };
        for (int i = 0; i < 单例<Data>.Instance.国家.Count; i++)
        {
            // The rank stored is the zero-based position after sorting.
            单例<Data>.Instance.国家[i].国家名次 = i;
            单例<Data>.Instance.国家[i].野心增加 = 名次野心增加[i];
        }
    }

    /// <summary>
    /// 初始化岛屿
    /// </summary>
    private IEnumerator 初始化岛屿(int i)
    {
        // Coordinates form a path through the hierarchy. Large island j is "j", medium island z
        // under it is "j-z", and small island q under that is "j-z-q". With i = 1 the world has 1
        // large island, 20 medium islands and 200 to 1000 small islands.
        yield return 0;
        int 小=0;
        岛屿 dao1;
        岛屿 dao2;
        岛屿 dao3;
        for (int j = 0; j < i; j++)
        {
            dao1 = new 岛屿()
            {
                岛屿类型 = 0,
                所属国家 = 0,
                所属岛屿 = null,
                附属岛屿 = new List<string>(),
                坐标 = j.ToString(),
                可招募 = true,
                搜索次数 = 0,
                闲聊次数 = 5,
                食物产量 = UnityEngine.Random.Range(10000, 30001),
                矿石产量 = UnityEngine.Random.Range(5000, 15001),
                烤肠 = true,
            };
            // Each island is registered by coordinate in 岛屿列表, in the flat list, in its size list
            // and in the owning country's lists, and those lists all hold the same object or
            // coordinate.
            单例<Data>.Instance.岛屿列表[dao1.坐标] = dao1;
            单例<Data>.Instance.岛屿.Add(dao1);
            单例<Data>.Instance.大岛.Add(dao1);
            // Large islands are always given to country 0. 国家列表 is keyed by id, so it is used here
            // instead of the sorted 国家 list.
            单例<Data>.Instance.国家列表[dao1.所属国家].岛屿.Add(dao1.坐标);
            单例<Data>.Instance.国家列表[dao1.所属国家].大岛.Add(dao1.坐标);
            for (int z = 0; z < 20; z++)
            {
                // Medium and small islands get an owner from Random.Range(0, 6), which gives 0 to
                // 5 and matches the country ids.
                dao2 = new 岛屿()
                {
                    岛屿类型 = 1,
                    所属国家 = UnityEngine.Random.Range(0,单例<Data>.Instance.国家.Count),
                    所属岛屿 = dao1.坐标,
                    附属岛屿 = new List<string>(),
                    坐标 = j.ToString() + "-" + z.ToString(),
                    可招募 = true,
                    搜索次数 = 0,
                    闲聊次数 = 5,
                    食物产量 = UnityEngine.Random.Range(1000, 3001),
                    矿石产量 = UnityEngine.Random.Range(500, 1501),
                };
                单例<Data>.Instance.岛屿列表[dao2.坐标] = dao2;
                单例<Data>.Instance.岛屿.Add(dao2);
                单例<Data>.Instance.中岛.Add(dao2);
                单例<Data>.Instance.国家列表[dao2.所属国家].岛屿.Add(dao2.坐标);
                单例<Data>.Instance.国家列表[dao2.所属国家].中岛.Add(dao2.坐标);
                dao1.附属岛屿.Add(dao2.坐标);
                // Each medium island gets its own count of 10 to 50 small islands.
                小 = UnityEngine.Random.Range(10, 51);
                for (int q = 0; q < 小; q++)
                {
                    dao3 = new 岛屿()
                    {
                        岛屿类型 = 2,
                        所属国家 = UnityEngine.Random.Range(0, 单例<Data>.Instance.国家.Count),
                        所属岛屿 = dao2.坐标,
                        附属岛屿 = new List<string>(),
                        坐标 = j.ToString() + "-" + z.ToString() + "-" + q.ToString(),
                        可招募 = true,
                        搜索次数 = 0,
                        闲聊次数 = 5,
                        食物产量 = UnityEngine.Random.Range(100, 301), 
                        矿石产量 = UnityEngine.Random.Range(50, 151),
                    };
                    单例<Data>.Instance.岛屿列表[dao3.坐标] = dao3;
                    单例<Data>.Instance.岛屿.Add(dao3);
                    单例<Data>.Instance.小岛.Add(dao3);
                    单例<Data>.Instance.国家列表[dao3.所属国家].岛屿.Add(dao3.坐标);
                    单例<Data>.Instance.国家列表[dao3.所属国家].小岛.Add(dao3.坐标);
                    dao2.附属岛屿.Add(dao3.坐标);
                }
            }
        }
    }

    /// <summary>
    /// 初始化岛屿守军
    /// </summary>
    private IEnumerator 初始化岛屿守军()
    {
        // Every owned island is renamed to "<country name>占领" and given a garrison sized by island
        // type: 1000 on large, 400 on medium and 100 on small. The last argument to 生成队伍 is the
        // team type.
        yield return 0;
        int random;
        for (int i = 0; i < 单例<Data>.Instance.国家.Count; i++)
        {
            // Each country gets one 200-strong elite army, type 1. It is placed on an island at
            // the end of this loop.
            单例<Data>.Instance.国家[i].精英军 = 生成队伍(单例<Data>.Instance.国家[i], "精英军", 200, false, 1);
            // Large islands also get a 600-strong elite force of type 2 and a 20-strong royal
            // guard of type 3.
            for (int j = 0; j < 单例<Data>.Instance.国家[i].大岛.Count; j++)
            {
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].大岛[j]].岛屿名称 = 单例<Data>.Instance.国家[i].名称 + "占领";
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].大岛[j]].守军 = 生成队伍(单例<Data>.Instance.国家[i], "守军", 1000, false, 0);
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].大岛[j]].精英军 = 生成队伍(单例<Data>.Instance.国家[i], "精英军", 600, false, 2);
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].大岛[j]].特殊军 = 生成队伍(单例<Data>.Instance.国家[i], "皇家守卫", 20, false, 3);
            }
            for (int j = 0; j < 单例<Data>.Instance.国家[i].中岛.Count; j++)
            {
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].中岛[j]].岛屿名称 = 单例<Data>.Instance.国家[i].名称 + "占领";
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].中岛[j]].守军 = 生成队伍(单例<Data>.Instance.国家[i], "守军", 400, false, 0);
            }
            for (int j = 0; j < 单例<Data>.Instance.国家[i].小岛.Count; j++)
            {
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].小岛[j]].岛屿名称 = 单例<Data>.Instance.国家[i].名称 + "占领";
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家列表[单例<Data>.Instance.国家[i].id].小岛[j]].守军 = 生成队伍(单例<Data>.Instance.国家[i], "守军", 100, false, 0);
            }
            // The same 队伍 object is stored on a random medium island owned by the country and on
            // the country itself. 处于岛屿 records that island's coordinate. A country with no medium
            // islands keeps its elite army without a location.
            if (单例<Data>.Instance.国家[i].中岛.Count > 0)
            {
                random = UnityEngine.Random.Range(0, 单例<Data>.Instance.国家[i].中岛.Count);
                单例<Data>.Instance.岛屿列表[单例<Data>.Instance.国家[i].中岛[random]].精英军 = 单例<Data>.Instance.国家[i].精英军;
                单例<Data>.Instance.国家[i].精英军.处于岛屿 = 单例<Data>.Instance.国家[i].中岛[random];
            }
        }
    }

    /// <summary>
    /// 初始化玩家
    /// </summary>
    private IEnumerator 初始化玩家()
    {
        yield return 0;
        // The starting resources in this initializer are always replaced, because every background
        // branch below sets 星币, 食物 and 矿石. 基地类型 100 marks that the player has no base.
        单例<Data>.Instance.玩家 = new 玩家()
        {
            头像 = UnityEngine.Random.Range(1, 37).ToString(),
            名称 = "靓仔",
            星币 = 1000000,
            食物 = 1000,
            矿石 = 500,
            神力 = 10,
            神力上限 = 10,
            神力等级 = 1,
            钻石 = 0,
            携带小队 = new List<小人>(),
            家里小队 = new List<小人>(),
            拥有岛屿 = new List<岛屿>(),
            拥有小岛 = new List<岛屿>(),
            拥有中岛 = new List<岛屿>(),
            拥有大岛 = new List<岛屿>(),
            工厂 = new List<工厂>(),
            工作 = null,
            年份 = 500,
            天数 = 0,
            基地类型 = 100,
            基地坐标 = "",
            基地上限 = 0,
            国家 = 玩家选择国家.id,
            贡献 = 0,
            官职 = 0,
            工资 = 0,
        };
        // 贡献 is 0 here, so the player starts at rank 0 with a salary of -20.
        计算工资();
        //以下是根据玩家开始游戏之前的选择，添加出身、天赋
        if (PlayerPrefs.GetInt("选择出身") == 0)//贫民出身
        {
            单例<Data>.Instance.玩家.星币 = 50;
            单例<Data>.Instance.玩家.食物 = 20;
            单例<Data>.Instance.玩家.矿石 = 0;

        }
        else if (PlayerPrefs.GetInt("选择出身") == 1)//小康之家
        {
            单例<Data>.Instance.玩家.星币 = 200;
            单例<Data>.Instance.玩家.食物 = 100;
            单例<Data>.Instance.玩家.矿石 = 20;
        }
        else if (PlayerPrefs.GetInt("选择出身") == 2)//富有人家
        {
            单例<Data>.Instance.玩家.星币 = 1000;
            单例<Data>.Instance.玩家.食物 = 500;
            单例<Data>.Instance.玩家.矿石 = 100;
            // Wealthier backgrounds also add recruits to the carried squad: 2, 5 or 10 of them.
            // These use 生成小人, so the name list and careers must already be loaded.
            生成小人(单例<Data>.Instance.玩家.携带小队, 2);
        }
        else if (PlayerPrefs.GetInt("选择出身") == 3)//高贵出身
        {
            单例<Data>.Instance.玩家.星币 = 3000;
            单例<Data>.Instance.玩家.食物 = 1000;
            单例<Data>.Instance.玩家.矿石 = 200;
            生成小人(单例<Data>.Instance.玩家.携带小队, 5);
        }
        else//皇室血脉
        {
            单例<Data>.Instance.玩家.星币 = 10000;
            单例<Data>.Instance.玩家.食物 = 3000;
            单例<Data>.Instance.玩家.矿石 = 1000;
            生成小人(单例<Data>.Instance.玩家.携带小队, 10);
        }
        // The talent choice sets 神力等级. Two of the talents also give wild islands attached to
        // random medium islands.
        if (PlayerPrefs.GetInt("选择天赋") == 0)//普通人
        {
            单例<Data>.Instance.玩家.神力等级 = 1;
        }
        else if (PlayerPrefs.GetInt("选择天赋") == 1)//天才
        {
            单例<Data>.Instance.玩家.神力等级 = 3;
        }
        else if (PlayerPrefs.GetInt("选择天赋") == 2)//上帝之子
        {
            单例<Data>.Instance.玩家.神力等级 = 5;
        }
        else if (PlayerPrefs.GetInt("选择天赋") == 3)//神的代言人
        {
            单例<Data>.Instance.玩家.神力等级 = 10;
            岛屿 XD;
            for (int i = 0; i < 1; i++)
            {
                // The wild island's coordinate is built from the medium island's current 附属岛屿
                // count. 生成野岛 adds itself to that list, so a second draw of the same island gets
                // the next number.
                XD = 生成野岛(单例<Data>.Instance.中岛[UnityEngine.Random.Range(0, 单例<Data>.Instance.中岛.Count)]);
                单例<Data>.Instance.玩家.拥有小岛.Add(XD);
                单例<Data>.Instance.玩家.拥有岛屿.Add(XD);
                单例<Data>.Instance.玩家.基地上限 += 10;
                单例<Data>.Instance.岛屿列表[XD.坐标] = XD;
                // The first wild island becomes the base because 基地类型 is still 100. A later island
                // replaces it only with a strictly higher type. Wild islands are all type 3, so
                // with two of them the first remains the base.
                if (单例<Data>.Instance.玩家.基地类型 == 100 || 单例<Data>.Instance.玩家.基地类型 < XD.岛屿类型)
                {
                    单例<Data>.Instance.玩家.基地类型 = XD.岛屿类型;
                    单例<Data>.Instance.玩家.基地坐标 = XD.坐标;
                }
            }
        }
        else//神的宠儿
        {
            单例<Data>.Instance.玩家.神力等级 = 20;
            岛屿 XD;
            for (int i = 0; i < 2; i++)
            {
                XD = 生成野岛(单例<Data>.Instance.中岛[UnityEngine.Random.Range(0, 单例<Data>.Instance.中岛.Count)]);
                单例<Data>.Instance.玩家.拥有小岛.Add(XD);
                单例<Data>.Instance.玩家.拥有岛屿.Add(XD);
                单例<Data>.Instance.玩家.基地上限 += 10;
                单例<Data>.Instance.岛屿列表[XD.坐标] = XD;
                if (单例<Data>.Instance.玩家.基地类型 == 100 || 单例<Data>.Instance.玩家.基地类型 < XD.岛屿类型)
                {
                    单例<Data>.Instance.玩家.基地类型 = XD.岛屿类型;
                    单例<Data>.Instance.玩家.基地坐标 = XD.坐标;
                }
            }
        }
        // Maximum divine power is ten times the level, and the player starts full. Level 5 gives
        // 50/50.
        单例<Data>.Instance.玩家.神力上限 = 单例<Data>.Instance.玩家.神力等级 * 10;
        单例<Data>.Instance.玩家.神力 = 单例<Data>.Instance.玩家.神力上限;
        //以上是根据玩家开始游戏之前的选择，添加出身、天赋
    }

    /// <summary>
    /// 初始化武器
    /// </summary>
    private IEnumerator 初始化武器()
    {
        // Each weapon record is read by child position: name, attack, speed and range, all kept as
        // strings. The id and texture name are the record's index, which 初始化职业 relies on.
        yield return 0;
        武器 wq;
        for (int i = 0; i < 单例<Data>.Instance.小人武器列表.Count; i++)
        {
            wq = new 武器()
            {
                id = i,
                名称 = 单例<Data>.Instance.小人武器列表[i].ChildNodes[0].InnerText,
                攻击力 = 单例<Data>.Instance.小人武器列表[i].ChildNodes[1].InnerText,
                攻击速度 = 单例<Data>.Instance.小人武器列表[i].ChildNodes[2].InnerText,
                攻击距离 = 单例<Data>.Instance.小人武器列表[i].ChildNodes[3].InnerText,
                武器贴图 = i.ToString()
            };
            单例<Data>.Instance.武器.Add(wq);
        }
    }

    /// <summary>
    /// 初始化装备
    /// </summary>
    private IEnumerator 初始化装备()
    {
        // Equipment records are read the same way: name, defense and movement penalty, by child
        // position, with the index as id.
        yield return 0;
        装备 zb;
        for (int i = 0; i < 单例<Data>.Instance.小人装备列表.Count; i++)
        {
            zb = new 装备()
            {
                id = i,
                名称 = 单例<Data>.Instance.小人装备列表[i].ChildNodes[0].InnerText,
                防御 = 单例<Data>.Instance.小人装备列表[i].ChildNodes[1].InnerText,
                降低移速 = 单例<Data>.Instance.小人装备列表[i].ChildNodes[2].InnerText
            };
            单例<Data>.Instance.装备.Add(zb);
        }
    }

    /// <summary>
    /// 初始化职业
    /// </summary>
    private IEnumerator 初始化职业()
    {
        职业 zhy;
        // Seven groups are created before any parsing, so 职业类型 in the XML must be 0 to 6 to index
        // one.
        for (int i = 0; i < 7; i++)
        {
            单例<Data>.Instance.职业.Add(new List<职业>());
        }
        yield return 0;
        //遍历数据
        for (int i = 0; i < 单例<Data>.Instance.小人职业列表.Count; i++)
        {
            zhy = new 职业()
            {
                id = i,
                职业类型 = int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[0].InnerText),
                名称 = 单例<Data>.Instance.小人职业列表[i].ChildNodes[1].InnerText,
                力量 = int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[2].InnerText),
                技巧 = int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[3].InnerText),
                武器 = 单例<Data>.Instance.武器[int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[4].InnerText)],
                装备 = 单例<Data>.Instance.装备[int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[5].InnerText)],
                是否满级 = int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[6].InnerText),
                下一阶段 = null,
                升职消耗星币 = int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[7].InnerText),
                升职消耗矿石 = int.Parse(单例<Data>.Instance.小人职业列表[i].ChildNodes[8].InnerText)
            };
            // Careers are appended to their group in file order, so the XML order within a type
            // defines the upgrade chain.
            单例<Data>.Instance.职业[zhy.职业类型].Add(zhy);
        }

        //填写下一阶段
        for (int i = 0; i < 单例<Data>.Instance.职业.Count; i++)
        {
            // 坐标 stores each career's position inside its group. A career with 是否满级 == 0 links to
            // the next entry in the same group, so such an entry cannot be the last in its group.
            for (int j = 0; j < 单例<Data>.Instance.职业[i].Count; j++)
            {
                单例<Data>.Instance.职业[i][j].坐标 = j;
                if (单例<Data>.Instance.职业[i][j].是否满级 == 0)
                {
                    单例<Data>.Instance.职业[i][j].下一阶段 = 单例<Data>.Instance.职业[i][j + 1];
                }
            }
        }
    }

    /// <summary>
    /// Builds a fixed unit with stats of 100, health of 1000 and a price of 0. Its career, weapon
    /// and equipment are created inline rather than taken from the Data lists, and its 职业类型 of 7
    /// falls outside groups 0 to 6.
    /// </summary>
    public 小人 生成烤肠()
    {
        小人 烤肠 = new 小人()
        {
            力量 = 100,
            技巧 = 100,
            名称 = "烤肠大天尊",
            头像 = "37",
            小人价格 = 0,
            血量 = 1000,
            当前血量 = 1000,
            职业 = new 职业() 
            { 
                id = 6,
                名称 = "烤肠大天尊",
                力量 = 100,
                技巧 = 100,
                是否满级 = 1,
                武器 = new 武器()
                {
                    名称 = "烤肠",
                    攻击力 = "66",
                    攻击距离 = "14",
                    攻击速度 = "0.3",
                    武器贴图 = "19"
                },
                装备 = new 装备()
                {
                    名称 = "钢板甲",
                    防御 = "80",
                    降低移速 = "20"
                },
                职业类型 = 7
            }
        };
        return 烤肠;
    }
}
