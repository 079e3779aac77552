// Stand-in for the maker's common server client: the server cannot be had here, so it answers from
// a pending promotion reward count the host sets (0 unless set); the list call hands it out once.
// It answers only while the network is verified.
using System;
using System.Collections;
using UnityEngine;

namespace MILELOR.Common
{
	public class Singleton<T> : global::Singleton<T> where T : MonoBehaviour
	{
	}
}

public class BWCommonServer : MILELOR.Common.Singleton<BWCommonServer>
{
	public enum ResultState { Success, Fail, Error }

	public int pendingRewardCount;

	private void Awake() { DontDestroyOnLoad(this); }

	private static bool online { get { return InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified; } }

	public IEnumerator CheckState(Action<bool> callback)
	{
		yield return null;
		Console.WriteLine("[server] state " + (online ? "ok" : "unreachable"));
		callback(online);
	}

	public IEnumerator GetRewardCheckForIGAWorks(Action<ResultState, int> callback)
	{
		yield return null;
		callback(online ? ResultState.Success : ResultState.Error, pendingRewardCount);
	}

	public IEnumerator GetRewardListForIGAWorks(Action<ResultState, int> callback)
	{
		yield return null;
		int count = pendingRewardCount;
		if (!online)
		{
			callback(ResultState.Error, 0);
			yield break;
		}
		pendingRewardCount = 0;
		Console.WriteLine("[server] reward handed out: " + count);
		callback(count > 0 ? ResultState.Success : ResultState.Fail, count);
	}
}
