/*
 * Resolves an attack on a defending tile and returns a signed survivor count. A positive result
 * means the defender held, with its survivors converted back from bonus-weighted strength and at
 * least 1. A negative result means the attacker won, with its survivors converted by
 * WarTempTotal.Convert. No-luck mode settles the battle in one formula; otherwise random rounds
 * run until one side reaches zero.
 */
using System;
using System.Text;

namespace HexWar_N2.Shared
{
	public class BattleCalc
	{
		private static Random rand = new Random();

		public static int BattleResult(WarTempTotal wartemptotal, Tile defTile)
		{
			int gTotal = wartemptotal.Total();
			// Effective defence is truncated. Example: 5 units with a bonus of 1.5 give 7.
			int dTotal = (int)(defTile.num * defTile.special.DefenseBonus);

			//Novos cálculos:

			if (GameHelper.isNoLuckMode)
			{
				// A tie goes to the defender with 1 unit left.
				if (gTotal == dTotal)
				{
					gTotal = 0;
					dTotal = 1;
				}
				else if (gTotal > dTotal)
				{
					// Example: attacker 10 against defender 6 gives 10 − 36/10 = 10 − 3 = 7 in
					// integer division, never below 1.
					gTotal = Math.Max(1, gTotal - dTotal * dTotal / gTotal);
					dTotal = 0;
				}
				else
				{
					dTotal = Math.Max(1, dTotal - gTotal * gTotal / dTotal);
					gTotal = 0;
				}
			}
			else
			{
				//while it's even, there will be 'battles'
				while (gTotal != 0 && dTotal != 0)
				{
					// Each round fields at most 3 attackers and 2 defenders. A side never loses
					// more than it fields, so counts stop at zero and the loop ends with exactly
					// one side at zero.
					int gBestUnitCount = Math.Min(gTotal, 3);
					int dBestUnitCount = Math.Min(dTotal, 2);

					//Hardcoded cause i really can't think of a good logic
					double rand1 = rand.NextDouble();
					if (dBestUnitCount == 2)
					{
						switch (gBestUnitCount)
						{
							case 3:
								// rand1 falls into one of three bands: below the first threshold
								// the defender loses two, below the second each side loses one,
								// and otherwise the attacker loses two.
								if (rand1 < Probability.pro_32_2d)
								{
									dTotal -= 2;
								}
								else if (rand1 < 0.70743312757)
								{
									dTotal--;
									gTotal--;
								}
								else
								{
									gTotal -= 2;
								}
								break;
							case 2:
								if (rand1 < Probability.pro_22_2d)
								{
									dTotal -= 2;
								}
								else if (rand1 < 0.55169753086)
								{
									dTotal--;
									gTotal--;
								}
								else
								{
									gTotal -= 2;
								}
								break;
							case 1:
								if (rand1 < Probability.pro_12_d)
								{
									dTotal--;
								}
								else
								{
									gTotal--;
								}
								break;
						}
					}
					else
					{
						switch (gBestUnitCount)
						{
							case 3:
								if (rand1 < Probability.pro_31_d)
								{
									dTotal--;
								}
								else
								{
									gTotal--;
								}
								break;
							case 2:
								if (rand1 < Probability.pro_21_d)
								{
									dTotal--;
								}
								else
								{
									gTotal--;
								}
								break;
							case 1:
								if (rand1 < Probability.pro_11_d)
								{
									dTotal--;
								}
								else
								{
									gTotal--;
								}
								break;
						}
					}
				}
			}

			//And the winner is:
			if (gTotal == 0)
			{
				// Example: 7 effective defenders with a bonus of 1.5 become 4 units.
				return Math.Max(1, (int)(dTotal / defTile.special.DefenseBonus));
			}
			else
			{
				return -wartemptotal.Convert(gTotal);
			}
		}
	}
}
