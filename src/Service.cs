/*
 * Runs the FTP server core as a Windows service. The constructor configures log4net from
 * LogConfig.xml in the common application data folder, and falls back to the default configuration
 * when that file is missing or fails to load. OnStart picks the configuration database path, then
 * creates and starts the core server. OnStop stops and releases it. Both wrap their work in
 * setting and then clearing a logger tag.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.IO;

using EnterpriseDT.Util.Debug;
using log4net.Config;

namespace EnterpriseDT.Net.FtpServer.Service
{
	public class Service : System.ServiceProcess.ServiceBase
	{
		public const string NAME = "CompleteFTP";

		private System.ComponentModel.Container components = null;
		private EnterpriseDT.Net.FtpServer.Core.Server server = null;

		public Service()
		{
			InitializeComponent();
			
			// configure logging 
			string cfDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			cfDir = Path.Combine(cfDir, @"Example Vendor\Complete FTP");
			string defLog = Path.Combine(cfDir, @"Logs\LogConfig.xml");
			if(File.Exists(defLog))
			{
				try
				{
					XmlConfigurator.Configure(new FileInfo(defLog));
				}
				catch(Exception ex)
				{
					// Logged before the fallback configuration is applied.
					log.Error("Error reading logging config ({0})", ex, defLog);
					XmlConfigurator.Configure();
				}
			}
			else
			{
				XmlConfigurator.Configure();
			}
		}

		static void Main()
		{
			ServiceBase[] ServicesToRun;
			ServicesToRun = new ServiceBase[] { new Service() };
			ServiceBase.Run(ServicesToRun);
		}

		private static readonly Logger	log = Logger.GetLogger("Service");
		private static ILogTag			logTag = new LogTag("Service");

		private void InitializeComponent()
		{
			// Service component
			this.components = new System.ComponentModel.Container();
			this.ServiceName = NAME;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		protected override void OnStart(string[] args)
		{
			Logger.SetTag(logTag);
			try
			{				
				try
				{
					string cfDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					cfDir = Path.Combine(cfDir, @"Example Vendor\Complete FTP");

					log.Info("ConfigPath = " + Settings.Default.ConfigPath);
					log.Info("User = " + Environment.UserName);

					string cfg;
					// The check ignores case, so "default" and "Default" both select the built-in
					// lookup: config.sdf in the data folder if it exists, else a path relative to
					// the working directory.
					if(Settings.Default.ConfigPath.ToUpper() != "DEFAULT")
						cfg = Settings.Default.ConfigPath;
					else if(File.Exists(Path.Combine(cfDir, "config.sdf")))
						cfg = Path.Combine(cfDir, "config.sdf");
					else
						cfg = @"..\..\..\server\src\config\config.sdf";

					// start core
					server = new EnterpriseDT.Net.FtpServer.Core.Server(cfg);
					server.Start();
				}
				catch(Exception ex)
				{
					log.Error("Error while starting server", ex);
					// Rethrown so the start fails instead of the service running without a server.
					throw;
				}
			}
			finally
			{
				// Cleared in finally so the tag is removed even when startup throws.
				Logger.ClearTag();
			}
		}
 
		protected override void OnStop()
		{
			Logger.SetTag(logTag);
			try
			{
				// The null check makes a stop after a failed start, or a second stop, do nothing.
				if(server != null) 
				{
					server.Stop();
					server = null;
				}
			}
			finally
			{
				Logger.ClearTag();
			}
		}
	}
}
