using CocosSharp;
using HexLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HexWar_N2.Shared
{
	/// <summary>
	/// A tile of the game: its owner, units, type and links to its neighbours, and its part in each
	/// turn.
	/// </summary>
	public class Tile : HexTile
	{
		public static CCColor3B poisonColor = new CCColor3B(170, 255, 0);
		private static Random rnd = new Random();

		private static Tile _selectedTile;
		/// <summary>
		/// Setting it unselects the old tile and selects the new one; null clears the selection.
		/// </summary>
		public static Tile selectedTile
		{
			get { return _selectedTile; }
			set
			{
				Tile old = _selectedTile;
				_selectedTile = value;
				if (old != null)
				{
					old.Unselect();
				}
				if (value != null)
				{
					value.Select();
				}
			}
		}

		public Team team = Team.GRAY;
		public int num;
		public TileType special = TileType.get(TileType.SpecialType.Normal);
		public List<TileLink> linksNew = new List<TileLink>();
		public List<Tile> OuterCircle = new List<Tile>();
		public ucTile myUcTile;
		/// <summary>
		/// True while some team's Capital is this tile.
		/// </summary>
		public bool isCapital
		{
			get { return new[] { Team.BLUE, Team.RED, Team.ORANGE, Team.GREEN }.Any(x => x.Capital == this); }
		}
		/// <summary>
		/// The units after this turn's moves, -1 unless a result is waiting; _newTeam owns them.
		/// </summary>
		public int _newNum = -1;
		private Team _newTeam;
		private bool isBattle;

		public Tile(int x, int y) : base(x, y)
		{
		}

		/// <summary>
		/// Units a neutral tile starts with.
		/// </summary>
		public static int RandomStartNum()
		{
			return rnd.Next(0, 6);
		}

		public override void CreateUC(HexGameContainer container)
		{
			myUcTile = new ucTile(this);
			myUcTile.Position = new CCPoint((float)getXPos(), (float)getYPos());
			container.Add(myUcTile);
			myUcTile.setNum(num);
			myUcTile.setSpecialVisual(special);
		}

		public bool isDarkness()
		{
			return special.type == TileType.SpecialType.Darkness;
		}

		public int getMax()
		{
			if (GameHelper.isMax99)
			{
				return 99;
			}
			switch (special.type)
			{
				case TileType.SpecialType.Gold:
					return team.status.GoldMax;
				case TileType.SpecialType.Silver:
					return team.status.SilverMax;
				case TileType.SpecialType.Bronze:
					return team.status.BronzeMax;
				default:
					return team.status.NormMax;
			}
		}

		/// <summary>
		/// Units here plus those moving in this turn.
		/// </summary>
		public int getTotalNum()
		{
			return num + linksNew.Sum(x => x.OtherLink.movingVal);
		}

		public void setTeam(Team team)
		{
			if (this.team != team)
			{
				// A captured tile keeps none of its old owner's standing orders.
				foreach (var link in linksNew)
				{
					link.movingValDefault = 0;
				}
			}
			this.team = team;
			UpdateColor();
			UpdateLinks();
		}

		public void setFog(bool isFog)
		{
			myUcTile.imgFog.Visible = isFog;
		}

		public void UpdateColor()
		{
			if (myUcTile == null)
			{
				return;
			}
			myUcTile.setHexColor(selectedTile == this ? team.lightFill : team.normalFill);
			myUcTile.setTextColor(num > getMax() ? poisonColor : CCColor3B.White);
		}

		private void UpdateLinks()
		{
			foreach (var link in linksNew)
			{
				link.UpdateVisual();
			}
		}

		/// <summary>
		/// A tap in turnTeam's turn: selects an own tile, or opens the move dialog towards a
		/// neighbour of the selected one.
		/// </summary>
		public virtual void TileClicked(Team turnTeam)
		{
			Tile selected = selectedTile;
			if (selected == this)
			{
				selectedTile = null;
				return;
			}
			TileLink link = selected == null ? null : selected.linksNew.FirstOrDefault(x => x.tileDestination == this);
			if (link != null)
			{
				GamePage.instance.movePopup.Show(link);
			}
			else
			{
				selectedTile = team == turnTeam ? this : null;
			}
		}

		protected virtual void Select()
		{
			UpdateColor();
			UpdateLinks();
		}

		protected virtual void Unselect()
		{
			UpdateColor();
			UpdateLinks();
		}

		/// <summary>
		/// Works out what this tile holds after this turn's moves; the result waits in _newNum until
		/// the moving units arrive.
		/// </summary>
		public void PrecalcMovement()
		{
			var incoming = linksNew.Where(x => x.OtherLink.movingVal > 0).ToList();
			if (incoming.Count == 0)
			{
				return;
			}
			// Only the turn team moves, so every incoming unit is the attacker's.
			Team attacker = incoming[0].tileDestination.team;
			var wartemptotal = new WarTempTotal();
			foreach (var link in incoming)
			{
				wartemptotal.Add(link);
			}
			isBattle = attacker != team;
			if (!isBattle)
			{
				_newNum = num + wartemptotal.TotalNoBonus();
				_newTeam = team;
				return;
			}
			int result = BattleCalc.BattleResult(wartemptotal, this);
			_newNum = Math.Abs(result);
			_newTeam = result > 0 ? team : attacker;
		}

		public void StartAnimations()
		{
			foreach (var link in linksNew)
			{
				if (link.movingVal > 0)
				{
					link.StartMoving();
				}
			}
		}

		/// <summary>
		/// The first moving unit to arrive applies the waiting result.
		/// </summary>
		public void UpdateMoveResult()
		{
			if (_newNum == -1)
			{
				return;
			}
			num = _newNum;
			_newNum = -1;
			if (isBattle)
			{
				myUcTile.ExplosionAnimation();
			}
			setTeam(_newTeam);
			myUcTile.setNum(num);
		}

		/// <summary>
		/// A turn's growth for turnTeam's tiles: up to the maximum, or one lost above it.
		/// </summary>
		public void AddUnit(Team turnTeam)
		{
			if (team != turnTeam)
			{
				return;
			}
			int max = getMax();
			int newNum = num;
			if (num < max)
			{
				int growth = special.gain + (GameHelper.isGainFixed ? 0 : num / 10);
				newNum = Math.Min(max, num + Math.Max(1, (int)(growth * team.status.UnitBonus)));
			}
			else if (num > max)
			{
				newNum = num - 1;
			}
			newNum = Math.Min(99, newNum);
			if (newNum != num)
			{
				int change = newNum - num;
				num = newNum;
				myUcTile.setNum(num);
				myUcTile.GainAnimation(change);
			}
		}

		/// <summary>
		/// Back to how a new map starts: neutral with a few units, no moves, no fog.
		/// </summary>
		public void Reinit()
		{
			num = isDarkness() ? 0 : RandomStartNum();
			_newNum = -1;
			foreach (var link in linksNew)
			{
				link.movingVal = 0;
				link.movingValDefault = 0;
				link.HideNum();
			}
			setTeam(isDarkness() ? Team.BLACK : Team.GRAY);
			setFog(false);
			myUcTile.setNum(num);
		}
	}
}
