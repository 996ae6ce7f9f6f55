/*
 * Defines two enumerations, one naming data operations and one separating success messages from
 * error messages.
 */
using System;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 动作
    /// </summary>
    public enum Action
    {
        Select,
        Insert,
        Update,
        Delete,
        DeleteMulit
    }

    /// <summary>
    /// 消息类型
    /// </summary>
    public enum MessageType
    {
        Success,
        Error
    }
}
