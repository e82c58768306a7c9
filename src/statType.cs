/// <summary>
/// Ways a stat value is applied; the values run from 0 to 3 in declared order.
/// </summary>
public enum statType {
	normal,substitutive,additive,multiplicative
}
