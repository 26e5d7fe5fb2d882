// The namespace IntegrexChange.xaml.cs imports; the part uses no type of it.
namespace MemberManagement.Properties
{
}
