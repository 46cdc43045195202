/*
 * Exposes a scene singleton, set in Awake and reached through AndroidPlugins.instance, whose
 * public methods forward UI actions (social shares, toasts, a quit confirmation, a share sheet and
 * vibration) to the static SocialPlugin wrapper.
 */
using UnityEngine;
public class AndroidPlugins : MonoBehaviour {

	public static AndroidPlugins instance;

	void Awake () {
		instance = this;
	}

	public void callShareOnFacebook(string fbId){
		SocialPlugin.callShareOnFacebook (fbId);
	}
	public void callShareOnTwitter(string twId){

		SocialPlugin.callShareOnTwitter (twId);
	}

	public void makeToast(string str)
	{
		SocialPlugin.makeToast (str);
	}

	public void alert(){
		SocialPlugin.alert ("Are you sure you want to quit?");
	}
		
	public void openShareIntent(){
        // The share text adds MainActivity.instance.packageName to a store link, so MainActivity
        // must have run Awake before this is called.
        SocialPlugin.openShareIntent (" Get  " + "http://play.google.com/store/apps/details?id=" + MainActivity.instance.packageName, "Gun Builder Simulator Free");
	}

	public void Vibrate()
	{
		SocialPlugin.Vibrate (50);
	}

	public void callShareOnGooglePlus(string gpId){
		SocialPlugin.callShareOnGooglePlus (gpId);
	}
}
