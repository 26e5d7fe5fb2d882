/*
 * Picks a row style for WPF item controls. A CheckOutRoomModel item gets EnableStyle when
 * CanSelected is true and DisabledStyle otherwise, while any other item gets null, leaving the
 * control's default style.
 */
using Model.UserModels;
using System.Windows;
using System.Windows.Controls;

namespace Common.Utils
{
    public class AvailabilityStyle : StyleSelector
    {
        public Style EnableStyle { get; set; }
        public Style DisabledStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is CheckOutRoomModel)
            {
                var vm = item as CheckOutRoomModel;

                if (vm.CanSelected)
                    return EnableStyle;
                return DisabledStyle;
            }
            return null; 
        }

    }
}
