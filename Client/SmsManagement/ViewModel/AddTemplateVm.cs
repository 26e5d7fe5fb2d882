/*
 * View model for adding or viewing a TSTempletcontent SMS template whose content is assembled from
 * the fields of a TempletType. Init loads an existing record by id and locks editing, fills
 * TsTempletObc with the TempletType names, selects a type, and builds TsFieldObc of SmsField
 * wrappers. Setting TsTemplet parses the name back to the enum and writes it into
 * TsTempletcontent._templetid, so the chosen type and the record stay in step. fieldCommand
 * rewrites the content to match the ticked fields, and bussinessCommand reloads the field list
 * when the type changes on a new template. Save validates name, type and content, then calls
 * UpdateSTempletContent.
 */
using Common.App;
using Common.ViewModelBase;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SmsManagement.Bussiness;
using Model.SmsService;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Input;
using System.Windows;
using Microsoft.Practices.Unity;

using Model.SmsModels;
using Model.ServiceConnect;

namespace SmsManagement.ViewModel
{
    /// <summary>
    /// 添加模板功能实现类
    /// </summary>
    public class AddTemplateVm : BaseViewModel
    {

        #region 属性

        private string _tsTemplet;
        private ObservableCollection<string> _tsTempletObc;
        private TSTempletcontent _tsTempletcontent;
        private ObservableCollection<SmsField> _tsFieldObc;
        /// <summary>
        /// Null for a new template; set by Init from the record's _id, and it gates
        /// ExecSelectbussiness.
        /// </summary>
        private long? _templetcontentId;
        /// <summary>
        /// True until Init loads an existing record.
        /// </summary>
        private bool _canEdit = true;
        public AddTemplateVm()
        {

        }
        //1.处理绑定所有的指定业务数据,
        public DelegateCommand bussinessCommand
        {
            // A new command object is built on every get.
            get { return new DelegateCommand(ExecSelectbussiness, CanExecSelectbussiness); }
        }

        private bool CanExecSelectbussiness(object obj)
        {
            return true;
        }

        /// <summary>
        /// Acts only on a new template (no id) with a type chosen. The type name is parsed to
        /// TempletType and cast to int as the _templetid filter, and every field starts unticked.
        /// Enum.Parse throws ArgumentException for a name outside the enum.
        /// </summary>
        private void ExecSelectbussiness(object obj)
        {

            if ((!TempletcontentId.HasValue) && TsTemplet != null)
            {
                ObservableCollection<TSField> tsFieldTem = SmsConnect.SearchSField(new TSField() { _templetid = (int)Enum.Parse(typeof(TempletType), TsTemplet) });
                TsFieldObc.Clear();

                foreach (TSField field in tsFieldTem)
                {
                    SmsField tsField = new SmsField();
                    tsField.TsField = field;
                    tsField.IsCheck = false;

                    TsFieldObc.Add(tsField);

                }
            }


        }

        //2.对字段进行添加
        public ICommand fieldCommand
        {
            get { return new DelegateCommand(ExecSelectField); }
        }

        /// <summary>
        /// Null or whitespace content is reset to "" so that Contains and Replace can run. Then, in
        /// list order, a ticked field's name is appended if absent, and an unticked field's name is
        /// removed wherever it occurs. Example: content "AB", field "A" unticked then "C" ticked
        /// gives "B", then "BC". Matching is by substring, so a name contained in another field's
        /// name counts as present.
        /// </summary>
        private void ExecSelectField(object obj)
        {


            ObservableCollection<SmsField> tsFieldobj = this.TsFieldObc;
            if (string.IsNullOrWhiteSpace(this.TsTempletcontent._content))
            {
                this.TsTempletcontent._content = "";
            }
            foreach (SmsField tsField in tsFieldobj)
            {

                if (tsField.IsCheck)
                {
                    if (!this.TsTempletcontent._content.Contains(tsField.TsField._fieldchinaname))
                    {
                        this.TsTempletcontent._content += tsField.TsField._fieldchinaname;
                    }


                }
                else
                {
                    if (this.TsTempletcontent._content.Contains(tsField.TsField._fieldchinaname))
                    {
                        this.TsTempletcontent._content = this.TsTempletcontent._content.Replace(tsField.TsField._fieldchinaname, "");
                    }


                }


            }

        }




        /// <summary>
        /// Call once after construction: enum names are appended to TsTempletObc without clearing
        /// it, so a second call duplicates them.
        /// </summary>
        public void Init(TSTempletcontent tsTempletcontent)
        {
            // A null _id marks a new template and leaves CanEdit true.
            TempletcontentId = tsTempletcontent._id;
            if (TempletcontentId != null)
            {
                ObservableCollection<TSTempletcontent> tsTempletContent = SmsConnect.SearchSTempletContent(new TSTempletcontent() { _id = this.TempletcontentId });

                if (tsTempletContent.Any())
                {
                    // If the search returns nothing, the lazily created blank record stays in
                    // place, yet CanEdit is still set to false.
                    TsTempletcontent = tsTempletContent[0];
                }
                CanEdit = false;
            }


            //处理显示

            //处理显示模板类型
            Enum.GetNames(typeof(TempletType)).ToList<string>().ForEach(x => TsTempletObc.Add(x));




            // For a record with a type, the enum name is looked up and fields are ticked from the
            // content. Otherwise the first enum name is chosen, and the TsTemplet setter writes
            // its value into _templetid. Enum.GetName returns null for an undefined value, and
            // First() then throws InvalidOperationException.
            if (this.TsTempletcontent._templetid != null)
            {
                TsTemplet = TsTempletObc.First(x => x == Enum.GetName(typeof(TempletType), TsTempletcontent._templetid));
                this.selectField(this.TsTempletcontent);
            }
            else
            {
                TsTemplet = TsTempletObc[0];
                //获取指定的字段 处理显示字段列表
                ObservableCollection<TSField> tsFieldTem = SmsConnect.SearchSField(new TSField() { _templetid = (int)Enum.Parse(typeof(TempletType), TsTemplet) });

                TsFieldObc.Clear();

                foreach (TSField field in tsFieldTem)
                {
                    SmsField tsField = new SmsField();
                    tsField.TsField = field;
                    tsField.IsCheck = false;

                    TsFieldObc.Add(tsField);

                }
            }

        }


        /// <summary>
        /// Rebuilds the field list for the record's type, ticking a field when its Chinese name
        /// occurs anywhere in the content. Empty or whitespace content leaves all fields unticked.
        /// </summary>
        public void selectField(TSTempletcontent tsTempletcontent)
        {

            ObservableCollection<TSField> tsFieldsTem = SmsConnect.SearchSField(new TSField() { _templetid = tsTempletcontent._templetid });
            TsFieldObc.Clear();
            foreach (TSField tsField in tsFieldsTem)
            {
                SmsField smsField = new SmsField();
                smsField.TsField = tsField;
                if (string.IsNullOrWhiteSpace(tsTempletcontent._content))
                {
                    smsField.IsCheck = false;
                }
                else
                {
                    if (tsTempletcontent._content.Contains(tsField._fieldchinaname))
                    {
                        smsField.IsCheck = true;
                    }
                    else
                    {
                        smsField.IsCheck = false;
                    }
                }
                TsFieldObc.Add(smsField);
            }



        }

        /// <summary>
        /// Validates in order: name, type, then content. The first failure shows its message and
        /// returns false. New and existing records both go through UpdateSTempletContent. Any
        /// exception is shown as a message and reported as false, so the caller only needs the
        /// bool.
        /// </summary>
        public bool Save()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(this.TsTempletcontent._templetname))
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs() { Message = Common.Constants.TEMNAMENOTNULL });
                    return false;
                }
                if (this.TsTemplet == null)
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs() { Message = Common.Constants.TEMTYPEOTNULL });
                    return false;
                }

                if (string.IsNullOrWhiteSpace(this.TsTempletcontent._content))
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs() { Message = Common.Constants.ContentNULL });
                    return false;
                }



                bool flag = SmsConnect.UpdateSTempletContent(this.TsTempletcontent);



                if (flag)
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs() { Message = Common.Constants.SUCCESS });
                    return true;
                }
                else
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs() { Message = Common.Constants.ERROR0 });
                    return false;
                }
            }
            catch (Exception e)
            {

                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs() { Message = e.Message });
                return false;
            }
        }



        public string TsTemplet
        {
            get
            {
                return _tsTemplet;
            }

            set
            {
                this._tsTemplet = value;
                this.RaisePropertyChanged("TsTemplet");
                // PropertyChanged is raised before _templetid is updated. Assigning null makes
                // Enum.Parse throw ArgumentNullException after the field is already stored.
                this.TsTempletcontent._templetid = (int)Enum.Parse(typeof(TempletType), TsTemplet);
            }
        }





        public ObservableCollection<string> TsTempletObc
        {
            get
            {
                if (_tsTempletObc == null)
                {
                    _tsTempletObc = new ObservableCollection<string>();
                }
                return _tsTempletObc;
            }

            set
            {
                this._tsTempletObc = value;
                this.RaisePropertyChanged("TsTempletObc");
            }
        }





        public TSTempletcontent TsTempletcontent
        {
            get
            {
                // Lazily created, so reads through this property never return null.
                return _tsTempletcontent ?? (_tsTempletcontent = new TSTempletcontent());
            }

            set
            {
                this._tsTempletcontent = value;
                this.RaisePropertyChanged("TsTempletcontent");
            }
        }

        public ObservableCollection<SmsField> TsFieldObc
        {
            get
            {
                if (_tsFieldObc == null)
                {
                    _tsFieldObc = new ObservableCollection<SmsField>();
                }
                return _tsFieldObc;
            }

            set
            {
                this._tsFieldObc = value;
                this.RaisePropertyChanged("TsFieldObc");
            }
        }


        /// <summary>
        /// Drives CanEdit through Init and gates field reloading in ExecSelectbussiness.
        /// </summary>
        public long? TempletcontentId
        {
            get
            {
                return _templetcontentId;
            }

            set
            {
                this._templetcontentId = value;
                this.RaisePropertyChanged("TempletcontentId");
            }
        }
        /// <summary>
        /// Set to false by Init once an existing record id is given.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                return _canEdit;
            }

            set
            {
                this._canEdit = value;
                this.RaisePropertyChanged("CanEdit");
            }
        }


        #endregion
    }
}
