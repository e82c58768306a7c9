/// <summary>
/// Perk modes, declared oneShot, permanent and timed, with values 0 to 2.
/// </summary>
public enum perkMode {
	oneShot,permanent,timed
}
