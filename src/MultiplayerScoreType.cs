// Leaderboard score types: the total over all games, then one per game type.
public enum MultiplayerScoreType { Total, PvP, PvE }
