/*
 * Drives the service's OnStart and OnStop directly, after writing ConfigPath through the settings
 * indexer, and checks for an FTP server on port 21. Files made under /usr/share are removed in
 * Dispose, parent folder included.
 */
using System.IO;
using System.Net.Sockets;
using EnterpriseDT.Net.FtpServer.Service;
using EnterpriseDT.Util.Debug;
using Xunit;

public class ServiceTests : Service
{
	const string dir = "/usr/share/Example Vendor/Complete FTP";

	void Start(string configPath)
	{
		Settings.Default["ConfigPath"] = configPath;
		OnStart(null);
	}

	/// <summary>
	/// Reads the first line the server sends on connect; FTP servers greet with reply code 220.
	/// </summary>
	static string Greeting()
	{
		using(TcpClient client = new TcpClient("localhost", 21))
			return new StreamReader(client.GetStream()).ReadLine();
	}

	[Fact]
	public void StartServesFtpAndStopCloses()
	{
		Start(Path.GetTempFileName());
		Assert.StartsWith("220", Greeting());
		OnStop();
		Assert.Throws<SocketException>(() => Greeting());
		// A second OnStop on an already stopped server is expected not to throw.
		OnStop();
	}

	[Fact]
	public void DefaultPathTakesSharedCopyElseRelative()
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(dir + "/config.sdf", "");
		// Both spellings are expected to count as the default path: the shared config.sdf first,
		// else a relative config\config.sdf.
		Start("default");
		OnStop();
		File.Delete(dir + "/config.sdf");
		Assert.EndsWith(@"config\config.sdf", Assert.Throws<FileNotFoundException>(() => Start("Default")).FileName);
	}

	[Fact]
	public void LogConfigInSharedFolderIsUsed()
	{
		string log = Path.GetTempFileName();
		Directory.CreateDirectory(dir + "/Logs");
		File.WriteAllText(dir + "/Logs/LogConfig.xml", "<log4net><appender name='F' type='log4net.Appender.FileAppender'><file value='" + log
			+ "'/><layout type='log4net.Layout.PatternLayout' value='%P{tag}|%m'/></appender><root><appender-ref ref='F'/></root></log4net>");
		Assert.Throws<FileNotFoundException>(() => new ServiceTests().Start("none"));
		Logger.GetLogger("Test").Info("after");
		// Closes the file appender so the log is complete before it is read.
		log4net.LogManager.Shutdown();
		string text = File.ReadAllText(log);
		Assert.Contains("Service|ConfigPath = none", text);
		Assert.Contains("Service|Error while starting server", text);
		Assert.Contains("(null)|after", text);
	}

	protected override void Dispose(bool disposing)
	{
		if(Directory.Exists(dir))
			Directory.Delete("/usr/share/Example Vendor", true);
		base.Dispose(disposing);
	}
}
