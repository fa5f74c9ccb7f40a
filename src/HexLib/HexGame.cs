/*
 * Declares an empty HexGame class that has no members or behavior.
 */
namespace HexLib
{
	public class HexGame
	{
	}
}
