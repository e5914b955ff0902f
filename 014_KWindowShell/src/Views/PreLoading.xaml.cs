using System;
using System.Windows;
using System.Windows.Controls;

namespace K.WindowShell.Views;

/// <summary>
/// PreLoading.xaml 的交互逻辑
/// </summary>
public partial class PreLoading : Window
{
    public PreLoading()
    {
        InitializeComponent();
    }

    private void mPre_MediaEnded(object sender, RoutedEventArgs e)
    {
        // The cast throws InvalidCastException if this handler is attached to anything other than
        // a MediaElement.
        var mediaElement = (MediaElement)sender;
        // Moves the position back to one millisecond after the start.
        mediaElement.Position = TimeSpan.FromMilliseconds(1);
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Focus is allowed only after the window has loaded.
        this.Focusable = true;
    }
}
