/*
 * Holds a fighter's combat state and mechanics: target choice, melee and ranged attacks, hit and
 * damage rolls, hit feedback and wound states. Each attack clears 可攻击, and a coroutine sets it
 * again after the character's attack speed, which paces the subclass loop. Ranged shots fly as
 * spawned projectiles and resolve damage only on arrival. Damage lowers the target's health, and
 * the target's 战斗小人血量判断 updates its state; once it is dying, that method removes it from the
 * battle's four row lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class 战斗小人计算:Fun{
    public 战斗 战斗脚本;
    public GameObject 反馈文字;
    public GameObject 箭1;
    public GameObject 箭2;
    public GameObject 箭3;

    public GameObject 烤肠;

    public 小人 属性;

    public Vector2 目标地点;
    public Vector2 当前地点;
    public RectTransform 当前对象;
    public bool 是否被选中;
    public bool 是否属于玩家;

    public int 小人行为;//0:待机 1:攻击 2:撤退 3:死亡
    public int 小人状态;//0:健康 1:轻伤 2:重伤 3:死亡
    public GameObject 敌人;
    public float 与敌人的距离;
    
    public int 小人类型;//0:玩家 1:敌人

    /// <summary>
    /// Attack cooldown flag: false while an attack is pending, true once a target exists and the
    /// interval has passed.
    /// </summary>
    public bool 可攻击;
    
    
    public virtual void Start(){
        战斗脚本=transform.parent.parent.parent.GetComponent<战斗>();
        当前对象=transform.GetComponent<RectTransform>();
        当前地点=当前对象.anchoredPosition;
        反馈文字=Resources.Load("Prefabs/被击反馈文字",typeof(GameObject)) as GameObject;        
        箭1=Resources.Load("Prefabs/箭1",typeof(GameObject)) as GameObject;
        箭2=Resources.Load("Prefabs/箭2",typeof(GameObject)) as GameObject;
        箭3=Resources.Load("Prefabs/箭3",typeof(GameObject)) as GameObject;
        烤肠=Resources.Load("Prefabs/烤肠",typeof(GameObject)) as GameObject;
        可攻击=false;

    }

    public virtual void Update(){

    }

    public void 面向左(){
        transform.Find("头像/武器").GetComponent<RectTransform>().anchoredPosition=new Vector2(-40,0);
        transform.Find("头像/武器").localEulerAngles=new Vector3(0,0,0);
    }

    public void 面向右(){
        transform.Find("头像/武器").GetComponent<RectTransform>().anchoredPosition=new Vector2(40,0);
        transform.Find("头像/武器").localEulerAngles=new Vector3(0,180,0);
    }

    /// <summary>
    /// Class type 2 prefers the back row and every other type the front row, each falling back to
    /// the other row; the pick within a row is random. When both lists are empty, 敌人 keeps its
    /// previous value.
    /// </summary>
    public void 选择敌人(List<GameObject> 前排,List<GameObject> 后排){
        if(属性.职业.职业类型!=2){
            if(前排.Count>0){
                敌人=前排[Random.Range(0,前排.Count)];
            }else if(后排.Count>0){
                敌人=后排[Random.Range(0,后排.Count)];
            }    
        }else{
            if(后排.Count>0){
                敌人=后排[Random.Range(0,后排.Count)];
            }else if(前排.Count>0){
                敌人=前排[Random.Range(0,前排.Count)];
            }
        }
        if(敌人!=null){
            可攻击=true;
        }else{
            可攻击=false;
        }
    }

    public void 近战攻击(){
        可攻击=false;
        StartCoroutine(攻击间隔(属性.攻击速度));
        if(小人类型==0){
            gameObject.GetComponent<Animator>().Play("攻击右面",0,0);
        }else{
            gameObject.GetComponent<Animator>().Play("攻击左面",0,0);
        }
    }

    public void 远程攻击(){
        可攻击=false;
        StartCoroutine(攻击间隔(属性.攻击速度));
        // The target position is captured now, so the projectile flies to where the enemy stood
        // when fired.
        StartCoroutine(射击(敌人.GetComponent<RectTransform>().anchoredPosition));
    }

    private IEnumerator 攻击间隔(float f) {
        yield return new WaitForSeconds(f);
        可攻击=true;
    }

    public void 伤害判断(GameObject g){
        if(g!=null){
            // Hit chance in percent: 50 plus attacker skill minus defender skill. Skill 60 against
            // 40 gives 70, a 70% hit.
            int 命中率=属性.技巧-g.GetComponent<战斗小人>().属性.技巧+50;
            // Targets in state 2 or 3 take no further hits.
            if(g.GetComponent<战斗小人>().小人状态<2){
               // Random.Range over ints yields 0–99, so a hit chance of 100 or more always hits
               // and 0 or less never does.
               if(Random.Range(0,100)<命中率){//命中
                    int 伤害;
                    string c;
                    if(几率(5)){//致命一击
                        c="致命";
                        伤害=属性.攻击力*3;
                    }else if(几率(25)){//暴击
                        c="暴击";
                        伤害=属性.攻击力*2;
                    }else{//普通
                        c="";
                        伤害=属性.攻击力;
                    }
                    // Defence is subtracted flat. Attack 10 doubled to 20 against defence 15
                    // leaves 5; against defence 25 the result is raised to 1 and tagged 强制.
                    int 实际伤害=伤害-g.GetComponent<战斗小人>().属性.防御力;
                    if(实际伤害<=0){//最低伤害为1
                        c="强制";
                        实际伤害=1;
                    }
                    g.GetComponent<战斗小人>().受伤(1,c,实际伤害);
                }else{//未命中
                    g.GetComponent<战斗小人>().受伤(0,"MISS!",0);
                }
            }
        }
    }

    public void 受伤(int i,string str,int n){
        StartCoroutine(被攻击(i,str,n));
    }//i==0为未命中

    /// <summary>
    /// On a hit, health drops and the state is re-evaluated before the text shows, for example
    /// "-暴击20". The portrait flashes red for 0.2 s, then turns gray if the fighter is now in state
    /// 2. The text then rises 10 units every 0.1 s for ten steps and is destroyed.
    /// </summary>
    private IEnumerator 被攻击(int i,string str,int n) {
        int j=0;
        GameObject g=Instantiate(反馈文字,transform);
        if(i==0){//miss!的情况
            g.GetComponent<Text>().text=str;
        }else{
            属性.当前血量=属性.当前血量-n;
            战斗小人血量判断();
            g.GetComponent<Text>().text="-"+str+n;
            transform.Find("头像").GetComponent<Image>().color=Color.red;
            yield return new WaitForSeconds(0.2f);
            transform.Find("头像").GetComponent<Image>().color=小人状态==2?Color.gray:Color.white;
        }
        while(j<10){
            yield return new WaitForSeconds(0.1f);//飘字
            g.GetComponent<RectTransform>().anchoredPosition+=Vector2.up*10;
            j+=1;
        }
        Destroy(g);
    }

    private IEnumerator 射击(Vector2 v) {
        GameObject 箭=属性.职业.坐标==0?箭1:属性.职业.坐标==1?箭2:箭3;
        if(属性.名称=="烤肠大天尊"){
            箭=烤肠;
        }
        GameObject g=Instantiate(箭,transform.parent);
        // Spawns the projectile 28 units from the shooter: to the right for the player side, to
        // the left for enemies.
        g.GetComponent<RectTransform>().anchoredPosition=new Vector2(小人类型==0?当前地点.x+28:当前地点.x-28,当前地点.y);
        g.transform.rotation=Quaternion.FromToRotation(g.GetComponent<RectTransform>().up,v-g.GetComponent<RectTransform>().anchoredPosition);
        StartCoroutine(弓箭飞行(g.GetComponent<RectTransform>().anchoredPosition,v,g));
        yield return new WaitForSeconds(属性.攻击速度);
        可攻击=true;
    }

    /// <summary>
    /// Moves the projectile 10 units about every 0.01 s by recursively starting itself. MoveTowards
    /// lands exactly on the target, which ends the recursion. Damage then goes to whichever enemy
    /// is current on arrival.
    /// </summary>
    private IEnumerator 弓箭飞行(Vector2 v,Vector2 t,GameObject g){
        yield return new WaitForSeconds(0.01f);
        if(v!=t){
            g.GetComponent<RectTransform>().anchoredPosition=Vector2.MoveTowards(v,t,10);
            yield return StartCoroutine(弓箭飞行(g.GetComponent<RectTransform>().anchoredPosition,t,g));
        }else{
            Destroy(g);
            if(敌人!=null){
            伤害判断(敌人);}
        }
    }

    /// <summary>
    /// 血量状态 comes from the character's 小人 data: 2 is dying, 1 lightly wounded, anything else
    /// healthy. This method runs after every damaging hit.
    /// </summary>
    public void 战斗小人血量判断(){
        if(属性.血量状态==2){//濒死
            可攻击=false;
            小人行为=2;
            if(小人类型==0){
                transform.Find("头像").localEulerAngles=new Vector3(0,0,90);
            }else{
                transform.Find("头像").localEulerAngles=new Vector3(0,0,-90);
            }
            // Death chance grows with the depth below the heavy-wound line (30% of max health):
            // floor(sqrt(depth)*10) percent. Max 200 and health 35 give 50%; health 0 gives 77%.
            if(几率(Mathf.FloorToInt(Mathf.Sqrt(属性.血量*0.3f-属性.当前血量)*10))){
                小人状态=3;//死亡
                transform.Find("头像/受伤/轻伤").gameObject.SetActive(false);
                transform.Find("头像/受伤/重伤").gameObject.SetActive(true);
            }else{
                小人状态=2;//濒死
                transform.Find("头像/受伤/轻伤").gameObject.SetActive(false);
                transform.Find("头像/受伤/重伤").gameObject.SetActive(false);
                transform.Find("头像").gameObject.GetComponent<Image>().color=Color.gray;
            }
            // Removing the fighter from all four rows keeps 选择敌人 from choosing it again.
            if(战斗脚本.我方前排.Contains(gameObject)){
                战斗脚本.我方前排.Remove(gameObject);
            }
            if(战斗脚本.我方后排.Contains(gameObject)){
                战斗脚本.我方后排.Remove(gameObject);
            }
            if(战斗脚本.敌方前排.Contains(gameObject)){
                战斗脚本.敌方前排.Remove(gameObject);
            }
            if(战斗脚本.敌方后排.Contains(gameObject)){
                战斗脚本.敌方后排.Remove(gameObject);
            }
        }else if(属性.血量状态==1){//轻伤
            小人状态=1;
            transform.Find("头像/受伤/轻伤").gameObject.SetActive(true);
        }else{//健康
            小人状态=0;
        }
    }
}
