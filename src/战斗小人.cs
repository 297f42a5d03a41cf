/*
 * Runs the per-frame combat loop for one fighter. In state 0 it picks a target from the opposing
 * rows, then moves to 1 (attack) or, with no target, to 2. In state 1 it attacks whenever the
 * cooldown flag allows and goes back to 0 once the target is in state 2 or 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class 战斗小人:战斗小人计算{
    public override void Start(){
        base.Start();
        小人行为=0;
    }

    public override void Update(){
        base.Update();
        if(小人行为==0){
            if(小人类型==0){
                选择敌人(战斗脚本.敌方前排,战斗脚本.敌方后排);
            }else{
                选择敌人(战斗脚本.我方前排,战斗脚本.我方后排);
            }
            if(敌人!=null){
                小人行为=1;
            }else{
                小人行为=2;
            }
        }

        if(小人行为==1){
            if(可攻击){
                if(敌人.GetComponent<战斗小人>().小人状态==2||敌人.GetComponent<战斗小人>().小人状态==3){
                    小人行为=0;
                }else{
                    攻击();
                }

            }
        }
    }

    public void 攻击(){
        if(属性.职业.职业类型<5){
            近战攻击();
        }else{
            远程攻击();
        }
    }


}
