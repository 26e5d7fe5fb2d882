// Types that more than one service reference defines; the part's files mean the HotelService one.
global using TUParkingManagement = Model.HotelService.TUParkingManagement;
