/*
 * Keeps named states in a dictionary and runs them as a stack, where only the top state gets
 * OnUpdate calls and every change calls OnExit on the outgoing state and OnEnter on the incoming
 * one. Enter swaps the top for another state, Push covers the top with a new one, and Pop uncovers
 * the state below. Each hook receives the name of the state on the other side of the change, or
 * null when there is none. On the first Update with an empty stack, the entry-point state is
 * pushed and entered. States must be registered before Update, Enter or Push can use them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MonoEngine
{
/// <summary>
/// States are looked up by name, but the stack holds FSMState objects, so re-registering a name
/// does not change entries already on the stack.
/// </summary>
public class FiniteStateMachine
{
    /// <summary>
    /// Name to wrapper; a name appears at most once because Register removes any earlier entry
    /// first.
    /// </summary>
    protected Dictionary<string, FSMState> mStates;
    protected Stack<FSMState> mStateStack;
    /// <summary>
    /// Name pushed by Update when the stack is empty; Register sets it from the first state and
    /// EntryPoint can override it.
    /// </summary>
    protected string mEntryPoint;
    public FiniteStateMachine()
    {
        mStates = new Dictionary<string, FSMState>();
        mStateStack = new Stack<FSMState>();
        mEntryPoint = null;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unregistered name throws instead of returning null.
    /// </summary>
    public FSMState GetFSMState(string stateName)
    {
        return mStates[stateName];
    }

    public void EntryPoint(string startName)
    {
        mEntryPoint = startName;
    }

    //获得堆栈中栈顶状态
    public FSMState CurrentFSMState
    {
        get
        {
            // An empty stack reports null rather than letting Peek throw.
            if (mStateStack.Count == 0)
            {
                return null;
            }
            return mStateStack.Peek();
        }
    }

    

    public T CurrentFSM<T>() where T : FSMBase
    {
        if (mStateStack.Count == 0)
        {
            return null;
        }
        // Returns null both when the stack is empty and when the top state's IState is not a T.
        return mStateStack.Peek().State as T;
    }

    //每个状态都有一个IState接口，要定义一个FSMState类来保存一个对象的名字和相应的IState
    //向fsm中添加新状态
    public void Register(string stateName, IState state)
    {
        //如果字典里没有任何状态，那第一个添加的状态也是fsm开始时的状态
        if (mStates.Count == 0)
        {
            // Only the very first registration sets the entry point; re-registering that same name
            // later does not change it.
            mEntryPoint = stateName;
        }

		// Replacing an existing name keeps Add from throwing on a duplicate key.
		if (mStates.ContainsKey (stateName))
			mStates.Remove (stateName);

        FSMState fsmState = new FSMState(this, stateName, state);
        mStates.Add(stateName, fsmState);
    }

    //调用当前状态的OnUpdate方法，栈为空时先进入开始状态
    public void Update()
    {
        // Update needs a registered entry point; if none was ever set, the indexer below throws.
        if (CurrentFSMState == null)
        {
            mStateStack.Push(mStates[mEntryPoint]);
            CurrentFSMState.State.OnEnter(null);//把开始时的状态进行压栈，并调用OnEnter方法
        }
        CurrentFSMState.State.OnUpdate();//先把当前状态调用OnUpdate方法
    }

    //通知fsm进入下一个状态的方法,直接通过堆栈中删除出栈顶元素，然后添加下一个状态
    public void Enter(string stateName)
    {
        // Null or unknown names are ignored silently, and the stack is left as it was.
        if (stateName == null)
        {
            return;
        }
        if (!mStates.ContainsKey(stateName))
        {
            return;
        }
        //新状态进入之前当前状态退出
        string prevStateName = null;
        // On an empty stack nothing exits, so the new state is entered with a null previous name.
        if (mStateStack.Count > 0)
        {
            prevStateName = mStateStack.Peek().StateName;
            // OnExit runs while the old state is still on top, before it is popped.
            mStateStack.Peek().State.OnExit(stateName);
            mStateStack.Pop();
        }
        //进入新状态
        mStateStack.Push(mStates[stateName]);
        mStateStack.Peek().State.OnEnter(prevStateName);
    }

    //暂时体验一个状态，新的状态通过入栈操作最终呈现，当它不显示的时候在回到栈底状态
    public void Push(string newStateName)
    {
        if (newStateName == null)
        {
            return;
        }
        if (!mStates.ContainsKey(newStateName))
        {
            return;
        }

        //压入新状态前先退出当前状态
        string prevStateName = null;
        // The covered state stays on the stack so Pop can return to it later; it only gets OnExit.
        if (mStateStack.Count > 0)
        {
            prevStateName = mStateStack.Peek().StateName;
        }
        //调用新状态前先通知当前状态退出
        if (prevStateName != null)
        {
            mStateStack.Peek().State.OnExit(newStateName);
        }
        //进入新状态
        mStateStack.Push(mStates[newStateName]);
        // Example: with A on top, Push("B") calls A.OnExit("B") and then B.OnEnter("A").
        mStateStack.Peek().State.OnEnter(prevStateName);//此次调用的前一个状态为压栈前栈顶元素的StateName
    }

    //跳出状态，直接出栈，然后调用新栈顶状态的OnEnter方法
    public void Pop()
    {
        // Popping an empty stack does nothing.
        if (mStateStack.Count == 0)
        {
            return;
        }
        FSMState currectFSM = mStateStack.Peek();
        mStateStack.Pop();//出栈顶元素
        //检查下栈是否还有子状态
        if (mStateStack.Count == 0)
        {
            // Popping the last state leaves the stack empty, so the next Update pushes and enters
            // the entry point again.
            currectFSM.State.OnExit(null);
        }
        else
        {
            // Example: stack A under B; Pop calls B.OnExit("A") and then A.OnEnter("B"), so A is
            // entered again, not resumed.
            currectFSM.State.OnExit(mStateStack.Peek().StateName);
            mStateStack.Peek().State.OnEnter(currectFSM.StateName);//通知新状态进入,把出栈的栈顶FSMState对象的名字传入
        }
    }

    //获取菜单栈中栈顶的下一个状态名字，如果栈中只有一个状态时，应该返回null
    public string GetLastStateNameAtStack()
    {
        string lastStateName = null;
        // Example: stack A (bottom), B, C (top) gives "B"; with one or zero states it returns
        // null.
        if (mStateStack.Count > 1)
        {
            int i = 0;
            foreach (var state in mStateStack)
            {
                // Stack enumeration goes from top to bottom, so index 1 is the one under the top.
                if (i++ == 1)
                {
                    lastStateName = state.StateName;
                }
            }
        }
        return lastStateName;
    }

    //获取栈中状态的数量
    public int GetCount()
    {
        return mStateStack.Count;
    }

    //打印
    public void PrintState()
    {
        // ToArray lists the stack from top to bottom, so the current state is logged first.
        foreach (var state in mStateStack.ToArray())
        {
            Debug.Log(state.StateName);
        }
    }

    /// <summary>
    /// Empties the stack without calling OnExit on any state; the next Update starts again from the
    /// entry point.
    /// </summary>
    public void ClearUp()
    {
        if (mStateStack.Count > 0)
        {
            mStateStack.Clear();
        }
    }
}

public abstract class FSMBase : IState
{
    public abstract void OnEnter(string prevStateName);//相对于别的类而言，当前状态要进入开启状态
    public abstract void OnUpdate();
    public abstract void OnExit(string nextStateName);
}
}
