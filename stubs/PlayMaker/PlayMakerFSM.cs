// Stand-in for the PlayMaker visual-scripting package: an FSM runs what the scene set up for each
// event; here an event waits its effect's length, then sends a message to an object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	private Fsm _fsm;

	public Fsm Fsm { get { return _fsm ?? (_fsm = new Fsm(this)); } }
}

public class Fsm
{
	private readonly PlayMakerFSM _owner;
	private readonly Dictionary<string, KeyValuePair<float, System.Action>> _events = new Dictionary<string, KeyValuePair<float, System.Action>>();

	public Fsm(PlayMakerFSM owner) { _owner = owner; }

	public void On(string eventName, float seconds, GameObject target, string message)
	{
		_events[eventName] = new KeyValuePair<float, System.Action>(seconds, () => target.SendMessage(message));
	}

	public void Event(string eventName)
	{
		KeyValuePair<float, System.Action> action;
		if (_events.TryGetValue(eventName, out action)) _owner.StartCoroutine(Run(action.Key, action.Value));
	}

	private static IEnumerator Run(float seconds, System.Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
