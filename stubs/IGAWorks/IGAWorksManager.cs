// Stand-in for the IGAWorks analytics plug-in: prints each event.
using System;

public class IGAWorksManager : Singleton<IGAWorksManager>
{
	public void FirstTimeExperience(string name) { Console.WriteLine("[analytics] first time experience " + name); }

	public void Retention(string name) { Console.WriteLine("[analytics] retention " + name); }

	public void StartSession() { Console.WriteLine("[analytics] session started"); }

	public void EndSession() { Console.WriteLine("[analytics] session ended"); }
}
