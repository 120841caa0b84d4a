/*
 * Supplies a fixed maximum answer count, edited as a value defaulting to 4 with a minimum of 2.
 */
using RALNOFEN.Parameters;

[IntFieldDisplay("Value", /*displayVariableName*/"Max answers", /*defaultValue*/ 4, /*minValue*/ 2, /*maxValue*/ int.MaxValue, /*units*/ "answers")]
public class FixedMaxAnswer : SimpleValueStore<int>, IMaxAnswer
{
    int IMaxAnswer.GetMax()
    {
        return Value;
    }
}
