/*
 * Handles player-type buttons. A positive id sets the dialog labels and shows a yes/no
 * confirmation. On yes, it saves the type on the Player, runs its "mouse_pos" lookup, asks
 * AppManager for its dialog and destroys this panel. Ids of zero or less do nothing.
 */
using UnityEngine;

public class PlayerSelectPanel : MonoBehaviour {
    private bool isLangJa = true;

    public void OnButtonClick(int typeId)
    {
        if (typeId > 0)
        {
            DialogManager.Instance.SetLabel(
                Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);

            string confirmText = "确定要那只" + Define.DEFAULA_PLAYE_NAME + "吗？";
            if (!isLangJa)
            {
                confirmText = "Are you sure you want to keep this " + Define.DEFAULA_PLAYE_NAME + "?";
            }

            DialogManager.Instance.ShowSelectDialog(confirmText, (result) =>
            {
                if (result)
                {
                    // The type is saved only after the user confirms, so cancelling leaves the
                    // stored type unchanged.
                    FindObjectOfType<Player>().SetPlayerType(typeId);
                    FindObjectOfType<Player>().SetPlayerGraphic();

                    FindObjectOfType<AppManager>().ShowNewDialog();

                    Destroy(gameObject);
                }
            });

            return;
        }
    }
}
