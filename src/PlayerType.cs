/// <summary>
/// An enum without members, so only its zero value arises without a cast.
/// </summary>
public enum PlayerType
{
}
