/*
 * Keeps a committed parameter name and a separate draft for inline editing. StartEditing copies
 * Name into EditingName, ConfirmEdit trims the draft and commits it, and CancelEdit leaves Name
 * unchanged. IsDuplicate is only ever cleared here, so the caller must set it to true; it then
 * surfaces as a validation error on EditingName through INotifyDataErrorInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
{
    /// <summary>
    /// View model for a single parameter name string with inline-edit and duplicate-validation support.
    /// Implements INotifyDataErrorInfo so EditingName reports an error while IsDuplicate is true.
    /// </summary>
    public class ParameterNameEntry : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        private string _name;
        private string _editingName;
        private bool _isEditing;
        private bool _isDuplicate;

        public ParameterNameEntry(string name)
        {
            _name = name;
        }

        public string Name
        {
            get => _name;
            set { if (_name == value) return; _name = value; Notify(); }
        }

        public string EditingName
        {
            get => _editingName;
            // Any change to the draft clears the duplicate flag, so a stale error vanishes as soon
            // as the user types and the caller must check the new text again.
            set { if (_editingName == value) return; _editingName = value; Notify(); IsDuplicate = false; }
        }

        public bool IsEditing
        {
            get => _isEditing;
            set { if (_isEditing == value) return; _isEditing = value; Notify(); }
        }

        public bool IsDuplicate
        {
            get => _isDuplicate;
            set
            {
                if (_isDuplicate == value) return;
                _isDuplicate = value;
                Notify();
                // Raising ErrorsChanged for EditingName makes bound views call GetErrors again;
                // HasErrors reads the same field, so the two stay in step.
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(EditingName)));
            }
        }

        public void StartEditing()
        {
            // The EditingName setter clears IsDuplicate, so each edit session starts without an
            // error.
            EditingName = Name;
            IsEditing = true;
        }

        public void ConfirmEdit()
        {
            // A null draft commits as an empty string, and "  Width " commits as "Width".
            // ConfirmEdit does not test for duplicates itself.
            Name = EditingName?.Trim() ?? string.Empty;
            IsEditing = false;
            IsDuplicate = false;
        }

        public void CancelEdit()
        {
            // The abandoned draft stays in EditingName until the next StartEditing overwrites it.
            IsEditing = false;
            IsDuplicate = false;
        }

        // ── INotifyDataErrorInfo ─────────────────────────────────────────────
        public bool HasErrors => _isDuplicate;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            // The error is reported only for EditingName and only while the flag is set; every
            // other property gets an empty array.
            if (propertyName == nameof(EditingName) && _isDuplicate)
                return new[] { "This name already exists." };
            return Array.Empty<string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void Notify([CallerMemberName] string p = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(p));
    }
}
