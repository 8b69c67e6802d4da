// Stand-ins for the Standard Assets pieces the scripts use: the tilt input and the aeroplane's score board.
// Nothing here flies the plane, so velocity and altitude keep what they were given.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class TiltInput : MonoBehaviour
	{
		public float centreAngleOffset;
	}
}

namespace UnityStandardAssets.Vehicles.Aeroplane
{
	public class AeroplaneController : MonoBehaviour
	{
		public static ScoreBoard scoreBoard = new ScoreBoard ();

		public class ScoreBoard
		{
			public int localScore, totalScore;
			public string message;
			public float velocity, altitude;
		}
	}
}
