using System;

namespace Exams
{
    public partial class App : Application
    {
        /// <summary>
        /// The entry point: the application and its resources first, then the start, then the message loop
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var app = new App();
            app.InitializeComponent();
            new Startup().Initialize(app, args);
            app.Run();
        }
    }
}
