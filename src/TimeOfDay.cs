/// <summary>
/// Numbers the three day periods 0, 1 and 2 in order, so each value holds exactly one period.
/// </summary>
public enum TimeOfDay
{
	Morning,
	Noon,
	Evening
}
