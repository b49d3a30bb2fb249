// Stand-in for the XInputDotNetPure gamepad library: pads are the ones the host plugs in, and the
// last rumble sent to each pad is kept for the host to read. No device is driven.
namespace XInputDotNetPure {
	public enum PlayerIndex { One, Two, Three, Four }

	public struct GamePadState {
		public bool IsConnected { get; internal set; }
	}

	public static class GamePad {
		public static bool[] connected = new bool[4];
		public static float[] leftMotor = new float[4];
		public static float[] rightMotor = new float[4];

		public static GamePadState GetState(PlayerIndex playerIndex) {
			return new GamePadState { IsConnected = connected[(int)playerIndex] };
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotorValue, float rightMotorValue) {
			leftMotor[(int)playerIndex] = leftMotorValue;
			rightMotor[(int)playerIndex] = rightMotorValue;
		}

		internal static void Reset() {
			connected = new bool[4];
			leftMotor = new float[4];
			rightMotor = new float[4];
		}
	}
}
