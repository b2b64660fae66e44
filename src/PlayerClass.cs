/// <summary>
/// The built-in soldier classes that a weapon may be restricted to.
/// </summary>
public enum PlayerClass { Assault, Sniper, Medic, Engineer, Psionic }
