/*
 * Holds the shared game state as a component reached through 单例<Data>.Instance. Save copies 玩家,
 * the country and island collections, 战争, 战后队伍 and six of the boolean flags to and from save
 * files. 被打劫, the XML node lists, 武器, 装备 and 职业 are not part of that copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data : 单例<Data>
{
    public bool 流浪剑客 = true;
    public bool 夜刃组织 = true;
    public bool 八大豪侠 = true;
    public bool 七剑 = true;
    public bool 夜刃分队 = true;
    public bool 老兵团 = true;
    public bool 被打劫 = false;
    public 玩家 玩家;

    public System.Xml.XmlNodeList 小人名称列表;
    public System.Xml.XmlNodeList 小人武器列表;
    public System.Xml.XmlNodeList 小人装备列表;
    public System.Xml.XmlNodeList 小人职业列表;
    public System.Xml.XmlNodeList 闲聊列表;
    public System.Xml.XmlNodeList 石碑内容;

    public Dictionary<int, 国家> 国家列表;
    public Dictionary<string, 岛屿> 岛屿列表;
    public List<国家> 国家;
    public List<岛屿> 岛屿;
    public List<岛屿> 小岛;
    public List<岛屿> 中岛;
    public List<岛屿> 大岛;
    public List<岛屿> 野岛;

    public List<武器> 武器;
    public List<装备> 装备;
    public List<战争> 战争;
    public List<队伍> 战后队伍;
    public List<List<职业>> 职业;
}
