// Stand-in for the Internet Reachability Verifier plug-in: the status is what the host sets,
// NetVerified unless it set another.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }

	private static InternetReachabilityVerifier _instance;

	public Status status = Status.NetVerified;

	public static InternetReachabilityVerifier Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("InternetReachabilityVerifier").AddComponent<InternetReachabilityVerifier>();
				DontDestroyOnLoad(_instance);
			}
			return _instance;
		}
	}
}
