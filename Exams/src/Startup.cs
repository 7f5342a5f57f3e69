/*
 * Starts the WPF exam application and holds the helpers it uses while doing so. Startup.Initialize
 * runs one fixed sequence. It reads settings and picks a file to open, checks the license, creates
 * folders and starts services. It may then hand off to a pending update and stop; otherwise it
 * sets resources, logs a session, shows a splash on its own thread and opens the main window,
 * whose first render closes the splash. SessionInfo appends session start, text and end records to
 * a log under the Activity folder. SubStream, AnalysisRule and Animator are a read-only byte
 * window over another stream, one analysis filter rule and short WPF storyboards.
 */
namespace Exams
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Threading;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;
    using Exams.Models;
    using Exams.ReportCard;
    using Exams.StudentCard;
    using Exams.Data;
    using Exams.Views;
    using Exams.Rating;
    using Exams.Licensing;
    using Syncfusion.Licensing;

    /// <summary>
    /// Its fields are filled by InitializeSettings and read by later steps, so Initialize must keep
    /// its call order; InitializeResources and OpenSplash read Language, which is null until
    /// InitializeSettings runs.
    /// </summary>
    internal class Startup
	{
		/// <summary>
		/// When true, ExecuteUpdate returns at once, so an update is only launched by a lone
		/// instance.
		/// </summary>
		private bool _otherInstance;

		public string[] Arguments;

		private bool FastStart;

		private string Language;

		/// <summary>
		/// Set only to a path that File.Exists confirmed, either from the arguments or the
		/// DefaultFile setting; null means the main window opens with no file.
		/// </summary>
		private string filePath;

		private bool OpeningFile;

		private bool Activated;

		private IntPtr SplashHandle;

		/// <summary>
		/// Volatile because the splash thread writes it while the UI thread reads it in
		/// Main_Rendered.
		/// </summary>
		private volatile Window _splash;

		public Startup()
		{
            
        }

		/// <summary>
		/// Arguments is stored first because InitializeSettings reads it. If ExecuteUpdate returns
		/// true, shutdown has already been requested and no window, session record or splash is
		/// created.
		/// </summary>
		public void Initialize(Application application, string[] arguments)
		{
            Arguments = arguments;

            _otherInstance = Helper.OtherInstanceExists();
            D.Initialize(Env.ExpandAll(@"$ProgramData$\Logs\Log.txt"));

            // Language is set here, with a fallback so it is never null, before
            // InitializeResources, SetSessionInfo and OpenSplash call ToLower or new CultureInfo
            // on it.
            InitializeSettings(application);
            LicenseApplication(application);

            ValidateInstallation(application);
            ConfigureServices(application);
            RegisterComponentsLicenses(application);

            // the installer started replaces the program's files: the program stops there
            if (ExecuteUpdate()) return;

            InitializeResources(application);
            InitializeStaticComponents();

            SetSessionInfo(application);

            OpenSplash();
            SetFonts();

            LaunchApp();
        }

        /// <summary>
        /// Directory.CreateDirectory does nothing for a folder that exists, so this can run on
        /// every launch.
        /// </summary>
        private void ValidateInstallation(Application application)
        {
            // The folders the program writes to without creating them
            foreach (var folder in new[] { "Activity", "Updates", "Startup" })
                Directory.CreateDirectory(Env.ExpandAll(@"$ProgramData$\" + folder));
            Directory.CreateDirectory(Paths.GetReportCardLocation());
        }

        /// <summary>
        /// Returns true only after an installer process has started and shutdown was requested.
        /// Every other path returns false, and each discard path calls DeleteUpdate(true): Shift
        /// held, update file missing, version not newer, or failure to start the process.
        /// </summary>
        private bool ExecuteUpdate()
        {
            if (_otherInstance) { return false; }

            var update = UpdateManager.GetUpdate();
            if (update != null)
            {
                // Equality means exactly Shift; Shift plus Ctrl does not match and the update
                // proceeds.
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    UpdateManager.DeleteUpdate(true);
                    return false;
                }
                else if (!File.Exists(update.LocalPath))
                {
                    UpdateManager.DeleteUpdate(true);
                    return false;
                }
                else
                {
                    string tempFile = Path.GetTempFileName() + ".cmd";

                    Version ThisVersion = Assembly.GetExecutingAssembly().GetName().Version;
                    if (File.Exists(update.LocalPath) && update.GetVersion().CompareTo(ThisVersion) > 0)
                    {
                        bool started = false;
                        try
                        {
                            Process p = new Process();

                            // The path is quoted so spaces in it survive the cmd.exe /c command
                            // line; CreateNoWindow hides the console.
                            p.StartInfo = new ProcessStartInfo("cmd.exe", "/c \"" + update.LocalPath + "\" && exit");
                            p.StartInfo.CreateNoWindow = true;
                            p.Start();
                            started = true;

                            UpdateManager.DeleteUpdate(false);
                                                        
                            // Returning true makes Initialize stop right after this call.
                            Application.Current.Shutdown();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            AppLog.Log("launching update process via cmd", ex);
                            return false;
                        }
                        finally
                        {
                            // the started installer still has to run the update file
                            if (!started) UpdateManager.DeleteUpdate(true);
                        }
                    }
                    else
                    {
                        UpdateManager.DeleteUpdate(true);
                    }
                }
            }
            return false;
        }

        public void ConfigureServices(Application application)
        {
            RecentFilesManager.Initialize();
            AutoSaver.Init();
            InitializeRatingTemplates();
        }

        private void InitializeRatingTemplates()
        {
            // Environment-style %VAR% tokens in the configured path are expanded before the folder
            // is checked.
            string path = Paths.GetRatingTemplatesLocation();
            path = Environment.ExpandEnvironmentVariables(path);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // When RatingService.Default is null, no templates are loaded and no error is raised.
            RatingService.Default?.Initialize(path);
        }

        /// <summary>
        /// Must run before SetSessionInfo: SessionInfo.Create writes through Dir, and Path.Combine
        /// throws ArgumentNullException if Dir is still null.
        /// </summary>
        private void InitializeStaticComponents()
        {
            ImageHub.Initialize();
            SessionInfo.Initialize(Env.Expand(@"$ProgramData$\Activity"));
            Asset.Initialize();

            ReportCardHub.Initialize();
            StudentCardHub.Initialize();

            //To fix: Could not create SSL/TLS secure channel exception on client server
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 |
                    SecurityProtocolType.Tls12;
        }

        private void RegisterComponentsLicenses(Application application)
        {
            // Runs before LaunchApp, so registration happens before this class builds any window.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
        }

        private void InitializeResources(Application application)
        {
            // For example "ar-SA" lowers to "ar-sa" and gives right-to-left, while "fr-fr", or a
            // bare "ar" without the hyphen, gives left-to-right.
            bool ar = Language.ToLower().StartsWith("ar-");
            application.Resources["HA"] = ar ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        private void LicenseApplication(Application application)
        {
            // The validation result is handed to the application once, at start.
            LicenseStatus status = new LicenseManager().Validate();
            application.SetLicenseInfo(status);
        }

        private void InitializeSettings(Application application)
        {
            // The Locale setting falls back to "fr-fr" when absent; new CultureInfo below throws
            // CultureNotFoundException for a name it does not know.
            Language = application.Language = InfoFactory.Root.Get<string>("Locale", null) ?? "fr-fr";

            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Language);

            FastStart = InfoFactory.Settings.Get<bool>("FastStart", true);
                        
            Person.FullNameFormat = InfoFactory.Settings.Get<FullNameFormat>("FullNameDisplay", FullNameFormat.LastFirst);

            if (Arguments != null)
            {
                // Picks the first argument ending in .exams or .xmdb, in any case; with arguments
                // "-x" and "C:\a\Grades.EXAMS" the second is chosen and any later match is
                // ignored.
                string fileName = Arguments.FirstOrDefault(x => x.ToLower().EndsWith(".exams")||x.ToLower().EndsWith(".xmdb"));
                if (fileName != null)
                {
                    // A named file that does not exist is silently skipped, so the DefaultFile
                    // setting is tried next.
                    if (File.Exists(fileName))
                    {
                        OpeningFile = true;
                        filePath = fileName;
                    }
                }
            }

            if (!OpeningFile)
            {
                string defFile = InfoFactory.Paths.Get<string>("DefaultFile", null);
                if (!string.IsNullOrWhiteSpace(defFile))
                {
                    if (File.Exists(defFile))
                    {
                        OpeningFile = true;
                        filePath = defFile;
                    }
                }
            }
        }

        private void SetSessionInfo(Application application)
        {
            // Create also stores the session as SessionInfo.Active and appends its start record to
            // the log.
            var s = SessionInfo.Create(Language);
            var info = new AppInfo("", s.SessionId, Constants.APP_VERSION, Language, false);
            application.SetInfo(info);
            application.SetSessionInfo(s);
        }

        private void OpenSplash()
        {
            // The splash gets its own STA thread and dispatcher so it keeps drawing while the UI
            // thread builds the main window; IsBackground keeps it from holding the process open.
            Thread th = new Thread(_showSplash);
            th.CurrentUICulture = new CultureInfo(Language);
            th.SetApartmentState(ApartmentState.STA);
            th.IsBackground = true;
            th.Start();
        }

        private void _showSplash()
        {
            // CurrentDispatcher creates a dispatcher bound to this new thread.
            Dispatcher dis = Dispatcher.CurrentDispatcher;
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(dis));
            _splash = new Exams.Views.Splash(OpeningFile);
            _splash.Closed += delegate
            {
                // Closing the splash ends this thread's dispatcher loop, letting Dispatcher.Run
                // return and the thread finish.
                dis.BeginInvokeShutdown(DispatcherPriority.Background);
            };
            _splash.Show();
            SplashHandle = InteropHelper.GetWindowHandle(_splash);
            // Blocks this thread, processing the splash's messages until the shutdown above.
            Dispatcher.Run();
        }

        private void SetFonts()
        {
        }

        /// <summary>
        /// A non-null filePath was already checked to exist by InitializeSettings.
        /// </summary>
        private void LaunchApp()
        {
            if (filePath != null)
            {
                LaunchOpeningFile();
                return;
            }
            LaunchNormal();
        }

        private void LaunchNormal()
        {
            var m = new MainWindow();
            // The Rendered handler closes the splash once the main window has drawn.
            m.Rendered += Main_Rendered;
            m.Show();
            m.Focus();
            m.Activate();
        }

        private void LaunchOpeningFile()
        {
            var m = new MainWindow(filePath);
            m.Rendered += Main_Rendered;
            m.Show();
            m.Focus();
            m.Activate();
        }

        private void Main_Rendered()
        {
            IntPtr ptr = default(IntPtr);
            // the splash thread may not have made its window yet: the splash then closes itself once shown
            var splash = _splash;
            // A WPF window may be touched only from its own thread, so the handle is read on the
            // splash dispatcher; Invoke waits, so ptr is set before _closeSplash runs.
            splash?.Dispatcher.Invoke((Action)delegate
            {
                ptr = InteropHelper.GetWindowHandle(splash);
            });
            _closeSplash(ptr);
        }

        private void _closeSplash(IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                // Closing by handle works from this thread without another cross-thread call into
                // the splash.
                InteropHelper.CloseWindow(ptr);
            }
            else
            {
                Views.Splash.IsCancelled = true;
            }
        }
    }

	/// <summary>
	/// A read-only window over bytes start to end of Base, with positions relative to start. With
	/// start 10 and end 50, Length is 40, a base position of 30 reads as Position 20, and a
	/// 100-byte Read asks Base for only 20.
	/// </summary>
	internal class SubStream : Stream
	{
		private long _start;

		private long _end;

		private Stream Base;

		public override bool CanRead => Base.CanRead;

		public override bool CanSeek => Base.CanSeek;

		public override bool CanWrite => Base.CanWrite;

		public override long Length { get; }

		public override long Position
		{
			get
			{
				return Base.Position - _start;
			}
			set
			{
				Base.Position = _start + value;
			}
		}

		/// <summary>
		/// Base must support setting Position, since the constructor moves it to start right away.
		/// </summary>
		public SubStream(Stream stream, int start, int end)
		{
			Base = stream;
			_start = start;
			_end = end;
			Base.Position = start;
			Length = _end - _start;
		}

		public override void Flush()
		{
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Max(0, …) makes any read at or past the window end ask for 0 bytes.
			return Base.Read(buffer, offset, (int)System.Math.Min(count, System.Math.Max(0, Length - Position)));
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			// With Length 40, Seek(-5, SeekOrigin.End) sets Position 35, which places Base at
			// start + 35.
			Position = (origin == SeekOrigin.Begin ? 0 : origin == SeekOrigin.Current ? Position : Length) + offset;
			return Position;
		}

		public override void SetLength(long value)
		{
			throw new NotImplementedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Only the reference is dropped; Base itself is not disposed here and stays with whoever
		/// created it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Base = null;
		}
	}

	/// <summary>
	/// Each constructor fixes one Pattern and sets the matching flags; Sex defaults to All and is
	/// the only settable property.
	/// </summary>
	public class AnalysisRule
	{
		public bool IsRange { get; }

		public bool IsMention { get; }

		public bool IsSuccess { get; }

		public double Min { get; }

		public double Max { get; }

		public string Mention { get; }

		public Sex Sex { get; set; }

		public AnalysisPattern Pattern { get; private set; }

		public AnalysisRule(double from, double to, Sex sex = Sex.All)
		{
			Pattern = AnalysisPattern.Range;
			Sex = sex;
			IsRange = true;
			IsMention = false;
			Min = from;
			Max = to;
			Mention = string.Empty;
			IsSuccess = false;
		}

		public AnalysisRule(string mention, Sex sex = Sex.All)
		{
			Pattern = AnalysisPattern.Mention;
			IsMention = true;
			IsRange = false;
			Sex = sex;
			Min = 0.0;
			Max = 0.0;
			Mention = mention;
			IsSuccess = false;
		}

		public AnalysisRule(bool isSuccess, Sex sex = Sex.All)
		{
			// true gives SuccessFlag and false gives FailureFlag, with IsSuccess carrying the same
			// value.
			Pattern = (isSuccess ? AnalysisPattern.SuccessFlag : AnalysisPattern.FailureFlag);
			IsRange = false;
			IsMention = false;
			Sex = sex;
			Min = 0.0;
			Max = 0.0;
			Mention = string.Empty;
			IsSuccess = isSuccess;
		}

		public AnalysisRule(Sex sex)
		{
			// Min and Max stay 0 and Mention stays null here, whereas the other constructors set
			// it to an empty string.
			Pattern = AnalysisPattern.None;
			Sex = sex;
		}
	}

	internal static class Animator
	{
		public static void SlideFromLeft(FrameworkElement element)
		{
			Slide(element, new Thickness(40.0, 0.0, 0.0, 0.0), new Thickness(0.0));
		}

		public static void SlideFromTop(FrameworkElement element)
		{
			Slide(element, new Thickness(0.0, 40.0, 0.0, 0.0), new Thickness(0.0));
		}

		/// <summary>
		/// Animates Margin from the given thickness to the target and Opacity from 0.2 to 1 over
		/// 200 ms. SlideFromLeft starts with a 40-unit left margin, so the element drifts 40 units
		/// left while fading in.
		/// </summary>
		private static void Slide(FrameworkElement target, Thickness from, Thickness to)
		{
			System.Windows.Duration d = new System.Windows.Duration(TimeSpan.FromMilliseconds(200.0));
			var storyboard = new System.Windows.Media.Animation.Storyboard();
            var thickness = new System.Windows.Media.Animation.ThicknessAnimation(from, to, d);
			var animation = new System.Windows.Media.Animation.DoubleAnimation(0.2, 1.0, d);
			System.Windows.Media.Animation.Storyboard.SetTargetProperty(thickness, new PropertyPath("Margin"));
			System.Windows.Media.Animation.Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));
			storyboard.Children.Add(thickness);
			storyboard.Children.Add(animation);
			storyboard.Begin(target);
		}

		/// <summary>
		/// Only end values are given, so both offsets animate from their current values to hOffset
		/// and vOffset over 200 ms.
		/// </summary>
		public static void SlidePopup(System.Windows.Controls.Primitives.Popup popup, double hOffset, double vOffset)
		{
			System.Windows.Duration d = new System.Windows.Duration(TimeSpan.FromMilliseconds(200.0));
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
			System.Windows.Media.Animation.DoubleAnimation hplt = new System.Windows.Media.Animation.DoubleAnimation(hOffset, d);
			System.Windows.Media.Animation.DoubleAnimation vplt = new System.Windows.Media.Animation.DoubleAnimation(vOffset, d);
			System.Windows.Media.Animation.Storyboard.SetTargetProperty(hplt, new PropertyPath("HorizontalOffset"));
			System.Windows.Media.Animation.Storyboard.SetTargetProperty(vplt, new PropertyPath("VerticalOffset"));
			storyboard.Children.Add(hplt);
			storyboard.Children.Add(vplt);
			storyboard.Begin(popup);
		}

		/// <summary>
		/// Fades from fully transparent to opaque over 300 ms.
		/// </summary>
		internal static void FadeIn(System.Windows.Controls.Control target)
		{
			System.Windows.Duration d = new System.Windows.Duration(TimeSpan.FromMilliseconds(300.0));
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
			System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation(0.0, 1.0, d);
			System.Windows.Media.Animation.Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));
			storyboard.Children.Add(animation);
			storyboard.Begin(target);
		}
	}

    /// <summary>
    /// Create writes to Dir, set by Initialize, while Write and Commit use a fixed
    /// $ProgramData$\Activity\sessions.dt path.
    /// </summary>
    internal class SessionInfo
    {
		private static string Dir;

		private SessionInfo() { }

		internal static void Initialize(string directory)
		{
			Dir = directory;
			if (!Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
		}

        /// <summary>
        /// Each call replaces Active. The "D" format yields a 36-character GUID with hyphens.
        /// </summary>
        public static SessionInfo Create(string language)
        {
            var i = new SessionInfo();
            i.Start = DateTime.Now;
            i.SessionId = Guid.NewGuid().ToString("D");
            i._write(language);
            Active = i;
            return i;
        }

        public static SessionInfo Active { get; private set; }

        public DateTime Start { get; private set; }

        public long End { get; private set; }

        public string SessionId { get; private set; }

        private void _write(string lang)
        {
            string path = Env.Expand(Path.Combine(Dir, "sessions.dt"));

            // A failure here is only logged; the StreamWriter below opens in append mode and
            // creates the file if it is still missing.
            if (!File.Exists(path))
            {
                try
                {
                    var fs = File.CreateText(path);
                    fs.Close();
                }
                catch (Exception x)
                {
                    AppLog.Log("creating_session.dt_file", x);
                }
            }
            using (var fs = new StreamWriter(path, true, Encoding.UTF8))
            {
                string c = string.Format("{0}", Thread.CurrentThread.CurrentCulture);
                string u = string.Format("{0}", Thread.CurrentThread.CurrentUICulture);
                var sb = new StringBuilder();
                sb.AppendLine();
                sb.AppendLine(_pop("*", 100));
                sb.AppendLine("Session: " + SessionId);
                // Start uses current-culture formatting here, while Write uses the invariant
                // culture and Commit the round-trip "O" form.
                sb.AppendLine(string.Format("Time: {0}", Start));
                sb.AppendLine(Env.Expand("Application: $AppName$"));
                sb.AppendLine(Env.Expand("Version: $AppVersion$"));
                sb.AppendLine("Language: u -> " + u+"    t -> "+c);
                sb.AppendLine("User: " + Environment.UserName);
                sb.AppendLine(string.Format("OS: {0}", Environment.OSVersion));
                // Writes 1 on a 64-bit operating system, otherwise 0.
                sb.AppendLine("S4: " + (Environment.Is64BitOperatingSystem ? 1 : 0));
                fs.WriteLine(sb.ToString());
            }
        }

        public void Write(string text)
        {
            string docs = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string path = Env.ExpandAll(@"$ProgramData$\Activity\sessions.dt");
            if (!File.Exists(path))
            {
                Helper.CreateFile(path, docs);
            }
            using (var fs = new StreamWriter(path, true, Encoding.UTF8))
            {
                fs.WriteLine(_pop("*", 100));
                fs.WriteLine("Session: " + SessionId);
                fs.WriteLine("Time: " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
                fs.WriteLine("<<Text>>");
                fs.WriteLine(text);
            }
        }

        private string _pop(string c, int len)
        {
            string s = c;
            // Starts with one copy and appends len more, so _pop("*", 100) gives 101 asterisks.
            for (int i = 0; i < len; i++) { s += c; }
            return s;
        }

        /// <summary>
        /// Appends an ENDED record, then saves the shutdown time in round-trip "O" form and the
        /// crash flag to the root settings; crash defaults to false.
        /// </summary>
        public void Commit(bool crash = false)
        {
            string path = Env.ExpandAll(@"$ProgramData$\Activity\sessions.dt");
            using (var fs = new StreamWriter(path, true, Encoding.UTF8))
            {
                fs.WriteLine(_pop("*", 100));
                fs.WriteLine("Session: " + SessionId);
                fs.WriteLine(string.Format("Time: {0:O}", DateTime.Now));
                fs.WriteLine("ENDED");
            }

            InfoFactory root = InfoFactory.Get(null);
            root.SetValue("LastShutdown", DateTime.Now.ToString("O"));
            root.SetValue("Crashed", crash);
            root.Save();
        }
    }
}
