/*
 * Runs the build screen as a small state machine over one canvas Animator and one button label.
 * The label text doubles as state: "FINISH" while building, "BACK" while an item list is open, and
 * empty when idle. ShowHideBuild reads "BACK" to decide where to go next. Item lists and extra
 * lists are opened through their own Animators, where an ItemShow value of 1 goes with OnShow and
 * 2 with OnHide, and the last list of each kind is remembered so it can be closed later. Leaving
 * build mode triggers the build-finish interstitial outside the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildController : MonoBehaviour
{
	[SerializeField] private Animator buildAnimator;


	[SerializeField] private Text buildButtonTxt;

	public static BuildController instance;

	[HideInInspector] public bool isBuilding = false;

	[HideInInspector] public bool isItemsShowing = false;

	[HideInInspector] public bool isItemsExtraShowing = false;

	bool isShowingExtraButton = false;

	GameObject lastExtraButton;

	[SerializeField] SaveAndRestore gunSaveAndRestore;

	Animator lastAnimator;

	Animator lastExtraAnimator;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if(Application.isEditor && Input.GetKeyUp(KeyCode.Escape))
			ShowHideBuild();
	}

	public void ShowHideBuild()
	{
		// The order of checks matters: an open extra list closes first and returns to its parent
		// list, before the BACK case or the build toggle is considered.
		if(isItemsExtraShowing)
		{
			isItemsExtraShowing = false;
			lastExtraAnimator.SetInteger("ItemShow",2);
			lastAnimator.SetInteger("ItemShow",1);
			isItemsShowing = true;
			var showHideable = lastExtraAnimator.GetComponent<IShowHideable>();
            if(showHideable != null)
                showHideable.OnHide();
            showHideable = lastAnimator.GetComponent<IShowHideable>();
            if(showHideable != null)
                showHideable.OnShow();
			gunSaveAndRestore.Refresh(true);
			return;
		}

		// The mode is read from the label, so changing this string where it is set breaks the back
		// navigation.
		if(buildButtonTxt.text == "BACK")
		{
			gunSaveAndRestore.Refresh(true);
			if(isShowingExtraButton)
			{
				isShowingExtraButton = false;
				if(lastExtraButton != null)
					lastExtraButton.SetActive(false);
			}
			// CanvasInt 3 is build mode, as in the toggle below; 4 opens an item list and 0
			// returns to idle.
			buildAnimator.SetInteger("CanvasInt",3);
			isBuilding = true;
			buildButtonTxt.text = "FINISH";
			isItemsShowing = false;
			if(lastAnimator != null)
			{
				var showHideable = lastAnimator.GetComponent<IShowHideable>();
	            if(showHideable != null)
	                showHideable.OnHide();
				lastAnimator.SetInteger("ItemShow", 2);
			}
			return;
		}
		

		

		if(!isBuilding)
		{
			buildAnimator.SetInteger("CanvasInt",3);
			isBuilding = true;
			buildButtonTxt.text = "FINISH";
		}
		else
		{
			buildAnimator.SetInteger("CanvasInt",0);
			isBuilding = false;
			buildButtonTxt.text = "";
			if(!Application.isEditor)
	       		AdsManager.instance.ShowOnBuildFinish();
		}
	}

	public void ShowItemSelected(Animator scrollViewAnimator)
	{
		var showHideable = scrollViewAnimator.GetComponent<IShowHideable>();
            if(showHideable != null)
                showHideable.OnShow();
		// A second selection while a list is open goes through ShowHideBuild, which returns to
		// build mode because the label reads BACK; the list passed in is then hidden.
		if(this.isItemsShowing == true)
		{
			ShowHideBuild();
			isItemsShowing = false;
			scrollViewAnimator.SetInteger("ItemShow",2);
		}
		else
		{
			buildAnimator.SetBool("Build",false);
			buildButtonTxt.text = "BACK";
			isItemsShowing = true;
			buildAnimator.SetInteger("CanvasInt",4);
			scrollViewAnimator.SetInteger("ItemShow",1);
			lastAnimator = scrollViewAnimator;
			this.isBuilding = false;
		}
	}


	public void ShowExtraItemSeleced(Animator scrollViewAnimator)
	{
		// Opening an extra list hides the last extra button and closes the main item list.
		if(lastExtraButton != null)
		lastExtraButton.SetActive(false);
			scrollViewAnimator.SetInteger("ItemShow",1);
			lastExtraAnimator = scrollViewAnimator;
			isItemsExtraShowing = true;
			isItemsShowing = false;
			var showHideable = scrollViewAnimator.GetComponent<IShowHideable>();
            if(showHideable != null)
                showHideable.OnShow();
			if(lastAnimator != null)
			{
				lastAnimator.SetInteger("ItemShow",2);
				 showHideable = lastAnimator.GetComponent<IShowHideable>();
	            if(showHideable != null)
	                showHideable.OnHide();
			}
	}

	public void ShowExtraButton(GameObject extraButton)
	{
		// Hides the previous extra button first, so at most one stays active.
		if(lastExtraButton != null)
			lastExtraButton.SetActive(false);

		extraButton.SetActive(true);
		isShowingExtraButton = true;
		lastExtraButton = extraButton;
	}
}
