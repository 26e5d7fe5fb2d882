/*
 * Member import dialog working against a MainMemberViewModel supplied by the caller. The chosen
 * Excel file is kept in filePath. Pre-import runs PreImportingCheck synchronously and prints its
 * result. The real import runs ImportExcelToMember on a new thread, reports back through the
 * dispatcher, and masks the form until it finishes. Both paths refuse a missing or in-use file.
 * Success is read from the view model's IsImportOk flag. Another button copies the bundled
 * template to a chosen location, and F1 or the helpBtn image opens the help file.
 */
using Common;
using Common.Event;
using MemberManagement.ViewModel;
using System;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using log4net;
using Application = System.Windows.Application;
using MessageBox = Common.ShowWindow.MessageBox;

namespace MemberManagement.ChildWindow
{
    /// <summary>
    /// 会员导入
    /// </summary>
    public partial class MemberImport
    {
        /// <summary>
        /// This shared view model does the import and checking work, and its IsImportOk flag
        /// carries the import result back to this window.
        /// </summary>
        private MemberManagement.ViewModel.MainMemberViewModel _vm;
        /// <summary>
        /// 文件路径
        /// </summary>
        String filePath = "";
        /// <summary>
        /// Clearing IsImportOk here stops a success from an earlier run from being read as this
        /// import's result.
        /// </summary>
        public MemberImport(MemberManagement.ViewModel.MainMemberViewModel viewModel)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;
            _vm = viewModel;
            //面板刷新
            if (_vm.IsImportOk)
            {
                _vm.IsImportOk = false;
            }
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(System.Windows.Input.Key.F1))
            {
                var path = AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var control = sender as System.Windows.UIElement;//当前控件
            var point = e.GetPosition(sender as System.Windows.IInputElement);//当前控件下的点击点
            // Only the topmost hit is examined, so help opens only when that visual is the Image
            // named helpBtn.
            VisualTreeHelper.HitTest(this, null, (HitTestResult func) =>
            {
                if (func.VisualHit is System.Windows.Controls.Image)
                {
                    var ctl = func.VisualHit as System.Windows.Controls.Image;
                    if (ctl.Name == "helpBtn")
                    {

                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(point));

        }

        /// <summary>
        /// 帮助文档
        /// </summary>
        private void HelpAction()
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;
            Help.ShowHelp(null, path + "金天鹅帮助手册.chm", HelpNavigator.Topic, "会员.html#7.6.1.3");
        }

        /// <summary>
        /// 下载模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            WebClient VDownload = new WebClient();
            string autoName = "";
            SaveFileDialog sfdDownload = new SaveFileDialog();
            sfdDownload.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            sfdDownload.Filter = "xls文件(*.xls)|*.xls|xlsx文件(*.xlsx)|*.xlsx";
            sfdDownload.FileName = "会员数据导入模板";
            // The template is copied only when the user confirms the save dialog.
            if (sfdDownload.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                autoName = sfdDownload.FileName;
                // WebClient copies the bundled template from the File folder under the
                // application's base directory to the chosen path.
                VDownload.DownloadFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "File", "会员数据导入模板.xls"), autoName);
            }

            // Dispose runs on both the confirm and the cancel path.
            VDownload.Dispose();
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 正常导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                // The import runs on a separate thread so the mask can appear while it works.
                // Every control update inside goes back through the Dispatcher, because the
                // controls belong to the UI thread.
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        // BeginInvoke only queues this call. Later calls queued at the same
                        // priority run after it, so the loading state is set before any of the
                        // SetNoramlState calls below.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => { SetLoadingState(); }), null);

                        if (System.IO.File.Exists(filePath))
                        {
                            // A file that is in use is rejected before ImportExcelToMember, and
                            // the mask is lifted with a message.
                            var isUseing = CommonFun.IsFileInUse(filePath);
                            if (isUseing)
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetNoramlState();
                                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "文件正在使用，请关闭后再操作" });
                                }), null);
                                return;
                            }
                            // This runs on the worker thread. Its outcome is read from IsImportOk,
                            // not from a return value.
                            _vm.ImportExcelToMember(filePath);
                            if (_vm.IsImportOk)
                            {
                                // On success the dialog closes. Its caller can read IsImportOk
                                // from the shared view model.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetNoramlState();
                                    this.Close();
                                }), null);
                            }
                            else
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetNoramlState();
                                    //将注册结果展示出来
                                    this.txtResult.Text = "导入:数据中存在错误，导入失败，请采用预导入功能检查数据是否完全正确";
                                }), null);
                            }
                        }
                        else
                        {
                            // Both a missing file and a failed import leave the dialog open,
                            // showing the message in txtResult.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                SetNoramlState();
                                this.txtResult.Text = "导入:文件不存在，请重新选择";
                            }), null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions on the worker thread are logged here, and the UI is restored
                        // with a failure message.
                        ILog log4Net = LogManager.GetLogger(typeof(MemberRechargeViewModel));
                        log4Net.Error(ex.Message, ex);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            SetNoramlState();
                            this.txtResult.Text = "导入:数据中存在错误，导入失败，请采用预导入功能检查数据是否完全正确";
                        }), null);
                    }
                }).Start();
            }
            catch (Exception ex)
            {
                SetNoramlState();
                this.txtResult.Text = "导入:数据中存在错误，导入失败，请采用预导入功能检查数据是否完全正确";
            }

        }

        /// <summary>
        /// This dims and disables the main panel and shows the mask while an import runs.
        /// </summary>
        private void SetLoadingState()
        {
            mask.Visibility = Visibility.Visible;
            main.Opacity = 0.1;
            main.IsEnabled = false;
        }
        /// <summary>
        /// This undoes SetLoadingState. Every exit path of the import thread queues it.
        /// </summary>
        private void SetNoramlState()
        {
            mask.Visibility = Visibility.Collapsed;
            main.Opacity = 1;
            main.IsEnabled = true;
        }

        /// <summary>
        /// 选择文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click_Select(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = "D:\\";
            dialog.RestoreDirectory = true;
            dialog.Filter = "Microsoft Excel files(*.xls)|*.xls;*.xlsx";
            dialog.FilterIndex = 2;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The same path is stored for both import buttons and shown in the FilePath box.
                filePath = dialog.FileName;
                this.FilePath.Text = filePath;
            }

        }

        /// <summary>
        /// 预导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click_3(object sender, RoutedEventArgs e)
        {
            // Earlier output is cleared first, so each message reflects only this run.
            this.txtResult.Text = ""; 

            if (!System.IO.File.Exists(filePath))
            {
                this.txtResult.Text = "预导入:文件不存在，请重新选择";
                return;
            }
            var isUseing = CommonFun.IsFileInUse(filePath);
            if (isUseing)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "文件正在使用，请关闭后再操作" });
                return;
            }
            // Unlike the full import, this check runs on the UI thread. Its string result is shown
            // after the pre-import prefix.
            String flag = this._vm.PreImportingCheck(filePath);
            this.txtResult.Text = "预导入:" + flag;
        }
    }
}
