/*
 * Runs the factory panel for the island the player is on. If that island already has a factory,
 * the panel shows it with a half-price sell button; otherwise it offers four random factories from
 * the pool that matches the island's type. Offers come from an XML file whose first three
 * top-level nodes fill the small, medium and large pools. Buying or selling updates the island's
 * factory link and the player's factory list together. The two confiscation methods clear the same
 * links and report the loss in a separate panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Factory : Fun {
    private GamePage 游戏脚本;
    private Transform 工厂面板;
    private Transform 收缴面板;
    private Text 收缴文字;
    private Transform 工厂容器;
    private System.Xml.XmlNodeList 工厂列表;
    private List<工厂> 小岛工厂;
    private List<工厂> 中岛工厂;
    private List<工厂> 大岛工厂;

    private GameObject 工厂预制体;
    private int 岛屿类型;

    void Start() {
        游戏脚本 = transform.parent.GetComponent<GamePage>();
        工厂面板 = transform.Find("开厂");
        收缴面板 = transform.Find("收缴产业");
        收缴文字 = 收缴面板.Find("面板/内容/打工列表/打工蒙版/打工容器/Text").GetComponent<Text>();
        工厂容器 = 工厂面板.Find("面板/内容/打工列表/打工蒙版/打工容器");
        // The panel fields and pools are set here, so the public methods depend on Start having
        // run first.
        工厂预制体 = Resources.Load("Prefabs/工厂", typeof(GameObject)) as GameObject;
        工厂列表 = 读取XML("XML/工厂");
        小岛工厂 = new List<工厂>();
        中岛工厂 = new List<工厂>();
        大岛工厂 = new List<工厂>();
        初始化工厂列表();
    }

    // 打开工厂
    public void 打开工厂面板() {
        岛屿 dy = 单例<Data>.Instance.岛屿列表[单例<Data>.Instance.玩家.所处岛屿];
        岛屿类型 = dy.岛屿类型;
        清空子元素(工厂容器);
        if (null != dy.工厂) {
            GameObject temp = Instantiate(工厂预制体, 工厂容器);
            temp.transform.Find("标题/名称").GetComponent<Text>().text = dy.工厂.名称;
            temp.transform.Find("标题/价格").GetComponent<Text>().text = "价格：" + dy.工厂.价格 + "星币";
            temp.transform.Find("内容/介绍").GetComponent<Text>().text = dy.工厂.介绍 + ",收益一般在" + dy.工厂.最小收入 + "到" + dy.工厂.最大收入 + "之间";
            temp.transform.Find("内容/按钮/Text").GetComponent<Text>().text = "半价处理";
            temp.transform.Find("内容/按钮").GetComponent<Button>().onClick.AddListener(delegate () {
                // Integer division rounds down, so a factory priced 75 returns 37.
                单例<Data>.Instance.玩家.星币 += (dy.工厂.价格 / 2);
                游戏脚本.更新星币(游戏脚本.星币);
                // Remove from the player's list before clearing dy.工厂, since the lookup needs the
                // reference.
                单例<Data>.Instance.玩家.工厂.Remove(dy.工厂);
                dy.工厂.岛屿 = null;
                dy.工厂 = null;
                工厂面板.gameObject.SetActive(false);
            });
        } else {
            // Pools are refilled before each offer round because drawing removes entries, which
            // keeps one round from showing the same factory twice.
            初始化工厂列表();
            // Four factories are drawn without replacement, so the chosen pool needs at least four
            // entries.
            for (int i = 0; i < 4; i++) {
                工厂 工厂;
                GameObject temp = Instantiate(工厂预制体, 工厂容器);
                // Island type 0 draws from the large pool, 1 from the medium pool, and any other
                // value from the small pool. This is the reverse of the XML node order that fills
                // them.
                if (岛屿类型 == 0) {
                    工厂 = 大岛工厂[Random.Range(0, 大岛工厂.Count)];
                    大岛工厂.Remove(工厂);
                } else if (岛屿类型 == 1) {
                    工厂 = 中岛工厂[Random.Range(0, 中岛工厂.Count)];
                    中岛工厂.Remove(工厂);
                } else {
                    工厂 = 小岛工厂[Random.Range(0, 小岛工厂.Count)];
                    小岛工厂.Remove(工厂);
                }
                temp.transform.Find("标题/名称").GetComponent<Text>().text = 工厂.名称;
                temp.transform.Find("标题/价格").GetComponent<Text>().text = "价格：" + 工厂.价格 + "星币";
                temp.transform.Find("内容/介绍").GetComponent<Text>().text = 工厂.介绍 + ",收益一般在" + 工厂.最小收入 + "到" + 工厂.最大收入 + "之间";
                temp.transform.Find("内容/按钮/Text").GetComponent<Text>().text = "承包";
                // Affordability is checked only when the panel is built.
                temp.transform.Find("内容/按钮").GetComponent<Button>().interactable = (单例<Data>.Instance.玩家.星币 >= 工厂.价格);
                temp.transform.Find("内容/按钮").GetComponent<Button>().onClick.AddListener(delegate () {
                    单例<Data>.Instance.玩家.星币 -= 工厂.价格;
                    游戏脚本.更新星币(游戏脚本.星币);
                    // Each loop pass declares its own local 工厂, so every button's delegate buys
                    // the factory shown on its own card.
                    dy.工厂 = 工厂;
                    工厂.岛屿 = dy.坐标;
                    单例<Data>.Instance.玩家.工厂.Add(工厂);
                    // Rebuilding the panel now takes the owned-factory branch, which shows the
                    // sell button.
                    打开工厂面板();
                });
            }
        }
        工厂面板.gameObject.SetActive(true);
    }

    void 初始化工厂列表() {
        小岛工厂.Clear();
        中岛工厂.Clear();
        大岛工厂.Clear();
        // Each child node must have five children in order: name, price, minimum income, maximum
        // income, description. int.Parse throws on a non-numeric price or income.
        for (int i = 0; i < 工厂列表.Count; i++) {
            for (int j = 0; j < 工厂列表[i].ChildNodes.Count; j++) {
                工厂 工厂 = new 工厂 {
                    名称 = 工厂列表[i].ChildNodes[j].ChildNodes[0].InnerText,
                    价格 = int.Parse(工厂列表[i].ChildNodes[j].ChildNodes[1].InnerText),
                    最小收入 = int.Parse(工厂列表[i].ChildNodes[j].ChildNodes[2].InnerText),
                    最大收入 = int.Parse(工厂列表[i].ChildNodes[j].ChildNodes[3].InnerText),
                    介绍 = 工厂列表[i].ChildNodes[j].ChildNodes[4].InnerText
                };
                // Top-level nodes after the third are parsed but go into no pool.
                if (i == 0) {
                    小岛工厂.Add(工厂);
                }
                if (i == 1) {
                    中岛工厂.Add(工厂);
                }
                if (i == 2) {
                    大岛工厂.Add(工厂);
                }
            }
        }
    }

    // 国家工厂收缴
    public void 国家工厂收缴(国家 gj) {
        int 收缴数量 = 0;
        收缴文字.text = "";
        // Each entry of gj.岛屿 is a key into 岛屿列表 and is also printed as the location in the
        // message.
        for (int i = 0; i < gj.岛屿.Count; i++) {
            if (null != 单例<Data>.Instance.岛屿列表[gj.岛屿[i]].工厂) {
                收缴文字.text += string.Format("您在{0}的{1}产业因退出该国家而被该国家收缴.", 
                    gj.岛屿[i], 单例<Data>.Instance.岛屿列表[gj.岛屿[i]].工厂.名称);
                单例<Data>.Instance.玩家.工厂.Remove(单例<Data>.Instance.岛屿列表[gj.岛屿[i]].工厂);
                单例<Data>.Instance.岛屿列表[gj.岛屿[i]].工厂 = null;
                收缴数量++;
            }
        }
        // The report panel opens only if at least one factory was taken.
        收缴面板.gameObject.SetActive(收缴数量 > 0);
    }
    // 岛屿工厂被收缴
    public void 岛屿工厂收缴(岛屿 dy) {
        收缴文字.text = "";
        // dy.工厂 is read here, so the island must still hold a factory when this is called.
        收缴文字.text += string.Format("您在{0}的{1}的产业因该岛屿被其他国家占领而被收缴.",
            dy.坐标, dy.工厂.名称);
        单例<Data>.Instance.玩家.工厂.Remove(dy.工厂);
        dy.工厂 = null;
        收缴面板.gameObject.SetActive(true);
    }
}
