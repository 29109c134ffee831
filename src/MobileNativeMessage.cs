/*
 * Shows a one-button native message through MNAndroidMessage as soon as it is constructed, and
 * calls MessageCallback when it closes.
 */
using UnityEngine;
using System;

public class MobileNativeMessage  {

    public Action MessageCallback = delegate {};

    public MobileNativeMessage(string title, string message) {
        init(title, message, "Ok");
    }

    private void init(string title, string message, string ok) {
        MNAndroidMessage pdd = MNAndroidMessage.Create(title, message, ok);
        pdd.OnComplete += OnCompleteListener;
    }

    private void OnCompleteListener(MNDialogResult res) {
        // The result is dropped; only the fact that the message closed is passed on.
        MessageCallback();
    }

    public MobileNativeMessage(string title, string message, string ok) {
        init(title, message, ok);
    }
}
