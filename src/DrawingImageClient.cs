/*
 * Turns pen, touch and mouse strokes over a RawImage into pixel draws on a shared
 * DrawingImageHost, and only the client set with SetAsActiveImage may use it. Update polls the
 * three devices each frame, and the first one to start a stroke sets activeInputType, which locks
 * the others out until it lifts. Screen points are converted to pixel coordinates and consecutive
 * points are joined with BezierCurves.PlotLine. Every plotted point goes through DrawOnImage,
 * which bounds-checks it, paints it in the current colour and reports it to OnDragPoint. Raw
 * Down/Drag/Up events and the OnDragBegin veto let other code follow or block strokes, and the
 * FakePointer methods replay them from pixel coordinates.
 */
using RALNOFEN.Drawing;
using RALNOFEN.Mathematics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.EnhancedTouch;
using UnityEngine.UI;
using Touch = UnityEngine.InputSystem.EnhancedTouch.Touch;
using TouchPhase = UnityEngine.InputSystem.TouchPhase;

/// <summary>
/// This script is intended for use on RawImages in a canvas, where you want to get the mouse or touch pointer
/// position relative to the RawImage and use that info to draw pixels on a texture you provide.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class DrawingImageClient : MonoBehaviour
{
    public enum DrawModeEnum { Draw, Erase }
    /// <summary>
    /// Returning false cancels the stroke before anything is drawn or reported; a null handler
    /// always lets it start.
    /// </summary>
    public delegate bool OnDragBeginHandler(int x, int y);
    public delegate void OnDragPointHandler (int x, int y);
    /// <summary>
    /// touchPressure is the touch or pen pressure, and null for mouse and FakePointer events.
    /// </summary>
    public delegate void OnRawDragEventHandler(RawDragEventType type, int x, int y, double? touchPressure);
    public enum RawDragEventType { Down, Drag, Up }
    [Header("Scene")]
    [SerializeField] private DrawingImageHost drawingImageHost;
    [Header("Colors")]
    [SerializeField] private Color32 backgroundColor = new Color32(255, 255, 255, 255);
    [SerializeField] private Color32 defaultDrawColor = new Color32(0, 0, 0, 255);


    private enum ActiveInputType { None, Touch, Mouse, Pen }
    /// <summary>
    /// Which device owns the current stroke; None means no stroke, and Update then polls all
    /// devices instead of just the owner.
    /// </summary>
    private ActiveInputType activeInputType = ActiveInputType.None;
    /// <summary>
    /// Last screen position of a live stroke, used as the start of the next line segment and as the
    /// Up position for mouse and pen.
    /// </summary>
    private Vector2 activeInputPosition;
    /// <summary>
    /// Finger index of the owning touch; -1 for mouse, pen or no stroke.
    /// </summary>
    private int activeInputId = -1;

    public bool AllowDrawing { get; set; } = true;
    DrawModeEnum _drawMode;


    SizeUnit drawRadiusUnit = SizeUnit.Pixels;
    float drawRadius = 2;
    SizeUnit eraseRadiusUnit = SizeUnit.Pixels;
    float eraseRadius = 5;
    /// <summary>
    /// Radius in use, in pixels, derived by UpdateDrawPixelRadius from the settings of the current
    /// mode.
    /// </summary>
    int drawPixelRadius = 1;
    Vector2Int overrideDrawingTextureSize = Vector2Int.zero;

    /// <summary>
    /// Changing mode swaps which radius is in effect, so the pixel radius is recomputed here.
    /// </summary>
    public DrawModeEnum DrawMode { get { return _drawMode; } set { _drawMode = value; UpdateDrawPixelRadius(); } }
    /// <summary>
    /// OverrideColor wins when set; otherwise erasing means painting the background colour.
    /// </summary>
    private Color CurrentColor => OverrideColor ?? (DrawMode == DrawModeEnum.Draw ? (Color)defaultDrawColor : backgroundColor);
    public Color? OverrideColor { get; set; }
    public int ImageWidth { get => drawingImageHost.ImageWidth; }
    public int ImageHeight { get => drawingImageHost.ImageHeight; }
    /// <summary>
    /// Cached locally and only forwarded to the shared host while this client owns it;
    /// SetAsActiveImage pushes the cached value on takeover.
    /// </summary>
    public int DrawPixelRadius { get => drawPixelRadius; private set { drawPixelRadius = value; if (IsActiveImage) drawingImageHost.DrawPixelRadius = value; } }
    /// <summary>
    /// When true, points are still bounds-checked and reported to OnDragPoint, but nothing is
    /// painted.
    /// </summary>
    public bool DisableDrawingVisualOnly { get; set; }
    public OnDragBeginHandler OnDragBegin { get; set; }
    public OnDragPointHandler OnDragPoint { get; set; }
    public OnDragPointHandler OnDragEnd { get; set; }
    public OnRawDragEventHandler OnRawDragEvent { get; set; }

    RectTransform rt;
    RawImage rawImage;

    void Awake()
    {
        DrawMode = DrawModeEnum.Draw;
        AllowDrawing = true;
        rt = GetComponent<RectTransform>();
        rawImage = GetComponent<RawImage>();

        // Touch.activeTouches, read in HandleTouchInput, only reports touches once enhanced touch
        // support is enabled.
        EnhancedTouchSupport.Enable();
    }


    void Update()
    {
        if (!IsActiveImage || !AllowDrawing) 
            return;
        // The checks run in sequence and reread activeInputType, so a pen stroke started this
        // frame skips touch and mouse, and a touch stroke likewise blocks the mouse.
        if (activeInputType is ActiveInputType.None or ActiveInputType.Pen) 
            HandlePenInput();
        if (activeInputType is ActiveInputType.None or ActiveInputType.Touch) 
            HandleTouchInput();
        if (activeInputType is ActiveInputType.None or ActiveInputType.Mouse) 
            HandleMouseInput();
    }

    void HandleTouchInput()
    {
        foreach (var touch in Touch.activeTouches)
        {
            // A touch counts if it is over the rect, or if it is the owning finger lifting
            // anywhere, so a stroke ending outside the image still ends. Moves outside the rect
            // are skipped, so on re-entry a line is drawn from the last inside point.
            if (RectTransformUtility.RectangleContainsScreenPoint(rt, touch.screenPosition)
                || (activeInputType == ActiveInputType.Touch && touch.finger.index == activeInputId && touch.phase is TouchPhase.Ended or TouchPhase.Canceled))
            {
                var id = touch.finger.index;
                var inputPos = touch.screenPosition;

                //touch began on button. initialize drag with this touch
                if (activeInputType == ActiveInputType.None && touch.phase == TouchPhase.Began)
                {
                    var (x, y) = ConvertToPixelLocation(inputPos);

                    if (OnDragBegin == null || OnDragBegin(x, y))
                    {
                        activeInputType = ActiveInputType.Touch;
                        activeInputId = id;
                        activeInputPosition = inputPos;

                        OnRawDragEvent?.Invoke(RawDragEventType.Down, x, y, touch.pressure);
                        DrawOnImage(inputPos);
                    }
                }
                //else if drag active and this is the current pointer
                else if (activeInputType == ActiveInputType.Touch && id == activeInputId)
                {
                    var (x, y) = ConvertToPixelLocation(inputPos);
                    switch (touch.phase)
                    {
                        //continuing drag
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            // Unchanged positions draw nothing, which avoids replotting the same
                            // point every frame.
                            if (activeInputPosition != inputPos)
                            {
                                DrawBetween(activeInputPosition, inputPos);
                                OnRawDragEvent?.Invoke(RawDragEventType.Drag, x, y, touch.pressure);
                                activeInputPosition = inputPos;
                            }
                            break;
                        //ending drag
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            OnDragEnd?.Invoke(x, y);
                            OnRawDragEvent?.Invoke(RawDragEventType.Up, x, y, touch.pressure);
                            activeInputPosition = inputPos;
                            // Clearing ownership lets any device start the next stroke.
                            activeInputType = ActiveInputType.None;
                            activeInputId = -1;
                            break;
                    }
                }
            }
        }
    }
    void HandleMouseInput()
    {
        if (Mouse.current is { } mouse)
        {
            var mousePressed = mouse.leftButton.isPressed;
            var mousePos = mouse.position.ReadValue();

            // Leaving the rect with the button held falls to the else branch and ends the stroke,
            // just as releasing does.
            if (mousePressed && RectTransformUtility.RectangleContainsScreenPoint(rt, mousePos))
            {
                var (x, y) = ConvertToPixelLocation(mousePos);
                if (activeInputType == ActiveInputType.None)
                {
                    // If vetoed, ownership stays None and the veto is asked again every frame the
                    // button is held inside the rect.
                    if (OnDragBegin == null || OnDragBegin(x, y))
                    {
                        activeInputType = ActiveInputType.Mouse;
                        activeInputId = -1;
                        OnRawDragEvent?.Invoke(RawDragEventType.Down, x, y, null);
                        DrawOnImage(mousePos);
                    }
                }
                else
                {
                    DrawBetween(activeInputPosition, mousePos);
                    OnRawDragEvent?.Invoke(RawDragEventType.Drag, x, y, null);
                }
                // Stored each frame the button is down inside the rect, so the next segment starts
                // here and the Up event uses the last inside position.
                activeInputPosition = mousePos;
            }
            else
            {
                if (activeInputType == ActiveInputType.Mouse)
                {
                    // The current position may lie outside the rect, so the stroke ends at the
                    // last point recorded inside it.
                    var (x, y) = ConvertToPixelLocation(activeInputPosition);

                    OnDragEnd?.Invoke(x, y);
                    OnRawDragEvent?.Invoke(RawDragEventType.Up, x, y, null);
                    activeInputType = ActiveInputType.None;
                }
            }
        }
    }

    void HandlePenInput()
    {
        if (Pen.current is not { } pen) return;
        
        var penPressed = pen.tip.isPressed;
        var penPos = pen.position.ReadValue();
        // Read every frame so the Up event carries the pressure of the lift frame.
        var penPressure = pen.pressure.ReadValue();

        if (penPressed && RectTransformUtility.RectangleContainsScreenPoint(rt, penPos))
        {
            var (x, y) = ConvertToPixelLocation(penPos);
            if (activeInputType == ActiveInputType.None)
            {
                if (OnDragBegin == null || OnDragBegin(x, y))
                {
                    activeInputType = ActiveInputType.Pen;
                    activeInputId = -1;
                    OnRawDragEvent?.Invoke(RawDragEventType.Down, x, y, penPressure);
                    DrawOnImage(penPos);
                }
            }
            else if (activeInputType == ActiveInputType.Pen)
            {
                // As with touch, an unchanged pen position draws nothing.
                if (activeInputPosition != penPos)
                {
                    DrawBetween(activeInputPosition, penPos);
                    OnRawDragEvent?.Invoke(RawDragEventType.Drag, x, y, penPressure);
                }
            }
            activeInputPosition = penPos;
        }
        else
        {
            if (activeInputType == ActiveInputType.Pen)
            {
                var (x, y) = ConvertToPixelLocation(activeInputPosition);

                OnDragEnd?.Invoke(x, y);
                OnRawDragEvent?.Invoke(RawDragEventType.Up, x, y, penPressure);
                activeInputType = ActiveInputType.None;
            }
        }
    }

    /// <summary>
    /// Unity calls this when the rect's size changes; only the owning client rebuilds the host's
    /// texture.
    /// </summary>
    void OnRectTransformDimensionsChange()
    {
        if (IsActiveImage)
            drawingImageHost.RecreateDrawingTexture();
    }

    /// <summary>
    /// Returns true if this DrawingImage is the one currently using the DrawingImageHost's RawImage.
    /// </summary>
    public bool IsActiveImage => drawingImageHost.TargetRawImage == rawImage;

    /// <summary>
    /// Pushes this client's cached radius, texture size override and background to the host before
    /// claiming its target, then clears the image to that background.
    /// </summary>
    public void SetAsActiveImage()
    {
        drawingImageHost.DrawPixelRadius = DrawPixelRadius;
        drawingImageHost.OverrideDrawingTextureSize = OverrideDrawingTextureSize;
        drawingImageHost.BackgroundColor = backgroundColor;

        drawingImageHost.TargetRawImage = rawImage;

        drawingImageHost.ClearImage(backgroundColor);
    }

    /// <summary>
    /// Takes pixel coordinates rather than screen points, truncating fractions, and leaves the live
    /// stroke state untouched; each plotted point still goes through DrawOnImage.
    /// </summary>
    public void FakePointerDrag(Vector2 prevPosition, Vector2 position)
    {
        (int x0, int y0) = ((int)prevPosition.x, (int)prevPosition.y);
        (int x1, int y1) = ((int)position.x, (int)position.y);
        BezierCurves.PlotLine(x0, y0, x1, y1, DrawOnImage);

        OnRawDragEvent?.Invoke(RawDragEventType.Drag, x1, y1, null);
    }
    public void FakePointerDown(Vector2 position)
    {
        (int x, int y) = ((int)position.x, (int)position.y);
        // Same veto as a real pointer, but no ownership is taken, so Update may still start a real
        // stroke.
        if (OnDragBegin == null || OnDragBegin(x, y))
        {
            OnRawDragEvent?.Invoke(RawDragEventType.Down, x, y, null);
            DrawOnImage(x, y);
        }
    }
    public void FakePointerUp(Vector2 position)
    {
        (int x, int y) = ((int)position.x, (int)position.y);
        OnDragEnd?.Invoke(x, y);

        OnRawDragEvent?.Invoke(RawDragEventType.Up, x, y, null);
    }

    /// <summary>
    /// Both ends are converted to pixels first, so the line is plotted in image space.
    /// </summary>
    void DrawBetween(Vector2 v0, Vector2 v1)
    {
        (int x0, int y0) = ConvertToPixelLocation(v0);
        (int x1, int y1) = ConvertToPixelLocation(v1);
        BezierCurves.PlotLine(x0, y0, x1, y1, DrawOnImage);
    }

    (int x, int y) ConvertToPixelLocation(Vector2 position)
    {
        // No camera is passed. The local point is measured from the pivot, and adding half the
        // rect size shifts the origin: for a 200x100 rect with a centred pivot, local (-100, -50)
        // becomes pixel (0, 0) and (0, 0) becomes (100, 50).
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, position, null, out var localPosition))
        {
            var x = (int)(localPosition.x + (rt.rect.width * 0.5f));
            var y = (int)(localPosition.y + (rt.rect.height * 0.5f));
            return (x, y);
        }
        else
        {
            // (-1, -1) lies outside every image, so DrawOnImage drops it.
            return (-1, -1);
        }
    }
    void DrawOnImage(Vector2 position)
    {
        var (x, y) = ConvertToPixelLocation(position);
        DrawOnImage(x, y);
    }
    public void DrawOnImage(int x, int y)
    {
        var imageWidth = ImageWidth;
        var imageHeight = ImageHeight;
        // Points off the host texture, including the conversion failure value, are discarded
        // before any paint or callback.
        if (x < 0 || x >= imageWidth || y < 0 || y >= imageHeight)
            return;

        if (!DisableDrawingVisualOnly)
            drawingImageHost.DrawOnImage(x, y, CurrentColor);
        // Fires only for in-bounds points, even when painting is disabled.
        OnDragPoint?.Invoke(x, y);
    }
    public void DrawPathOnImage(IEnumerable<Vector2Int> path, Color32 color)
    {  
        drawingImageHost.DrawPathOnImage(path, color);
    }
    public void DrawDottedLine(Vector2Int start, Vector2Int end, Color color, float lineLength, float spaceLength)
    {
        var imageWidth = ImageWidth;
        var imageHeight = ImageHeight;

        // Dashes are shortened and gaps widened by the brush diameter, so the brush doesn't bridge
        // the gaps. With radius 2, dash 10 and gap 4 become 6 and 8, a 14-pixel cycle. A point 20
        // pixels from the start sits at 6 and is drawn; one at 21 sits at 7 and is skipped.
        lineLength = Math.Max(1f, lineLength - (2f * drawPixelRadius));
        spaceLength += 2f * drawPixelRadius;
        var totalLength = lineLength + spaceLength;
        var totalDist = (end - start).magnitude;
        // Points go straight to the host, bypassing DrawOnImage's bounds check, OnDragPoint and
        // DisableDrawingVisualOnly.
        BezierCurves.PlotLine(start.x, start.y, end.x, end.y, (x, y) =>
        {
            var cycle = (new Vector2Int(x, y) - start).magnitude;
            cycle %= totalLength;
            if (cycle <= lineLength || totalDist - cycle < lineLength * 0.5f)
                drawingImageHost.DrawOnImage(x, y, color);
        });
    }

    public void ClearImage()
    {
        if (IsActiveImage)
            drawingImageHost.ClearImage(backgroundColor);
    }

    public void SetDrawRadius(SizeUnit unit, float radius)
    {
        drawRadiusUnit = unit;
        drawRadius = radius;
        // Values for the inactive mode are only stored; they take effect when the DrawMode setter
        // switches to that mode.
        if (DrawMode == DrawModeEnum.Draw)
            UpdateDrawPixelRadius();
    }
    public void SetEraseRadius(SizeUnit unit, float radius)
    {
        eraseRadiusUnit = unit;
        eraseRadius = radius;
        if (DrawMode == DrawModeEnum.Erase)
            UpdateDrawPixelRadius();
    }

    /// <summary>
    /// Drops the stroke silently: no OnDragEnd or Up event fires.
    /// </summary>
    public void EndCurrentDrag()
    {
        activeInputType = ActiveInputType.None;
        activeInputId = -1;
        activeInputPosition = Vector2.zero;
    }

    public Texture2D GetCroppedTexture()
    {
        // Returns null when another client owns the host.
        if (IsActiveImage)
            return drawingImageHost.GetCroppedTexture();
        return null;
    }

    void UpdateDrawPixelRadius()
    {
        var unit = DrawMode == DrawModeEnum.Erase ? eraseRadiusUnit : drawRadiusUnit;
        var radius = DrawMode == DrawModeEnum.Erase ? eraseRadius : drawRadius;
        // The mode picks which stored unit and radius are converted, and
        // DrawingMath.ConvertToPixels turns them into a pixel count.
        DrawPixelRadius = DrawingMath.ConvertToPixels(unit, radius);
    }

    /// <summary>
    /// Same caching as DrawPixelRadius: stored here and forwarded only while this client owns the
    /// host.
    /// </summary>
    public Vector2Int OverrideDrawingTextureSize { get => overrideDrawingTextureSize; set { overrideDrawingTextureSize = value; if (IsActiveImage) drawingImageHost.OverrideDrawingTextureSize = value; } }

}
