public class TransManager
{
	// iPhone X's safe-area insets
	public float IPHONEX_TOP_POSITION = 44;
	/// <summary>
	/// The tests expect the mode tag 44 lower on a tall screen.
	/// </summary>
	public float IPHONEX_BUTTOM_POSITION = 34;
}
