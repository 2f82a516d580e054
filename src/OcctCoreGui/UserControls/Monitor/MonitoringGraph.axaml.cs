/*
 * Switches a graph view model's ShouldUpdate flag from a bindable parent opacity, and checks again
 * whenever the opacity or the data context changes.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using OcctCoreGui.Interfaces.ViewModels.Monitor;
using ReactiveUI;

namespace OcctCoreGui.UserControls.Monitor;

 public partial class MonitoringGraph : UserControl
    {
        /// <summary>
        /// Starts at zero, so a view model that is attached before any binding sets a positive
        /// opacity is told not to update.
        /// </summary>
        private double _parentOpacity = 0;
        
        public double ParentOpacity
        {
            get => _parentOpacity;
            set => SetAndRaise(ParentOpacityProperty, ref _parentOpacity, value);
        }

        /// <summary>
        /// Registered as a direct property so ParentOpacity can be a binding target.
        /// </summary>
        public static readonly DirectProperty<MonitoringGraph, double> ParentOpacityProperty =
            AvaloniaProperty.RegisterDirect<MonitoringGraph, double>(
                nameof(ParentOpacity),
                o => o.ParentOpacity,
                (o, v) => o.ParentOpacity = v);
        
        public MonitoringGraph()
        {
            InitializeComponent();

             // Monitors when context or parent opacity of this control changes.
            this.WhenAnyValue(x => x.DataContext, x => x.ParentOpacity)
                .Subscribe(values =>
                {
                    var (dataContext, parentOpacity) = values;

                    // Any other data context, including null, is left alone.
                    if (dataContext is not IMonitoringGraphViewModel vm)
                        return;

                    // Any positive value, even 0.1, turns updates on; exactly 0 turns them off.
                    vm.ShouldUpdate = parentOpacity > 0;
                });
        }
    }
