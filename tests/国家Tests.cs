/*
 * Tests of the nation, factory, work and trade features and of the daily steps run by Rest and
 * Nation. Some tests play through Harness clicks and then read labels and 数据 back. Others build 数据
 * by hand and call the script methods directly. 开战 records a war on both nations, the island and
 * 数据.战争, so the war-outcome tests start from a known state. Row paths rely on the console giving
 * same-named siblings a "#k" suffix, where row 1 is the player's own entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 国家Tests : Harness
{
    /// <summary>
    /// 行 ends in "#", so appending k picks the k-th row of the nation list. 钮 is appended after the
    /// row to reach that row's action buttons.
    /// </summary>
    const string 层 = "游戏页面/弹层/", 行 = 层 + "国家/面板/内容/内容蒙版/国家容器/国家(Clone)#", 钮 = "/国家内容/内容2/按钮/";
    const string 收缴 = 层 + "收缴产业/面板/内容/打工列表/打工蒙版/打工容器/Text";
    static Rest 休息 => 找("游戏页面/底栏/休息").GetComponent<Rest>();
    static Nation 国家脚本 => 找("游戏页面/底栏/国家").GetComponent<Nation>();
    static 国家 国(int id) => 数据.国家列表[id];
    static 岛屿 岛(string 坐标) => 数据.岛屿列表[坐标];
    static string 行文(int k, string p) => 文本(行 + k + "/" + p);
    /// <summary>
    /// Counts every child of the row container, so it is the total number of rows shown.
    /// </summary>
    static int 行数 => 找(行 + 1).transform.parent.childCount;
    /// <summary>
    /// The row is 2 plus the nation's index among the nations other than the player's own. With the
    /// player in nation 0, id 3 sits at index 2 of [1,2,3,…] and is on row 4. The player's own
    /// nation gives -1 from FindIndex and so maps to row 1.
    /// </summary>
    static int 行号(int id) => 2 + 数据.国家.Where(g => g.id != 数据.玩家.国家).ToList().FindIndex(g => g.id == id);

    // Opens the nation list, presses 按钮 on the player's row, confirms 面板 and sees it close.
    void 首行确认(string 按钮, string 面板)
    {
        点击("游戏页面/底栏/国家");
        点击(行 + 1 + 钮 + 按钮);
        Assert.True(显示(层 + "国家/" + 面板));
        点击(层 + "国家/" + 面板 + "/确定");
        Assert.False(显示(层 + "国家/" + 面板));
    }

    /// <summary>
    /// A 中岛 (岛屿类型 1) gets 320 attackers against 400 defenders, and any other island gets 80 against
    /// 100. 胜率 defaults to 0 and the war lasts 天 days, 1 by default.
    /// </summary>
    static 战争 开战(国家 攻, 岛屿 d, int 天 = 1, int 胜率 = 0)
    {
        var 守 = 国(d.所属国家);
        bool 中 = d.岛屿类型 == 1;
        var z = new 战争 { 岛屿 = d.坐标, 进攻国家 = 攻.id, 进攻人数 = 中 ? 320 : 80, 防守国家 = 守.id, 防守人数 = 中 ? 400 : 100, 防守胜率 = 胜率, 交战天数 = 天 };
        攻.入侵岛屿.Add(d.坐标);
        守.被入侵岛屿.Add(d.坐标);
        d.他国侵略军 = new 队伍 { 所属国家 = 攻.id, 队伍人数 = z.进攻人数 };
        数据.战争.Add(z);
        return z;
    }

    [Fact]
    public void 国家列表先列玩家国家再列各国的关系战况和岛屿()
    {
        新游戏();
        var d = 数据.中岛.First(x => x.所属国家 != 0);
        var 攻 = 数据.国家.First(g => g.id != 0 && g.id != d.所属国家);
        开战(攻, d);
        国(d.所属国家).关系 = -5;
        点击("游戏页面/底栏/国家");
        Assert.True(显示(层 + "国家"));
        // There are six rows: the player's nation on row 1, followed by each other nation.
        Assert.Equal(6, 行数);
        Assert.Equal("剑帝", 行文(1, "国家标题/国家名称"));
        Assert.True(显示(行 + 1 + "/国家标题/内政按钮") && 显示(行 + 1 + 钮 + "退出国家"));
        Assert.False(显示(行 + 1 + "/国家标题/关系文本"));
        Assert.Equal($"野心0  +<color=#09bc00>{国(0).野心增加}</color>%/日", 行文(1, "国家内容/内容1/Text"));
        foreach (var g in 数据.国家.Where(g => g.id != 0))
        {
            int k = 行号(g.id);
            Assert.Equal(g.名称, 行文(k, "国家标题/国家名称"));
            Assert.Equal("关系：" + g.关系, 行文(k, "国家标题/关系文本"));
            Assert.Equal($"占领小岛：{g.小岛.Count}|占领中岛：{g.中岛.Count}|占领大岛：{g.大岛.Count}",
                string.Join("|", 子文本(行 + k + "/国家内容/内容2/占领岛屿", "")));
            Assert.False(显示(行 + k + 钮 + "申请加入"));
            // 送礼 is offered only while the relation is below zero.
            Assert.Equal(g.关系 < 0, 显示(行 + k + 钮 + "送礼"));
        }
        // The same war is described from both sides: the attacker's row names the victim, and the
        // victim's row names the attacker.
        Assert.Equal($"正在入侵{国(d.所属国家).名称}国:{d.坐标}", 行文(行号(攻.id), "国家内容/内容1/Text"));
        Assert.Equal($"正在遭受{攻.名称}国入侵:{d.坐标}", 行文(行号(d.所属国家), "国家内容/内容1/Text"));
        点击(层 + "国家/面板/关闭");
        Assert.False(显示(层 + "国家"));
        // Closing the list also turns the bottom-bar toggle that opened it back off.
        Assert.False(找("游戏页面/底栏/国家").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void 无国籍时申请加入关系不为负的国家()
    {
        新游戏();
        // 100 is the value 退出国家 leaves in 玩家.国家, so here the player belongs to no nation.
        数据.玩家.国家 = 100;
        国家 敌 = 数据.国家[0], 友 = 数据.国家[1];
        敌.关系 = -1;
        点击("游戏页面/底栏/国家");
        // Without a nation, row 1 is the player's own entry, and every nation gets a row after it,
        // which makes one more row than before.
        Assert.Equal(7, 行数);
        Assert.Equal("靓仔", 行文(1, "国家标题/国家名称"));
        Assert.False(显示(行 + 1 + "/国家标题/内政按钮"));
        Assert.False(可点(行 + 1 + 钮 + "创建国家"));
        Assert.False(显示(行 + 行号(敌.id) + 钮 + "申请加入"));
        点击(行 + 行号(友.id) + 钮 + "申请加入");
        Assert.Equal(友.id, 数据.玩家.国家);
        // Once the player has joined, 友 moves up to row 1. The list drops back to six rows, and no
        // row offers 申请加入 any longer.
        Assert.Equal(6, 行数);
        Assert.Equal(友.名称, 行文(1, "国家标题/国家名称"));
        Assert.True(显示(行 + 1 + 钮 + "退出国家"));
        Assert.False(显示(行 + 2 + 钮 + "申请加入"));
    }

    [Fact]
    public void 退出国家降30关系收缴该国岛上工厂并清零贡献工资()
    {
        新游戏();
        岛屿 本 = 岛(国(0).岛屿[0]), 外 = 数据.岛屿.First(x => x.所属国家 != 0);
        本.工厂 = new 工厂 { 名称 = "磨坊", 岛屿 = 本.坐标 };
        外.工厂 = new 工厂 { 名称 = "客栈", 岛屿 = 外.坐标 };
        数据.玩家.工厂.AddRange(new[] { 本.工厂, 外.工厂 });
        数据.玩家.贡献 = 500;
        数据.玩家.工资 = 500;
        首行确认("退出国家", "退出国家面板");
        // Leaving costs 30 relation with the old nation, which takes it from 0 to -30. Because
        // that value is negative, its 送礼 button appears.
        Assert.Equal(-30, 国(0).关系);
        Assert.Equal((100, 0, 0), (数据.玩家.国家, 数据.玩家.贡献, 数据.玩家.工资));
        Assert.Null(本.工厂);
        // Only the factory on the old nation's island is confiscated. The one on the island of
        // another nation stays with the player.
        Assert.Equal(new[] { 外.工厂 }, 数据.玩家.工厂);
        Assert.Equal("客栈", 外.工厂.名称);
        Assert.True(显示(层 + "收缴产业"));
        Assert.Equal($"您在{本.坐标}的磨坊产业因退出该国家而被该国家收缴.", 文本(收缴));
        Assert.Equal("靓仔", 行文(1, "国家标题/国家名称"));
        // 行号(0) now counts nation 0 among the other nations, because the player is no longer in
        // it.
        Assert.Equal("关系：-30", 行文(行号(0), "国家标题/关系文本"));
        Assert.True(显示(行 + 行号(0) + 钮 + "送礼"));
    }

    [Fact]
    public void 五万星币创建国家50()
    {
        新游戏();
        数据.玩家.国家 = 100;
        数据.玩家.星币 = 60000;
        首行确认("创建国家", "建国面板");
        // Founding a nation costs 50000: 60000 goes to 10000, and the new nation gets id 50.
        Assert.Equal((50, 10000), (数据.玩家.国家, 数据.玩家.星币));
        // 10000 has five digits, so 返回数字 shows it as "1万".
        Assert.Equal("1万", 文本("游戏页面/顶栏/星币"));
        Assert.Equal(("玩家", 2, 0), (国(50).名称, 国(50).人口, 国(50).关系));
        Assert.Equal(7, 行数);
        Assert.Equal("玩家", 行文(1, "国家标题/国家名称"));
        Assert.True(显示(行 + 1 + 钮 + "退出国家"));
    }

    [Fact]
    public void 送礼1000星币换负关系国家1点关系()
    {
        新游戏();
        var g = 数据.国家.First(x => x.id != 0);
        g.关系 = -2;
        数据.玩家.星币 = 2500;
        点击("游戏页面/底栏/国家");
        string 礼 = 行 + 行号(g.id) + 钮 + "送礼", 框 = 层 + "公共事件/面板/内容/";
        点击(礼);
        Assert.Equal($"是否消耗1000星币换取{g.名称}国1点关系!", 文本(框 + "Text"));
        // The yellow button cancels, leaving both coins and relation unchanged. The blue button
        // confirms.
        点击(框 + "按钮/黄色按钮(Clone)");
        Assert.Equal((2500, -2), (数据.玩家.星币, g.关系));
        点击(礼);
        点击(框 + "按钮/蓝色按钮(Clone)");
        Assert.False(显示(层 + "公共事件"));
        // Each confirmation takes 1000 coins for 1 relation: 2500 goes to 1500 while the relation
        // goes from -2 to -1, and then 1500 goes to 500 while it goes from -1 to 0.
        Assert.Equal((1500, -1), (数据.玩家.星币, g.关系));
        Assert.Equal("关系：-1", 文本(行 + 行号(g.id) + "/国家标题/关系文本"));
        Assert.True(可点(礼));
        点击(礼);
        点击(框 + "按钮/蓝色按钮(Clone)");
        Assert.Equal((500, 0), (数据.玩家.星币, g.关系));
        // At relation 0 the gift button can no longer be used.
        Assert.False(可点(礼));
    }

    [Fact]
    public void 内政显示职位贡献目标工资和战争()
    {
        新游戏();
        数据.玩家.贡献 = 750;
        var 他岛 = 数据.中岛.First(x => x.所属国家 != 0);
        var 本岛 = 岛(国(0).岛屿[0]);
        var 攻 = 数据.国家.First(g => g.id != 0);
        开战(国(0), 他岛);
        开战(攻, 本岛);
        点击("游戏页面/底栏/国家");
        点击(行 + 1 + "/国家标题/内政按钮");
        const string 内 = 层 + "国家内政/面板/内容/";
        Assert.True(显示(层 + "国家内政"));
        // 750 contribution falls in the 500..1999 tier of 计算工资, which is 官职 3 with wage 500. The
        // next tier begins at 2000, which is the number shown as the promotion target.
        Assert.Equal("职位：上夫", 文本(内 + "职位"));
        Assert.Equal("贡献：750（<color=#a45536>2000升职</color>）", 文本(内 + "贡献"));
        Assert.Equal("工资：500", 文本(内 + "工资"));
        Assert.Equal((3, 500), (数据.玩家.官职, 数据.玩家.工资));
        // The player's nation's own invasion is listed first, then the invasion it is suffering,
        // one per line.
        Assert.Equal($"正在入侵{国(他岛.所属国家).名称}国{他岛.坐标}\n正在遭受{攻.名称}国入侵{本岛.坐标}\n",
            文本(内 + "战争岛屿/Viewport/Content/Text"));
    }

    [Fact]
    public void 工厂四个报价承包入账单半价处理()
    {
        新游戏();
        var d = 岛(数据.玩家.所处岛屿);
        var 价 = new Dictionary<string, int> { ["铁匠铺"] = 2000, ["码头货栈"] = 3000, ["磨坊"] = 1500, ["客栈"] = 2500, ["织布坊"] = 1800 };
        数据.玩家.星币 = 2600;
        点击("游戏页面/底栏/工厂");
        const string 厂 = 层 + "开厂/面板/内容/打工列表/打工蒙版/打工容器/工厂(Clone)#";
        var 名 = Enumerable.Range(1, 4).Select(k => 文本(厂 + k + "/标题/名称")).ToList();
        // Four different factories out of the five priced in 价 are offered.
        Assert.Equal(4, 名.Distinct().Count());
        for (int k = 1; k <= 4; k++)
        {
            Assert.Equal("价格：" + 价[名[k - 1]] + "星币", 文本(厂 + k + "/标题/价格"));
            // A factory can be bought only when its price is at most the 2600 coins the player
            // holds.
            Assert.Equal(价[名[k - 1]] <= 2600, 可点(厂 + k + "/内容/按钮"));
        }
        // The test buys the first affordable offer.
        int i = 名.FindIndex(n => 价[n] <= 2600), p = 价[名[i]];
        点击(厂 + (i + 1) + "/内容/按钮");
        Assert.Equal(2600 - p, 数据.玩家.星币);
        Assert.Equal((名[i], d.坐标), (d.工厂.名称, d.工厂.岛屿));
        Assert.Same(d.工厂, 数据.玩家.工厂.Single());
        // After the purchase the list shows only the owned factory, and its button becomes the
        // half-price sale.
        Assert.Equal("半价处理", 文本(厂 + "1/内容/按钮/Text"));
        Assert.Single(子文本(层 + "开厂/面板/内容/打工列表/打工蒙版/打工容器", "标题/名称"));

        d.工厂.最小收入 = d.工厂.最大收入 = 300;
        数据.玩家.天数 = 4;
        点击(层 + "开厂/面板/关闭");
        点击("游戏页面/底栏/休息");
        const string 账 = "休息页面/账单/面板/内容/账单/账单/账单";
        var 行 = 子(账).Where(t => t.Find("1")).ToList();
        int j = 行.FindIndex(t => t.Find("0").GetComponent<Text>().text == d.坐标 + 名[i]);
        // With income fixed at 300, the rest bill lists that factory's line as +300.
        Assert.Equal("<color=#3cff53>+300星币</color>", 行[j].Find("1").GetComponent<Text>().text);

        int 前 = 数据.玩家.星币;
        点击("游戏页面/底栏/工厂");
        点击(厂 + "1/内容/按钮");
        // Selling pays half the price with integer division; for example 1500 returns 750 and 2500
        // returns 1250.
        Assert.Equal(前 + p / 2, 数据.玩家.星币);
        Assert.Null(d.工厂);
        Assert.Empty(数据.玩家.工厂);
        Assert.False(显示(层 + "开厂"));
    }

    [Fact]
    public void 打工人数够才开工到期发报酬可辞职()
    {
        新游戏();
        const string 面 = 层 + "打工/面板/内容/打工列表/打工蒙版/打工容器", 工 = 面 + "/打工(Clone)#";
        int 开()
        {
            点击("游戏页面/底栏/打工");
            var 人 = 子文本(面, "标题/要求").Select(s => int.Parse(Regex.Match(s, @"人数要求：(\d+)人").Groups[1].Value)).ToList();
            Assert.Equal(4, 人.Count);
            // A job can be started only when its 人数要求 is at most 2. At least one of the four jobs
            // asks for more than that, so the check covers both outcomes.
            for (int k = 1; k <= 4; k++) Assert.Equal(人[k - 1] <= 2, 可点(工 + k + "/内容/开工"));
            Assert.Contains(人, n => n > 2);
            int i = 人.FindIndex(n => n <= 2) + 1;
            int 酬 = int.Parse(Regex.Match(文本(工 + i + "/标题/酬劳"), @"\d+").Value);
            点击(工 + i + "/内容/开工");
            Assert.False(显示(层 + "打工"));
            Assert.Equal(酬, 数据.玩家.工作.报酬);
            return 酬;
        }
        开();
        点击("游戏页面/底栏/打工");
        Assert.Single(子文本(面, "标题/要求"));
        // While the player is working, the list shows only the current job, with 辞职 in place of
        // 开工.
        Assert.False(显示(工 + "1/内容/开工"));
        点击(工 + "1/内容/辞职");
        Assert.Null(数据.玩家.工作);
        Assert.False(显示(层 + "打工"));

        int 报酬 = 开(), 天 = 数据.玩家.工作.时间, 前 = 数据.玩家.星币;
        for (int n = 0; n < 天; n++)
        {
            if (n > 0) 等待(2.5f);
            点击("游戏页面/底栏/休息");
        }
        // The pay arrives only after 时间 rests. After that the job is cleared, Working stops, and
        // the rest tip shows the coins gained.
        Assert.Equal(前 + 报酬, 数据.玩家.星币);
        Assert.Null(数据.玩家.工作);
        Assert.False(找("游戏页面/弹层").GetComponent<Working>().工作中);
        Assert.Contains("<color=#3cff53>星币增加+" + 报酬 + "</color>", 子文本("休息页面/提示", "Text"));
    }

    [Fact]
    public void 交易买卖食物矿石钻石按滑条计价()
    {
        新游戏();
        const string 框 = 层 + "交易/交易框/0/", 条 = 框 + "1/1", 确 = 框 + "按钮/蓝色按钮";
        点击("游戏页面/底栏/交易");
        void 交易(string 钮, string 最大, float v, string 数, string 价)
        {
            点击(层 + "交易/" + 钮);
            Assert.Equal(最大, 文本(框 + "1/2"));
            Assert.Equal(钮[0] == '买' ? "购买" : "出售", 文本(确 + "/Text"));
            Assert.False(可点(确));
            控制台.Execute("set Canvas/" + 条 + " " + v.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal((数, 价), (文本(条 + "/0/0/当前值"), 文本(确 + "/消耗/Text")));
            点击(确);
            Assert.False(显示(层 + "交易/交易框"));
        }
        var 玩 = 数据.玩家;
        // Food costs 2: 1000 coins allow at most 500. The slider at 0.333 gives 166.5, which is
        // truncated to 166 for 332 coins.
        交易("买食物", "500", 0.333f, "166", "332");
        Assert.Equal((668, 666), (玩.星币, 玩.食物));
        Assert.Equal("668", 文本("游戏页面/顶栏/星币"));
        // Food sells for 1 each: half of 666 is 333, which earns 333 coins.
        交易("卖食物", "666", 0.5f, "333", "333");
        Assert.Equal((1001, 333), (玩.星币, 玩.食物));
        // Ore costs 10: 1001 coins allow 100, and half of that is 50 for 500 coins.
        交易("买矿石", "100", 0.5f, "50", "500");
        Assert.Equal((501, 150), (玩.星币, 玩.矿石));
        // Ore sells for 5 each: a quarter of 150 is 37.5, which is truncated to 37 and earns 185.
        交易("卖矿石", "150", 0.25f, "37", "185");
        Assert.Equal((686, 113), (玩.星币, 玩.矿石));
        // Diamonds cost 100 each and sell for 50: 686 coins allow 6.
        交易("买钻石", "6", 1f, "6", "600");
        Assert.Equal((86, 6), (玩.星币, 玩.钻石));
        Assert.Equal("6", 文本("游戏页面/顶栏/钻石"));
        交易("卖钻石", "6", 0.5f, "3", "150");
        Assert.Equal((236, 3), (玩.星币, 玩.钻石));
        Assert.Equal("3", 文本("游戏页面/顶栏/钻石"));

        玩.星币 = 99;
        点击(层 + "交易/买钻石");
        // 99 coins afford no diamond, so the maximum is 0 and both the slider and the confirm
        // button are disabled.
        Assert.Equal("0", 文本(框 + "1/2"));
        Assert.False(找(条).GetComponent<Scrollbar>().interactable);
        Assert.False(可点(确));
        玩.星币 = 20000;
        点击(层 + "交易/买矿石");
        // The maximum is computed when the dialog opens: 20000 coins give 2000 ore.
        Assert.Equal("2000", 文本(框 + "1/2"));
        玩.星币 = 100;
        控制台.Execute("set Canvas/" + 条 + " 0.5");
        Assert.Equal("10000", 文本(确 + "/消耗/Text"));
        // Coins are cut to 100 after the dialog opened. Half of 2000 ore then costs 10000, so
        // confirming stays disabled.
        Assert.False(可点(确));
        玩.星币 = 20000;
        点击(层 + "交易/买食物");
        // 20000 coins would pay for 10000 food at 2 each, yet the maximum shown is 5000.
        Assert.Equal("5000", 文本(框 + "1/2"));
    }

    /// <summary>
    /// The tiers start at contribution 10, 100, 500, 2000, 4000 and 10000, and each boundary is
    /// checked on both sides. Below 10, 官职 is 0 and the wage is -20.
    /// </summary>
    [Theory]
    [InlineData(0, 0, -20)]
    [InlineData(9, 0, -20)]
    [InlineData(10, 1, 100)]
    [InlineData(99, 1, 100)]
    [InlineData(100, 2, 200)]
    [InlineData(499, 2, 200)]
    [InlineData(500, 3, 500)]
    [InlineData(1999, 3, 500)]
    [InlineData(2000, 4, 1500)]
    [InlineData(3999, 4, 1500)]
    [InlineData(4000, 5, 2500)]
    [InlineData(9999, 5, 2500)]
    [InlineData(10000, 6, 5000)]
    public void 计算工资按贡献分档(int 贡献, int 官职, int 工资)
    {
        数据.玩家 = new 玩家 { 贡献 = 贡献 };
        国家脚本.计算工资();
        Assert.Equal((官职, 工资), (数据.玩家.官职, 数据.玩家.工资));
    }

    /// <summary>
    /// Up to four digits are shown as they are. Five to eight digits drop the last four and add 万,
    /// and nine or more drop the last eight and add 亿, truncating rather than rounding: 12345678
    /// gives 1234万.
    /// </summary>
    [Theory]
    [InlineData("0", "0")]
    [InlineData("9999", "9999")]
    [InlineData("12345", "1万")]
    [InlineData("123456", "12万")]
    [InlineData("1234567", "123万")]
    [InlineData("12345678", "1234万")]
    [InlineData("123456789", "1亿")]
    [InlineData("1234567890", "12亿")]
    public void 返回数字按位数缩写(string 数, string 显示文字)
    {
        Assert.Equal(显示文字, 国家脚本.返回数字(数));
    }

    /// <summary>
    /// Consumption is 3 per person in both parties plus 3: (4+2)×3+3 = 21.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 3)]
    [InlineData(4, 2, 21)]
    public void 食物消耗每人3加3(int 携带, int 家里, int 消耗)
    {
        List<小人> 人(int n) => Enumerable.Range(0, n).Select(_ => new 小人()).ToList();
        Assert.Equal(消耗, new 玩家 { 携带小队 = 人(携带), 家里小队 = 人(家里) }.食物消耗);
    }

    [Fact]
    public void 国家招募未到巅峰人口时三倍()
    {
        List<string> 岛(int n) => Enumerable.Range(0, n).Select(i => "" + i).ToList();
        国家 建(int 人口, int 巅峰) => new 国家 { 人口 = 人口, 巅峰人口 = 巅峰, 小岛 = 岛(2), 中岛 = 岛(1), 大岛 = 岛(1) };
        国家 涨 = 建(100, 500), 顶 = 建(1000, 1000);
        数据.国家 = new List<国家> { 涨, 顶 };
        休息.国家招募();
        // Both nations own the same islands and gain 112 at their peak. 涨 is below 巅峰人口, so it
        // gains three times that, 336, going from 100 to 436.
        Assert.Equal((436, 1112), (涨.人口, 顶.人口));
        // After recruiting, the nation with the larger population comes first.
        Assert.Equal(new[] { 顶, 涨 }, 数据.国家);
    }

    [Fact]
    public void 战争计算精英军必守胜率定结果未到期只减天数()
    {
        新游戏();
        var 精 = 数据.中岛.First(x => x.精英军 != null);
        var 空 = 数据.中岛.Where(x => x.精英军 == null).ToList();
        var 失 = 空.First(x => x.所属国家 != 精.所属国家);
        岛屿 守 = 空.First(x => x != 失), 缓 = 空.First(x => x != 失 && x != 守);
        int 精主 = 精.所属国家, 失主 = 失.所属国家, 守主 = 守.所属国家;
        int 精主人口 = 国(精主).人口, 失主人口 = 国(失主).人口;
        开战(国(失主), 精);
        开战(国(精主), 失);
        开战(数据.国家.First(g => g.id != 守主 && g.id != 精主 && g.id != 失主), 守, 1, 100);
        var z = 开战(数据.国家.First(g => g.id != 缓.所属国家), 缓, 3);
        休息.战争计算();
        // Only the three-day war remains, one day shorter. The wars that reach their last day are
        // settled and removed.
        Assert.Equal(new[] { z }, 数据.战争);
        Assert.Equal(2, z.交战天数);
        // The island with 精英军 holds even though its 胜率 is 0. 失 falls to 精主, and the war with 胜率
        // 100 leaves 守 with its owner.
        Assert.Equal((精主, 精主, 守主), (精.所属国家, 失.所属国家, 守.所属国家));
        Assert.Equal((240, 240), (精.守军.队伍人数, 守.守军.队伍人数));
        // Both garrisons that came out of the wars are left at 240 and queued in 战后队伍 for 兵力补满.
        Assert.Equal(new[] { 精.守军, 守.守军 }, 数据.战后队伍);
        Assert.Null(精.他国侵略军);
        Assert.Equal((精主人口 - 200, 失主人口 - 320), (国(精主).人口, 国(失主).人口));
        Assert.DoesNotContain(精.坐标, 国(失主).入侵岛屿);
        Assert.DoesNotContain(精.坐标, 国(精主).被入侵岛屿);
    }

    [Fact]
    public void 野心满百进攻还有岛屿的他国_无国可攻不开战()
    {
        新游戏();
        国家 攻 = 数据.国家[0], 守 = 数据.国家.Last();
        foreach (var g in 数据.国家.Where(g => g != 攻 && g != 守)) g.岛屿.Clear();
        攻.野心 = 100;
        // 种子 picks the first seed whose next roll over Count-1 nations gives 0, so 国家运作 rolls the
        // same target choice. The assertions show that the attack lands on 守, the only other
        // nation still holding islands.
        种子(() => R(数据.国家.Count - 1) == 0);
        休息.国家运作();
        var z = Assert.Single(数据.战争);
        Assert.Equal((攻.id, 守.id, 0), (z.进攻国家, z.防守国家, 攻.野心));
        Assert.Contains(z.岛屿, 守.岛屿);
        Assert.Equal(new[] { z.岛屿 }, 攻.入侵岛屿);
        Assert.Equal(攻.id, 岛(z.岛屿).他国侵略军.所属国家);
        守.岛屿.Clear();
        攻.野心 = 100;
        休息.国家运作();
        // When no other nation holds an island, no war starts, but 野心 is still reset to 0.
        Assert.Single(数据.战争);
        Assert.Equal(0, 攻.野心);
    }

    [Fact]
    public void 进攻成功岛屿易主换守军收缴工厂()
    {
        新游戏();
        var d = 数据.中岛.First(x => x.精英军 != null);
        var 守 = 国(d.所属国家);
        var 攻 = 数据.国家.First(g => g != 守);
        var 小 = 岛(守.小岛[0]);
        var 精 = d.精英军;
        d.工厂 = new 工厂 { 名称 = "磨坊", 岛屿 = d.坐标 };
        数据.玩家.工厂.Add(d.工厂);
        int 人口 = 攻.人口;
        休息.进攻成功(开战(攻, d));
        休息.进攻成功(开战(攻, 小));
        var 大 = 岛(国(0).大岛[0]);
        var 大攻 = 数据.国家.First(g => g.id != 0 && g != 攻);
        休息.进攻成功(开战(大攻, 大));
        // Nation 0's 大岛 moves into 大攻's 岛屿 and 大岛 lists.
        Assert.Equal((false, false, true, true), (国(0).岛屿.Contains(大.坐标), 国(0).大岛.Contains(大.坐标), 大攻.岛屿.Contains(大.坐标), 大攻.大岛.Contains(大.坐标)));
        Assert.Equal((攻.名称 + "占领", 攻.id), (d.岛屿名称, d.所属国家));
        Assert.Equal((攻.名称 + "守军", 400, 攻.id), (d.守军.名称, d.守军.队伍人数, d.守军.所属国家));
        Assert.Equal((攻.id, 100), (小.所属国家, 小.守军.队伍人数));
        Assert.DoesNotContain(d.坐标, 守.岛屿.Concat(守.中岛));
        Assert.DoesNotContain(小.坐标, 守.岛屿.Concat(守.小岛));
        Assert.Equal((true, true, true, true), (攻.岛屿.Contains(d.坐标), 攻.中岛.Contains(d.坐标), 攻.岛屿.Contains(小.坐标), 攻.小岛.Contains(小.坐标)));
        Assert.Null(d.精英军);
        // The elite army is emptied and marked off, and it is unlinked from the island.
        Assert.Equal((0, false), (精.队伍人数, 精.小队状态));
        Assert.Null(d.他国侵略军);
        Assert.Empty(数据.战争);
        Assert.Empty(攻.入侵岛屿);
        Assert.Empty(守.被入侵岛屿);
        Assert.Equal(人口 - 250, 攻.人口);
        Assert.Null(d.工厂);
        Assert.Empty(数据.玩家.工厂);
        Assert.True(显示(层 + "收缴产业"));
        // The player's factory on the lost island is confiscated, and the dialog explains why.
        Assert.Equal($"您在{d.坐标}的磨坊的产业因该岛屿被其他国家占领而被收缴.", 文本(收缴));
    }

    [Fact]
    public void 兵力补满守军立满其余每次加50满后出列()
    {
        队伍 T(int 类, int 人) => new 队伍 { 队伍类型 = 类, 队伍人数 = 人, 队伍人数上限 = 200 };
        队伍 守 = T(0, 100), 精 = T(1, 100), 近 = T(2, 180);
        数据.战后队伍 = new List<队伍> { 守, 精, 近 };
        休息.兵力补满();
        // A type 0 队伍 is filled to its 上限 at once. The others gain 50 per call, capped at 上限, so
        // 180 stops at 200 and 100 reaches 150.
        Assert.Equal((200, 150, 200), (守.队伍人数, 精.队伍人数, 近.队伍人数));
        // Units that reach their 上限 leave 战后队伍, so only 精 stays queued until the second call fills
        // it.
        Assert.Equal(new[] { 精 }, 数据.战后队伍);
        休息.兵力补满();
        Assert.Equal(200, 精.队伍人数);
        Assert.Empty(数据.战后队伍);
    }
}
