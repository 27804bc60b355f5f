/*
 * Serializable kerning entry: two character codes, c0 and c1, with an amount.
 */
using UnityEngine;

[System.Serializable]
public class tk2dFontKerning
{
	public int c0;
	public int c1;
	public float amount;
}
