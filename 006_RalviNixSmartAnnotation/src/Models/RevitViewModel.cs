/*
 * Wraps a Revit view as a bindable row that reports changes through INotifyPropertyChanged. The
 * view and its title are captured once in the constructor, and ViewType and ViewId are read live
 * from that view. Setting Status also recomputes the Cancel and Apply button flags. IsValid clears
 * the previous result, then records at most one Error or Warning with a message. Selected, Status,
 * Message and the two button flags raise notifications only when their value actually changes;
 * Action does not raise any.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Models
{
    public class RevitViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Title is copied here, so later renames of the view are not reflected in Title.
        /// </summary>
        public RevitViewModel(View view)
        {
            this.view = view;
            title = view.Title;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly string title;

        public string Title
        {
            get { return title; }
        }

        public ViewType ViewType
        {
            get { return View.ViewType; }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ArrangerAction action;

        /// <summary>
        /// Setting Action raises no PropertyChanged, so bound UI is not refreshed by this setter.
        /// </summary>
        public ArrangerAction Action
        {
            get { return action; }
            set { action = value; }
        }

        public int ViewId
        {
            // Returns the raw integer form of the view's ElementId, usable as a plain numeric key.
            get { return View.Id.IntegerValue; }
        }

        private bool selected;

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value) return;
                selected = value;
                OnPropertyChanged("Selected");
            }
        }

        private ViewModelStatus status;

        public ViewModelStatus Status
        {
            get { return status; }
            set
            {
                if (status == value) return;
                status = value;
                OnPropertyChanged("Status");
                // Button flags follow Status: Cancel is enabled only while Queued or
                // ProcessingOnServer, and Apply only at ReadyToApply. For example, Queued to
                // ReadyToApply turns Cancel off and Apply on, and each raises its own
                // notification. Both flags are set after the Status notification, so a Status
                // listener still sees the old flags.
                IsCancelButtonEnable = Status == ViewModelStatus.ProcessingOnServer || Status == ViewModelStatus.Queued;
                IsApplyButtonEnabled = Status == ViewModelStatus.ReadyToApply;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string message;

        public string Message
        {
            get { return message; }
            set
            {
                if (message == value) return;
                message = value;
                OnPropertyChanged("Message");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Clearing first means a stale Error or Warning from an earlier check cannot leak into the
        /// new result; Default also switches both buttons off.
        /// </summary>
        private void ResetEvaluation()
        {
            Message = string.Empty;
            Status = ViewModelStatus.Default;
        }


        private bool isApplyButtonEnabled;

        public bool IsApplyButtonEnabled
        {
            get { return isApplyButtonEnabled; }
            set
            {
                if (isApplyButtonEnabled == value) return;
                isApplyButtonEnabled = value;
                OnPropertyChanged("IsApplyButtonEnabled");
            }
        }


        /// <summary>
        /// Checks run in order and the first match wins. A view with a template (id 0 or above; no
        /// template is -1) is an Error before Hide/Isolate is checked. A view that passes every
        /// check keeps Default and returns true.
        /// </summary>
        public bool IsValid()
        {
            ResetEvaluation();

            if (View.ViewTemplateId.IntegerValue >= 0)
            {
                Status = ViewModelStatus.Error;
                Message = "This View is locked from View Template.";
            }
            else if (View.IsTemporaryHideIsolateActive())
            {
                Status = ViewModelStatus.Error;
                Message = "Temporary Hide/Isolate mode is enabled.";
            }
            else if (Action == ArrangerAction.Update && Selected)
            {
                Status = ViewModelStatus.Warning;
                Message = "Your changes might be overridden. Would you like to continue?";
            }

            // A Warning also makes this return false, so the caller must handle confirmation
            // separately from errors.
            return Status != ViewModelStatus.Error && Status != ViewModelStatus.Warning;
        }



        private bool isCancelButtonEable;

        public bool IsCancelButtonEnable
        {
            get { return isCancelButtonEable; }
            set
            {
                if (isCancelButtonEable == value) return;
                isCancelButtonEable = value;
                OnPropertyChanged("IsCancelButtonEnable");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly View view;

        public View View
        {
            get { return view; }
        }

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            // The null-conditional call skips raising when nobody is subscribed.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
