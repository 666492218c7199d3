/*
 * Turns scene effects on and off when a collider enters this object's trigger, choosing the action
 * from the other object's name. Each name from sky_2 to sky_8 switches one effect index on or off
 * on the GameController singleton. sky_9 switches two indices. sky_1 and any name not listed do
 * nothing.
 */
using UnityEngine;
using PrinoDex.Utilities;

public class CheckBgPos : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
	    
	}

    void OnTriggerEnter(Collider other)
    {
        switch (other.name)
        {
            // sky_1 matches but does nothing.
            case "sky_1":
                break;
            case "sky_2":
                GameController.Instance.ChangeSceneEffect(1,true);
                break;
            case "sky_3":
                GameController.Instance.ChangeSceneEffect(1, false);
                break;
            case "sky_4":
                GameController.Instance.ChangeSceneEffect(2, true);
                break;
            case "sky_5":
                GameController.Instance.ChangeSceneEffect(2, false);
                break;
            case "sky_6":
                GameController.Instance.ChangeSceneEffect(3, true);
                break;
            case "sky_7":
                GameController.Instance.ChangeSceneEffect(3, false);
                break;
            case "sky_8":
                GameController.Instance.ChangeSceneEffect(4,true);
                break;
            case "sky_9":
                GameController.Instance.ChangeSceneEffect(4,false);
                // In one step this turns effect 4 off and then effect 5 on, in that order.
                GameController.Instance.ChangeSceneEffect(5, true);
                break;


        }

    }

}
