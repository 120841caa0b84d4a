/*
 * Base class for every fluency dataset. It holds the list of trial items and Count, and gives
 * subclasses helpers that turn number-set strings such as "7+3" into items with computed answers.
 * Subclasses override CreateTrials to fill Trials and set Count. The base TrialAtIndex indexes the
 * list directly, so an out-of-range index throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyDataset
    {
        private System.Random rand = new System.Random();

        public int Count { get; protected set; }

        protected List<EFMatFluencyDatasetItem> Trials { get; set; }
        
        private EFMatFluencyDatasetConfig Config { get; set; }

        public virtual EFMatFluencyDataset CreateTrials()
        {
            Trials = new List<EFMatFluencyDatasetItem>();

            // Count starts at 0, so this base version builds an empty list unless Count was
            // already set; otherwise item i is the addition i+1.
            for (var i=0; i<Count; i++)
            {
                Trials.Add(new EFMatFluencyDatasetItem()
                {
                    operationSymbol = "+",
                    num1 = i,
                    num2 = 1,
                    answer = Answer(i, 1, "+")
                });
            }

            return this;
        }

        public virtual EFMatFluencyDatasetItem TrialAtIndex(int index)
        {
            // Returns the trial data for the index
            return Trials[index];
        }

        /// <summary>
        /// Example: "12÷4" gives the symbol "÷", splits into "12" and "4", parses 12 and 4, and
        /// computes the answer 3.
        /// </summary>
        protected EFMatFluencyDatasetItem NumberSetItemToTrial(string numbersetItem)
        {
            // Extract the operation symbol
            var opSymbol = OpertationSymbol(numbersetItem);

            // Extract the numbers
            var numbers = numbersetItem.Split(opSymbol, StringSplitOptions.None);
            // numbers[0] and numbers[1] are the text on either side of the first split; a string
            // with no recognised symbol yields one piece.
            var n1 = IntFromNumString(numbers[0]);
            var n2 = IntFromNumString(numbers[1]);
            
            // Calculate the answer
            var ans = Answer(n1, n2, opSymbol);

            return new EFMatFluencyDatasetItem()
            {
                operationSymbol = opSymbol,
                num1 = n1,
                num2 = n2,
                answer = ans,
            };
        }

        private string OpertationSymbol(string numbersetItem)
        {
            // Symbols are tested in this order and the first match wins. Multiplication is the
            // lowercase letter x, and an empty string is returned when no symbol is found.
            if (numbersetItem.Contains("-"))
            {
                return "-";
            }
            else if (numbersetItem.Contains("+"))
            {
                return "+";
            }
            else if (numbersetItem.Contains("x"))
            {
                return "x";
            }
            else if (numbersetItem.Contains("÷"))
            {
                return "÷";
            }
            return "";
        }
        
        protected int Answer(int num1, int num2, string operationSymbol)
        {
            if ("+" == operationSymbol)
            {
                return num1 + num2;
            }
            else if ("-" == operationSymbol)
            {
                return num1 - num2;
            }
            else if ("x" == operationSymbol)
            {
                return num1 * num2;
            }
            else if ("÷" == operationSymbol)
            {
                // Integer division truncates, so 7÷2 gives 3; a zero divisor throws
                // DivideByZeroException.
                return num1 / num2;
            }

            // Any symbol other than the four handled above gives -1.
            return -1;
        }

        private int IntFromNumString(string numString)
        {
            // Only FormatException is caught, which leaves the -1 in place. An out-of-range number
            // raises OverflowException and a null string raises ArgumentNullException, and both
            // pass up to the caller.
            var value = -1;
            try
            {
                value = int.Parse(numString);
            }
            catch (FormatException)
            {
                Debug.LogError($"[EFMatFluencyDataset] Can not parse numString: {numString}\n");
            }
            return value;
        }
    }
}
