/*
 * Sets up a single shared log4net logger the first time the class is used. It uses a config file
 * in the user's documents folder, first copying the copy stored next to the application into that
 * place if none is there yet, and then returns the same logger from every Log call.
 */
using System;
using System.IO;
using log4net.Config;

namespace AvaloniapelraRo.Utilities;

public class MyLogger
{
    private static log4net.ILog log;

    static MyLogger()
    {
        string logCfg = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
            "IXRINOR/pelraRo/log4net.config");
        string baseConfigFileLocation = System.IO.Path.Combine(AppContext.BaseDirectory, "log4net.config");
        // An existing user copy is left alone, so edits to it survive later runs.
        if (!File.Exists(logCfg))
        {
            try
            {
                string dir = Path.GetDirectoryName(logCfg) ?? string.Empty;
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                File.Copy(baseConfigFileLocation, logCfg, true);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while copying log configuration file: " + e.Message);
                // Rethrowing from the static constructor makes the type fail to initialise, so
                // every later use of MyLogger throws.
                throw;
            }
        }

        // ConfigureAndWatch rereads the file when it changes, so logging settings can change while
        // the program is running.
        XmlConfigurator.ConfigureAndWatch(new FileInfo(logCfg));
        log = log4net.LogManager.GetLogger(typeof(Program));
    }

    public static log4net.ILog Log()
    {
        return log;
    }
}
