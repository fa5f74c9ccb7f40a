namespace HexWar_N2.Shared
{
	/// <summary>
	/// A page or view that refreshes what it shows.
	/// </summary>
	public interface iUpdatable
	{
		void Update();
	}
}
