namespace WindowsService1
{
    public class Service1 : System.ServiceProcess.ServiceBase
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Service1()
        {
            InitializeComponent();

            //開啟系統執行緒做背景處理

            UPSConsoleApplication.MainThread MainWork = new UPSConsoleApplication.MainThread();
            workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(MainWork.manage));
        }
        private System.Threading.Thread workerThread = null;

        public void Start(string[] args)
        {
            this.OnStart(args);
        }
        public void Stop()
        {
            this.OnStop();
        }

        protected override void OnStart(string[] args)
        {
            //啟用系統執行緒
            workerThread.Start();
        }

        protected override void OnStop()
        {
            //當系統停止時，系統執行緒也會跟著停止
            workerThread.Abort();
        }

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">true 表示應該處置受控資源；false 表示應該只處置非控制項資源。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.CanPauseAndContinue = true;
            this.ServiceName = "RalteTix";
        }

        #endregion
    }
}
