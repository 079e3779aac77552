// Stand-in for the iTween animation package: ValueTo tweens a Vector2 from one value to another
// over a time and sends each value to the target's onupdate method every frame.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector2 _from;
	private Vector2 _to;
	private float _time;
	private float _elapsed;
	private string _onUpdate;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._from = (Vector2)args["from"];
		tween._to = (Vector2)args["to"];
		tween._time = (float)args["time"];
		tween._onUpdate = (string)args["onupdate"];
	}

	private void Update()
	{
		_elapsed += Time.deltaTime;
		gameObject.SendMessage(_onUpdate, Vector2.Lerp(_from, _to, _elapsed / _time));
		if (_elapsed >= _time) Destroy(this);
	}
}
