/*
 * Wraps MNAndroidDialog so callers get the yes/no result through the ResultHandler field. The
 * dialog is shown as soon as either constructor runs.
 */
using UnityEngine;
using System;

public class MobileNativeDialog {

    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check; assigning a handler
    /// replaces it.
    /// </summary>
    public Action<MNDialogResult> ResultHandler = delegate {};

	public MobileNativeDialog(string title, string message, string yes, string no) {
        init(title, message, yes, no);
	}

    //--------------------------------------
    //  Private Methods
    //--------------------------------------

    private void init(string title, string message, string yes, string no) {
        MNAndroidDialog pdd = MNAndroidDialog.Create(title, message, yes, no);
        pdd.OnComplete += OnCompleteListener;
    }


    // Creates a dialog with yes and no button as default
    public MobileNativeDialog(string title, string message) {
        init(title, message, "Yes", "No");
    }

    private void OnCompleteListener(MNDialogResult res) {
        // Passes the popup's result on unchanged.
        ResultHandler(res);
    }

}
