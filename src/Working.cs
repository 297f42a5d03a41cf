/*
 * Offers paid jobs matched to the size of the island the player is on. Job templates come from the
 * XML resource XML/打工 and are rebuilt into three pools each time the panel lists offers. Four
 * distinct jobs are drawn at random and shown. While a job is active, only that job is shown, with
 * a resign button. Accepting or resigning goes through 工作切换, which sets both the local 工作中 flag
 * and 玩家.工作.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Working : Fun
{
    GamePage 游戏脚本;

    Transform 打工面板;

    Transform 打工容器;

    System.Xml.XmlNodeList 工作列表;

    List<工作> 小岛工作;
    List<工作> 中岛工作;
    List<工作> 大岛工作;
    GameObject 打工预制体;
    public bool 工作中;
    int 岛屿类型;
    
    void Start()
    {
        // Needs a GamePage on the parent object and a child named 打工 that holds the panel
        // hierarchy.
        游戏脚本 = transform.parent.GetComponent<GamePage>(); 
        
        打工面板 = transform.Find("打工");
        打工容器 = 打工面板.Find("面板/内容/打工列表/打工蒙版/打工容器");
        打工预制体 = Resources.Load("Prefabs/打工", typeof(GameObject)) as GameObject;
        工作列表 = 读取XML("XML/打工");
        
        小岛工作 = new List<工作>();
        中岛工作 = new List<工作>();
        大岛工作 = new List<工作>();
        
        初始化工作列表();

        工作中 = false;

    }

    public void 打开打工面板()
    {
        // Precondition: 玩家.所处岛屿 must be a key of 岛屿列表, or the lookup throws KeyNotFoundException.
        岛屿类型 = 单例<Data>.Instance.岛屿列表[单例<Data>.Instance.玩家.所处岛屿].岛屿类型;

        清空子元素(打工容器);

        if (工作中)
        {
            Transform 打工 = Instantiate(打工预制体, 打工容器).transform;

            打工.Find("标题/要求").GetComponent<Text>().text = string.Format(
                "人数要求：{0}人  工作时长：{1}日",
                单例<Data>.Instance.玩家.工作.人数.ToString(), 单例<Data>.Instance.玩家.工作.时间.ToString());

            打工.Find("标题/酬劳").GetComponent<Text>().text = string.Format("酬劳：{0}星币",
                 单例<Data>.Instance.玩家.工作.报酬.ToString());

            打工.Find("内容/介绍").GetComponent<Text>().text = 单例<Data>.Instance.玩家.工作.介紹;

            打工.Find("内容/开工").gameObject.SetActive(false);

            打工.Find("内容/辞职").gameObject.SetActive(true);

            打工.Find("内容/辞职").GetComponent<Button>().onClick.RemoveAllListeners();

            打工.Find("内容/辞职").GetComponent<Button>().onClick.AddListener(() =>
            {
                工作切换(false, null);

                打工面板.gameObject.SetActive(false);
            });
        }
        else
        {
            // The pools are refilled here because the draws below remove jobs from them.
            初始化工作列表();

            for (int i = 0; i < 4; i++)
            {
                工作 任务;

                Transform 打工 = Instantiate(打工预制体, 打工容器).transform;

                // Type 0 draws from 大岛工作, 1 from 中岛工作, and any other value from 小岛工作. The chosen
                // pool needs at least four jobs to supply four draws.
                if (岛屿类型 == 0)
                {
                    任务 = 大岛工作[Random.Range(0, 大岛工作.Count)];

                    // Removing the pick keeps the four offers distinct. Random.Range's upper bound
                    // is exclusive, so every remaining index can be drawn.
                    大岛工作.Remove(任务);
                }
                else if (岛屿类型 == 1)
                {
                    任务 = 中岛工作[Random.Range(0, 中岛工作.Count)];

                    中岛工作.Remove(任务);
                }
                else
                {
                    任务 = 小岛工作[Random.Range(0, 小岛工作.Count)];

                    小岛工作.Remove(任务);
                }
             


                打工.Find("标题/要求").GetComponent<Text>().text = string.Format(
                "人数要求：{0}人  工作时长：{1}日",
                任务.人数.ToString(), 任务.时间.ToString());

                打工.Find("标题/酬劳").GetComponent<Text>().text = string.Format("酬劳：{0}星币",
                     任务.报酬.ToString());

                打工.Find("内容/介绍").GetComponent<Text>().text = 任务.介紹;

                打工.Find("内容/开工").gameObject.SetActive(true);

                打工.Find("内容/辞职").gameObject.SetActive(false);

                // Start is enabled only when the carried squad is at least the required size. A
                // job needing 3 is enabled with 3 members but not with 2.
                打工.Find("内容/开工").GetComponent<Button>().interactable = 
                    单例<Data>.Instance.玩家.携带小队.Count >= 任务.人数;

                打工.Find("内容/开工").GetComponent<Button>().onClick.RemoveAllListeners();

                // 任务 is declared inside the loop, so each button's closure keeps its own job.
                打工.Find("内容/开工").GetComponent<Button>().onClick.AddListener(() =>
                {
                    工作切换(true, 任务);

                    打工面板.gameObject.SetActive(false);
                });
            }
        }
        打工面板.gameObject.SetActive(true);
    }

    void 初始化工作列表()
    {
        小岛工作.Clear();
        中岛工作.Clear();
        大岛工作.Clear();

        // Each top-level node is a pool: 0 small, 1 medium, 2 large, and any further ones are
        // parsed and dropped. Each job's first four children are read in order as 人数, 时间, 报酬 and
        // 介紹.
        for (int i = 0; i < 工作列表.Count; i++)
        {
            for (int j = 0; j < 工作列表[i].ChildNodes.Count; j++)
            {
                工作 任务 = new 工作();
                任务.人数 = int.Parse(工作列表[i].ChildNodes[j].ChildNodes[0].InnerText);
                任务.时间 = int.Parse(工作列表[i].ChildNodes[j].ChildNodes[1].InnerText);
                任务.报酬 = int.Parse(工作列表[i].ChildNodes[j].ChildNodes[2].InnerText);
                任务.介紹 = 工作列表[i].ChildNodes[j].ChildNodes[3].InnerText;

                if (i == 0)
                {
                    小岛工作.Add(任务);
                }

                if (i == 1)
                {
                    中岛工作.Add(任务);
                }

                if (i == 2)
                {
                    大岛工作.Add(任务);
                }
            }
        }
    }

    public void 工作切换(bool b,工作 gz)
    {
        // Passing false with null both ends the job and clears 玩家.工作.
        工作中 = b;

        单例<Data>.Instance.玩家.工作 = gz;
    }
}
