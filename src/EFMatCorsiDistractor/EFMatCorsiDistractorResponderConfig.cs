/*
 * Extends the general responder config with a timing config for the Corsi distractor responder.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponderConfig : GeneralTaskResponderConfig
    {
        public EFMatCorsiDistractorTimingConfig timingConfig;
    }
}
