/*
 * Turns the DigitalInput axes into -1, 0 or 1 with a 0.25 dead zone.
 */
using UnityEngine;
using DigitalControls;

namespace VelsaRel
{
	public class KungfuInput
	{
		public static int Axis(float rawAxis)
		{
			// For example 0.3 gives 1, -0.2 gives 0, and -0.8 gives -1.
			if (Mathf.Abs(rawAxis) < 0.25f)
				return 0;
			else if (rawAxis > 0)
				return 1;
			else
				return -1;
		}

		public static int Horizontal
		{
			get { return Axis(DigitalInput.GetAxis( "Horizontal" )); }
		}

		public static int Vertical
		{
			get { return Axis(DigitalInput.GetAxis( "Vertical" )); }
		}
	}
}
