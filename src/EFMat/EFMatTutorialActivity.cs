namespace EFMat
{
/// <summary>
/// A tro activity that plays a tutorial view (its keyframe sequences) and ends when the view is
/// done.
/// </summary>
public class EFMatTutorialActivity : EFMatTroActivity
{
    protected EFMatTutorialView _tutorialView;

    protected override void CreateView()
    {
        if (View == null) View = CreateTutorialView();
        else if (View is EFMatTutorialView == false && CreateTutorialView() is EFMatTutorialView tutorialView)
        {
            tutorialView.SetElements(View.Elements);
            View = tutorialView;
        }
        _tutorialView = View as EFMatTutorialView;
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
