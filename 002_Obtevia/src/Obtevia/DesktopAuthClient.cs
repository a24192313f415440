/*
 * Supplies the desktop parts of ApiAuthClient: opening a URL in the default browser, and choosing
 * where secure storage lives under the user's application data folder.
 */
using System;
using System.Runtime.InteropServices;

namespace Obtevia
{
    public class DesktopAuthClient : ApiAuthClient
    {
        public override void OpenUrl(string url)
        {
            try
            {
                // UseShellExecute is set so that the URL is handed to its default handler rather
                // than started as an executable.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    var process = new System.Diagnostics.Process
                    {
                        StartInfo = new System.Diagnostics.ProcessStartInfo(url)
                        {
                            UseShellExecute = true
                        }
                    };
                    process.Start();
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    // Linux and macOS delegate to the xdg-open and open commands respectively.
                    System.Diagnostics.Process.Start("xdg-open", url);
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    System.Diagnostics.Process.Start("open", url);
                }
                else
                {
                    System.Diagnostics.Process.Start(url);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and rethrown as a plain Exception whose message includes
                // the OS description and the original stack trace.
                var message = $"Failed to open {url} on the default browser for {RuntimeInformation.OSDescription}: {ex.Message}\n{ex.StackTrace}";
                QLog.LogError()?.Message(message);
                throw new Exception(message);
            }
        }

        public override string GetSecureStoragePath()
        {
            var baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The path is ApplicationData/Obtevia/<environment type>/SecureStorage, so each
            // environment type gets its own folder.
            return QPath.Combine(baseFolder, "Obtevia", QEnvironment.CurrentType.ToString(), "SecureStorage");
        }
    }
}
