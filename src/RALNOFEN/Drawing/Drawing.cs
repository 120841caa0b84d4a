using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.Drawing
{
    using MonoBehaviour = UnityEngine.MonoBehaviour;
    using Math = System.Math;

    /// <summary>The unit a brush size is given in.</summary>
    public enum SizeUnit
    {
        Pixels = 0,
        Millimeters,
        Inches
    }

    public static class DrawingMath
    {
        /// <summary>
        /// A size in whole pixels (at least 1): pixels as given, lengths by the screen's dpi.
        /// </summary>
        public static int ConvertToPixels(SizeUnit unit, float size)
        {
            double pixels;
            switch (unit)
            {
                case SizeUnit.Millimeters: pixels = size * Screen.dpi / 25.4; break;
                case SizeUnit.Inches: pixels = size * Screen.dpi; break;
                default: pixels = size; break;
            }

            return Math.Max(1, (int)Math.Round(pixels));
        }
    }

    public static class BezierCurves
    {
        /// <summary>
        /// Every pixel of the straight line from (x0, y0) to (x1, y1), both ends included
        /// (Bresenham's line).
        /// </summary>
        public static void PlotLine(int x0, int y0, int x1, int y1, Action<int, int> plot)
        {
            int dx = Math.Abs(x1 - x0), sx = x0 < x1 ? 1 : -1;
            int dy = -Math.Abs(y1 - y0), sy = y0 < y1 ? 1 : -1;
            int error = dx + dy;

            while (true)
            {
                plot(x0, y0);
                if (x0 == x1 && y0 == y1) break;
                int doubled = 2 * error;
                if (doubled >= dy) { error += dy; x0 += sx; }
                if (doubled <= dx) { error += dx; y0 += sy; }
            }
        }
    }

    /// <summary>
    /// The drawing surface a drawing image paints on: a texture shown by the target RawImage,
    /// sized to it (or to OverrideDrawingTextureSize), on which round brush stamps are drawn.
    /// </summary>
    public class DrawingImageHost : MonoBehaviour
    {
        private RawImage targetRawImage;
        private Texture2D drawingTexture;

        public int DrawPixelRadius { get; set; } = 1;

        public Vector2Int OverrideDrawingTextureSize { get; set; } = Vector2Int.zero;

        public Color32 BackgroundColor { get; set; } = new Color32(255, 255, 255, 255);

        public int ImageWidth => drawingTexture != null ? drawingTexture.width : 0;

        public int ImageHeight => drawingTexture != null ? drawingTexture.height : 0;

        /// <summary>
        /// The image the surface is shown on; setting it makes a new texture for it.
        /// </summary>
        public RawImage TargetRawImage
        {
            get => targetRawImage;
            set
            {
                targetRawImage = value;
                RecreateDrawingTexture();
            }
        }

        /// <summary>
        /// A new texture of the target's size, cleared to the background.
        /// </summary>
        public void RecreateDrawingTexture()
        {
            if (targetRawImage == null)
            {
                drawingTexture = null;
                return;
            }

            int width = OverrideDrawingTextureSize.x;
            int height = OverrideDrawingTextureSize.y;
            if (width <= 0 || height <= 0)
            {
                Rect rect = targetRawImage.rectTransform != null ? targetRawImage.rectTransform.rect : new Rect(0, 0, 1, 1);
                width = Math.Max(1, (int)rect.width);
                height = Math.Max(1, (int)rect.height);
            }

            drawingTexture = new Texture2D(width, height);
            ClearImage(BackgroundColor);
            targetRawImage.texture = drawingTexture;
        }

        public void ClearImage(Color32 color)
        {
            if (drawingTexture == null) return;
            Color32[] pixels = new Color32[drawingTexture.width * drawingTexture.height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
            drawingTexture.SetPixels32(pixels);
            drawingTexture.Apply();
        }

        /// <summary>
        /// A round stamp of DrawPixelRadius around the pixel.
        /// </summary>
        public void DrawOnImage(int x, int y, Color color)
        {
            if (drawingTexture == null) return;
            int radius = Math.Max(0, DrawPixelRadius - 1);
            for (int dy = -radius; dy <= radius; dy++)
            {
                for (int dx = -radius; dx <= radius; dx++)
                {
                    if (dx * dx + dy * dy <= radius * radius)
                    {
                        drawingTexture.SetPixel(x + dx, y + dy, color);
                    }
                }
            }
            drawingTexture.Apply();
        }

        /// <summary>
        /// Stamps along the lines joining the path's points in turn.
        /// </summary>
        public void DrawPathOnImage(IEnumerable<Vector2Int> path, Color32 color)
        {
            Vector2Int? previous = null;
            foreach (Vector2Int point in path)
            {
                if (previous.HasValue)
                {
                    BezierCurves.PlotLine(previous.Value.x, previous.Value.y, point.x, point.y, (x, y) => DrawOnImage(x, y, color));
                }
                else
                {
                    DrawOnImage(point.x, point.y, color);
                }
                previous = point;
            }
        }

        /// <summary>
        /// A copy of the drawn part: the smallest rectangle holding every pixel that differs from
        /// the background (one background pixel when nothing is drawn).
        /// </summary>
        public Texture2D GetCroppedTexture()
        {
            if (drawingTexture == null) return null;

            int width = drawingTexture.width, height = drawingTexture.height;
            Color32[] pixels = drawingTexture.GetPixels32();
            Color32 background = BackgroundColor;
            int minX = width, minY = height, maxX = -1, maxY = -1;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 p = pixels[y * width + x];
                    if (p.r != background.r || p.g != background.g || p.b != background.b || p.a != background.a)
                    {
                        minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                        minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                    }
                }
            }

            if (maxX < 0)
            {
                Texture2D blank = new Texture2D(1, 1);
                blank.SetPixels32(new[] { background });
                blank.Apply();
                return blank;
            }

            int croppedWidth = maxX - minX + 1, croppedHeight = maxY - minY + 1;
            Color32[] cropped = new Color32[croppedWidth * croppedHeight];
            for (int y = 0; y < croppedHeight; y++)
            {
                Array.Copy(pixels, (minY + y) * width + minX, cropped, y * croppedWidth, croppedWidth);
            }

            Texture2D result = new Texture2D(croppedWidth, croppedHeight);
            result.SetPixels32(cropped);
            result.Apply();
            return result;
        }
    }
}
