using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A response button of the task views. A click on its Button, or its key while it is active,
/// records the response time and fires clickEventWithRef with the button. SetButtonActive turns it
/// on (stamping the start time) or off, fading it between activeAlpha and inactiveAlpha. It lives
/// in the global namespace because its callers share no other one.
/// </summary>
[RequireComponent(typeof(Button))]
public class GeneralResponseButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>The value the button reports, e.g. its position among the choices.</summary>
    public int index;

    public TMP_Text labelText;
    public TMP_Text keyLabelText;

    public Image imageFace;
    public Image imageShadow;
    public Image imageHighlight;
    public Image highlightOutline;

    public float activeAlpha = 1f;
    public float inactiveAlpha = 0.5f;

    /// <summary>When false, only the first press after activation counts.</summary>
    public bool AllowMultiplePresses;
    /// <summary>With multiple presses allowed, whether a later press replaces the response time.</summary>
    public bool OverwriteResponseTimeOnMultiplePresses;

    public UnityEvent<GeneralResponseButton> clickEventWithRef = new UnityEvent<GeneralResponseButton>();

    /// <summary>Fires when the button turns on or off, is pressed, released or hovered.</summary>
    public event Action<GeneralResponseButton> OnStateChange;

    /// <summary>Epoch time (ms) of the last activation; -1 before it.</summary>
    public double StartTime { get; private set; } = -1;
    public double StartTimeHardware { get; private set; } = -1;
    /// <summary>Epoch time (ms) of the counted press; -1 before it.</summary>
    public double ResponseTime { get; private set; } = -1;
    public double ResponseTimeHardware { get; private set; } = -1;

    public bool IsInteractable => _active && (Button == null || Button.interactable);
    public bool IsPressed { get; private set; }
    public bool IsHighlighted { get; private set; }

    private bool _active = true;
    private bool _pressed;
    private KeyCode _key = KeyCode.None;
    private Button _button;
    private bool _listening;

    private Button Button
    {
        get
        {
            if (_button == null) { _button = GetComponent<Button>(); }
            return _button;
        }
    }

    private void OnEnable()
    {
        if (_listening || Button == null) { return; }
        Button.onClick.AddListener(Press);
        _listening = true;
    }

    private void OnDisable()
    {
        if (!_listening || Button == null) { return; }
        Button.onClick.RemoveListener(Press);
        _listening = false;
    }

    private void Update()
    {
        if (_key != KeyCode.None && IsInteractable && Input.GetKeyDown(_key))
        {
            Press();
        }
    }

    /// <summary>
    /// Sets the key that presses this button; display shows it on keyLabelText. KeyCode.None
    /// turns the key off.
    /// </summary>
    public void SetKeyInput(KeyCode key, bool display)
    {
        _key = key;
        if (keyLabelText == null) { return; }

        keyLabelText.text = display && key != KeyCode.None ? "(" + key + ")" : "";
        keyLabelText.gameObject.SetActive(display && key != KeyCode.None);
    }

    public void SetButtonActive(bool active)
    {
        _active = active;
        if (Button != null) { Button.interactable = active; }

        if (active)
        {
            _pressed = false;
            StartTime = RALNOFEN.Utility.Epoch.Time;
            StartTimeHardware = Time.realtimeSinceStartupAsDouble * 1000.0;
        }

        SetAlpha(active ? activeAlpha : inactiveAlpha);
        OnStateChange?.Invoke(this);
    }

    private void SetAlpha(float alpha)
    {
        if (imageFace != null)
        {
            var color = imageFace.color;
            color.a = alpha;
            imageFace.color = color;
        }

        if (labelText != null)
        {
            var color = labelText.color;
            color.a = alpha;
            labelText.color = color;
        }
    }

    private void Press()
    {
        if (!IsInteractable) { return; }
        if (_pressed && !AllowMultiplePresses) { return; }

        if (!_pressed || OverwriteResponseTimeOnMultiplePresses)
        {
            ResponseTime = RALNOFEN.Utility.Epoch.Time;
            ResponseTimeHardware = Time.realtimeSinceStartupAsDouble * 1000.0;
        }

        _pressed = true;
        clickEventWithRef.Invoke(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsPressed = true;
        OnStateChange?.Invoke(this);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IsPressed = false;
        OnStateChange?.Invoke(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        IsHighlighted = true;
        OnStateChange?.Invoke(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsHighlighted = false;
        OnStateChange?.Invoke(this);
    }
}
