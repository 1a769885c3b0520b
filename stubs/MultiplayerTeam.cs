// Stand-in for the network game service's teams.
public enum MultiplayerTeam { TeamA, TeamB }
