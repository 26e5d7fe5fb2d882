// The parts call the service layer as ServiceConnect.XConnect.Method(...) beside Model.ServiceConnect.XConnect.
global using ServiceConnect = Model.ServiceConnect;
