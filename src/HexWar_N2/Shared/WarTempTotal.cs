/*
 * Puts troop counts in a bonus bucket when the destination AttackBonus is exactly 1.25, and in a
 * normal bucket for any other value. Total scales only the bonus bucket. Convert trims a result by
 * 20% of its bonus share and never returns less than 1.
 */
using System;

namespace HexWar_N2.Shared
{
    public class WarTempTotal
    {
        private int Normal = 0;
        private int Bonus = 0;
        public void Reset()
        {
            Normal = 0;
            Bonus = 0;
        }
        public void Add(TileLink link)
        {
            Modify(link.OtherLink.movingVal, link.tileDestination.special.AttackBonus);
        }
        public void Modify(int val, double bonus)
        {
            if (bonus == 1.25)
                Bonus += val;
            else
                Normal += val;
        }
        public int TotalNoBonus()
        {
            return Normal + Bonus;
        }
        public int Total()
        {
            return Normal + (int)(Bonus * 1.25);
        }
        public int Convert(int result)
        {
            double pBonus = (double)Bonus / (Normal + Bonus);
            double loss = result * pBonus;
            // Normal 6, Bonus 4, result 10: pBonus 0.4 and loss 4, so 10 - 0.8 truncates to 9.
            result = (int)(result - loss * 0.2);
            return Math.Max(result, 1);
        }
    }
}
