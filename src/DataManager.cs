/*
 * Keeps one static instance each of the rope, skin and shop data managers for shared lookup.
 */
using UnityEngine;

public class DataManager
{
    public static RopeDataManager m_RopeDataManager = new RopeDataManager();
    public static SkinDataManager m_SkinDataManager = new SkinDataManager();

    public static ShopDataManager m_ShopDataManager = new ShopDataManager();



}
