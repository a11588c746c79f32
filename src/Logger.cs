/*
 * Wraps log4net loggers and keeps a per-thread tag under the thread-context key "tag", which a
 * layout prints with %P{tag} through the tag's ToString.
 */
using System;
using log4net;

namespace EnterpriseDT.Util.Debug
{
	public interface ILogTag
	{
	}

	public class LogTag : ILogTag
	{
		private string name;

		public LogTag(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Logger
	{
		private ILog log;

		public static Logger GetLogger(string name)
		{
			return new Logger { log = LogManager.GetLogger(name) };
		}

		public void Info(string message)
		{
			log.Info(message);
		}

		public void Error(string format, Exception ex, params object[] args)
		{
			// args fill the placeholders in format; the exception goes to log4net separately, not
			// into the message text.
			log.Error(string.Format(format, args), ex);
		}

		public static void SetTag(ILogTag tag)
		{
			ThreadContext.Properties["tag"] = tag;
		}

		public static void ClearTag()
		{
			ThreadContext.Properties.Remove("tag");
		}
	}
}
