/// <summary>
/// The upgradable stats, in the order of the upgrade buttons (UpgradeBox casts 0 to 3).
/// </summary>
public enum StatType
{
	health,
	energy,
	hunger,
	water
}
