// Stand-in for the FTP server core: serves the database's folder by FTP.
using System.IO;
using FubarDev.FtpServer;
using FubarDev.FtpServer.FileSystem.DotNet;
using Microsoft.Extensions.DependencyInjection;

namespace EnterpriseDT.Net.FtpServer.Core
{
	public class Server
	{
		private string configPath;
		private IFtpServerHost host;

		public Server(string configPath)
		{
			this.configPath = configPath;
		}

		public void Start()
		{
			if(!File.Exists(configPath))
				throw new FileNotFoundException(configPath, configPath);
			host = new ServiceCollection()
				.Configure<DotNetFileSystemOptions>(o => o.RootPath = Path.GetDirectoryName(Path.GetFullPath(configPath)))
				.AddFtpServer(b => b.UseDotNetFileSystem().EnableAnonymousAuthentication())
				.BuildServiceProvider().GetRequiredService<IFtpServerHost>();
			host.StartAsync().Wait();
		}

		public void Stop()
		{
			host.StopAsync().Wait();
		}
	}
}
