/*
 * Backs an editor for one SMS template: Init loads the template's content choices and turns its
 * stored send hour into either the IsTimingSend mode or a pick from an hour list, and Save writes
 * those choices back. MakeDate rebuilds the hour list whenever IsSendType turns true. A send time
 * of 25, or none, means IsTimingSend, and Save writes 25 back for that mode. Save updates the
 * template when one with the same code exists for the current user's hotel and inserts it
 * otherwise. Both methods report outcomes through CustomShowMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Command;
using Model.ServiceConnect;
using Model.SmsService;

namespace SmsManagement.ViewModel
{
    /// <summary>
    /// Callers set TsTemplet before calling Init, because Init reads its code, content id and send
    /// time; an unset TsTemplet is an empty new one.
    /// </summary>
    public class EditTemplateVm : BaseViewModel
    {
        private TSTemplet _tsTemplet;
        private ObservableCollection<TSTempletcontent> _tsTempletcontentObc;
        private TSTempletcontent _tsTempletcontent;
        private List<string> _hourList;
        private string _selectHour;
        private bool _isSendType;

        private bool _isTimingSend;

        /// <summary>
        /// Starts false, and only Init changes it, setting it to true for template codes 8 and 9.
        /// </summary>
        private bool _canEdit;

        public void Init()
        {
            try
            {
                if (TsTemplet._templet_code == 8 || TsTemplet._templet_code == 9)
                {
                    //除了非宾客会员回访，都不可编辑
                    CanEdit = true;
                }
                //调取内容
                TsTempletcontentObc = SmsConnect.SearchSTempletContent(new TSTempletcontent() { _templetid = TsTemplet._templet_code });
                // When the search returns nothing, TsTempletcontent keeps its current value or the
                // empty lazily made one, whose null _id later makes Save stop with an error.
                if (TsTempletcontentObc.Any())
                {
                    if (TsTemplet._contentId != null)
                    {
                        // First throws when no loaded content has the stored id; the catch below
                        // shows the message and rethrows.
                        TsTempletcontent = TsTempletcontentObc.First(x => x._id == TsTemplet._contentId);

                    }
                    else
                    {
                        TsTempletcontent = TsTempletcontentObc.First();
                    }

                }

                //发送时间

                if (TsTemplet._sendtime != null && TsTemplet._sendtime != 25)
                {
                    IsTimingSend = false;
                    // IsSendType is set before SelectHour because its setter rebuilds HourList and
                    // picks the first hour, which would otherwise overwrite the stored hour.
                    IsSendType = true;
                    MakeDate();
                    // The stored hour is zero padded to two digits so that it matches the list
                    // entries, for example 9 becomes "09".
                    SelectHour = Convert.ToInt32(TsTemplet._sendtime).ToString("00");
                }
                else
                {
                    // A null send time and 25 both land here; Init sets the two flags opposite,
                    // but nothing else ties them together.
                    IsTimingSend = true;
                    IsSendType = false;
                }
               


            }
            catch (Exception ex)
            {

                CustomShowMessage.ShowMessageEventHandler showMessage = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = ex.Message;
                showMessage(null, e);
                // Unlike Save, Init rethrows after showing the message, so callers must handle the
                // exception.
                throw;
            }


        }

        public bool Save()
        {
            bool isok;

            try
            {
                isok = false;
                // Only IsTimingSend decides the stored hour; IsSendType is not read here.
                if (IsTimingSend)
                {
     
                        TsTemplet._sendtime = 25;
                }
                else
                {
                     // For example SelectHour "09" becomes 9; Convert.ToInt32 gives 0 for a null
                     // string.
                     TsTemplet._sendtime =Convert.ToInt32(SelectHour);
                }

                // TsTempletcontent is never null because of its lazy getter, so missing content
                // shows up as a null _id; the send time above is already written into TsTemplet
                // even when this branch returns false.
                if (TsTempletcontent._id != null)
                {
                    TsTemplet._contentId = TsTempletcontent._id;
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler showMessage = CustomShowMessage.ShowMessage;
                    EventHandlerArgs e = new EventHandlerArgs();
                    e.Message = Constants.ERROR0;
                    showMessage(null, e);
                    return false;
                }


                //如果有account，就修改，如果没有就新增。。
                string hotelcode = User.GetUser()._hotel_code;
                // The lookup matches on template code and the current user's hotel code, not on
                // the template's _id.
                var temp = SmsConnect.SearchSTemplet(new TSTemplet() { _templet_code = TsTemplet._templet_code ,_hotel_code = hotelcode});

                if (temp.Any())
                {
                    isok = SmsConnect.UpdateSTemplet(TsTemplet);
                }
                else
                {
                    isok = SmsConnect.SaveSTemplet(TsTemplet);
                }

                if (isok)
                {
                    CustomShowMessage.ShowMessageEventHandler showMessage = CustomShowMessage.ShowMessage;
                    EventHandlerArgs e = new EventHandlerArgs();
                    e.Message = Constants.SUCCESS;
                    showMessage(null, e);
                    return true;
                }

                CustomShowMessage.ShowMessageEventHandler showMessage1 = CustomShowMessage.ShowMessage;
                EventHandlerArgs errorArgs = new EventHandlerArgs();
                errorArgs.Message = Constants.ERROR0;
                showMessage1(null, errorArgs);

                return false;
            }
            catch (Exception ex)
            {
                // Exceptions are shown and turned into false rather than rethrown.
                CustomShowMessage.ShowMessageEventHandler showMessage = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = ex.Message;
                showMessage(null, e);
                return false;
            }


        }

        

        public TSTemplet TsTemplet
        {
            // This lazy getter and the two below never return null, but creating the default
            // object raises no change notification.
            get { return _tsTemplet ?? (_tsTemplet = new TSTemplet()); }
            set
            {
                _tsTemplet = value;
                RaisePropertyChanged("TsTemplet");
            }
        }

        public ObservableCollection<TSTempletcontent> TsTempletcontentObc
        {
            get { return _tsTempletcontentObc ?? (_tsTempletcontentObc = new ObservableCollection<TSTempletcontent>()); }
            set
            {
                _tsTempletcontentObc = value;
                RaisePropertyChanged("TsTempletcontentObc");
            }
        }

        public TSTempletcontent TsTempletcontent
        {
            get { return _tsTempletcontent ?? (_tsTempletcontent = new TSTempletcontent()); }
            set
            {
                _tsTempletcontent = value;
                RaisePropertyChanged("TsTempletcontent");
            }
        }

        /// <summary>
        /// The setter raises no notification and the list is a plain List, so clearing and
        /// refilling it in MakeDate does not notify bound views by itself.
        /// </summary>
        public List<string> HourList
        {
            get { return _hourList ?? (_hourList = new List<string>()); }
            set { _hourList = value; }
        }

        /// <summary>
        /// Fills HourList with two-digit hour strings: a template with _id 5 gets "10" to "21" (12
        /// entries), and any other gets "00" to "23" (24 entries); the char '0' plus a string
        /// concatenates, so 7 becomes "07".
        /// </summary>
        private void MakeDate()
        {
            // Clearing first keeps repeated calls from Init and the IsSendType setter from
            // duplicating entries.
            HourList.Clear();
            if (TsTemplet._id == 5)
            {
                for (int i = 10; i <= 21; i++)
                {

                    if (i < 10)
                    {
                        HourList.Add('0' + i.ToString());
                    }
                    else
                    {

                        HourList.Add(i.ToString());
                    }
                }


            }
            else
            {
                for (int i = 0; i <= 23; i++)
                {

                    if (i < 10)
                    {
                        HourList.Add('0' + i.ToString());
                    }
                    else
                    {

                        HourList.Add(i.ToString());
                    }
                }


            }
        }

        public string SelectHour
        {
            get { return _selectHour; }
            set
            {
                _selectHour = value;
                RaisePropertyChanged("SelectHour");
            }
        }

        public bool IsSendType
        {
            get { return _isSendType; }
            set
            {
                _isSendType = value;
                RaisePropertyChanged("IsSendType");
                // Setting the flag to false leaves HourList and SelectHour unchanged.
                if (_isSendType)
                {
                    MakeDate();
                    // HourList is never empty after MakeDate, so index 0 exists; for _id 5 this
                    // picks "10", otherwise "00".
                    SelectHour = HourList[0];
                }

            }
        }

        public bool IsTimingSend
        {
            get { return _isTimingSend; }
            set
            {
                _isTimingSend = value;
                RaisePropertyChanged("IsTimingSend");
            }
        }

        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                _canEdit = value;
                RaisePropertyChanged("CanEdit");
            }
        }
    }
}
