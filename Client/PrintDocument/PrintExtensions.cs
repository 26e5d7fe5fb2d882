/*
 * Lets any object call Print on itself, passing the model and the optional renderer straight to
 * CommonPrintNew.Print.
 */
namespace PrintDocument
{
    public static class PrintExtensions
    {
        /// <summary>
        /// 打印单据，同 CommonPrintNew.Print
        /// </summary>
        public static void Print<T>(this T printModel, IDocumentRenderer renderer = null)
        {
            CommonPrintNew.Print(printModel, renderer);
        }
    }
}
