using RALNOFEN.Parameters;

/// <summary>
/// In the editor this defaults to 3 sets a block, with a minimum of 1.
/// </summary>
[IntFieldDisplay("Value", /*displayVariableName*/"Max sets", /*defaultValue*/ 3, /*minValue*/ 1, /*maxValue*/ int.MaxValue, /*units*/ "sets")]
public class FixedMaxSet : SimpleValueStore<int>, IMaxSet
{
    int IMaxSet.GetMax()
    {
        return Value;
    }
}
