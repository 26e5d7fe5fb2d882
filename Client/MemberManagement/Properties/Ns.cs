// The namespace IntegrexChange.xaml.cs imports; nothing in this project uses a type of it.
namespace MemberManagement.Properties
{
}
