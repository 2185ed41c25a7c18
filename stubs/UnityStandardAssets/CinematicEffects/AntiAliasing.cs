// Stands in for the standard assets' cinematic AntiAliasing camera effect: only switched on and off; nothing is smoothed.
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
	public class AntiAliasing : MonoBehaviour
	{
	}
}
