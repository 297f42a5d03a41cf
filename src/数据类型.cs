/// <summary>
/// Plain serializable data classes hold the game state: the player, rival nations, islands, squads,
/// individual units, and their professions, weapons, equipment, factories, jobs and wars. Fields
/// are stored values, and the derived figures are read-only properties recomputed on every read.
/// The player's two difficulty multipliers come from PlayerPrefs and scale the score with 星币.
/// Production, food use and recruit counts are totals over island and squad lists. A unit's combat
/// stats are parsed from its profession's weapon and equipment strings. None of the classes hold a
/// reference to shared state other than PlayerPrefs.
/// </summary>
[System.Serializable]
public class 玩家
{


    public string 头像;
    public string 名称;
    public int 星币;//基础物品
    public int 食物;//基础物品
    public int 矿石;//基础物品
    public int 神力;//基础物品
    public int 神力上限;//基础物品
    public int 神力等级;//基础物品
    public int 钻石;//基础物品
    /// <summary>
    /// Reads PlayerPrefs key "选择出身" on every access. Values 0 to 4 map to multipliers 5, 2, 1, 0.5
    /// and 0.2. Any other value gives 0, which makes 评分 zero. An unset key reads as 0 and so gives
    /// 5.
    /// </summary>
    public double 难度
    {
        get
        {
            switch(UnityEngine.PlayerPrefs.GetInt("选择出身"))
            {
                case 0: return 5;//机器人
                case 1: return 2;//将军之子
                case 2: return 1;//高素质
                case 3: return 0.5;//反智乐子人
                case 4: return 0.2;//外星人
                default: return 0;
            }
        }
       
    }
    /// <summary>
    /// Same scheme as 难度, but reads the key "选择天赋". Unknown values give 0.
    /// </summary>
    public double 难度2
    {
        get
        {
            switch (UnityEngine.PlayerPrefs.GetInt("选择天赋"))
            {
                case 0: return 5;//科学家
                case 1: return 2;//贵族
                case 2: return 1;//富豪
                case 3: return 0.5;//炼金之心
                case 4: return 0.2;//魔法之心
                default: return 0;
            }
        }
       
    }
    /// <summary>
    /// Multiplies both difficulty multipliers by 星币 and truncates toward zero. Example: 出身 1 (2) ×
    /// 天赋 3 (0.5) × 150 星币 = 150. With 0.2 × 0.2 × 99 = 3.96, the result is 3.
    /// </summary>
    public int 评分
    {
        get
        {
            return (int)(this.难度*this.难度2*this.星币 );
        }
    }
    public int 国家;//基础物品
    public int 贡献;//可在市场购买物品
    public int 官职;//影响神力上限
    public int 工资;//可以和工厂生产的物品身份质量
    public 工作 工作;//玩家的工作信息
    public System.Collections.Generic.List<小人> 携带小队;//玩家携带的小队信息
    public System.Collections.Generic.List<小人> 家里小队;//玩家家的小队信息
    public System.Collections.Generic.List<岛屿> 拥有岛屿;//玩家拥有的岛屿信息
    public System.Collections.Generic.List<岛屿> 拥有小岛;
    public System.Collections.Generic.List<岛屿> 拥有中岛;
    public System.Collections.Generic.List<岛屿> 拥有大岛;

    /// <summary>
    /// Sums only over 拥有岛屿. The 拥有小岛, 拥有中岛 and 拥有大岛 lists are not counted. A null 拥有岛屿 throws.
    /// </summary>
    public int 食物产量
    {
        get
        {
            int num = 0;
            for (int i = 0; i < this.拥有岛屿.Count; i++)
            {
                num += this.拥有岛屿[i].食物产量;
            }
            return num;
        }
    }//由拥有的食物岛屿计算而来
    public int 矿石产量
    {
        get
        {
            int num = 0;
            for (int i = 0; i < this.拥有岛屿.Count; i++)
            {
                num += this.拥有岛屿[i].矿石产量;
            }
            return num;
        }
    }//由拥有的矿石岛屿计算而来
    public System.Collections.Generic.List<工厂> 工厂;//玩家拥有的工厂

    /// <summary>
    /// Example: 2 carried plus 3 at home gives 5 × 3 + 3 = 18. A player with no units still
    /// consumes 3.
    /// </summary>
    public int 食物消耗
    {
        get
        {
            return this.总人口 * 3 + 3;
        }
    }//小人人数 * 3 + 3

    public string 所处岛屿;//玩家所处的岛屿
    public int 年份;//游戏开始起时间为正，游戏开始期时间为负
    public int 天数;//游戏开始起时间为正，游戏开始期时间为负

    /// <summary>
    /// Counts entries in both squad lists. Both lists must be non-null, because 食物消耗 relies on this
    /// property.
    /// </summary>
    public int 总人口
    {
        get
        {
            return this.携带小队.Count + this.家里小队.Count;
        }
    }

    public int 基地类型;//0为世界的中心，1为陆地，2为海洋，3为空气
    public string 基地坐标;//根据基地类型确定
    public int 基地上限;
}

[System.Serializable]
public class 国家
{
    public int id;//从0开始 玩家不算
    public string 名称;//显示在信息栏
    public string 头像;//根据名称确定
    public int 巅峰人口;//计算发展速度
    public int 人口;//很重要
    public int 野心;//招募人数的系数 还有侵略行为增加
    public int 野心增加;//随时增减
    public int 主流职业;//影响职业的多样性
    public int 关系;//-1000~1000 好感
    /// <summary>
    /// Uses the 小岛, 中岛 and 大岛 lists, not 岛屿. Below 巅峰人口, each small, medium and large island yields
    /// 3, 30 and 300. At or above the peak it yields 1, 10 and 100. Example: 2 small and 1 medium
    /// below the peak gives 6 + 30 = 36.
    /// </summary>
    public int 招募人数
    {
        get
        {
            if (人口 < 巅峰人口)
                return this.小岛.Count * 3 + this.中岛.Count * 10 * 3 + this.大岛.Count * 100*3;
            else
                return this.小岛.Count * 1 + this.中岛.Count * 10 * 1 + this.大岛.Count * 100;
        }
    }//岛屿个数和

    public System.Collections.Generic.List<string> 岛屿;
    public System.Collections.Generic.List<string> 小岛;
    public System.Collections.Generic.List<string> 中岛;
    public System.Collections.Generic.List<string> 大岛;
    public System.Collections.Generic.List<string> 入侵岛屿;//评分依据
    public System.Collections.Generic.List<string> 被入侵岛屿;//用于调整数据

    public 队伍 精英军;//评分依据
    public 队伍 特殊军;//评分依据
    public int 国家名次;//人口+入侵小岛个数往后看，探索次数产生影响 玩家不参与排序 野心也会影响（军队过强）
}

[System.Serializable]
public class 岛屿
{
    public string 岛屿名称;//自动生成
    public int 岛屿类型;//0大1中2小3野 广袤（小）丰饶（中）肥沃（大）
    public string 坐标;//xxxx 根据国家地图的编号确定
    public int 所属国家;//玩家为-1
    public string 所属岛屿;//大中岛不用
    public System.Collections.Generic.List<string> 附属岛屿;//大中岛不用
    public int 搜索次数;//玩家未控制用于增加小队
    public int 闲聊次数;//控制村民招募
    public bool 可招募;
    public int 食物产量;
    public int 矿石产量;
    /// <summary>
    /// Initialised inline so a newly constructed island can be iterated by 队伍 without a null check.
    /// </summary>
    public System.Collections.Generic.List<队伍> 村民 = new System.Collections.Generic.List<队伍>();//玩家不能招募
    public System.Collections.Generic.List<队伍> 强盗 = new System.Collections.Generic.List<队伍>();//玩家不能招募
    public 队伍 他国侵略军;//玩家不能招募
    public 工厂 工厂;
    public System.Collections.Generic.List<队伍> 其他队伍 = new System.Collections.Generic.List<队伍>();//其他班队
    /// <summary>
    /// Builds a fresh list on each read, so adding to or removing from the result does not change
    /// the island. The order is 守军, 精英军, 特殊军, 他国侵略军, then each 村民, then each 强盗. Null entries and
    /// squads with 队伍人数 of 0 or less are skipped. 其他队伍 is never included.
    /// </summary>
    public System.Collections.Generic.List<队伍> 队伍//按顺序层级逐一展示
    {
        get
        {
            System.Collections.Generic.List<队伍> 队伍 = new System.Collections.Generic.List<队伍>();

            if (this.守军 != null && this.守军.队伍人数 > 0)
            {
                队伍.Add(this.守军);
            }
            if (this.精英军 != null && this.精英军.队伍人数 > 0)
            {
                队伍.Add(this.精英军);
            }
            if (this.特殊军 != null && this.特殊军.队伍人数 > 0)
            {
                队伍.Add(this.特殊军);
            }
            if (this.他国侵略军 != null && this.他国侵略军.队伍人数 > 0)
            {
                队伍.Add(this.他国侵略军);
            }//玩家不能招募
            for (int i = 0; i < this.村民.Count; i++)
            {
                if (this.村民[i].队伍人数 > 0)
                    队伍.Add(this.村民[i]);
            }
            for (int i = 0; i < this.强盗.Count; i++)
            {
                if (this.强盗[i].队伍人数 > 0)
                    队伍.Add(this.强盗[i]);
            }//玩家不能招募

            return 队伍;
        }
    }
    public 队伍 守军;//可招募 也可增援
    public 队伍 精英军;
    public 队伍 特殊军;
    public bool 已被玩家私有化;

    public bool 烤肠;
}

[System.Serializable]
public class 队伍
{
    public string 名称;//系统自动生成
    public int 小队与玩家关系;//为玩家队伍为0，为其他玩家队伍为-1
    public string 小队头像;//系统自动生成
    public bool 小队状态;//true正常，false战斗后受损
    public int 队伍人数;//队伍里面的人数
    public int 队伍人数上限;//队伍里面的人数上限
    public bool 队伍属于;//true 属于玩家 false属于村民或流寇
    public string 处于岛屿;//他在哪个岛屿
    public int 队伍类型;//小队-1 侵略军-0 强盗-1 村民-2 特殊军-3 精英军-4
    public int 所属国家;
}

[System.Serializable]
public class 小人
{
    public string 名称;//系统自动生成
    public string 头像;//系统自动生成
    public int 力量;//影响攻击力
    public int 技巧;//影响速度
    public 职业 职业;//所使用的装备
    /// <summary>
    /// Parses the weapon's text 攻击力 with int.Parse on each read. Non-numeric text throws, and so
    /// does a null 职业 or 武器. 力量 is not used in this calculation.
    /// </summary>
    public int 攻击力
    {
        get
        {
            return int.Parse(this.武器.攻击力);
        }
    }//攻击力受到装备值的影响
    public int 防御力
    {
        get
        {
            return int.Parse(this.装备.防御);
        }
    }
    /// <summary>
    /// float.Parse follows the current culture, so the decimal separator in 攻击速度 must match it.
    /// </summary>
    public float 攻击速度
    {
        get
        {
            return float.Parse(this.武器.攻击速度);
        }
    }
    public int 攻击距离
    {
        get
        {
            return int.Parse(this.武器.攻击距离);
        }
    }
    /// <summary>
    /// Computed as 20 + 技巧 − the armour's 降低移速. Example: 技巧 5 and "8" give 17. Nothing stops the
    /// result from going negative.
    /// </summary>
    public int 移动速度
    {
        get
        {
            return 20 + this.技巧 - int.Parse(this.装备.降低移速);
        }
    }
    /// <summary>
    /// 武器 and 装备 both forward to 职业, so changing a unit's profession changes every derived combat
    /// stat at once.
    /// </summary>
    public 武器 武器
    {
        get
        {
            return this.职业.武器;
        }
    }
    public 装备 装备
    {
        get
        {
            return this.职业.装备;
        }
    }

    public int 血量;//这个固定
    public int 当前血量;//战斗胜利和每一天会变化的值

    /// <summary>
    /// Returns 0 only when 当前血量 is exactly 血量, and 2 when it is below 30 percent. Example with 血量
    /// 100: 100 gives 0, 29 gives 2, and 30 gives 1. A value above 血量 also gives 1.
    /// </summary>
    public int 血量状态
    {
        get
        {
            if (当前血量 == 血量)
                return 0;
            else if ( 当前血量 < 血量 * 0.3)
                return 2;
            else
                return 1;
        }

    }//0状态健康 1状态轻伤 2重伤 重伤小人会变少
    public int 小人价格;//这个值的作用是岛屿搜寻时获得得随机人物时价格固定，招募村民和流寇价格固定

    
}

[System.Serializable]
public class 武器
{
    public int id;
    public string 名称;
    /// <summary>
    /// Stats are stored as text and converted by 小人's properties, so each field must hold numeric
    /// text.
    /// </summary>
    public string 攻击力;
    public string 攻击速度;
    public string 攻击距离;
    public string 武器贴图;
}

[System.Serializable]
public class 装备
{
    public int id;
    public string 名称;
    public string 防御;
    public string 降低移速;
}
[System.Serializable]
public class 职业
{
    public int id;
    public string 名称;//系统自动生成
    public int 职业类型;//0贫民 1商人 2士兵 3贵族
    public int 力量;//预设值
    public int 技巧;//预设值
    public 武器 武器;//武器与装备应有独立id用于定位
    public 装备 装备;//武器与装备应有独立id用于定位
    public int 是否满级;
    /// <summary>
    /// Points to another 职业, which can chain professions one stage after another.
    /// </summary>
    public 职业 下一阶段;//用于觉醒职业的编辑
    public int 升职消耗星币;//100-1000
    public int 升职消耗矿石;//10-100
    public int 坐标;//觉醒调用
}

[System.Serializable]
public class 工厂
{
    public string 名称;
    public int 价格;
    public int 最小收入;
    public int 最大收入;
    public string 介绍;
    public string 岛屿;//所属岛屿
}

[System.Serializable]
public class 工作
{
    public int 人数;
    public int 时间;
    public int 报酬;
    public string 介紹;
}

[System.Serializable]
public class 战争
{
    public string 岛屿;//进攻的岛屿
    public int 进攻国家;//进攻国家
    public int 进攻人数;//岛屿建筑进攻国家当前队伍数量
    public int 防守国家;//防守国家
    public int 防守人数;//岛屿建筑防守国家当前队伍数量
    public int 防守胜率;//进攻国家对防守国家的好感程度，正数
    public int 交战天数;//双方交战几天了
    public bool 玩家介入;//有没有攻打玩家的小队
}
