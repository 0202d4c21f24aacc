namespace MonoEngine
{
    /// <summary>
    /// 打开界面时的选项
    /// </summary>
    public enum UIOption
    {
        InFront,    //置顶
        CloseSelf,  //关闭自己
        CloseFront, //关闭最前面的界面
        CloseOther, //关闭其他界面
        Destroy     //销毁
    }
}
