/*
 * Window code-behind where a pointer press drags the window and a button click ends the whole
 * process.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;

namespace OcctCoreGui.Views;

public partial class StartupErrorWindow : Window
{
    public StartupErrorWindow()
    {
        InitializeComponent();
    }
		
    private void InputElement_OnPointerPressed(object? sender, Avalonia.Input.PointerPressedEventArgs e)
    {
        BeginMoveDrag(e);
    }

    private void Button_OnClick(object? sender, RoutedEventArgs e)
    {
        // Ends the process with exit code 0 instead of just closing this window.
        Environment.Exit(0);
    }
}
