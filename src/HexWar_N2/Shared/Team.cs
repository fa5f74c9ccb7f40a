using CocosSharp;
using System;

namespace HexWar_N2.Shared
{
	/// <summary>
	/// The four seats, the neutral tiles (GRAY) and the inaccessible ones (BLACK).
	/// </summary>
	public class Team
	{
		public static Team BLUE = new Team(1, "Blue", new CCColor3B(40, 90, 230), PlayerType.PlayerStatus.Human);
		public static Team RED = new Team(2, "Red", new CCColor3B(220, 40, 40), PlayerType.PlayerStatus.ComputerNormal);
		public static Team ORANGE = new Team(3, "Orange", new CCColor3B(240, 140, 20), PlayerType.PlayerStatus.Empty);
		public static Team GREEN = new Team(4, "Green", new CCColor3B(40, 170, 60), PlayerType.PlayerStatus.Empty);
		public static Team GRAY = new Team(-1, "Gray", CCColor3B.Gray, PlayerType.PlayerStatus.Empty) { priority = 0 };
		public static Team BLACK = new Team(-2, "Black", CCColor3B.Black, PlayerType.PlayerStatus.Empty) { priority = -1 };

		public static Team get(int id)
		{
			foreach (var team in new[] { BLUE, RED, ORANGE, GREEN, GRAY, BLACK })
			{
				if (team.id == id)
				{
					return team;
				}
			}
			return null;
		}

		public static int getPlayerCount()
		{
			return TeamStuff.CountPlayers();
		}

		public int id;
		public string name;
		public PlayerType status;
		public int total;
		/// <summary>
		/// The AI attacks teams of a higher priority first: the seats before the neutral tiles.
		/// </summary>
		public int priority = 1;
		public CCColor3B normalFill;
		public CCColor3B lightFill;

		public Tile Capital;

		private Team(int id, string name, CCColor3B fill, PlayerType.PlayerStatus status)
		{
			this.id = id;
			this.name = name;
			this.status = PlayerType.get(status);
			setFill(fill);
		}

		public void setStatus(PlayerType.PlayerStatus s)
		{
			status = PlayerType.get(s);
		}

		private void setFill(CCColor3B fill)
		{
			normalFill = fill;
			// The selected look: halfway to white.
			lightFill = new CCColor3B((byte)((fill.R + 255) / 2), (byte)((fill.G + 255) / 2), (byte)((fill.B + 255) / 2));
		}

		/// <summary>
		/// Reads a colour written by SaveColor; an empty string keeps the default.
		/// </summary>
		public void SetColor(string color)
		{
			if (string.IsNullOrEmpty(color))
			{
				return;
			}
			string[] rgb = color.Split(',');
			setFill(new CCColor3B(byte.Parse(rgb[0]), byte.Parse(rgb[1]), byte.Parse(rgb[2])));
		}

		public string SaveColor()
		{
			return normalFill.R + "," + normalFill.G + "," + normalFill.B;
		}
	}
}
