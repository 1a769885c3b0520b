/// <summary>
/// Ways a leaderboard request fails: no signed-in account, or a failed request.
/// </summary>
public enum MultiplayerWWWErrorCode { NotLoggedIn, RequestFailed }
