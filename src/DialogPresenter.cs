/// <summary>
/// Opens a two-button native Android dialog and forwards its result to ResultCallback. ShowDialog,
/// CreateDialog and init each create the dialog from the given title, message and button labels,
/// then subscribe OnCompleteListener to its OnComplete event. The listener passes the result on
/// unchanged.
/// </summary>
public class DialogPresenter {
    public System.Action<MNDialogResult> ResultCallback;
    private void HandleResult(MNDialogResult res) {
        ResultCallback.Invoke(res);
    }
    private void ShowDialog(string title, string message, string yes, string no) {
        MNAndroidDialog dialog = MNAndroidDialog.Create(title, message, yes, no);
        dialog.OnComplete += OnCompleteListener;
    }
    private void CreateDialog(string title, string message, string yes, string no) {
        MNAndroidDialog dialog = MNAndroidDialog.Create(title, message, yes, no);
        dialog.OnComplete += OnCompleteListener;
    }
    private static System.Action<MNDialogResult> noopCallback;
    private static void IgnoreResult(MNDialogResult result) {
    }
    private void init(string title, string message, string yes, string no) {
        MNAndroidDialog dialog = MNAndroidDialog.Create(title, message, yes, no);
        dialog.OnComplete += OnCompleteListener;
    }

    /// <summary>
    /// ResultCallback must be assigned before the dialog completes, or the invoke throws a
    /// NullReferenceException.
    /// </summary>
    private void OnCompleteListener(MNDialogResult res) {
        ResultCallback.Invoke(res);
    }
}
