namespace EFMat
{
/// <summary>
/// A tro activity that plays a tutorial view (its keyframe sequences) and ends when the view is
/// done.
/// </summary>
public class EFMatTutorialActivity : EFMatTroActivity
{
    protected EFMatTutorialView _tutorialView;

    /// <summary>
    /// The activity's view becomes the tutorial view; a view the builder set only lends it its
    /// elements.
    /// </summary>
    protected override void CreateView()
    {
        if (_tutorialView != null) return;

        _tutorialView = View as EFMatTutorialView ?? CreateTutorialView();
        if (_tutorialView.Elements == null && View != null) _tutorialView.SetElements(View.Elements);
        View = _tutorialView;
    }

    protected override void PlayActivity()
    {
        PlayTutorial();
    }

    protected virtual void PlayTutorial()
    {
        _tutorialView?.Play();
    }

    protected virtual EFMatTutorialView CreateTutorialView()
    {
        return new EFMatTutorialView();
    }
}
}
