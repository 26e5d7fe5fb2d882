/*
 * Code-behind that only loads this user control's XAML layout.
 */
using System.Windows.Controls;

namespace CheckInStandard.View
{
	public partial class AddHourView : UserControl
	{
	    public AddHourView()
		{
			this.InitializeComponent();

			
		}

		
	}
}
