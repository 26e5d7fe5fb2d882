// The namespace PutInStockViewModel.cs imports; nothing in this project uses a type of it.
namespace Report.DocumentRenderer
{
}
