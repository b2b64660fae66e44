/// <summary>
/// The built-in actions. Ability numbers below their count mean these; higher numbers point into a
/// mod's abilities.
/// </summary>
public enum ChosenAction { Shoot, Reload, Overwatch, Defend, Hide, ThrowGrenade, Heal, Charge, Scan, MeleeAttack }
