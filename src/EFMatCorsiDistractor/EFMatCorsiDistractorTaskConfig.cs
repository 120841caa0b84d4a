/*
 * Adds logging meta, a timing config, and the drag-mode and percentage-display switches that the
 * Corsi distractor task reads when setting up its loggers and each trial's views.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorTaskConfig : EFMatCongruencyTaskConfig, ITaskTimingConfigSource, IEFMatHasLoggingMeta
    {
        
        public EFMatLoggingMeta LoggingMeta { get; set; }

        public ITaskTimingConfig TimingConfig { get; set; }

        public bool UsingDragMode { get; set; }

        public bool ShowComplexPercentage { get; set; }
    }
}
