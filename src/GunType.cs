/// <summary>
/// Names a weapon's kind; Scene sets each Weapon's gunType from it.
/// </summary>
public enum GunType
{
    automate,
    heavy,
    shootgun,
    reloadable,
    lavagun
}
