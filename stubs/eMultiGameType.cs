// Stand-in for the network game service's game types.
public enum eMultiGameType { eMultiGameTypePvP, eMultiGameTypePvE }
