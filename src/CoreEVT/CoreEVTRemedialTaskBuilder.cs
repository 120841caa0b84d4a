/*
 * Reuses the practice builder, including its sequence sized from the dataset trial count. It swaps
 * in the remedial task, the "remedial" dataset and the "remedial" tutorial key.
 */
using CoreTP;
using Muri.Core;
using NewMuri;
using JALVOTIA.Core;
using NewMuriHub;
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTRemedialTaskBuilder : CoreEVTPracticeTaskBuilder
    {
        protected override GeneralTask UseTask() => new CoreEVTRemedialTask();

        protected override CoreEVTDataset UseDataset(CoreEVTDataSource dataSource) => 
            dataSource.DatasetWithKey("remedial");

        protected override ICoreTaskTros UseCoreTaskTros() => new MuriTutorialTros();
        
        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig() =>
            new MuriTutorialsTrosConfig { tutorialKeys = new string[] { "remedial"} };
    }
}
