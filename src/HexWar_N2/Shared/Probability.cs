/*
 * Computes dice-battle outcome probabilities and expected losses for an attacking count against a
 * defending count, using fixed per-round odds kept as public constants. Probab_standard counts
 * every ordering of steps that remove troops two from one side or one from each side, with
 * log-factorials from fnc_factln and fnc_Gammaln. probab4 builds on it, on the trans_* functions
 * and on its own short recursion to give the chance of getting from one exact (attackers,
 * defenders) state to another. probab_ad4 and probab_dd4 add those chances over end states where
 * one side is down to zero, and each hands off to the other for the opposite order of start
 * counts. el_a and el_d turn the same end-state chances into expected losses. Every member is
 * static and works only on its arguments and constants, so calls need no set-up or order.
 */
using System;
using System.Linq;

namespace HexWar_N2.Shared

{
    public static class Probability
    {

        //Used for calculating probaility of remaining troops

        //These are probability of one successful round of battle at the mast gate with only one defender

        public const double pro_32_2d = 0.3716563786; //probability of two defenders from 3:2 at the main gate
        /// <summary>
        /// Each group of pro_* constants sums to 1, for example 0.3716563786 + 0.33577674897 +
        /// 0.29256687243 = 1. probab4 applies pro_32_2d to a three-against-two round that removes
        /// two defenders, pro_32_ad to one that removes one from each side and pro_32_2a to one
        /// that removes two attackers.
        /// </summary>
        public const double pro_32_ad = 0.33577674897; //probability of both attacker and defender from 3:2 at the main gate
        public const double pro_32_2a = 0.29256687243; //probability of two attackers from 3:2 at the main gate         

        /// <summary>
        /// Applied per pair of defenders removed while attackers stay at two: probab4(2,6,2,2)
        /// returns pro_22_2d to the power (6-2)/2, about 0.0518.
        /// </summary>
        public const double pro_22_2d = 0.22762345679; //probability of two defenders from 2:2 at the main gate
        public const double pro_22_ad = 0.32407407407; //probability of both attacker and defender from 2:2 at the main gate
        public const double pro_22_2a = 0.44830246914; //probability of two attackers from 2:2 at the main gate

        /// <summary>
        /// pro_31_a is charged once for each attacker lost while a single defender holds:
        /// probab4(5,1,3,1) is pro_31_a squared, about 0.1158.
        /// </summary>
        public const double pro_31_d = 0.65972222222;  //probability of one defender from 3:1 at the main gate
        public const double pro_31_a = 0.34027777778;  //probability of one attackers from 3:1 at the main gate

        /// <summary>
        /// pro_21_a and pro_21_d appear only in the recursive end states (1,1) and (2,0) of
        /// probab4.
        /// </summary>
        public const double pro_21_d = 0.5787037037;  //probability of one defender from 2:1 at the main gate
        public const double pro_21_a = 0.4212962963;  //probability of one attackers from 2:1 at the main gate

        /// <summary>
        /// A one-against-one fight closes in a single round: probab4(1,1,1,0) is pro_11_d and
        /// probab4(1,1,0,1) is pro_11_a.
        /// </summary>
        public const double pro_11_d = 0.41666666667;  //probability of one defender from 1:1 at the main gate
        public const double pro_11_a = 0.58333333333;  //probability of one attackers from 1:1 at the main gate

        /// <summary>
        /// pro_12_d is charged per defender removed while one attacker holds, and pro_12_a for that
        /// attacker falling: probab4(1,3,0,2) = pro_12_a * pro_12_d, about 0.1898.
        /// </summary>
        public const double pro_12_d = 0.25462962963;  //probability of one defender from 1:2 at the main gate
        public const double pro_12_a = 0.74537037037;  //probability of one attackers from 1:2 at the main gate



        //Probability of successf within 7 round battle depending to numbers of attackers and defenders
        //The first probability is just only for the case of (a=2, d=3)
        private const double pro_01 = 0.15052954564218;
        /// <summary>
        /// pro_01 to pro_11 feed the trans_* functions. Some are returned directly for the smallest
        /// step (trans_3even(0) is pro_02, trans_4even(0) is pro_07, trans_4odd(1) is pro_05,
        /// trans_s_4even(2) is pro_11, trans_s_4odd(1) is pro_10), and the rest scale the closed
        /// formulas used past each table.
        /// </summary>
        private const double pro_02 = 0.21807067805975;
        private const double pro_03 = 0.02065265888649;
        private const double pro_04 = 0.0811086239906;
        private const double pro_05 = 0.07067105307492;
        private const double pro_06 = 0.01799494407;
        private const double pro_07 = 0.1311584512968;
        private const double pro_08 = 0.02770791502784;
        private const double pro_09 = 0.10881653901844;
        private const double pro_10 = 0.09481333828685;
        private const double pro_11 = 0.02414228521193;



        /// <summary>
        /// Visits each of the 6^5 = 7776 rolls of three attacker dice a1, a2, a3 and two defender
        /// dice d1, d2 exactly once. Every counter divided by 7776 is therefore the share of rolls
        /// that pass its test.
        /// </summary>
        public static void calc_basic_probabilities()
        {
            //These are the bascis probabilities



            long a1 = 0, a2 = 0, a3 = 0, d1 = 0, d2 = 0;
            // ah and al take the higher and lower of a1 and a2. dl and dh are filled below with
            // the highest and second-highest of all three attacker dice.
            long ah = 0, al = 0, dh = 0, dl = 0;   // the sorted dice of the attacker with two or three dices
            long a2d2 = 0;         //Higher dice of the defender
            long a1d2 = 0;          //Lower dice of the defender
            // count1d, count1ad and count1a set d1 against one, two and three attacker dice.
            // count2d sets the higher defender die against a1. count2a and count_a22 cover two
            // dice against two, and count_a23 and count_d23 cover two against three.
            double count2d = 0;
            double count2a = 0;
            double count1a = 0;
            double count1ad = 0;
            double count1d = 0;

            double count_a23 = 0;
            double count_a22 = 0;
            double count_d23 = 0;

            //What I do is run in five loops with the five dices say

            for (a1 = 1; a1 <= 6; a1++)
            {

                for (a2 = 1; a2 <= 6; a2++)
                {
                    for (a3 = 1; a3 <= 6; a3++)
                    {

                        for (d1 = 1; d1 <= 6; d1++)
                        {

                            for (d2 = 1; d2 <= 6; d2++)
                            {
                                //\obtain the smallest and the biggets dice of the attacker
                                if (a1 >= a2)
                                {
                                    ah = a1;
                                    al = a2;

                                    // Here a1 >= a2, so a3 >= a1 makes a3 highest and a1 second.
                                    // Otherwise a1 is highest and the larger of a2 and a3 is
                                    // second. Dice 4, 2, 5 give ah 4, al 2, dl 5, dh 4.
                                    if (a3 >= a1)
                                    {
                                        dl = a3;
                                        dh = a1;
                                    }
                                    else
                                    {
                                        dl = a1;
                                        if (a2 >= a3)
                                        {
                                            dh = a2;
                                        }
                                        else
                                        {
                                            dh = a3;
                                        }
                                    }
                                }
                                else
                                {
                                    ah = a2;
                                    al = a1;
                                    // Mirror of the branch above with a2 as the larger of the
                                    // first two. Dice 2, 6, 3 give ah 6, al 2, dl 6, dh 3.
                                    if (a3 >= a2)
                                    {
                                        dl = a3;
                                        dh = a2;
                                    }
                                    else
                                    {
                                        dl = a2;
                                        if (a1 >= a3)
                                        {
                                            dh = a1;

                                        }
                                        else
                                        {
                                            dh = a3;
                                        }

                                    }
                                }

                                //\obtain the smallest and the biggest dice of the defender

                                if (d1 >= d2)
                                {
                                    // a2d2 takes the higher defender die and a1d2 the lower. Equal
                                    // dice give the same pair whichever branch runs.
                                    a2d2 = d1;
                                    a1d2 = d2;
                                }

                                else
                                {
                                    a2d2 = d2;
                                    a1d2 = d1;

                                }

                                // Every defender test uses >= and every attacker test uses <, so a
                                // tie always counts for the defender.
                                if (d1 >= a1)
                                {
                                    count1d++;
                                }


                                if (d1 >= ah)
                                {
                                    count1ad++;
                                }
                                if (d1 >= dl)
                                {
                                    count1a++;
                                }

                                if (a2d2 >= a1)
                                {
                                    count2d++;
                                }

                                // The defender takes both comparisons only when its higher die is
                                // at least ah and its lower die is at least al. count_a22 is the
                                // case where both defender dice fall short, and split results are
                                // counted by neither.
                                if (a2d2 >= ah & a1d2 >= al)
                                {
                                    count2a++;
                                }

                                if (a2d2 < ah & a1d2 < al)
                                {
                                    count_a22++;
                                }

                                // The same pair of tests against three attacker dice matches the
                                // higher defender die with dl and the lower with dh. The lowest
                                // attacker die takes no part.
                                if (a2d2 >= dl & a1d2 >= dh)
                                {
                                    count_a23++;
                                }

                                if (a2d2 < dl & a1d2 < dh)
                                {
                                    count_d23++;
                                }

                            }

                        }
                    }

                }
                
            }

        }
        
        
    //Calculating probab of a certain situation from a starting point 
        private static double probab4(long start_a,long start_d,long end_a, long end_d ) // start_a and start_d is the points that the battled started
        {

            // Gives the probability of going from start_a attackers and start_d defenders to
            // exactly end_a and end_d. Cases are tried in order: impossible or trivial targets
            // first, then targets where both sides keep enough for Probab_standard alone, then
            // closed sums when one side ends at two, one or zero, and last a short recursion for
            // the smallest targets.
            double result;        // for storing the final result
            result = 0;
            //Just to initialise some var
            long i = 0;
            long same;
            double sumt = 0;             //For calculating the accumulative of remain

            // Counts can only fall, so an end above its start is unreachable and gives 0. Negative
            // ends also give 0. A start equal to its end gives 1 before any later test can run.
            if (start_a < end_a | start_d < end_d)
            {
                result = 0;
                return result;
            }

            if (end_a < 0 | end_d < 0)
            {
                result = 0;
                return result;
            }

            if (start_a == end_a & start_d == end_d)
            {
                result = 1;
                return result;
            }
            //From now start_a >= end_a or start_d >= end_d and also end_a and end_d is not negative

            if (end_a == 0 & end_d == 0)
            {
                result = 0;
                return result;
            }




            // Past this point something must change. So the both-zero target checked just above,
            // and any start with an empty side, give 0.
            if (start_a == 0 | start_d == 0)
            {
                result = 0;
                return result;
            }

            // same is the parity of the total drop over both sides. For (5,4) to (3,2) it is
            // (5+4-3-2) % 2 = 0. When both ends are at two or more, an odd drop gives 0. This
            // matches Probab_standard, whose every step removes two troops in all.
            same = (start_a + start_d - end_a - end_d) % 2;

            if (end_a >= 2 & end_d >= 2 & same == 1)
            {
                result = 0;
                return result;
            }


            // With at least three attackers and two defenders left, the whole path is one
            // Probab_standard call. (5,4) to (3,2) becomes Probab_standard(2,2).
            if (end_a >= 3 & end_d >= 2)
            {
                result = Probab_standard(start_a - end_a, start_d - end_d);
                return result;
            }

                        
           //This part consiste of three senarios each of which has further five bases

            if (end_d >= 2L)
            {

                if (end_a == 2L)
                   {
                       if (start_a == 2L)
                       {
                           result = Math.Pow(Probability.pro_22_2d,(start_d - end_d)/2);
                           return result;
                       }

                       // Each term reaches an intermediate state through Probab_standard, takes
                       // one pro_32_ad or pro_32_2a round down to two attackers, then takes i
                       // rounds of pro_22_2d that each remove two defenders. Terms whose
                       // Probab_standard arguments go negative add 0.
                       for(i = 0 ; i <= (start_d - end_d)/2 ;i ++)
                       {
                           sumt = sumt + Math.Pow(pro_22_2d,i)*(pro_32_ad*Probab_standard(start_a -end_a -1,start_d -end_d -1 -2*i)+ pro_32_2a*Probab_standard(start_a -end_a -2,start_d - end_d-2*i));
                       }
                       result = sumt;
                       return result;
                   }
                   if (end_a == 1L)
                   {
                       if (start_a == 1L)
                       {
                           result = Math.Pow(Probability.pro_12_d,start_d - end_d);
                           return result;
                       }
                       if (start_a == 2L)
                       {
                          
                           // For start_a 2 and end_a 1, same is (1 + drop_d) % 2, so starting i at
                           // same keeps drop_d - i - 1 even. With a defender drop of 3, i = 0
                           // gives pro_22_2d and i = 2 gives pro_12_d squared, and the sum is then
                           // scaled by pro_22_ad.
                           for (i = same; i <= start_d - end_d - 1L ; i += 2L)
                           {
                               sumt = sumt + Math.Pow(Probability.pro_12_d,i)*Math.Pow(Probability.pro_22_2d,(start_d - end_d-i-1)/2);
                           }
                           result = sumt * Probability.pro_22_ad;
                           return result;
                       }
                       if (start_a >= 3)
                       {

                           // For each i the pairing picks the trans_s variant whose
                           // Probab_standard term has an even drop. With same 0, start_a + drop_d
                           // is odd, so even i with start_a - 3 and odd i with start_a - 4 both
                           // leave even totals. The other pairings would add only zeros.
                           if (same == 0L)
                           {
                               for (i = 0; i <= start_d - end_d ; i += 2L )
                               {
                                   sumt = sumt + trans_s_3even(i) * Probab_standard(start_a - 3L, start_d - end_d - i);
                               }
                               for (i = 1; i <= start_d - end_d ; i += 2L )
                               {
                                   sumt = sumt + trans_s_4odd(i) * Probab_standard(start_a - 4L, start_d - end_d - i);
                               }
                           }

                           else
                           {
                               for (i = 0; i <= start_d - end_d ;i += 2L)
                               {
                                   sumt = sumt + trans_s_4even(i) * Probab_standard(start_a - 4L, start_d - end_d - i);
                               }
                               for (i = 1; i <= start_d - end_d; i += 2L)
                               {
                                   sumt = sumt + trans_s_3odd(i) * Probab_standard(start_a - 3L, start_d - end_d - i);
                               }
                           }

                           result = sumt;
                           return result;
                       }

                   }
                   else if (end_a == 0)
                   {
                       if (start_a >= 3L)
                       {
                           // Here end_a is 0, so same is (start_a + drop_d) % 2. That is one off
                           // from the end_a 1 case above for the same start, which is why same 1
                           // now pairs trans_3even with trans_4odd.
                           if (same == 1)
                           {
                               for (i = 0; i <= start_d - end_d; i += 2L)
                               {
                                   sumt = sumt + trans_3even(i) * Probab_standard(start_a - 3L, start_d - end_d - i);
                               }
                               for (i = 1; i <= start_d - end_d; i += 2L)
                               {
                                   sumt = sumt + trans_4odd(i) * Probab_standard(start_a - 4L, start_d - end_d - i);
                               }
                           }

                           else
                           {
                               for (i = 0; i <= start_d - end_d; i +=2L)
                               {
                                   sumt = sumt + trans_4even(i) * Probab_standard(start_a - 4L, start_d - end_d - i);
                               }

                               for (i = 1; i <= start_d - end_d; i += 2L)
                               {
                                   sumt = sumt + trans_3odd(i) * Probab_standard(start_a - 3L, start_d - end_d - i);
                               }
                           }

                           result = sumt;
                           return result;
                       }

                       if (start_a == 2L)
                       {
                           // The start point 1 - same keeps drop_d - i - 1 even. Each term chains
                           // i pro_12_d rounds after the pro_22_2d pairs, and the sum is scaled by
                           // one pro_22_ad round and the final pro_12_a.
                           for (i = 1L - same; i <= start_d - end_d - 1L; i += 2L)
                           {
                               sumt = sumt + Math.Pow(pro_12_d,i)*Math.Pow(pro_22_2d,((start_d-end_d-i-1)/2));
                           }

                           result = sumt * Probability.pro_12_a*Probability.pro_22_ad;

                           
                           // An even defender drop can also be reached by taking every defender
                           // pair at two attackers and then losing both attackers together in one
                           // pro_22_2a round.
                           if (same == 0L)
                           {
                               result += Probability.pro_22_2a*Math.Pow(pro_22_2d,(start_d-end_d)/2);
                           }
                           return result;

                       }

                       if (start_a == 1)
                       {
                           result = Probability.pro_12_a*Math.Pow(pro_12_d,start_d-end_d);
                           return result;
                       }

                   }


            }


            if (end_a >= 3L)
            {
                if (end_d == 1L)
                {
                    if (start_d == 1L)
                    {
                        result = Math.Pow(Probability.pro_31_a,start_a -end_a);
                        return result;
                    }

                    // With a single defender left, i counts the attackers lost at pro_31_a after
                    // one pro_32_2d or pro_32_ad round brings the defenders to one. Starting i at
                    // same keeps both Probab_standard drops even.
                    for (i = same ; i <= start_a -end_a ;i += 2L)
                    {
                        sumt = sumt + Math.Pow(Probability.pro_31_a,i)*(Probability.pro_32_2d*Probab_standard(start_a - end_a -i,start_d -end_d -2L)+Probability.pro_32_ad*Probab_standard(start_a -end_a -1L -i,start_d -end_d -1L));
                    }

                    result = sumt;
                    return result;
                }

                if (end_d == 0L)
                {
                    if (start_d == 1L)
                    {
                        result = Probability.pro_31_d*Math.Pow(Probability.pro_31_a,start_a - end_a);
                        return result;
                    }

                    // With no defenders left, i starts at 1 - same for the same parity reason. The
                    // sum is scaled by the pro_31_d round that removes the last defender.
                    for (i = 1L - same; i <= start_a-end_a ; i +=2L)
                    {
                        sumt = sumt + Math.Pow(Probability.pro_31_a,i)*(Probability.pro_32_2d*Probab_standard(start_a -end_a -i,start_d -end_d -3L)+Probability.pro_32_ad*Probab_standard(start_a - end_a -1L-i,start_d -end_d -2L));
                    }

                    result = sumt * Probability.pro_31_d;
                    // An even total drop can also finish with a pro_32_2d round that takes the
                    // last two defenders at once, without passing through one defender.
                    if (same == 0L)
                    {
                        result += Probability.pro_32_2d*Probab_standard(start_a -end_a,start_d -end_d -2L);
                    }

                    return result;
                }
  

            }


            // The smallest targets are built from their neighbours. (2,1) comes from (3,1) losing
            // an attacker, from a three-against-two round taking one from each side, or from (2,3)
            // losing two defenders. Each neighbour is solved by the closed forms above or by one
            // more level of this recursion, so the calls cannot loop.
            if (end_a == 2 & end_d == 1)
            {
                result = Probability.pro_31_a*probab4(start_a,start_d,3,1)+Probability.pro_32_ad*Probab_standard(start_a - 3,start_d -2)+Probability.pro_22_2d*probab4(start_a,start_d,2,3);
                return result;
            }

            if (end_a == 1 & end_d == 1)
            {
                // (1,1) combines (2,2), (2,1) and (1,2), and (0,1) follows from (1,1). Starts
                // smaller than a neighbour get 0 from the first guard.
                result = Probability.pro_22_ad*probab4(start_a,start_d,2,2)+Probability.pro_21_a*probab4(start_a,start_d,2,1)+Probability.pro_12_d*probab4(start_a,start_d,1,2);
                return result;
            }

            if (end_a == 0 &end_d == 1)
            {
                result = Probability.pro_11_a*probab4(start_a,start_d,1,1);
                return result;
            }

            if (end_a == 2 & end_d == 0)
            {
                // (2,0) combines (2,2) and (2,1), and (1,0) follows from (1,1).
                result = Probability.pro_22_2d*probab4(start_a,start_d,2,2)+Probability.pro_21_d*probab4(start_a,start_d,2,1);
                return result;
            }

            if (end_a == 1 & end_d == 0)
            {
                result = Probability.pro_11_d*probab4(start_a,start_d,1,1);
                return result;
            }
  

            // Any target not matched above returns the initial 0.
            return result;
        }
        
        
        //Calculating transation probablity of a battled from current point (a, d) to (a, d-x)


        private static double trans_3odd(long x)
        {
            long h = 0, j = 0;
            double result = 0;
            // Values for odd x up to 29 come from this table, and any other x goes to the closed
            // formula below. At x = 1 the formula gives pro_01 + pro_02 * pro_12_d, about 0.20606,
            // which is the first entry of the table.
            if (x == 1)
            {
                return 0.206056801629697d;
            }

            if (x == 3)
            {
                return 0.0585168933704109d;
            }

            if (x == 5)
            {
                return 0.0140727953865707d;
            }

            if (x == 7)
            {
                return 0.00325211859058189d;
            }

            if (x == 9)
            {
                return 0.000743423797847824d;
            }

            if (x == 11)
            {
                return 0.000169425922353063d;
            }

            if (x == 13)
            {
                return 3.8578620305217E-05;
            }

            if (x == 15)
            {
                return 8.78226163546066E-06;
            }

            if (x == 17)
            {
                return 1.99910468764621E-06;
            }

            if (x == 19)
            {
                return 4.55046746151198E-07;
            }

            if (x == 21)
            {
                return 1.0357954849927E-07;
            }

            if (x == 23)
            {
                return 2.35771501277008E-08;
            }

            if (x == 25)
            {
                return 5.36671340178827E-09;
            }

            if (x == 27)
            {
                return 1.22158992020458E-09;
            }

            if (x == 29)
            {
                return 2.78062524572032E-10;
            }

            // h = (x - 1) / 2. For x = 31, h = 15, and the loop adds fifteen terms pro_12_d^(2j-2)
            // * pro_22_2d^(15-j). These are scaled by pro_03 before the pro_01 and pro_02 end
            // terms are added.
            h = (x - 1 )/ 2L;

            for (j = 1; j <= h; j++)
            {
                result = result + Math.Pow(pro_12_d, 2 * j - 2) * Math.Pow(pro_22_2d, h - j);
            }

            return result* pro_03 + pro_01 * Math.Pow(pro_22_2d, h) + pro_02 * Math.Pow(pro_12_d, x);

        }
        /// <summary>
        /// Even-x counterpart, with a table up to 30. At x = 0 the formula's loop is empty and it
        /// returns pro_02, the same as the table.
        /// </summary>
        private static double trans_3even(long x)
        {
            long h = 0L;
            long j = 0L;
            double result = 0;
            if (x == 0L)
            {
                return pro_02;
            }

            if (x == 2L)
            {
                return 0.0952475086170717d;
            }

            if (x == 4L)
            {
                return 0.0246377164854935d;
            }

            if (x == 6L)
            {
                return 0.00579985266159191d;
            }

            if (x == 8L)
            {
                return 0.00133261359591529d;
            }

            if (x == 10L)
            {
                return 0.000304140098129958d;
            }

            if (x == 12L)
            {
                return 0.0000692816775194415d;
            }

            if (x == 14L)
            {
                return 0.0000157735230792586d;
            }

            if (x == 16L)
            {
                return 0.00000359064352399706d;
            }

            if (x == 18L)
            {
                return 0.000000817328933931751d;
            }

            if (x == 20L)
            {
                return 0.000000186044160732161d;
            }

            if (x == 22L)
            {
                return 0.0000000423480748548798d;
            }

            if (x == 24L)
            {
                return 0.00000000963941906883804d;
            }

            if (x == 26L)
            {
                return 0.00000000219415814158864d;
            }

            if (x == 28L)
            {
                return 0.000000000499441877251112d;
            }

            if (x == 30L)
            {
                return 0.000000000113684687623634d;
            }

                       
            h = x/2L;

            for (j = 1L; j <= h; j++)
            {
                result = result + Math.Pow(pro_12_d, 2 * j - 2) * Math.Pow(pro_22_2d, h - j);
            }

            return result * pro_04 + pro_02 * Math.Pow(pro_12_d, x); 
        }


        /// <summary>
        /// At x = 0 the formula gives 0 * pro_06 + pro_07, which agrees with the table's pro_07.
        /// Past 30 it sums h = x/2 terms.
        /// </summary>
        private static double trans_4even(long x)
        {
            long h = 0,j = 0;
            double result = 0;

            if (x == 0)
            {
                return pro_07;
            }

            if (x == 2)
            {
                return 0.0478496841414005d;
            }

            if (x == 4)
            {
                return 0.0120584351721816d;
            }

            if (x == 6)
            {
                return 0.00282042874721084d;
            }

            if (x == 8)
            {
                return 0.000646900347139313d;
            }

            if (x == 10)
            {
                return 0.000147567689471353d;
            }

            if (x == 12)
            {
                return 0.0000336104852722457d;
            }

            if (x == 14)
            {
                return 7.6518716153539E-06;
            }

            if (x == 16)
            {
                return 0.00000174183213936545d;
            }

            if (x == 18)
            {
                return 0.000000396487472156447d;
            }

            if (x == 20)
            {
                return 0.0000000902502133299858d;
            }

            if (x == 22)
            {
                return 0.0000000205430891568918d;
            }

            if (x == 24)
            {
                return 0.00000000467609049864318d;
            }

            if (x == 26)
            {
                return 0.00000000106438798286764d;
            }

            if (x == 28)
            {
                return 0.000000000242279678464541d;
            }

            if (x == 30)
            {
                return 0.0000000000551485383395151d;
            }

            h = x/2L;

            for (j = 1; j <= h; j++)
            {
                result = result + Math.Pow(pro_12_d,2*j -2)*Math.Pow(pro_22_2d,h-j);
            }

            return result * pro_06 + pro_07*Math.Pow(pro_22_2d,h);
        }

        

        /// <summary>
        /// The loop runs h + 1 terms instead of h. At x = 1 that is a single term equal to 1, so
        /// the formula gives pro_05 as the table does.
        /// </summary>
        private static double trans_4odd(long x)
        {
            long h = 0, j = 0;
            double result = 0;

            if (x == 1)
            {
                return pro_05;
            }

            if (x == 3)
            {
                return 0.0206684353396669d;
            }

            if (x == 5)
            {
                return 0.00500170336692108d;
            }

            if (x == 7)
            {
                return 0.00115776673587071d;
            }

            if (x == 9)
            {
                return 0.000264783724602273d;
            }

            if (x == 11)
            {
                return 0.0000603519579648066d;
            }

            if (x == 13)
            {
                return 0.0000137427711693018d;
            }

            if (x == 15)
            {
                return 0.00000312851746151967d;
            }

            if (x == 17)
            {
                return 0.000000712146028316634d;
            }

            if (x == 19)
            {
                return 0.000000162102571582196d;
            }

            if (x == 21)
            {
                return 0.0000000368984404708164d;
            }

            if (x == 23)
            {
                return 0.00000000839895658516293d;
            }

            if (x == 25)
            {
                return 0.00000000191179992133627d;
            }

            if (x == 27)
            {
                return 0.000000000435170532071052d;
            }

            if (x == 29)
            {
                return 9.90550224425824E-11;
            }


            h = (x - 1L )/2L;


            
            for (j = 1L; j <= h + 1L; j++)
            {
                result = result + Math.Pow(pro_12_d,2*j -2)*Math.Pow(pro_22_2d,h -j +1L);
            }

            return result * pro_05;
        }
        /// <summary>
        /// At x = 1 the formula gives pro_32_2a * pro_12_d, about 0.074496, which matches the first
        /// table entry. probab4 uses these trans_s_* functions only for end_a = 1.
        /// </summary>
        private static double trans_s_3odd(long x)
        {
            long h = 0, j = 0;
            double result = 0;
            if (x == 1L)
            {
                return 0.0744961943688584d;
            }

            if (x == 3L)
            {
                return 0.032537968782265d;
            }

            if (x == 5L)
            {
                return 0.00841661122175367d;
            }

            if (x == 7L)
            {
                return 0.00198131612663061d;
            }

            if (x == 9L)
            {
                return 0.000455240669411990d;
            }

            if (x == 11L)
            {
                return 0.000103898791286614d;
            }

            if (x == 13L)
            {
                return 0.0000236676538109853d;
            }

            if (x == 15L)
            {
                return 0.00000538847061713711d;
            }

            if (x == 17L)
            {
                return 0.00000122661735291804d;
            }

            if (x == 19L)
            {
                return 0.000000279211747616389d;
            }

            if (x == 21L)
            {
                return 0.0000000635554586351994d;
            }

            if (x == 23L)
            {
                return 0.0000000144667336460745d;
            }

            if (x == 25L)
            {
                return 0.00000000329296924711803d;
            }

            if (x == 27L)
            {
                return 0.000000000749557129114004d;
            }

            if (x == 29L)
            {
                return 0.000000000170616790365258d;
            }
            h = (x - 1 )/2L;


            for (j = 1L; j <= h; j++)
            {
                result = result + Math.Pow(pro_12_d,2*j -2)*Math.Pow(pro_22_2d,h -j);
            }


           
            return result * pro_08 + pro_32_2a*Math.Pow(pro_12_d,x);
        }




        // Direct formula for transtion probabilt from sucess starting point (a, d) going to  another stating points (a, d -x)

        private static double trans_s_3even(long x)
        {
            // At x = 0 both the table and the formula give pro_32_2a, and larger x adds h = x/2
            // terms scaled by pro_09.
            long h = 0L;

            long j = 0L;
            double result = 0;



            if (x == 0L)
            {
                return pro_32_2a;
            }

            if (x == 2L)
            {
                return 0.127785477399427d;
            }

            if (x == 4L)
            {
                return 0.033054327707253d;
            }

            if (x == 6L)
            {
                return 0.0077811687882229d;
            }

            if (x == 8L)
            {
                return 0.00178785426532731d;
            }

            if (x == 10L)
            {
                return 0.000408038889416574d;
            }

            if (x == 12L)
            {
                return 0.0000929493313304269d;
            }

            if (x == 14L)
            {
                return 0.0000211619936963957d;
            }

            if (x == 16L)
            {
                return 0.00000481726087691511d;
            }

            if (x == 18L)
            {
                return 0.00000109654068154814d;
            }

            if (x == 20L)
            {
                return 0.000000249599619367360d;
            }

            if (x == 22L)
            {
                return 0.0000000568148085009543d;
            }

            if (x == 24L)
            {
                return 0.0000000129323883159561d;
            }

            if (x == 26L)
            {
                return 0.00000000294371527070265d;
            }

            if (x == 28L)
            {
                return 0.000000000670058667616370d;
            }

            if (x == 30L)
            {
                return 0.000000000152521071594434d;
            }

            h = x / 2L;

            for(j = 1L; j <= h ; j++)
            {
                result = result + Math.Pow(pro_12_d,2*j -2)*Math.Pow(pro_22_2d,h -j);
 
            }

            return result*pro_09 + pro_32_2a*Math.Pow(pro_12_d,x);
        }

        private static double trans_s_4even(long x)
        {
            long h = 0L;

            long j = 0L;
            double result = 0;
            // A zero step gives 0 here, unlike the other trans functions. At x = 2 the formula's
            // single term also yields pro_11.
            if (x == 0L)
            {
                return 0d;
            }

            if (x == 2L)
            {
                return pro_11;
            }

            if (x == 4L)
            {
                return 0.00706064561292992d;
            }

            if (x == 6L)
            {
                return 0.00170865642969359d;
            }

            if (x == 8L)
            {
                return 0.00039551037560802d;
            }

            if (x == 10L)
            {
                return 0.0000904540674107173d;
            }

            if (x == 12L)
            {
                return 0.0000206171284972949d;
            }

            if (x == 14L)
            {
                return 0.00000469473549261878d;
            }

            if (x == 16L)
            {
                return 0.00000106874820114030d;
            }

            if (x == 18L)
            {
                return 0.000000243279699114386d;
            }

            if (x == 20L)
            {
                return 0.0000000553766548883297d;
            }

            if (x == 22L)
            {
                return 0.0000000126050573036955d;
            }

            if (x == 24L)
            {
                return 0.00000000286920877132905d;
            }

            if (x == 26L)
            {
                return 0.000000000653099352009305d;
            }

            if (x == 28L)
            {
                return 0.000000000148660740769619d;
            }

            if (x == 30L)
            {
                return 0.0000000000338386722629951d;
            }

            h = x /2L;

            for(j = 1L; j <= h ;j ++){
                result = result + Math.Pow(pro_12_d,2*j -2)*Math.Pow(pro_22_2d,h -j);

            }

            return result * pro_11;
        }





        private static double trans_s_4odd(long x)
        {
            long h, j;
            double result = 0;

            if (x == 1)
            {
                // At x = 1 the formula's single loop term also yields pro_10.
                return pro_10;
            }

            if (x == 3)
            {
                return 0.0277290809525968d;
            }

            if (x == 5)
            {
                return 0.00671035979661467d;
            }

            if (x == 7)
            {
                return 0.00155327711147873d;
            }

            if (x == 9)
            {
                return 0.000355237792012990d;
            }

            if (x == 11)
            {
                return 8.09690864621015E-05;
            }

            if (x == 13)
            {
                return 0.0000184375066619206d;
            }

            if (x == 15)
            {
                return 0.00000419726566265997d;
            }

            if (x == 17)
            {
                return 0.000000955425727431020d;
            }

            if (x == 19)
            {
                return 0.000000217479226470526d;
            }

            if (x == 21)
            {
                return 0.0000000495034977745119d;
            }

            if (x == 23)
            {
                return 0.0000000112681653564920d;
            }

            if (x == 25)
            {
                return 0.00000000256489927334557d;
            }

            if (x == 27)
            {
                return 0.000000000583831272840670d;
            }

            if (x == 29)
            {
                return 0.000000000132893694705577d;
            }

            h = (x - 1 )/2L;


            for (j = 1L; j <= h + 1L; j++)
            {
                result = result + Math.Pow(pro_12_d,2*j -2)*Math.Pow(pro_22_2d,h -j +1L);
            }

            return result * pro_10;
        }

        // This is the core for finding basic probability in which we apply direct formula for the all cases 
        // P(a,d – 1) = (a/d +1) pro_12_d P(a,d) 	 P(a -1,d) = (a/d +1) pro_12_a P(a,d)
        // P(a,d – 1) = (1/2) pro_22_2d P(a,d) + pro_22_ad P(a -1,d -1) + (1/2)pro_22_2d P(a-2,d)
        // P(a,1) = pro_31_a P(a -1,1) + pro_32_2d P(a - 2,3)
        // P(a,d -  1) = pro_d(a) pro_12_d P(a,d)			P(a -1,d) = pro_a(a) pro_12_a P(a,d)		
        //The method here is calculate diretly through number of possible dices outcome and multiply by probability of one dice without implementing calculating through matrix.

        private static double Probab_standard(long down_a, long down_d)
        {
            // Sums over every mix of i steps that take two from one side, s steps that take two
            // from the other and j steps that take one from each. Each mix is weighted by the
            // number of its orderings and by three fixed log weights. In both branches the same
            // weight follows the steps that remove two attackers.
            double result;  //  Target: calculate the probab from (a,d) to arrive (down_a, down_o);

            //several excluding scenario
            result = 0;
            long j = 0;
            long s = 0;
            long m = 0, t = 0, i= 0, one_even=0 ;

            // Negative drops give 0, so callers may pass differences that run below zero without
            // checking them.
            if (down_a < 0 | down_d < 0)
                
            {
                result = 0;
                return result;
            }


            // Every step removes two troops in all, so an odd total drop cannot occur.
            if ((down_a + down_d) % 2 == 1)
            {

                result = 0;
                return result;

            }

           

            //The first scenario a > d

            if (down_a >= down_d)
            {
                // m counts the extra attacker pairs, and one_even and t split down_d so that j
                // keeps its parity while s runs from 0 to t. This makes 2i + j = down_a and 2s + j
                // = down_d in every term. For (4,2), m = 1 and t = 1, giving (i,s,j) = (1,0,2) and
                // (2,1,0).
                m = (down_a - down_d)/2;     
             

                one_even = down_d % 2L; 

                t = (down_d - one_even) /2;

                for (s = 0 ;s <= t ;s ++)
                {
                    i = m + s;
                    j = one_even + 2*t -2*s;

                    // The log-factorials form (i+s+j)! / (i! s! j!), the count of orderings, and
                    // only then is Math.Exp applied, so large factorials cancel in logarithms. For
                    // (2,2) the terms are exp(2*wj) with count 1 and exp(wi + ws) with count 2.
                    result = result + Math.Exp(fnc_factln(m + 2 * s + j) - fnc_factln(s + m) - fnc_factln(s) - fnc_factln(j) + i * -1.22906201475522 + s * -0.9897855650338 + j * -1.09130877744115);
                }

              
            }



            //------------------------------------------------------------


            // the second scrnario a < d     -------------------------------
            if (down_a < down_d)
            {
                // Mirror case: i now counts steps that take two defenders, so the first two log
                // weights swap places, and j again takes one from each.
                m = (down_d - down_a) / 2L;

                

                one_even = down_a % 2L; 
                t = (down_a - one_even )/2;

                for (s = 0; s <= t; s++)
                {
                    

                    i = m + s;
                    j = one_even + 2*t -2*s;

                    result = result + Math.Exp((fnc_factln(m + 2 * s + j) - fnc_factln(s + m) - fnc_factln(s) - fnc_factln(j)) + (i * -0.9897855650338) + (s * -1.22906201475522) + (j * -1.09130877744115));
                }

               
            }

            
            // A zero drop leaves the single term s = 0 with all counts 0, so Probab_standard(0,0)
            // = exp(0) = 1.
            return result;

        }

        /// <summary>
        /// Returns ln(n!). For n &lt;= 1, including 0 and negatives, the result is 0, which is ln
        /// 1.
        /// </summary>
        private static double fnc_factln(long n)
        {
            if (n <= 1)
                return 0;
            return fnc_Gammaln(n + 1L);
        }

        //-----------------------------------------------------------------------

        private static double fnc_Gammaln(double xx) //Return log ( Gammaln) of xx for xx > 1. approxilate method
        {
            // Approximates ln Gamma(xx) with nine fixed coefficients added over xx+1 to xx+8.
            // Because fnc_factln passes n + 1, the result there is ln(n!).
            double x;
            double y;
            double tem;
            double ser;

            double[] cof = new double[9];  //automatically set cof[0]  to 0
            //Numerical Recipie for GammaLn funtion 
            cof[0] = 0.99999999999981;
            cof[1] = 676.520368121885;
            cof[2] = -1259.1392167224;
            cof[3] = 771.323428777653;
            cof[4] = -176.615029162141;
            cof[5] = 12.5073432786869;
            cof[6] = -0.13857109526572;
            cof[7] = 9.98436957801957E-06;
            cof[8] = 1.50563273514931E-07;
            y = xx;

            x = xx;

            tem = x + 7.5d;

            tem = tem - (x + 0.5d) * Math.Log(tem);

            ser = cof[0];

            for (int j = 1; j <= 8; j++)
            {
                y = y + 1;

                ser = ser + (cof[j] / y);

            }

            // Combines the (x + 0.5) * ln(x + 7.5) - (x + 7.5) part with the log of the scaled
            // series divided by x.
            return -tem + Math.Log(2.506628274631 * ser / x);
        
        }
        //-------------------------------------------------------Probability for attacker win with maximum 4 rounds of battle  -------------------

        public static double probab_ad4(long start_a, long start_d)
        {
            // Adds probab4 over end states with no attackers left, for one to start_d defenders.
            // The ends (0,1) and (0,2) come straight from probab4. For three or more defenders, it
            // multiplies running sums of trans_3* and trans_4* values by Probab_standard terms
            // instead of calling probab4 once per end.
            double result;
            long k;
            double[,] remain = null;

            long d_even;



            result = 0;


            // probab_ad4 redirects only when start_a < start_d, and probab_dd4 only when start_a >
            // start_d. Each redirect therefore lands in a direct computation and never loops back.
            if (start_a < start_d)
            {
                result = 1d-probab_dd4(start_a,start_d);
                return result;
            }
            result = result + probab4(start_a,start_d,0L,1L);

            if (start_d == 1L)
            {
                return result;
            }

            if (start_d == 2L)
            {
                result = result + probab4(start_a,start_d,0,2); 
                return result;
            }

            // Rows 0 to start_d - 2 hold running sums: row k adds trans values for steps 0 to k,
            // taking the odd variant at odd k and the even variant at even k. Column 1 uses the
            // trans_3 family and column 2 the trans_4 family.
            remain = new double[start_d - 1,3];

            remain[0,1] = trans_3even(0L); 
            remain[0,2] = trans_4even(0L);


            //Previuos bug. I had forgot that d_1 max = d -1 max = d - 2: for d = even, dd - d_1 = 2 + d_1
            //                                                             for d = odd, dd - d_1 = 1 + d_1          

            for (k = 1L; k <= start_d - 4;k = k + 2)
            {
                // Fills two rows per pass. The tail below completes the last row, start_d - 2, for
                // odd start_d, or the last two rows for even start_d. With start_d = 5 the loop
                // fills rows 1 and 2, and the tail fills row 3.
                remain[k,1] = remain[k -1L,1] + trans_3odd(k); 
                remain[k + 1,1] = remain[k,1] + trans_3even(k + 1L);

                remain[k,2] = remain[k -1L,2] + trans_4odd(k); 
                remain[k + 1,2] = remain[k,2] + trans_4even(k + 1L);

            }

            //Serparti even from odd

            if (start_d % 2 == 1)
            {
                k = start_d - 2;
                remain[k,1] = remain[k - 1L,1] + trans_3odd(k);

                remain[k,2] = remain[k - 1L,2] + trans_4odd(k);
            }
            else
            {
                k = start_d - 3;
                remain[k,1] = remain[k - 1L,1] + trans_3odd(k);
                remain[k + 1L,1] = remain[k,1] + trans_3even(k + 1L); 

                remain[k,2] = remain[k - 1L,2] + trans_4odd(k);
                remain[k + 1L,2] = remain[k,2] + trans_4even(k + 1L);

            }

            // d_even chooses the k parity that keeps each Probab_standard drop even; the other k
            // would only add zeros. For (5,4), d_even = 0, so column 1 uses k = 2 and 4 with
            // Probab_standard(2,2) and (2,0), and column 2 uses k = 3 with Probab_standard(1,1).
            d_even = (start_a + start_d - 1) % 2;

            for (k = 2 + d_even; k <= start_d; k += 2)
            {
                result = result + remain[k -2L,1] * Probab_standard(start_a - 3L,start_d - k);
            }

            for (k = 3 - d_even; k <= start_d; k += 2)
            {
                result = result + remain[k -2L,2] * Probab_standard(start_a - 4L,start_d - k);
            }
            return result;
        }
    
        
        /// <summary>
        /// Adds probab4 over end states with no defenders left. The ends (1,0) and (2,0) come from
        /// probab4, and larger remaining attacker counts come from the two closed loops below.
        /// </summary>
        public static double probab_dd4(long start_a, long start_d)
        {
            double result;  // probably just a small float is enough to estimate probability
            long k;
            long d_even;
            result = 0;

            if (start_a > start_d)
           {
                result = 1d - probab_ad4(start_a, start_d);
                return result;
            }
            result = result + probab4(start_a,start_d,1L,0L);
            if (start_a == 1L)
            {
                return result;
            }

            result = result + probab4(start_a,start_d,2L,0L);
            if (start_a == 2L)
            {
                return result;
            }

            // For start (4,4), d_even = 1, so the first loop runs only k = 4 with
            // Probab_standard(0,2) and the second only k = 3 with Probab_standard(1,1). Both drops
            // are even.
            d_even = (start_a + start_d - 1) % 2;  

            for (k = 3 + d_even; k <= start_a; k= k +2)
            {
                // pro_31_d + pro_31_a = 1, so 1 - pro_31_a^(k-3) equals pro_31_d * (1 + pro_31_a +
                // ... + pro_31_a^(k-4)). That sums every number of attackers lost at one defender
                // before the last defender falls.
                result = result + (pro_32_2d + pro_32_ad*(1d-Math.Pow(pro_31_a,k-3)))*Probab_standard(start_a - k,start_d - 2L) ;
            }

          
            for (k = 4 - d_even; k <= start_a; k += 2)
            {
                // The factor 1 - pro_31_a^(k-2) is the same geometric sum with one more possible
                // attacker loss.
                result = result + 0.37165637860082 * (1d - Math.Pow(pro_31_a,k - 2)) * Probab_standard(start_a - k,start_d - 3);
            }
		
           

            return result;
        }      
        // Using four function above we calculate 2 expacted value el_a el_d, and this maybe is the final goal for all the previous things
        public static double el_a(long start_a, long start_d)
        {
            // Expected attackers lost: each end with a_1 attackers and no defenders is weighted by
            // start_a - a_1. el_a(1,1) = 0 * pro_11_d + (1 - pro_11_d) * 1, about 0.5833.
            double result;

            long a_1; // number of remaining attackers

            double sum_ns;

            result = 0;

            
            double temp;

            temp = 0;



            sum_ns = 0;

            for (a_1 = 1; a_1 <= start_a; a_1++)
            {
                temp = probab4(start_a, start_d, a_1, 0);

                sum_ns = sum_ns + temp;

                result = result + (start_a - a_1) * temp;
            }

            // Any probability not spent on defender-free ends counts as losing all start_a
            // attackers.
            result = result + (1d - sum_ns) * start_a;

            return result;


        }
        /// <summary>
        /// Mirror of el_a over ends with no attackers. el_d(1,1) = (1 - pro_11_a) * 1, about
        /// 0.4167.
        /// </summary>
        public static double el_d(long start_a, long start_d)
        {
            double result;

            long d_1; // number of remaining defenders

            double sum_ns;
            result = 0;

            double temp;

            temp = 0;

            


            sum_ns = 0;

            for (d_1 = 1; d_1 <= start_d; d_1++)
            {
                temp = probab4(start_a, start_d, 0, d_1);
                sum_ns = sum_ns + temp;   
                result = result + (start_d - d_1) * temp;

            }

            // The leftover probability counts as losing all start_d defenders.
            result = result + (1 - sum_ns) * start_d;

            return result;
        }

    }

}
