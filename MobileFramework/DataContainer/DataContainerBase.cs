/*
 * Holds a list of DTO items that a subclass loads through an action chain, and can flush or reload
 * that list. LoaderAction wraps the subclass's LoaderActionController so that a container that is
 * already loaded completes at once. Its first run also registers Flush on the authentication
 * service's change-user event, once per instance, when FlushOnChangeUser is set. Reload flushes,
 * runs one loader step through a new chain and sets Status and ReloadError from the chain's
 * outcome. Readiness depends only on ItemList being non-null, apart from Status.
 */
using MobileFramework.Engine;
using MobileFramework.Engine.Utility;
using System;
using System.Collections.Generic;

namespace MobileFramework.DataContainer {
    public abstract class DataContainerBase<DTO> {
        // The running engine: a new App (a recreated activity) brings a new one, the containers stay.
        protected AppEngine appEngine => AppEngine.Instance;

        /// <summary>
        /// Only Flush (Empty) and Reload (Error or Ready) set this. A load run through LoaderAction
        /// alone leaves it as it was.
        /// </summary>
        public DataContainerStatus Status { get; private set; }

        // Last error from contract service reload
        public ActionChainError ReloadError { get; private set; }

        /// <summary>
        /// Must be false before the first loader run to keep the container off the change-user
        /// event. After registration, setting it to false does not remove the action, which calls
        /// Flush without checking this flag.
        /// </summary>
        public bool FlushOnChangeUser { get; set; } = true;

        /// <summary>
        /// Set when the change-user action is added, so each instance registers at most once.
        /// </summary>
        public bool FlushOnChangeUserLoaded { get; private set; }

        /// <summary>
        /// Runs at the start of every loader run, so a container that is never loaded never
        /// registers. The registered action must call ActionCompleted after Flush so the
        /// change-user chain can go on.
        /// </summary>
        internal void _flushOnChangeUserAddAction() {
            if (!FlushOnChangeUser) {
                return;
            }
            if (FlushOnChangeUserLoaded) {
                return;
            }
            Logger.Instance.Info("Register element " + this.GetType().Name + " on change user event");
            this.FlushOnChangeUserLoaded = true;
            appEngine.AuthService.RegisterActionOnChangeUser(new Action<ActionChainController>(controller => {
                Flush();
                controller.ActionCompleted();
            }));
        }

        /// <summary>
        /// Subclass loader. It gets the chain controller and the filter, and it must complete the
        /// controller. IsReady turns true only once ItemList is non-null.
        /// </summary>
        protected abstract Action<ActionChainController, IDataContainerFilter> LoaderActionController { get; }

        /// <summary>
        /// Passes an empty NullDataContainerFilter to the subclass.
        /// </summary>
        public Action<ActionChainController> LoaderAction() {
            return new Action<ActionChainController>(controller => {
                _flushOnChangeUserAddAction();
                // Quick abort if already loaded
                if (IsReady) {
                    controller.ActionCompleted();
                    return;
                }
                LoaderActionController.Invoke(controller, new NullDataContainerFilter());
            });
        }

        /// <summary>
        /// Because of the IsReady shortcut, a different filter does not trigger a new load while
        /// data is present. Reload flushes first, so it does load again.
        /// </summary>
        public Action<ActionChainController> LoaderAction(IDataContainerFilter filter) {
            return new Action<ActionChainController>(controller => {
                _flushOnChangeUserAddAction();
                // Quick abort if already loaded
                if (IsReady) {
                    controller.ActionCompleted();
                    return;
                }
                LoaderActionController.Invoke(controller, filter);
            });
        }

        public List<DTO> ItemList { get; set; }

        /// <summary>
        /// An empty list with count 0 still counts as ready.
        /// </summary>
        public bool IsReady  => ItemList != null;

        public bool IsError => Status == DataContainerStatus.Error;

        public bool IsEmpty => Status == DataContainerStatus.Empty;

        /// <summary>
        /// Clears the list before dropping the reference, so any other holder of the same list
        /// object sees it emptied as well.
        /// </summary>
        public void Flush() {
            Logger.Instance.Info("Flush data for element " + this.GetType().Name);
            if (IsReady) {
                ItemList.Clear();
            }
            this.ItemList = null;
            this.Status = DataContainerStatus.Empty;
            this.ReloadError = null;
        }

        // Reload and return the status ready if success
        public DataContainerStatus Reload(IDataContainerFilter filter, Action<ActionChainResult> followUp) {
            if (filter == null) {
                filter = new NullDataContainerFilter();
            }
            if (followUp == null) {
                // A no-op callback, so the chain always gets one.
                followUp= new Action<ActionChainResult>(result => {});
            }
            Flush();
            // Contract chain execution
            ActionChain chain = new ActionChain() {
                Initialize = new Action<IList<Action<ActionChainController>>>(list => {
                    list.Add(LoaderAction(filter));
                })
            };
            chain.StartActionSequence(LaunchMode.Syncro, followUp);
            if (chain.IsError) {
                Status = DataContainerStatus.Error;
                // Only the first error of the chain is kept.
                ReloadError = chain.ErrorList[0];
            } else {
                Status = DataContainerStatus.Ready;
            }
            return Status;

        }

        public DataContainerStatus Reload(IDataContainerFilter filter) {
            return Reload(filter, null);
        }

        public DataContainerStatus Reload() {
            return Reload(new NullDataContainerFilter());
        }
    }

    public class NullDataContainerFilter : IDataContainerFilter {
    }
}
