/*
 * Builds the template rows for the SMS business-settings page and switches templates on or off.
 * Fifter makes one row for each TempletType name. Where the current hotel has a stored template
 * with the same code, that stored template replaces the row's default, and the rows are then
 * filtered by the selected enable status. Fifter reads SelectEnableStatus, and the first read of
 * EnableStatusList selects its first entry, which runs Fifter. Open and Close set a row's _issend
 * flag, send the row's template through SmsConnect.UpdateSTemplet and show the result in a message
 * box.
 */
using Common.Event;
using Model.HotelService;
using SmsManagement.Bussiness;
using Model.ServiceConnect;
using Model.SmsService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.ViewModelBase;
using Model.SmsModels;
using Common;

namespace SmsManagement.ViewModel
{
   public class SmsBussinessVm:BaseViewModel
    {
       public SmsBussinessVm()
       {
           // SmsMainViewModel looks for this exact display name to tell whether this page is
           // already open as a tab.
           DisPlayName = "业务设置";
           Refsher();
       }

       public void Refsher()
       {
           // Queries every template content, using an empty TSTempletcontent as the filter.
           _templetcontents = SmsConnect.SearchSTempletContent(new TSTempletcontent());
       }

       private ObservableCollection<TSTempletcontent> _templetcontents; 

        /// <summary>
        /// 所有模板的实体类
        /// </summary>
       private List<Templet> alltemplet = new List<Templet>(); 
      

       private Templet _selectTsTemplet;
       /// <summary>
       /// The getter never returns null; on first read it creates an empty Templet.
       /// </summary>
       public Templet SelectTsTemplet
       {
           get
           {
               if (_selectTsTemplet==null)
               {
                   _selectTsTemplet=new Templet();
               }
               return _selectTsTemplet;
           }
           set
           {
               _selectTsTemplet = value;
               RaisePropertyChanged("SelectTsTemplet");
           }
       }
       private ObservableCollection<Templet> _tsTempletObc; 
       /// <summary>
       /// Fifter clears and refills this one instance rather than assigning a new collection.
       /// </summary>
       public ObservableCollection<Templet> TsTempletObc
       {
           get
           {
               if (_tsTempletObc == null)
               {
                   _tsTempletObc = new ObservableCollection<Templet>();
               }
               return _tsTempletObc;
           }
           set
           {
               _tsTempletObc = value;
               RaisePropertyChanged("TsTempletObc");
           }
       }

       /// <summary>
       /// Queries the stored templates for the user's hotel code and all template contents, then
       /// rebuilds TsTempletObc with one row per enum name. A name with no matching stored template
       /// keeps a default row with _issend 0 and no content.
       /// </summary>
       public void Fifter()
       {
           string hotelcode = Common.User.GetUser()._hotel_code;
           TsTempletObc.Clear();
           var templetObc = SmsConnect.SearchSTemplet(new TSTemplet{ _hotel_code =hotelcode});
           var templetcontents = SmsConnect.SearchSTempletContent(new TSTempletcontent());
           Enum.GetNames(typeof(TempletType)).ToList().ForEach(
               x =>
               {
                   Templet templet = new Templet();
                   templet.TsTemplet = new TSTemplet();
                   templet.TsTemplet._templettype = x;
                   templet.TsTemplet._issend = 0;
                   // Enum.Parse returns the enum member, and the cast gives its numeric value; a
                   // member whose value is 3 gives _templet_code 3.
                   templet.TsTemplet._templet_code =(int)Enum.Parse(typeof (TempletType), x);
                   var hoteltemplet =
                       templetObc.ToList().FirstOrDefault(
                           y => y._templet_code == templet.TsTemplet._templet_code);
                   if (hoteltemplet!=null)
                   {
                       templet.TsTemplet = hoteltemplet;
                       // First throws InvalidOperationException if no content has the stored
                       // _contentId, and nothing in Fifter catches it.
                       templet.Content =
                           templetcontents.First(z => z._id == hoteltemplet._contentId)._content;
                   }
                   TsTempletObc.Add(templet);
               }
           );
           alltemplet = TsTempletObc.ToList();
           // A null EnableId is the first status entry and leaves every row in place. EnableId 1
           // keeps only rows whose _issend is 1, and 0 keeps only rows whose _issend is 0.
           if (SelectEnableStatus.EnableId!=null)
           {
               TsTempletObc.Clear();
               alltemplet.Where(x => x.TsTemplet._issend == SelectEnableStatus.EnableId).ToList().ForEach(
                   z => { TsTempletObc.Add(z); });
           }

       }

       private List<EnableStatus> _enableStatusList; 
       public List<EnableStatus> EnableStatusList
       {
           get
           {
               if (_enableStatusList==null)
               {
                   _enableStatusList=new List<EnableStatus>();
                   // The three entries have EnableId null, 1 and 0, and these ids are the values
                   // Fifter compares with _issend.
                   _enableStatusList.Add(new EnableStatus(){EnableName = Constants.Orderdate7,EnableId =null});
                   _enableStatusList.Add(new EnableStatus() { EnableName = Constants.SMSQY, EnableId = 1 });
                   _enableStatusList.Add(new EnableStatus() { EnableName = Constants.SMSTY, EnableId = 0});
                   // Assigning goes through the property setter, so building the list also runs
                   // the first Fifter.
                   SelectEnableStatus = EnableStatusList[0];
               }
               return _enableStatusList;
           }
           set
           {
               _enableStatusList=value;
               RaisePropertyChanged("EnableStatusList");
           }
       }

       private EnableStatus _selecEnableStatus;
       public EnableStatus SelectEnableStatus
       {
           get
           {
               return _selecEnableStatus;
           }
           set
           {
               _selecEnableStatus=value;
               RaisePropertyChanged("SelectEnableStatus");
               // Every status change queries the server again and rebuilds the rows.
               Fifter();
           }
       }

        public void Open(Templet selectTsTemplet)
        {
            try
            {
                // The flag is set on the passed row before the update call, so it stays 1 in
                // memory even if the update returns false or throws. The list is not filtered
                // again afterwards.
                selectTsTemplet.TsTemplet._issend = 1;
                bool iSsuccess = SmsConnect.UpdateSTemplet(selectTsTemplet.TsTemplet);
                if (iSsuccess)
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() {Message = Constants.SUCCESS});
                else CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });



            }
            catch (Exception ex)
            {

                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = ex.Message });
            }
            
        }

        public void Close(Templet selectTsTemplet)
        {
            try
            {
                // Same as Open but with 0: the flag is set before the update and is not rolled
                // back on failure.
                selectTsTemplet.TsTemplet._issend = 0;
                bool iSsuccess = SmsConnect.UpdateSTemplet(selectTsTemplet.TsTemplet);
                if (iSsuccess)
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() {Message = Constants.SUCCESS});
                else CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
            }
            catch (Exception ex)
            {

                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = ex.Message });
            } 
        }

    }
}
