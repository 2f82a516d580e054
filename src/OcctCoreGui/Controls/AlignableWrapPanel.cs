/*
 * Lays children out left to right and starts a new line when the next child's desired width would
 * overflow the available width, then shifts each line according to HorizontalContentAlignment.
 * MeasureOverride walks the children to find the panel size, which is the widest line by the
 * summed line heights. ArrangeOverride repeats the same walk over the DesiredSize values left by
 * measure, so Measure must run before Arrange and both loops must keep identical break rules. A
 * child wider than the whole width is placed on a line of its own.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

namespace OcctCoreGui.Controls;

/// <summary>
///     Avalonia.Controls.WrapPanel with ContentAlignment option added.
/// </summary>
public class AlignableWrapPanel : Panel
{
    /// <summary>
    /// Only Center and Right change placement in ArrangeLine; any other value puts each line at the
    /// left edge.
    /// </summary>
    public static readonly StyledProperty<HorizontalAlignment> HorizontalContentAlignmentProperty =
        AvaloniaProperty.Register<AlignableWrapPanel, HorizontalAlignment>(nameof(HorizontalContentAlignment));

    public HorizontalAlignment HorizontalContentAlignment
    {
        get => GetValue(HorizontalContentAlignmentProperty);
        set => SetValue(HorizontalContentAlignmentProperty, value);
    }

    protected override Size MeasureOverride(Size constraint)
    {
        var width = 0d;
        var lineWidth = 0d;
        var height = 0d;
        var lineHeight = 0d;

        foreach (var child in Children)
        {
            child.Measure(constraint);

            var hSize = child.DesiredSize;
            if (lineWidth + hSize.Width > constraint.Width)
            {
                width = Math.Max(lineWidth, width);
                height += lineHeight;
                lineWidth = hSize.Width;
                lineHeight = hSize.Height;

                // An oversized child is counted as a complete line at once, and the accumulators
                // reset so the next child starts on a fresh line.
                if (hSize.Width > constraint.Width)
                {
                    width = Math.Max(hSize.Width, width);
                    height += hSize.Height;
                    lineWidth = 0;
                    lineHeight = 0;
                }
            }
            else
            {
                lineWidth += hSize.Width;
                lineHeight = Math.Max(hSize.Height, lineHeight);
            }
        }

        // Folds in the last line, which no later child closed.
        width = Math.Max(lineWidth, width);
        height += lineHeight;
        return new Size(width, height);
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        var start = 0;
        var lineSize = new Size();
        var y = 0d;

        for (var i = 0; i < Children.Count; i++)
        {
            var sz = Children[i].DesiredSize;
            // Uses the same break rule as MeasureOverride, so lines here match the measured size.
            if (lineSize.Width + sz.Width > arrangeBounds.Width)
            {
                ArrangeLine(y, lineSize, arrangeBounds.Width, start, i);
                y += lineSize.Height;

                lineSize = sz;
                start = i;

                if (sz.Width > arrangeBounds.Width)
                {
                    ArrangeLine(y, sz, arrangeBounds.Width, i, i + 1);
                    y += sz.Height;
                    lineSize = new Size();
                    start = i + 1;
                }
            }
            else
            {
                lineSize = new Size(lineSize.Width + sz.Width,
                    Math.Max(sz.Height, lineSize.Height));
            }
        }

        // When the final child was oversized, start equals Count and no empty line is arranged.
        if (start < Children.Count) ArrangeLine(y, lineSize, arrangeBounds.Width, start, Children.Count);

        return arrangeBounds;
    }

    private void ArrangeLine(double y, Size lineSize, double boundsWidth, int start, int end)
    {
        double x = 0;

        if (HorizontalContentAlignment == HorizontalAlignment.Center)
            x = (boundsWidth - lineSize.Width) / 2;
        else if (HorizontalContentAlignment == HorizontalAlignment.Right) x = boundsWidth - lineSize.Width;

        for (var i = start; i < end; i++)
        {
            var child = Children[i];
            // Every child gets the full line height, so shorter children sit within the tallest
            // child's band.
            child.Arrange(new Rect(x, y, child.DesiredSize.Width, lineSize.Height));
            x += child.DesiredSize.Width;
        }
    }
}
