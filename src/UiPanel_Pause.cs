/*
 * Pause panel whose two buttons only forward resume and cancel requests to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPanel_Pause : MUI.MView<UiPanelType> {

    public override UiPanelType Type
    {
        get
        {
            return UiPanelType.Pause;
        }
    }

    public void OnButtonResume()
    {
        GameManager.Instance.ResumeGame();
    }

    public void OnButtonCancel()
    {
        GameManager.Instance.CancelGame();
    }
}
