// Plays the engine's part for a few of MonoEngine's scripts and prints what they did.
using System;
using MonoEngine;
using UnityEngine;
using UnityEngine.EventSystems;

class DemoView : MonoBehaviour { }

class NamedState : FSMBase
{
    readonly string _name;
    public NamedState(string name) { _name = name; }
    public override void OnEnter(string prevStateName) { Console.WriteLine("state " + _name + " entered, after " + prevStateName); }
    public override void OnUpdate() { }
    public override void OnExit(string nextStateName) { }
}

static class Program
{
    static void Main()
    {
        Host.SetScreen(1280, 720);
        GameObject canvas = new GameObject("Canvas");
        new GameObject("Background").transform.SetParent(canvas.transform, false);
        new GameObject("Hud").transform.SetParent(canvas.transform, false);
        Host.AddResource("UI/Demo/DemoView", new GameObject("DemoViewPrefab"));

        UIMgr ui = new UIMgr();
        ui.Register("Demo/DemoView", typeof(DemoView));
        MonoBehaviour view = ui.OpenWindow("Demo/DemoView", canvas.transform);
        Console.WriteLine("opened " + view.gameObject.name + " under " + view.transform.parent.gameObject.name + " at sibling index " + view.transform.GetSiblingIndex());

        FiniteStateMachine fsm = new FiniteStateMachine();
        fsm.Register("Menu", new NamedState("Menu"));
        fsm.Register("Game", new NamedState("Game"));
        fsm.Update();
        GameObject button = new GameObject("StartButton");
        EventTriggerListener.Get(button).onClick = (go, data) => fsm.Enter("Game");
        Console.WriteLine("click " + button.name);
        EventTriggerListener.Get(button).OnPointerClick(new PointerEventData());

        GameObject tip = new GameObject("Tip");
        tip.AddComponent<DelayDisable>();
        Console.WriteLine("Tip enabled, active: " + tip.activeSelf);
        Host.Run(3.05f);
        Console.WriteLine("Tip after " + Time.time.ToString("0.00") + " s of game time, active: " + tip.activeSelf);
    }
}
