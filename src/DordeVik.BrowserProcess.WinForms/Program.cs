/*
 * Runs the browser process: a background thread reads standard input line by line and hands each
 * line to the host link on the UI thread. Any exception message goes to standard error and reading
 * goes on. When input ends, the message loop is stopped.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace DordeVik.BrowserProcess.WinForms
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            CADHostLink link = new CADHostLink(Console.Out);
            WindowsFormsSynchronizationContext uiThread = new WindowsFormsSynchronizationContext();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    // Send blocks until the line is handled, so lines are processed one at a time
                    // and in order.
                    uiThread.Send(_ =>
                    {
                        try
                        {
                            link.Receive(line);
                        }
                        catch (Exception exception)
                        {
                            Console.Error.WriteLine(exception.Message);
                        }
                    }, null);
                }
                uiThread.Send(_ => Application.ExitThread(), null);
            });
            reader.IsBackground = true;
            reader.Start();
            Application.Run();
        }
    }
}
