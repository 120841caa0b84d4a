/*
 * Turns one logging instructions object into a list of instruction objects. It first adds one
 * equivalent instruction for each entry of the optional equivalents array, then one reaction-time
 * instruction if that object is present. An object with neither section yields an empty list.
 */
using LightJson;
using SimpleStimulusResponse.Task.Logging.Instructions;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation {
    public class SimpleStimulusResponseInstructionJsonInterpreter : ISimpleStimulusResponseJsonInterpreter {

        public List<ISimpleStimulusResponseInstruction> InterpretInstructions(JsonObject instructions) 
        {
            List<ISimpleStimulusResponseInstruction> logInstructions = new List<ISimpleStimulusResponseInstruction>();

            // Add instructions for equivalents
            JsonArray equivalents = (JsonArray) instructions["equivalents"];
            // The cast gives null when the key is absent or is not an array, so a missing section
            // is skipped and does not throw.
            if (equivalents != null) {
                foreach(JsonValue equivalent in equivalents) {
                    // Each element is cast to an object and passed unparsed to the instruction
                    // constructor.
                    SimpleStimulusResponseEquivalentInstruction logEquivalentsInstruction = new SimpleStimulusResponseEquivalentInstruction((JsonObject) equivalent);
                    logInstructions.Add(logEquivalentsInstruction);
                }
            }

            // Add instruction for reaction time
            JsonObject reactionTime = (JsonObject) instructions["reactionTime"];
            // Always added after every equivalent instruction, so the reaction-time instruction,
            // when present, is last in the list.
            if(reactionTime != null) {
                SimpleStimulusResponseReactionTimeInstruction reactionTimeInstruction = new SimpleStimulusResponseReactionTimeInstruction(reactionTime);
                logInstructions.Add(reactionTimeInstruction);
            }

            // Return complete list
            return logInstructions;
        }

    }
}
