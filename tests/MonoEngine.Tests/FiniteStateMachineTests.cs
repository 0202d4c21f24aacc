/*
 * Tests FiniteStateMachine with LogState states that record every Enter, Update and Exit call
 * along with the neighbouring state's name. The log therefore shows both the order of transitions
 * and what each callback receives. A fresh machine and log are built for each test. The assembly
 * attribute turns off parallel runs, because ConsoleLog's Console.SetOut is process-wide and the
 * tests reset static Host state.
 */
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
            // The first Update enters the first registered state with an empty previous name.
            // Enter, Push and Pop each exit the current state, naming the next one, before
            // entering it, and Pop returns to b.
            fsm.Update();
            fsm.Enter("b");
            fsm.Push("a");
            fsm.Pop();
            Assert.Equal(new[] { "a.Enter()", "a.Update", "a.Exit(b)", "b.Enter(a)", "b.Exit(a)", "a.Enter(b)", "a.Exit(b)", "b.Enter(a)" }, log);
            Assert.Equal("b", fsm.CurrentFSMState.StateName);
        }

        [Fact]
        public void EntryPointReplacedStatesAndIgnoredNames()
        {
            fsm.Register("c", new LogState("c", log));
            LogState replaced = new LogState("B", log);
            // Registering b again replaces its state, and EntryPoint makes b the state the first
            // Update enters; null and unknown names are ignored and push nothing.
            fsm.Register("b", replaced);
            fsm.EntryPoint("b");
            fsm.Enter(null);
            fsm.Push("nope");
            fsm.Enter("nope");
            Assert.Equal(0, fsm.GetCount());
            fsm.Update();
            Assert.Equal(new[] { "B.Enter()", "B.Update" }, log);
            Assert.Same(replaced, fsm.CurrentFSM<FSMBase>());
            Assert.Same(replaced, fsm.GetFSMState("b").State);

            // Popping the only state exits it with an empty next name and leaves no current state,
            // after which Update enters the entry point again.
            fsm.Pop();
            Assert.Null(fsm.CurrentFSMState);
            Assert.Null(fsm.CurrentFSM<FSMBase>());
            fsm.Update();
            Assert.Equal(new[] { "B.Enter()", "B.Update", "B.Exit()", "B.Enter()", "B.Update" }, log);
        }

        [Fact]
        public void StackNamesCountPrintAndClear()
        {
            fsm.Register("c", new LogState("c", log));
            fsm.Register("d", new LogState("d", log));
            fsm.Push("a");
            // GetLastStateNameAtStack gives the state just below the top, and null when only one
            // is pushed.
            Assert.Null(fsm.GetLastStateNameAtStack());
            fsm.Push("b");
            Assert.Equal("a", fsm.GetLastStateNameAtStack());
            fsm.Push("c");
            fsm.Push("d");
            Assert.Equal("c", fsm.GetLastStateNameAtStack());
            Assert.Equal(4, fsm.GetCount());
            // PrintState lists the states from top to bottom, one per line; carriage returns are
            // removed so the check also holds with Windows line endings.
            Assert.Equal("d\nc\nb\na\n", ConsoleLog.Of(fsm.PrintState).Replace("\r", ""));

            log.Clear();
            // ClearUp empties the stack without calling any OnExit.
            fsm.ClearUp();
            Assert.Equal(0, fsm.GetCount());
            Assert.Empty(log);
        }
    }
}
