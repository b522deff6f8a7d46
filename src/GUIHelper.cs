/*
 * Hands out a new, increasing window ID on each call, starting at 1340.
 */
using UnityEngine;

public class GUIHelper {
	static int m_WinIDCounter = 1340;
	public static int GetFreeWindowID() { return m_WinIDCounter++; }
}
