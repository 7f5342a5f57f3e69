/*
 * A WPF control that holds an error's title and message in two dependency properties, both filled
 * by the constructor. Its only behaviour is a button whose Click handler calls
 * IOManager.CloseAndDismiss.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
  /// <summary>
  /// Interaction logic for ErrorView.xaml
  /// </summary>
  public partial class ErrorView : UserControl, IMainWindowView
  {
    public ErrorView(string title, string message)
    {
      ErrorTitle = title;
      ErrorMessage = message;
      InitializeComponent();
    }

    /// <summary>
    /// The default is null, so ErrorTitle reads null until a value is set. The getter casts
    /// whatever GetValue returns.
    /// </summary>
    public static readonly DependencyProperty ErrorTitleProperty = DependencyProperty.Register(
      "ErrorTitle", typeof(string), typeof(ErrorView), new PropertyMetadata(default(string)));

    public string ErrorTitle { 
      get => (string)GetValue(ErrorTitleProperty); 
      set => SetValue(ErrorTitleProperty, value); 
    }

    public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(
      "ErrorMessage", typeof(string), typeof(ErrorView), new PropertyMetadata(default(string)));

    public string ErrorMessage { 
      get => (string)GetValue(ErrorMessageProperty); 
      set => SetValue(ErrorMessageProperty, value); 
    }

    public bool DisplayRibbon { get; set; }
    public UIElement Footer { get; }

    public string Title { get; set; }

    /// <summary>
    /// ErrorView.xaml wires this handler to the Button's Click event by name, so renaming it breaks
    /// the markup.
    /// </summary>
    private void _dismiss(object sender, RoutedEventArgs e)
    {
      IOManager.CloseAndDismiss();
    }

    public void Dispose()
    {
    }
  }
}
