// Stand-in for the cloud-save service's settings: the name of its scene.
public static class CloudSave_Config {
	public static string cloudSaveSceneName = "CloudSave";
}
