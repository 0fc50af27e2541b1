/*
 * Turns game events into panel switches: Menu at start and on cancel, InGame on start and resume,
 * then Pause and GameOver.
 */
using System.Linq;
using UnityEngine;
using MUI;

public enum UiPanelType
{
    Menu,
    InGame, 
    GameOver,
    Pause,
    None,
    Empty,
    Game
}

public class UiManager : MController<UiPanelType> {
    
    void Start()
    {
        SwitchPanel(UiPanelType.Menu);
    }
    public void OnGameStarted()
    {
        SwitchPanel(UiPanelType.InGame);
    }

    public void OnGameCanceled()
    {
        SwitchPanel(UiPanelType.Menu);
    }

    public void OnGamePaused()
    {
        SwitchPanel(UiPanelType.Pause);
    }

    public void OnGameResumed()
    {
        SwitchPanel(UiPanelType.InGame);
    }

    public void OnGameOver()
    {
        SwitchPanel(UiPanelType.GameOver);
    }

    /// <summary>
    /// Typed lookup that returns null when no panel has that type or the panel is not a T, and
    /// throws if two panels share the type.
    /// </summary>
    public T GetPanel<T>(UiPanelType panelType) where T : MView<UiPanelType>
    {
        return panels.Where (o => o.Type==panelType).SingleOrDefault() as T;
    }
}
