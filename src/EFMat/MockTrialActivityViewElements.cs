/*
 * Elements of a mock trial activity view: info view, bubble and the keyframe sequences it plays.
 */
using System.Collections.Generic;
using KAUI;

namespace EFMat
{
public class MockTrialActivityViewElements : EFMatTroActivityViewElements
{
    public EFMatInfoViewElements infoViewElements;
    public EFMatBubbleInfoViewElements bubbleViewElements;
    public List<TKeyframeSequence> sequences;
}
}
