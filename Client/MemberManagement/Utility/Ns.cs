// The namespace MemberRechargeViewModel.cs imports; nothing in this project uses a type of it.
namespace MemberManagement.Utility
{
}
