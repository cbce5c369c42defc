/// <summary>
/// Three play modes; the tests expect each name as the mode tag's text.
/// </summary>
public enum ModeType
{
	ARCADE,
	HARD,
	ZEN
}
