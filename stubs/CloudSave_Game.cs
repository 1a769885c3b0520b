// Stand-in for the cloud-save service: cloud saves are not enabled.
public static class CloudSave_Game {
	public static bool IsCloudEnabled () { return false; }
}
