/*
 * Base for wizard page view models. Each one holds a link to the following page, which forms the
 * chain that GetPages walks. Each also has empty virtual hooks for back, next, finish, cancel,
 * activate and deactivate, which pages override as needed. Only the activate and finish hooks
 * receive the main view model.
 */
namespace Windows.ReplicationUtility.InfrastructureLayer.Adapters
{
    public abstract class BasePageViewModel : BaseViewModel
    {
        private IPage _nextPage;
        /// <summary>
        /// Can be set from inside the assembly so the chain can be re-linked; null marks the last
        /// page.
        /// </summary>
        internal IPage NextPage
        {
            get { return this._nextPage; }
            set { this._nextPage = value; }
        }

        protected BasePageViewModel(IPage nextPage = null)
        {
            this._nextPage = nextPage;
        }

        #region Methods

        public virtual void OnBackPage()
        {
        }

        public virtual void OnNextPage()
        {
        }

        public virtual void OnFinishPage(MainViewModel mainViewModel)
        {
        }

        public virtual void OnCancelPage()
        {
        }

        public virtual void OnActivatePage(MainViewModel mainViewModel)
        {
        }

        public virtual void OnDeactivatePage()
        {
        }

        #endregion
    }
}
