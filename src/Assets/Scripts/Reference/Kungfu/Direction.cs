/*
 * Four directions stored as angles in degrees, counterclockwise from right.
 */
namespace VelsaRel
{
	public enum Direction
	{
		RIGHT = 0,
		LEFT = 180,
		UP = 90,
		DOWN = 270,
	}
}
