/*
 * Static event hub: calling InvalidateRequerySuggested notifies every subscriber, with a null
 * sender, to re-check commands.
 */
using System;

namespace Exams.Commands
{
    public static class ApplicationCommandManager
    {
        public static event EventHandler RequerySuggested;

        public static void InvalidateRequerySuggested()
        {
            RequerySuggested?.Invoke(null, new EventArgs());
        }
    }
}
