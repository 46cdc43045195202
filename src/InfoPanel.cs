/*
 * Shows and hides an info panel by setting the animator's "Show" bool, and opens a fixed external
 * web page from a button.
 */
using UnityEngine;

public class InfoPanel : MonoBehaviour
{

    public Animator infoAnimator;

    void Start ()
    {

    }

    public void ShowInfo()
    {
        infoAnimator.SetBool("Show", true);
    }

    public void HideInfo ()
    {
        infoAnimator.SetBool("Show", false);
    }

	public void InfoLinkPrivacy()
	{
		Application.OpenURL ("https://sampledevstudio.example/");
	}

}
