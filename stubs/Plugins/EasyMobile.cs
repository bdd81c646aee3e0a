// Stand-in for the EasyMobile plug-in: its namespace, so `using EasyMobile;` resolves (with one empty type), and the touch
// joystick, whose thumb position the host sets as a player's thumb would.
using UnityEngine;

namespace EasyMobile
{
	// A namespace is only seen from another assembly through a type in it.
	public static class StandIn { }
}

public class EasyMobileJoystick : MonoBehaviour
{
	public Vector2 position;
}
