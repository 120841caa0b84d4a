/*
 * An info view that stays hidden when presented: DoPresent skips the base show, config and aux
 * steps, and ShowContainers keeps both panels inactive. The bubble appears only through
 * ShowBubble, and ShowMessage writes into the title.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat {
public class EFMatBubbleInfoView: EFMatInfoView
{
    protected override bool DoPresent()
    {
        return false;      
    }
   
    protected override void ShowContainers(bool show)
    {
        _elements.content.gameObject.SetActive(false);
        _elements.container.gameObject.SetActive(false);
    }

    public void ShowBubble(bool show)
    {
        if (!show)
        {
            _elements.content.gameObject.SetActive(show);
            _elements.container.gameObject.SetActive(show);

            return;
        }

        // When showing, the container is activated before the content; when hiding, the content is
        // turned off first.
        _elements.container.gameObject.SetActive(show);
        _elements.content.gameObject.SetActive(show);
    }

    public void ShowMessage(string message)
    {
        SetTitle(message);
    }
}
}
