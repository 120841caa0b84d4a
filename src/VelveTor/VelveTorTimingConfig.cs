using TaskPattern;
namespace VelveTor
{
    public class VelveTorTimingConfig : GeneralTaskTimingConfig
    {
        public float itiDuration;
    }
}
