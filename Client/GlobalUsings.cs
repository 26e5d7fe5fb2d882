// The parts call the service layer as ServiceConnect.XConnect.Method(...) beside Model.ServiceConnect.XConnect.
global using ServiceConnect = Model.ServiceConnect;
// THUser and THHotel are in both Model.HotelService and Model.UserService; the parts mean the HotelService record.
global using THUser = Model.HotelService.THUser;
global using THHotel = Model.HotelService.THHotel;
