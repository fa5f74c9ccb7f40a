/*
 * Editor tile whose click toggles it as the shared selected tile, ignoring the turn team.
 */
namespace HexWar_N2.Shared
{
	public class TileEditor : Tile
	{
		public TileEditor(int x, int y) : base(x, y)
		{
		}
		protected override void Select()
		{
			myUcTile.setHexColor(team.lightFill);
		}
		protected override void Unselect()
		{
			UpdateColor();
		}
		public override void TileClicked(Team turnTeam)
		{
			// A second click on the selected tile clears the selection.
			if (selectedTile == this)
			{
				selectedTile = null;
				return;
			}

			selectedTile = this;
		}
	}
}
