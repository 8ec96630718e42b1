/*
 * Eight directions in counterclockwise order from right, a 4-way or 8-way mode, and axis flags
 * that can be combined.
 */
using UnityEngine;

namespace DigitalControls
{
	public enum DigitDir
	{
		RIGHT = 0,
		UPRIGHT = 1,
		UP = 2,
		UPLEFT = 3,
		LEFT = 4,
		DOWNLEFT = 5,
		DOWN = 6,
		DOWNRIGHT = 7,
		TOTAL = 8
	}

	public enum DigitType
	{
		DIGIT_4WAYS = 0,
		DIGIT_8WAYS = 1
	}

	[System.FlagsAttribute]
	public enum ControlMovementDirection
	{
		Horizontal = 1,
		Vertical   = 2,
		Both       = Horizontal | Vertical
	}
}
