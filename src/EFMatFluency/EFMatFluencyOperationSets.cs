using System;
using System.Collections.Generic;

namespace EFMatFluency
{
    /// <summary>
    /// Builds fact lists in the number set's "num1 symbol num2" form from operand pairs. The
    /// halves follow the addition set: NumberSet1 holds the pairs whose first operand is larger
    /// and the even doubles, NumberSet2 those whose first operand is smaller and the odd doubles.
    /// </summary>
    internal static class EFMatFluencyFacts
    {
        /// <summary>Each pair (a, b) with both from 0 to max, as the symbol's fact.</summary>
        public static List<string> Facts(string symbol, int max, Func<int, int, bool> include)
        {
            var facts = new List<string>();
            for (var b = 0; b <= max; b++)
            {
                for (var a = 0; a <= max; a++)
                {
                    if (include(a, b))
                    {
                        facts.Add(Fact(symbol, a, b));
                    }
                }
            }
            return facts;
        }

        /// <summary>
        /// The fact of an operand pair: a - b is written as (a + b) - b and a ÷ b as (a × b) ÷ b,
        /// so every answer is a whole number from 0 to 10.
        /// </summary>
        public static string Fact(string symbol, int a, int b)
        {
            switch (symbol)
            {
                case "-": return (a + b) + "-" + b;
                case "÷": return (a * b) + "÷" + b;
                default: return a + symbol + b;
            }
        }

        public static bool FirstHalf(int a, int b) => a > b || (a == b && a % 2 == 0);
        public static bool SecondHalf(int a, int b) => a < b || (a == b && a % 2 == 1);
    }

    /// <summary>Subtraction facts undoing the addition facts: (a + b) - b with a and b from 0 to 10.</summary>
    public class EFMatFluencyNumberSetSubtraction : EFMatFluencyNumberSet
    {
        public List<string> NumberSet1() => EFMatFluencyFacts.Facts("-", 10, EFMatFluencyFacts.FirstHalf);
        public List<string> NumberSet2() => EFMatFluencyFacts.Facts("-", 10, EFMatFluencyFacts.SecondHalf);
        public override List<string> NumberSet() => EFMatFluencyFacts.Facts("-", 10, (a, b) => true);
    }

    /// <summary>Multiplication facts with both factors from 0 to 10.</summary>
    public class EFMatFluencyNumberSetMultiplication : EFMatFluencyNumberSet
    {
        public List<string> NumberSet1() => EFMatFluencyFacts.Facts("x", 10, EFMatFluencyFacts.FirstHalf);
        public List<string> NumberSet2() => EFMatFluencyFacts.Facts("x", 10, EFMatFluencyFacts.SecondHalf);
        public override List<string> NumberSet() => EFMatFluencyFacts.Facts("x", 10, (a, b) => true);
    }

    /// <summary>Division facts undoing the multiplication facts: (a × b) ÷ b with b from 1 to 10.</summary>
    public class EFMatFluencyNumberSetDivision : EFMatFluencyNumberSet
    {
        public List<string> NumberSet1() => EFMatFluencyFacts.Facts("÷", 10, (a, b) => b > 0 && EFMatFluencyFacts.FirstHalf(a, b));
        public List<string> NumberSet2() => EFMatFluencyFacts.Facts("÷", 10, (a, b) => b > 0 && EFMatFluencyFacts.SecondHalf(a, b));
        public override List<string> NumberSet() => EFMatFluencyFacts.Facts("÷", 10, (a, b) => b > 0);
    }

    /// <summary>Every fact of the four operations in one set.</summary>
    public class EFMatFluencyNumberSetAll : EFMatFluencyNumberSet
    {
        public override List<string> NumberSet()
        {
            var facts = new EFMatFluencyNumberSetAddition().NumberSet();
            facts.AddRange(new EFMatFluencyNumberSetSubtraction().NumberSet());
            facts.AddRange(new EFMatFluencyNumberSetMultiplication().NumberSet());
            facts.AddRange(new EFMatFluencyNumberSetDivision().NumberSet());
            return facts;
        }
    }

    /// <summary>
    /// The fixed sheet: 160 facts in a set order, blocks of twenty additions, subtractions and
    /// multiplications in turn, the operands stepping through 0 to 9.
    /// </summary>
    public class EFMatFluencyNumberSetWJ : EFMatFluencyNumberSet
    {
        private static readonly string[] symbols = { "+", "-", "x" };

        public override List<string> NumberSet()
        {
            var facts = new List<string>();
            for (var i = 0; i < 160; i++)
            {
                facts.Add(EFMatFluencyFacts.Fact(symbols[(i / 20) % symbols.Length], (i * 7 + 3) % 10, (i * 3 + 1) % 10));
            }
            return facts;
        }
    }
}
