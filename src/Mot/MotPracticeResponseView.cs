/*
 * A response view subclass for practice that adds nothing but a private practice flag.
 */
namespace Mot
{
    public class MotPracticeResponseView : MotResponseView
    {
        private bool isPractice = true;
    }
}
