/*
 * Reports a tall screen: 1125×2436 gives true, 750×1334 false.
 */
using UnityEngine;

public class CameraController
{
	public bool IsX { get { return Screen.height >= Screen.width * 2; } }
}
