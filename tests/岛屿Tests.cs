/*
 * Drives the island page through the scene harness and checks the texts, visibility and shared 数据
 * state that result. Each test starts with 新游戏, often edits 数据 directly, then clicks paths under
 * the Canvas and waits for the scene to react, so the order of setting state and then clicking
 * matters. Random outcomes are pinned with 种子, which takes a predicate over successive R calls, so
 * each predicate reads as the sequence of rolls the step expects. Resting is the entry point for
 * events, robbery, the five-day bill, saving, year rollover and the 精英军 patrol. The recruit, team,
 * detail and battle popups are reached through the path constants built from 弹.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class 岛屿Tests : Harness
{
    /// <summary>
    /// Paths are joined by plain concatenation, so every prefix ends in a slash, and 卡 ends in '#'
    /// so that a 1-based clone index can be appended.
    /// </summary>
    const string 交互 = "游戏页面/岛屿页面/交互按钮", 休 = "游戏页面/底栏/休息", 弹 = "游戏页面/弹层/";
    const string 事件 = 弹 + "公共事件/面板/内容/", 出战 = 弹 + "出战/面板/内容/", 招募 = 弹 + "招募小人/面板/内容/";
    const string 详情 = 弹 + "队伍详情/面板/", 卡 = 详情 + "内容/详情蒙版/详情容器/小人(Clone)#", 队伍 = 弹 + "队伍/面板/";
    /// <summary>
    /// Expression-bodied, so P and 当前岛 re-read 数据 on each use and follow whatever 新游戏 or a loaded
    /// save put there.
    /// </summary>
    static 玩家 P => 数据.玩家;
    static 岛屿 当前岛 => 数据.岛屿列表[P.所处岛屿];
    static List<string> 字(string path) => 子文本(path, "Text");

    /// <summary>
    /// The 2.5 second wait lets the rest tip clear and the rest button become clickable again, as
    /// the rest test checks.
    /// </summary>
    void 休息() { 点击(休); 等待(2.5f); }

    [Fact]
    public void 岛屿页面_顶栏名称招募与按队伍顺序的出战按钮()
    {
        新游戏();
        var 岛 = 当前岛;
        Assert.Equal(new[] { "1000", "500年00天", "10/10", "0", 岛.坐标 },
            new[] { "星币", "时间", "神力", "钻石", "坐标" }.Select(n => 文本("游戏页面/顶栏/" + n)));
        Assert.Equal(岛.岛屿名称 + " " + 岛.坐标, 文本("游戏页面/岛屿页面/岛屿名称"));
        // The 招募 button comes first, followed by one "名称 人数" button for each 队伍 on the island, in
        // the island's order.
        Assert.Equal(new[] { "招募" }.Concat(岛.队伍.Select(d => d.名称 + " " + d.队伍人数)), 字(交互));

        队伍 队(string n, int k) => new 队伍 { 名称 = n, 队伍人数 = k };
        岛.强盗 = new List<队伍> { 队("盗", 6) };
        岛.村民 = new List<队伍> { 队("村", 5), 队("空", 0) };
        岛.他国侵略军 = 队("侵", 4);
        岛.特殊军 = 队("特", 3);
        岛.精英军 = 队("精", 2);
        岛.可招募 = false;
        // With 可招募 false the 招募 button is gone. The 400-strong entry stays first, and the rest are
        // ordered 精英军, 特殊军, 他国侵略军, 村民, 强盗. The 村民 team of size 0 gets no button.
        找("游戏页面").GetComponent<GamePage>().加载岛屿事件();
        等待(0.1f);
        Assert.Equal(new[] { "剑帝守军 400", "精 2", "特 3", "侵 4", "村 5", "盗 6" }, 字(交互));
    }

    [Fact]
    public void 休息_一天过去_提示消失_五日账单并存档_百日进年()
    {
        新游戏();
        string 存档 = Path.Combine(存档目录, "migongdao", "migongdao0.txt");
        Assert.False(File.Exists(存档));
        (P.神力, P.神力上限) = (47, 50);
        P.携带小队[0].血量 = P.携带小队[1].血量 = 100;
        P.携带小队[0].当前血量 = 50;
        // Both members have 血量 100. After one rest, 50 becomes 55 and 98 stops at 100 instead of
        // 103.
        P.携带小队[1].当前血量 = 98;
        // A roll that would raise an event, but only two members are carried.
        种子(() => R(100) < 30 && R(100) <= 25);
        点击(休);
        Assert.False(可点(休));
        Assert.Equal(new[] { "神力恢复+3", "<color=#ff3c3c>粮食消耗-9</color>" }, 字("休息页面/提示"));
        Assert.False(显示(弹 + "公共事件"));
        Assert.Equal("500年01天", 文本("游戏页面/顶栏/时间"));
        Assert.Equal("50/50", 文本("游戏页面/顶栏/神力"));
        Assert.Equal(new[] { 55, 100 }, P.携带小队.Select(m => m.当前血量));
        Assert.Equal(491, P.食物);
        // The rest itself writes slot 0, because no save file existed before the click.
        Assert.True(File.Exists(存档));
        等待(2.5f);
        Assert.Empty(子("休息页面/提示"));
        Assert.True(可点(休));

        (P.天数, P.神力) = (4, 40);
        int 工资 = P.携带小队.Sum(m => m.小人价格 / 10);
        休息();
        Assert.True(显示("休息页面/账单"));
        // Only bill rows that have a child named "1" are kept, and index 1 of those is the wage
        // row.
        var 行 = 子("休息页面/账单/面板/内容/账单/账单/账单").Where(t => t.Find("1")).ToArray();
        Assert.Equal(("工资", $"<color=#ff3c3c>-{工资}星币</color>"), (行[1].Find("0").GetComponent<Text>().text, 行[1].Find("1").GetComponent<Text>().text));
        Assert.Equal((1000 - 20 - 工资, 45), (P.星币, P.神力));
        Assert.Equal(P.星币.ToString(), 文本("游戏页面/顶栏/星币"));
        // Reloading slot 0 gives 天数 5, which shows the save was written on the bill day itself.
        Host.Find("Canvas").GetComponent<Save>().ReadGame(0);
        Assert.Equal(5, P.天数);

        // A rest from day 99 wraps to day 00 of the next year: 500 becomes 501.
        P.天数 = 99;
        休息();
        Assert.Equal((501, 0), (P.年份, P.天数));
        Assert.Equal("501年00天", 文本("游戏页面/顶栏/时间"));
    }

    /// <summary>
    /// Each row gives an event number and the expected change in coins, food and total current HP.
    /// For example, event 3 costs 5 food and 50 HP.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, -50)]
    [InlineData(1, 0, -5, 0)]
    [InlineData(2, 10, 0, 0)]
    [InlineData(3, 0, -5, -50)]
    [InlineData(4, -10, 0, 0)]
    public void 随机事件_确定生效(int 号, int 星币, int 食物, int 血量)
    {
        // Origin 3 carries five members, unlike the two-member default used in the rest test.
        新游戏(0, 3);
        // The first two rolls take the event branch, R(5) picks the event, and the final roll
        // above 30 is the second roll of the day.
        种子(() => R(100) < 30 && R(100) <= 25 && R(5) == 号 && R(100) > 30);
        点击(休);
        Assert.True(显示(弹 + "公共事件"));
        var 前 = (P.星币, P.食物, P.携带小队.Sum(m => m.当前血量));
        点击(事件 + "按钮/蓝色按钮(Clone)");
        Assert.False(显示(弹 + "公共事件"));
        Assert.Equal((前.星币 + 星币, 前.食物 + 食物, 前.Item3 + 血量), (P.星币, P.食物, P.携带小队.Sum(m => m.当前血量)));
    }

    [Fact]
    public void 随机事件_当天第二次掷骰落空_事件面板留着按钮()
    {
        新游戏(0, 3);
        // The event's own rolls are the same as in the theory, but the later rolls differ. The
        // panel still shows event 2 with its single 确定 button, and the day tip is still shown.
        种子(() => R(100) < 30 && R(100) <= 25 && R(5) == 2 && R(100) <= 30 && R(100) > 25 && R(100) > 4);
        点击(休);
        Assert.Equal("神秘人送你钱。", 文本(事件 + "Text"));
        Assert.Equal(new[] { "确定" }, 字(事件 + "按钮"));
        Assert.Contains("一天过去了!", 字("休息页面/提示"));
    }

    [Fact]
    public void 打劫_老实交钱与全军出击后战败()
    {
        新游戏(0, 3);
        // A second roll above 25 leaves the event branch, and a roll at or below 4 picks the
        // robbery.
        Func<bool> 打劫 = () => R(100) < 30 && R(100) > 25 && R(100) <= 4 && R(5) + R(36) >= 0 && R(100) > 30;
        种子(打劫);
        点击(休);
        Assert.Equal("打劫嘿嘿嘿嘿嘿嘿,把钱拿出来!", 文本(事件 + "Text"));
        Assert.Equal(new[] { "老实交钱", "全军出击" }, 字(事件 + "按钮"));
        P.星币 = 700;
        点击(事件 + "按钮/黄色按钮(Clone)");
        // Paying up takes 500 coins, so 700 drops to 200 and the top bar shows the same value.
        Assert.Equal(200, P.星币);
        Assert.Equal("200", 文本("游戏页面/顶栏/星币"));
        等待(2.5f);

        种子(打劫);
        休息();
        点击(事件 + "按钮/红色按钮(Clone)");
        Assert.True(数据.被打劫);
        // Choosing to fight sets 被打劫 and opens 出战 with its 蓝色按钮 hidden.
        Assert.True(显示(弹 + "出战"));
        Assert.False(显示(出战 + "按钮/蓝色按钮"));
        P.星币 = 3000;
        // A 技巧 of -100 on every member makes the battle a loss. The loss takes 500 coins (3000 to
        // 2500) and clears 被打劫.
        foreach (var m in P.携带小队) m.技巧 = -100;
        点击(出战 + "按钮/红色按钮");
        等待(30);
        Assert.StartsWith("战斗失败", 文本("战斗页面/战斗结算/Text"));
        Assert.Equal(2500, P.星币);
        Assert.False(数据.被打劫);
    }

    [Fact]
    public void 招募_选择改价与雇佣_加入队伍并隐藏招募()
    {
        新游戏();
        var 岛 = 当前岛;
        // The recruit button is the blue clone under the interaction buttons. The starting island
        // gives between 3 and 9 candidates.
        点击(交互 + "/蓝色按钮(Clone)");
        string 行 = 招募 + "招募列表/招募蒙版/招募内容/小人(Clone)#";
        Assert.InRange(子(招募 + "招募列表/招募蒙版/招募内容").Length, 3, 9);
        Assert.Equal("0", 文本(招募 + "花费/1"));
        Assert.False(可点(招募 + "按钮/1"));
        // Each click toggles a candidate and adds or removes its price. Picking 1 shows 一, adding
        // 2 shows 二, and dropping 1 leaves 二 minus 一.
        点击(行 + "1/点击");
        int 一 = int.Parse(文本(招募 + "花费/1"));
        Assert.True(显示(行 + "1/选中"));
        Assert.True(可点(招募 + "按钮/1"));
        点击(行 + "2/点击");
        int 二 = int.Parse(文本(招募 + "花费/1"));
        点击(行 + "1/点击");
        Assert.Equal((二 - 一).ToString(), 文本(招募 + "花费/1"));
        Assert.False(显示(行 + "1/选中"));
        点击(行 + "2/点击");
        Assert.Equal("0", 文本(招募 + "花费/1"));
        Assert.False(可点(招募 + "按钮/1"));
        // With both candidates selected the cost is 二, and at 二-1 coins the hire button stays
        // disabled.
        P.星币 = 二 - 1;
        点击(行 + "1/点击");
        点击(行 + "2/点击");
        Assert.False(可点(招募 + "按钮/1"));
        // Raising the coins alone does not enable the button. Toggling candidate 2 off and on
        // again makes the page re-check affordability.
        P.星币 = 二;
        点击(行 + "2/点击");
        点击(行 + "2/点击");
        Assert.True(可点(招募 + "按钮/1"));
        P.星币 = 二 + 7;
        // Hiring at 二+7 leaves 7 coins. The two recruits join the carried party, 可招募 turns false
        // and the recruit button disappears.
        点击(招募 + "按钮/1");
        Assert.Equal(4, P.携带小队.Count);
        Assert.Equal(二, P.携带小队.Skip(2).Sum(m => m.小人价格));
        Assert.Equal((7, "7"), (P.星币, 文本("游戏页面/顶栏/星币")));
        Assert.False(岛.可招募);
        Assert.False(显示(交互 + "/蓝色按钮(Clone)"));
        Assert.False(显示(弹 + "招募小人"));
    }

    [Fact]
    public void 招募_人数随岛屿类型_未刷新时保留上次候选_取消的选择不再计价()
    {
        新游戏();
        var 页 = 找("游戏页面").GetComponent<GamePage>();
        string 内容 = 招募 + "招募列表/招募蒙版/招募内容";
        // Candidate count range for each 岛屿类型. Setting 招募小人刷新 forces a new draw, and 按钮/0 closes
        // the popup.
        foreach (var (类型, 少, 多) in new[] { (0, 5, 19), (1, 3, 9), (2, 2, 4), (3, 1, 2) })
        {
            当前岛.岛屿类型 = 类型;
            页.招募小人刷新 = true;
            点击(交互 + "/蓝色按钮(Clone)");
            Assert.InRange(子(内容).Length, 少, 多);
            点击(招募 + "按钮/0");
        }
        var 上次 = 子(内容);
        点击(交互 + "/蓝色按钮(Clone)");
        // Without a refresh, reopening shows the very same Transform children as before.
        Assert.Equal(上次, 子(内容));
        Assert.True(显示(弹 + "招募小人"));
        点击(内容 + "/小人(Clone)#1/点击");
        // A selection that was closed with 按钮/0 is cleared on reopening: cost 0, not marked, hire
        // disabled.
        点击(招募 + "按钮/0");
        点击(交互 + "/蓝色按钮(Clone)");
        Assert.Equal("0", 文本(招募 + "花费/1"));
        Assert.False(显示(内容 + "/小人(Clone)#1/选中"));
        Assert.False(可点(招募 + "按钮/1"));
        点击(内容 + "/小人(Clone)#1/点击");
        点击(招募 + "按钮/1");
        Assert.Equal(3, P.携带小队.Count);
        Assert.Equal(1000 - P.携带小队[2].小人价格, P.星币);
    }

    [Fact]
    public void 招募_关系为负的国家拒绝()
    {
        新游戏();
        // A negative 关系 with the island's nation makes hiring fail with a tip. Party, coins and
        // recruit availability stay unchanged.
        数据.国家列表[当前岛.所属国家].关系 = -1;
        点击(交互 + "/蓝色按钮(Clone)");
        点击(招募 + "招募列表/招募蒙版/招募内容/小人(Clone)#1/点击");
        点击(招募 + "按钮/1");
        Assert.Equal(new[] { "<color=#ff3c53>与当前国家关系不足!</color>" }, 字("休息页面/提示"));
        Assert.Equal((2, 1000), (P.携带小队.Count, P.星币));
        Assert.True(当前岛.可招募);
        Assert.True(显示(交互 + "/蓝色按钮(Clone)"));
    }

    [Fact]
    public void 队伍面板_食物矿石人口产量消耗与工资()
    {
        // Origin 2 and talent 3 give two members, one home base (home limit 10) and 100 神力.
        新游戏(0, 2, 3);
        var 基地 = P.拥有岛屿[0];
        基地.食物产量 = 40;
        基地.矿石产量 = 7;
        P.食物 = 12345;
        P.矿石 = 77;
        // One member moves home, and both the home member and the carried member count toward the
        // displayed wages.
        P.家里小队.Add(P.携带小队[0]);
        P.携带小队.RemoveAt(0);
        P.家里小队[0].小人价格 = 125;
        P.携带小队[0].小人价格 = 38;
        点击("游戏页面/底栏/队伍");
        string 资 = 队伍 + "玩家资产/";
        Assert.Equal(new[] { "1万", "+40/天", "77", "+7/天", "2", "-9/天" }, new[] {
            "食物/食物总量/食物底板/食物文本", "食物/食物增量/食物增量文本", "矿石/矿石总量/矿石底板/矿石文本",
            "矿石/矿石增量/矿石增量文本", "人口/人口总量/人口底板/人口文本", "人口/人口消耗/食物图标/人口消耗文本" }.Select(n => 文本(资 + n)));
        Assert.Equal(new[] { "1/10", "+40/天", "+7/天", "1/20" }, new[] { "家/人口图标/人口文本", "家/食物图标/食物文本",
            "家/矿石图标/矿石文本", "营地/人口图标/人口文本" }.Select(n => 文本(队伍 + "玩家队伍/" + n)));
        // Worked wages: 125/10 + 38/10 = 12 + 3 = 15.
        Assert.Equal("<color=#ff3c3c>队伍结算日工资：-15</color>", 文本(队伍 + "玩家收入/Text"));
    }

    [Fact]
    public void 派遣_家与营地之间每人一点神力_神力不足不动()
    {
        新游戏(0, 2, 3);
        var 甲 = P.携带小队[0];
        点击("游戏页面/底栏/队伍");
        点击(队伍 + "玩家队伍/前往家");
        Assert.Equal(2, 子(详情 + "内容/详情蒙版/详情容器").Length);
        点击(卡 + "1");
        Assert.Equal("x1", 文本(详情 + "按钮/派遣/派遣价格"));
        // Dispatch costs one 神力 per member, so 100 becomes 99. The member moves from camp to home
        // and the detail popup closes.
        点击(详情 + "按钮/派遣");
        Assert.Equal(new[] { 甲 }, P.家里小队);
        Assert.Single(P.携带小队);
        Assert.Equal("99/100", 文本("游戏页面/顶栏/神力"));
        Assert.False(显示(弹 + "队伍详情"));
        Assert.Equal("1/10", 文本(队伍 + "玩家队伍/家/人口图标/人口文本"));

        P.神力 = 0;
        点击(队伍 + "玩家队伍/前往营地");
        点击(卡 + "1");
        // With 0 神力 the price turns red, and the dispatch click changes nothing while leaving the
        // popup open.
        Assert.Equal("<color=#ff3c3c>1</color>", 文本(详情 + "按钮/派遣/派遣价格"));
        点击(详情 + "按钮/派遣");
        Assert.Equal(new[] { 甲 }, P.家里小队);
        Assert.True(显示(弹 + "队伍详情"));
    }

    [Fact]
    public void 解雇_按身价总和付钱离队_钱不够留下_取消的选择不再计价()
    {
        新游戏();
        var 队 = P.携带小队.ToList();
        int 价 = 队.Sum(m => m.小人价格);
        点击("游戏页面/底栏/队伍");
        点击(队伍 + "玩家队伍/营地/蓝色按钮");
        // The first 解雇 click enters selection mode and shows 取消. Cancelling drops the selection
        // made so far.
        点击(详情 + "按钮/解雇");
        Assert.True(显示(详情 + "按钮/取消"));
        点击(卡 + "1/点击");
        点击(详情 + "按钮/取消");
        点击(详情 + "按钮/解雇");
        点击(卡 + "1/点击");
        点击(卡 + "2/点击");
        Assert.True(显示(卡 + "2/解雇"));
        // The fire price is the sum of the selected members' 小人价格.
        Assert.Equal("×" + 价, 文本(详情 + "按钮/解雇/解雇价格"));
        P.星币 = 价 - 1;
        点击(详情 + "按钮/解雇");
        // Short by one coin, the firing is refused and the popup stays open.
        Assert.Equal(队, P.携带小队);
        Assert.True(显示(弹 + "队伍详情"));
        P.星币 = 价 + 5;
        // With five coins to spare, both members leave and exactly 5 coins remain.
        点击(详情 + "按钮/解雇");
        Assert.Empty(P.携带小队);
        Assert.Equal("5", 文本("游戏页面/顶栏/星币"));
        Assert.False(显示(弹 + "队伍详情"));
        Assert.Equal("0/20", 文本(队伍 + "玩家队伍/营地/人口图标/人口文本"));
    }

    [Fact]
    public void 详情_够格者升职并付费_不够格按钮禁用()
    {
        新游戏();
        var (甲, 乙) = (P.携带小队[0], P.携带小队[1]);
        甲.职业 = 乙.职业 = 数据.职业[0][0];
        (甲.力量, 甲.技巧, 乙.力量, 乙.技巧) = (32, 28, 31, 28);
        P.矿石 = 100;
        点击("游戏页面/底栏/队伍");
        点击(队伍 + "玩家队伍/营地/蓝色按钮");
        string 升 = 弹 + "小人详情/面板/内容/按钮/蓝色按钮(Clone)";
        点击(卡 + "2/详情");
        Assert.Equal($"{乙.名称}(民兵)", 文本(弹 + "小人详情/面板/标题/0"));
        Assert.Equal("力量：<color=#ff3c3c>31</color>/32", 文本(弹 + "小人详情/面板/内容/属性/未满级/当前属性/属性/力量/力量属性"));
        Assert.False(可点(升));
        点击(卡 + "1/详情");
        点击(升);
        Assert.Same(数据.职业[0][1], 甲.职业);
        // Promotion moves 甲 from 职业[0][0] to 职业[0][1] and costs 200 coins and 20 ore. 乙 keeps its
        // 职业.
        Assert.Equal((800, 80), (P.星币, P.矿石));
        Assert.Equal("800", 文本("游戏页面/顶栏/星币"));
        Assert.Equal("老兵", 文本(卡 + "1/职业"));
        Assert.Equal($"{甲.名称}(老兵)", 文本(弹 + "小人详情/面板/标题/0"));
        Assert.Same(数据.职业[0][0], 乙.职业);
    }

    [Fact]
    public void 战斗_选五人出战_打完结算()
    {
        // Origin 4 carries ten members. The first five start selected.
        新游戏(0, 4);
        var 守军 = 当前岛.守军;
        var 脚本 = 找("战斗页面").GetComponent<战斗>();
        点击(交互 + "/红色按钮(Clone)");
        Assert.Equal("剩余敌人总数：400", 文本(出战 + "当前出战/敌人数量/Text"));
        Assert.Equal(5, 子(出战 + "当前出战/出战角色/角色").Length);
        string 选 = 出战 + "选择出战/小人(Clone)#";
        Assert.Equal(new[] { true, true, true, true, true, false }, Enumerable.Range(1, 6).Select(i => 显示(选 + i + "/选中")));
        Assert.True(显示(出战 + "按钮/蓝色按钮"));
        // Selecting a sixth while five are already chosen leaves the list at the first five.
        点击(选 + "6/点击");
        Assert.Equal(P.携带小队.Take(5), 脚本.我方小人列表);
        点击(选 + "1/点击");
        点击(选 + "6/点击");
        Assert.Equal(P.携带小队.Skip(1).Take(5), 脚本.我方小人列表);
        // Three strong and two weak fighters make the battle outcome depend on the simulation
        // rather than being fixed.
        for (int i = 0; i < 5; i++) 脚本.我方小人列表[i].技巧 = i < 3 ? 200 : -100;
        点击(出战 + "按钮/红色按钮");
        Assert.False(显示(弹 + "出战"));
        var 战士 = 子("战斗页面/战场/小人").Select(t => t.GetComponent<战斗小人>()).ToArray();
        Assert.Equal(10, 战士.Length);
        等待(30);
        Assert.True(显示("战斗页面/战斗结算"));
        Assert.Empty(子("战斗页面/战场/小人"));
        // 小人类型 0 is our side and 1 the enemy. A 小人状态 of 2 or more counts as knocked down, and 3
        // counts as killed.
        int 击倒 = 战士.Count(z => z.小人类型 == 1 && z.小人状态 >= 2), 阵亡 = 战士.Count(z => z.小人类型 == 0 && z.小人状态 == 3);
        bool 胜 = 战士.Where(z => z.小人类型 == 1).All(z => z.小人状态 >= 2);
        Assert.Equal((胜 ? "战斗胜利" : "战斗失败") + $"：击倒敌人{击倒}名，我方阵亡{阵亡}名", 文本("战斗页面/战斗结算/Text"));
        // Knocked-down enemies come off the 400 defenders, dead members leave the party, and the
        // coins stay at 10000.
        Assert.Equal(400 - 击倒, 守军.队伍人数);
        Assert.Equal(10 - 阵亡, P.携带小队.Count);
        Assert.All(战士.Where(z => z.小人类型 == 0), z => Assert.Equal(z.小人状态 != 3, P.携带小队.Contains(z.属性)));
        Assert.Equal(10000, P.星币);
        点击("战斗页面/战斗结算/确定");
        Assert.False(显示("战斗页面"));
        Assert.Equal($"{守军.名称} {400 - 击倒}", 文本(交互 + "/红色按钮(Clone)/Text"));
    }

    [Theory]
    [InlineData(20, 10)]
    [InlineData(21, 1)]
    [InlineData(30, 10)]
    [InlineData(31, 18)]
    [InlineData(41, 98)]
    [InlineData(42, 144)]
    [InlineData(50, 360)]
    [InlineData(52, 488)]
    [InlineData(61, 1064)]
    [InlineData(62, 1250)]
    [InlineData(71, 2375)]
    [InlineData(72, 2650)]
    [InlineData(81, 4450)]
    [InlineData(82, 4950)]
    [InlineData(90, 7750)]
    public void 属性单价_各档(int 属性, int 单价)
    {
        Assert.Equal(单价, 找("游戏页面").GetComponent<GamePage>().计算小人属性单价(属性));
    }

    [Fact]
    public void 血量状态_卡片轻伤重伤的界限_无基地不显示家()
    {
        新游戏(0, 3);
        // The cases are 100 (neither mark), 99 and 30 (轻伤), and 29 and 0 (重伤).
        var 血 = new[] { 100, 99, 30, 29, 0 };
        for (int i = 0; i < 5; i++) (P.携带小队[i].血量, P.携带小队[i].当前血量) = (100, 血[i]);
        点击("游戏页面/底栏/队伍");
        // Without a home base, both the home panel and the go-home button are hidden.
        Assert.False(显示(队伍 + "玩家队伍/家"));
        Assert.False(显示(队伍 + "玩家队伍/前往家"));
        点击(队伍 + "玩家队伍/营地/蓝色按钮");
        Assert.Equal(new[] { "00", "10", "10", "01", "01" },
            Enumerable.Range(1, 5).Select(i => $"{(显示(卡 + i + "/头像/轻伤") ? 1 : 0)}{(显示(卡 + i + "/头像/重伤") ? 1 : 0)}"));
    }

    [Fact]
    public void 伤害判断_防御不低于伤害时强制扣一_打到零必死_倒下的不再受伤()
    {
        新游戏(0, 4);
        点击(交互 + "/红色按钮(Clone)");
        点击(出战 + "按钮/红色按钮");
        var 战士 = 子("战斗页面/战场/小人").Select(t => t.GetComponent<战斗小人>()).ToArray();
        // 战士[0] attacks 战士[9]. Giving the defender 10000 HP keeps it standing through the three
        // hits.
        var (攻, 守) = (战士[0], 战士[9]);
        攻.属性.技巧 = 200;
        int 攻击力 = 攻.属性.攻击力, 前 = 守.属性.当前血量 = 守.属性.血量 = 10000;
        var 表 = new List<string>();
        foreach (int 防 in new[] { 攻击力 - 1, 攻击力, 攻击力 * 3 })
        {
            // Only 防御 changes between hits, because the type and weapon are copied and 降低移速 is 0.
            守.属性.职业 = new 职业 { 职业类型 = 守.属性.职业.职业类型, 武器 = 守.属性.武器, 装备 = new 装备 { 防御 = 防.ToString(), 降低移速 = "0" } };
            种子(() => R(100) < 100 && R(100) > 5 && R(100) > 25); // a hit, neither 致命 nor 暴击
            攻.伤害判断(守.gameObject);
            // The defender's last child carries the damage label just added.
            表.Add($"{前 - 守.属性.当前血量}{守.transform.GetChild(守.transform.childCount - 1).GetComponent<Text>().text}");
            前 = 守.属性.当前血量;
        }
        // A defence one below the attack lets 1 through as "-1". A defence equal to or above the
        // attack still costs 1, labelled "-强制1".
        Assert.Equal(new[] { "1-1", "1-强制1", "1-强制1" }, 表);

        守.属性.当前血量 = 1;
        种子(() => R(100) < 100 && R(100) > 5 && R(100) > 25 && R(100) > 0); // the death roll is not a 0
        攻.伤害判断(守.gameObject);
        // A hit at 1 HP drops the defender to 0 with 小人状态 3. A second hit on the fallen defender
        // changes nothing.
        Assert.Equal((0, 3), (守.属性.当前血量, 守.小人状态));
        攻.伤害判断(守.gameObject);
        Assert.Equal((0, 3), (守.属性.当前血量, 守.小人状态));
    }

    [Fact]
    public void 精英军巡逻_十天后每国精英军只在一个岛上_原本无处的也上岛()
    {
        新游戏();
        // As for a nation that started without a medium island and has since taken one.
        var 后得 = 数据.国家.First(g => g.中岛.Count > 0);
        数据.岛屿列表[后得.精英军.处于岛屿].精英军 = null;
        后得.精英军.处于岛屿 = null;
        for (int i = 0; i < 10; i++) 休息();
        Assert.Equal(10, P.天数);
        foreach (var g in 数据.国家)
        {
            // After ten rests, every nation's 精英军 sits on exactly one island, and that island
            // matches its 处于岛屿.
            Assert.Single(数据.岛屿列表.Values, d => d.精英军 == g.精英军);
            Assert.Same(g.精英军, 数据.岛屿列表[g.精英军.处于岛屿].精英军);
        }
    }
}
