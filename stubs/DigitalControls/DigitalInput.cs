// Stand-in for the joystick package's DigitalInput (outside code that can't be had here): hands on to the
// engine's keyboard axes.
using UnityEngine;

namespace DigitalControls
{
	public static class DigitalInput
	{
		public static float GetAxis(string axisName)
		{
			return Input.GetAxis(axisName);
		}
	}
}
