using System;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace OcctCoreGui.TemplatedControls.Icons
{
    /// <summary>
    /// This control displays a Path compatible with the OCCT logo shape.
    /// This one takes in and overlays Content like Text or Icons, allowing for cutout icons.
    /// </summary>
    public class OcctLogoShapeWithContent : TemplatedControl
    {
        private double _strokeThickness;
        private PathFigures _pathFigures;
        private bool _isStraight;
        private double? _notchWidth;
        private Geometry _geometry;

        /// <summary>
        /// This property defines the StrokeThickness that should be set to our <see cref="PathFigures"/>.
        /// </summary>
        public static readonly DirectProperty<OcctLogoShapeWithContent, double> StrokeThicknessProperty = AvaloniaProperty.RegisterDirect<OcctLogoShapeWithContent, double>(
            nameof(StrokeThickness),
            o => o.StrokeThickness,
            (o, v) => o.StrokeThickness = v);

        /// <summary>
        /// This property defines the PathFigures to draw. We assume it has only 1 <see cref="PathFigure"/> defined.
        /// </summary>
        public static readonly DirectProperty<OcctLogoShapeWithContent, PathFigures> PathFiguresProperty = AvaloniaProperty.RegisterDirect<OcctLogoShapeWithContent, PathFigures>(
            nameof(PathFigures),
            o => o.PathFigures,
            (o, v) => o.PathFigures = v);

        /// <summary>
        /// This property defines the IsStraight that defines if the shape should be straight corners or not.
        /// </summary>
        public static readonly DirectProperty<OcctLogoShapeWithContent, bool> IsStraightProperty = AvaloniaProperty.RegisterDirect<OcctLogoShapeWithContent, bool>(
            nameof(IsStraight),
            o => o.IsStraight,
            (o, v) => o.IsStraight = v);

        /// <summary>
        /// This property defines the NotchWidth that should be set to our <see cref="OcctLogoShapeWithContent"/>.
        /// </summary>
        public static readonly DirectProperty<OcctLogoShapeWithContent, double?> NotchWidthProperty = AvaloniaProperty.RegisterDirect<OcctLogoShapeWithContent, double?>(
            nameof(NotchWidth),
            o => o.NotchWidth,
            (o, v) => o.NotchWidth = v);

        /// <summary>
        /// This property defines the FillBrush that should be set our <see cref="PathFigures"/>.
        /// </summary>
        public static readonly StyledProperty<IBrush> FillBrushProperty = AvaloniaProperty.Register<OcctLogoShapeWithContent, IBrush>(nameof(FillBrush));

        /// <summary>
        /// This property defines the Geometry to draw.
        /// </summary>
        public static readonly DirectProperty<OcctLogoShapeWithContent, Geometry> GeometryProperty = AvaloniaProperty.RegisterDirect<OcctLogoShapeWithContent, Geometry>(
            nameof(Geometry),
            o => o.Geometry,
            (o, v) => o.Geometry = v);

        /// <summary>
        /// This property defines the Content this shape should draw.
        /// </summary>
        public static readonly StyledProperty<object> ContentProperty = AvaloniaProperty.Register<OcctLogoShapeWithContent, object>(nameof(Content));

        /// <summary>
        /// Gets or sets the stroke thickness.
        /// </summary>
        public double StrokeThickness
        {
            get => _strokeThickness;
            set => SetAndRaise(StrokeThicknessProperty, ref _strokeThickness, value);
        }

        /// <summary>
        /// Gets or sets the path figures to draw.
        /// </summary>
        public PathFigures PathFigures
        {
            get => _pathFigures;
            set => SetAndRaise(PathFiguresProperty, ref _pathFigures, value);
        }

        /// <summary>
        /// Gets or sets whether the shape has straight corners or not.
        /// </summary>
        public bool IsStraight
        {
            get => _isStraight;
            set => SetAndRaise(IsStraightProperty, ref _isStraight, value);
        }

        /// <summary>
        /// Gets or sets specific notch width. Null to auto-calculate.
        /// </summary>
        public double? NotchWidth
        {
            get => _notchWidth;
            set => SetAndRaise(NotchWidthProperty, ref _notchWidth, value);
        }

        /// <summary>
        /// Gets or sets the fill brush.
        /// </summary>
        public IBrush FillBrush
        {
            get => GetValue(FillBrushProperty);
            set => SetValue(FillBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the generated geometry.
        /// </summary>
        public Geometry Geometry
        {
            get => _geometry;
            set => SetAndRaise(GeometryProperty, ref _geometry, value);
        }

        /// <summary>
        /// Gets or sets the content to draw.
        /// </summary>
        [Avalonia.Metadata.Content]
        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcctLogoShapeWithContent"/> class.
        /// </summary>
        public OcctLogoShapeWithContent()
        {
            // Bounds are still empty here, so this first figure has zero size. It is rebuilt once
            // layout changes BoundsProperty.
            StrokeThickness = 2;
            UpdateFigure();
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only inputs to the figure trigger a rebuild. PathFigures and Geometry are left out
            // because UpdateFigure sets them itself, which would re-enter this handler.
            if (e.Property == BoundsProperty ||
                e.Property == StrokeThicknessProperty ||
                e.Property == IsStraightProperty ||
                e.Property == NotchWidthProperty)
            {
                UpdateFigure();
            }
        }

        /// <summary>
        /// Builds one closed figure with a slanted notch at the top-left and bottom-right and a
        /// slanted left and right edge. Example: 100x100 bounds, stroke 2, not straight: notchWidth
        /// 48.3, notchHeight 24, cornerOffset 18.3, giving points (1,99) (19.3,25) (49.3,1) (99,1)
        /// (80.7,75) (50.7,99) (1,99).
        /// </summary>
        private void UpdateFigure()
        {
            try
            {
                var bounds = Bounds;
                double diameter = Math.Min(bounds.Width, bounds.Height);
                // Curved mode uses a notch roughly twice as wide as it is tall. Straight mode uses
                // a square notch of 0.24 of the shorter side.
                double notchWidth = _isStraight ? diameter * 0.24 : diameter * 0.483;
                double notchHeight = diameter * 0.24;

                // A custom value replaces both notch dimensions in either mode, while cornerOffset
                // still follows the diameter.
                if (NotchWidth.HasValue)
                {
                    notchWidth = NotchWidth.Value;
                    notchHeight = NotchWidth.Value; // Use same value for height if custom width specified.
                }

                // This shifts the left edge right at the top and the right edge left at the
                // bottom, giving the slanted sides. Zero makes both sides vertical.
                double cornerOffset = _isStraight ? 0 : diameter * 0.183;

                // Create the full top-down full triangle path.
                // Starting point. Bottom-left corner.
                // Left piece to the top-left notch start point.
                // Two lines to create the top-left notch. Left void part of triangle logo.
                // Top piece to the Top-Right notch start point.
                // Two lines to create the Top-Right notch. Top void part of triangle logo.
                // Right piece to the Bottom-Right corner. Above the Bottom-Right notch.
                // Two lines to create the Bottom-Righ notch. Right void part of triangle logo.
                // Line back to start. Creating Left border of the shape.
                var offset = StrokeThickness / 2.0;
                // Strokes are centred on the path, so moving every edge in by half the thickness
                // keeps the whole stroke inside Bounds.
                var end = bounds.Width - offset;
                var bottomOffset = StrokeThickness / 2.0;
                var bottomEnd = bounds.Height - bottomOffset;
                var figure = new PathFigure
                {
                    IsClosed = true,
                    Segments = new PathSegments
                    {

                    },
                    StartPoint = new Avalonia.Point(offset , bottomEnd),
                };

                // The numbered points must stay in this order. Each segment draws from the
                // previous point, and swapping two of them makes the outline cross itself.
                AddSegment(figure, offset + cornerOffset, bottomOffset + notchHeight);         // 1
                AddSegment(figure, offset + notchWidth, bottomOffset);                         // 2
                AddSegment(figure, end, bottomOffset);                                          // 3
                AddSegment(figure, end - cornerOffset, bottomEnd - notchHeight);               // 4
                AddSegment(figure, end - notchWidth, bottomEnd);                               // 5
                // This returns to the start point, so the left edge runs from the bottom-left
                // corner up to point 1.
                AddSegment(figure, offset, bottomEnd);                                         // 6

                var pathFigures = new PathFigures
                {
                    figure
                };

                // PathFigures is set before Geometry so that Geometry wraps the figures just
                // built. Fresh objects ensure a change is raised on each rebuild.
                PathFigures = pathFigures;
                Geometry = new PathGeometry
                {
                    Figures = PathFigures
                };
            }
            catch (Exception e)
            {
                // The exception is logged and then rethrown, so it still reaches whoever changed
                // the property or ran layout.
                Console.WriteLine(e);
                throw;
            }

        }

        private void AddSegment(PathFigure figure, double x, double y)
        {
            var lineSegment = new LineSegment
            {
                Point = new Avalonia.Point(x, y),
            };

            figure.Segments.Add(lineSegment);
        }

    }
}
