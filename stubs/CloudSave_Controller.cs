// Stand-in for the cloud-save sign-in controller: never logging in.
public class CloudSave_Controller {
	public static CloudSave_Controller Instance = new CloudSave_Controller();

	public virtual bool IsLoggingIn () { return false; }
}
