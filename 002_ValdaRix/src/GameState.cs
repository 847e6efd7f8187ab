/*
 * Defines the game flow machine bound to a view model property: eight triggers and seven states,
 * each created on first access and then reused, so every read of a property such as Play returns
 * the same object. Compose wires them: for each state it sets the back-reference to this machine,
 * creates one StateTransition per outgoing edge, binds a shared trigger to each transition with
 * AddTrigger and adds the state to the list. A trigger only has an edge from the states that bind
 * it; Pause, for example, is bound only in Playing.
 */
using System.Collections.Generic;
using Invert.StateMachine;

/// <summary>
/// Game flow graph. It starts in GameInit; InitGame, RestartGame and StartCountdown all lead into
/// Countdown, and StartGame (Play) from there into Playing.
/// </summary>
public class GameState : StateMachine
{

        /// <summary>
        /// Every backing field stays null until its property is first read.
        /// </summary>
        private StateMachineTrigger _Play;

        private StateMachineTrigger _CompleteLevel;

        private StateMachineTrigger _Lose;

        private StateMachineTrigger _StartCountdown;

        private StateMachineTrigger _Pause;

        private StateMachineTrigger _Resume;

        private StateMachineTrigger _Quit;

        private StateMachineTrigger _Win;

        private GameInit _GameInit;

        private Countdown _Countdown;

        private Playing _Playing;

        private LevelComplete _LevelComplete;

        private Paused _Paused;

        private GameOver _GameOver;

        private GameWon _GameWon;

        /// <summary>
        /// vm and propertyName go straight to the base StateMachine; this class does not use them
        /// itself.
        /// </summary>
        public GameState(ViewModel vm, string propertyName) : base(vm, propertyName)
        {
        }

        public virtual StateMachineTrigger Play
        {
            get
            {
                if (this._Play == null)
                {
                    this._Play = new StateMachineTrigger(this, "Play");
                }
                return this._Play;
            }
        }

        public virtual StateMachineTrigger CompleteLevel
        {
            get
            {
                if (this._CompleteLevel == null)
                {
                    this._CompleteLevel = new StateMachineTrigger(this, "CompleteLevel");
                }
                return this._CompleteLevel;
            }
        }

        public virtual StateMachineTrigger Lose
        {
            get
            {
                if (this._Lose == null)
                {
                    this._Lose = new StateMachineTrigger(this, "Lose");
                }
                return this._Lose;
            }
        }

        /// <summary>
        /// StartCountdown is the most widely bound trigger: GameInit, LevelComplete, Paused,
        /// GameOver and GameWon each bind it to their own transition into Countdown.
        /// </summary>
        public virtual StateMachineTrigger StartCountdown
        {
            get
            {
                if (this._StartCountdown == null)
                {
                    this._StartCountdown = new StateMachineTrigger(this, "StartCountdown");
                }
                return this._StartCountdown;
            }
        }

        /// <summary>
        /// Pause is bound only in Playing and Resume only in Paused, so Resume is the one edge from
        /// Paused back to Playing.
        /// </summary>
        public virtual StateMachineTrigger Pause
        {
            get
            {
                if (this._Pause == null)
                {
                    this._Pause = new StateMachineTrigger(this, "Pause");
                }
                return this._Pause;
            }
        }

        public virtual StateMachineTrigger Resume
        {
            get
            {
                if (this._Resume == null)
                {
                    this._Resume = new StateMachineTrigger(this, "Resume");
                }
                return this._Resume;
            }
        }

        /// <summary>
        /// Quit is bound in Paused, GameOver and GameWon, and all three lead to GameInit.
        /// </summary>
        public virtual StateMachineTrigger Quit
        {
            get
            {
                if (this._Quit == null)
                {
                    this._Quit = new StateMachineTrigger(this, "Quit");
                }
                return this._Quit;
            }
        }

        /// <summary>
        /// Win is bound in Playing, LevelComplete and Paused, and all three lead to GameWon.
        /// </summary>
        public virtual StateMachineTrigger Win
        {
            get
            {
                if (this._Win == null)
                {
                    this._Win = new StateMachineTrigger(this, "Win");
                }
                return this._Win;
            }
        }

        public override State StartState
        {
            get
            {
                // Reading StartState also creates the GameInit instance if no earlier read has.
                return this.GameInit;
            }
        }

        public virtual GameInit GameInit
        {
            get
            {
                // Each state getter returns the same instance on every call, so the object Compose
                // configures is the one StartState and the transitions point at.
                if (this._GameInit == null)
                {
                    this._GameInit = new GameInit();
                }
                return this._GameInit;
            }
        }

        public virtual Countdown Countdown
        {
            get
            {
                if (this._Countdown == null)
                {
                    this._Countdown = new Countdown();
                }
                return this._Countdown;
            }
        }

        public virtual Playing Playing
        {
            get
            {
                if (this._Playing == null)
                {
                    this._Playing = new Playing();
                }
                return this._Playing;
            }
        }

        public virtual LevelComplete LevelComplete
        {
            get
            {
                if (this._LevelComplete == null)
                {
                    this._LevelComplete = new LevelComplete();
                }
                return this._LevelComplete;
            }
        }

        public virtual Paused Paused
        {
            get
            {
                if (this._Paused == null)
                {
                    this._Paused = new Paused();
                }
                return this._Paused;
            }
        }

        public virtual GameOver GameOver
        {
            get
            {
                if (this._GameOver == null)
                {
                    this._GameOver = new GameOver();
                }
                return this._GameOver;
            }
        }

        public virtual GameWon GameWon
        {
            get
            {
                if (this._GameWon == null)
                {
                    this._GameWon = new GameWon();
                }
                return this._GameWon;
            }
        }

        public override void Compose(List<State> states)
        {
            // base.Compose runs first on the same list; the seven states here are appended after
            // anything it adds.
            base.Compose(states);
            // Per state the order is back-reference, transitions, bindings, then the add; binding
            // before the transition is assigned would pass a null transition to AddTrigger, since
            // the transition properties start empty.
            this.GameInit.StateMachine = this;
            this.GameInit.StartCountdown = new StateTransition("StartCountdown", this.GameInit, this.Countdown);
            this.GameInit.AddTrigger(this.StartCountdown, this.GameInit.StartCountdown);
            states.Add(this.GameInit);
            this.Countdown.StateMachine = this;
            // Play is the only trigger bound in Countdown, so it is the one way out of a
            // countdown.
            this.Countdown.Play = new StateTransition("Play", this.Countdown, this.Playing);
            this.Countdown.AddTrigger(this.Play, this.Countdown.Play);
            states.Add(this.Countdown);
            this.Playing.StateMachine = this;
            // Playing has four exits: CompleteLevel to LevelComplete, Lose to GameOver, Pause to
            // Paused and Win to GameWon.
            this.Playing.CompleteLevel = new StateTransition("CompleteLevel", this.Playing, this.LevelComplete);
            this.Playing.Lose = new StateTransition("Lose", this.Playing, this.GameOver);
            this.Playing.Pause = new StateTransition("Pause", this.Playing, this.Paused);
            this.Playing.Win = new StateTransition("Win", this.Playing, this.GameWon);
            this.Playing.AddTrigger(this.CompleteLevel, this.Playing.CompleteLevel);
            this.Playing.AddTrigger(this.Lose, this.Playing.Lose);
            this.Playing.AddTrigger(this.Pause, this.Playing.Pause);
            this.Playing.AddTrigger(this.Win, this.Playing.Win);
            states.Add(this.Playing);
            this.LevelComplete.StateMachine = this;
            // From LevelComplete, StartCountdown starts the next countdown and Win ends the run in
            // GameWon.
            this.LevelComplete.StartCountdown = new StateTransition("StartCountdown", this.LevelComplete, this.Countdown);
            this.LevelComplete.Win = new StateTransition("Win", this.LevelComplete, this.GameWon);
            this.LevelComplete.AddTrigger(this.StartCountdown, this.LevelComplete.StartCountdown);
            this.LevelComplete.AddTrigger(this.Win, this.LevelComplete.Win);
            states.Add(this.LevelComplete);
            // Quitting leaves the game, so it goes back to the start state.
            this.Paused.StateMachine = this;
            this.Paused.Resume = new StateTransition("Resume", this.Paused, this.Playing);
            this.Paused.StartCountdown = new StateTransition("StartCountdown", this.Paused, this.Countdown);
            this.Paused.Quit = new StateTransition("Quit", this.Paused, this.GameInit);
            // CompleteLevel, Win and Lose are bound in Paused as well, so the game can end or
            // finish a level while paused without a Resume first.
            this.Paused.CompleteLevel = new StateTransition("CompleteLevel", this.Paused, this.LevelComplete);
            this.Paused.Win = new StateTransition("Win", this.Paused, this.GameWon);
            this.Paused.Lose = new StateTransition("Lose", this.Paused, this.GameOver);
            this.Paused.AddTrigger(this.Resume, this.Paused.Resume);
            this.Paused.AddTrigger(this.StartCountdown, this.Paused.StartCountdown);
            this.Paused.AddTrigger(this.Quit, this.Paused.Quit);
            this.Paused.AddTrigger(this.CompleteLevel, this.Paused.CompleteLevel);
            this.Paused.AddTrigger(this.Win, this.Paused.Win);
            this.Paused.AddTrigger(this.Lose, this.Paused.Lose);
            states.Add(this.Paused);
            // Retry (RestartGame) counts down again.
            this.GameOver.StateMachine = this;
            // GameOver has two exits, StartCountdown back into Countdown and Quit to GameInit;
            // Play and Resume are not bound here.
            this.GameOver.StartCountdown = new StateTransition("StartCountdown", this.GameOver, this.Countdown);
            this.GameOver.Quit = new StateTransition("Quit", this.GameOver, this.GameInit);
            this.GameOver.AddTrigger(this.StartCountdown, this.GameOver.StartCountdown);
            this.GameOver.AddTrigger(this.Quit, this.GameOver.Quit);
            states.Add(this.GameOver);
            // StartNextLevel counts down into the next level.
            this.GameWon.StateMachine = this;
            // GameWon binds the same two triggers as GameOver, with the same targets.
            this.GameWon.StartCountdown = new StateTransition("StartCountdown", this.GameWon, this.Countdown);
            this.GameWon.Quit = new StateTransition("Quit", this.GameWon, this.GameInit);
            this.GameWon.AddTrigger(this.StartCountdown, this.GameWon.StartCountdown);
            this.GameWon.AddTrigger(this.Quit, this.GameWon.Quit);
            // The list ends with GameInit, Countdown, Playing, LevelComplete, Paused, GameOver and
            // GameWon, in that order.
            states.Add(this.GameWon);
        }
}
