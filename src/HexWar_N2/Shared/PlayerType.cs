/*
 * A fixed table of six player kinds looked up by PlayerStatus. Each has a name, a unit bonus, four
 * Max thresholds, an AI flag and an icon name built from the status.
 */
namespace HexWar_N2.Shared
{
	public class PlayerType
	{
		/// <summary>
		/// Order must match the PlayerStatus enum, because get indexes by its integer value.
		/// </summary>
		private static PlayerType[] types = new[]{
			new PlayerType("Human",PlayerStatus.Human,1,78,81,86,90,false),
			new PlayerType("Computer Easy",PlayerStatus.ComputerEasy,0.5,88,90,92,95,true),
			new PlayerType("Computer Normal",PlayerStatus.ComputerNormal,1,78,81,86,90,true),
			new PlayerType("Computer Hard",PlayerStatus.ComputerHard,1.5,69,74,80,86,true),
			new PlayerType("Empty",PlayerStatus.Empty,1,78,81,86,90,false),
			new PlayerType("Human Online",PlayerStatus.HumanOnline,1,78,81,86,90,false)
		};

		public static PlayerType get(PlayerStatus status)
		{
			return types[(int)status];
		}

		public string name;
		public PlayerStatus status;
		public double UnitBonus = 1.0;
		public int GoldMax = 77;
		public int SilverMax = 81;
		public int BronzeMax = 85;
		public int NormMax = 90;
		public bool isAI;
		public string iconSrc;

		private PlayerType(string name, PlayerStatus status, double UnitBonus, int GoldMax, int SilverMax, int BronzeMax, int NormMax, bool isAI)
		{
			this.name = name;
			this.status = status;
			this.UnitBonus = UnitBonus;
			this.GoldMax = GoldMax;
			this.SilverMax = SilverMax;
			this.BronzeMax = BronzeMax;
			this.NormMax = NormMax;
			this.isAI = isAI;
			// Example: ComputerHard gives "ComputerHard.png".
			this.iconSrc = CocosHelper.GetImageSource(status.ToString());
		}

		public enum PlayerStatus { Human, ComputerEasy, ComputerNormal, ComputerHard, Empty, HumanOnline };
	}
}
