/*
 * Hands out NLog loggers. The configuration is NlogConfig.xml, read once from the Genesis folder
 * under the application data (where the main form seeds it), else from the working folder.
 * A multi logger writes one file per ident: a copy of the configuration's base file target.
 */
using System;
using System.IO;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Jaltelio.Common.Utils.Logging
{
    public static class NLogHelper
    {
        private static readonly object ConfigLock = new object();
        private static bool _configLoaded;

        public static ILogger CreateOrGetLogger(string loggerName)
        {
            LoadConfiguration();
            return LogManager.GetLogger(loggerName);
        }

        /// <param name="ident">the slot or port the log belongs to</param>
        /// <param name="identFolder">sub folder of the base target's folder, "" for none</param>
        /// <param name="loggerName">name of the logger, followed by the ident</param>
        /// <param name="targetName">name of the new file target, followed by the ident</param>
        /// <param name="baseTargetName">file target of NlogConfig.xml whose folder and layout are copied</param>
        public static ILogger CreateOrGetMultiLogger(string ident, string identFolder, string loggerName, string targetName, string baseTargetName)
        {
            LoadConfiguration();
            var fileIdent = string.Concat(ident.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            var name = $"{loggerName}.{fileIdent}";
            lock (ConfigLock)
            {
                var config = LogManager.Configuration;
                var baseTarget = config?.FindTargetByName<FileTarget>(baseTargetName);
                if (baseTarget != null && config.FindTargetByName($"{targetName}_{fileIdent}") == null)
                {
                    var baseFile = baseTarget.FileName.Render(LogEventInfo.CreateNullEvent());
                    var target = new FileTarget($"{targetName}_{fileIdent}")
                    {
                        FileName = Path.Combine(Path.GetDirectoryName(baseFile) ?? "", identFolder, $"{fileIdent}_{loggerName}.log"),
                        Layout = baseTarget.Layout
                    };
                    config.AddTarget(target);
                    config.AddRule(LogLevel.Trace, LogLevel.Fatal, target, name);
                    LogManager.Configuration = config;
                }
            }
            return LogManager.GetLogger(name);
        }

        private static void LoadConfiguration()
        {
            lock (ConfigLock)
            {
                if (_configLoaded) return;
                _configLoaded = true;
                var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Genesis", "NlogConfig.xml");
                if (!File.Exists(file)) file = "NlogConfig.xml";
                if (File.Exists(file)) LogManager.Configuration = new XmlLoggingConfiguration(file);
            }
        }
    }
}
