/*
 * Builds a flanker trial list that meets requested counts of congruent and incongruent switch and
 * non-switch trials. GenerateSequence first draws a random string of codes A to D (congruent
 * switch, congruent non-switch, incongruent switch, incongruent non-switch). That string hits each
 * requested count and avoids an over-long run of non-switch codes. Each code then becomes the next
 * trial: an item of the right congruency is taken from one of four bags, and the previous trial's
 * direction is either flipped or kept. Whole attempts repeat until the final left and right counts
 * pass a balance check, and Initialize must run first to copy the four counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using RALNOFEN.Parameters;
using RALNOFEN.DataStructures.Generic;
using System.Diagnostics;

namespace SequenceGeneratorAlgorithm
{
    [PropertyChoiceInfo("This type of generation does not accept parameters where the ratio of total switch/non-switch is less than 2/32.")]
    [PropertyChoiceTitle("Congruency and Switch")]
    public class EFMatFlankerCongruentIncongruentGenerator: SequenceGeneratorAlgorithmBase
    {
        [DisplayInputField("CongruentSwitch")]
        public int CongruentSwitch { get; set; }

        [DisplayInputField("CongruentNonSwitch")]
        public int CongruentNonSwitch { get; set; }

        [DisplayInputField("IncongruentSwitch")]
        public int IncongruentSwitch { get; set; }

        [DisplayInputField("IncongruentNonSwitch")]
        public int IncongruentNonSwitch { get; set; }

        /// <summary>
        /// Snapshots of the input properties, taken by Initialize. GenerateSequence reads only
        /// these.
        /// </summary>
        private int congruentSwitch;
        private int congruentNonSwitch;
        private int incongruentSwitch;
        private int incongruentNonSwitch;

        public override void Initialize()
        {
            congruentSwitch = CongruentSwitch;
            congruentNonSwitch = CongruentNonSwitch;
            incongruentSwitch = IncongruentSwitch;
            incongruentNonSwitch = IncongruentNonSwitch;
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            // Lower bound for the allowed length of a run of consecutive non-switch codes.
            int MIN_SWITCH_RATIO = 4;
            List<EFMatCongruency.EFMatCongruencyDatasetItem> sequence = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
            bool valid = false;
            // Sum of the four counts. It is the length of both the code string and the returned
            // list.
            int totalTrials = congruentSwitch + congruentNonSwitch + incongruentSwitch + incongruentNonSwitch;

            // One bag for each pairing of congruency and direction. Each bag gets totalTrials
            // items, so even a pass that draws every trial from one bag cannot exhaust it.
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> directionRightBag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> directionLeftBag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> incongruentDirectionRightBag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> incongruentDirectionLeftBag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();

            for (int i = 0; i < totalTrials; i++)
            {
                directionLeftBag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                });
                directionRightBag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                });

                incongruentDirectionLeftBag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                });

                incongruentDirectionRightBag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                });
            }

            // Each pass builds a fresh code string and trial list. A pass whose final left and
            // right counts fail the check clears the list and sets valid back to false.
            while (!valid)
            {
                bool invalidRatio = false;
                valid = true;

                // All four bags are reset at the start of each pass, before any item is popped.
                directionLeftBag.Reset();
                directionRightBag.Reset();
                incongruentDirectionLeftBag.Reset();
                incongruentDirectionRightBag.Reset();

                List<string> switchSequence = new List<string>();
                int curCongruentSwitch = 0;
                int curCongruentNonSwitch = 0;
                int curIncongruentSwitch = 0;
                int curIncongruentNonSwitch = 0;

                // Integer ratio of non-switch to switch trials, which sets the longest allowed run
                // of non-switch codes. With 24 non-switch and 8 switch, 24 / 8 = 3, which is not
                // above 4, so the limit becomes 4. With 30 non-switch and 2 switch over 32 trials,
                // 30 / 2 = 15 > 4, so the limit is 15 + (int)(32 * 0.1) = 15 + 3 = 18.
                int minSwitchRatio = (congruentNonSwitch + incongruentNonSwitch) / (congruentSwitch + incongruentSwitch);

                if (minSwitchRatio > MIN_SWITCH_RATIO)
                {
                    minSwitchRatio = minSwitchRatio + (int)(totalTrials * 0.1);
                }
                else
                {
                    minSwitchRatio = MIN_SWITCH_RATIO;
                }

                // Length of the current run of non-switch codes (B or D). Codes A and C reset it
                // to zero.
                int curNonSwitchRatio = 0;

                while (switchSequence.Count < totalTrials && !invalidRatio)
                {
                    // One of the four codes is picked at random. If that code has already reached
                    // its requested count, nothing is added and the loop tries again, so each code
                    // ends up exactly at its count.
                    int randNum = Random.Range(0, 4);
                    if (randNum == 0 && curCongruentSwitch < congruentSwitch)
                    {
                        curNonSwitchRatio = 0;
                        curCongruentSwitch++;
                        switchSequence.Add("A");
                    }
                    else if (randNum == 1 && curCongruentNonSwitch < congruentNonSwitch)
                    {
                        curNonSwitchRatio++;
                        curCongruentNonSwitch++;
                        switchSequence.Add("B");
                    }
                    else if (randNum == 2 && curIncongruentSwitch < incongruentSwitch)
                    {
                        curNonSwitchRatio = 0;
                        curIncongruentSwitch++;
                        switchSequence.Add("C");
                    }
                    else if (randNum == 3 && curIncongruentNonSwitch < incongruentNonSwitch)
                    {
                        curNonSwitchRatio++;
                        curIncongruentNonSwitch++;
                        switchSequence.Add("D");
                    }

                    // When a run of non-switch codes reaches the limit, the whole code string and
                    // all counters are thrown away. Drawing then starts over from empty within the
                    // same pass.
                    if (curNonSwitchRatio >= minSwitchRatio)
                    {
                        switchSequence.Clear();
                        curCongruentSwitch = 0;
                        curCongruentNonSwitch = 0;
                        curIncongruentSwitch = 0;
                        curIncongruentNonSwitch = 0;
                        curNonSwitchRatio = 0;

                        invalidRatio = false;
                    }
                    else if (switchSequence.Count == totalTrials && curNonSwitchRatio < minSwitchRatio)
                    {
                        // Reaching totalTrials codes with the current run still below the limit
                        // sets invalidRatio. That ends the drawing loop with a complete code
                        // string.
                        invalidRatio = true;
                    }
                }

                // Running counts of left and right trials in this pass, tested after the last
                // trial.
                int directionLeftCt = 0;
                int directionRightCt = 0;

                for (int i = 0; i < totalTrials; i++)
                {
                    // The first trial has no code before it, so it is taken at random from any of
                    // the four bags.
                    if (i == 0)
                    {
                        int randNum = Random.Range(0, 4);
                        if (randNum == 0)
                        {
                            sequence.Add(directionLeftBag.PopNext());
                            directionLeftCt++;
                        }
                        if (randNum == 1)
                        {
                            sequence.Add(directionRightBag.PopNext());
                            directionRightCt++;
                        }
                        if (randNum == 2)
                        {
                            sequence.Add(incongruentDirectionLeftBag.PopNext());
                            directionLeftCt++;
                        }
                        if (randNum == 3)
                        {
                            sequence.Add(incongruentDirectionRightBag.PopNext());
                            directionRightCt++;
                        }
                    }
                    else
                    {

                        // The code at index i-1 decides trial i. A takes a congruent item with the
                        // opposite direction to trial i-1, B a congruent item with the same
                        // direction, C an incongruent item with the opposite direction, and D an
                        // incongruent item with the same direction. For example, if trial i-1
                        // points Right and the code is C, trial i is incongruent Left.
                        if (switchSequence[i-1] == "A")
                        {
                            if (sequence[i-1].direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right)
                            {
                                sequence.Add(directionLeftBag.PopNext());
                                directionLeftCt++;
                            }
                            else
                            {
                                sequence.Add(directionRightBag.PopNext());
                                directionRightCt++;
                            }
                        }
                        else if (switchSequence[i-1] == "B")
                        {
                            if (sequence[i-1].direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right)
                            {
                                sequence.Add(directionRightBag.PopNext());
                                directionRightCt++;
                            }
                            else
                            {
                                sequence.Add(directionLeftBag.PopNext());
                                directionLeftCt++;
                            }
                        }
                        else if (switchSequence[i-1] == "C")
                        {
                            if (sequence[i-1].direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right)
                            {
                                sequence.Add(incongruentDirectionLeftBag.PopNext());
                                directionLeftCt++;
                            }
                            else
                            {
                                sequence.Add(incongruentDirectionRightBag.PopNext());
                                directionRightCt++;
                            }
                        }
                        else if (switchSequence[i-1] == "D")
                        {
                            if (sequence[i-1].direction == EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right)
                            {
                                sequence.Add(incongruentDirectionRightBag.PopNext());
                                directionRightCt++;
                            }
                            else
                            {
                                sequence.Add(incongruentDirectionLeftBag.PopNext());
                                directionLeftCt++;
                            }
                        }
                    }

                    // After the last trial the direction counts are tested. With an even total,
                    // any difference between left and right rejects the pass, so 16 trials need
                    // exactly 8 left and 8 right. The clauses for odd totals compare each count
                    // with totalTrials / 2.
                    if (i == totalTrials - 1)
                    {
                        if (directionLeftCt != directionRightCt && totalTrials % 2 == 0 || //if number of trials is even and lefts don't equal rights
                            (((directionLeftCt != directionRightCt + 1 && directionRightCt == totalTrials / 2) ||
                            (directionLeftCt + 1 != directionRightCt && directionLeftCt == totalTrials / 2)) && 
                            totalTrials % 2 == 0 && directionLeftCt != directionRightCt) ||
                            totalTrials % 2 == 1 && ((directionLeftCt != directionRightCt + 1 && directionRightCt == totalTrials / 2) ||
                            (directionLeftCt + 1 != directionRightCt && directionLeftCt == totalTrials / 2)))
                        {
                            // The list must be cleared here: it is created once outside the pass
                            // loop, and the next pass appends to it and reads it by index.
                            sequence.Clear();
                            valid = false;
                        }
                    }
                }
            }
            return sequence;
        }
    }
}
