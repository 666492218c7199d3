/*
 * Holds shop entries and loads them lazily from an XML data asset. GetShopData answers from the
 * dictionary first. On a miss, it parses the whole ShopData document into the dictionary and
 * checks again, returning null if the ID is still absent. LoadLevelData builds one ShopData per
 * matching element under the root, reading it from attributes of the same names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Record for one shop entry, filled from XML attributes with matching names.
/// </summary>
public class ShopData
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

    private int shopType;

    public int ShopType
    {
        get { return shopType; }
        set { shopType = value; }
    }

    private int goodNum;

    public int GoodNum
    {
        get { return goodNum; }
        set { goodNum = value; }
    }

    private float price;

    public float Price
    {
        get { return price; }
        set { price = value; }
    }

    private string iap;

    public string Iap
    {
        get { return iap; }
        set { iap = value; }
    }
}

public class ShopDataManager
{
    public Dictionary<int, ShopData> m_ShopDataDic = new Dictionary<int, ShopData>();

    /// <summary>
    /// Only stage 1 has a table; any other stage returns null.
    /// </summary>
    public ShopData GetData(int stage,int id)
    {
        switch (stage)
        {
            case 1:
                return GetShopData(id);
            default:
                break;
        }
        return null;
    }


    public ShopData GetShopData(int id)
    {
        ShopData data = null;
        // A miss reparses the whole document, so every lookup of an unknown ID repeats the load.
        if (!m_ShopDataDic.TryGetValue(id, out data))
        {
            LoadLevelData("ShopData", "ShopDatas", "ShopData", m_ShopDataDic);
            return m_ShopDataDic.ContainsKey(id) ? m_ShopDataDic[id] : null;
        }
        else
        {
            return data;
        }
    }

    public void LoadLevelData(string documentName, string rootNodeName, string elementName, Dictionary<int, ShopData> dic)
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
                    ShopData t = new ShopData();

                    t.ID = int.Parse(Data.GetAttribute("ID"));
                    t.PrefabName = Data.GetAttribute("PrefabName");
                    t.ShopType = int.Parse(Data.GetAttribute("ShopType"));
                    t.GoodNum = int.Parse(Data.GetAttribute("GoodNum"));
                    // Price is parsed with the invariant culture, so "1.99" reads as 1.99 whatever
                    // the device locale.
                    t.Price = float.Parse(Data.GetAttribute("Price"), CultureInfo.InvariantCulture);
                    t.Iap = Data.GetAttribute("Iap");

                    // For duplicate IDs the first element is kept. A reload therefore leaves
                    // existing entries unchanged.
                    if (!dic.ContainsKey(t.ID))
                    {
                        dic.Add(t.ID, t);
                    }
                }
            }
        }
    }
}
