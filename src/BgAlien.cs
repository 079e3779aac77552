/*
 * Each public method fires one named event on the assigned PlayMaker state machine, and does
 * nothing while fsm is unassigned.
 */
using UnityEngine;

public class BgAlien : MonoBehaviour {

	public PlayMakerFSM fsm;

    public void RunEffectO(){
        if (fsm != null)
        {
            fsm.Fsm.Event("runEffectO");
        }
    }

    public void RunEffectX(){
        if (fsm != null)
        {
            fsm.Fsm.Event("runEffectX");
        }
    }

}
