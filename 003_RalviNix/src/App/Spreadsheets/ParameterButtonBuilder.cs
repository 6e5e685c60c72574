/*
 * Builds bordered WPF buttons for a parameter. Each Create method first builds a button into the
 * shared element field and then wraps that element in a rounded gray border, so the wrap step must
 * come second. A later call replaces the element.
 */
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Parameters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace App.Spreadsheets
{
    internal class ParameterButtonBuilder
    {
        private readonly IElementParameter parameter;
        private UIElement element;

        public ParameterButtonBuilder(IElementParameter elementParameter)
        {
            parameter = elementParameter;
        }

        ParameterButtonBuilder BuildButton(RoutedEventHandler handler)
        {
            TextBlock text = new TextBlock()
            {
                Text = parameter.ShortName + Environment.NewLine
            };

            // Editable parameters get a green-yellow background; the parameter is kept in Tag so a
            // shared click handler can read it from the sender.
            Button button = new Button()
            {
                Content = text,
                Background = parameter.IsEditable? Brushes.GreenYellow : Brushes.Transparent,
                Tag = parameter,
                ToolTip = parameter.FullName
            };
            button.Click += handler;
            element = button;

            return this;
        }

        ParameterButtonBuilder WrapInBorder()
        {
            // Takes the element left by the build step as its child and puts the border in its
            // place.
            element = new Border()
            {
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Margin = new Thickness(3),
                Child = element,
                CornerRadius = new CornerRadius(5)
            };

            return this;
        }

        public UIElement CreateButton(RoutedEventHandler handler)
        {
            BuildButton(handler);
            WrapInBorder();

            return element;
        }

        public UIElement CreateActionButton(Action<IElementParameter> onDatasetActivated)
        {
            BuildActionButton(onDatasetActivated);
            WrapInBorder();

            return element;
        }

        ParameterButtonBuilder BuildActionButton(Action<IElementParameter> onDatasetActivated)
        {
            // Unlike the plain button, the caption shows the full name, and the click calls the
            // callback with this parameter instead of taking a routed handler.
            TextBlock text = new TextBlock()
            {
                Text = parameter.FullName + Environment.NewLine
            };

            Button button = new Button()
            {
                Content = text,
                Background = parameter.IsEditable ? Brushes.GreenYellow : Brushes.Transparent,
                Tag = parameter,
                ToolTip = parameter.FullName
            };
            button.Click += (sender, args) => onDatasetActivated(parameter);
            element = button;

            return this;
        }
    }
}
