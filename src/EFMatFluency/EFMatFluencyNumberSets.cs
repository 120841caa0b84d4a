/*
 * Holds the arithmetic fact lists the datasets draw from, as strings of the form "a+b" with no
 * spaces. NumberSetItemToTrial later splits them on the operator and parses both sides. Every
 * method builds a new list on each call. This matters because the datasets shuffle these lists in
 * place, and a fresh list means a shuffle never changes what a later caller receives. List sizes
 * shape the trial counts downstream. The random dataset uses as many rounds as the shortest
 * operation list has items, and the block dataset divides the shortest list's size by the block
 * size, so a short list limits how much of the longer lists is used.
 */
using System.Collections.Generic;

namespace EFMatFluency
{
    /// <summary>
    /// Base number set; callers hold the operation subclasses through their own types and call
    /// NumberSet1, NumberSet2 or NumberSet by the configured numberSet value.
    /// </summary>
    public class EFMatFluencyNumberSet
    {
        /// <summary>
        /// Returns a new empty list. Used in a dataset, an empty set makes the shortest-set size 0,
        /// so the random and block datasets would produce no trials at all.
        /// </summary>
        public virtual List<string> NumberSet()
        {
            return new List<string>();
        }
    }
    
    /// <summary>
    /// Addition facts with operands from 0 to 10 in three variants. The data source and the block
    /// dataset choose among them by numberSet: 1, 2, or any other value for the full list.
    /// </summary>
    public class EFMatFluencyNumberSetAddition : EFMatFluencyNumberSet
    {
        /// <summary>
        /// 62 items grouped by second operand from 0 to 9, mostly with the first operand at least
        /// as large, followed by six even doubles from 0+0 to 10+10. Example: "9+3" parses to 9 and
        /// 3 with answer 12. When combined with other operations in a block dataset, this list's 62
        /// items can cap the usable size of every other set.
        /// </summary>
        public List<string> NumberSet1()
        {
            return new List<string>()
            {
                // ======
                // = 0 =
                // a + 0
                "1+0",
                "2+0",
                "3+0",
                "4+0",
                "5+0",
                "6+0",
                "7+0",
                "8+0",
                "9+0",
                "10+0",
                
                // ======
                // = 1 =
                // a + 1
                "2+1",
                "3+1",
                "4+1",
                "5+1",
                "6+1",
                "7+1",
                "8+1",
                "9+1",
                "10+1",
                
                // ======
                // = 2 =
                // a + 2
                "3+2",
                "4+2",
                "5+2",
                "6+2",
                "7+2",
                "8+2",
                "9+2",
                "10+2",
                
                // ======
                // = 3 =
                // a + 3
                "4+3",
                "5+3",
                "6+3",
                "7+3",
                "8+3",
                "9+3",
                "10+3",
                
                // ======
                // = 4 =
                // a + 4
                "5+4",
                "6+4",
                "7+4",
                "8+4",
                "9+4",
                "10+4",
                
                // ======
                // = 5 =
                // a + 5
                "6+5",
                "7+5",
                "8+5",
                "9+5",
                "10+5",
                
                // ======
                // = 6 =
                // a + 6
                "7+6",
                "8+6",
                "9+6",
                "10+6",
                
                // ======
                // = 7 =
                // a + 7
                "8+7",
                "9+7",
                "10+7",
                
                // ======
                // = 8 =
                // a + 8
                "0+8",
                "9+8",
                "10+8",
                
                // ======
                // = 9 =
                // a + 9
                "10+9",
                
                // ======
                // = 0 =
                // 0 + a
                "0+0",

                // ======
                // = 2 =
                // 2 + a
                "2+2",
                
                // ======
                // = 4 =
                // 4 + a
                "4+4",
                
                // ======
                // = 6 =
                // 6 + a
                "6+6",
                
                // ======
                // = 8 =
                // 8 + a
                "8+8",
                
                // ======
                // = 10 =
                // 10 + a
                "10+10"
            };
        }

        /// <summary>
        /// 60 items in which the first operand is smaller than the second, grouped by first operand
        /// from 0 to 9, followed by the five odd doubles 1+1 to 9+9. Example: "2+7" parses to 2 and
        /// 7 with answer 9.
        /// </summary>
        public List<string> NumberSet2()
        {
            return new List<string>()
            {
                // ======
                // = 0 =
                // 0 + a
                "0+1",
                "0+2",
                "0+3",
                "0+4",
                "0+5",
                "0+6",
                "0+7",
                "0+8",
                "0+9",
                "0+10",
                
                // ======
                // = 1 =
                // 1 + a
                "1+2",
                "1+3",
                "1+4",
                "1+5",
                "1+6",
                "1+7",
                "1+8",
                "1+9",
                "1+10",
                
                // ======
                // = 2 =
                // 2 + a
                "2+3",
                "2+4",
                "2+5",
                "2+6",
                "2+7",
                "2+8",
                "2+9",
                "2+10",
                
                // ======
                // = 3 =
                // 3 + a
                "3+4",
                "3+5",
                "3+6",
                "3+7",
                "3+8",
                "3+9",
                "3+10",
                
                // ======
                // = 4 =
                // 4 + a
                "4+5",
                "4+6",
                "4+7",
                "4+8",
                "4+9",
                "4+10",
                
                // ======
                // = 5 =
                // 5 + a
                "5+6",
                "5+7",
                "5+8",
                "5+9",
                "5+10",
                
                // ======
                // = 6 =
                // 6 + a
                "6+7",
                "6+8",
                "6+9",
                "6+10",
                
                // ======
                // = 7 =
                // 7 + a
                "7+8",
                "7+9",
                "7+10",
                
                // ======
                // = 8 =
                // 8 + a
                "8+9",
                "8+10",
                
                // ======
                // = 9 =
                // 9 + a
                "9+10",

                // ======
                // = 1 =
                // 1 + a
                "1+1",
                
                // ======
                // = 3 =
                // 3 + a
                "3+3",
                
                // ======
                // = 5 =
                // 5 + a
                "5+5",
                
                // ======
                // = 7 =
                // 7 + a
                "7+7",
                
                // ======
                // = 9 =
                // 9 + a
                "9+9"
            };
        }

        /// <summary>
        /// All 121 pairs with both operands from 0 to 10, grouped by second operand with the first
        /// operand ascending in each group of 11. The random dataset always uses this variant, and
        /// the block path uses it for any numberSet other than 1 or 2, including the default 0.
        /// </summary>
        public override List<string> NumberSet()
        {
            return new List<string>
            {
                // ======
                // = 0 =
                // a + 0
                "0+0",
                "1+0",
                "2+0",
                "3+0",
                "4+0",
                "5+0",
                "6+0",
                "7+0",
                "8+0",
                "9+0",
                "10+0",

                // ======
                // = 1 =
                // a + 1
                "0+1",
                "1+1",
                "2+1",
                "3+1",
                "4+1",
                "5+1",
                "6+1",
                "7+1",
                "8+1",
                "9+1",
                "10+1",

                // ======
                // = 2 =
                // a + 2
                "0+2",
                "1+2",
                "2+2",
                "3+2",
                "4+2",
                "5+2",
                "6+2",
                "7+2",
                "8+2",
                "9+2",
                "10+2",

                // ======
                // = 3 =
                // a + 3
                "0+3",
                "1+3",
                "2+3",
                "3+3",
                "4+3",
                "5+3",
                "6+3",
                "7+3",
                "8+3",
                "9+3",
                "10+3",

                // ======
                // = 4 =
                // a + 4
                "0+4",
                "1+4",
                "2+4",
                "3+4",
                "4+4",
                "5+4",
                "6+4",
                "7+4",
                "8+4",
                "9+4",
                "10+4",

                // ======
                // = 5 =
                // a + 5
                "0+5",
                "1+5",
                "2+5",
                "3+5",
                "4+5",
                "5+5",
                "6+5",
                "7+5",
                "8+5",
                "9+5",
                "10+5",

                // ======
                // = 6 =
                // a + 6
                "0+6",
                "1+6",
                "2+6",
                "3+6",
                "4+6",
                "5+6",
                "6+6",
                "7+6",
                "8+6",
                "9+6",
                "10+6",

                // ======
                // = 7 =
                // a + 7
                "0+7",
                "1+7",
                "2+7",
                "3+7",
                "4+7",
                "5+7",
                "6+7",
                "7+7",
                "8+7",
                "9+7",
                "10+7",

                // ======
                // = 8 =
                // a + 8
                "0+8",
                "1+8",
                "2+8",
                "3+8",
                "4+8",
                "5+8",
                "6+8",
                "7+8",
                "8+8",
                "9+8",
                "10+8",

                // ======
                // = 9 =
                // a + 9
                "0+9",
                "1+9",
                "2+9",
                "3+9",
                "4+9",
                "5+9",
                "6+9",
                "7+9",
                "8+9",
                "9+9",
                "10+9",

                // ======
                // = 10 =
                // a + 10
                "0+10",
                "1+10",
                "2+10",
                "3+10",
                "4+10",
                "5+10",
                "6+10",
                "7+10",
                "8+10",
                "9+10",
                "10+10"
            };
        }
    }
}
