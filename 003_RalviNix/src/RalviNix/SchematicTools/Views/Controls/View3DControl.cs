/*
 * A button that, when clicked, asks the Views delegate for the current list of views and lets the
 * user pick one in a View3DSelectView dialog. On confirmation it passes the chosen view to the
 * button's command.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RalviNix.SchematicTools.Models;

namespace RalviNix.SchematicTools.Views.Controls
{
    internal class View3DControl : Button
    {
        public static readonly DependencyProperty ViewsProperty =
            DependencyProperty.Register(ea.CoordinateFormat.aW(), typeof(Func<IEnumerable<RevitViewModel>>), typeof(View3DControl),
                new PropertyMetadata(null));

        public Func<IEnumerable<RevitViewModel>> Views
        {
            get => (Func<IEnumerable<RevitViewModel>>)GetValue(ViewsProperty);
            set => SetValue(ViewsProperty, value);
        }

        protected override void OnClick()
        {
            // A null Views delegate gives the dialog a null list.
            var window = new View3DSelectView(Views?.Invoke());
            bool? result = window.ShowDialog();

            if (!result.GetValueOrDefault()) return;

            CommandParameter = window.SelectedView;
            base.OnClick();
        }
    }
}
