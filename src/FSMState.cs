/*
 * Pairs a state object with its name and the finite state machine that owns it. The constructor
 * stores all three, and the name and state are exposed as read-only properties.
 */
using System;

namespace MonoEngine
{
    /// <summary>
    /// FSM状态
    /// </summary>
    public class FSMState
    {
        /// <summary>
        /// Kept for subclasses, because no property exposes the owning machine.
        /// </summary>
        protected FiniteStateMachine mOwner;        //有限状态机
        protected String mStateName;               //状态名称
        protected IState mState;                //状态

        public FSMState(FiniteStateMachine owner, String stateName, IState state)
        {
            mOwner = owner;
            mStateName = stateName;
            mState = state;
        }
        /// <summary>
        /// 状态名称
        /// </summary>
        public string StateName { get { return mStateName; } }
        ///<summary>
        ///状态
        ///</summary>
        public IState State { get { return mState; } }
    }
}
