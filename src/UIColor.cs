/*
 * Fixed opaque colours that the scripts set and the tests compare by value.
 */
using UnityEngine;

public class UIColor
{
	public Color BLACK = new Color(0, 0, 0);
	public Color MAZENTA = new Color(1, 0, 1);
	public Color ORANGE = new Color(1, 0.5f, 0);
	public Color HARD = new Color(0.9f, 0.1f, 0.2f);
	public Color ZEN = new Color(0.2f, 0.7f, 0.5f);
}
