/*
 * Builds the ordered list of fluency tasks for one run from a single task config. BuildTasks
 * resets the list and configures one data source from the config's dataset fields. It then picks
 * one of three layouts: the new tutorial alone, the task-only assessment alone, or splash,
 * tutorial, practice, remedial and assessment, with each of the last four skipped when its enable
 * flag is off. Every builder gets the same data source and view elements but its own shallow copy
 * of the task config, and each BuildTask result is appended in that order.
 */
using System.Linq;
using Stimuli;
using System.Collections.Generic;
using TaskPattern;

namespace EFMatFluency
{
public class EFMatFluencyTasks : EFMat.IEFMatTasksBuilder
{

// ITaskBuilder

private List<ITask> _tasks;
public List<ITask> Tasks => _tasks;
/// <summary>
/// Zero before BuildTasks has run, while the list is still null.
/// </summary>
public int Count => _tasks != null ? _tasks.Count : 0;


// ITasksBuilder

public EFMatFluencyTaskConfig TaskConfig {get; set;}
/// <summary>
/// Readable only inside this class and its subclasses, which pass it on to every builder.
/// </summary>
public EFMatFluencyTaskControllerViewElements ViewElements {protected get; set;}

/// <summary>
/// Only BuildTaskOnly assigns it, to the task that builder just appended.
/// </summary>
public EFMatFluencyTask TaskOnlyTask {get; private set;}

// EFMatFluencyTasks

public EFMatFluencyDataSource DataSource {get; set;}


// ITasksBuilder

public void BuildTasks()
{
    _tasks = new List<ITask>();
    // Must run before any builder is created, since each builder is handed DataSource.
    CreateDataSource();
    // enableNewTutorial wins over taskOnly when both flags are set.
    if (TaskConfig.enableNewTutorial)
    {
        BuildNewTutorial();
    }
    else if (TaskConfig.taskOnly)
    {
        BuildTaskOnly();
    }
    else
    {
        BuildSplash();
        BuildTutorial();
        BuildPractice();
        BuildRemedial();
        BuildAssessment();
    }
}

void BuildTaskOnly()
{
    // If task ONLY, we skip building tutorial, practice, remedial.
    Tasks.Add(new EFMatFluencyTaskOnlyTaskBuilder
    {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfig),
        ViewElements = ViewElements,
        BuilderConfig = null
    }.BuildTask());
    // The as cast gives null if the appended task is not an EFMatFluencyTask.
    TaskOnlyTask = LastTask();
}

void BuildNewTutorial() {
    Tasks.Add(new EFMatFluencyNewTutorialTaskBuilder
    {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfig),
        ViewElements = ViewElements,
        BuilderConfig = null
    }.BuildTask());
}

void BuildSplash()
{
    Tasks.Add(new EFMatFluencySplashTaskBuilder
    {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfig),
        ViewElements = ViewElements,
        BuilderConfig = null
    }.BuildTask());
}

void BuildTutorial()
{
    if (TaskConfig.enableTutorial == false)
    {
        return;
    }
    Tasks.Add(new EFMatFluencyTutorialTaskBuilder
    {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfig),
        ViewElements = ViewElements,
        BuilderConfig = null
    }.BuildTask());
}

void BuildPractice()
{
    if (TaskConfig.enablePractice == false)
    {
        return;
    }
    Tasks.Add(new EFMatFluencyPracticeTaskBuilder
    {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfig),
        ViewElements = ViewElements,
        BuilderConfig = null
    }.BuildTask());
}

void BuildRemedial()
{
    // Remedial needs practice too: with enablePractice off it is skipped even when enableRemedial
    // is on.
    if (TaskConfig.enablePractice == false || TaskConfig.enableRemedial == false)
    {
        return;
    }
    Tasks.Add(new EFMatFluencyRemedialTaskBuilder
    {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfig),
        ViewElements = ViewElements,
        BuilderConfig = null
    }.BuildTask());
}

void BuildAssessment()
{
    if (TaskConfig.enableAssessment == false)
    {
        return;
    }
    Tasks.Add(new EFMatFluencyAssessmentTaskBuilder
    {
        DataSource = DataSource,
        TaskConfig = ShallowCloneConfig(TaskConfig),
        ViewElements = ViewElements,
        BuilderConfig = null
    }.BuildTask());
}

EFMatFluencyTask LastTask()
{
    return Tasks.Last() as EFMatFluencyTask;
}

// Override to configure data source
protected virtual void CreateDataSource()
{
    EFMatFluencyDataSource dataSource = new EFMatFluencyDataSource();
    // Shuold just be able to override this
    var config = new EFMatFluencyDataSourceConfig
    {
        randomSetFirst = TaskConfig.randomSetFirst,
        blockSampleCountPerNumberSet = TaskConfig.blockSampleCountPerNumberSet,
        qmDataset = TaskConfig.qmDataset,
        wjDataset = TaskConfig.wjDataset,
        additionDataset = TaskConfig.additionDataset,
        subtractionDataset = TaskConfig.subtractionDataset,
        multiplicationDataset = TaskConfig.multiplicationDataset,
        divisionDataset = TaskConfig.divisionDataset,
        allOperationsDataset = TaskConfig.allOperationsDataset,
        randomFixedDataset = TaskConfig.randomFixedDataset,
        numberSet = TaskConfig.numberSet,
        durationPerSet = TaskConfig.durationPerSet,
        datasetList = TaskConfig.datasetList,
    };
    dataSource.Configure(config);
    // Replaced on each BuildTasks call, so builders made by an earlier call keep the previous
    // source.
    DataSource = dataSource;

}

// So that each builder does not modify a shared config...
protected virtual EFMatFluencyTaskConfig ShallowCloneConfig(EFMatFluencyTaskConfig taskConfg)
{
    // Assignments a builder makes to its copy, such as dataSource and dataset, do not reach
    // TaskConfig or other builders, while objects the config refers to stay shared between copies.
    return EFMat.EFMatCloneUtil.ShallowClone(taskConfg);
}

}

}
