/*
 * Each helper first sets DialogManager's three button labels to the Define constants, then shows
 * either a select dialog that passes the answer to the caller's callback or a submit dialog whose
 * callback does nothing.
 */
using System;

/// <summary>
/// Shorthands for DialogManager with the normal dialog labels.
/// </summary>
public static class Dialog
{
    public static void ShowSelectDialog(string message, Action<bool> callback)
    {
        _setNormalLabel();
        DialogManager.Instance.ShowSelectDialog(message, callback);
    }

    public static void ShowNormalDialog(string title, string text)
    {
        _setNormalLabel();
        DialogManager.Instance.ShowSubmitDialog(title, text, (bool result) => {});
    }

    public static void ShowTitleDialog(string title)
    {
        _setNormalLabel();
        DialogManager.Instance.ShowSubmitDialog(title, (bool result) => {});
    }

    private static void _setNormalLabel()
    {
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
    }
}
