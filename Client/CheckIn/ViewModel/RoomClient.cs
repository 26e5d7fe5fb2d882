/*
 * Bindable row model for one room in a room-selection view. It carries the room's status text, its
 * room record and room-type record, a selection flag and an editability flag. Every setter stores
 * the value and then raises a change notification with the property's name, so the view refreshes
 * whenever any of them is reassigned.
 */
using Common.ViewModelBase;
using Model;
using Model.RoomService;

namespace CheckIn.ViewModel
{
   public class RoomClient : ModelsBase
   {
       #region 房态
       private string _RState;
       /// <summary>
       /// 房态
       /// </summary>
       public string RState
       {
           get { return _RState; }
           set
           {
               _RState = value;
               RaisePropertyChanged("RState");
           }
       }
       #endregion

       #region 房间实例
       private TRRoom _tRoom;
       /// <summary>
       /// 房间表
       /// </summary>
       public TRRoom Room
       {
           get
           {
               // The room record is created on first read, so callers never get a null room unless
               // null is assigned through the setter. The lazy creation itself raises no change
               // notification.
               if (_tRoom == null)
               {
                   _tRoom = new TRRoom();
               }
               return _tRoom;
           }
           set
           {
               _tRoom = value;
               RaisePropertyChanged("Room");
           }
       }
       #endregion

       #region 是否选中
       private bool _isCheck;
       /// <summary>
       /// 是否选中
       /// </summary>
       public bool IsCheck
       {
           get { return _isCheck; }
           set
           {
               _isCheck = value;
               RaisePropertyChanged("IsCheck");
           }
       }
       #endregion

       #region 房型
       private string _roomType;
       /// <summary>
       /// 房型
       /// </summary>
       public string RoomType
       {
           get { return _roomType; }
           set
           {
               _roomType = value;
               RaisePropertyChanged("RoomType");
           }
       }
       #endregion

       #region 是否可编辑
       /// <summary>
       /// Starts true, so a new row is editable until something turns it off.
       /// </summary>
       private bool _isEnabled = true;
       /// <summary>
       /// 是否可编辑
       /// </summary>
       public bool IsEnabled
       {
           get
           {
               return _isEnabled;
           }
           set
           {
               _isEnabled = value;
               RaisePropertyChanged("IsEnabled");
           }
       }
       #endregion

       #region 房间类型表
       private Model.RoomService.TRRoomType _tRoomType;
       /// <summary>
       /// 房间类型表
       /// </summary>
       public Model.RoomService.TRRoomType TRoomType
       {
           get
           {
               // Like Room, the type record is built lazily on first read, so it is never null by
               // default.
               if (_tRoomType == null)
               {
                   _tRoomType = new TRRoomType();
               }
               return _tRoomType;
           }
           set
           {
               _tRoomType = value;
               RaisePropertyChanged("TRoomType");
           }
       }
       #endregion
   }

}
