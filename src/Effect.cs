/// <summary>
/// A timed effect of an ability or a weapon. A struct, so an item that never had one still saves a
/// blank effect.
/// </summary>
public struct Effect
{
    public string name;
    public int duration;
    public int healOnTurn;
    public int damageOnTurn;
    public int armorAdd;
    public int speedAdd;
    public int damageAdd;
    public int accuracyAdd;
    public int dodgeAdd;
    public bool stun;
    public bool invincibility;
    public bool oneAtATime;
    public bool removedWithDamage;
}
