/*
 * Runs a goods import dialog. One button copies a template workbook from the application's File
 * folder to a path the user picks, another picks the Excel file to import, and a third passes that
 * file to the view model's ImportExcelToRoom on a new thread. The chosen path lives in filePath,
 * so a file must be picked first; with none picked, the empty path fails the existence check and
 * the user is asked to choose again. During the import a mask covers the dimmed, disabled content;
 * success closes the window and failure restores it and shows a message.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Windows.Threading;
using Common.Event;
using DepotManagement.ViewModels;
using Common;
using System.Net;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;

namespace DepotManagement.ChildWindow
{
    public partial class GoodsImport : RadWindow
    {
        #region 字段

        private ProductMaintenanceViewModel _vm;
        /// <summary>
        /// Set only by the file picker and read by the import thread; it starts empty, which
        /// File.Exists reports as missing.
        /// </summary>
        private string filePath = "";

        #endregion
        public GoodsImport(ProductMaintenanceViewModel viewModel)
        {
            this.InitializeComponent();
            base.Owner = Application.Current.MainWindow;
            _vm = viewModel;
            // The import handler reads IsImportOk after ImportExcelToRoom to choose between
            // closing and showing an error; clearing a true left on the shared view model starts
            // this window with the flag false.
            if (_vm.IsImportOk)
            {
                _vm.IsImportOk = false;
            }
            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += Window_KeyDown;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown checks the live key state rather than e.Key, so any key pressed
            // while F1 is held also opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                var helpPath = AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point currentPoint = e.GetPosition(sender as UIElement);
            // Returning Stop ends the hit test after the first, topmost visual under the pointer,
            // so help opens only when that visual is itself the Image named helpBtn.
            VisualTreeHelper.HitTest(this, null, (HitTestResult result) =>
            {
                if (result.VisualHit is Image)
                {
                    var image = result.VisualHit as Image;
                    if (image.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(currentPoint));
        }

        private void HelpAction()
        {
            var helpPath = AppDomain.CurrentDomain.BaseDirectory;
            // Opens the compiled help file expected beside the executable, with no owner window,
            // at this dialog's topic.
            System.Windows.Forms.Help.ShowHelp(null, helpPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "库存管理.html#8.1.3.3");
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            WebClient client = new WebClient();

            string fileName = "";

            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();

            dialog.InitialDirectory =
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            dialog.Filter = "xls文件(*.xls)|*.xls|xlsx文件(*.xlsx)|*.xlsx";
            dialog.FileName = "商品导入模板";
            // The .xls entry is first in the filter and so preselected; cancelling leaves fileName
            // empty and nothing is copied.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // DownloadFile treats the absolute local path as a file URI, so the template is
                // copied byte for byte to the chosen name.
                fileName = dialog.FileName;

                // The source is resolved from the application base directory, so it does not
                // depend on where the process was started.
                client.DownloadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "File\\商品导入模板.xls"), fileName);
            }

            client.Dispose();
        }


        private void RadButton_Click_2(object sender, RoutedEventArgs e)
        {
            // The try covers building and starting the thread; the existence check and the import
            // run later on that thread.
            try
            {
                //设置导入状态
                ThreadStart ts = new ThreadStart(() =>
                    {
                        // Every change to mask and main goes through the dispatcher because these
                        // elements belong to the UI thread; BeginInvoke queues the work without
                        // the worker waiting for it.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.SetLoadingState();
                        }));
                        if (File.Exists(filePath))
                        {
                            // Runs synchronously on the worker, so the UI stays responsive
                            // meanwhile; the outcome is judged only by IsImportOk afterwards.
                            _vm.ImportExcelToRoom(filePath);
                            if (_vm.IsImportOk)
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetNoramlState();
                                    // Queued in the same dispatcher call right after the state
                                    // reset, so the mask is cleared before the window closes.
                                    this.Close();
                                }));
                            }
                            else
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetNoramlState();
                                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "导入数据失败" });
                                }));
                            }
                        }
                        else
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                SetNoramlState();
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "文件不存在，请重新选择" });
                            }));
                        }
                    });

                //启动线程执行导入操作
                Thread thread = new Thread(ts);
                thread.Start();
            }
            catch
            {
                SetNoramlState();
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                {
                    Message = "导入数据失败"
                });
            }
        }
        /// <summary>
        /// Dims the content to 10% opacity and disables it, so no button, including import, can be
        /// pressed again until SetNoramlState runs.
        /// </summary>
        private void SetLoadingState()
        {
            this.mask.Visibility = System.Windows.Visibility.Visible;
            this.main.Opacity = 0.1;
            this.main.IsEnabled = false;
        }
        /// <summary>
        /// Hidden rather than Collapsed keeps the mask's layout space, so surrounding content does
        /// not shift when loading ends.
        /// </summary>
        private void SetNoramlState()
        {
            this.mask.Visibility = System.Windows.Visibility.Hidden;
            this.main.Opacity = 1;
            this.main.IsEnabled = true;
        }

        private void RadButton_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RadButton_Click_Select(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog oFD = new System.Windows.Forms.OpenFileDialog();
            // RestoreDirectory restores the process's current directory after the dialog closes;
            // the single filter entry matches both .xls and .xlsx.
            oFD.InitialDirectory = "D:\\";
            oFD.RestoreDirectory = true;
            oFD.Filter = "Microsoft Excel files(*.xls)|*.xls;*.xlsx";
            oFD.FilterIndex = 2;
            if (oFD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Cancelling keeps the previous path; the text box only shows the choice, while
                // the import reads filePath.
                filePath = oFD.FileName;
                FilePath.Text = filePath;
            }
        }
    }
}
