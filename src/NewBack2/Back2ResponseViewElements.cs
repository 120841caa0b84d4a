/*
 * Scene references the response view drives: two answer buttons and the feedback display.
 */
using JALVOTIA.Core;
using NewMuri;

namespace NewBack2
{
    public class Back2ResponseViewElements : CoreResponseViewElements
    {
        public MuriButton buttonA;
        public MuriButton buttonB;
        public MuriFeedbackViewElements feedback;
    }
}
