/*
 * Global mutable options and shared state read across the game. For example, BattleCalc reads
 * isNoLuckMode and MyAi reads isCapital.
 */
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
	public class GameHelper
	{
		/// <summary>
		/// The same 480×800 logical size that HexGameContainer fits to.
		/// </summary>
		public const int GLOBAL_WIDTH = 480;
		public const int GLOBAL_HEIGHT = 800;
		public static iMyDeviceHelper myDeviceHelper;

		//Options:
		public static bool isEditorMode = false;
		public static bool isPaidVersion = false;
		public static bool isSymetrical = true;
		public static bool isDarkness = true;
		public static bool isShowStats = true;
		public static bool isNoLuckMode = false;
		public static bool isGainFixed = false;
		public static bool isMax99 = false;
		public static bool isFogOfWar = false;
		public static bool isMenuOnTop = true;
		public static bool isCapital = false;
		public static bool dontRecenterAI = false;
		public static bool dontRecenterAtAll = false;
		public static bool isConfirmEndTurn = false;

		public static int MapSize = 1;
		public static int MyGameBg = 0;
		public static float AnimationDuration = 0.5f;

		/// <summary>
		/// Stays null until some code assigns a map.
		/// </summary>
		public static SavedMap map = null;
	}
}
