// The namespace PutInStockViewModel.cs imports; the part uses no type of it.
namespace Report.DocumentRenderer
{
}
