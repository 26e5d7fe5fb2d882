/*
 * Totals the selected account entries into an AccountStatistics and starts background loads of an
 * order's entries or of page statistics while the view shows a busy state.
 * GetSelectedAccoutsBalance sums each entry's _money into buckets chosen by its _business_type
 * code, then derives total spending, total collected, other receivables and the balance.
 * QueryBySelectOrder stores the chosen order in selectedItemDg, which the worker later reads. Each
 * load sets IsBusy before starting, and its completion handler detaches itself and clears IsBusy.
 */
using Common;
using Common.ViewModelBase;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;
using System;
using System.ComponentModel;
using System.Windows;
namespace Reception.ViewModel
{
    public partial class AccountsProcessVm : BaseViewModel
    {
        /// <summary>
        /// 获取选中账务的收入、存入、支出、收取、余额
        /// </summary>
        /// <returns></returns>
        public AccountStatistics GetSelectedAccoutsBalance()
        {
            // One running total per business-type bucket. Some entries add to two totals, such as
            // a bucket and the yj or qtjs subtotal, and only some totals feed the final figures.
            decimal? ff_sr = 0, xf_sr = 0, cy_sr = 0,
                    xj = 0, yhk = 0, yj = 0, ysq = 0, hydb = 0, hyk = 0,
                    dw = 0, zj = 0, qtjs = 0, grc = 0, grr = 0,
                    md = 0, zp = 0, djj = 0, qt = 0, gfr = 0, gfc = 0, third = 0,
                    zxf = 0, zsk = 0, otherReceivables = 0, ye = 0;
            // In a group order other than the one named "团队总账务", entries with IsMalePay set to "是"
            // are skipped. Every other selected entry is counted.
            foreach (Accounts item in SelectedAccountsItems)
            {
                //个人结账只统计客人挂账
                if (!(AccountsOrders.GroupMark == "2" && ((TUOrder)AccountsOrders)._name != "团队总账务" && item.IsMalePay == "是"))
                {
                    switch (item._business_type)
                    {
                        // Codes starting YW-SR-FF count as room-charge revenue (ff_sr), and the
                        // listed YW-SR-XF codes count as consumption revenue (xf_sr).
                        case "YW-SR-FF-QRZ":
                        case "YW-SR-FF-BRZ":
                        case "YW-SR-FF-ZD":
                        case "YW-SR-FF-FFZK":
                        case "YW-SR-FF-JCF":
                            ff_sr = (ff_sr + item._money) ?? 0;
                            break;
                        case "YW-SR-XF-KFB":
                        case "YW-SR-XF-PC":
                        case "YW-SR-XF-HY":
                        case "YW-SR-XF-DH":
                        case "YW-SR-XF-KL":
                        case "YW-SR-XF-QT":
                            xf_sr = (xf_sr + item._money) ?? 0;
                            break;
                        // YW-SR-XF-CY is tracked in cy_sr and also added to xf_sr. Only xf_sr
                        // reaches zxf, so it is counted once in the totals.
                        case "YW-SR-XF-CY":
                            cy_sr = (cy_sr + item._money) ?? 0;
                            xf_sr = (xf_sr + item._money) ?? 0;
                            break;
                        // Refund codes (TK) subtract from their payment total, so a cash refund of
                        // 100 lowers xj by 100.
                        case "YW-JS-TK-XJ":
                            xj = (xj - item._money) ?? 0;
                            break;
                        case "YW-JS-TK-YHK":
                            yhk = (yhk - item._money) ?? 0;
                            break;
                        // A deposit counts as money received in its payment-method total (xj, yhk,
                        // ysq or hydb) and is also added to the yj deposit subtotal.
                        case "YW-JS-YJ-XJ":
                            xj = (xj + item._money) ?? 0;
                            yj = (yj + item._money) ?? 0;
                            break;
                        case "YW-JS-YJ-YHK":
                            yhk = (yhk + item._money) ?? 0;
                            yj = (yj + item._money) ?? 0;
                            break;
                        case "YW-JS-YJ-YSQ":
                            ysq = (ysq + item._money) ?? 0;
                            yj = (yj + item._money) ?? 0;
                            break;
                        case "YW-JS-YJ-HYDB":
                            hydb = (hydb + item._money) ?? 0;
                            yj = (yj + item._money) ?? 0;
                            break;
                        case "YW-JS-SK-XJ":
                            xj = (xj + item._money) ?? 0;
                            break;
                        case "YW-JS-SK-YHK":
                            yhk = (yhk + item._money) ?? 0;
                            break;
                        case "YW-JS-SK-HYK":
                            hyk = (hyk + item._money) ?? 0;
                            break;
                        // Credit settlements added to qtjs (other settlements) are included in
                        // zsk.
                        case "YW-JS-GZ-DW":
                            dw = (dw + item._money) ?? 0;
                            qtjs = (qtjs + item._money) ?? 0;
                            break;
                        case "YW-JS-GZ-ZJ":
                            zj = (zj + item._money) ?? 0;
                            qtjs = (qtjs + item._money) ?? 0;
                            break;
                        case "YW-JS-GZ-GRR":
                            grr = (grr + item._money) ?? 0;
                            qtjs = (qtjs + item._money) ?? 0;
                            break;
                        // GRC, GFC and THIRD amounts skip qtjs. They are summed into
                        // otherReceivables instead, which counts against the balance.
                        case "YW-JS-GZ-GRC":
                            grc = (grc + item._money) ?? 0;
                            break;
                        case "YW-JS-GZ-GFR":
                            gfr = (gfr + item._money) ?? 0;
                            qtjs = (qtjs + item._money) ?? 0;
                            break;
                        case "YW-JS-GZ-GFC":
                            gfc = (gfc + item._money) ?? 0;
                            break;
                        case "YW-JS-MD":
                            md = (md + item._money) ?? 0;
                            qtjs = (qtjs + item._money) ?? 0;
                            break;
                        case "YW-JS-ZP":
                            zp = (zp + item._money) ?? 0;
                            qtjs = (qtjs + item._money) ?? 0;
                            break;
                        case "YW-JS-DJJ":
                            djj = (djj + item._money) ?? 0;
                            qtjs = (qtjs + item._money) ?? 0;
                            break;
                        case "YW-JS-GZ-THIRD":
                            third = (third + item._money) ?? 0;
                            break;
                        default:
                            // Unlisted settlement, deposit or DJ codes go to qt and qtjs, and
                            // unlisted refund codes are subtracted from them. Any other unlisted
                            // code is ignored.
                            if (item._business_type.StartsWith("YW-JS-SK") || item._business_type.StartsWith("YW-JS-YJ") || item._business_type.StartsWith("YW-JS-DJ"))
                            {
                                qt = (qt + item._money) ?? 0;
                                qtjs = (qtjs + item._money) ?? 0;
                            }
                            //实退为负
                            else if (item._business_type.StartsWith("YW-JS-TK"))
                            {
                                qt = (qt - item._money) ?? 0;
                                qtjs = (qtjs - item._money) ?? 0;
                            }
                            break;
                    }
                }
            }

            // cy_sr is left out here because it is already inside xf_sr. Example: ff_sr 300 and
            // xf_sr 50 give zxf 350.
            zxf = xf_sr + ff_sr;
            otherReceivables = grc + gfc + third;
            zsk = xj + yhk + hyk + qtjs;
            // With zxf 350, a cash deposit of 200 (zsk 200) and no other receivables, ye is 200 -
            // 350 - 0 = -150. The result stores -ye, so Ye is 150, the amount still owed.
            ye = zsk - zxf - otherReceivables;
            AccountStatistics accountStatistics = new AccountStatistics()
            {
                Zxf = zxf,
                Zsk = zsk,
                Ye = -ye,
                OtherReceivables = otherReceivables
            };
            return accountStatistics;
        }
        /// <summary>
        /// 查询指定房间账务
        /// </summary>
        /// <param name="itemDg"></param>
        public void QueryBySelectOrder(AccountsOrder itemDg)
        {
            // LoadingAccounts reads this field on the worker thread, so it has to be set before
            // the worker starts.
            selectedItemDg = itemDg;
            //显示账户图片
            ShowImage(itemDg);
            IsBusy = true;
            // Each query uses a new worker. Its handlers are removed in the completion callback so
            // the worker holds no reference to this view model.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// 繁忙异常结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The completion callback runs on the context that called RunWorkerAsync, which is
            // normally the UI thread in WPF, so setting IsBusy here is safe for bindings.
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.DoWork -= OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            IsBusy = false;
            // A failure inside LoadingAccounts surfaces here as an exception thrown after the busy
            // state has already been cleared.
            if (e.Error != null)
            {
                throw e.Error;
            }
        }
        
        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread, so BusyContent is set off the UI thread before the
            // entries are queried.
            BusyContent = Constants.TOOLTIPSLEEP;
            //查询账务
            LoadingAccounts(selectedItemDg, null);
        }
 
        /// <summary>
        /// 账户统计数据加载
        /// </summary>
        public void PageLoadingAcc()
        {
            // Follows the same pattern as QueryBySelectOrder, with
            // OnBackgroundWorkerDoWorkPageLoadingAcc doing the loading work.
            IsBusy = true;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWorkPageLoadingAcc);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerPageLoadingAccRunWorkerCompleted);
            worker.RunWorkerAsync();
        }
        void OnBackgroundWorkerPageLoadingAccRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // Removing a newly created delegate still detaches the handler, because delegate
            // equality compares the target and the method.
            worker.DoWork -= new DoWorkEventHandler(OnBackgroundWorkerDoWorkPageLoadingAcc);
            worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnBackgroundWorkerPageLoadingAccRunWorkerCompleted);
            // IsBusy is cleared before any worker error is rethrown, so the busy state ends
            // whether or not the load succeeded.
            IsBusy = false;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }
    }   
}
