using System;
using System.Windows.Input;

namespace Exams.Commands
{
    using Exams.Views;

    /// <summary>
    /// Represents the view image command
    /// </summary>
    class ViewImageCommand : ICommand
    {
        /// <summary>
        /// Gets the extensions supported by this command
        /// </summary>
        private static readonly string[] _exs = new[] { "png", "jpg", "bmp", "jpeg", "tiff" };

        /// <summary>
        /// Check whether the command can execute
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Executes the viewer command using the current instance
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // Check if the parameter is an identifiable entity
            if (!(parameter is IIdentifiable ide))
                return;
            var bi = ImageHub.GetBitmapOrDefault(ide);

            // Get the instance image to display
            if (bi != null)
            {
                // Create a new picture viewer for this sheet
                new PictureViewer(bi).ShowDialog();
            }
        }

        public event EventHandler CanExecuteChanged;
    }
}
