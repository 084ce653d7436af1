/*
 * Builds one SStateMachine before each test with three logging states, start to menu one-way and
 * menu to battle both ways, and enters Start. Log is static and shared by every state, so the
 * constructor clears it, and tests clear it again right before the steps whose callbacks they
 * check. Each LoggedState records enter, exit and update with its type name and the param it got,
 * which lets the tests check the order of callbacks.
 */
using System.Collections.Generic;
using Xunit;

// SStateMachine with client main states (AClientMainStateBase keeps the allowed next states).
public class StateMachineTests
{
    static readonly List<string> Log = new List<string>();

    abstract class LoggedState : AClientMainStateBase
    {
        /// <summary>
        /// PreEnterCheck returns this flag, so setting it false makes the machine refuse to enter
        /// that state.
        /// </summary>
        public bool allowEnter = true;
        public override bool PreEnterCheck(object param) { return allowEnter; }
        public override void OnEnter(object param) { Log.Add("enter " + GetType().Name + " " + param); }
        public override void OnExit(object param) { Log.Add("exit " + GetType().Name + " " + param); }
        public override void Update(float deltaTime) { Log.Add("update " + GetType().Name); }
    }
    class Start : LoggedState { }
    class Menu : LoggedState { }
    class Battle : LoggedState { }

    readonly Start start = new Start();
    readonly Menu menu = new Menu();
    readonly Battle battle = new Battle();
    /// <summary>
    /// The owner is null because no state here reads it.
    /// </summary>
    readonly SStateMachine<SteinGameCore> fsm = new SStateMachine<SteinGameCore>(null);

    public StateMachineTests()
    {
        Log.Clear();
        fsm.RegistState(start);
        fsm.RegistState(menu);
        fsm.RegistState(battle);
        fsm.RegistTransition(start, menu);
        fsm.RegistTransition(menu, battle, true);
        // This first change logs "enter Start " with no param, which is why tests that check Log
        // clear it again first.
        fsm.ChangeState(typeof(Start));
    }

    [Fact]
    public void OnlyRegisteredTransitionsAreTaken()
    {
        fsm.ChangeState(typeof(Battle));          // start -> battle: not registered
        Assert.Same(start, fsm.currentState);

        fsm.ChangeState(typeof(Menu));
        fsm.ChangeState(typeof(Start));           // one-way: menu -> start refused
        Assert.Same(menu, fsm.currentState);

        fsm.ChangeState(typeof(Battle));
        fsm.ChangeState(typeof(Menu));            // two-way: battle -> menu taken
        Assert.Same(menu, fsm.currentState);
        Assert.True(fsm.IsInState(typeof(Menu)));
        Assert.False(fsm.IsInState(typeof(Battle)));
    }

    [Fact]
    public void ChangeExitsTheOldStateEntersTheNewAndReportsOldThenNew()
    {
        var changes = new List<(SState<SteinGameCore> first, SState<SteinGameCore> second)>();
        // The handler gets the old state, the new one and the owner; only the pair is kept to
        // check their order.
        fsm.StateChangeEvent += (first, second, owner) => changes.Add((first, second));
        Log.Clear();

        fsm.ChangeState(typeof(Menu), "p");
        fsm.FrameUpdate(0.1f);

        // The old state exits before the new one enters, both with the change's param, and
        // FrameUpdate then calls only the current state's Update.
        Assert.Equal(new[] { "exit Start p", "enter Menu p", "update Menu" }, Log);
        Assert.Equal(new[] { ((SState<SteinGameCore>)start, (SState<SteinGameCore>)menu) }, changes);
        Assert.Same(start, fsm.previousState);
    }

    [Fact]
    public void PreEnterCheckAndUnregisteredStatesStopTheChange()
    {
        menu.allowEnter = false;
        fsm.ChangeState(typeof(Menu));
        Assert.Same(start, fsm.currentState);

        // Registering a transition to a state never registered throws, while ChangeState to such a
        // type does not throw and leaves the current state as it was.
        Assert.Throws<UnregistStateException>(() => fsm.RegistTransition(start, new UnknownState()));
        fsm.ChangeState(typeof(UnknownState));
        Assert.Same(start, fsm.currentState);
    }

    class UnknownState : LoggedState { }

    [Fact]
    public void RevertGoesBackToThePreviousStateAndResetLeavesNone()
    {
        fsm.ChangeState(typeof(Menu));
        // Revert swaps current and previous: from menu back to start, with menu now the previous
        // state.
        fsm.revertToPreviousState();
        Assert.Same(start, fsm.currentState);
        Assert.Same(menu, fsm.previousState);

        Log.Clear();
        fsm.ResetState();
        Assert.Null(fsm.currentState);
        // ResetState exits the current state with no param, hence nothing after "Start ", and
        // leaves no current state.
        Assert.Equal(new[] { "exit Start " }, Log);
    }
}
