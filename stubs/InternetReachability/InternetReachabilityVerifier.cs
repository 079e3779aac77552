// Stand-in for the Internet Reachability Verifier plug-in: the status is what the host sets,
// NetVerified unless it set another. It lives across scene loads, as the plug-in singletons do.
public class InternetReachabilityVerifier : SA_Singleton<InternetReachabilityVerifier>
{
	public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }

	public Status status = Status.NetVerified;
}
