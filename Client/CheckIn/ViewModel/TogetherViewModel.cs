/*
 * Edits the people sharing a room on a check-in record, with one TogetherModel row per person
 * wrapping a TUTogether and that row's certificate-type choices. Either constructor loads existing
 * people as saved rows or opens with one blank row. It also records whether the screen is part of
 * a check-in, plus the order and room numbers. ReadID fills rows from the ID card reader, and
 * AddTogether and DeltTogether add and remove rows. Save either hands the rows back through
 * RetrunCollection during check-in or sends them to the server otherwise; Cancel also fills
 * RetrunCollection, but only with rows marked saved.
 */
using Common;
using Common.Event;
using Common.ShowWindow;
using Common.ViewModelBase;
using Model;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.InterfaceFile.ID;
using Model.ServiceConnect;
using Model.UserModels;
using Model.HotelService;

namespace CheckIn.ViewModel
{
    public class TogetherViewModel : BaseViewModel
    {
        /// <summary>
        /// Last result of the card reader, kept after ReadID returns.
        /// </summary>
        public TUGuest tempGuest;
        /// <summary>
        /// Stores the mode and keys before building rows, since Save reads them later. An empty
        /// array gives one blank row via Init.
        /// </summary>
        public TogetherViewModel(TUTogether[] tuTogethers, bool isCheckIn, string orderNo, string roomno )
        {
            _isCheckIn = isCheckIn;
            _orderNo = orderNo;
            _roomno = roomno;

            var isHave = tuTogethers.Any();
            if (!isHave)
            {
                Init();
            }
            else
            {
                // Fetched once for all loaded rows; each row still gets its own CertModel objects.
                var certlist = HotelConnect.SearchHSysConstant(new THSysConstant() { _type = Constants.ZJ });//取证件
                foreach (var tuTogether in tuTogethers)
                {
                    var together = new TogetherModel();
                    foreach (var thSysConstant in certlist)
                    {
                        var cert = new CertModel();
                        cert.CertType = thSysConstant._second_value;
                        cert.CertName = thSysConstant._name;
                        together.CertModelList.Add(cert);
                    }
                    together.Together = tuTogether;
                    // Matches the stored certificate code against CertType. When none matches,
                    // Find yields null and no certificate is preselected.
                    together.CertModel = together.CertModelList.Find(x => x.CertType == tuTogether._cred_type_code);
                    // Loaded people are already persisted, so their rows count as saved and Cancel
                    // hands them back.
                    together.IsSave = true;
                    TogetherObc.Add(together);
                }

            }
        }
        /// <summary>
        /// Does the same as the array constructor, for callers holding an observable collection.
        /// </summary>
        public TogetherViewModel(ObservableCollection<TUTogether> tuTogethers, bool isCheckIn, string orderNo, string roomno)
        {
            _isCheckIn = isCheckIn;
            _orderNo = orderNo;
            _roomno = roomno;

            var isHave = tuTogethers.Any();
            if (!isHave)
            {
                Init();
            }
            else
            {
                var certlist = HotelConnect.SearchHSysConstant(new THSysConstant() { _type = Constants.ZJ });//取证件
                foreach (var tuTogether in tuTogethers)
                {
                    var together = new TogetherModel();
                    foreach (var thSysConstant in certlist)
                    {
                        var cert = new CertModel();
                        cert.CertType = thSysConstant._second_value;
                        cert.CertName = thSysConstant._name;
                        together.CertModelList.Add(cert);
                    }
                    together.Together = tuTogether;
                    together.CertModel = together.CertModelList.Find(x => x.CertType == tuTogether._cred_type_code);
                    together.IsSave = true;
                    TogetherObc.Add(together);
                }

            }
        }

        public void ReadID(int rowIndex)
        {
            string sFPStrs = null;
            var bFile = IdInterface.FileExists();
            if (!bFile)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() {Message = Constants.IDFileNotExists});
                return;
            }
            tempGuest = IdInterface.ReadCard(ref sFPStrs);
            // Only acts when the reader yields a person and there is at least one row; otherwise
            // the list is left as is.
            if (TogetherObc.Count > 0&&tempGuest!=null)
            {
                var ishave = 0;
                foreach (var together in TogetherObc)
                {
                    // Duplicate test: if a row already has the same name and ID number, the card
                    // is ignored.
                    if (together.Together._name == tempGuest._name && together.Together._idnumber == tempGuest._cert_no)
                    {
                        ishave = 1;
                    }
                }
                if (ishave != 1)
                {
                    var isnull = 0;
                    foreach (var together in TogetherObc)
                    {
                        // The first row whose name and ID number are both null is filled, and the
                        // search stops.
                        if (together.Together._name == null && together.Together._idnumber == null)
                        {
                            var index = TogetherObc.IndexOf(together);
                            TogetherObc[index].Together._name = tempGuest._name;
                            TogetherObc[index].Together._idnumber = tempGuest._cert_no;
                            TogetherObc[index].Together._address = tempGuest._address;
                            TogetherObc[index].Together._photo = tempGuest._photo;
                            TogetherObc[index].Together._birthday = tempGuest._birthday;
                            // Sex goes through its string form and back to short, then maps to 1
                            // or 2. Null or 1 gives 1 and anything else gives 2, so 2 stays 2 and
                            // 0 becomes 2.
                            TogetherObc[index].Together._sex = tempGuest._sex == null ? short.Parse("1") : ((short.Parse(tempGuest._sex.ToString()) != 1) ? short.Parse("2") : short.Parse("1"));
                            isnull = 1;
                            break;
                        }
                    }
                    if (isnull != 1)
                    {
                        // With no blank row, Init appends one, and the last index is that new row.
                        Init();
                        TogetherObc[TogetherObc.Count - 1].Together._name = tempGuest._name;
                        TogetherObc[TogetherObc.Count - 1].Together._idnumber = tempGuest._cert_no;
                        TogetherObc[TogetherObc.Count - 1].Together._address = tempGuest._address;
                        TogetherObc[TogetherObc.Count - 1].Together._photo = tempGuest._photo;
                        TogetherObc[TogetherObc.Count - 1].Together._birthday = tempGuest._birthday;
                        TogetherObc[TogetherObc.Count - 1].Together._sex = tempGuest._sex == null ? short.Parse("1") : ((short.Parse(tempGuest._sex.ToString()) != 1) ? short.Parse("2") : short.Parse("1"));
                    }
                }
            }
        }

        /// <summary>
        /// Appends a blank, unsaved row whose certificate choice defaults to the first type when
        /// the list is not empty. AddTogether and ReadID rely on the row landing at the end.
        /// </summary>
        public void Init()
        {
            var together = new TogetherModel();
            var certlist = HotelConnect.SearchHSysConstant(new THSysConstant() { _type = Constants.ZJ });
            foreach (var thSysConstant in certlist)
            {
                var cert = new CertModel();
                cert.CertType = thSysConstant._second_value;
                cert.CertName = thSysConstant._name;
                together.CertModelList.Add(cert);
            }
            if (together.CertModelList.Count > 0)
            {
                together.CertModel = together.CertModelList[0];
            }
            together.Together =new TUTogether();

            together.IsSave = false;
            TogetherObc.Add(together);
        }
        public void AddTogether()
        {
            Init();
        }
        public void DeltTogether(TogetherModel togetherModel)
        {
            // A row with an id exists on the server. After confirmation it is deleted there first
            // and removed from the list only when the server reports success; a failure or an
            // exception leaves the row in place and shows a message.
            if (togetherModel.Together._id.HasValue)
            {
                var eventHandlerArgs = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
                // The dialog result is a nullable bool; closing it without choosing (null) counts
                // as No.
                if (eventHandlerArgs == null || eventHandlerArgs == false)
                {
                    return;
                }
                try
                {
                    var flag = UserConnect.DeleteUTogether(togetherModel.Together);
                    if (flag)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                        TogetherObc.Remove(togetherModel);
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
                    }
                }
                catch (Exception e)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.EXCEPTION });
                }
            }
            else
            {
                // Rows never saved are removed locally after the same confirmation, with no server
                // call.
                var eventHandlerArgs = UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.TOOLTIPDEL);
                if (eventHandlerArgs == null || eventHandlerArgs == false)
                {
                    return;
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                TogetherObc.Remove(togetherModel);
            }
        }

        /// <summary>
        /// Returns true when the caller may close. That is always the case in check-in mode;
        /// otherwise only after every row passes validation and the server accepts the batch.
        /// </summary>
        public bool Save()
        {
            if (_isCheckIn)
            {
                // In check-in mode the chosen certificate type is copied into each person, and
                // every row is marked saved and appended to RetrunCollection. There is no
                // validation and no server call. RetrunCollection is not cleared here, so entries
                // accumulate across calls.
                foreach (var togetherModel in TogetherObc)
                {
                    togetherModel.Together._cred_type_code = togetherModel.CertModel.CertType;
                    togetherModel.IsSave = true;
                    RetrunCollection.Add(togetherModel);
                }
                return true;
            }
            else
            {
                var ubs = new List<TUTogether>();
                foreach (var togetherModel in TogetherObc)
                {
                    var ub = new TUTogether();
                    // ub ends up as the row's own TUTogether, so the certificate code, order
                    // number and room number below are written into the grid's data.
                    ub = togetherModel.Together;
                    ub._cred_type_code = togetherModel.CertModel.CertType;
                    ub._checkinno = _orderNo;
                    ub._roomCode = _roomno;
                    ubs.Add(ub);
                    // Validation runs row by row after the fields are set. The first row missing a
                    // name or ID number stops the save with false and nothing is sent, though
                    // earlier rows already carry the new values.
                    if (string.IsNullOrEmpty(ub._name))
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "姓名不能为空" });
                        return false;
                    }
                    if (string.IsNullOrEmpty(ub._idnumber))
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "身份证号不能为空" });
                        return false;
                    }
                }
                try
                {
                   // The whole batch goes in one call. A false result becomes a failure message
                   // and an exception shows its own message; both return false.
                   var msg= UserConnect.UpdateAndSaveUTogether(ubs.ToArray()) ? Constants.SUCCESS : "保存失败";
                   if (msg == Constants.SUCCESS)
                   {
                       CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                       return true;
                   }
                   else
                   {
                       CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = msg });

                       return false;
                   }
                }
                catch (Exception e)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = e.Message });
                    return false;
                }
            }
        }

        /// <summary>
        /// First marks rows already handed back as saved. Then it appends every row still marked
        /// saved, with its certificate code copied in, to RetrunCollection; rows marked unsaved,
        /// such as blanks from Init, are left out.
        /// </summary>
        public void Cancel()
        {
            if (RetrunCollection.Count > 0)
            {
                foreach (var togetherModel in RetrunCollection)
                {
                    togetherModel.IsSave = true;
                }
            }
            foreach (var togetherModel in TogetherObc)
            {
                if (togetherModel.IsSave)
                {
                    togetherModel.Together._cred_type_code = togetherModel.CertModel.CertType;
                    RetrunCollection.Add(togetherModel);
                }
            }
        }

       
        #region TogetherModel实例
        private TogetherModel _selectTogether = new TogetherModel();
        public TogetherModel SelectTogether
        {
            get
            {
                return _selectTogether;
            }
            set
            {
                _selectTogether = value;
                RaisePropertyChanged("SelectTogether");

            }
        }
        #endregion

        #region 同住列表
        private ObservableCollection<TogetherModel> _togetherObc;
        public ObservableCollection<TogetherModel> TogetherObc
        {
            get
            {
                if (_togetherObc == null)
                {
                    _togetherObc = new ObservableCollection<TogetherModel>();
                }
                return _togetherObc;
            }
            set
            {
                _togetherObc = value;
                RaisePropertyChanged("TogetherObc");

            }
        }

        /// <summary>
        /// Set only by the constructors; it chooses which branch Save takes.
        /// </summary>
        private bool _isCheckIn;

        /// <summary>
        /// Written into each person by Save outside check-in mode, together with _roomno.
        /// </summary>
        private string _orderNo;

        private string _roomno;

        #endregion

        #region 返回同住人列表
        private ObservableCollection<TogetherModel> _returnCollection;
        public ObservableCollection<TogetherModel> RetrunCollection
        {
            // Created lazily; it is the list handed back to the caller, and both Save and Cancel
            // append to it.
            get { return _returnCollection ?? (_returnCollection = new ObservableCollection<TogetherModel>()); }
            set
            {
                _returnCollection = value;
                RaisePropertyChanged("RetrunCollection");
            }
        }
        #endregion
    }

}
