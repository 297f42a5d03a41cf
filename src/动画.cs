/*
 * Runs the 战斗小人 component's damage check on this object against its 敌人.
 */
using UnityEngine;

public class 动画 : MonoBehaviour
{
    

	public void 计算伤害()
    {
        GetComponent<战斗小人>().伤害判断(GetComponent<战斗小人>().敌人);
        
    }
    
}
