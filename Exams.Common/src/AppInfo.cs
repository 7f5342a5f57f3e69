/*
 * Carries an application instance's identifiers, version, language and licence flag in readonly
 * fields set once by the constructor, with equality defined over those values.
 */
using System;

namespace Exams
{
	public struct AppInfo
	{
		public AppInfo(string appId, string sessionId, string version, string language, bool isLicensed)
		{
			// Clearing the struct first gives every field a value; constructed instances always
			// get Edition "Personal" and InfoVersion 1.
			this = default(AppInfo);
			this.Edition = "Personal";
			this.InfoVersion = 1;
			this.AppId = appId;
			this.SessionId = sessionId;
			this.Version = version;
			this.Language = language;
			this.IsLicensed = isLicensed;
		}

		public readonly string Edition;

		public static bool operator ==(AppInfo left, AppInfo right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(AppInfo left, AppInfo right)
		{
			return !left.Equals(right);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is AppInfo))
			{
				return false;
			}
			AppInfo appInfo = (AppInfo)obj;
			// Strings compare ordinally; Edition and InfoVersion are ignored, so instances
			// differing only there are equal.
			return this.Version == appInfo.Version && this.AppId == appInfo.AppId && this.Language == appInfo.Language && this.IsLicensed == appInfo.IsLicensed && this.SessionId == appInfo.SessionId;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public readonly int InfoVersion;

		public readonly string Version;

		public readonly string AppId;

		public readonly string Language;

		public readonly string SessionId;

		public readonly bool IsLicensed;
	}
}
