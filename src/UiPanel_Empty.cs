/*
 * Panel with no content; switching to it only hides whatever panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPanel_Empty : MUI.MView<UiPanelType> {

    public override UiPanelType Type {
        get {
            return UiPanelType.Empty;
        }
    }
}
