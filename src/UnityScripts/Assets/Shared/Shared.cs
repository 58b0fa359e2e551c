/// <summary>
/// Defines item flags as combinable bits, plus attack, weight and adrenaline categories.
/// </summary>
public enum ItemFlag
{
    NoFlags = 0,
    Throw = 1,
    Pickup = 2,
    MeleeWeapon = 4,
    SmashAble = 8,
    Destroyable = 16,
	/// <summary>
	/// Exploding sets both the Throw and Destroyable bits, so its value is 17.
	/// </summary>
	Exploding = Throw | Destroyable,
}

public enum AttackType
{
	Punch,
	Throw
}

public enum WeightGroup
{
	Light,
	Medium,
	Heavy,
	None
}

public enum AdrenalineLevel
{
	Level1,
	Level2,
	Level3
}
