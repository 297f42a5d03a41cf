/*
 * Runs a buy/sell dialog for three resources, traded against the 星币 held in the 单例<Data> player
 * record. Callers set the resource kind and unit price first. 打开交易框 then sizes a scrollbar to the
 * largest tradable amount. 更新滑动值 turns the slider position into a quantity and a total price. 确定事件
 * applies that quantity and price to the player and refreshes the game page's 星币 and 钻石 displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class Deal:Fun{
    GamePage 游戏脚本;
    Transform 交易面板;
    /// <summary>
    /// 0 is food, 1 is ore and any other value is diamonds; it must be set before 打开交易框, which
    /// reads it when selling.
    /// </summary>
    int 交易类型;
    int 交易单价;
    Transform 交易框;
    Scrollbar 滚动条;
    int 最大值;
    int 价格;
    int 买卖;
    void Start(){
        交易面板=transform.Find("交易");
        交易框=交易面板.Find("交易框");
        滚动条=交易框.Find("0/1/1").GetComponent<Scrollbar>();
        游戏脚本=transform.parent.GetComponent<GamePage>();
    }

    public void 获取交易类型(int i){
        交易类型=i;
    }

    public void 获取交易单价(int i){
        交易单价=i;
    }

    /// <summary>
    /// i is 0 for buying and anything else for selling. Every later quantity is floor(slider value
    /// × 最大值), so this maximum bounds all trades.
    /// </summary>
    public void 打开交易框(int i){
        买卖=i;
        if(i==0){
            // Buying is capped by what the coins afford and by 5000; the integer division already
            // rounds down.
            最大值=Mathf.Min(Mathf.FloorToInt(单例<Data>.Instance.玩家.星币/交易单价),5000);
        }else{
            最大值=交易类型==0?单例<Data>.Instance.玩家.食物:交易类型==1?单例<Data>.Instance.玩家.矿石:单例<Data>.Instance.玩家.钻石;
        }
        交易框.gameObject.SetActive(true);
        // With a maximum of 0 the bar is locked at 0, so nothing can be traded.
        滚动条.interactable=最大值>0;
        滚动条.value=0;
        交易框.Find("0/1/1/0/0/当前值").GetComponent<Text>().text=滚动条.value.ToString();
        交易框.Find("0/1/2").GetComponent<Text>().text=最大值.ToString();
        交易框.Find("0/按钮/蓝色按钮/消耗/Text").GetComponent<Text>().text="0";
        // Confirm stays disabled until 更新滑动值 runs, and that method is what sets the 价格 that 确定事件
        // charges or pays.
        交易框.Find("0/按钮/蓝色按钮").GetComponent<Button>().interactable=false;
        交易框.Find("0/按钮/蓝色按钮/Text").GetComponent<Text>().text=买卖==0?"购买":"出售";
    }

    public void 更新滑动值(){
        // With the slider at 0.5 and a maximum of 7, the quantity is 3; at a unit price of 20 the
        // price is 60.
        价格=Mathf.FloorToInt(滚动条.value*最大值)*交易单价;
        交易框.Find("0/1/1/0/0/当前值").GetComponent<Text>().text=Mathf.FloorToInt(滚动条.value*最大值).ToString();
        交易框.Find("0/按钮/蓝色按钮/消耗/Text").GetComponent<Text>().text=价格.ToString();
        if(买卖==1||(买卖==0&&单例<Data>.Instance.玩家.星币>=价格)){
            交易框.Find("0/按钮/蓝色按钮").GetComponent<Button>().interactable=true;
        }else{
            交易框.Find("0/按钮/蓝色按钮").GetComponent<Button>().interactable=false;
        }
    }

    /// <summary>
    /// Quantity is recomputed with the same floor formula as 更新滑动值, while the price is the 价格 that
    /// method last stored.
    /// </summary>
    public void 确定事件(){
        if(买卖==0){
            if(交易类型==0){
                单例<Data>.Instance.玩家.食物+=Mathf.FloorToInt(滚动条.value*最大值);
            }else if(交易类型==1){
                单例<Data>.Instance.玩家.矿石+=Mathf.FloorToInt(滚动条.value*最大值);
            }else{
                单例<Data>.Instance.玩家.钻石+=Mathf.FloorToInt(滚动条.value*最大值);
            }
            单例<Data>.Instance.玩家.星币-=价格;
            游戏脚本.更新星币(游戏脚本.星币);
            游戏脚本.更新钻石(游戏脚本.钻石);
            交易框.gameObject.SetActive(false);
        }else{
            if(交易类型==0){
                单例<Data>.Instance.玩家.食物-=Mathf.FloorToInt(滚动条.value*最大值);
            }else if(交易类型==1){
                单例<Data>.Instance.玩家.矿石-=Mathf.FloorToInt(滚动条.value*最大值);
            }else{
                单例<Data>.Instance.玩家.钻石-=Mathf.FloorToInt(滚动条.value*最大值);
            }
            单例<Data>.Instance.玩家.星币+=价格;
            游戏脚本.更新星币(游戏脚本.星币);
            游戏脚本.更新钻石(游戏脚本.钻石);
            交易框.gameObject.SetActive(false);
        }
        
    }
}
