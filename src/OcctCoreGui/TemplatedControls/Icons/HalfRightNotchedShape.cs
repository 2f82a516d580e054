using System;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace OcctCoreGui.TemplatedControls.Icons
{
    /// <summary>
    /// This control displays the top/bottom notches cut into the right corners of a rectangle.
    /// </summary>
    public class HalfRightNotchedShape : TemplatedControl
    {
        private double _strokeThickness;
        private PathFigures _pathFigures;
        private bool _onlyRight;
        private double? _notchWidth;
        private Geometry _geometry;

        /// <summary>
        /// This property defines the StrokeThickness that should be set to our <see cref="PathFigures"/>.
        /// </summary>
        public static readonly DirectProperty<HalfRightNotchedShape, double> StrokeThicknessProperty = AvaloniaProperty.RegisterDirect<HalfRightNotchedShape, double>(
            nameof(StrokeThickness),
            o => o.StrokeThickness,
            (o, v) => o.StrokeThickness = v);

        /// <summary>
        /// This property defines the PathFigures to draw. We assume it has only 1 <see cref="PathFigure"/> defined.
        /// </summary>
        public static readonly DirectProperty<HalfRightNotchedShape, PathFigures> PathFiguresProperty = AvaloniaProperty.RegisterDirect<HalfRightNotchedShape, PathFigures>(
            nameof(PathFigures),
            o => o.PathFigures,
            (o, v) => o.PathFigures = v);

        /// <summary>
        /// This property defines the OnlyRight that defines if only the right side of the shape should render or not.
        /// </summary>
        public static readonly DirectProperty<HalfRightNotchedShape, bool> OnlyRightProperty = AvaloniaProperty.RegisterDirect<HalfRightNotchedShape, bool>(
            nameof(OnlyRight),
            o => o.OnlyRight,
            (o, v) => o.OnlyRight = v);

        /// <summary>
        /// This property defines the NotchWidth that should be set to our <see cref="HalfRightNotchedShape"/>.
        /// </summary>
        public static readonly DirectProperty<HalfRightNotchedShape, double?> NotchWidthProperty = AvaloniaProperty.RegisterDirect<HalfRightNotchedShape, double?>(
            nameof(NotchWidth),
            o => o.NotchWidth,
            (o, v) => o.NotchWidth = v);

        /// <summary>
        /// This property defines the FillBrush that should be set our <see cref="PathFigures"/>.
        /// </summary>
        public static readonly StyledProperty<IBrush> FillBrushProperty = AvaloniaProperty.Register<HalfRightNotchedShape, IBrush>(nameof(FillBrush));

        /// <summary>
        /// This property defines the Geometry to draw.
        /// </summary>
        public static readonly DirectProperty<HalfRightNotchedShape, Geometry> GeometryProperty = AvaloniaProperty.RegisterDirect<HalfRightNotchedShape, Geometry>(
            nameof(Geometry),
            o => o.Geometry,
            (o, v) => o.Geometry = v);

        /// <summary>
        /// This property defines the Content this shape should draw.
        /// </summary>
        public static readonly StyledProperty<object> ContentProperty = AvaloniaProperty.Register<HalfRightNotchedShape, object>(nameof(Content));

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
        /// Gets or sets if only the right half of the shape should render.
        /// </summary>
        public bool OnlyRight
        {
            get => _onlyRight;
            set => SetAndRaise(OnlyRightProperty, ref _onlyRight, value);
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
        /// Initializes a new instance of the <see cref="HalfRightNotchedShape"/> class.
        /// </summary>
        public HalfRightNotchedShape()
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
                e.Property == OnlyRightProperty ||
                e.Property == NotchWidthProperty)
            {
                UpdateFigure();
            }
        }

        /// <summary>
        /// Rebuilds a single closed figure with both right corners cut off, inset by half the
        /// stroke. Example: 100x50 bounds, stroke 2: diameter 50, notch 12, offset 1, end 99,
        /// bottomEnd 49, giving points (1,1) (87,1) (99,13) (99,37) (87,49) (1,49) (1,1).
        /// </summary>
        private void UpdateFigure()
        {
            try
            {
                var bounds = Bounds;
                // The notch scales with the shorter side, so wide and tall bounds both get a notch
                // sized by the smaller dimension. At zero size every point collapses to the
                // half-stroke inset.
                double diameter = Math.Min(bounds.Width, bounds.Height);
                double notchWidth = diameter * 0.24;
                double notchHeight = diameter * 0.24;

                // A custom value replaces both notch dimensions and is used as given, without
                // regard to the bounds.
                if (NotchWidth.HasValue)
                {
                    notchWidth = NotchWidth.Value;
                    notchHeight = NotchWidth.Value; // Use same value for height if custom width specified.
                }

                // Strokes are centred on the path, so moving every edge in by half the thickness
                // keeps the whole stroke inside Bounds.
                double offset = StrokeThickness / 2.0;
                double end = bounds.Width - offset;
                double bottomOffset = StrokeThickness / 2.0;
                double bottomEnd = bounds.Height - bottomOffset;

                // Create the rectangle path with notched right corners.
                // Starting point. Top-left corner.
                // Top piece to the Top-Right notch start point.
                // Line to create the Top-Right notch.
                // Right piece down to the Bottom-Right notch start point.
                // Line to create the Bottom-Right notch.
                // Bottom piece to the Bottom-Left corner.
                // Line back to start. Creating Left border of the shape.
                var figure = new PathFigure
                {
                    IsClosed = true,
                    Segments = new PathSegments
                    {
                    },
                    StartPoint = new Avalonia.Point(offset, bottomOffset),
                };


                // Points run clockwise from the top-left start: top edge, top notch, right edge,
                // bottom notch, bottom edge, back up the left edge.
                AddSegment(figure, end - notchWidth, bottomOffset);
                AddSegment(figure, end, bottomOffset + notchHeight);
                AddSegment(figure, end, bottomEnd - notchHeight);
                AddSegment(figure, end - notchWidth, bottomEnd);
                AddSegment(figure, offset, bottomEnd);
                AddSegment(figure, offset, bottomOffset);

                var pathFigures = new PathFigures
                {
                    figure
                };

                // New objects are created on every call, so SetAndRaise always sees a changed
                // reference. PathFigures is set first so that Geometry wraps the figures just
                // built.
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

        /// <summary>
        /// Appends a straight line from the figure's current last point to (x, y).
        /// </summary>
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
