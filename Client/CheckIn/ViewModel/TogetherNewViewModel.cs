/*
 * Edits the list of guests who share a stay, with one TogetherModel row per guest. Each row
 * carries the certificate types fetched from the hotel system constants and the one selected. The
 * constructor loads existing guests as saved rows, or starts with one blank row; AddTogether
 * appends further blank rows and DeltTogether drops one. ReadID takes a guest from the ID card
 * reader and writes it into the first blank row, or into a newly appended row, skipping guests
 * already listed. TogetherObc is the single list all of these work on.
 */
using Common;
using Common.Event;
using Common.InterfaceFile.ID;
using Common.ShowWindow;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CheckIn.ViewModel
{
    public class TogetherNewViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds whatever the card reader last returned; ReadID treats it as possibly null.
        /// </summary>
        public TUGuest tempGuest;
        public TUGuest[] tempGuests;
        public TogetherNewViewModel(TUGuest[] tuTogethers)
        {
            // The rows built below hold the passed guest objects themselves, so edits made in the
            // grid land on those objects.
            tempGuests = tuTogethers.Copy();
            // The array must not be null, since Any() throws on null. An empty array yields a
            // single blank, unsaved row via Init.
            var isHave = tuTogethers.Any();
            if (!isHave)
            {
                Init();
            }
            else
            {
                // Certificate constants are fetched once and reused for every loaded guest, but
                // each row gets its own CertModel objects.
                var certlist = HotelConnect.SearchHSysConstant(new THSysConstant() { _type = Constants.ZJ });
                foreach (var tuTogether in tuTogethers)
                {
                    // Null entries are skipped, so the row count can be smaller than the array
                    // length.
                    if (tuTogether != null)
                    {
                        var together = new TogetherModel();
                        foreach (var thSysConstant in certlist)
                        {
                            var cert = new CertModel();
                            cert.CertType = thSysConstant._second_value;
                            cert.CertName = thSysConstant._name;
                            together.CertModelList.Add(cert);
                        }
                        together.TuGuest = tuTogether;
                        // Preselects the certificate whose type matches the guest's stored type.
                        // With no match, Find yields null and nothing is preselected.
                        together.CertModel = together.CertModelList.Find(x => x.CertType == tuTogether._cert_type);
                        // Rows built from passed-in guests count as already saved; blank rows from
                        // Init do not.
                        together.IsSave = true;
                        TogetherObc.Add(together);
                    }
                }

            }
        }

        public void ReadID(int rowIndex)
        {
            string sFPStrs = null;
            // When the reader's file check fails, the user is told and nothing is read or changed.
            var bFile = IdInterface.FileExists();
            if (!bFile)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.IDFileNotExists });
                return;
            }
            tempGuest = IdInterface.ReadCard(ref sFPStrs);
            // Nothing happens when the card yields no guest or when the list has no rows.
            if (TogetherObc.Count > 0&&tempGuest!=null)
            {
                // A guest counts as already listed when both name and certificate number match an
                // existing row; the card is then ignored.
                var ishave = 0;
                foreach (var together in TogetherObc)
                {
                    if (together.TuGuest._name == tempGuest._name && together.TuGuest._cert_no == tempGuest._cert_no)
                    {
                        ishave = 1;
                    }
                }
                if (ishave != 1)
                {
                    var isnull = 0;
                    foreach (var together in TogetherObc)
                    {
                        // Only a row whose name and certificate number are both null counts as
                        // blank. The first such row receives the card data and the loop stops, so
                        // only one row is filled.
                        if (together.TuGuest._name == null && together.TuGuest._cert_no == null)
                        {
                            var index = TogetherObc.IndexOf(together);
                            TogetherObc[index].TuGuest._name = tempGuest._name;
                            TogetherObc[index].TuGuest._cert_no = tempGuest._cert_no;
                            TogetherObc[index].TuGuest._address = tempGuest._address;
                            TogetherObc[index].TuGuest._photo = tempGuest._photo;
                            TogetherObc[index].TuGuest._nation = tempGuest._nation;
                            TogetherObc[index].TuGuest._birthday = tempGuest._birthday;
                            // Sex is normalised to 1 or 2: null or 1 gives 1, and any other value
                            // gives 2, so 0 and 2 both become 2.
                            TogetherObc[index].TuGuest._sex = tempGuest._sex == null ? short.Parse("1") : ((tempGuest._sex != 1) ? short.Parse("2") : short.Parse("1"));
                            isnull = 1;
                            break;
                        }
                    }
                    // With no blank row, Init appends one at the end, which is why the writes
                    // below target the last index.
                    if (isnull != 1)
                    {
                        Init();
                        TogetherObc[TogetherObc.Count - 1].TuGuest._nation = tempGuest._nation;
                        TogetherObc[TogetherObc.Count - 1].TuGuest._name = tempGuest._name;
                        TogetherObc[TogetherObc.Count - 1].TuGuest._cert_no = tempGuest._cert_no;
                        TogetherObc[TogetherObc.Count - 1].TuGuest._address = tempGuest._address;
                        TogetherObc[TogetherObc.Count - 1].TuGuest._photo = tempGuest._photo;
                        TogetherObc[TogetherObc.Count - 1].TuGuest._birthday = tempGuest._birthday;
                        TogetherObc[TogetherObc.Count - 1].TuGuest._sex = tempGuest._sex == null ? short.Parse("1") : ((tempGuest._sex != 1) ? short.Parse("2") : short.Parse("1"));
                    }
                }
            }
        }

        /// <summary>
        /// Builds a blank, unsaved row with its own certificate list, defaulting to the first
        /// certificate type when any exist, and appends it at the end of TogetherObc.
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
            together.TuGuest = new TUGuest();

            together.IsSave = false;
            TogetherObc.Add(together);
        }
        /// <summary>
        /// Does the same work as Init; AddTogether goes through this method.
        /// </summary>
        public void AddInit()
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
            together.TuGuest = new TUGuest();
            together.IsSave = false;
            TogetherObc.Add(together);
        }
        public void AddTogether()
        {
            AddInit();
        }
        /// <summary>
        /// Removes the row from the list only; no confirmation or server call is made here.
        /// </summary>
        public void DeltTogether(TogetherModel togetherModel)
        {
            TogetherObc.Remove(togetherModel);
        }

        #region TogetherModel实例
        /// <summary>
        /// Starts as an empty model rather than null, so bindings on the selected row have an
        /// object before any selection.
        /// </summary>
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
        #endregion

        /// <summary>
        /// Starts true and is not changed anywhere in this class.
        /// </summary>
        public bool iscancel = true;
    }

}
