/*
 * Render receives the loaded template document and the same print model object that is being
 * printed.
 */
using System.Windows.Documents;

namespace PrintDocument
{
    /// <summary>
    /// 单据渲染：在模板绑定数据之后，向模板中命名的元素（表格行组、段落区）填充列表内容
    /// </summary>
    public interface IDocumentRenderer
    {
        void Render(FlowDocument doc, object data);
    }
}
