// Stand-in for the CAD host's API (namespace Inventor): the view's picture (Camera.SaveAsBitmap) and the model's extent (Camera.Fit).
// No real renderer: a plain orthographic line drawing of the model's edges and the visible client graphics.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;

namespace Inventor
{
internal static class Renderer
{
    /// <summary>How far the eye stands from the target after a fit, in model radii.</summary>
    internal const double FitDistance = 3.0;

    /// <summary>The model's edges as polylines (x, y, z points), in model space.</summary>
    internal static IEnumerable<double[][]> ModelEdges(Document document)
    {
        return document?.EdgePolylines() ?? Enumerable.Empty<double[][]>();
    }

    /// <summary>The box round the model's edges; a default box round the origin when there are none.</summary>
    internal static void Bounds(Document document, out double[] min, out double[] max)
    {
        min = new[] { double.MaxValue, double.MaxValue, double.MaxValue };
        max = new[] { double.MinValue, double.MinValue, double.MinValue };
        foreach (double[][] edge in ModelEdges(document))
        {
            foreach (double[] p in edge)
            {
                for (int i = 0; i < 3; i++)
                {
                    min[i] = Math.Min(min[i], p[i]);
                    max[i] = Math.Max(max[i], p[i]);
                }
            }
        }
        if (min[0] > max[0])
        {
            min = new[] { -1.0, -1.0, -1.0 };
            max = new[] { 1.0, 1.0, 1.0 };
        }
    }

    /// <summary>
    /// Writes a width x height picture: the background, a frame, the model's edges in a colour that stands
    /// out from it, and the document's visible client graphics in their own colours, seen through the
    /// camera (orthographic). The format follows the extension (.png, .jpg/.jpeg, .gif, otherwise .bmp).
    /// </summary>
    internal static void Save(Document document, double[] eye, double[] target, double[] up, string fileName, int width, int height, System.Drawing.Color background)
    {
        double[] d = Normalize(Minus(target, eye)) ?? Normalize(new[] { -1.0, 1.0, -1.0 });
        double[] right = Normalize(Cross(d, up)) ?? Normalize(Cross(d, Math.Abs(d[2]) < 0.9 ? new[] { 0.0, 0.0, 1.0 } : new[] { 1.0, 0.0, 0.0 }));
        double[] upward = Cross(right, d);
        double halfSize = Math.Max(Length(Minus(eye, target)) / FitDistance, 1e-6);
        double scale = 0.45 * Math.Min(width, height) / halfSize;
        Func<double[], PointF> project = p =>
        {
            double[] v = Minus(p, target);
            return new PointF((float)(width / 2.0 + Dot(v, right) * scale), (float)(height / 2.0 - Dot(v, upward) * scale));
        };

        using (Bitmap bitmap = new Bitmap(width, height))
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(background);
            System.Drawing.Color ink = background.GetBrightness() > 0.5f ? System.Drawing.Color.Black : System.Drawing.Color.White;
            using (Pen pen = new Pen(ink))
            {
                g.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                foreach (double[][] edge in ModelEdges(document))
                {
                    if (edge.Length > 1)
                        g.DrawLines(pen, edge.Select(project).ToArray());
                }
            }
            foreach (ClientGraphics graphics in document?.Graphics?.Items ?? Enumerable.Empty<ClientGraphics>())
            {
                foreach (GraphicsNode node in graphics.Items.Where(n => n.Visible))
                {
                    foreach (GraphicsPrimitive primitive in node.Items)
                        Draw(g, primitive, node.Highlighted, project, scale);
                }
            }
            bitmap.Save(fileName, FormatOf(fileName));
        }
    }

    /// <summary>
    /// Draws one primitive as lines. A pixel-scaled primitive keeps its size on screen: its points are
    /// placed round its anchor at pixelScale pixels a unit.
    /// </summary>
    private static void Draw(Graphics g, GraphicsPrimitive primitive, bool highlighted, Func<double[], PointF> project, double scale)
    {
        Inventor.Color color = primitive.DrawColor;
        System.Drawing.Color drawn = color == null ? System.Drawing.Color.Green : System.Drawing.Color.FromArgb(color.Red, color.Green, color.Blue);
        using (Pen pen = new Pen(drawn, highlighted ? 3 : 1))
        {
            TextGraphics text = primitive as TextGraphics;
            if (text != null)
            {
                if (text.Anchor != null && !string.IsNullOrEmpty(text.Text))
                {
                    using (Brush brush = new SolidBrush(drawn))
                        g.DrawString(text.Text, SystemFonts.DefaultFont, brush, project(new[] { text.Anchor.X, text.Anchor.Y, text.Anchor.Z }));
                }
                return;
            }
            if (primitive.Coordinates == null)
                return;
            double[] values = primitive.Coordinates.Values;
            PointF[] points = new PointF[values.Length / 3];
            bool pixelScaled = primitive.TransformAnchor != null && primitive.TransformBehavior == DisplayTransformBehaviorEnum.kPixelScale && primitive.PixelScale > 0;
            double[] anchor = pixelScaled ? new[] { primitive.TransformAnchor.X, primitive.TransformAnchor.Y, primitive.TransformAnchor.Z } : null;
            for (int i = 0; i < points.Length; i++)
            {
                double[] p = { values[3 * i], values[3 * i + 1], values[3 * i + 2] };
                if (pixelScaled)
                {
                    for (int k = 0; k < 3; k++)
                        p[k] = anchor[k] + (p[k] - anchor[k]) * primitive.PixelScale / scale;
                }
                points[i] = project(p);
            }
            if (points.Length < 2)
                return;
            if (primitive is LineGraphics)
            {
                for (int i = 0; i + 1 < points.Length; i += 2)
                    g.DrawLine(pen, points[i], points[i + 1]);
            }
            else if (primitive is LineStripGraphics)
                g.DrawLines(pen, points);
            else if (primitive is TriangleFanGraphics)
            {
                PointF[] rim = points.Skip(1).ToArray();
                if (rim.Length > 1)
                    g.DrawLines(pen, rim);
                for (int i = 1; i < points.Length; i++)
                    g.DrawLine(pen, points[0], points[i]);
            }
            else if (primitive is TriangleStripGraphics)
            {
                for (int i = 0; i + 2 < points.Length; i++)
                    g.DrawPolygon(pen, new[] { points[i], points[i + 1], points[i + 2] });
            }
            else
            {
                for (int i = 0; i + 2 < points.Length; i += 3)
                    g.DrawPolygon(pen, new[] { points[i], points[i + 1], points[i + 2] });
            }
        }
    }

    private static ImageFormat FormatOf(string fileName)
    {
        switch (System.IO.Path.GetExtension(fileName).ToLowerInvariant())
        {
            case ".png": return ImageFormat.Png;
            case ".jpg":
            case ".jpeg": return ImageFormat.Jpeg;
            case ".gif": return ImageFormat.Gif;
            default: return ImageFormat.Bmp;
        }
    }

    internal static double[] Minus(double[] a, double[] b) => new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };
    internal static double Dot(double[] a, double[] b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
    internal static double[] Cross(double[] a, double[] b) => new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
    internal static double Length(double[] a) => Math.Sqrt(Dot(a, a));

    /// <summary>The unit vector along a, or null when a is (nearly) zero.</summary>
    internal static double[] Normalize(double[] a)
    {
        double length = Length(a);
        return length < 1e-12 ? null : new[] { a[0] / length, a[1] / length, a[2] / length };
    }

    internal static string Format(double[] p)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", p[0], p[1], p[2]);
    }
}
}
