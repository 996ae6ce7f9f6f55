namespace WELLEVAN.WebControls.UI
{
    /// <summary>
    /// CallBack回调事件
    /// </summary>
    public delegate void CallBackEventHanlder(object sender, CallBackEventArgs args);
}
