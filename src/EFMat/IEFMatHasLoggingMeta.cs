namespace EFMat
{
/// <summary>
/// A task config that carries the logging meta (stage info and scripting context) its loggers
/// write.
/// </summary>
public interface IEFMatHasLoggingMeta
{
    EFMatLoggingMeta LoggingMeta { get; set; }
}
}
