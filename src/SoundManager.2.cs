/// <summary>
/// Values start at 1; any lookup keyed on them must match these numbers.
/// </summary>
public enum E_SFX_Single { Tap = 1, Charge, GameOver }

public enum E_SFX_Seqence { Run = 1, Scream = 3 }

public enum E_SfxRandomType { Eat = 1, Eat2 }
