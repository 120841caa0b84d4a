using UnityEngine;
using DorbeDex.Garrerix.Span.New;

namespace DorbeDex.Garrerix.Span.Scene
{
    // needs to be on the bubble to show the speech bubble
    public class Bubble : MonoBehaviour
    {
        /// <summary>
        /// Set by either choice. ResetState only touches a bubble that was answered.
        /// </summary>
        bool played = false;
        public void CorrectChoice()
        {
            Animator anim = GetComponent<Animator>();
            anim.SetBool("Incorrect", false);
            anim.SetBool("Correct", true);
            played = true;
        }
        public void IncorrectChoice()
        {
            Animator anim = GetComponent<Animator>();
            anim.SetBool("Incorrect", true);
            played = true;
        }
        // when the bubble goes up, piggyback off that to make the mamaBug and bubble any extra things go up with it
        public void BubbleGoesUp()
        {
            // The bubble must have a parent. The parent rises only if it has a NewSpanObject.
            GameObject theThingToGoUpWithBubble = this.transform.parent.gameObject;
            if (theThingToGoUpWithBubble.GetComponent<NewSpanObject>() != null)
            {
                theThingToGoUpWithBubble.GetComponent<NewSpanObject>().goingUp = true;
            }
        }

        public void ResetState()
        {
            if (played)
            {
                Animator anim = GetComponent<Animator>();
                // The flags are cleared before Reset is triggered, so the animator does not go
                // straight back to an answer state.
                anim.SetBool("Incorrect", false);
                anim.SetBool("Correct", false);
                anim.SetTrigger("Reset");
                // removes art thrown up from the mamaBug needlessly
                GetComponent<SpriteRenderer>().sprite = null;
                played = false;
            }
        }
    }
}
