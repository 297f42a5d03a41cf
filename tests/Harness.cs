using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own PERSISTENT_DATA_PATH, a clean engine, a seeded Random and scene Main,
/// and drives it through the console as a player would.
/// </summary>
public abstract class Harness : IDisposable
{
    protected readonly TextConsole 控制台 = new TextConsole();
    protected readonly string 存档目录;

    protected Harness()
    {
        存档目录 = Path.Combine(Path.GetTempPath(), "island-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(存档目录);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", 存档目录);
        Host.Reset();
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene("Main");
        Host.RunSeconds(TextConsole.Settle);
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(存档目录, true); } catch (IOException) { }
    }

    protected static Data 数据 => 单例<Data>.Instance;

    protected static int R(int n) => UnityEngine.Random.Range(0, n);

    /// <summary>Seeds Random so that the rolls the code makes next satisfy 条件.</summary>
    protected static void 种子(Func<bool> 条件)
    {
        int s = 0;
        do UnityEngine.Random.InitState(++s); while (!条件());
        UnityEngine.Random.InitState(s);
    }

    protected static GameObject 找(string path) => Host.Find("Canvas/" + path);

    protected static string 文本(string path) => 找(path).GetComponent<Text>().text;

    protected static bool 显示(string path) => 找(path).activeInHierarchy;

    protected static bool 可点(string path) => 找(path).GetComponent<Button>().interactable;

    protected static Transform[] 子(string path) => Enumerable.Range(0, 找(path).transform.childCount).Select(i => 找(path).transform.GetChild(i)).ToArray();

    /// <summary>The text of each child's 子 node ("" for the child itself), in order.</summary>
    protected static List<string> 子文本(string path, string 子) =>
        Harness.子(path).Select(t => (子 == "" ? t : t.Find(子)).GetComponent<Text>().text).ToList();

    /// <summary>Clicks as the player does; fails the test when the control is refused or a script throws.</summary>
    protected string 点击(string path)
    {
        string 屏幕 = 控制台.Execute("click Canvas/" + path);
        Assert.DoesNotContain("Canvas/" + path + ": ", 屏幕.Split('\n')[0]);
        Assert.Empty(Host.Errors);
        return 屏幕;
    }

    protected void 等待(float 秒) => 控制台.Execute("wait " + 秒.ToString(System.Globalization.CultureInfo.InvariantCulture));

    /// <summary>Title → 开始游戏 → the 新游戏 of slot row 槽 → country, origin → the talent page.</summary>
    protected void 到天赋页(int 国家, int 出身, int 槽 = 1)
    {
        点击("首页/开始游戏");
        点击($"选择存档页面/面板/存档容器/存档(Clone)#{槽}/存档右侧/蓝色按钮(Clone)");
        点击("选择国家页面/" + 国家);
        点击("选择出身页面/" + 出身);
    }

    /// <summary>Slot 0 新游戏 with country, origin and talent → the game page.</summary>
    protected void 新游戏(int 国家 = 0, int 出身 = 2, int 天赋 = 0)
    {
        到天赋页(国家, 出身);
        点击("选择天赋页面/" + 天赋);
        Assert.True(显示("游戏页面"));
    }
}
