// Leaderboard score types: one per game type (eMultiGameType's numbers), then the total over all games.
public enum MultiplayerScoreType { PvP, PvE, Total }
