/*
 * Lays children out in equal cells, row by row, choosing the column count from the available width
 * so that no cell is wider than ColumnMaxWidth. All rows share the height of the tallest child.
 */
using System;
using Avalonia;
using Avalonia.Controls;

namespace OcctCoreGui.Controls;

/// <summary>
///     A uniform grid with as many columns as fit, each at most <see cref="ColumnMaxWidth" /> wide.
/// </summary>
public class AutoColumnUniformGrid : Panel
{
    public static readonly StyledProperty<double> ColumnMaxWidthProperty =
        AvaloniaProperty.Register<AutoColumnUniformGrid, double>(nameof(ColumnMaxWidth), 300);

    static AutoColumnUniformGrid()
    {
        // Changing ColumnMaxWidth invalidates measure, so the column count is computed again.
        AffectsMeasure<AutoColumnUniformGrid>(ColumnMaxWidthProperty);
    }

    public double ColumnMaxWidth
    {
        get => GetValue(ColumnMaxWidthProperty);
        set => SetValue(ColumnMaxWidthProperty, value);
    }

    /// <summary>
    /// The column count rounds up so cells never exceed the maximum: 950 wide with a 300 maximum
    /// gives 4 columns of 237.5. An infinite width or a non-positive maximum gives one column.
    /// </summary>
    private int GetColumns(double width) =>
        double.IsInfinity(width) || ColumnMaxWidth <= 0 ? 1 : Math.Max(1, (int)Math.Ceiling(width / ColumnMaxWidth));

    protected override Size MeasureOverride(Size availableSize)
    {
        var columns = GetColumns(availableSize.Width);
        var cellWidth = double.IsInfinity(availableSize.Width) ? ColumnMaxWidth : availableSize.Width / columns;
        var cellHeight = 0d;
        foreach (var child in Children)
        {
            child.Measure(new Size(cellWidth, double.PositiveInfinity));
            cellHeight = Math.Max(cellHeight, child.DesiredSize.Height);
        }

        // Rows round up, so 5 children in 4 columns need 2 rows; the desired width covers only as
        // many columns as there are children, and at least one.
        var rows = (Children.Count + columns - 1) / columns;
        return new Size(cellWidth * Math.Min(columns, Math.Max(1, Children.Count)), cellHeight * rows);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var columns = GetColumns(finalSize.Width);
        var cellWidth = finalSize.Width / columns;
        var cellHeight = 0d;
        foreach (var child in Children) cellHeight = Math.Max(cellHeight, child.DesiredSize.Height);

        for (var i = 0; i < Children.Count; i++)
            Children[i].Arrange(new Rect(i % columns * cellWidth, i / columns * cellHeight, cellWidth, cellHeight));
        return finalSize;
    }
}
