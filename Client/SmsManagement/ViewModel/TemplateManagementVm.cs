/*
 * Loads SMS template content filtered by template type into TsTempletcontentObc for display.
 * Refresh rebuilds the type choices from the TempletType enum with Constants.Orderdate7 first,
 * then reloads through Fifter, either by way of the SelectTsTemplet setter or by calling it
 * directly. Fifter maps the selected type to an optional template id, fetches the matching content
 * from SmsConnect, and pairs each entry with its template name. Delete asks SmsConnect which
 * templates use the content before removing it, and refreshes on success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model.ServiceConnect;
using Model.SmsModels;
using Model.SmsService;
using SmsManagement.Bussiness;

namespace SmsManagement.ViewModel
{
    /// <summary>
    /// Lists template content by template type. Content is deleted only when the content lookup
    /// returns no template for it.
    /// </summary>
    public class TemplateManagementVm : BaseViewModel
    {
        private string _selectTsTemplet;


        private ObservableCollection<string> _tsTempletObc;
        private TempletContent _selecTempletContent;
        private ObservableCollection<TempletContent> _tsTempletcontentObc;

        /// <summary>
        /// On first construction no type is selected, so Refresh picks the first entry and the
        /// setter loads the list.
        /// </summary>
        public TemplateManagementVm()
        {
            DisPlayName = ("模板管理");
            Refresh();
        }

        public void Refresh()
        {
            TsTempletObc.Clear();
            Enum.GetNames(typeof(TempletType)).ToList().ForEach(x => TsTempletObc.Add(x));
            TsTempletObc.Insert(0, Constants.Orderdate7);

            // Only sets the selection when none is made, so a refresh after a delete keeps the
            // user's current template filter. Because the setter is not called in that case, the
            // list is reloaded directly there.
            if (string.IsNullOrEmpty(SelectTsTemplet))
            {
                SelectTsTemplet = TsTempletObc[0];
            }
            else
            {
                this.Fifter();
            }
        }

        public void Fifter()
        {
            long? templetId = null;
            // The literal "全部" leaves the id null, so the content search is not filtered by
            // template. Any other text must be a TempletType name, or Enum.Parse throws.
            templetId = SelectTsTemplet == "全部" ? templetId : (int)(Enum.Parse(typeof(Bussiness.TempletType), SelectTsTemplet));
            // The filter carries only the template id; the results replace the current rows below.
            var tsTempletcontents = SmsConnect.SearchSTempletContent(new TSTempletcontent { _templetid = templetId });
            TsTempletcontentObc.Clear();
            foreach (var tsTempletcontent in tsTempletcontents)
            {
                var item = new TempletContent();
                var tsTempletcontent1 = tsTempletcontent;
                item.TsTempletcontent = tsTempletcontent1;
                // Resolves the display name by matching the enum name of the content's template
                // id. When no choice matches, TempletName is null.
                item.TempletName = TsTempletObc.FirstOrDefault(x => x == Enum.GetName(typeof(TempletType), tsTempletcontent1._templetid));
                TsTempletcontentObc.Add(item);
            }
        }
        #region bin
        public string SelectTsTemplet
        {
            get
            {
                return _selectTsTemplet;
            }
            set
            {
                _selectTsTemplet = value;
                this.RaisePropertyChanged("SelectTsTemplet");
                // Every assignment reloads, including the one made during Refresh and one that
                // repeats the current value.
                this.Fifter();
            }
        }

        public ObservableCollection<string> TsTempletObc
        {
            get
            {
                return _tsTempletObc == null ? _tsTempletObc = new ObservableCollection<string>() : _tsTempletObc;

            }
            set
            {
                _tsTempletObc = value;
                this.RaisePropertyChanged("TsTempletObc");
            }
        }



        public TempletContent SelecTempletContent
        {
            // Falls back to an empty TempletContent so bindings reading through it do not receive
            // null.
            get { return _selecTempletContent ?? (_selecTempletContent = new TempletContent()); }
            set
            {
                _selecTempletContent = value;
                this.RaisePropertyChanged("SelecTempletContent");
            }
        }

        public ObservableCollection<TempletContent> TsTempletcontentObc
        {
            get
            {
                return _tsTempletcontentObc == null ? _tsTempletcontentObc = new ObservableCollection<TempletContent>() : _tsTempletcontentObc;

            }
            set
            {
                _tsTempletcontentObc = value;
                this.RaisePropertyChanged("TsTempletcontentObc");
            }
        }
        #endregion

        /// <summary>
        /// Failures in the template lookup or in the delete are caught and shown as a message. In
        /// that case nothing is refreshed.
        /// </summary>
        public void Delete(TSTempletcontent tsTempletcontent)
        {
            try
            {
                var tsTempletObc = SmsConnect.SearchSTemplet(new TSTemplet() { _contentId = tsTempletcontent._id });

                // When one or more templates return for this content, a message is shown and
                // nothing is deleted. Only a count of zero goes on to the delete.
                if (tsTempletObc.Count >= 1)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SMSDelete });

                }
                else
                {
                    bool result = SmsConnect.DeleteSTempletContent(tsTempletcontent);
                    if (result)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                        this.Refresh();
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
                    }
                }

            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
        }
    }
}
