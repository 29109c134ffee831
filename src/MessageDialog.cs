/// <summary>
/// Opens a single-button native Android message and reports its closing through CompletedCallback.
/// ShowMessage and init each create the message and subscribe OnCompleteListener to OnComplete. The
/// dialog's result value is not passed on.
/// </summary>
public class MessageDialog {
    public System.Action CompletedCallback;
    private void ShowMessage(string title, string message, string ok) {
        MNAndroidMessage dialog = MNAndroidMessage.Create(title, message, ok);
        dialog.OnComplete += OnCompleteListener;
    }
    /// <summary>
    /// Unlike OnCompleteListener, this invokes CompletedCallback without a null check, so the
    /// callback must be assigned first.
    /// </summary>
    private void HandleResult(MNDialogResult res) {
        CompletedCallback.Invoke();
    }
    /// <summary>
    /// CompletedCallback is invoked when the message closes, if it has been assigned.
    /// </summary>
    private void OnCompleteListener(MNDialogResult res) {
        if (CompletedCallback != null) CompletedCallback.Invoke();
    }
    private static System.Action noopCallback;
    private static void DoNothing() { }

    private void init(string title, string message, string ok) {
        MNAndroidMessage dialog = MNAndroidMessage.Create(title, message, ok);
        dialog.OnComplete += OnCompleteListener;
    }
}
