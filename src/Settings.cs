/*
 * Exposes the application-scoped ConfigPath setting, "DEFAULT" unless configured; it has no
 * setter, so the tests write it through the indexer.
 */
using System.Configuration;

namespace EnterpriseDT.Net.FtpServer.Service
{
	public sealed class Settings : ApplicationSettingsBase
	{
		public static readonly Settings Default = new Settings();

		[ApplicationScopedSetting]
		[DefaultSettingValue("DEFAULT")]
		public string ConfigPath
		{
			get { return (string)this["ConfigPath"]; }
		}
	}
}
