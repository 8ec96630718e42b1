/*
 * Converts the Direction enum into signs: ToHorizontal gives -1 for LEFT and 1 otherwise, and
 * ToVertical gives -1 for DOWN and 1 otherwise. ToAngle picks a Direction from horizontal and
 * vertical signs and returns its integer value.
 */
using UnityEngine;

namespace VelsaRel
{
	public class FacingDirection : MonoBehaviour
	{
		public static int ToHorizontal(Direction dir)
		{
			int result = 1;

			switch(dir)
			{
				case Direction.LEFT:
					result = -1;
					break;

				case Direction.RIGHT:
					result = 1;
					break;
			}

			return result;
		}

		public static int ToVertical(Direction dir)
		{
			int result = 1;

			switch(dir)
			{
				// Any value other than DOWN falls through to the UP case.
				default: // Vertical

				case Direction.UP:
					result = 1;
					break;

				case Direction.DOWN:
					result = -1;
					break;
			}

			return result;
		}

		public static int ToAngle(int hDir, int vDir)
		{
			Direction result = Direction.RIGHT;

			if (hDir < 0)
				result = Direction.LEFT;

			// The vertical sign overrides the horizontal one, for example hDir -1 with vDir 1
			// gives UP.
			if (vDir > 0)
				result = Direction.UP;

			if (vDir < 0)
				result = Direction.DOWN;

			return (int)result;
		}
	}
}
