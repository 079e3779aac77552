/*
 * Hands its pool slot back 0.9 seconds after activation by calling the pool with the index it
 * received.
 */
using UnityEngine;

public class TouchTrail : MonoBehaviour
{
	private TouchTrailPool _touchTrailPool;
	private int _poolIndex = 0;
	
	//딜레이 이후에 풀 사용 종료를 해주자
	public void ActiveTouchTrail(TouchTrailPool touchTrailPool, int poolIndex)
	{
		_touchTrailPool = touchTrailPool;
		_poolIndex = poolIndex;

		Invoke("DeactiveTouchTrail", 0.9f);
	}

	private void DeactiveTouchTrail()
	{
		_touchTrailPool.UseEndedTouchTrail(_poolIndex);
	}
}
