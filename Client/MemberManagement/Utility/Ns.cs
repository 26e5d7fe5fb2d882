// The namespace MemberRechargeViewModel.cs imports; the part uses no type of it.
namespace MemberManagement.Utility
{
}
