// Stands in for the input package's Joystick (a gamepad): connected by the host; vibration levels are stored only.
namespace Rewired
{
	public sealed class Joystick : ControllerWithAxes
	{
		private readonly float[] motorLevels = new float[2];

		internal Joystick(int id, string name)
			: base(id, name, ControllerType.Joystick)
		{
		}

		/// <summary>
		/// Both values are fixed in this stub: every joystick reports vibration support and two
		/// motors, whereas the input package reports what the connected device actually has.
		/// </summary>
		public bool supportsVibration { get { return true; } }
		public int vibrationMotorCount { get { return motorLevels.Length; } }

		public float vibrationLeftMotor
		{
			get { return motorLevels[0]; }
			set { SetVibration(0, value); }
		}

		public float vibrationRightMotor
		{
			get { return motorLevels[1]; }
			set { SetVibration(1, value); }
		}

		public float GetVibration(int motorIndex)
		{
			return motorIndex >= 0 && motorIndex < motorLevels.Length ? motorLevels[motorIndex] : 0f;
		}

		public void SetVibration(int motorIndex, float motorLevel)
		{
			if (motorIndex >= 0 && motorIndex < motorLevels.Length)
			{
				motorLevels[motorIndex] = UnityEngine.Mathf.Clamp01(motorLevel);
			}
		}

		/// <summary>The duration is not timed here: the level stays until changed or stopped.</summary>
		public void SetVibration(int motorIndex, float motorLevel, float duration)
		{
			SetVibration(motorIndex, motorLevel);
		}

		public void SetVibration(int motorIndex, float motorLevel, bool stopOtherMotors)
		{
			if (stopOtherMotors)
			{
				StopVibration();
			}
			SetVibration(motorIndex, motorLevel);
		}

		public void SetVibration(float leftMotorLevel, float rightMotorLevel)
		{
			SetVibration(0, leftMotorLevel);
			SetVibration(1, rightMotorLevel);
		}

		public void StopVibration()
		{
			for (int i = 0; i < motorLevels.Length; i++)
			{
				motorLevels[i] = 0f;
			}
		}
	}
}
