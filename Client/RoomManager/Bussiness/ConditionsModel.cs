/*
 * One checkable filter entry on the room-state board, with a code, a title and a checked flag that
 * raise change notifications for binding.
 */
using System.ComponentModel;

namespace RoomManager.Bussiness
{
    /// <summary>
    /// 筛选条件: one checkable filter entry of the room-state board (state, room type, building, floor, source, team…).
    /// </summary>
    public class ConditionsModel : INotifyPropertyChanged
    {
        private string _conditionCode;
        private string _conditionTitile;
        private bool _isChecked;

        /// <summary>
        /// Property names keep their leading underscore, and each notification passes exactly that
        /// name; a different string would leave bindings stale.
        /// </summary>
        public string _ConditionCode
        {
            get { return _conditionCode; }
            set { _conditionCode = value; OnPropertyChanged("_ConditionCode"); }
        }

        public string _ConditionTitile
        {
            get { return _conditionTitile; }
            set { _conditionTitile = value; OnPropertyChanged("_ConditionTitile"); }
        }

        public bool _IsChecked
        {
            get { return _isChecked; }
            // Raises a change even when the same value is set again.
            set { _isChecked = value; OnPropertyChanged("_IsChecked"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The null-conditional call skips raising when nothing has subscribed yet.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
