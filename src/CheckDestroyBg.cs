/*
 * Destroys each background piece that enters this trigger. If the piece is the last one left in
 * its parent group, it also stops that group's movement through GenerateBg. The parent's name
 * picks the group index. The child count is read before Destroy is called, so a count of 1 means
 * the entering piece is the only child left.
 */
using UnityEngine;

public class CheckDestroyBg : MonoBehaviour
{

	void Start ()
    {
	    
	}
	
	void Update ()
    {
	
	}

    void OnTriggerEnter(Collider other)
    {
        int num = other.transform.parent.childCount;

        switch (other.transform.parent.name)
        {
            case "Speed1":
                if (num == 1)
                {
                    GenerateBg.Instance.EveryBgTypeMoveStateControl(1, false);
                }
                break;
            case "Speed2":
                if (num == 1)
                {
                    GenerateBg.Instance.EveryBgTypeMoveStateControl(2, false);
                }
                break;
            case "Speed3":
                if (num == 1)
                {
                    GenerateBg.Instance.EveryBgTypeMoveStateControl(3,false);
                }
                break;
            case "Speed4":
                // Speed4 tests for two children, not one. On a match it stops groups 5 and 4,
                // moves the scene effect from 4 to 5, and returns early, so this piece is not
                // destroyed.
                if (num == 2)
                {
                    GenerateBg.Instance.EveryBgTypeMoveStateControl(5, false);
                    GenerateBg.Instance.EveryBgTypeMoveStateControl(4, false);
                    GameController.Instance.ChangeSceneEffect(4, false);
                    GameController.Instance.ChangeSceneEffect(5, true);
                    return;
                }
                break;
            case "Speed5":
                if (num == 1)
                {
                    GenerateBg.Instance.EveryBgTypeMoveStateControl(5, false);
                }
                break;
        }
        // Runs for every other case, including parent names not listed. The Speed4 early return is
        // the only path that skips it.
        Destroy(other.gameObject);


    }


}
