using CocosSharp;
using System.Collections.Generic;

namespace HexWar_N2.Shared
{
	/// <summary>
	/// What a tile is: one shared instance a type, with its bonuses, growth and look.
	/// </summary>
	public class TileType
	{
		/// <summary>
		/// Saves store the number, so new values go at the end.
		/// </summary>
		public enum SpecialType { None, Normal, Capital, Darkness, Bronze, Silver, Gold, Defense, Attack, Spyglass };

		private static Dictionary<SpecialType, TileType> types = new Dictionary<SpecialType, TileType>
		{
			{ SpecialType.None, new TileType(SpecialType.None, "", 1, CCColor3B.Black) },
			{ SpecialType.Normal, new TileType(SpecialType.Normal, "A plain tile: +1 unit a turn", 1, CCColor3B.Black) },
			{ SpecialType.Capital, new TileType(SpecialType.Capital, "A plain tile: +1 unit a turn", 1, CCColor3B.Black) },
			{ SpecialType.Darkness, new TileType(SpecialType.Darkness, "Inaccessible", 0, CCColor3B.Black) },
			{ SpecialType.Bronze, new TileType(SpecialType.Bronze, "+2 units a turn", 2, new CCColor3B(205, 127, 50)) { priority = 1 } },
			{ SpecialType.Silver, new TileType(SpecialType.Silver, "+3 units a turn", 3, new CCColor3B(192, 192, 192)) { priority = 2 } },
			{ SpecialType.Gold, new TileType(SpecialType.Gold, "+4 units a turn", 4, new CCColor3B(255, 215, 0)) { priority = 3 } },
			{ SpecialType.Defense, new TileType(SpecialType.Defense, "Defenders count 1.5 times", 1, CCColor3B.Blue) { priority = 1, DefenseBonus = 1.5 } },
			{ SpecialType.Attack, new TileType(SpecialType.Attack, "Attacks from it count 1.25 times", 1, CCColor3B.Red) { priority = 1, AttackBonus = 1.25 } },
			{ SpecialType.Spyglass, new TileType(SpecialType.Spyglass, "Sees two tiles far in the fog", 1, CCColor3B.Magenta) { priority = 1 } },
		};

		public static TileType get(SpecialType type)
		{
			return types[type];
		}

		public SpecialType type;
		public string desc;
		public bool isActive;
		public double DefenseBonus = 1;
		public double AttackBonus = 1;
		/// <summary>
		/// The AI goes for tiles of a higher priority first; 0 for the plain ones.
		/// </summary>
		public int priority = 0;
		/// <summary>
		/// Units a tile of this type grows a turn.
		/// </summary>
		public int gain;
		public CCColor3B Stroke;

		private TileType(SpecialType type, string desc, int gain, CCColor3B stroke)
		{
			this.type = type;
			this.desc = desc;
			this.gain = gain;
			this.Stroke = stroke;
		}

		/// <summary>
		/// Frames come from the sprite sheet, which the game page loads, so they are fetched when
		/// first drawn. A capital tile is drawn like a normal one.
		/// </summary>
		private string frameName
		{
			get { return type == SpecialType.Capital ? SpecialType.Normal.ToString() : type.ToString(); }
		}

		public CCSpriteFrame img
		{
			get { return CocosHelper.getFrame(frameName + ".png"); }
		}

		public CCSpriteFrame img_capital
		{
			get { return CocosHelper.getFrame(frameName + "_capital"); }
		}
	}
}
