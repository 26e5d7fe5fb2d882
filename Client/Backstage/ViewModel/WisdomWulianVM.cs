/*
 * Empty view model deriving from BaseViewModel; it holds no state and defines no behavior.
 */
using Common.ViewModelBase;

namespace Backstage.ViewModel
{
 public   class WisdomWulianVM:BaseViewModel
    {
     public WisdomWulianVM()
     {

     }
    }
}
