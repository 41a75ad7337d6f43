/*
 * View-model machinery for a start/abort process shown in WPF. MVVMViewModelBase raises
 * PropertyChanged with cached event arguments. MVVMAbortableProcessBase builds on it with start
 * and abort commands gated by IsBusy, progress and state properties, four mutually exclusive
 * result panels driven by SetVisibleItem, a script extension check, and CommontNotify helpers that
 * deliver a CommonEventHdlerEventArgs to a CommonEventHdler. A start runs StartCommand, then
 * mStart, then the derived OnStart, and from there the derived class sets IsBusy and the visible
 * panel.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using ObraTec.GenericPatterns;
using System.Collections.Generic;

namespace ObraTec.MVVMPatterns
{
    /// <summary>
    /// Payload that CommontNotify hands to CommonEventHdler callbacks; overloads that take no title
    /// or tooltip fill those fields with empty strings.
    /// </summary>
    public class CommonEventHdlerEventArgs
    {
        public int    ErrorLevel
        {
            get;
            set;
        }

        public string Message { get; set; }
        public string Title { get; set; }
        public string ToolTip { get; set; }
    }

    public abstract class MVVMViewModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Holds one PropertyChangedEventArgs per property name, reused for every later
        /// notification of that name.
        /// </summary>
        private readonly Dictionary<string, System.ComponentModel.PropertyChangedEventArgs> _eventArgsCache;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public MVVMViewModelBase()
        {
            _eventArgsCache = new Dictionary<string, System.ComponentModel.PropertyChangedEventArgs>();
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                System.ComponentModel.PropertyChangedEventArgs args;
                try
                {
                    // The cache dictionary is not synchronized; concurrent notifications from
                    // several threads may throw here, and fresh args are used instead.
                    if (!_eventArgsCache.TryGetValue(propertyName, out args))
                    {
                        args = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                        _eventArgsCache.Add(propertyName, args);
                    }
                }
                catch (Exception)
                {
                    // A null propertyName also lands here, because TryGetValue throws
                    // ArgumentNullException for a null key. Args with a null name are then raised,
                    // which WPF bindings treat as a change of every property.
                    args = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                }
                PropertyChanged(this, args);
            }
        }
    }

    /// <summary>
    /// Leaves OnStart and OnAbort to derived classes. StartCommand can run only while IsBusy is
    /// false, and AbortCommand only while it is true.
    /// </summary>
    public abstract class MVVMAbortableProcessBase : MVVMViewModelBase
    {
        /// <summary>
        /// Extensions accepted by CheckScript; the comparison ignores case, so ".CMD" is accepted.
        /// </summary>
        private readonly string[] AvailableExtensionScript = { ".cmd", ".bat", ".vbs" };

        /// <summary>
        /// State text for display. It starts as "Start", and mStart replaces it before calling
        /// OnStart.
        /// </summary>
        private string PIStateProcess = "Start";

        protected abstract void OnStart();
        protected abstract void OnAbort();

        /// <summary>
        /// Plain auto-property: setting it raises no PropertyChanged.
        /// </summary>
        public System.DateTime StartBackupDate
        {
            get;
            set;
        }

        public virtual bool CanExecuteStart()
        {
            return true;
        }

        public string StateProcess
        {
            get
            {
                return this.PIStateProcess;
            }
            set
            {
                this.PIStateProcess = value;
                OnPropertyChanged("StateProcess");
            }
        }
        
        #region Properties_MVVMAbortableProcessBase
        private bool _IsBusy = false;

        /// <summary>
        /// Protected so derived classes can record a failure directly. It starts true and is read
        /// by BackupSuccess.
        /// </summary>
        protected bool PIBackupSuccess = true;

        private Visibility _ProgressVisibility = Visibility.Collapsed;
        /// <summary>
        /// Progress starts with a range of 100 and a value of 0. Once ProgressValue has been set,
        /// it cannot be brought back below 2.
        /// </summary>
        private uint _uiProgressRange = 100;
        private uint _uiProgressValue = 0;
        private uint _uiProgressBeforeScriptValue = 0;
        private uint _uiProgressAfterScriptValue = 0;


        private Visibility _ProcessAbortedVisibility = Visibility.Collapsed;
        private Visibility _ProcessEndVisibility = Visibility.Collapsed;
        private Visibility _ProcessErrorVisibility = Visibility.Collapsed;

        private string _ProcessErrorMessage = string.Empty;

        public bool IsBusy
        {
            get { return this._IsBusy; }
            set
            {
                this._IsBusy = value;

                // The two command properties are notified as well, because whether each command
                // can run (CanStart, CanAbort) depends on IsBusy.
                OnPropertyChanged("StartCommand");
                OnPropertyChanged("AbortCommand");
                OnPropertyChanged("IsBusy");
            }
        }

        public bool BackupSuccess
        {
            // Read-only view of PIBackupSuccess; writing that field raises no PropertyChanged for
            // BackupSuccess.
            get { return this.PIBackupSuccess; }
        }

        public System.Windows.Visibility ProgressVisibility
        {
            get
            {
                return this._ProgressVisibility;
            }
            set
            {
                this._ProgressVisibility = value;
                OnPropertyChanged("ProgressVisibility");
            }
        }

        public uint ProgressRange
        {
            get
            {
                return this._uiProgressRange;
            }
            set
            {
                this._uiProgressRange = value;
                OnPropertyChanged("ProgressRange");
            }
        }

        public uint ProgressValue
        {
            get
            {
                return this._uiProgressValue;
            }
            set
            {
                // Values 0 and 1 are ignored, leaving both the field and the notification
                // unchanged. For example, writing 1 after 50 leaves the value at 50.
                if (value >= 2)
                {
                    this._uiProgressValue = value;
                    OnPropertyChanged("ProgressValue");
                }
            }
        }

        public uint ProgressBeforeScriptValue
        {
            get
            {
                return this._uiProgressBeforeScriptValue;
            }
            set
            {
                this._uiProgressBeforeScriptValue = value;
                OnPropertyChanged("ProgressBeforeScriptValue");

            }
        }

        public uint ProgressAfterScriptValue
        {
            get
            {
                return this._uiProgressAfterScriptValue;
            }
            set
            {
                this._uiProgressAfterScriptValue = value;
                OnPropertyChanged("ProgressAfterScriptValue");
            }
        }


        public Visibility ProcessAbortedVisibility
        {
            get
            {
                return this._ProcessAbortedVisibility;
            }
            set
            {
                this._ProcessAbortedVisibility = value;
                OnPropertyChanged("ProcessAbortedVisibility");
            }
        }

        public Visibility ProcessEndVisibility
        {
            get
            {
                return this._ProcessEndVisibility;
            }
            set
            {
                this._ProcessEndVisibility = value;
                OnPropertyChanged("ProcessEndVisibility");
            }
        }

        public Visibility ProcessErrorVisibility
        {
            get
            {
                return this._ProcessErrorVisibility;
            }
            set
            {
                this._ProcessErrorVisibility = value;
                OnPropertyChanged("ProcessErrorVisibility");
            }
        }


        public string ProcessErrorMessage
        {
            get
            {
                return this._ProcessErrorMessage;
            }
            set
            {
                this._ProcessErrorMessage = value;
                OnPropertyChanged("ProcessErrorMessage");
            }
        }
        
        #endregion

        #region Commands_MVVMAbortableProcessBase
        private System.Windows.Input.ICommand _StartCommand;
        private System.Windows.Input.ICommand _AbortCommand;

        public System.Windows.Input.ICommand StartCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command; execution goes to mStart and availability to CanStart.
                if (this._StartCommand == null)
                    this._StartCommand = new MVVMRelayCommand(() => this.mStart(), () => this.CanStart());
                return this._StartCommand;
            }
        }

        public System.Windows.Input.ICommand AbortCommand
        {
            get
            {
                // Same pattern as StartCommand, wired to mAbort and CanAbort.
                if (this._AbortCommand == null)
                    this._AbortCommand = new MVVMRelayCommand(() => this.mAbort(), () => this.CanAbort());
                return this._AbortCommand;
            }
        }

        #endregion

        /// <summary>
        /// Empty by default; a derived class may override it to reset its own state.
        /// </summary>
        public virtual void Reinit()
        {
        }

        /// <summary>
        /// Chooses the panel SetVisibleItem shows; enNone hides all four.
        /// </summary>
        public enum EVisibleItems { enNone, enProgress, enEnd, enAbort, enError };

        #region Visibility ID_MVVMAbortableProcessBase

        /// <summary>
        /// The progress, end, abort and error panels are mutually exclusive. Each case sets all
        /// four visibility properties, one to Visible and the other three to Collapsed, and so
        /// raises four PropertyChanged events. A value outside the enum changes nothing.
        /// </summary>
        protected void SetVisibleItem(EVisibleItems en_inVisibleItem)
        {
            switch (en_inVisibleItem)
            {
                case EVisibleItems.enNone:      _mSetNothingVisible();  break;
                case EVisibleItems.enAbort:     _mSetAbortingVisible(); break;
                case EVisibleItems.enEnd:
                    this._mSetEndProcessVisible();
                    break;
                case EVisibleItems.enProgress:  _mSetProgressVisible(); break;
                case EVisibleItems.enError:     _mSetErrorVisible();    break;
            }

        }

        /// <summary>
        /// Sets the state text before the derived OnStart runs; this method changes neither IsBusy
        /// nor the visible panel.
        /// </summary>
        protected void mStart()
        {
            this.StateProcess = "Process starting...";
            this.OnStart();
        }

        protected bool CanStart() {  return !this.IsBusy; }

        /// <summary>
        /// Only forwards to OnAbort; IsBusy, the state text and the panels are left for the derived
        /// class to update.
        /// </summary>
        protected void mAbort()
        {
            this.OnAbort();
        }

        protected bool CanAbort() { return this.IsBusy; }

        private void _mSetNothingVisible()
        {
            this.ProgressVisibility = Visibility.Collapsed;
            this.ProcessErrorVisibility = Visibility.Collapsed;
            this.ProcessAbortedVisibility = Visibility.Collapsed;
            this.ProcessEndVisibility = Visibility.Collapsed;
        }

        private void _mSetAbortingVisible()
        {
            this.ProgressVisibility = Visibility.Collapsed;
            this.ProcessErrorVisibility = Visibility.Collapsed;
            this.ProcessAbortedVisibility = Visibility.Visible;
            this.ProcessEndVisibility = Visibility.Collapsed;
        }

        private void _mSetEndProcessVisible()
        {
            this.ProgressVisibility = System.Windows.Visibility.Collapsed;
            this.ProcessErrorVisibility = System.Windows.Visibility.Collapsed;
            this.ProcessAbortedVisibility = System.Windows.Visibility.Collapsed;
            this.ProcessEndVisibility = System.Windows.Visibility.Visible;
        }

        private void _mSetProgressVisible()
        {
            this.ProgressVisibility = Visibility.Visible;
            this.ProcessErrorVisibility = Visibility.Collapsed;
            this.ProcessAbortedVisibility = Visibility.Collapsed;
            this.ProcessEndVisibility = Visibility.Collapsed;
        }

        private void _mSetErrorVisible()
        {
            this.ProgressVisibility = Visibility.Collapsed;
            this.ProcessErrorVisibility = Visibility.Visible;
            this.ProcessAbortedVisibility = Visibility.Collapsed;
            this.ProcessEndVisibility = Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// Accepts a path whose FileInfo.Extension, which includes the leading dot, equals a listed
        /// entry. "run.BAT" gives ".BAT", which matches ".bat", so Count is 1 and the result is
        /// true. "archive.tar.cmd" gives ".cmd". A name without an extension gives an empty string
        /// and false. The file need not exist, but a null or empty path makes the FileInfo
        /// constructor throw.
        /// </summary>
        protected bool CheckScript(string ScriptFilePath)
        {
            FileInfo FI = new FileInfo(ScriptFilePath);
            IEnumerable<string> StrFound = AvailableExtensionScript.Where(x => string.Equals(x, FI.Extension, StringComparison.OrdinalIgnoreCase));
            return (StrFound.Count() == 1);
        }

        /// <summary>
        /// Packs the message and ErrorLevel into a CommonEventHdlerEventArgs with an empty Title
        /// and ToolTip and a null sender. A null handler means nothing is sent.
        /// </summary>
        protected void CommontNotify(CommonEventHdler TargetCommonHdler, string TargetMessage, int ErrorLevel)
        {
            if (TargetCommonHdler != null)
            {
                try
                {
                    TargetCommonHdler.Invoke(new CommonEventHdlerEventArgs()
                    {
                        Message = TargetMessage,
                        Title = string.Empty,
                        ToolTip = string.Empty,
                        ErrorLevel = ErrorLevel
                    }, null);
                }
                catch
                {
                    // If the combined call throws, the invocation list is walked and each delegate
                    // is called on its own with a fresh args object. An exception thrown in this
                    // loop is not caught.
                    foreach (Delegate TargetDelegate in TargetCommonHdler.GetInvocationList())
                    {
                        CommonEventHdler T = TargetDelegate as CommonEventHdler;
                        if (T != null)
                        {
                            T.Invoke(new CommonEventHdlerEventArgs()
                            {
                                Message = TargetMessage,
                                Title = string.Empty,
                                ToolTip = string.Empty,
                                ErrorLevel = ErrorLevel
                            }, null);

                        }
                        else
                        {
                            TargetDelegate.DynamicInvoke(TargetMessage, string.Empty, string.Empty, ErrorLevel, null);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Same as the overload above, but fills Title from TargetTile; the sender is still null.
        /// </summary>
        protected void CommontNotify(CommonEventHdler TargetCommonHdler, string TargetMessage, string TargetTile, int ErrorLevel)
        {
            if (TargetCommonHdler != null)
            {
                try
                {
                    TargetCommonHdler.Invoke(new CommonEventHdlerEventArgs()
                    {
                        Message = TargetMessage,
                        Title = TargetTile,
                        ToolTip = string.Empty,
                        ErrorLevel = ErrorLevel
                    }, null);
                }
                catch
                {
                    foreach (Delegate TargetDelegate in TargetCommonHdler.GetInvocationList())
                    {
                        CommonEventHdler T = TargetDelegate as CommonEventHdler;
                        if (T != null)
                        {
                            T.Invoke(new CommonEventHdlerEventArgs()
                            {
                                Message = TargetMessage,
                                Title = TargetTile,
                                ToolTip = string.Empty,
                                ErrorLevel = ErrorLevel
                            }, null);

                        }
                        else
                        {
                            TargetDelegate.DynamicInvoke(new CommonEventHdlerEventArgs()
                            {
                                Message = TargetMessage,
                                Title = TargetTile,
                                ToolTip = string.Empty,
                                ErrorLevel = ErrorLevel
                            }, null);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Adds a sender supplied by the caller, which both the combined call and the per-delegate
        /// fallback pass on to the handlers.
        /// </summary>
        protected void CommontNotify(CommonEventHdler TargetCommonHdler, string TargetMessage, string TargetTile, int ErrorLevel, object sender)
        {
            if (TargetCommonHdler != null)
            {
                try
                {
                    TargetCommonHdler.Invoke(new CommonEventHdlerEventArgs()
                    {
                        Message = TargetMessage,
                        Title = TargetTile,
                        ToolTip = string.Empty,
                        ErrorLevel = ErrorLevel
                    }, sender);
                }
                catch
                {
                    foreach (Delegate TargetDelegate in TargetCommonHdler.GetInvocationList())
                    {
                        CommonEventHdler T = TargetDelegate as CommonEventHdler;
                        if (T != null)
                        {
                            T.Invoke(new CommonEventHdlerEventArgs()
                            {
                                Message = TargetMessage,
                                Title = TargetTile,
                                ToolTip = string.Empty,
                                ErrorLevel = ErrorLevel
                            }, sender);

                        }
                        else
                        {
                            TargetDelegate.DynamicInvoke(TargetMessage, TargetTile, string.Empty, ErrorLevel, sender);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// The fullest overload: the caller supplies message, title, tooltip, error level and
        /// sender, and the fallback path rebuilds the args from the same values.
        /// </summary>
        protected void CommontNotify(CommonEventHdler TargetCommonHdler, string TargetMessage, string TargetTile, string ToolTip, int ErrorLevel, object sender)
        {
            if (TargetCommonHdler != null)
            {
                try
                {
                    TargetCommonHdler.Invoke(new CommonEventHdlerEventArgs()
                    {
                        Message = TargetMessage,
                        Title = TargetTile,
                        ToolTip = ToolTip,
                        ErrorLevel = ErrorLevel
                    }, sender);
                }
                catch
                {
                    foreach (Delegate TargetDelegate in TargetCommonHdler.GetInvocationList())
                    {
                        CommonEventHdler T = TargetDelegate as CommonEventHdler;
                        if (T != null)
                        {
                            T.Invoke(new CommonEventHdlerEventArgs()
                            {
                                Message = TargetMessage,
                                Title = TargetTile,
                                ToolTip = ToolTip,
                                ErrorLevel = ErrorLevel
                            }, sender);

                        }
                        else
                        {
                            TargetDelegate.DynamicInvoke(new CommonEventHdlerEventArgs()
                            {
                                Message = TargetMessage,
                                Title = TargetTile,
                                ToolTip = ToolTip,
                ErrorLevel = ErrorLevel
                            },sender);
                        }
                    }
                }
            }
        }




    }
}
