using TaskPattern;

namespace EFMat
{
/// <summary>
/// Carries the keyboard input object (keys and their events) an EFMat builder hands to its
/// response view. Declared in EFMat: JALVOTIA.Core has a class of this name with other members,
/// and files import both TaskPattern and JALVOTIA.Core.
/// </summary>
public class GeneralTaskResponseKeyboardInputConfig : ITaskResponseViewKeyboardInputConfig
{
    public GeneralTaskResponseKeyboardInput keyboardInputObject;
}
}
