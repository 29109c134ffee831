/*
 * Shows a native Android yes/no dialog through MNAndroidNative and turns the button index the
 * native side sends back into an MNDialogResult. Create builds a new GameObject holding this
 * component, fills the inherited title and message plus both button labels, then shows the dialog
 * straight away. The result callback raises OnComplete and then destroys that GameObject.
 */
using UnityEngine;
using System;

public class MNAndroidDialog : MNPopup {

	
	public string yes;
	public string no;
	
	//Creates a dialog with yes and no button as default
	public static MNAndroidDialog Create(string title, string message) {
		return Create(title, message, "Yes", "No");
	}
	
	//Creates a dialog with yes and no button
	public static MNAndroidDialog  Create(string title, string message, string yes, string no) {
		// Each call makes its own GameObject, which the result callback later destroys.
		MNAndroidDialog instance =  new GameObject("AndroidPopUp").AddComponent<MNAndroidDialog>();
		
		instance.title = title;
		instance.message = message;
		
		instance.yes = yes;
		instance.no = no;
		
		// The fields must be set first because init passes them straight to the native dialog.
		instance.init();
		
		
		return instance;
	}



	

	//--------------------------------------
	// INITIALIZE
	//--------------------------------------
	
	public void init() {
		
		// The theme comes from the shared platform settings, not from this instance.
		MNAndroidNative.showDialog(title, message, yes, no,MNP_PlatformSettings.Instance.AndroidDialogTheme);
		
	}


	//--------------------------------------
	//  EVENTS
	//--------------------------------------

	//will be called automaticly from native code when actions complete
	public void onPopUpCallBack(string buttonIndex) {
		// The index arrives as text: "0" becomes YES and "1" becomes NO; text that is not a number
		// makes Convert throw before the GameObject is destroyed.
		int ind = Convert.ToInt16(buttonIndex);
		
		switch(ind) {
			
		case 0:
			OnComplete(MNDialogResult.YES);
			
			break;
			
		case 1:
			OnComplete(MNDialogResult.NO);
			
			break;
			
		}
		
		// Runs for any index, so an index other than 0 or 1 closes the dialog without raising
		// OnComplete.
		GameObject.Destroy(this.gameObject);
		
	}



    public void ShowDialog() {
        MNAndroidNative.showDialog(title, message, yes, no, MNP_PlatformSettings.Instance.AndroidDialogTheme);
    }


    public void HandlePopUpResult(string buttonIndex) {
        // Maps the index and destroys the GameObject the same way as onPopUpCallBack.
        int ind = Convert.ToInt16(buttonIndex);

        switch (ind) {

            case 0:
                OnComplete(MNDialogResult.YES);

                break;

            case 1:
                OnComplete(MNDialogResult.NO);

                break;

        }

        GameObject.Destroy(this.gameObject);

    }


}
