/*
 * Appends plain-text log entries to a single file whose path `Initialize` stores in `Location`, so
 * `Initialize` has to run before either `Log` overload. Each entry opens with a row of asterisks.
 * The message overload recreates a missing folder below the user's application data and a missing
 * file before writing. The exception overload adds culture, user, version and OS details, then the
 * main, inner and base exception, and it drops any write failure.
 */
using System;
using System.Globalization;
using System.IO;

namespace Exams
{
	public class D
	{
		/// <summary>
		/// Creates the folder and an empty file when they are absent. The catch only rethrows, so
		/// any I/O or path error reaches the caller.
		/// </summary>
		public static  void Initialize(string logFilePath)
		{
			try {
				Location = logFilePath;
				Directory.CreateDirectory(Path.GetDirectoryName(Location));

				if (!File.Exists(Location))
				{
					File.CreateText(Location).Close();
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Creates `dir` one segment at a time below `baseDir`, skipping as many leading segments
		/// of `dir` as `baseDir` has, so `dir` is expected to start with `baseDir`. For example,
		/// base "C:\A" and dir "C:\A\B\C" split into 2 and 4 parts; the loop runs for i = 2 and 3
		/// and creates C:\A\B and then C:\A\B\C. A segment that fails to be created is ignored, and
		/// the loop goes on.
		/// </summary>
		public static  void CreateDirectory(string dir, string baseDir)
		{
			dir = dir.TrimEnd('\\', '/');
			baseDir = baseDir.TrimEnd('\\', '/');

			string[] parts = dir.Split('\\', '/');
			int startIndex = baseDir.Split('/', '\\').Length;

			string dirPath = baseDir;

			for (int i = startIndex; i < parts.Length; i++)
			{
				dirPath = Path.Combine(dirPath, parts[i]);
				if (!Directory.Exists(dirPath))
				{
					try { Directory.CreateDirectory(dirPath); }
					catch (Exception) { }
				}
			}
		}

		public static string Location { get; private set; }

		public static void Log(AppInfo info, string tag, string value)
		{
			string dir = Path.GetDirectoryName(Location);
			if (!Directory.Exists(dir))
			{
				CreateDirectory(dir, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
			}

			if (!File.Exists(Location))
			{
				File.CreateText(Location).Close();
			}

			using (StreamWriter writer = new StreamWriter(Location, true))
			{
				writer.WriteLine();
				writer.WriteLine(Repeat("*", 100));
				writer.WriteLine("Session: " + info.SessionId);
				writer.WriteLine("Time: " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
				writer.WriteLine("Tag: " + tag);
				writer.WriteLine("MESSAGE: " + value);
			}
		}

		/// <summary>
		/// Yields `len` + 1 copies, because `result` already holds one before the loop;
		/// `Repeat("*", 100)` gives 101 asterisks.
		/// </summary>
		private static string Repeat(string c, int len)
		{
			string result = c;
			for (int i = 0; i < len; i++)
			{
				result += c;
			}
			return result;
		}

		/// <summary>
		/// The base exception of an exception with no inner one is, by default, the exception
		/// itself, so in that case the main exception is written twice.
		/// </summary>
		public static void Log(AppInfo info, string tag, Exception ex)
		{
			var locale = string.Format("{0}", System.Threading.Thread.CurrentThread.CurrentCulture);
			var ui_locale = string.Format("{0}", System.Threading.Thread.CurrentThread.CurrentUICulture);

			var sb = new System.Text.StringBuilder();

			sb.AppendLine(Repeat("*", 100));
			sb.AppendLine("session: " + info.SessionId);
			sb.AppendLine("time :" + DateTime.Now.ToString(CultureInfo.InvariantCulture));
			sb.AppendLine("locale: " + locale);
			sb.AppendLine("ui_locale: " + ui_locale);
			sb.AppendLine("username: " + Environment.UserName);
			sb.AppendLine("version: " + info.Version);
			sb.AppendLine(string.Format("operating_system: {0}", Environment.OSVersion));
			sb.AppendLine("is_x64: " + Environment.Is64BitOperatingSystem.ToString().ToLower());
			sb.AppendLine("tag: " + tag);
			sb.AppendLine("<< main_exception >>");
			sb.AppendLine(DescribeException(ex));

			if (ex.InnerException != null)
			{
				sb.AppendLine("<< inner_exception >>");
				sb.AppendLine(DescribeException(ex.InnerException));
			}

			if (ex.GetBaseException() != null)
			{
				sb.AppendLine("<< base_exception >>");
				sb.AppendLine(DescribeException(ex.GetBaseException()));
			}

			// Write failures are swallowed so that logging an error never raises a new one.
			try
			{
				using (StreamWriter writer = new StreamWriter(Location, true))
				{
					writer.WriteLine(sb.ToString());
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// `TargetSite` can be null, hence the `?.`; the stack trace is null for an exception that
		/// was never thrown.
		/// </summary>
		private static string DescribeException(Exception ex)
		{
			var sb = new System.Text.StringBuilder();

			sb.AppendLine("message: " + ex.Message);
			sb.AppendLine("source: " + ex.Source);
			sb.AppendLine("target: " + ex.TargetSite?.Name);
			sb.AppendLine("stack_trace:::");
			sb.AppendLine(ex.StackTrace);

			return sb.ToString();
		}
	}
}
