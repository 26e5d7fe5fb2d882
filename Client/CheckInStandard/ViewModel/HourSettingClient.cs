namespace CheckInStandard.ViewModel
{
    /// <summary>
    /// Parameter type of the price-setting dialogs' close command (HourSettingVm/SpecialSettingVm.DelCommand);
    /// the command ignores it, so the dialogs bind it without a parameter.
    /// </summary>
    public class HourSettingClient
    {
    }
}
