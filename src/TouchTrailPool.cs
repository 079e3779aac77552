using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Fixed pool of seven trail objects, created inactive in Start and handed out in rotation.
/// </summary>
public class TouchTrailPool : MonoBehaviour
{
	private const int MAX_TOUCH_TRAIL = 7;
	private const double CREATE_TERM = 0.1f;

	public GameObject root;
	public GameObject touchTrailPrefab;

	private List<GameObject> _touchTrailObjectList;
	private List<TouchTrail> _touchTrailList;
	private List<bool> _poolUseList;

	//사용한 인덱스 : 사용할 것 순환
	private int _poolUseIndex = 0;
	//총 사용하는 개수, 꽉 찼을 경우 순환하도록 하지 않기로 한다 느려짐
	private int _poolUseCount = 0;

	private long _prevCreateTime;

	private void Start()
	{
		_touchTrailObjectList = new List<GameObject>();
		_touchTrailList = new List<TouchTrail>();
		_poolUseList = new List<bool>();

		_poolUseIndex = 0;
		_poolUseCount = 0;

		_prevCreateTime = DateTime.Now.Ticks;

		for (int i = 0; i < MAX_TOUCH_TRAIL; ++i)
		{
			GameObject newObj = NGUITools.AddChild(root, touchTrailPrefab);
			
			if (newObj != null)
			{
				_touchTrailObjectList.Add(newObj);
				
				TouchTrail tt = newObj.GetComponent<TouchTrail>();
				
				_touchTrailList.Add(tt);
				
				_poolUseList.Add(false);
				
				//일단 비활성화 시키자
				NGUITools.SetActive(newObj, false);
			}
		}

	}
	
	//사용이 끝났을 때의 처리
	//리턴한 인덱스를 통해 사용이 종료된 객체에 대한 처리를 담당한다.
	public void UseEndedTouchTrail(int index)
	{
		GameObject tt = _touchTrailObjectList[index];

		//사용이 끝난 객체는 비활성화를 해준다.
		NGUITools.SetActive(tt, false);

		_poolUseList[index] = false;

		//활성화된 객체 개수
		--_poolUseCount;
	}

	//생성 처리
	public void CreateTouchTrail(Vector3 position)
	{
		//최대 개수를 초과하지 않았고 딜레이타임이 지난 경우
		long diffTicks  = DateTime.Now.Ticks - _prevCreateTime;
		TimeSpan timeSpan  = new TimeSpan(diffTicks);

		// Both a free-slot count and a minimum gap of 0.1 s between trails limit how many are
		// shown.
		if ((_poolUseCount < MAX_TOUCH_TRAIL) && (timeSpan.TotalSeconds > CREATE_TERM))
		{ 
			//생성
			//사용한 인덱스 증가
			++_poolUseCount;

			_prevCreateTime = DateTime.Now.Ticks;

			// Slots are tried in order with wrap-around, e.g. after index 6 the next is 0.
			int index = _poolUseIndex + 1;

			if (index >= MAX_TOUCH_TRAIL)
			{
				index -= MAX_TOUCH_TRAIL;
			}

			//혹시나 할 걸 대비
			bool usePool = _poolUseList[index];

			// Only the next slot is checked; if it is busy, no trail is created this time.
			if(usePool == false)
			{
				_poolUseIndex = index;

				//객체가 비활성화 되어있지 않아도 꺼내 썼음, 때문에 다시 설정해준다.
				_poolUseList[index] = true;

				GameObject touchTrailObject = _touchTrailObjectList[index];
				NGUITools.SetActive(touchTrailObject, true);
				
				//좌표 설정
				touchTrailObject.transform.localPosition = position;
				
				TouchTrail tt = _touchTrailList[index];
				
				tt.ActiveTouchTrail(this, index);
			}
		}
	}
}
