/*
 * Holds one settings entry that is read from and written back to an XML element, and compares its
 * stored version with versions reported by a device session. The public getters are read-only from
 * outside, because every setter except VersionPattern is private, so values change only through
 * LoadFromElement or the element constructor. LoadFromElement must run before the comparison
 * methods, since they pass Version() to Regex.IsMatch, which throws on null input.
 * NeedsUpdateForEnvironment and IsUpgradeAvailable both build on NeedsUpdateForOs, which in turn
 * relies on IsChangedFrom.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Configuration
{
	public class ChannelSettings
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string name;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string version;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool hardwareUpdateEnabled;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool firmwareUpdateEnabled;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool hardwareSignatureEnforcementEnabled;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string hardwareFormat;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string uri = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string releaseNotesText = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string builderDescription = Core.DeviceClient.GetResumeCommand();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string regularExpression = App.StringTable.ovq();

		public string Name() { return name; }
		private void Name(string value) => name = value;
		public string Version() { return version; }
		private void Version(string value) => version = value;
		public bool IsEnabled() { return hardwareUpdateEnabled; }
		private void IsEnabled(bool value) => hardwareUpdateEnabled = value;
		public bool IsOptional() { return firmwareUpdateEnabled; }
		private void IsOptional(bool value) => firmwareUpdateEnabled = value;
		public bool IsLocked() { return hardwareSignatureEnforcementEnabled; }
		private void IsLocked(bool value) => hardwareSignatureEnforcementEnabled = value;
		public string Edition() { return hardwareFormat; }
		private void Edition(string value) => hardwareFormat = value;
		public string Description() { return uri; }
		private void Description(string value) => uri = value;
		public string Notes() { return releaseNotesText; }
		private void Notes(string value) => releaseNotesText = value;
		public string Platform() { return builderDescription; }
		private void Platform(string value) => builderDescription = value;

		public static string ElementName() { return App.StringTable.ovh(); }

		public string VersionPattern() { return regularExpression; }
		public void VersionPattern(string value) => regularExpression = value;

		/// <summary>
		/// Loads the element into the fields, so a missing required attribute throws
		/// NullReferenceException on .Value. The three flags must read true or false in any casing,
		/// or bool.Parse throws FormatException. When either child element is absent, the previous
		/// Description or Notes value is kept rather than cleared.
		/// </summary>
		public void LoadFromElement(XElement el)
		{
			Name(el.Attribute(App.StringTable.CachedText16()).Value);
			Version(el.Attribute(App.StringTable.ovi()).Value);
			IsEnabled(bool.Parse(el.Attribute(App.StringTable.ovj()).Value.ToLower()));
			IsOptional(bool.Parse(el.Attribute(App.StringTable.ovk()).Value.ToLower()));
			IsLocked(bool.Parse(el.Attribute(App.StringTable.ovl()).Value.ToLower()));
			Edition(el.Attribute(App.StringTable.ovm()).Value);
			if (el.Attribute(App.StringTable.nqh()) != null)
			{
				string builderName = el.Attribute(App.StringTable.nqh()).Value;
				// An unrecognised platform name aborts the load with the message text followed by
				// the name, leaving the fields set so far in place.
				if (!Core.DeviceClient.IsControlCommand(builderName)) throw new Exception(App.StringTable.ovn() + builderName);
				Platform(builderName);
			}
			if (el.Element(App.StringTable.ovo()) != null)
				Description(el.Element(App.StringTable.ovo()).Value);
			if (el.Element(App.StringTable.ovp()) != null)
				Notes(el.Element(App.StringTable.ovp()).Value);
		}
		public XElement ToElement()
		{
			// Empty or null text yields a null child, which the XElement constructor skips, so the
			// element is omitted. Name, Version and Edition must be non-null, because XAttribute
			// rejects a null value.
			XElement ln = string.IsNullOrEmpty(Description()) ? null : new XElement(App.StringTable.ovo(), Description());
			XElement ld = string.IsNullOrEmpty(Notes()) ? null : new XElement(App.StringTable.ovp(), Notes());
			return new XElement(ElementName(),
				new XAttribute(App.StringTable.CachedText16(), Name()),
				new XAttribute(App.StringTable.ovi(), Version()),
				new XAttribute(App.StringTable.ovj(), IsEnabled().ToString().ToLower()),
				new XAttribute(App.StringTable.ovk(), IsOptional().ToString().ToLower()),
				new XAttribute(App.StringTable.ovl(), IsLocked().ToString().ToLower()),
				new XAttribute(App.StringTable.ovm(), Edition()),
				ln, ld);
		}
		public ChannelSettings() { }
		public ChannelSettings(XElement el)
		{
			LoadFromElement(el);
		}
		public bool IsChangedFrom(string value)
		{
			// A disabled entry never reports a change, whatever the versions.
			if (!IsEnabled()) return false;

			// This is an ordinal string comparison, so "1.2.0" against "1.2" counts as a change.
			return value != Version();
		}
		public bool NeedsUpdateForOs(App.Hosting.DeviceSession device)
		{
			// When the version matches the pattern it is compared against hfe(), otherwise against
			// GetRunningVersion().
			string value = Regex.IsMatch(Version(), VersionPattern()) ? device.hfe() : device.GetRunningVersion();
			return IsChangedFrom(value);
		}
		public bool NeedsUpdateForEnvironment(Core.DeviceClient project)
		{
			// A platform mismatch returns true without any version check.
			if (Platform() != project.GetSession().GetState()) return true;
			return NeedsUpdateForOs(project.GetSession());
		}
		public bool IsUpgradeAvailable(App.Hosting.DeviceSession device)
		{
			bool hasWildCards = Regex.IsMatch(Version(), VersionPattern());
			Version myVersion;
			if (hasWildCards)
			{
				string[] versionParts = Version().Split(';');
				string[] parts = versionParts[0].Split('.');
				int count = parts.Length;
				myVersion = new Version(int.Parse(parts[count - 3]), int.Parse(parts[count - 2]), int.Parse(parts[count - 1]));
			}
			else
				myVersion = new Version(Version());

			// The running version from GetRunningVersion() is always compared here, even when the pattern branch
			// was used above.
			Version runningVersion = new Version(device.GetRunningVersion());
			if (runningVersion > myVersion) return true;
			// When the running version is not greater, the result is the inverse of
			// NeedsUpdateForOs, so a disabled entry returns true here.
			return !(NeedsUpdateForOs(device));

		}

		public bool IsUpgradeAvailableForEnvironment(Core.DeviceClient project)
		{
			return IsUpgradeAvailable(project.GetSession());
		}
	}
}
