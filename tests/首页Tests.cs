/*
 * Covers the title screen, the save slots and new-game setup. Tests either write cundang.xml
 * directly with 写摘要 and click through the slot page, or save from a game and read the summary back
 * with 读摘要. The player's scoring, starting resources, continue, delete, settings and the save
 * binder's type check are checked against 数据, PlayerPrefs and the files in 目录.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class 首页Tests : Harness
{
    string 目录 => Path.Combine(存档目录, "migongdao");

    /// <summary>
    /// Clone #k shows summary entry k-1: deleting slot 2 clears entry 1 and sets 选择存档 to 1.
    /// </summary>
    static string 槽(int k, string rest) => $"选择存档页面/面板/存档容器/存档(Clone)#{k}/{rest}";

    // Each entry "有 dj pf bs", as Save writes cundang.xml.
    void 写摘要(params string[] 项)
    {
        Directory.CreateDirectory(目录);
        // Each item is split on spaces into four fields. The first becomes the element text and
        // the rest become the dj, pf and bs attributes, so an item with fewer than four fields
        // throws.
        File.WriteAllText(Path.Combine(目录, "cundang.xml"), "<数据>" + string.Concat(项.Select(s =>
        {
            var a = s.Split(' ');
            return $"<存档 dj=\"{a[1]}\" pf=\"{a[2]}\" bs=\"{a[3]}\">{a[0]}</存档>";
        })) + "</数据>");
    }

    string 读摘要(int i)
    {
        var x = new XmlDocument();
        x.Load(Path.Combine(目录, "cundang.xml"));
        var n = x.SelectSingleNode("数据").ChildNodes[i];
        // Returns the same four-field form that 写摘要 takes, so tests compare against those strings.
        return $"{n.InnerText} {n.Attributes["dj"].Value} {n.Attributes["pf"].Value} {n.Attributes["bs"].Value}";
    }

    static List<string> 右侧(int k) => 子文本(槽(k, "存档右侧"), "Text");

    static List<string> 岛屿按钮() => 子文本("游戏页面/岛屿页面/交互按钮", "Text");

    void 保存并返回()
    {
        点击("游戏页面/底栏/设置");
        // Settings button 0 only appears when settings are opened from a game. From the home page
        // it is hidden.
        Assert.True(显示("设置/面板/内容/按钮/0"));
        点击("设置/面板/内容/按钮/0");
    }

    [Fact]
    public void 首页_场景载入后显示首页和四个按钮()
    {
        Assert.True(显示("首页"));
        foreach (var b in new[] { "LOGO", "开始游戏", "设置", "退出游戏" })
        {
            Assert.True(显示("首页/" + b));
            Assert.Equal(b, 文本("首页/" + b + "/Text"));
        }
        foreach (var p in new[] { "游戏页面", "选择存档页面", "设置", "加载页面", "选择国家页面" })
            Assert.False(显示(p));
    }

    [Fact]
    public void 存档列表_空槽新游戏_有档删除与继续及等级评分倍数()
    {
        写摘要("0 0 0 0", "1 7 1234 0.5", "0 0 0 0");
        点击("首页/开始游戏");
        Assert.True(显示("选择存档页面"));
        Assert.Equal(3, 找("选择存档页面/面板/存档容器").transform.childCount);
        // An entry starting with 0 offers only 新游戏. An entry starting with 1 offers delete and
        // continue, and shows its level and its score with the multiplier.
        Assert.Equal(new[] { "新游戏" }, 右侧(1));
        Assert.Equal(new[] { "删除存档", "继续游戏" }, 右侧(2));
        Assert.Equal(new[] { "新游戏" }, 右侧(3));
        Assert.Equal("神力等级：7", 文本(槽(2, "存档左侧/左上/Text")));
        Assert.Equal("评分：1234(难度倍数0.5) ", 文本(槽(2, "存档左侧/左下/Text")));
        Assert.Equal("神力等级：0", 文本(槽(1, "存档左侧/左上/Text")));
        Assert.Equal("评分：0(难度倍数0) ", 文本(槽(3, "存档左侧/左下/Text")));
        点击("选择存档页面/面板/返回");
        Assert.False(显示("选择存档页面"));
    }

    [Fact]
    public void 新游戏_六国一大岛二十中岛_玩家在中岛()
    {
        新游戏(3, 2, 0);
        var 玩家 = 数据.玩家;
        Assert.Equal(6, 数据.国家.Count);
        Assert.Equal(6, 数据.国家列表.Count);
        Assert.Single(数据.大岛);
        Assert.Equal(20, 数据.中岛.Count);
        // Twenty-one is the one large island plus the twenty medium islands.
        Assert.Equal(21 + 数据.小岛.Count, 数据.岛屿.Count);
        Assert.Equal(3, 玩家.国家);
        var 岛 = 数据.岛屿列表[玩家.所处岛屿];
        Assert.Equal(1, 岛.岛屿类型);
        Assert.Contains(岛, 数据.中岛);
        Assert.Equal(玩家.所处岛屿, 文本("游戏页面/顶栏/坐标"));
        Assert.Equal(岛.岛屿名称 + " " + 岛.坐标, 文本("游戏页面/岛屿页面/岛屿名称"));
        Assert.Equal("1000", 文本("游戏页面/顶栏/星币"));
        Assert.Equal("10/10", 文本("游戏页面/顶栏/神力"));
        Assert.Equal("500年00天", 文本("游戏页面/顶栏/时间"));
        Assert.False(显示("加载页面"));
        Assert.False(显示("选择天赋页面"));
    }

    // 初始化玩家: origin sets coins/food/ore/recruits, talent sets the 神力 level and wild bases.
    [Theory]
    [InlineData(0, 0, 4, 50, 20, 0, 0, 20, 2)]
    [InlineData(1, 1, 3, 200, 100, 20, 0, 10, 1)]
    [InlineData(2, 2, 2, 1000, 500, 100, 2, 5, 0)]
    [InlineData(5, 3, 1, 3000, 1000, 200, 5, 3, 0)]
    [InlineData(4, 4, 0, 10000, 3000, 1000, 10, 1, 0)]
    public void 出身与天赋决定初始资源与神力(int 国, int 出身, int 天赋, int 星币, int 食物, int 矿石, int 人数, int 等级, int 野岛)
    {
        新游戏(国, 出身, 天赋);
        var p = 数据.玩家;
        Assert.Equal((国, 星币, 食物, 矿石, 人数), (p.国家, p.星币, p.食物, p.矿石, p.携带小队.Count));
        // The talent sets the level, and both the 神力 cap and the current 神力 are the level times
        // 10.
        Assert.Equal((等级, 等级 * 10, 等级 * 10), (p.神力等级, p.神力上限, p.神力));
        Assert.Equal(等级 * 10 + "/" + 等级 * 10, 文本("游戏页面/顶栏/神力"));
        Assert.Equal(野岛, p.拥有岛屿.Count);
        // Each wild island adds 10 to 基地上限. With none, 基地类型 is 100. Otherwise it is 3, and the
        // first wild island is the base.
        Assert.Equal(野岛 * 10, p.基地上限);
        if (野岛 == 0)
            Assert.Equal(100, p.基地类型);
        else
        {
            Assert.Equal(3, p.基地类型);
            Assert.Same(p.拥有岛屿[0], 数据.岛屿列表[p.基地坐标]);
            Assert.True(p.拥有岛屿.All(d => d.岛屿名称 == "未开发" && d.所属国家 == 100));
        }
    }

    [Fact]
    public void 神的宠儿两次抽中同一中岛_两座野岛坐标不同()
    {
        到天赋页(0, 2);
        找("选择天赋页面/4").GetComponent<Button>().onClick.Invoke();
        // Stop before 初始化玩家 and leave it one medium island to draw from.
        while (数据.国家.Count == 0 || 数据.国家[0].精英军 == null) Host.RunFrames(1);
        数据.中岛.RemoveRange(1, 数据.中岛.Count - 1);
        Host.RunSeconds(TextConsole.Settle);
        var 野岛 = 数据.玩家.拥有岛屿;
        // Even with one island to draw from, the two wild bases end up with different coordinates,
        // each registered under its own key.
        Assert.Equal(2, 野岛.Select(d => d.坐标).Distinct().Count());
        Assert.All(野岛, d => Assert.Same(d, 数据.岛屿列表[d.坐标]));
    }

    [Fact]
    public void 保存并返回_写入所选存档与摘要并隐藏游戏页()
    {
        到天赋页(1, 1, 3);
        点击("选择天赋页面/1");
        Assert.True(显示("游戏页面"));
        保存并返回();
        Assert.False(显示("游戏页面"));
        Assert.False(显示("设置"));
        Assert.True(显示("首页"));
        Assert.True(File.Exists(Path.Combine(目录, "migongdao2.txt")));
        Assert.False(File.Exists(Path.Combine(目录, "migongdao0.txt")));
        // Weights 2 and 2 with 200 coins give a score of 800 and a multiplier of 4, and the talent
        // gives level 3. The other entries stay zero.
        Assert.Equal("1 3 800 4", 读摘要(2));
        Assert.Equal("0 0 0 0", 读摘要(0));
    }

    [Fact]
    public void 继续游戏_恢复存档中的玩家岛屿与国家()
    {
        新游戏();
        string 位置 = 数据.玩家.所处岛屿;
        string 岛名 = 数据.岛屿列表[位置].岛屿名称;
        var 队员 = 数据.玩家.携带小队.Select(x => x.名称).ToList();
        int 岛数 = 数据.岛屿列表.Count;
        保存并返回();
        // Changes made after saving must all be undone by continuing from slot 1.
        数据.玩家.星币 = 5;
        数据.玩家.携带小队.Clear();
        数据.国家列表[3].关系 = -99;
        数据.岛屿列表[位置].岛屿名称 = "改";
        点击("首页/开始游戏");
        点击(槽(1, "存档右侧/黄色按钮(Clone)"));
        Assert.True(显示("游戏页面"));
        Assert.False(显示("加载页面"));
        Assert.Equal(1000, 数据.玩家.星币);
        Assert.Equal(队员, 数据.玩家.携带小队.Select(x => x.名称));
        Assert.Equal(0, 数据.国家列表[3].关系);
        // After loading, 国家列表 and 国家 hold the same object, and so do 岛屿列表 and 中岛.
        Assert.Same(数据.国家列表[3], 数据.国家.Single(g => g.id == 3));
        Assert.Equal(岛数, 数据.岛屿列表.Count);
        Assert.Equal(岛名, 数据.岛屿列表[位置].岛屿名称);
        Assert.Same(数据.岛屿列表[位置], 数据.中岛.Single(d => d.坐标 == 位置));
        Assert.Equal("1000", 文本("游戏页面/顶栏/星币"));
        Assert.Equal(岛名 + " " + 位置, 文本("游戏页面/岛屿页面/岛屿名称"));
    }

    [Fact]
    public void 删除存档_清空该槽摘要_其他槽不变()
    {
        写摘要("1 3 800 4", "1 5 2000 1", "0 0 0 0");
        点击("首页/开始游戏");
        点击(槽(2, "存档右侧/红色按钮(Clone)"));
        Assert.True(显示("选择存档页面"));
        Assert.Equal(new[] { "新游戏" }, 右侧(2));
        Assert.Equal("神力等级：0", 文本(槽(2, "存档左侧/左上/Text")));
        Assert.Equal(new[] { "删除存档", "继续游戏" }, 右侧(1));
        Assert.Equal("0 0 0 0", 读摘要(1));
        Assert.Equal("1 3 800 4", 读摘要(0));
        Assert.Equal(1, PlayerPrefs.GetInt("选择存档"));
    }

    [Fact]
    public void 退出游戏_结束控制台()
    {
        Assert.False(控制台.Done);
        点击("首页/退出游戏");
        Assert.True(控制台.Done);
    }

    [Fact]
    public void LOGO_大岛出现烤肠大天尊_对手为生成烤肠()
    {
        点击("首页/LOGO");
        新游戏();
        // The big island is "0". The LOGO click makes 烤肠大天尊 appear there, and setting 获得烤肠 back to
        // 0 drops it again.
        Assert.DoesNotContain("烤肠大天尊 1", 岛屿按钮());
        var gp = 找("游戏页面").GetComponent<GamePage>();
        数据.玩家.所处岛屿 = "0";
        gp.进入新的岛屿(数据.岛屿列表["0"]);
        gp.加载岛屿事件();
        Host.RunFrames(1);
        Assert.Equal(new[] { "招募", "剑帝守军 1000", "剑帝精英军 600", "剑帝皇家守卫 20", "烤肠大天尊 1" }, 岛屿按钮());
        点击("游戏页面/岛屿页面/交互按钮/红色按钮(Clone)#4");
        Assert.True(显示("游戏页面/弹层/出战"));
        Assert.True(显示("游戏页面/弹层/出战/面板/内容/按钮/蓝色按钮"));
        Assert.Equal("剩余敌人总数：1", 文本("游戏页面/弹层/出战/面板/内容/当前出战/敌人数量/Text"));
        // The single enemy must match what 生成烤肠 builds, field by field.
        var 敌 = Assert.Single(找("战斗页面").GetComponent<战斗>().敌方小人列表);
        var 期望 = gp.生成烤肠();
        Assert.Equal((期望.名称, 期望.血量, 期望.力量, 期望.技巧, 期望.职业.职业类型, 期望.武器.攻击力),
            (敌.名称, 敌.血量, 敌.力量, 敌.技巧, 敌.职业.职业类型, 敌.武器.攻击力));
        var 卡 = "游戏页面/弹层/出战/面板/内容/当前出战/出战角色/角色/小人(Clone)/";
        Assert.Equal("烤肠大天尊", 文本(卡 + "职业"));
        Assert.Equal("体质：100", 文本(卡 + "体质"));
        PlayerPrefs.SetInt("获得烤肠", 0);
        gp.加载岛屿事件();
        Host.RunFrames(1);
        Assert.Equal(4, 岛屿按钮().Count);
    }

    [Fact]
    public void 声音设置_滑动改标签_确定保存并应用_重开恢复_点击音效()
    {
        const string 声 = "设置/面板/内容/声音/";
        点击("首页/设置");
        Assert.True(显示("设置"));
        Assert.False(显示("设置/面板/内容/按钮/0"));
        Assert.Equal("音乐:100", 文本(声 + "音乐/Text"));
        // Moving a slider changes only its label, and PlayerPrefs keeps 1 until 确定 (button 1) is
        // clicked.
        控制台.Execute("set Canvas/" + 声 + "音乐/Scrollbar 0.25");
        控制台.Execute("set Canvas/" + 声 + "音效/Scrollbar 0.75");
        Assert.Equal("音乐:25", 文本(声 + "音乐/Text"));
        Assert.Equal("音效:75", 文本(声 + "音效/Text"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("音乐大小"));
        点击("设置/面板/内容/按钮/1");
        Assert.False(显示("设置"));
        Assert.Equal((0.25f, 0.75f), (PlayerPrefs.GetFloat("音乐大小"), PlayerPrefs.GetFloat("音效大小")));
        var 按钮播放 = 找("按钮播放").GetComponent<AudioSource>();
        Assert.Equal(0.25f, 找("背景播放").GetComponent<AudioSource>().volume);
        Assert.Equal(0.75f, 按钮播放.volume);
        点击("首页/开始游戏");
        // A button click plays the 按钮 clip once on 按钮播放 at the saved effects volume.
        var 音 = Assert.Single(按钮播放.oneShots);
        Assert.Same(Host.Find("Canvas").GetComponent<Music>().按钮, 音.clip);
        Assert.Equal(0.75f, 音.volume);
        // Reloading the scene restores both volumes and both slider positions from PlayerPrefs.
        Host.Reset();
        SceneManager.LoadScene("Main");
        Host.RunSeconds(TextConsole.Settle);
        Assert.Equal(0.25f, 找("背景播放").GetComponent<AudioSource>().volume);
        Assert.Equal(0.75f, 找("按钮播放").GetComponent<AudioSource>().volume);
        点击("首页/设置");
        Assert.Equal(0.25f, 找(声 + "音乐/Scrollbar").GetComponent<Scrollbar>().value);
        Assert.Equal(0.75f, 找(声 + "音效/Scrollbar").GetComponent<Scrollbar>().value);
        Assert.Equal("音乐:25", 文本(声 + "音乐/Text"));
        Assert.Equal("音效:75", 文本(声 + "音效/Text"));
    }

    // 评分 = (int)(难度 × 难度2 × 星币); weights 5, 2, 1, 0.5, 0.2 for selections 0..4, 0 otherwise.
    [Theory]
    [InlineData(0, 0, 1000, 5, 5, 25000)]
    [InlineData(1, 3, 300, 2, 0.5, 300)]
    [InlineData(2, 1, 777, 1, 2, 1554)]
    [InlineData(3, 4, 1000, 0.5, 0.2, 100)]
    [InlineData(4, 2, 999, 0.2, 1, 199)]
    [InlineData(5, 0, 1000, 0, 5, 0)]
    [InlineData(0, -1, 1000, 5, 0, 0)]
    public void 评分与难度随选择(int 出身, int 天赋, int 星币, double 难度, double 难度2, int 评分)
    {
        PlayerPrefs.SetInt("选择出身", 出身);
        PlayerPrefs.SetInt("选择天赋", 天赋);
        var p = new 玩家 { 星币 = 星币 };
        Assert.Equal((难度, 难度2, 评分), (p.难度, p.难度2, p.评分));
    }

    // The save binder refuses a slot file naming a type outside the game, as a player continuing it.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void 存档类型限制_拒绝游戏外类型(int 情形)
    {
        // Case 0 wraps a game 玩家 in an ArrayList, and case 1 is a dictionary of Uri values. Both
        // are refused.
        object 内容 = 情形 == 0 ? new ArrayList { new 玩家 { 星币 = 9 } } : new Dictionary<string, Uri>();
        写摘要("1 1 1 1", "0 0 0 0", "0 0 0 0");
        using (var f = File.Create(Path.Combine(目录, "migongdao0.txt")))
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(f, 内容);
#pragma warning restore SYSLIB0011
        数据.玩家 = new 玩家 { 星币 = 77 };
        点击("首页/开始游戏");
        控制台.Execute("click Canvas/" + 槽(1, "存档右侧/黄色按钮(Clone)"));
        // The click goes through 控制台, and the refusal is read from Host.Errors. The player 星币
        // stays 77 and the game page stays hidden.
        var e = Assert.IsType<SerializationException>(Assert.Single(Host.Errors));
        Assert.Contains("不允许的类型", e.Message);
        Assert.Equal(77, 数据.玩家.星币);
        Assert.False(显示("游戏页面"));
    }
}
