/*
 * Persists the game in three numbered slots under the app's persistent data folder. Each slot is a
 * BinaryFormatter file holding a Cd snapshot of the Data singleton, and cundang.xml keeps a
 * per-slot summary that the home page reads. Start must run before any other method, since it
 * builds every path. SaveGame writes the snapshot and then the summary. ReadGame deserializes
 * through a binder that accepts only listed types and copies the fields back into Data. delGame
 * and 获取存档 only touch the summary file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using UnityEngine;

public class Save : Fun
{
    public string 存档目录;
    public string 存档路径0;
    public string 存档路径1;
    public string 存档路径2;
    public string 存档xml路径;
    /// <summary>
    /// Child nodes of 数据 from the last 获取存档 call, one per slot. InnerText is 0 or 1, and the
    /// attributes dj, pf and bs hold the displayed level, score and difficulty multiplier.
    /// </summary>
    public XmlNodeList 存档;

    void Start()
    {
        存档目录 = Application.persistentDataPath + "/migongdao";
        存档路径0 = Application.persistentDataPath + "/migongdao/migongdao0.txt";
        存档路径1 = Application.persistentDataPath + "/migongdao/migongdao1.txt";
        存档路径2 = Application.persistentDataPath + "/migongdao/migongdao2.txt";
        存档xml路径 = Application.persistentDataPath + "/migongdao/cundang.xml";
    }

    public void SaveGame(int i)
    {
        Cd 数据 = new Cd();
        数据.玩家 = 单例<Data>.Instance.玩家;
        数据.国家列表 = 单例<Data>.Instance.国家列表;
        数据.岛屿列表 = 单例<Data>.Instance.岛屿列表;
        数据.国家 = 单例<Data>.Instance.国家;
        数据.岛屿 = 单例<Data>.Instance.岛屿;
        数据.小岛 = 单例<Data>.Instance.小岛;
        数据.中岛 = 单例<Data>.Instance.中岛;
        数据.大岛 = 单例<Data>.Instance.大岛;
        数据.野岛 = 单例<Data>.Instance.野岛;
        数据.战争 = 单例<Data>.Instance.战争;
        数据.战后队伍 = 单例<Data>.Instance.战后队伍;
        数据.流浪剑客 = 单例<Data>.Instance.流浪剑客;
        数据.夜刃组织 = 单例<Data>.Instance.夜刃组织;
        数据.八大豪侠 = 单例<Data>.Instance.八大豪侠;
        数据.七剑 = 单例<Data>.Instance.七剑;
        数据.夜刃分队 = 单例<Data>.Instance.夜刃分队;
        数据.老兵团 = 单例<Data>.Instance.老兵团;

        string 路径;
        // Any index other than 0 or 1, negative ones included, maps to slot 2.
        switch (i)
        {
            case 0:
                路径 = 存档路径0;
                break;
            case 1:
                路径 = 存档路径1;
                break;
            default:
                路径 = 存档路径2;
                break;
        }

        if (!Directory.Exists(存档目录))
        {
            Directory.CreateDirectory(存档目录);
        }

        BinaryFormatter bf = new BinaryFormatter();
        FileStream fs = File.Create(路径);
        try
        {
            bf.Serialize(fs, 数据);
        }
        finally
        {
            fs.Close();
        }

        // The summary is updated only after the binary file has been written and closed.
        更新存档xml(i);
    }

    void 更新存档xml(int i)
    {
        // If cundang.xml does not exist yet, the summary is left as it is. 获取存档 is what creates
        // it.
        if (File.Exists(存档xml路径))
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(存档xml路径);
            XmlNodeList 列表 = xml.SelectSingleNode("数据").ChildNodes;
            列表[i].InnerText = "1";
            列表[i].Attributes["dj"].Value = 单例<Data>.Instance.玩家.神力等级.ToString();
            列表[i].Attributes["pf"].Value = 单例<Data>.Instance.玩家.评分.ToString();
            // The multiplier is the product of the two difficulty values, e.g. 2 and 3 give 6.
            列表[i].Attributes["bs"].Value = (单例<Data>.Instance.玩家.难度 * 单例<Data>.Instance.玩家.难度2).ToString();
            xml.Save(存档xml路径);
        }
    }

    public void ReadGame(int i)
    {
        Cd 数据 = new Cd();

        string 路径;
        switch (i)
        {
            case 0:
                路径 = 存档路径0;
                break;
            case 1:
                路径 = 存档路径1;
                break;
            default:
                路径 = 存档路径2;
                break;
        }

        BinaryFormatter bf = new BinaryFormatter();
        // The binder is set before Deserialize, so every type named in the file must pass 存档类型限制
        // first.
        bf.Binder = new 存档类型限制();
        // With no file for the slot, Data is left unchanged and no error is raised.
        if (File.Exists(路径))
        {
            FileStream fs = File.Open(路径, FileMode.Open);
            try
            {
                数据 = (Cd)bf.Deserialize(fs);
            }
            finally
            {
                fs.Close();
            }
            单例<Data>.Instance.玩家 = 数据.玩家;
            单例<Data>.Instance.国家列表 = 数据.国家列表;
            单例<Data>.Instance.岛屿列表 = 数据.岛屿列表;
            单例<Data>.Instance.国家 = 数据.国家;
            单例<Data>.Instance.岛屿 = 数据.岛屿;
            单例<Data>.Instance.小岛 = 数据.小岛;
            单例<Data>.Instance.中岛 = 数据.中岛;
            单例<Data>.Instance.大岛 = 数据.大岛;
            单例<Data>.Instance.野岛 = 数据.野岛;
            单例<Data>.Instance.战争 = 数据.战争;
            单例<Data>.Instance.战后队伍 = 数据.战后队伍;
            单例<Data>.Instance.流浪剑客 = 数据.流浪剑客;
            单例<Data>.Instance.夜刃组织 = 数据.夜刃组织;
            单例<Data>.Instance.八大豪侠 = 数据.八大豪侠;
            单例<Data>.Instance.七剑 = 数据.七剑;
            单例<Data>.Instance.夜刃分队 = 数据.夜刃分队;
            单例<Data>.Instance.老兵团 = 数据.老兵团;
        }
    }

    public void delGame(int i)
    {
        if (File.Exists(存档xml路径))
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(存档xml路径);
            XmlNodeList 列表 = xml.SelectSingleNode("数据").ChildNodes;
            // Only the summary is reset. The slot's binary file stays on disk until the next
            // SaveGame to that slot overwrites it.
            列表[i].InnerText = "0";
            列表[i].Attributes["dj"].Value = "0";
            列表[i].Attributes["pf"].Value = "0";
            列表[i].Attributes["bs"].Value = "0";
            xml.Save(存档xml路径);
        }
    }

    public void 获取存档()
    {
        XmlDocument xml = new XmlDocument();

        if (!Directory.Exists(存档目录))
        {
            Directory.CreateDirectory(存档目录);
        }

        // On first run this builds a 数据 root with three 存档 entries, all zeros, so a fresh summary
        // has three empty slots.
        if (!File.Exists(存档xml路径))
        {
            XmlElement 根 = xml.CreateElement("数据");
            for (int i = 0; i < 3; i++)
            {
                XmlElement 元素 = xml.CreateElement("存档");
                元素.SetAttribute("dj", "0");
                元素.SetAttribute("pf", "0");
                元素.SetAttribute("bs", "0");
                元素.InnerText = "0";
                根.AppendChild(元素);
                xml.AppendChild(根);
            }
            xml.Save(存档xml路径);
        }

        xml.Load(存档xml路径);
        存档 = xml.SelectSingleNode("数据").ChildNodes;
    }

    [Serializable]
    class Cd
    {
        public 玩家 玩家;
        public Dictionary<int, 国家> 国家列表;
        public Dictionary<string, 岛屿> 岛屿列表;
        public List<国家> 国家;
        public List<岛屿> 岛屿;
        public List<岛屿> 小岛;
        public List<岛屿> 中岛;
        public List<岛屿> 大岛;
        public List<岛屿> 野岛;
        public List<战争> 战争;
        public List<队伍> 战后队伍;
        public bool 流浪剑客;
        public bool 夜刃组织;
        public bool 八大豪侠;
        public bool 七剑;
        public bool 夜刃分队;
        public bool 老兵团;
    }

    /// <summary>
    /// Restricts which types BinaryFormatter may create while reading a slot file. Any type that
    /// cannot be resolved or is not allowed aborts the read with a SerializationException.
    /// </summary>
    sealed class 存档类型限制 : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the type by its assembly-qualified name. A type that cannot be loaded gives
            // null and is rejected.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !允许(type))
            {
                throw new SerializationException("存档中含有不允许的类型：" + typeName);
            }
            return type;
        }

        /// <summary>
        /// Checks arrays by their element type, and closed generics by each argument and then by
        /// their open definition. Example: for Dictionary&lt;int, 国家&gt;, int passes as a primitive
        /// and 国家 passes if it lies in Save's assembly. Dictionary&lt;,&gt; then passes through the
        /// System.Collections.Generic namespace rule.
        /// </summary>
        static bool 允许(Type type)
        {
            if (type.IsArray)
            {
                return 允许(type.GetElementType());
            }

            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                foreach (Type 参数 in type.GetGenericArguments())
                {
                    if (!允许(参数))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }

            // Any type from the game's own assembly is allowed.
            if (type.Assembly == typeof(Save).Assembly)
            {
                return true;
            }

            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(Nullable<>))
            {
                return true;
            }

            // UnityEngine value types such as Vector3 are allowed; UnityEngine classes are not.
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                return true;
            }

            return type.Namespace == "System.Collections.Generic";
        }
    }
}
