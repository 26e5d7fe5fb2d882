/*
 * Looks up the team by its relation code and lists every public-pay model, with the team's current
 * one preselected. On save it sends the relation code with the chosen model's code and closes only
 * on success.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Model.ServiceConnect;
using Model.UserService;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 更改公付: changes the public-pay model of the team (the items its account pays for the rooms).
    /// </summary>
    public partial class ChangeMalePayWindow : Window
    {
        private readonly string _relaCode;

        public ChangeMalePayWindow(string relaCode)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _relaCode = relaCode;
            // Only the first team matching the code is used. If none comes back, the label keeps
            // its XAML text and nothing is preselected, yet saving still sends the change for this
            // code.
            TUTeam team = UserConnect.SearchUTeam(new TUTeam() { _rela_code = relaCode }).FirstOrDefault();
            ObservableCollection<TUMaleModel> males = UserConnect.SearchUMaleModel(new TUMaleModel());
            MaleBox.ItemsSource = males;
            if (team != null)
            {
                TeamText.Text = "团队：" + team._team_name;
                // The match is by code. When no listed model has the team's code, the selection
                // stays empty and saving asks the user to pick one.
                MaleBox.SelectedItem = males.FirstOrDefault(m => m._code == team._male_code);
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            TUMaleModel male = MaleBox.SelectedItem as TUMaleModel;
            if (male == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择公付模式" });
                return;
            }
            string result = UserConnect.ChangeMalePay(new TUTeam() { _rela_code = _relaCode, _male_code = male._code });
            if (Constants.SUCCESS.Equals(result))
            {
                Close();
                return;
            }
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "更改公付失败" });
        }
    }
}
