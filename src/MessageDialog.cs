/// <summary>
/// Only completion is reported; the button result is discarded.
/// </summary>
public class MessageDialog {
    public System.Action CompletedCallback;
    private void ShowMessage(string title, string message, string ok) {
        MNAndroidMessage dialog = MNAndroidMessage.Create(title, message, ok);
        dialog.OnComplete += OnCompleteListener;
    }
    private void HandleResult(MNDialogResult res) {
        CompletedCallback.Invoke();
    }
    /// <summary>
    /// CompletedCallback must be assigned before the message closes, or Invoke throws
    /// NullReferenceException.
    /// </summary>
    private void OnCompleteListener(MNDialogResult res) {
        CompletedCallback.Invoke();
    }
    private static System.Action noopCallback;
    private static void DoNothing() { }

    private void init(string title, string message, string ok) {
        MNAndroidMessage dialog = MNAndroidMessage.Create(title, message, ok);
        dialog.OnComplete += OnCompleteListener;
    }
}
