/*
 * Keeps score, coins and the game state, holds the tool durations that BuildMove reads at start,
 * swaps player and rope skins, and toggles scene effects with their wind sounds. On death it moves
 * the player from the rope onto a drop point and stops building, and Revive restores the rope link
 * at the saved position. Setting GameState raises GameStateEvent, which is how the start sequence
 * in WaitPlayJumpAni moves the game from state 0 to state 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrinoDex.Utilities;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class GameController : MonoBehaviour
{

    public delegate void GameStateHandle(StateType type);
    public event GameStateHandle GameStateEvent;
    private static GameController instance;
    public GameObject ropeUpObj;
    public RopeRenderer ropeDownRopeRender;
    public Transform playerTrans;
    public FixedJoint playerFixedJoint;
    public GameObject connect_downRope_obj;
    public GameObject rope_clone;
    public GameObject dropPoint;
    public SkinnedMeshRenderer playerMesh;
    public List<GameObject> sceneEffectList = new List<GameObject>();

    public List<Texture> playerTexList = new List<Texture>();
    public List<Texture> ropeTexList = new List<Texture>();
    public Material ropeMater;
    public Color[] ropeColorArray = new Color[5];
    public int reviveNum = 3;
    private int score;
    private int coinNum;
    private int gameState;
    private Vector3 revivePos;
    public List<GameObject> startList = new List<GameObject>();
    public List<GameObject> gameList = new List<GameObject>();
    //道具时间

    public float dunTool_time = 8f;
    public float magnetTool_time = 8f;
    public float accele_all_time = 3f;
    public float dis_tool_door = 100f;
    public float doorTool_time = 3f;
    public GameObject ciniCamera0;
    public GameObject ciniCamera1;
    public GameObject startMask;
    //数据属性
    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }
    public int CoinNum
    {
        get
        {
            return coinNum;
        }
        set
        {
            coinNum = value;
        }
    }
    public int GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            gameState = value;
            GameStateChange(value);
        }
    }

    void Awake()
    {
        Application.targetFrameRate = 60;
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Replaces the assigned joint with the first FixedJoint on the same object, and that joint
        // is the one death and revive rewire.
        playerFixedJoint = playerFixedJoint.transform.GetComponents<FixedJoint>()[0];
        //皮肤
        ChangePlayerSkin(GameData.Instance.CurrentClothId);
        ChangeRopeSkin(GameData.Instance.CurrentRopeId);

    }
    void Update()
    {

    }
    public static GameController Instance
    {
        get
        {
            return instance;
        }
    }
    public void Death_ChangeRopeState()
    {
        // Hides the upper rope and freezes its body, then moves the drop point to the player and
        // binds the joint to it, so the player hangs from a fixed point while dead.
        ropeUpObj.GetComponent<MeshRenderer>().enabled = false;
        ropeUpObj.GetComponent<Rigidbody>().isKinematic = true;
        ropeDownRopeRender.enabled = false;
        dropPoint.transform.position = playerTrans.position;
        dropPoint.SetActive(true);
        playerFixedJoint.connectedBody = dropPoint.GetComponent<Rigidbody>();
        // Saved here and read back by Revive.
        revivePos = playerTrans.position;
        RopeClone_Control.Instance.HandleDeath();
        // Mode 3 stops the building at once.
        BuildMove.Instance.StartAndStopMove(3);
        PlayerController1.Instance.IsCanMove = false;
        PlayerController1.Instance.ConstantForceControl(false);
    }
    public void Revive()
    {
        // Setting the property fires GameStateEvent before the rope is restored.
        GameState = 1;
        ropeUpObj.GetComponent<MeshRenderer>().enabled = true;
        ropeUpObj.GetComponent<Rigidbody>().isKinematic = false;
        ropeDownRopeRender.enabled = true;
        playerTrans.transform.position = revivePos;
        playerTrans.transform.localRotation = Quaternion.Euler(0, -90, 0);
        // The player rejoins the body of the upper rope's first child.
        playerFixedJoint.connectedBody = ropeUpObj.transform.GetChild(0).GetComponent<Rigidbody>();
        dropPoint.SetActive(false);
        RopeClone_Control.Instance.HandleRevive();
        PlayerController1.Instance.ResetState();

    }
    /// <summary>
    /// Writes the fields directly, bypassing the property setters.
    /// </summary>
    public void UpdateData(int scoreTem, int coinNumTem)
    {
        score = scoreTem;
        coinNum = coinNumTem;
    }
    /// <summary>
    /// stateTem is not passed on: listeners receive only StateType.GameState and read GameState
    /// themselves. The event is invoked without a null check, so a subscriber must be attached
    /// before GameState is set.
    /// </summary>
    public void GameStateChange(int stateTem)
    {
        GameStateEvent(StateType.GameState);
    }
    public void ChangeCiniCamera1()
    {
        ciniCamera0.SetActive(false);
        ciniCamera1.SetActive(true);
        StartCoroutine(WaitPlayJumpAni());
    }
    public void ChangeSceneObjActiveState(bool isActive)
    {
        // Each start object is shown or hidden, then destroyed and its slot set to null, while the
        // matching game object gets the opposite state. gameList needs at least as many entries as
        // startList.
        for (int i = 0; i < startList.Count; i++)
        {
            startList[i].SetActive(isActive);
            Destroy(startList[i]);
            startList[i] = null;
            gameList[i].SetActive(!isActive);
        }
    }
    /// <summary>
    /// Timeline from the call: the mask fades in from 0.5 s to 1.0 s. At 1.0 s the start objects
    /// are swapped out and the mask begins a 2 s fade-out. The jump plays at 1.2 s, and at 2.9 s
    /// the magma may start and the mask is destroyed.
    /// </summary>
    IEnumerator WaitPlayJumpAni()
    {
        yield return new WaitForSeconds(0.5f);
        startMask.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        ChangeSceneObjActiveState(false);
        startMask.GetComponent<SpriteRenderer>().DOFade(0f, 2f);
        yield return new WaitForSeconds(0.2f);

        PlayerController1.Instance.PlayJumpAni();
        PlayerController1.Instance.PlayStandEffect(false);
        // Only a pass from state 0 moves the game to state 1, so a later call does not fire the
        // event again.
        if (GameState == 0)
        {
            GameState = 1;
        }
        yield return new WaitForSeconds(1.7f);
        // The magma is enabled here only when IsFirstPlayGame equals 1.
        if (GameData.Instance.IsFirstPlayGame == 1)
        {
            BuildMove.Instance.IsCanManmaMove = true;
        }
        Destroy(startMask);
    }
    //换皮肤
    public void ChangePlayerSkin(int index)
    {
        playerMesh.material.mainTexture = playerTexList[index];
    }
    public void ChangeRopeSkin(int index)
    {
        // Indices 0 to 4 use a texture with a white tint. Indices 5 and above clear the texture
        // and use a plain color, so index 7 picks ropeColorArray[2]. With five colors the highest
        // usable index is 9.
        if (index <= 4)
        {
            ropeMater.mainTexture = ropeTexList[index];
            ropeMater.color = Color.white;
        }
        else
        {
            ropeMater.mainTexture = null;
            ropeMater.color = ropeColorArray[index - 5];
        }
    }
    //场景特效变化
    public void ChangeSceneEffect(int type, bool isShowState)
    {
        // Types 1 to 3 pair with the Wind_Up sound and types 4 and 5 with Wind_Down, each toggling
        // sceneEffectList[type - 1]. Any other type does nothing.
        switch (type)
        {
            case 1:
                sceneEffectList[0].SetActive(isShowState);
                if (isShowState)
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Up, true);
                }
                else
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Up, false);
                }
                break;
            case 2:
                if (isShowState)
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Up, true);
                }
                else
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Up, false);
                }
                sceneEffectList[1].SetActive(isShowState);
                break;
            case 3:
                if (isShowState)
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Up, true);
                }
                else
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Up, false);
                }
                sceneEffectList[2].SetActive(isShowState);
                break;
            case 4:
                if (isShowState)
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Down, true);
                }
                else
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Down, false);
                }
                sceneEffectList[3].SetActive(isShowState);
                break;
            case 5:
                if (isShowState)
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Down, true);
                }
                else
                {
                    AudioManager.Instance.PlaySpecialBGM(SoundEffects.Wind_Down, false);
                }
                sceneEffectList[4].SetActive(isShowState);
                break;
        }
    }
}
