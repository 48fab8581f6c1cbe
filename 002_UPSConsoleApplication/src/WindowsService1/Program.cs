/*
 * Runs Service1 as a console program when the session is interactive, starting it and stopping it
 * around an Enter key press; otherwise it hands Service1 to the service control manager through
 * ServiceBase.Run.
 */
using System;
using System.ServiceProcess;

namespace WindowsService1
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        static void Main(string[] args)
        {
            if (Environment.UserInteractive)  // 使用者互動模式下的啟動方式
            {
                // 創建 Service1 實例並啟動服務
                Service1 service = new Service1();
                // Start forwards the null args straight to OnStart, which only starts the worker
                // thread.
                service.Start(null);

                Console.WriteLine("服務已啟動，請按下 Enter 鍵關閉服務...");
                Console.ReadLine();

                // 停止服務
                service.Stop();
                Console.WriteLine("服務已關閉");
            }
            else  // 作為WINDOWS SERVICE啟動
            {
                ServiceBase[] ServicesToRun = new ServiceBase[] { new Service1() };
                ServiceBase.Run(ServicesToRun);
            }
        }
    }
}
