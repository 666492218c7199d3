/*
 * Loads assets from Unity Resources folders through one shared, lazily created instance. Each
 * getter joins a fixed folder with the requested name and loads the asset as the requested type.
 * If the load gives null, the getter logs the path and returns null, so callers must check the
 * result. preLoadTexture loads the textures under Tex and discards the returned array.
 */
using UnityEngine;
using DG.Tweening;
public class ResourcesManager{

    static ResourcesManager s_Instance ;
    string freeTexPath = "Tex";                   
    string levelTexPath = "Tex";                  
    string dataPath = "Config";
    string toolLineEffectPath = "Prefab/effectPrefab";
    string musicPath = "Prefab/MusicPrefab";
    public int id
    {
        get;
        set;
    }

    public static ResourcesManager Instance
    {
        get
        {
            // Created on first access; this is a plain class, not a MonoBehaviour, so it needs no
            // scene object.
            if (s_Instance == null)
            {
                s_Instance = new ResourcesManager();
            }
            return s_Instance;
        }
    }


    public void preLoadTexture()
    {
        GetFreeTextures();
    }


    public Object[] GetFreeTextures()
    {
        string path = freeTexPath;
        // LoadAll takes a folder path; every Texture found there comes back in one array.
        Object[] go = Resources.LoadAll(path, typeof(Texture));
        if (go == null)
        {
            Debug.LogError("资源加载错误：" + path);
            return null;
        }
        return go;
    }

    public Texture GetTex(string targetPath)
    {
        // A request for "bg" loads "Tex/bg"; Resources paths leave out the file extension.
        string path = levelTexPath + "/" + targetPath;
        Texture go = Resources.Load(path, typeof(Texture)) as Texture;
        if (go == null)
        {
            Debug.LogError("资源加载错误：" + path);
            return null;
        }
        return go;
    }

    public TextAsset GetDataAsset(string dataName)
    {
        return LoadDataAsset(dataPath, dataName);
    }

    public TextAsset LoadDataAsset(string panelPath, string panelName)
    {
        string path = panelPath + "/" + panelName;
        // The as-cast gives null if the asset is missing or of another type, and that null is then
        // logged.
        TextAsset data = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (data == null)
        {
            Debug.LogError("加载资源没成功，请检查路径：" + path);
            return null;
        }
        return data;
    }

    public GameObject GetTEffectPrefab(string targetPath)
    {
        string path = toolLineEffectPath + "/" + targetPath;
        // Prefabs are returned without being instantiated; the caller creates the instances.
        GameObject onePrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        if (onePrefab == null)
        {
            Debug.LogError("资源加载错误：" + path);
            return null;
        }
        return onePrefab;
    }

    public AudioClip GetMusicPrefab(string targetPath)
    {
        string path = musicPath + "/" + targetPath;
        AudioClip musicPre = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        if (musicPre == null)
        {
            Debug.LogError("资源加载错误：" + path);
            return null;
        }
        return musicPre;
    }
}
