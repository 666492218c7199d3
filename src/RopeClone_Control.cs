/*
 * Holds one static instance that plays a rope effect around death. HandleDeath shows the cloned
 * rope renderer and gives effect_rigi an impulse of forceVec in its local frame. 0.5 seconds later
 * WaitRestartEffect applies the opposite impulse, and HandleRevive hides the rope renderer again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrinoDex.Utilities;

public class RopeClone_Control : MonoBehaviour
{
    public Rigidbody effect_rigi;
    public Vector3 forceVec = new Vector3(0,0,10);
    public RopeRenderer clone_rope_render;
    private static RopeClone_Control instance;
    public static RopeClone_Control Instance{ get {return instance;}}

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HandleDeath()
    {
        clone_rope_render.enabled = true;
        effect_rigi.AddRelativeForce(forceVec, ForceMode.Impulse);
        StartCoroutine(WaitRestartEffect());
    }

    IEnumerator WaitRestartEffect()
    {
        yield return new WaitForSeconds(0.5f);
        // The equal and opposite impulse, e.g. (0,0,10) then (0,0,-10), removes the momentum added
        // by HandleDeath.
        effect_rigi.AddRelativeForce(forceVec * -1, ForceMode.Impulse);
    }

    public void HandleRevive()
    {
        clone_rope_render.enabled = false;
    }
}
