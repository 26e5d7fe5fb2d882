/*
 * Lists teams with in-state "3". Joining adds this room's order to the chosen team by its relation
 * code, then refreshes the room's state and closes.
 */
using System.Windows;
using Common;
using Common.Event;
using Model;
using Model.ServiceConnect;
using Model.UserService;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 加入团队: puts this room's order into one of the teams in house.
    /// </summary>
    public partial class TeamWindow : Window
    {
        private readonly RoomMaxStateModel _maxModel;

        public TeamWindow(RoomMaxStateModel maxModel)
        {
            InitializeComponent();
            _maxModel = maxModel;
            // The title shows the room number and the model's _name, so the user sees which stay
            // is being added.
            Title = "加入团队 " + maxModel._room_no + " " + maxModel._name;
            // "3" is a team in house (TeamManagerViewModel's TEAM1).
            TeamGrid.ItemsSource = UserConnect.SearchUTeam(new TUTeam() { _in_state = "3" });
        }

        private void Join_Click(object sender, RoutedEventArgs e)
        {
            TUTeam team = TeamGrid.SelectedItem as TUTeam;
            if (team == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择团队" });
                return;
            }
            // A one-element array carries the single order, and the team model passed holds only
            // its relation code. On failure the window stays open for another choice.
            string result = UserConnect.JoinTeam(new TUTeam() { _rela_code = team._rela_code }, new[] { _maxModel._order_no });
            if (Constants.SUCCESS.Equals(result))
            {
                MessageEx.RefreshRoomStateEx(_maxModel._room_code);
                Close();
                return;
            }
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "加入团队失败" });
        }
    }
}
