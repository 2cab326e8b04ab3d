// Stand-in for the native dialog plugin: each dialog prints and stays open until the host answers it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager
{
    class OpenDialog
    {
        public Action<bool> callback;
        public bool canCancel;
    }

    public static DialogManager Instance = new DialogManager();
    string decideLabel = "OK", cancelLabel = "Cancel", closeLabel = "Close";
    List<OpenDialog> open = new List<OpenDialog>();

    public int OpenCount { get { return open.Count; } }

    public void SetLabel(string decide, string cancel, string close)
    {
        decideLabel = decide;
        cancelLabel = cancel;
        closeLabel = close;
    }

    public void ShowSelectDialog(string title, string message, Action<bool> callback) { Show(title + " / " + message, callback, true); }
    public void ShowSelectDialog(string message, Action<bool> callback) { Show(message, callback, true); }
    public void ShowSubmitDialog(string title, string message, Action<bool> callback) { Show(title + " / " + message, callback, false); }
    public void ShowSubmitDialog(string message, Action<bool> callback) { Show(message, callback, false); }

    void Show(string text, Action<bool> callback, bool canCancel)
    {
        Engine.Print("dialog", text + " [" + decideLabel + (canCancel ? "/" + cancelLabel : string.Empty) + "]");
        open.Add(new OpenDialog { callback = callback, canCancel = canCancel });
    }

    /// <summary>The host presses the newest dialog's decide or cancel button; false when there is no such button.</summary>
    public bool Answer(bool decide)
    {
        if (open.Count == 0 || !decide && !open[open.Count - 1].canCancel) return false;
        OpenDialog dialog = open[open.Count - 1];
        open.Remove(dialog);
        dialog.callback(decide);
        return true;
    }
}
