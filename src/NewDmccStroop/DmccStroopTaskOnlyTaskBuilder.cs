using CoreTP;
using JALVOTIA.Core;

namespace NewDmccStroop
{
    /// <summary>
    /// The assessment alone, without tutorial screens.
    /// </summary>
    public class DmccStroopTaskOnlyTaskBuilder : DmccStroopBaseTaskBuilder
    {
        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return null;
        }
    }
}
