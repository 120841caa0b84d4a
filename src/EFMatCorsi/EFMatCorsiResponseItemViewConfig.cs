/*
 * Empty config type, so a response item view takes no settings.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiResponseItemViewConfig: ITaskViewConfig
    {
    }
}
