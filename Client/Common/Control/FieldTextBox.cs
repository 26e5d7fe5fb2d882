using System.Windows.Controls;

namespace Common.Control
{
    /// <summary>
    /// 表单字段输入框
    /// </summary>
    public class FieldTextBox : TextBox
    {
    }
}
