namespace JALVOTIA.Core {
	/// <summary>
	/// What a task logs about the run it belongs to (the stage and the scripting context); see
	/// PartLoggingMeta.
	/// </summary>
	public interface ICoreTaskLoggingMeta {
	}

	/// <summary>
	/// A task config that carries the run's logging meta to the task's loggers.
	/// </summary>
	public interface ICoreTaskLoggingMetaSource {
		ICoreTaskLoggingMeta LoggingMeta { get; set; }
	}
}
