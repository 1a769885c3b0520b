// Stand-in for the sign-in session: the signed-in account, 0 for none (tests and the host's `set` give one).
public static class CloudSave_UserSession {
	public static int logged_account_id = 0;
}
