namespace MonoEngine
{
    /// <summary>
    /// 状态接口：FiniteStateMachine 进入、更新、退出状态时调用
    /// </summary>
    public interface IState
    {
        void OnEnter(string prevStateName);
        void OnUpdate();
        void OnExit(string nextStateName);
    }
}
