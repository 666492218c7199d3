/*
 * Defines the skin record and two managers with the same logic. RopeDataManager reads the RopeData
 * document, using RopeDatas as root and RopeData as element name. SkinDataManager reads the
 * SkinData document, using SkinDatas and SkinData. Both build SkinData records. A lookup checks
 * the dictionary first. On a miss, it parses the whole document into the dictionary and checks
 * once more, returning null if the ID is still missing. Stage 1 is the only stage that resolves.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Record for one rope or skin entry, built from XML attributes with matching names.
/// </summary>
public class SkinData
{

    private int id;

    public int ID
    {
        get { return id; }
        set { id = value; }
    }

    private string prefabName;

    public string PrefabName
    {
        get { return prefabName; }
        set { prefabName = value; }
    }



    private int skinType;

    public int SkinType
    {
        get { return skinType; }
        set { skinType = value; }
    }

    private int unlockDiamondNum;

    public int UnlockDiamondNum
    {
        get { return unlockDiamondNum; }
        set { unlockDiamondNum = value; }
    }
}

public class RopeDataManager
{
    /// <summary>
    /// Keyed by ID and empty at start, so the first lookup always triggers a load.
    /// </summary>
    public Dictionary<int, SkinData> m_SkinDataDic = new Dictionary<int, SkinData>();

    public SkinData GetData(int stage, int id)
    {
        switch (stage)
        {
            case 1:
                return GetSkinData(id);
            default:
                break;
        }
        return null;
    }


    public SkinData GetSkinData(int id)
    {
        SkinData data = null;
        // Each miss reparses the whole document before the second check.
        if (!m_SkinDataDic.TryGetValue(id, out data))
        {
            LoadLevelData("RopeData", "RopeDatas", "RopeData", m_SkinDataDic);
            return m_SkinDataDic.ContainsKey(id) ? m_SkinDataDic[id] : null;
        }
        else
        {
            return data;
        }
    }

    public void LoadLevelData(string documentName, string rootNodeName, string elementName, Dictionary<int, SkinData> dic)
    {
        string xmlText = ResourcesManager.Instance.GetDataAsset(documentName).text;

        XmlDocument xml = new XmlDocument();
        // With a null resolver, the parser does not fetch external resources such as DTDs.
        xml.XmlResolver = null;
        xml.LoadXml(xmlText);
        XmlNode root = xml.SelectSingleNode(rootNodeName);
        XmlNodeList DataList = root.ChildNodes;
        if (DataList != null && DataList.Count > 0)
        {
            foreach (XmlNode Item in DataList)
            {
                XmlElement Data = Item as XmlElement;
                if (Data.Name.Equals(elementName))
                {
                    SkinData t = new SkinData();

                    t.ID = int.Parse(Data.GetAttribute("ID"));
                    t.PrefabName = Data.GetAttribute("PrefabName");
                    // These two attributes must hold integer text. A missing attribute comes back
                    // as an empty string, and int.Parse throws on it, which stops the load
                    // partway.
                    t.UnlockDiamondNum = int.Parse(Data.GetAttribute("UnlockDiamondNum"));
                    t.SkinType = int.Parse(Data.GetAttribute("SkinType"));

                    // For duplicate IDs the first element is kept, so repeated loads leave earlier
                    // entries unchanged.
                    if (!dic.ContainsKey(t.ID))
                    {
                        dic.Add(t.ID, t);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Works like RopeDataManager, but on its own dictionary and the SkinData document, so a rope and a
/// skin can share an ID without clashing.
/// </summary>
public class SkinDataManager {

    public Dictionary<int, SkinData> m_SkinDataDic = new Dictionary<int, SkinData>();

    public SkinData GetData(int stage, int id)
    {
        switch (stage)
        {
            case 1:
                return GetSkinData(id);
            default:
                break;
        }
        return null;
    }


    public SkinData GetSkinData(int id)
    {
        SkinData data = null;
        if (!m_SkinDataDic.TryGetValue(id, out data))
        {
            // Loads from the SkinData asset, using root SkinDatas and element name SkinData.
            LoadLevelData("SkinData", "SkinDatas", "SkinData", m_SkinDataDic);
            return m_SkinDataDic.ContainsKey(id) ? m_SkinDataDic[id] : null;
        }
        else
        {
            return data;
        }
    }

    public void LoadLevelData(string documentName, string rootNodeName, string elementName, Dictionary<int, SkinData> dic)
    {
        string xmlText = ResourcesManager.Instance.GetDataAsset(documentName).text;

        XmlDocument xml = new XmlDocument();
        // With a null resolver, the parser does not fetch external resources such as DTDs.
        xml.XmlResolver = null;
        xml.LoadXml(xmlText);
        XmlNode root = xml.SelectSingleNode(rootNodeName);
        XmlNodeList DataList = root.ChildNodes;
        if (DataList != null && DataList.Count > 0)
        {
            foreach (XmlNode Item in DataList)
            {
                XmlElement Data = Item as XmlElement;
                if (Data.Name.Equals(elementName))
                {
                    SkinData t = new SkinData();

                    t.ID = int.Parse(Data.GetAttribute("ID"));
                    t.PrefabName = Data.GetAttribute("PrefabName");
                    t.UnlockDiamondNum = int.Parse(Data.GetAttribute("UnlockDiamondNum"));
                    t.SkinType = int.Parse(Data.GetAttribute("SkinType"));

                    // For duplicate IDs the first element is kept and later ones are skipped.
                    if (!dic.ContainsKey(t.ID))
                    {
                        dic.Add(t.ID, t);
                    }
                }
            }
        }
    }
}
