// SmsConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class SmsConnect
    {
        /// <summary>
        /// Every method has one shape: each argument passes through Conv.To into the type the
        /// contract declares, ServiceInvoker.Call runs the operation on the contract given as its
        /// first type argument under the name "SmsService", and the result passes through Conv.To
        /// into the type the caller gets.
        /// </summary>
        public static bool DeleteSQueue(Model.SmsService.TSQueue sQueue)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.SmsService.ISQueueService, bool>("SmsService", c => c.DeleteSQueue(Conv.To<Model.SmsService.TSQueue>(sQueue))));
        }

        public static bool DeleteSTempletContent(Model.SmsService.TSTempletcontent sTempletcontent)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.SmsService.ISTempletContentService, bool>("SmsService", c => c.DeleteSTempletContent(Conv.To<Model.SmsService.TSTempletcontent>(sTempletcontent))));
        }

        public static bool SaveSTemplet(Model.SmsService.TSTemplet sTemplet)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.SmsService.ISTempletService, bool>("SmsService", c => c.SaveSTemplet(Conv.To<Model.SmsService.TSTemplet>(sTemplet))));
        }

        public static Model.HotelService.THHotel SeachHotelSign(Model.HotelService.THHotel hHotel)
        {
            // The HotelService.THHotel argument is converted to SmsService.THHotel for the call,
            // and the answer comes back as a list of SmsService.THHotel, not a single hotel.
            var hotels = ServiceInvoker.Call<Model.SmsService.ISQueueService, List<Model.SmsService.THHotel>>("SmsService", c => c.SeachHotelSign(Conv.To<Model.SmsService.THHotel>(hHotel)));
            // A null or empty list yields null; otherwise only the first element is converted, so
            // with three hotels returned the caller gets hotels[0] and the other two are dropped.
            return hotels == null || hotels.Count == 0 ? null : Conv.To<Model.HotelService.THHotel>(hotels[0]);
        }

        public static ObservableCollection<Model.SmsService.TSField> SearchSField(Model.SmsService.TSField sField)
        {
            // The server's list is converted into an ObservableCollection for the caller.
            return Conv.To<ObservableCollection<Model.SmsService.TSField>>(ServiceInvoker.Call<Model.SmsService.ISFieldService, List<Model.SmsService.TSField>>("SmsService", c => c.SearchSField(Conv.To<Model.SmsService.TSField>(sField))));
        }

        public static Model.UserModels.DataPage<Model.SmsService.TSQueue> SearchSQueue(Model.SmsService.TSQueue sQueue, Model.SmsService.PageUtil pageUtil)
        {
            // Both the filter and the PageUtil are converted to their SmsService types, and the
            // ServerPage result is converted into a Model.UserModels.DataPage.
            return Conv.To<Model.UserModels.DataPage<Model.SmsService.TSQueue>>(ServiceInvoker.Call<Model.SmsService.ISQueueService, ServerPage<Model.SmsService.TSQueue>>("SmsService", c => c.SearchSQueue(Conv.To<Model.SmsService.TSQueue>(sQueue), Conv.To<Model.SmsService.PageUtil>(pageUtil))));
        }

        public static List<Model.SmsService.TSTemplet> SearchSTemplet(Model.SmsService.TSTemplet sTemplet)
        {
            return Conv.To<List<Model.SmsService.TSTemplet>>(ServiceInvoker.Call<Model.SmsService.ISTempletService, List<Model.SmsService.TSTemplet>>("SmsService", c => c.SearchSTemplet(Conv.To<Model.SmsService.TSTemplet>(sTemplet))));
        }

        public static ObservableCollection<Model.SmsService.TSTempletcontent> SearchSTempletContent(Model.SmsService.TSTempletcontent sTempletcontent)
        {
            return Conv.To<ObservableCollection<Model.SmsService.TSTempletcontent>>(ServiceInvoker.Call<Model.SmsService.ISTempletContentService, List<Model.SmsService.TSTempletcontent>>("SmsService", c => c.SearchSTempletContent(Conv.To<Model.SmsService.TSTempletcontent>(sTempletcontent))));
        }

        public static void SendSmsAngin(Model.SmsService.TSQueue tsQueue)
        {
            // Uses ServiceInvoker.Invoke instead of Call because the operation returns nothing, so
            // the caller gets no result to check.
            ServiceInvoker.Invoke<Model.SmsService.ISQueueService>("SmsService", c => c.SendSmsAngin(Conv.To<Model.SmsService.TSQueue>(tsQueue)));
        }

        public static bool UpdateHotelSign(Model.HotelService.THHotel hHotel)
        {
            // Like SeachHotelSign, it takes a HotelService.THHotel and converts it to the
            // SmsService type before calling ISQueueService.
            return Conv.To<bool>(ServiceInvoker.Call<Model.SmsService.ISQueueService, bool>("SmsService", c => c.UpdateHotelSign(Conv.To<Model.SmsService.THHotel>(hHotel))));
        }

        public static bool UpdateSQueue(Model.SmsService.TSQueue sQueue)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.SmsService.ISQueueService, bool>("SmsService", c => c.UpdateSQueue(Conv.To<Model.SmsService.TSQueue>(sQueue))));
        }

        public static bool UpdateSTemplet(Model.SmsService.TSTemplet sTemplet)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.SmsService.ISTempletService, bool>("SmsService", c => c.UpdateSTemplet(Conv.To<Model.SmsService.TSTemplet>(sTemplet))));
        }

        public static bool UpdateSTempletContent(Model.SmsService.TSTempletcontent sTempletcontent)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.SmsService.ISTempletContentService, bool>("SmsService", c => c.UpdateSTempletContent(Conv.To<Model.SmsService.TSTempletcontent>(sTempletcontent))));
        }
    }
}
