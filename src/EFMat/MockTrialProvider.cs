using TaskPattern;

namespace EFMat
{
/// <summary>
/// Supplies the mock trial view (a still picture of a trial) over the given elements, created once.
/// </summary>
public class MockTrialProvider
{
    protected EFMatMockTrialView View { get; set; }
    protected EFMatMockTrialViewElements ViewElements { get; set; }
    protected ITaskViewConfig ViewConfig { get; set; }

    public MockTrialProvider SetViewElements(EFMatMockTrialViewElements elements)
    {
        ViewElements = elements;
        View?.SetElements(elements);
        return this;
    }

    /// <summary>The config of the mock trial view (e.g. which rule it shows).</summary>
    public MockTrialProvider SetConfig(ITaskViewConfig config)
    {
        ViewConfig = config;
        View?.SetConfig(config);
        return this;
    }

    public virtual EFMatMockTrialView MockTrialView()
    {
        CreateView();
        if (View == null) return null;

        if (View.Elements == null) View.SetElements(ViewElements);
        if (View.Config == null && ViewConfig != null) View.SetConfig(ViewConfig);
        return View;
    }

    protected virtual void CreateView()
    {
        if (View == null) View = new EFMatMockTrialView();
    }
}
}
