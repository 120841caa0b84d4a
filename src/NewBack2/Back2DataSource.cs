/*
 * Configures like its base data source, then logs an error, without stopping, when the task
 * config's dataset is not a Back2Dataset.
 */
using EFMat;

namespace NewBack2
{
    public class Back2DataSource : EFMatDataSource
    {
        private Back2TaskConfig _taskConfig { get { return TaskConfig as Back2TaskConfig; } }

        public override void Configure(EFMatDataSourceConfig config)
        {
            base.Configure(config);

            // check the dataset
            if (_taskConfig.dataset is not Back2Dataset) {
                UnityEngine.Debug.LogError("***** invalid dataset configuration");
            }
        }
    }

}
