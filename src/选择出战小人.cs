/*
 * Builds the pre-battle selection panel. It shows the opposing squad as cards without a click
 * handler. It shows the player's carried squad as clickable cards whose selection fills the
 * battle's 我方小人列表, up to five. 初始化选择出战小人面板 must run before 出战, which starts the battle only when
 * at least one fighter is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class 选择出战小人:Fun{
    Transform 出战面板;
    GameObject 出战小人预制体;
    GameObject 可选出战小人预制体;
    Transform 出战小人容器;
    Transform 可选出战小人容器;
    public Text 敌人数量;
    public 队伍 敌人;
    public 战斗 战斗脚本;
    /// <summary>
    /// Nonzero hides the panel's blue button; 0 shows it.
    /// </summary>
    public int 可撤退;
    void Start(){
        战斗脚本=transform.parent.parent.Find("战斗页面").GetComponent<战斗>();
        出战面板=transform.Find("出战");
        出战小人容器=出战面板.Find("面板/内容/当前出战/出战角色/角色");
        可选出战小人容器=出战面板.Find("面板/内容/选择出战");
        敌人数量=出战面板.Find("面板/内容/当前出战/敌人数量/Text").GetComponent<Text>();
        出战小人预制体=Resources.Load("Prefabs/出战角色",typeof(GameObject)) as GameObject;
        可选出战小人预制体=Resources.Load("Prefabs/小人",typeof(GameObject)) as GameObject;
    }

    /// <summary>
    /// Clears both card containers and both battle lists before rebuilding, so reopening never
    /// keeps an old selection.
    /// </summary>
    public void 初始化选择出战小人面板(队伍 敌,int j=0){

        战斗脚本.敌人=敌;
        可撤退=j;
        List<小人> 小人集合=单例<Data>.Instance.玩家.携带小队;
        清空子元素(出战小人容器);
        清空子元素(可选出战小人容器);
        战斗脚本.我方小人列表.Clear();
        战斗脚本.敌方小人列表.Clear();
        敌人数量.text="剩余敌人总数："+敌.队伍人数;
        // Team type 99 fields a single unit from 生成烤肠. Any other team asks 生成敌方小人 for min(5, team
        // size), for example 5 for a team of 8, while the counter shows all 8.
        if(战斗脚本.敌人.队伍类型==99){
            战斗脚本.敌方小人列表.Add(生成烤肠());
        }else{
            战斗脚本.生成敌方小人(Mathf.Min(5,敌.队伍人数),false);
        }
        for(int i=0;i<战斗脚本.敌方小人列表.Count;i++){
            小人 r=战斗脚本.敌方小人列表[i];
            // Enemy cards reuse the selectable-card prefab but get no click handler and no
            // selection mark.
            Transform t=Instantiate(可选出战小人预制体,出战小人容器).transform;
            t.Find("血条").GetComponent<Slider>().minValue=0;
            t.Find("血条").GetComponent<Slider>().maxValue=r.血量;
            t.Find("血条").GetComponent<Slider>().value=r.当前血量;
            t.Find("血条/血条/血").GetComponent<Image>().color=r.血量状态==0?满血颜色:r.血量状态==1?轻伤颜色:重伤颜色;
            t.Find("职业").GetComponent<Text>().text=r.职业.名称;
            // Portrait and weapon sprites are loaded from Resources by name; 头像 and 武器贴图 pick the
            // files.
            t.Find("头像").GetComponent<Image>().sprite=Resources.Load("Tu/Tou/tou_"+r.头像,typeof(Sprite)) as Sprite;
            t.Find("头像/武器").GetComponent<Image>().sprite=Resources.Load("Tu/Wuqi/"+r.武器.武器贴图,typeof(Sprite)) as Sprite;
            t.Find("头像/武器").GetComponent<Image>().SetNativeSize();
            t.Find("头像/轻伤").gameObject.SetActive(r.血量状态==1);
            t.Find("头像/重伤").gameObject.SetActive(r.血量状态==2);
            t.Find("体质").GetComponent<Text>().text="体质："+r.力量;
            t.Find("技巧").GetComponent<Text>().text="技巧："+r.技巧;
            t.Find("选中").gameObject.SetActive(false);
            t.Find("解雇").gameObject.SetActive(false);
            t.Find("详情").gameObject.SetActive(false);
        }
        for(int i=0;i<小人集合.Count;i++){
            生成可选出战小人(小人集合[i]);
        }
        出战面板.Find("面板/内容/按钮/蓝色按钮").gameObject.SetActive(j==0);
        出战面板.gameObject.SetActive(true);
    }

    public void 出战(){
        // With no fighter chosen, the click does nothing.
        if(战斗脚本.我方小人列表.Count>0){
            出战面板.gameObject.SetActive(false);
            transform.parent.parent.Find("战斗页面/战斗结算").gameObject.SetActive(false);
            transform.parent.parent.Find("战斗页面").GetComponent<战斗>().初始化战场();
        }
    }

    public void 生成可选出战小人(小人 r){
        Transform t=Instantiate(可选出战小人预制体,可选出战小人容器).transform;
        t.Find("血条").GetComponent<Slider>().minValue=0;
        t.Find("血条").GetComponent<Slider>().maxValue=r.血量;
        t.Find("血条").GetComponent<Slider>().value=r.当前血量;
        t.Find("血条/血条/血").GetComponent<Image>().color=r.血量状态==0?满血颜色:r.血量状态==1?轻伤颜色:重伤颜色;
        t.Find("职业").GetComponent<Text>().text=r.职业.名称;
        t.Find("头像").GetComponent<Image>().sprite=Resources.Load("Tu/Tou/tou_"+r.头像,typeof(Sprite)) as Sprite;
        t.Find("头像/武器").GetComponent<Image>().sprite=Resources.Load("Tu/Wuqi/"+r.武器.武器贴图,typeof(Sprite)) as Sprite;
        t.Find("头像/武器").GetComponent<Image>().SetNativeSize();
        t.Find("头像/轻伤").gameObject.SetActive(r.血量状态==1);
        t.Find("头像/重伤").gameObject.SetActive(r.血量状态==2);
        t.Find("体质").GetComponent<Text>().text="体质："+r.力量;
        t.Find("技巧").GetComponent<Text>().text="技巧："+r.技巧;
        t.Find("选中").gameObject.SetActive(false);
        t.Find("解雇").gameObject.SetActive(false);
        t.Find("详情").gameObject.SetActive(false);

        // Clicking toggles this character in 我方小人列表; adding is refused once five are chosen, while
        // removal always works.
        t.Find("点击").gameObject.AddComponent<Button>();
        t.Find("点击").GetComponent<Button>().onClick.AddListener(()=>
        {
            if(战斗脚本.我方小人列表.Contains(r)){
                战斗脚本.我方小人列表.Remove(r);
                t.Find("选中").gameObject.SetActive(false);

            }else{
                if(战斗脚本.我方小人列表.Count<5){
                    战斗脚本.我方小人列表.Add(r);
                     t.Find("选中").gameObject.SetActive(true);
                }
            }
        });

        // Auto-selects on creation while fewer than five are chosen, so the first five carried
        // characters start selected.
        if(战斗脚本.我方小人列表.Count<5){
            t.Find("选中").gameObject.SetActive(true);
            战斗脚本.我方小人列表.Add(r);
        }
    }
}
