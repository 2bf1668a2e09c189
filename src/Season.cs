/// <summary>
/// The four seasons a competition can take; Winter is 0, the default value.
/// </summary>
public enum Season
{
	Winter,
	Spring,
	Summer,
	Autumn
}
