/*
 * A view model for one node of a checkable tree. Each node has a lazily created Children
 * collection and tri-state IsChecked and IsSelected values. Expanding a node loads its children
 * through the derived LoadChildren until IsExplored is set, and every IsChecked write calls the
 * derived OnIsCheckedChange. ExtraCheckCommand toggles the check, and helpers collect checked or
 * selected direct children and copy IsDeleting down one level.
 */
using System.Windows.Input;
using System.Collections.ObjectModel;


namespace ObraTec.MVVMPatterns
{
    public abstract class MVVMTreeViewItemBase : MVVMViewModelBase
    {
        protected ObservableCollection<MVVMTreeViewItemBase> _Children;
        /// <summary>
        /// Starts false; null is the third state of the tri-state check.
        /// </summary>
        protected bool? _IsChecked = false;
        private bool? _IsSelected = false;

        private bool _IsDelete;
        private bool _IsDeleting;
        private bool _IsExpanded;
        private bool _IsExplored;
        /// <summary>
        /// Left at its default, which for Visibility is Visible.
        /// </summary>
        private System.Windows.Visibility _Visibility;

        public abstract void ForceIsChecked(bool? value);
        public abstract void InvertSelection();

        protected abstract void LoadChildren();
        protected abstract void OnIsCheckedChange();

        
        public virtual ObservableCollection<MVVMTreeViewItemBase> Children
        {
            // Never returns null. The first read creates an empty collection and raises no
            // Children notification.
            get { return this._Children ?? (this._Children = new ObservableCollection<MVVMTreeViewItemBase>()); }
            set
            {
                this._Children = value;
                OnPropertyChanged("Children");
            }
        }

        public bool? IsChecked
        {
            get { return this._IsChecked; }
            set
            {
                this._IsChecked = value;
                OnPropertyChanged("IsChecked");
                // Runs after the notification on every write, even when the value is unchanged.
                this.OnIsCheckedChange();
            }
        }

        public bool IsDelete
        {
            get { return _IsDelete; }
            set
            {
                _IsDelete = value;
                OnPropertyChanged("IsDelete");
            }
        }

        public bool IsDeleting
        {
            get { return _IsDeleting; }
            set
            {
                _IsDeleting = value;
                OnPropertyChanged("IsDeleting");
            }
        }

        public bool IsExpanded
        {
            get { return this._IsExpanded; }
            set
            {
                this._IsExpanded = value;
                OnPropertyChanged("IsExpanded");
                // LoadChildren runs on every change of IsExpanded, collapsing included, until
                // IsExplored becomes true; setting IsExplored is what stops repeated loads.
                if (!this.IsExplored) this.LoadChildren();
            }
        }

        public bool IsExplored
        {
            get { return this._IsExplored; }
            set
            {
                this._IsExplored = value;
                OnPropertyChanged("IsExplored");
            }
        }

        public bool? IsSelected
        {
            get { return this._IsSelected; }
            set
            {
                this._IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public System.Windows.Visibility Visibility
        {
            get
            {
                return this._Visibility;
            }
            set
            {
                this._Visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public ICommand ExtraCheckCommand
        {
            // Built with the Action<object> constructor, so the command parameter reaches
            // NodeTouchSelect as sender, where it is not used.
            get { return this.extraCheckCommand ?? (this.extraCheckCommand = new MVVMRelayCommand(this.NodeTouchSelect)); }
        }

        private ICommand extraCheckCommand;

        /// <summary>
        /// Cycles the check state: null and true both become false, and false becomes true. Each
        /// change goes through the IsChecked setter, so OnIsCheckedChange runs.
        /// </summary>
        protected void NodeTouchSelect(object sender)
        {
            if (this.IsChecked == null)
                this.IsChecked = false;
            else if (this.IsChecked == true)
                this.IsChecked = false;
            else
                this.IsChecked = true;
        }

        /// <summary>
        /// Looks only at direct children, not deeper levels, and appends to the caller's collection
        /// without clearing it.
        /// </summary>
        public void GetCheckedChildren(ref Collection<MVVMTreeViewItemBase> SelectedChildren)
        {
            foreach (MVVMTreeViewItemBase Child in this.Children)
            {
                if (Child.IsChecked == true)
                    SelectedChildren.Add(Child);
            }
        }

        /// <summary>
        /// Same as GetCheckedChildren but tests IsSelected; children whose value is null or false
        /// are skipped.
        /// </summary>
        public void GetSelectedChildren(ref Collection<MVVMTreeViewItemBase> SelectedChildren)
        {

            foreach (MVVMTreeViewItemBase Child in this.Children)
            {
                if (Child.IsSelected == true)
                    SelectedChildren.Add(Child);

            }
        }



        /// <summary>
        /// Copies this node's IsDeleting to its direct children. The IsDeleting setter only
        /// notifies and does not call this method, so deeper levels follow only if it is called on
        /// them too.
        /// </summary>
        protected void OnIsDeletingChange()
        {
            if (this.Children != null && this.Children.Count > 0)
            {
                foreach (MVVMTreeViewItemBase Child in this.Children)
                {
                    Child.IsDeleting = this.IsDeleting;
                }
            }
        }
    }
}
