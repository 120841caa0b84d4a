/*
 * Builds the ordered task list for the controller. The data source is created first, then
 * CreatePracticeTask and CreateAssessmentTask add their tasks in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using ForagingTask;
using TaskPattern;
using EFMat;
using NewMuri;

namespace ForagingTask
{
    public class ForagingTaskTasks : GeneralTaskTasks
    {
        public ForagingTaskConfig _TaskConfig => TaskConfig as ForagingTaskConfig;

        public override void BuildTasks()
        {
            Tasks = new List<ITask>();
            // The data source must exist before the assessment builder is created, since that
            // builder is handed DataSource and reads its "assessment" dataset.
            CreateDataSource();
            CreatePracticeTask();
            CreateAssessmentTask();
        }

        protected override void CreateAssessmentTask()
        {

            // The builder gets the result of ShallowClone rather than _TaskConfig itself, and
            // BuildTask then sets Dataset on the config it holds.
            Tasks.Add(
                new ForagingTaskBaseTaskBuilder
                {
                    DataSource = DataSource,
                    TaskConfig = EFMatCloneUtil.ShallowClone(_TaskConfig),
                    ViewElements = ViewElements,
                    BuilderConfig = _TaskConfig.BuilderConfig,
                }.BuildTask());
        }
        protected override void CreateDataSource()
        {
            var dataSource = new ForagingTaskDataSource();
            dataSource.Configure(new ForagingTaskDataSourceConfig
            {
                TaskConfig = ShallowCloneConfig(_TaskConfig),
                DatasetSourceAssetSet = _TaskConfig.DatasetSourceAssetSet,
                DatasetId = _TaskConfig.DatasetId,
                DatasetSourceJsonOverride = _TaskConfig.DatasetSourceJsonOverride,
            });

            DataSource = dataSource;
        }
        /// <summary>
        /// ShallowCloneConfig is virtual, so subclasses can change how the data source's config
        /// copy is made.
        /// </summary>
        protected virtual ForagingTaskConfig ShallowCloneConfig(ForagingTaskConfig taskConfig) => EFMatCloneUtil.ShallowClone(taskConfig);
    }
}
