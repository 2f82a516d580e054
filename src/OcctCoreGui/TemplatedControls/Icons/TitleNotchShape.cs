using System;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace OcctCoreGui.TemplatedControls.Icons
{
    /// <summary>
    /// This control displays the title notch shape, whose bottom edge slopes up towards the right.
    /// </summary>
    public class TitleNotchShape : TemplatedControl
    {
        /// <summary>
        /// This property defines the PathFigures to draw. We assume it has only 1 <see cref="PathFigure"/> defined.
        /// </summary>
        public static readonly DirectProperty<TitleNotchShape, PathFigures> PathFiguresProperty = AvaloniaProperty.RegisterDirect<TitleNotchShape, PathFigures>(
            nameof(PathFigures),
            o => o.PathFigures,
            (o, v) => o.PathFigures = v);

        /// <summary>
        /// This property defines the FillBrush that should be set our <see cref="PathFigures"/>.
        /// </summary>
        public static readonly StyledProperty<IBrush> FillBrushProperty = AvaloniaProperty.Register<TitleNotchShape, IBrush>(nameof(FillBrush));

        private PathFigures _pathFigures;

        /// <summary>
        /// Gets or sets the path figures to draw. We assume it has only 1 <see cref="PathFigure"/> defined.
        /// </summary>
        public PathFigures PathFigures
        {
            get => _pathFigures;
            set => SetAndRaise(PathFiguresProperty, ref _pathFigures, value);
        }

        /// <summary>
        /// Gets or sets the fill brush.
        /// </summary>
        public IBrush FillBrush
        {
            get => GetValue(FillBrushProperty);
            set => SetValue(FillBrushProperty, value);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == BoundsProperty ||
                e.Property == FillBrushProperty)
            {
                UpdateFigure();
            }
        }

        private void UpdateFigure()
        {
            try
            {
                var bounds = Bounds;

                int notchSize = 15;
                int x = 0;
                double width = bounds.Width;
                int y = 0;
                double height = bounds.Height;

                var segments = new PathSegments
                {

                };

                var figure = new PathFigure
                {
                    IsClosed = true,
                    Segments = segments,
                    StartPoint = new Avalonia.Point(x,height),
                };

                AddSegment(figure,width, height - notchSize);
                AddSegment(figure,width, y);
                AddSegment(figure,x, y);

                var pathFigures = new PathFigures
                {
                    figure
                };

                PathFigures = pathFigures;
            }
            catch (Exception e)
            {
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
