/*
 * Starts the application as a single instance and lets it load dependency DLLs embedded as
 * resources. The named mutex is created during type initialisation, before Main runs, and runone
 * is true only when this process created it. A second launch therefore leaves Main without opening
 * a window. RunningInstance is a separate helper that finds another process running the same
 * executable file.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;  
using System.Threading;
using System.Timers;


namespace DP12_PC
{
    static class Program
    {
        static bool runone;
        /// <summary>
        /// Releasing ownership in Main does not remove the named mutex: it stays in existence while
        /// this static reference holds it open, so later launches get runone false.
        /// </summary>
        static Mutex run = new Mutex(true, "DP12_MP6X", out runone);

        static Assembly CurrentDomain_AssemblyResolve(Object sender, ResolveEventArgs args)
        {
            String resourceName = "DP12_PC." + new AssemblyName(args.Name).Name + ".dll";
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // Returning null lets the runtime report the load failure as usual.
                if (stream == null)
                    return null;

                Byte[] assemblyData = new Byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);

                return Assembly.Load(assemblyData);
            }
        }


        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (runone)
            {
                run.ReleaseMutex();
                Form form1 = new Form1();
                // Reading Handle forces the window handle to be created before the message loop
                // starts.
                int ptr = form1.Handle.ToInt32();
                Application.Run(form1);
            }
        }

        /// <summary>
        /// 返回系统中已运行的实例
        /// </summary>
        /// <returns></returns>
        public static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    try
                    {
                        // MainModule can throw for processes this one may not inspect; the empty
                        // catch skips those.
                        if (process.MainModule.FileName == current.MainModule.FileName)
                        {
                            return process;
                        }
                    }
                    catch
                    {
                    }
                }
                process.Dispose();
            }
            return null;
        }
    }
}
