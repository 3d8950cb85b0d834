/*
 * Anchor positions: none, four corners, and middle top or bottom.
 */
using UnityEngine;

namespace SelleLix{
	public enum Alignment {None, LeftTop, RightTop, LeftBot, RightBot, MiddleTop, MiddleBot};
}
