using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;

namespace RoomManager.ChildWindow
{
    /// <summary>
    /// 置净房: makes the chosen dirty rooms clean (VD to VC, OD to OC), recording who cleaned them.
    /// </summary>
    public partial class BatchMakeClean : Window
    {
        private readonly ObservableCollection<RoomManageInfoModel> _rooms;

        public BatchMakeClean(ObservableCollection<RoomManageInfoModel> rooms)
        {
            InitializeComponent();
            _rooms = rooms;
            RoomGrid.ItemsSource = rooms;
        }

        /// <summary>The outcome to show after the dialog, or null when it was cancelled.</summary>
        public string PromptResult { get; private set; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            TRRoom[] rooms = _rooms.Select(r => new TRRoom { _id = r.RoomID }).ToArray();
            string result = RoomConnect.MakeCleanRoomByBath(rooms, CleanPersonBox.Text);
            PromptResult = Constants.SUCCESS.Equals(result) ? "置净成功！" : "置净失败！";
            foreach (RoomManageInfoModel room in _rooms)
            {
                MessageEx.RefreshRoomStateEx(room.RoomCode);
            }
            Close();
        }
    }
}
