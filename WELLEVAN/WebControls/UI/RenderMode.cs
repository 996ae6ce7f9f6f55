/*
 * Enumerates three data formats: plain text, XML and JSON.
 */
namespace WELLEVAN.WebControls.UI
{
    /// <summary>
    /// 数据格式
    /// </summary>
    public enum RenderMode
    {
        Text,
        Xml,
        Json
    }
}
