using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.UI;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.UI.Panels;
using UnityEngine;

/// <summary>
/// The start scene's root: it holds the menu sub frames (the user menu first, the modules
/// settings) and one ModePanel of each kind, and shows one of them at a time. The BatteryManager
/// asks it for the panel of a stage and hands the screen back to the user menu when a battery ends.
/// </summary>
public class MenuManager : MonoBehaviour
{
    [SerializeField] private RALNOFENScienceUserIDMenu userIDMenu;
    [SerializeField] private ModulesUI modulesUI;
    [SerializeField] private RALNOFEN.MonoUtility.StatusPanel statusPanel;
    [SerializeField] private InstructionsPanel instructionsPanel;

    private readonly List<SubFrame> subFrames = new List<SubFrame>();
    private readonly List<ModePanel> modePanels = new List<ModePanel>();

    public SubFrame CurrentSubFrame { get; private set; }
    public ModePanel CurrentModePanel { get; private set; }

    public RALNOFENScienceUserIDMenu UserIDMenu => userIDMenu;
    public ModulesUI ModulesUI => modulesUI;
    public InstructionsPanel InstructionsPanel => instructionsPanel;
    public IReadOnlyList<ModePanel> ModePanels => modePanels;

    private void Awake()
    {
        userIDMenu.Initialize(statusPanel);
        statusPanel.gameObject.SetActive(false);
        Refresh();
        foreach (var frame in subFrames) frame.gameObject.SetActive(false);
        foreach (var panel in modePanels) panel.gameObject.SetActive(false);
    }

    private void Start()
    {
        if (CurrentSubFrame == null && CurrentModePanel == null)
        {
            ShowUserMenu();
        }
    }

    /// <summary>
    /// Collects the sub frames and panels under this object, for those added after Awake.
    /// </summary>
    public void Refresh()
    {
        subFrames.Clear();
        subFrames.AddRange(GetComponentsInChildren<SubFrame>(true));
        modePanels.Clear();
        modePanels.AddRange(GetComponentsInChildren<ModePanel>(true));
    }

    public void ShowUserMenu() => ShowSubFrame(userIDMenu);

    public void ShowSubFrame(SubFrame subFrame)
    {
        HideCurrent();
        CurrentSubFrame = subFrame;
        subFrame.gameObject.SetActive(true);
        subFrame.FocusAcquired();
    }

    public void ShowModePanel(ModePanel panel)
    {
        HideCurrent();
        CurrentModePanel = panel;
        panel.gameObject.SetActive(true);
        panel.FocusAcquired();
    }

    public void HideCurrent()
    {
        if (CurrentSubFrame != null)
        {
            CurrentSubFrame.FocusLost();
            CurrentSubFrame.gameObject.SetActive(false);
            CurrentSubFrame = null;
        }
        if (CurrentModePanel != null)
        {
            CurrentModePanel.FocusLost();
            CurrentModePanel.gameObject.SetActive(false);
            CurrentModePanel = null;
        }
    }

    /// <summary>
    /// The panel whose class has exactly this name, null when the scene holds none.
    /// </summary>
    public ModePanel GetModePanel(string typeName) => modePanels.FirstOrDefault(x => x.GetType().Name == typeName);

    /// <summary>
    /// The panel of exactly this type, null when the scene holds none.
    /// </summary>
    public ModePanel GetModePanel(Type type) => modePanels.FirstOrDefault(x => x.GetType() == type);
}
