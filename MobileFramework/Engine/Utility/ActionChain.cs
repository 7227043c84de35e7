/*
 * Runs a list of callback actions in one of three launch modes and reports a single result when
 * the chain ends. Each action receives an ActionChainController and reports its end through it.
 * That call flows into ActionFinish, which updates the shared counters and error list and,
 * depending on the mode, starts the next action or ends the chain. AllActionListCompleted clears
 * Running, passes an ActionChainResult to FollowUp and closes the loading dialog if this chain
 * opened it. UseProgress and Initialize are read when StartActionSequence is invoked, so set them
 * beforehand.
 */
using System;
using System.Collections.Generic;
using MobileFramework.Engine.Helper;
using Acr.UserDialogs;

namespace MobileFramework.Engine.Utility
{
    public class ActionChain
    {
        protected readonly AppEngine appEngine = AppEngine.Instance;

        /// <summary>
        /// Position of the action being started; the start loop and AsyncCompletionControl share
        /// it, which is how Syncro mode advances.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// Cleared at each start; ActionChainResult exposes this same list by reference, not a
        /// copy.
        /// </summary>
        internal List<ActionChainError> ErrorList { get; } = new List<ActionChainError>();

        /// <summary>
        /// Not cleared between runs, so an Initialize that adds actions appends them again on every
        /// start.
        /// </summary>
        public IList<Action<ActionChainController>> ActionList { get; private set; } = new List<Action<ActionChainController>>();

        public bool UseProgress { get; set; } = true;

        /// <summary>
        /// Set only when this chain showed the loading dialog, so completion hides only a dialog it
        /// opened itself.
        /// </summary>
        private bool ProgressOpened { get; set; }

        public bool Running { get; private set; }

        public ActionChain()
        {

        }

        /// <summary>
        /// Modalità di esecuzione delle azioni
        /// </summary>
        public LaunchMode LaunchMode
        {
            private get;
            set;
        }

        /// <summary>
        /// Inizializza le azioni
        /// </summary>
        public Action<IList<Action<ActionChainController>>> Initialize
        { get; set; }

        public void AddAction(Action<ActionChainController> action)
        {
            ActionList.Add(action);
        }

        internal bool IsError
        {
            get { return ErrorList.Count > 0; }
        }

        internal bool IsOk
        {
            get { return ErrorList.Count == 0; }
        }

        public int ActionCount
        {
            get { return ActionList.Count; }
        }

        /// <summary>
        /// Set to ActionCount at start and decremented once per reported finish; a value above zero
        /// at the end means the chain stopped early.
        /// </summary>
        public int ActionRemaining { get; internal set; }

        /// <summary>
        /// Incremented when an action is started and decremented when it reports a finish.
        /// </summary>
        public int ActionInProgress { get; internal set; }

        public Action<ActionChainResult> FollowUp { get; private set; }

        /// <summary>
        /// The getter builds a new delegate on each read; invoking it resets the errors, runs
        /// Initialize, and only then counts the actions, so actions added by Initialize are
        /// included.
        /// </summary>
        public Action<LaunchMode, Action<ActionChainResult>> StartActionSequence
        { 
            get { return (launchMode, response) =>
              {
                  LaunchMode = launchMode;

                  ErrorList.Clear();

                  if(Initialize != null)
                  {
                      Initialize(ActionList);
                  }

                  FollowUp = response;

                  ActionRemaining = ActionCount;

                  Running = true;

                  // An empty chain completes at once without a dialog: no actions are remaining
                  // and there are no errors, so FollowUp receives CompletedOk true.
                  if(ActionCount <= 0)
                  {
                      AllActionListCompleted();
                      return;
                  }

                  if(UseProgress)
                  {
                      ProgressOpened = true;
                      DialogHelper.Instance.LoadingDialogShow(null);

                  }
                  
                  index = 0;
                  // Async starts every action in turn without waiting. Syncro starts only the
                  // first and moves on each time one finishes. Pipe starts each in turn and stops
                  // early once an action asks to stop.
                  switch (LaunchMode)
                  {
                      case LaunchMode.Async:
                          for(; index < ActionList.Count && Running; ++index)
                          {
                              ActionStart(ActionList[index], index);
                          }
                          break;

                      case LaunchMode.Syncro:
                          ActionStart(ActionList[index], index);
                          break;

                      case LaunchMode.Pipe:
                          while (index < ActionList.Count && Running)
                          {
                              ActionStart(ActionList[index], index);
                              // ActionRemaining drops to zero after the last action, and a stop
                              // clears Running; either ends the loop.
                              if (ActionRemaining <= 0)
                              {
                                  break;
                              }
                              else
                              {
                                  index++;
                              }
                          }

                          // In Pipe mode completion always comes from here after the loop, never
                          // from ActionFinish. A stop takes effect only at the next loop check, so
                          // it halts the chain only if the action reports it before returning.
                          AllActionListCompleted();
                          break;

                  }
              };
            }
        }

        
        /// <summary>
        /// Called after a finish that asks to continue, in Async or Syncro mode. Example in Syncro
        /// with 3 actions: #0 finishes, 2 remain, #1 starts; #1 finishes, #2 starts; #2 finishes, 0
        /// remain, and the chain completes.
        /// </summary>
        private void AsyncCompletionControl()
        {
            if (ActionRemaining <= 0)
            {
                AllActionListCompleted();
                return;
            }

            if (LaunchMode == LaunchMode.Syncro)
            {
                // Riprendi l'execution al prossimo elemento in linea
                index++;
                ActionStart(ActionList[index], index);
            }
        }

        /// <summary>
        /// Running is cleared before FollowUp runs, so any finishes reported later are only
        /// counted. FollowUp runs while the loading dialog is still open.
        /// </summary>
        private void AllActionListCompleted()
        {
            Running = false;

            if(FollowUp != null)
            {
                FollowUp(new ActionChainResult(this));
            }
            else
            {
                Logger.Instance.Warn("ActionChain: FollowUp Action is not defined");
            }

            if(ProgressOpened)
            {
                ProgressOpened = false;

                DialogHelper.Instance.LoadingDialogHide(false);
            }
        }

        /// <summary>
        /// Each action gets its own controller bound to this chain and to its index, so its finish
        /// is attributed to the right position.
        /// </summary>
        private void ActionStart(Action<ActionChainController> action, int index)
        {
            Logger.Instance.Info("Invoke action in chain #" + index);

            this.ActionInProgress ++;

            ActionChainController actionChainController = new ActionChainController(this, index);

            action(actionChainController);
        }

        /// <summary>
        /// Records the error, if any, with the total action count, then updates the counters. In
        /// Pipe mode a stop only clears Running and leaves completion to the start loop. Finishes
        /// that come after the chain has ended are only counted.
        /// </summary>
        internal void ActionFinish(bool follow, ActionChainError error = null)
        {
            if (error != null)
            {
                error.ActionCount = ActionCount;
                ErrorList.Add(error);
            }

            ActionRemaining --;
            ActionInProgress--;

            if (LaunchMode == LaunchMode.Pipe)
            {
                if (!follow)
                {
                    // Ends the Pipe loop; the actions not run stay in ActionRemaining, so
                    // ActionChainResult reports StopBefore.
                    Running = false;
                }
                return;
            }

            if (!Running)
            {
                return;
            }

            if (follow)
            {
                AsyncCompletionControl();
            }
            else
            {
                // Finisci immediatamente la catena di azioni
                AllActionListCompleted();
            }
        }
    }

    /// <summary>
    /// The handle passed to each action. Every one of its four methods counts as one finished
    /// action, so calling more than one of them for the same action decrements the counters twice.
    /// </summary>
    public class ActionChainController
    {
        private ActionChain chain;

        public readonly int Index;

        internal ActionChainController(ActionChain chain, int index)
        {
            this.chain = chain;
            this.Index = index;
        }

        /// <summary>
        /// Reports success and lets the chain go on.
        /// </summary>
        public void ActionCompleted()
        {
            Logger.Instance.Info("Action in chain #" + Index + " completed");
            chain.ActionFinish(true);
        }

        /// <summary>
        /// Reports success and ends the chain. The remaining count stays above zero, so the result
        /// reports StopBefore.
        /// </summary>
        public void ActionCompletedAndStopChain()
        {
            Logger.Instance.Info("Action in chain #" + Index + " completed and stop chain!");
            chain.ActionFinish(false);
        }

        /// <summary>
        /// Records the error and logs it with a dialog, but the chain goes on; the result will show
        /// ErrorFound.
        /// </summary>
        public void ActionCompletedWithError(string message, Exception exception = null)
        {
            Logger.Instance.Error("Action in chain #" + Index + " in error", showDialog: true);
            chain.ActionFinish(true, new ActionChainError(Index, message, exception));
        }
        
        /// <summary>
        /// Records the error and ends the chain at once, except in Pipe mode, where the loop ends
        /// at its next check.
        /// </summary>
        public void ActionCompletedWithErrorAndStopChain(string message, Exception exception = null)
        {
            Logger.Instance.Error("Action in chain #" + Index + " in error and stop chain", showDialog: true);
            chain.ActionFinish(false, new ActionChainError(Index, message, exception));
        }
    }

    /// <summary>
    /// The three flags are computed once at construction, while ErrorList stays linked to the
    /// chain. Example: in Syncro mode with 4 actions, a stop after the second leaves 2 remaining,
    /// so StopBefore is true and CompletedOk is false.
    /// </summary>
    public class ActionChainResult
    {
        private ActionChain chain;

        public ActionChainResult(ActionChain chain)
        {
            this.chain = chain;
            StopBefore = chain.ActionRemaining > 0;
            ErrorFound = chain.ErrorList.Count > 0;
            CompletedOk = !ErrorFound && !StopBefore;
        }

        public bool ErrorFound { get; internal set; }

        public bool CompletedOk { get; internal set; }

        public bool StopBefore { get; internal set; }

        /// <summary>
        /// This is the chain's own list, so a later restart of the chain clears it.
        /// </summary>
        public List<ActionChainError> ErrorList { get { return chain.ErrorList; } }

        /// <summary>
        /// Shows only the Message of the error at the given position, by default the first one
        /// recorded. The close button text is localized.
        /// </summary>
        public void ShowErrorFound(string title = "Internal error", int index = 0)
        {
            UserDialogs.Instance.Alert(new AlertConfig()
                .SetTitle(title)
                .SetMessage(ErrorList[index].Message)
                .SetOkText(Localization.I18n.Translate("BUTTON_CLOSE")));
        }
    }

    public class ActionChainError
    {
        public readonly int Index;

        public readonly string Message;

        public readonly Exception Exception;

        public ActionChainError(int index, string message, Exception exception = null)
        {
            this.Index = index;
            this.Message = message;
            this.Exception = exception;
        }

        /// <summary>
        /// Index is the zero-based chain position. For example, index 1 in a 3-action chain with
        /// message "x" gives "{1/3} x".
        /// </summary>
        public string MessageInfo { get { return "{" + Index + "/" + ActionCount + "} " + Message; } }

        /// <summary>
        /// Filled in by ActionFinish when the error is recorded; it is 0 until then.
        /// </summary>
        public int ActionCount { get; internal set; }
    }
}
