using System.Collections.Generic;
using MonoEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonoEngine.Tests
{
    public class FiniteStateMachineTests
    {
        class LogState : FSMBase
        {
            readonly string _name;
            readonly List<string> _log;
            public LogState(string name, List<string> log) { _name = name; _log = log; }
            public override void OnEnter(string prevStateName) { _log.Add(_name + ".Enter(" + prevStateName + ")"); }
            public override void OnUpdate() { _log.Add(_name + ".Update"); }
            public override void OnExit(string nextStateName) { _log.Add(_name + ".Exit(" + nextStateName + ")"); }
        }

        readonly List<string> log = new List<string>();
        readonly FiniteStateMachine fsm = new FiniteStateMachine();

        public FiniteStateMachineTests()
        {
            fsm.Register("a", new LogState("a", log));
            fsm.Register("b", new LogState("b", log));
        }

        [Fact]
        public void UpdateEntersTheFirstStateAndEnterPushPopPassTheNeighbours()
        {
            fsm.Update();
            fsm.Enter("b");
            fsm.Push("a");
            fsm.Pop();
            Assert.Equal(new[] { "a.Enter()", "a.Update", "a.Exit(b)", "b.Enter(a)", "b.Exit(a)", "a.Enter(b)", "a.Exit(b)", "b.Enter(a)" }, log);
            Assert.Equal("b", fsm.CurrentFSMState.StateName);
        }
    }
}
