/*
 * Serializable pair of closed and open sprites for the blue box colour.
 */
using UnityEngine;

[System.Serializable]
public class BlueBox
	
{
	public Sprite closedBox;
	public Sprite OpenBox;
	
}
