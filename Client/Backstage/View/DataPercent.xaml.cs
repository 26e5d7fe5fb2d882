/*
 * Edits three system settings: the data percentage and the account-switch shortcut for the current
 * user's hotel, plus a scheduled job time that is read and written without a hotel code. The
 * constructor fetches configuration rows through HotelConnect and fills the text boxes, falling
 * back to 30, F8 and 09:00 when a row is absent. Save_Click checks each field in turn and stops at
 * the first failure with a message. It then sends all three rows in one UpdateHSysConfig call and
 * reports success or error from that call's boolean result.
 */
using Common;
using Common.Event;
using Common.Message;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Backstage.View
{
    /// <summary>
    /// DataPercent.xaml 的交互逻辑
    /// </summary>
    public partial class DataPercent : UserControl
    {
        public DataPercent()
        {
            InitializeComponent();
            // The current user's hotel code filters the settings.
            var user = User.GetUser();
            // The query is sent with a blank THSysConfig, and the rows it returns are then picked
            // in memory by code.
            var syss = HotelConnect.QuerySysConfig(new THSysConfig());
            THSysConfig per = syss.FirstOrDefault(x => x._code == "DataPercentage" && x._hotel_code == user._hotel_code); //百分比
            THSysConfig cutkey = syss.FirstOrDefault(x => x._code == "CutKey" && x._hotel_code == user._hotel_code); //切换账号快捷键
            // Unlike the other two settings, JobTime is matched by code alone, so the first such
            // row is used whatever its hotel. This matches Save, which writes that row with no
            // hotel code.
            THSysConfig joby = syss.FirstOrDefault(x => x._code == "JobTime"); //执行定时任务的时间
            if (joby == null)
            {
                txthour.Text = "09";
                txtminute.Text = "00";
            }
            else
            {
                // The stored value is the hour and the minute joined by a colon; for example,
                // "21:30" splits into "21" and "30".
                string[] times = joby._value.Split(':');
                txthour.Text = times[0].ToString();
                txtminute.Text = times[1].ToString();
            }
            txtpercent.Text = per != null ? per._value : "30";
            txtkey.Text = cutkey != null ? cutkey._value : "F8";
        }

        /// <summary>
        /// 保存系统配置表信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtpercent.Text))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "百分比不允许为空！" });
                return;
            }
            // Text must be an integer; valid range is 0 to 100 inclusive.
            int percent;
            // For example, "50" passes while "101", "-1" and "abc" are rejected. The saved value
            // is the text as typed, not the parsed number.
            if (!int.TryParse(txtpercent.Text, out percent) || percent < 0 || percent > 100)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "百分比在0-100之间！" });
                return;
            }
            if (string.IsNullOrEmpty(txtkey.Text))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "快捷键不允许为空！" });
                return;
            }
            Key key;
            // The text must name a WPF Key value. "F8" parses, but this parse is case-sensitive,
            // so "f8" fails. Only the text is stored.
            if (!Enum.TryParse(txtkey.Text, out key))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请更换其他快捷键！" });
                return;
            }
            if (string.IsNullOrEmpty(txthour.Text) || string.IsNullOrEmpty(txtminute.Text))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "时间不允许为空！" });
                return;
            }
            // Hour 0-23 and minute 0-59; non-numeric text is rejected.
            int hour, minute;
            // Unpadded input is accepted and saved as typed, so hour "9" and minute "5" are stored
            // as "9:5", not "09:05".
            if (!int.TryParse(txthour.Text, out hour) || !int.TryParse(txtminute.Text, out minute)
                || hour < 0 || hour > 23 || minute < 0 || minute > 59)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "时间格式有误！" });
                return;
            }
            var user = User.GetUser();
            List<THSysConfig> list = new List<THSysConfig>();
            // _is_link is 1 when HotelConnect reports a linked-hotel version and 0 otherwise, and
            // all three rows carry the same flag.
            THSysConfig percentConfig = new THSysConfig()
            {
                _hotel_code = user._hotel_code,
                _code = "DataPercentage",
                _name = "数据百分比",
                _value = txtpercent.Text,
                _remark = "模拟百分比",
                _is_link=HotelConnect.IsLinkHotelVesion()?1:0,
                _is_visible="1"
            };
            //快捷键
            THSysConfig cutKeyConfig = new THSysConfig()
            {
                _hotel_code = user._hotel_code,
                _code = "CutKey",
                _name = "切换快捷键",
                _value = txtkey.Text,
                _remark = "切换模拟账自定义快捷键",
                _is_link = HotelConnect.IsLinkHotelVesion()?1:0,
                _is_visible = "1"
            };
            //执行定时数据任务时间
            THSysConfig jobTimeConfig = new THSysConfig()
            {
                _code = "JobTime",
                _name = "迁移时间",
                _value = txthour.Text+":"+txtminute.Text,
                _remark = "数据迁移时间",
                _is_link = HotelConnect.IsLinkHotelVesion()?1:0,
                _is_visible ="1"
            };
            list.Add(percentConfig);
            list.Add(cutKeyConfig);
            list.Add(jobTimeConfig);
            // All three rows go in one call. Its boolean result, despite the name count, only
            // decides which message is shown.
            var count = HotelConnect.UpdateHSysConfig(list.ToArray());
            if (count)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
            }
        }
       
    }
}
