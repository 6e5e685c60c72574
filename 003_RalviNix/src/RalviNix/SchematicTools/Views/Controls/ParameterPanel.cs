/*
 * A wrap panel that keeps one action button per exportable parameter in step with the Parameters
 * collection. When Parameters is assigned, the panel subscribes to the new collection's change
 * notifications and unsubscribes from the old one. Add, Remove and Reset notifications then create
 * or delete buttons, and _parameters records which button belongs to which parameter. Clicking a
 * button sends its parameter to Command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App.Spreadsheets;
using RalviNix.SchematicTools.Parameters;

namespace RalviNix.SchematicTools.Views.Controls
{
    public class ParameterPanel : WrapPanel
    {
        public static readonly DependencyProperty CommandProperty =
          DependencyProperty.Register(ea.CoordinateFormat.aU(), typeof(ICommand), typeof(ParameterPanel), new PropertyMetadata(null));

        public static readonly DependencyProperty ParametersProperty =
          DependencyProperty.Register(ea.CoordinateFormat.at(), typeof(ObservableCollection<IElementParameter>), typeof(ParameterPanel), new PropertyMetadata(null));

        /// <summary>
        /// Maps each shown parameter to its button, so removal can find the control and a parameter
        /// already present is not added twice.
        /// </summary>
        private readonly Dictionary<IElementParameter, UIElement> _parameters;

        public ParameterPanel()
        {
            _parameters = new Dictionary<IElementParameter, UIElement>();
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public ObservableCollection<IElementParameter> Parameters
        {
            get { return (ObservableCollection<IElementParameter>)GetValue(ParametersProperty); }
            set { SetValue(ParametersProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The name compared here is the one ParametersProperty was registered with. Only later
            // collection changes create buttons; items already in a collection when it is assigned
            // get none from this handler.
            if (e.Property.Name == ea.CoordinateFormat.at())
            {
                if (e.NewValue is ObservableCollection<IElementParameter> newCollection)
                    newCollection.CollectionChanged += OnParameterCollectionChanged;
                if (e.OldValue is ObservableCollection<IElementParameter> oldCollection)
                    oldCollection.CollectionChanged -= OnParameterCollectionChanged;
            }

            base.OnPropertyChanged(e);
        }

        private void OnParameterCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddParameters(e.NewItems);
                    break;
                // Move and Replace leave the buttons as they are, so a replaced item keeps its old
                // button and its replacement gets none.
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveParameters(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetParameters();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ResetParameters()
        {
            // Clears every child of the panel, not only the buttons this class created.
            Children.Clear();
            _parameters.Clear();
        }

        private void RemoveParameters(IList items)
        {
            foreach (IElementParameter item in items)
            {
                // Items with no button, such as ones rejected for AllowExport, are skipped.
                if (_parameters.ContainsKey(item))
                {
                    Children.Remove(_parameters[item]);
                    _parameters.Remove(item);
                }
            }
        }

        private void AddParameters(IList items)
        {
            foreach (IElementParameter item in items)
            {
                // A parameter listed twice gets one button, and removing either copy deletes that
                // button.
                if (!_parameters.ContainsKey(item) && item.AllowExport)
                {
                    UIElement rst = new ParameterButtonBuilder(item).CreateActionButton(OnItemClick);
                    Children.Add(rst);
                    _parameters.Add(item, rst);
                }
            }
        }

        private void OnItemClick(IElementParameter item)
        {
            // Does nothing while Command is unset.
            Command?.Execute(item);
        }
    }
}
